/*
 * Holds one row of roleskillinfo in staticdb, keyed by an INTEGER id. It carries a name and an
 * intro, each in a _cn and an _en TEXT column. StRoleInfo has three INTEGER skill columns.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.roleskillinfo, database = DataBaseName.staticdb)]
public class RoleSkillInfo
{
    public RoleSkillInfo()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name_cn", columnType = ColumnType.TEXT)]
    public string name_cn { get; set; }

    [Column(columnName = "name_en", columnType = ColumnType.TEXT)]
    public string name_en { get; set; }

    [Column(columnName = "intro_cn", columnType = ColumnType.TEXT)]
    public string intro_cn { get; set; }

    [Column(columnName = "intro_en", columnType = ColumnType.TEXT)]
    public string intro_en { get; set; }
}
