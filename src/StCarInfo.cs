/*
 * Describes one row of st_car in the static database for ValueTool's reader. Each property carries
 * a Column attribute giving its column name and SQLite storage class. Rows are matched on those
 * column names, not on the property names, and a property without the attribute would never be
 * filled.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.st_car, database = DataBaseName.staticdb)]
public class StCarInfo
{
    /// <summary>
    /// Activator.CreateInstance needs this public parameterless constructor when ValueTool builds a
    /// row object.
    /// </summary>
    public StCarInfo()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [Column(columnName = "enname", columnType = ColumnType.TEXT)]
    public string enname { get; set; }

    [Column(columnName = "quality", columnType = ColumnType.TEXT)]
    public string quality { get; set; }

    /// <summary>
    /// REAL values come back from SQLite as double and reach these float properties through
    /// Convert.ChangeType.
    /// </summary>
    [Column(columnName = "money", columnType = ColumnType.REAL)]
    public float money { get; set; }

    [Column(columnName = "soul", columnType = ColumnType.TEXT)]
    public string soul { get; set; }

    /// <summary>
    /// INTEGER columns go through ConvertValue's int path, which parses via double and truncates,
    /// so a stored 7.9 would read as 7.
    /// </summary>
    [Column(columnName = "speed", columnType = ColumnType.INTEGER)]
    public int speed { get; set; }

    [Column(columnName = "hp", columnType = ColumnType.INTEGER)]
    public int hp { get; set; }

    [Column(columnName = "mana", columnType = ColumnType.INTEGER)]
    public int mana { get; set; }

    [Column(columnName = "power", columnType = ColumnType.INTEGER)]
    public int power { get; set; }

    [Column(columnName = "smart", columnType = ColumnType.INTEGER)]
    public int smart { get; set; }

    [Column(columnName = "turto", columnType = ColumnType.INTEGER)]
    public int turto { get; set; }

    [Column(columnName = "cameradistance", columnType = ColumnType.REAL)]
    public float cameradistance { get; set; }

    [Column(columnName = "cameraheight", columnType = ColumnType.REAL)]
    public float cameraheight { get; set; }
}
