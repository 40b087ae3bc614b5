/*
 * Holds one row of the dy_map table in dynamicdb, keyed by id. The row has INTEGER state and star
 * values, a btime kept as TEXT and three bool flags, target0 to target2.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.dy_map, database = DataBaseName.dynamicdb)]
public class DyMapInfo
{
    public DyMapInfo()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "state", columnType = ColumnType.INTEGER)]
    public int state { get; set; }

    /// <summary>
    /// btime is TEXT, so any time arithmetic needs it parsed first.
    /// </summary>
    [Column(columnName = "btime", columnType = ColumnType.TEXT)]
    public string btime { get; set; }

    [Column(columnName = "star", columnType = ColumnType.INTEGER)]
    public int star { get; set; }

    /// <summary>
    /// The three targets are separate bool columns, so each one is read and written on its own.
    /// </summary>
    [Column(columnName = "target0", columnType = ColumnType.REAL)]
    public bool target0 { get; set; }

    [Column(columnName = "target1", columnType = ColumnType.REAL)]
    public bool target1 { get; set; }

    [Column(columnName = "target2", columnType = ColumnType.REAL)]
    public bool target2 { get; set; }
}
