/*
 * Class-level marker that LocalDataDAO reads to find which table, in which database, stores
 * instances of a type.
 */
using TableData.Base.Attribute;
using System;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public class TableAttribute : Attribute
{
    public TableAttribute()
    { }
    public DataBaseName database
    {
        get;
        set;
    }
    public TableName tableName
    {
        get;
        set;
    }
}
