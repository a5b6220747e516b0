/*
 * Declares an empty class based on ClassInstanceBase; it has no members.
 */
using DebugTool;

public class SqliteTool : ClassInstanceBase<SqliteTool> {
  
}
