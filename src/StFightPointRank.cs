/*
 * Holds one row of st_rank_fightpoint, which, unlike the other st_ tables here, is placed in
 * dynamicdb. Each row has a TEXT name and car, plus INTEGER quality, fightpoint and rank.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.st_rank_fightpoint, database = DataBaseName.dynamicdb)]
public class StFightPointRank
{
    public StFightPointRank()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [Column(columnName = "car", columnType = ColumnType.TEXT)]
    public string car { get; set; }

    [Column(columnName = "quality", columnType = ColumnType.INTEGER)]
    public int quality { get; set; }

    [Column(columnName = "fightpoint", columnType = ColumnType.INTEGER)]
    public int fightpoint { get; set; }

    /// <summary>
    /// rank is its own stored column, and this class does not derive it from fightpoint.
    /// </summary>
    [Column(columnName = "rank", columnType = ColumnType.INTEGER)]
    public int rank { get; set; }
}
