/*
 * Fills a pre-race panel with either the player's own rating, portrait, team name, level and car,
 * or a rival's randomized values. OpenEnemyInfoCtrl loads the prefab under a parent, copies its
 * arguments into the new component and only then calls Init, which reads them. Rival values are
 * drawn around the player's rating and role level, and a rival panel's name is set from its shown
 * rating.
 */
using UnityEngine;

public class EnemyInfoCtrl : GameCtrlBase {

    private bool isEnemy;
    private bool isBoss;
    private bool isNormal;
    private string roleId;
    private string carId;

    private StCarInfo stCarInfo;
    private DyCarInfo dyCarInfo;
    private StRoleInfo stRoleInfo;
    private DyRoleInfo dyRoleInfo;
    private PlayerInfo playerInfo;

    //主角或敌人的等级
    private int level;

    /// <summary>
    /// For rivals, carId must parse as an integer, and so must roleId for bosses; _isNormal is read
    /// only when _isBoss is true.
    /// </summary>
    public static GameObject OpenEnemyInfoCtrl(GameObject parent, bool _isEnemy, bool _isBoss, bool _isNormal, string _roleId, string _carId)
    {
        GameObject _enemyInfoCtrl = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/EnemyInfoCtrl"));
        _enemyInfoCtrl.name = "EnemyInfoCtrl";


        EnemyInfoCtrl _component = _enemyInfoCtrl.GetComponent<EnemyInfoCtrl>();

        _component.isEnemy = _isEnemy;
        _component.isBoss = _isBoss;
        _component.isNormal = _isNormal;
        _component.roleId = _roleId;
        _component.carId = _carId;

        _component.Init();

        return _enemyInfoCtrl;
    }
   
    protected override void Init()
    {
        playerInfo = LocalDataService.GetPlayerInfo();
        // The player's role level is also the base for rival levels below.
        dyRoleInfo = LocalDataService.GetDyRoleById(playerInfo.roleid);

        if (!isEnemy)
        {
            this["fightPoint"].Set(MainMenuUICtrl.tcombatnum);
            this["head"].Set("rolehead" + playerInfo.roleid);
            this["roleName"].Set(playerInfo.teamname_cn);
            this["roleLevel"].Set("LV." + dyRoleInfo.level);
            stCarInfo = LocalDataService.GetStCarInfoById(playerInfo.carid);
            dyCarInfo = LocalDataService.GetDyCarInfoByStId(playerInfo.carid);
            this["car"].Set(stCarInfo.soul);
            this["carName"].Set(string.Format("{0}+{1}", stCarInfo.name, dyCarInfo.star));
        }
        else
        {
            stCarInfo = LocalDataService.GetStCarInfoById(int.Parse(carId));
            if (isBoss)
            {
                stRoleInfo = LocalDataService.GetStRoleById(int.Parse(roleId));
                // Integer Random.Range excludes its upper bound, so a boss rates 1000 to 2999
                // above the player.
                this["fightPoint"].Set(Random.Range(MainMenuUICtrl.tcombatnum + 1000, MainMenuUICtrl.tcombatnum + 3000));
                if (!isNormal)
                {
                    this["head"].Set("rolehead" + roleId);
                    this["roleName"].Set(stRoleInfo.name_cn);
                }
                else
                {
                    this["head"].Set("peijue_" + roleId);
                    this["roleName"].Set("小喽啰");
                }
                // A boss is 5 to 9 levels above the player, so a level-3 player sees LV.08 to
                // LV.12, with one-digit levels padded by a zero.
                level = Random.Range(dyRoleInfo.level + 5, dyRoleInfo.level + 10);
                this["roleLevel"].Set(level >= 10 ? "LV." + level : "LV." + "0" + level);
                this["car"].Set(stCarInfo.soul);
                this["carName"].Set(string.Format("{0}+{1}", stCarInfo.name, Random.Range(3,10)));
            }
            else
            {
                // Ordinary rivals rate from 2000 below the player (not below 0) to 499 above.
                this["fightPoint"].Set(Random.Range(Mathf.Max(0, MainMenuUICtrl.tcombatnum - 2000), MainMenuUICtrl.tcombatnum + 500));
                this["head"].Set("peijue_" + roleId);
                this["roleName"].Set("小喽啰");
                // Level 1 gives LV.01 or LV.02, levels 2 and 3 give one below to one above, and
                // higher levels give the same level or one more.
                if (dyRoleInfo.level == 1)
                {
                    this["roleLevel"].Set("LV." + "0" + Random.Range(dyRoleInfo.level, dyRoleInfo.level + 2));
                }
                else if (dyRoleInfo.level > 1 && dyRoleInfo.level < 4)
                {
                    this["roleLevel"].Set("LV." + "0" + Random.Range(dyRoleInfo.level - 1, dyRoleInfo.level + 2));
                }
                else
                {
                    level = Random.Range(dyRoleInfo.level, dyRoleInfo.level + 2);
                    this["roleLevel"].Set(level >= 10 ? "LV." + level : "LV." + "0" + level);
                }
                this["car"].Set(stCarInfo.soul);
                this["carName"].Set(string.Format("{0}+{1}", stCarInfo.name, Random.Range(1, 5)));
            }
            // The rating is read back from the label and becomes the object name, so a rating of
            // 12000 gives the name 88000 and stronger rivals get smaller names.
            name = (100000 - int.Parse(this["fightPoint"].target.GetComponent<UILabel>().text)).ToString();
        }
    }
}
