/*
 * Holds one row of sys_carlightsettings in staticdb, keyed by id. It has a TEXT type, intensity
 * and range read from REAL columns into float, and color, mask, position and rotation held as
 * TEXT.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.sys_carlightsettings, database = DataBaseName.staticdb)]
public class SysCarLightSettings
{
    public SysCarLightSettings()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    [Column(columnName = "intensity", columnType = ColumnType.REAL)]
    public float intensity { get; set; }

    [Column(columnName = "range", columnType = ColumnType.REAL)]
    public float range { get; set; }

    [Column(columnName = "color", columnType = ColumnType.TEXT)]
    public string color { get; set; }

    /// <summary>
    /// mask is TEXT, so whatever it encodes has to be interpreted by the code that reads it.
    /// </summary>
    [Column(columnName = "mask", columnType = ColumnType.TEXT)]
    public string mask { get; set; }

    /// <summary>
    /// position and rotation are TEXT, as in SysMiniMapSettings, so any vector values must be
    /// parsed from the string.
    /// </summary>
    [Column(columnName = "position", columnType = ColumnType.TEXT)]
    public string position { get; set; }

    [Column(columnName = "rotation", columnType = ColumnType.TEXT)]
    public string rotation { get; set; }
}
