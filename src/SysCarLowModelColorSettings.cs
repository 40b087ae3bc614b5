/*
 * Holds one row of sys_carlowmodelcolorsettings in staticdb, keyed by id, with five TEXT color
 * columns, color1 to color5.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.sys_carlowmodelcolorsettings, database = DataBaseName.staticdb)]
public class SysCarLowModelColorSettings
{
    public SysCarLowModelColorSettings()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// These columns match the colorN columns of SysCarHighModelColorSettings but have no btn_color
    /// partners, so code that expects those partners cannot use this class.
    /// </summary>
    [Column(columnName = "color1", columnType = ColumnType.TEXT)]
    public string color1 { get; set; }

    [Column(columnName = "color2", columnType = ColumnType.TEXT)]
    public string color2 { get; set; }

    [Column(columnName = "color3", columnType = ColumnType.TEXT)]
    public string color3 { get; set; }

    [Column(columnName = "color4", columnType = ColumnType.TEXT)]
    public string color4 { get; set; }

    [Column(columnName = "color5", columnType = ColumnType.TEXT)]
    public string color5 { get; set; }
}
