/*
 * Reads a config table from Resources/Xml/<name> into a dictionary keyed by each record's ID.
 * The root element holds one <Row> per record, and each attribute of a row fills the public
 * field of the same name on a new T: ints and floats in invariant number format, strings as
 * they are, enums by member name or by number. An empty attribute leaves the field at its
 * default, and an attribute with no matching field is skipped with a warning.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using DebugTool;
using UnityEngine;

public static class XMLParser {
    /// <summary>
    /// 解析配置表, 返回以ID为key的字典
    /// </summary>
    /// <param name="name">表名, 例如"Stage"</param>
    public static Dictionary<int, T> ParserXML<T>(string name) {
        Dictionary<int, T> dict = new Dictionary<int, T>();
        TextAsset textAsset = Resources.Load<TextAsset>("Xml/" + name);
        if (textAsset == null) {
            Debuger.LogError("配置表" + name + "不存在");
            return dict;
        }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        Type type = typeof(T);
        FieldInfo idField = type.GetField("ID", BindingFlags.Public | BindingFlags.Instance);
        foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
            if (node.NodeType != XmlNodeType.Element || node.Name != "Row") {
                continue;
            }
            // Boxed while it is filled, so a struct T would keep its field values too.
            object item = Activator.CreateInstance(type);
            foreach (XmlAttribute attr in node.Attributes) {
                FieldInfo field = type.GetField(attr.Name, BindingFlags.Public | BindingFlags.Instance);
                if (field == null) {
                    Debuger.LogWarning("配置表" + name + "的" + type.Name + "没有字段" + attr.Name);
                    continue;
                }
                if (attr.Value.Trim().Length == 0 && field.FieldType != typeof(string)) {
                    continue;
                }
                field.SetValue(item, ParseValue(field.FieldType, attr.Value));
            }
            int id = (int)idField.GetValue(item);
            dict[id] = (T)item;
        }
        return dict;
    }

    /// <summary>
    /// 把字符串转换成字段的类型
    /// </summary>
    private static object ParseValue(Type fieldType, string value) {
        if (fieldType == typeof(string)) {
            return value;
        }
        if (fieldType.IsEnum) {
            // Enum.Parse takes a member name as well as a number such as "1".
            return Enum.Parse(fieldType, value.Trim());
        }
        return Convert.ChangeType(value.Trim(), fieldType, CultureInfo.InvariantCulture);
    }
}
