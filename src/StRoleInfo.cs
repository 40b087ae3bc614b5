/*
 * Describes one role in st_role of staticdb, keyed by id. It has localized name and intro text,
 * the INTEGER columns ap, at, ash, tpic, pexp and seed, the TEXT columns color, lic, rank and
 * type, and three skill integers. Many column names match DyRoleInfo in dynamicdb, so the two
 * classes line up column by column where the names are the same.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.st_role, database = DataBaseName.staticdb)]
public class StRoleInfo
{
    public StRoleInfo()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// The name and intro are each stored once per language, in _cn and _en columns, matching
    /// RoleSkillInfo.
    /// </summary>
    [Column(columnName = "name_cn", columnType = ColumnType.TEXT)]
    public string name_cn { get; set; }

    [Column(columnName = "name_en", columnType = ColumnType.TEXT)]
    public string name_en { get; set; }

    [Column(columnName = "ap", columnType = ColumnType.INTEGER)]
    public int ap { get; set; }

    [Column(columnName = "at", columnType = ColumnType.INTEGER)]
    public int at { get; set; }

    [Column(columnName = "ash", columnType = ColumnType.INTEGER)]
    public int ash { get; set; }

    [Column(columnName = "tpic", columnType = ColumnType.INTEGER)]
    public int tpic { get; set; }

    [Column(columnName = "pexp", columnType = ColumnType.INTEGER)]
    public int pexp { get; set; }

    /// <summary>
    /// color, lic and rank are TEXT here, as in DyRoleInfo.
    /// </summary>
    [Column(columnName = "color", columnType = ColumnType.TEXT)]
    public string color { get; set; }

    [Column(columnName = "lic", columnType = ColumnType.TEXT)]
    public string lic { get; set; }

    [Column(columnName = "rank", columnType = ColumnType.TEXT)]
    public string rank { get; set; }

    [Column(columnName = "seed", columnType = ColumnType.INTEGER)]
    public int seed { get; set; }

    /// <summary>
    /// skill1 to skill3 are three fixed INTEGER slots, so a fourth skill needs a new column and
    /// property.
    /// </summary>
    [Column(columnName = "skill1", columnType = ColumnType.INTEGER)]
    public int skill1 { get; set; }

    [Column(columnName = "skill2", columnType = ColumnType.INTEGER)]
    public int skill2 { get; set; }

    [Column(columnName = "skill3", columnType = ColumnType.INTEGER)]
    public int skill3 { get; set; }

    [Column(columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    [Column(columnName = "intro_cn", columnType = ColumnType.TEXT)]
    public string intro_cn { get; set; }

    [Column(columnName = "intro_en", columnType = ColumnType.TEXT)]
    public string intro_en { get; set; }
}
