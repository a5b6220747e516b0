/*
 * Singleton with no members of its own beyond ClassInstanceBase.
 */
using DebugTool;
using LitJson;

public class JsonTool : ClassInstanceBase<JsonTool>
{
    
}
