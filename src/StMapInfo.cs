/*
 * Holds one map row of st_map in staticdb. It has the INTEGER columns st_id, st_carid, carlevel
 * and st_roleid, city and title text, target texts per language, race settings (laps, timelimit,
 * vitnum), rewards, five enemy slots and AI and boss tuning values. SettlementData pairs it with
 * DyMapInfo, whose three target bools are kept apart from this class's target text columns.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.st_map, database = DataBaseName.staticdb)]
public class StMapInfo
{
    public StMapInfo()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// st_id is a separate column from the primary key id; the two can hold different numbers.
    /// </summary>
    [Column(columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }

    [Column(columnName = "st_carid", columnType = ColumnType.INTEGER)]
    public int st_carid { get; set; }

    [Column(columnName = "carlevel", columnType = ColumnType.INTEGER)]
    public int carlevel { get; set; }

    [Column(columnName = "st_roleid", columnType = ColumnType.INTEGER)]
    public int st_roleid { get; set; }

    /// <summary>
    /// The city name uses cityname and cityenname instead of the _cn/_en suffix used elsewhere in
    /// the class, so code that picks text by language must handle both patterns.
    /// </summary>
    [Column(columnName = "cityname", columnType = ColumnType.TEXT)]
    public string cityname { get; set; }

    [Column(columnName = "cityenname", columnType = ColumnType.TEXT)]
    public string cityenname { get; set; }

    [Column(columnName = "title", columnType = ColumnType.TEXT)]
    public string title { get; set; }

    [Column(columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    /// <summary>
    /// pos, type and title are TEXT, so any structured value in pos must be parsed by whoever reads
    /// it.
    /// </summary>
    [Column(columnName = "pos", columnType = ColumnType.TEXT)]
    public string pos { get; set; }

    [Column(columnName = "vitnum", columnType = ColumnType.INTEGER)]
    public int vitnum { get; set; }

    /// <summary>
    /// There are four target text pairs here (target and target1 to target3), while DyMapInfo has
    /// three bools, target0 to target2. Code pairing them by index must choose that mapping itself.
    /// </summary>
    [Column(columnName = "target_cn", columnType = ColumnType.TEXT)]
    public string target_cn { get; set; }

    [Column(columnName = "target_en", columnType = ColumnType.TEXT)]
    public string target_en { get; set; }

    [Column(columnName = "target1_cn", columnType = ColumnType.TEXT)]
    public string target1_cn { get; set; }

    [Column(columnName = "target1_en", columnType = ColumnType.TEXT)]
    public string target1_en { get; set; }

    [Column(columnName = "target2_cn", columnType = ColumnType.TEXT)]
    public string target2_cn { get; set; }

    [Column(columnName = "target2_en", columnType = ColumnType.TEXT)]
    public string target2_en { get; set; }

    [Column(columnName = "target3_cn", columnType = ColumnType.TEXT)]
    public string target3_cn { get; set; }

    [Column(columnName = "target3_en", columnType = ColumnType.TEXT)]
    public string target3_en { get; set; }

    /// <summary>
    /// laps is INTEGER, but timelimit is REAL read into a float, so a fractional limit such as 90.5
    /// is kept.
    /// </summary>
    [Column(columnName = "laps", columnType = ColumnType.INTEGER)]
    public int laps { get; set; }

    [Column(columnName = "timelimit", columnType = ColumnType.REAL)]
    public float timelimit { get; set; }

    /// <summary>
    /// The rewards are three separate INTEGER columns: experience, money and diamond.
    /// </summary>
    [Column(columnName = "rewardexperience", columnType = ColumnType.INTEGER)]
    public int rewardexperience { get; set; }

    [Column(columnName = "rewardmoney", columnType = ColumnType.INTEGER)]
    public int rewardmoney { get; set; }

    [Column(columnName = "rewarddiamond", columnType = ColumnType.INTEGER)]
    public int rewarddiamond { get; set; }

    [Column(columnName = "mileage", columnType = ColumnType.INTEGER)]
    public int mileage { get; set; }

    /// <summary>
    /// enemy_1 to enemy_5 are five fixed TEXT slots rather than a list, so adding a sixth enemy
    /// needs a new column and property.
    /// </summary>
    [Column(columnName = "enemy_1", columnType = ColumnType.TEXT)]
    public string enemy_1 { get; set; }

    [Column(columnName = "enemy_2", columnType = ColumnType.TEXT)]
    public string enemy_2 { get; set; }

    [Column(columnName = "enemy_3", columnType = ColumnType.TEXT)]
    public string enemy_3 { get; set; }

    [Column(columnName = "enemy_4", columnType = ColumnType.TEXT)]
    public string enemy_4 { get; set; }

    [Column(columnName = "enemy_5", columnType = ColumnType.TEXT)]
    public string enemy_5 { get; set; }

    /// <summary>
    /// AI and boss tuning follow one pattern: hp is INTEGER, and power and speed are REAL columns
    /// read into float.
    /// </summary>
    [Column(columnName = "aihp", columnType = ColumnType.INTEGER)]
    public int aihp { get; set; }

    [Column(columnName = "aipower", columnType = ColumnType.REAL)]
    public float aipower { get; set; }

    [Column(columnName = "aispeed", columnType = ColumnType.REAL)]
    public float aispeed { get; set; }

    [Column(columnName = "bosshp", columnType = ColumnType.INTEGER)]
    public int bosshp { get; set; }

    [Column(columnName = "bosspower", columnType = ColumnType.REAL)]
    public float bosspower { get; set; }

    [Column(columnName = "bossspeed", columnType = ColumnType.REAL)]
    public float bossspeed { get; set; }
}
