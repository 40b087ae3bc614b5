/*
 * Models one player record in the playerinfo table of dynamicdb. It is keyed by an INTEGER id and
 * also carries a separate TEXT userid. The record mixes balances such as money and diamond, the
 * chosen roleid and carid, item counts, music and sound switches, guide counters and many one-off
 * flags stored as bool. SettlementData keeps a PlayerInfo alongside the map, car and role objects.
 */
using TableData.Base.Attribute;
using UnityEngine;

[Table(tableName = TableName.playerinfo, database = DataBaseName.dynamicdb)]
public class PlayerInfo
{
    public PlayerInfo()
    {
    }

    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }
    /// <summary>
    /// userid is a TEXT column of its own, not the primary key, so a lookup must state which of the
    /// two keys it uses.
    /// </summary>
    [Column(columnName = "userid", columnType = ColumnType.TEXT)]
    public string userid { get; set; }
    [Column(columnName = "fightpoint", columnType = ColumnType.INTEGER)]
    public int fightpoint { get; set; }
    [Column(columnName = "money", columnType = ColumnType.INTEGER)]
    public int money { get; set; }
    [Column(columnName = "diamond", columnType = ColumnType.INTEGER)]
    public int diamond { get; set; }
    /// <summary>
    /// The team name is stored once per language, in teamname_cn and teamname_en; the language
    /// column at the end of the class is a separate TEXT value.
    /// </summary>
    [Column(columnName = "teamname_cn", columnType = ColumnType.TEXT)]
    public string teamname_cn { get; set; }
    [Column(columnName = "teamname_en", columnType = ColumnType.TEXT)]
    public string teamname_en { get; set; }

    [Column(columnName = "sp", columnType = ColumnType.INTEGER)]
    public int sp { get; set; }

    /// <summary>
    /// roleid and carid are plain integers; nothing in this class ties them to a DyRoleInfo or car
    /// row, so the code that writes them must keep them consistent.
    /// </summary>
    [Column(columnName = "roleid", columnType = ColumnType.INTEGER)]
    public int roleid { get; set; }

    [Column(columnName = "carid", columnType = ColumnType.INTEGER)]
    public int carid { get; set; }

    [Column(columnName = "nos", columnType = ColumnType.INTEGER)]
    public int nos { get; set; }

    [Column(columnName = "magnet", columnType = ColumnType.INTEGER)]
    public int magnet { get; set; }

    [Column(columnName = "fix", columnType = ColumnType.INTEGER)]
    public int fix { get; set; }

    /// <summary>
    /// sptime is kept as TEXT, so any time comparison needs it parsed first.
    /// </summary>
    [Column(columnName = "sptime", columnType = ColumnType.TEXT)]
    public string sptime { get; set; }

    [Column(columnName = "music", columnType = ColumnType.REAL)]
    public bool music { get; set; }

    [Column(columnName = "sound", columnType = ColumnType.REAL)]
    public bool sound { get; set; }
    /// <summary>
    /// uiguide and gameguide are INTEGER rather than bool, so each can hold more than a done or
    /// not-done state.
    /// </summary>
    [Column(columnName = "uiguide", columnType = ColumnType.INTEGER)]
    public int uiguide { get; set; }

    [Column(columnName = "gameguide", columnType = ColumnType.INTEGER)]
    public int gameguide { get; set; }

    [Column(columnName = "openningspeedup", columnType = ColumnType.REAL)]
    public bool openningspeedup { get; set; }

    [Column(columnName = "rebornspeedup", columnType = ColumnType.REAL)]
    public bool rebornspeedup { get; set; }
    [Column(columnName = "energybonus", columnType = ColumnType.REAL)]
    public bool energybonus { get; set; }
    /// <summary>
    /// isBuyGift1, isBuyGift2, gift1 and gift2 are four separate bool columns, and nothing in this
    /// class links them to each other.
    /// </summary>
    [Column(columnName = "isBuyGift1", columnType = ColumnType.REAL)]
    public bool isBuyGift1 { get; set; }
    [Column(columnName = "isBuyGift2", columnType = ColumnType.REAL)]
    public bool isBuyGift2 { get; set; }

    [Column(columnName = "isFirstGame", columnType = ColumnType.REAL)]
    public bool isFirstGame { get; set; }
    [Column(columnName = "currentDay", columnType = ColumnType.INTEGER)]
    public int currentDay { get; set; }

    [Column(columnName = "isSign", columnType = ColumnType.REAL)]
    public bool isSign { get; set; }

    /// <summary>
    /// adRewardCount is an INTEGER count, unlike the bool flags around it.
    /// </summary>
    [Column(columnName = "adRewardCount", columnType = ColumnType.INTEGER)]
    public int adRewardCount { get; set; }

    [Column(columnName = "gift1", columnType = ColumnType.REAL)]
    public bool gift1 { get; set; }

    [Column(columnName = "gift2", columnType = ColumnType.REAL)]
    public bool gift2 { get; set; }

    [Column(columnName = "language", columnType = ColumnType.TEXT)]
    public string language { get; set; }
}
