/*
 * Describes one achievement row of the achievement table in dynamicdb. Each property carries a
 * Column attribute that gives its column name and type. Text such as content and rewardcontent is
 * kept twice, in a _cn and an _en column, and iscomplete and isgain are the only bool properties.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.achievement, database = DataBaseName.dynamicdb)]
public class Achievement
{
    /// <summary>
    /// The empty public parameterless constructor lets generic or reflection-based code create an
    /// instance before filling its properties.
    /// </summary>
    public Achievement()
    {
    }

    /// <summary>
    /// PrimaryKey = true marks id as the key column; no other Column attribute in this class sets
    /// it.
    /// </summary>
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "content_cn", columnType = ColumnType.TEXT)]
    public string content_cn { get; set; }

    [Column(columnName = "content_en", columnType = ColumnType.TEXT)]
    public string content_en { get; set; }

    [Column(columnName = "num", columnType = ColumnType.INTEGER)]
    public int num { get; set; }

    [Column(columnName = "totalnum", columnType = ColumnType.INTEGER)]
    public int totalnum { get; set; }

    [Column(columnName = "rewardcontent_cn", columnType = ColumnType.TEXT)]
    public string rewardcontent_cn { get; set; }

    [Column(columnName = "rewardcontent_en", columnType = ColumnType.TEXT)]
    public string rewardcontent_en { get; set; }

    [Column(columnName = "rewardtype", columnType = ColumnType.TEXT)]
    public string rewardtype { get; set; }

    [Column(columnName = "rewardid", columnType = ColumnType.INTEGER)]
    public int rewardid { get; set; }

    [Column(columnName = "rewardnum", columnType = ColumnType.INTEGER)]
    public int rewardnum { get; set; }

    [Column(columnName = "iscomplete", columnType = ColumnType.REAL)]
    public bool iscomplete { get; set; }

    [Column(columnName = "isgain", columnType = ColumnType.REAL)]
    public bool isgain { get; set; }
}
