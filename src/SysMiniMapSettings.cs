/*
 * Holds one row of sys_minimapsettings in staticdb, keyed by id. Its position, rotation and scale
 * are all stored as TEXT, so readers must parse each string before use.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.sys_minimapsettings, database = DataBaseName.staticdb)]
public class SysMiniMapSettings
{
    public SysMiniMapSettings()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "position", columnType = ColumnType.TEXT)]
    public string position { get; set; }

    [Column(columnName = "rotation", columnType = ColumnType.TEXT)]
    public string rotation { get; set; }

    [Column(columnName = "scale", columnType = ColumnType.TEXT)]
    public string scale { get; set; }
}
