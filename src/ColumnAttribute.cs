/*
 * Property markers for reflection-based mapping: ColumnAttribute gives LocalDataDAO a column name
 * and a primary-key flag, while WebValueAttribute only holds a name string.
 */
using TableData.Base.Attribute;
using System;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
public class ColumnAttribute : Attribute
{
    public ColumnAttribute()
    {}
    public string columnName
    {
        get;
        set;
    }
    public ColumnType columnType
    {
        get;
        set;
    }
    /// <summary>
    /// LocalDataDAO treats the first property found with this flag set as the table key.
    /// </summary>
    public bool PrimaryKey
    {
        get;
        set;
    }
}
[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
public class WebValueAttribute : Attribute
{
    public WebValueAttribute()
    { }
    public string webValueName
    {
        get;
        set;
    }
}
