/// <summary>
/// Bundles the player row with the static and dynamic map, car and role objects and three integers:
/// money, time and rank. The constructor copies each argument into the field of the same name and
/// checks none of them, so any reference argument may arrive null.
/// </summary>
public class SettlementData
{
    /// <summary>
    /// The fields are public and not readonly, so callers can replace any of them after
    /// construction.
    /// </summary>
    public PlayerInfo playerinfo;
    public StMapInfo stMapInfo;
    public DyMapInfo dyMapInfo;
    public StCarInfo stCarInfo;
    public DyCarInfo dyCarInfo;
    public StRoleInfo stRoleInfo;
    public DyRoleInfo dyRoleInfo;
    public int money;
    public int time;
    public int rank;

    public SettlementData(PlayerInfo _playerinfo, StMapInfo _stMapInfo, DyMapInfo _dyMapInfo, StCarInfo _stCarInfo, DyCarInfo _dyCarInfo, StRoleInfo _stRoleInfo, DyRoleInfo _dyRoleInfo,int _money, int _time, int _rank)
    {
        playerinfo = _playerinfo;
        stMapInfo = _stMapInfo;
        dyMapInfo = _dyMapInfo;
        stCarInfo = _stCarInfo;
        dyCarInfo = _dyCarInfo;
        stRoleInfo = _stRoleInfo;
        dyRoleInfo = _dyRoleInfo;
        money = _money;
        time = _time;
        rank = _rank;
    }
}
