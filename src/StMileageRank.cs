/*
 * Holds one row of st_rank_mileage in dynamicdb: an INTEGER id key, a TEXT name, and INTEGER
 * mileage and rank columns.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.st_rank_mileage, database = DataBaseName.dynamicdb)]
public class StMileageRank
{
    public StMileageRank()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [Column(columnName = "mileage", columnType = ColumnType.INTEGER)]
    public int mileage { get; set; }

    /// <summary>
    /// rank is stored as its own column; this class does not compute it from mileage.
    /// </summary>
    [Column(columnName = "rank", columnType = ColumnType.INTEGER)]
    public int rank { get; set; }
}
