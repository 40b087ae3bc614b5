/*
 * Turns SQLite rows, given as column-name-to-value dictionaries, into instances of classes whose
 * properties carry Column attributes. Each property is matched by its attribute's column name, not
 * its own name. Its value is converted with ConvertValue, which ValueParse also uses for JSON
 * values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// 把数据库的一行 (列名 -> 值) 转为带 Column 特性的类.
/// </summary>
public static class ValueTool
{
    //一行转为对象
    public static T PraseLocalToClass<T>(Dictionary<string, object> row)
    {
        return (T)PraseRow(typeof(T), row);
    }

    //多行转为对象数组, T 为数组类型
    public static T PraseLocalToClass<T>(Dictionary<string, object>[] rows)
    {
        // T must be an array type. For StCarInfo[] the element type is StCarInfo, and zero rows
        // give an empty StCarInfo[].
        Type elementType = typeof(T).GetElementType();
        Array result = Array.CreateInstance(elementType, rows.Length);
        for (int i = 0; i < rows.Length; i++)
        {
            result.SetValue(PraseRow(elementType, rows[i]), i);
        }
        // The Array is cast through object because a generic T cannot be cast from Array directly.
        return (T)(object)result;
    }

    private static object PraseRow(Type type, Dictionary<string, object> row)
    {
        object obj = Activator.CreateInstance(type);
        foreach (PropertyInfo prop in type.GetProperties())
        {
            ColumnAttribute column = (ColumnAttribute)Attribute.GetCustomAttribute(prop, typeof(ColumnAttribute), false);
            object value;
            // Properties without a Column attribute, or whose column is absent from the row, keep
            // the value the constructor gave them.
            if (column == null || !row.TryGetValue(column.columnName, out value))
                continue;
            prop.SetValue(obj, ConvertValue(value, prop.PropertyType), null);
        }
        return obj;
    }

    //SQLite 的值 (long, double, string, null) 转为属性类型; bool 存为 'True'/'False' 或 0/1
    public static object ConvertValue(object value, Type type)
    {
        if (value == null)
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type == typeof(string))
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        if (type == typeof(bool))
        {
            string text = value.ToString();
            bool flag;
            if (bool.TryParse(text, out flag))
                return flag;
            // Text such as "true" or "False" parses directly. Anything else is read as a number: a
            // stored 1 gives "1", which bool.TryParse rejects, and then 1.0 != 0 gives true, while
            // 0 gives false. Non-numeric text other than true or false throws here.
            return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
        }
        // Reached only for targets that are neither string nor bool. An empty text value becomes
        // the type's default, so "" for a float property gives 0.
        if (value is string && ((string)value).Length == 0)
            return Activator.CreateInstance(type);
        // Going through double lets a REAL or decimal text fill an int: "3.7" becomes 3.7 and then
        // 3, truncated toward zero.
        if (type == typeof(int))
            return (int)Convert.ToDouble(value, CultureInfo.InvariantCulture);
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
