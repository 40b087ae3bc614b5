/*
 * Maps between objects and MiniJSON dictionaries by public property name. Each value goes through
 * ValueTool.ConvertValue, so JSON longs, doubles and strings land in the property's type. Keys
 * with no matching property are ignored, and properties with no key keep their defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 类的属性与 JSON 字典互转 (MiniJSON 给出的 Dictionary).
/// </summary>
public static class ValueParse
{
    public static object ParseJsonToClass(Type type, IDictionary json)
    {
        object obj = Activator.CreateInstance(type);
        foreach (PropertyInfo prop in type.GetProperties())
        {
            if (json.Contains(prop.Name))
                prop.SetValue(obj, ValueTool.ConvertValue(json[prop.Name], prop.PropertyType), null);
        }
        return obj;
    }

    public static Dictionary<string, object> ParseClassToJson(object obj)
    {
        Dictionary<string, object> json = new Dictionary<string, object>();
        foreach (PropertyInfo prop in obj.GetType().GetProperties())
        {
            json[prop.Name] = prop.GetValue(obj, null);
        }
        return json;
    }
}
