/*
 * Maps one row of the dy_car table in the dynamic database to an object, with id as primary key
 * and one integer column per property; CarBase.SetUpCar reads speed, hp, mana, power and smart
 * from it for the player's car.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.dy_car, database = DataBaseName.dynamicdb)]
public class DyCarInfo
{
    /// <summary>
    /// Parameterless constructor so the table mapping can create instances.
    /// </summary>
    public DyCarInfo()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }

    [Column(columnName = "star", columnType = ColumnType.INTEGER)]
    public int star { get; set; }

    [Column(columnName = "color", columnType = ColumnType.INTEGER)]
    public int color { get; set; }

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
}
