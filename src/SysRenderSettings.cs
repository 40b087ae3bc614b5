/*
 * Holds one row of sys_rendersettings in staticdb, keyed by id. It has fog color and density,
 * ambient light, the camera far clip value and camera position and rotation, with colors and
 * camera placement stored as TEXT.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.sys_rendersettings, database = DataBaseName.staticdb)]
public class SysRenderSettings
{
    public SysRenderSettings()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "fogColor", columnType = ColumnType.TEXT)]
    public string fogColor { get; set; }

    /// <summary>
    /// fogDensity is a REAL column read into a float, so fractional densities such as 0.02 are
    /// kept.
    /// </summary>
    [Column(columnName = "fogDensity", columnType = ColumnType.REAL)]
    public float fogDensity { get; set; }

    [Column(columnName = "ambientLight", columnType = ColumnType.TEXT)]
    public string ambientLight { get; set; }

    /// <summary>
    /// cameraFarClip is INTEGER, so only whole-number distances can be stored in it.
    /// </summary>
    [Column(columnName = "cameraFarClip", columnType = ColumnType.INTEGER)]
    public int cameraFarClip { get; set; }

    [Column(columnName = "cameraPos", columnType = ColumnType.TEXT)]
    public string cameraPos { get; set; }

    [Column(columnName = "cameraRot", columnType = ColumnType.TEXT)]
    public string cameraRot { get; set; }
}
