/*
 * Holds one row of the dy_role table in dynamicdb, keyed by id. Every column is INTEGER except
 * color, lic and rank, which are TEXT. Its ap, at, ash, seed, color, lic and rank columns share
 * their names with StRoleInfo in staticdb, while pic and exp here sit where StRoleInfo has tpic
 * and pexp.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.dy_role, database = DataBaseName.dynamicdb)]
public class DyRoleInfo
{
    public DyRoleInfo()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "seed", columnType = ColumnType.INTEGER)]
    public int seed { get; set; }

    [Column(columnName = "ap", columnType = ColumnType.INTEGER)]
    public int ap { get; set; }

    [Column(columnName = "at", columnType = ColumnType.INTEGER)]
    public int at { get; set; }

    [Column(columnName = "ash", columnType = ColumnType.INTEGER)]
    public int ash { get; set; }

    [Column(columnName = "gain", columnType = ColumnType.INTEGER)]
    public int gain { get; set; }

    [Column(columnName = "unlock", columnType = ColumnType.INTEGER)]
    public int unlock { get; set; }
    [Column(columnName = "pic", columnType = ColumnType.INTEGER)]
    public int pic { get; set; }

    [Column(columnName = "level", columnType = ColumnType.INTEGER)]
    public int level { get; set; }

    /// <summary>
    /// color is TEXT, so turning it into a usable color value means parsing the string outside this
    /// class.
    /// </summary>
    [Column(columnName = "color", columnType = ColumnType.TEXT)]
    public string color { get; set; }

    [Column(columnName = "lic", columnType = ColumnType.TEXT)]
    public string lic { get; set; }

    [Column(columnName = "mileage", columnType = ColumnType.INTEGER)]
    public int mileage { get; set; }

    /// <summary>
    /// rank is TEXT here, unlike the INTEGER rank columns of StFightPointRank and StMileageRank, so
    /// comparing them needs a conversion.
    /// </summary>
    [Column(columnName = "rank", columnType = ColumnType.TEXT)]
    public string rank { get; set; }

    [Column(columnName = "exp", columnType = ColumnType.INTEGER)]
    public int exp { get; set; }
}
