/// <summary>
/// 游戏读写本地数据的入口, 每个方法都经由 LocalDataDAO.
/// </summary>
public static class LocalDataService
{
    #region 玩家
    /// <summary>
    /// The player has a single row, always read with id 1.
    /// </summary>
    public static PlayerInfo GetPlayerInfo()
    {
        return LocalDataDAO.GetObjectInfoById<PlayerInfo>(1);
    }

    public static void UpdatePlayerInfo(PlayerInfo playerInfo)
    {
        // The DAO updates arrays by id, so single objects are wrapped in a one-element array;
        // every update and insert here follows that pattern.
        LocalDataDAO.UpdateObjectsById(new PlayerInfo[] { playerInfo });
    }
    #endregion

    #region 车辆
    public static StCarInfo GetStCarInfoById(int id)
    {
        // Static car rows use the DAO's dedicated StCarInfo lookup rather than the generic one.
        return LocalDataDAO.GetObjectStCarInfoById<StCarInfo>(id);
    }

    public static StCarInfo GetStCarInfoByQuality(string quality)
    {
        // Looks a static car up by its quality string and returns a single row.
        return LocalDataDAO.GetObjectInfoByQuality<StCarInfo>(quality);
    }

    public static StCarInfo[] GetAllStCarInfo()
    {
        return LocalDataDAO.GetAllObjects<StCarInfo>();
    }

    public static DyCarInfo GetDyCarInfoById(int id)
    {
        // Reads a dynamic car by its own id, not by st_id.
        return LocalDataDAO.GetObjectInfoById<DyCarInfo>(id);
    }

    public static DyCarInfo GetDyCarInfoByStId(int stId)
    {
        // Finds the dynamic car whose st_id matches the given static car id.
        return LocalDataDAO.GetObjectDyCarInfoByStId<DyCarInfo>(stId);
    }

    public static DyCarInfo[] GetAllDyCarInfo()
    {
        return LocalDataDAO.GetAllObjects<DyCarInfo>();
    }

    public static void InsertDyCarInfo(DyCarInfo dyCarInfo)
    {
        // Inserts one dynamic car row.
        LocalDataDAO.InsertObjects(new DyCarInfo[] { dyCarInfo });
    }

    public static void UpdateDyCar(DyCarInfo dyCarInfo)
    {
        LocalDataDAO.UpdateObjectsById(new DyCarInfo[] { dyCarInfo });
    }
    #endregion

    #region 关卡
    public static StMapInfo GetStMapInfoById(int id)
    {
        // Static and dynamic map rows, like static cars, go through their own DAO lookups.
        return LocalDataDAO.GetObjectStMapInfoById<StMapInfo>(id);
    }

    public static StMapInfo[] GetAllStMapInfo()
    {
        return LocalDataDAO.GetAllObjects<StMapInfo>();
    }

    public static DyMapInfo GetDyMapInfoById(int id)
    {
        return LocalDataDAO.GetObjectDyMapInfoById<DyMapInfo>(id);
    }

    public static DyMapInfo[] GetAllDyMapInfo()
    {
        return LocalDataDAO.GetAllObjects<DyMapInfo>();
    }

    public static void UpdateDyMap(DyMapInfo dyMapInfo)
    {
        LocalDataDAO.UpdateObjectsById(new DyMapInfo[] { dyMapInfo });
    }

    public static SysMiniMapSettings GetSysMiniMapSettingsById(int id)
    {
        // Minimap settings use the generic id lookup.
        return LocalDataDAO.GetObjectInfoById<SysMiniMapSettings>(id);
    }
    #endregion

    #region 角色
    public static StRoleInfo GetStRoleById(int id)
    {
        // Static and dynamic role rows both use the generic id lookup.
        return LocalDataDAO.GetObjectInfoById<StRoleInfo>(id);
    }

    public static DyRoleInfo GetDyRoleById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<DyRoleInfo>(id);
    }

    public static void UpdateDyRole(DyRoleInfo dyRoleInfo)
    {
        LocalDataDAO.UpdateObjectsById(new DyRoleInfo[] { dyRoleInfo });
    }
    #endregion

    #region 成就
    public static Achievement[] GetAllAchievements()
    {
        return LocalDataDAO.GetAllObjects<Achievement>();
    }

    public static void UpdateAchievement(Achievement achievement)
    {
        LocalDataDAO.UpdateObjectsById(new Achievement[] { achievement });
    }
    #endregion

    #region 排行榜
    public static StFightPointRank[] GetAllStFightPointRanks()
    {
        // Both rank lists come from the DAO's ids-order query instead of GetAllObjects.
        return LocalDataDAO.GetObjectsInfoByIdsOrder<StFightPointRank>();
    }

    public static StFightPointRank GetStFightPointRankById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StFightPointRank>(id);
    }

    public static StFightPointRank GetMyStFightPointRank(string name)
    {
        // Finds a rank row by the given name.
        return LocalDataDAO.GetObjectInfoByName<StFightPointRank>(name);
    }

    public static StFightPointRank GetStFightPointRankByFightPoint(int fightpoint)
    {
        // Looks a rank row up by its fight point value.
        return LocalDataDAO.GetObjectInfoByFightPoint<StFightPointRank>(fightpoint);
    }

    public static void InsertStFightPointRank(StFightPointRank rank)
    {
        LocalDataDAO.InsertObjects(new StFightPointRank[] { rank });
    }

    public static void UpdateStFightPointRank(StFightPointRank rank)
    {
        LocalDataDAO.UpdateObjectsById(new StFightPointRank[] { rank });
    }

    public static StMileageRank[] GetAllStMileageRanks()
    {
        return LocalDataDAO.GetObjectsInfoByIdsOrder<StMileageRank>();
    }

    public static StMileageRank GetStMileageRankById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StMileageRank>(id);
    }

    public static StMileageRank GetMyStMileageRank(string name)
    {
        return LocalDataDAO.GetObjectInfoByName<StMileageRank>(name);
    }

    public static StMileageRank GetStMileageRankByMileage(int mileage)
    {
        // Mileage ranks mirror the fight point methods, with mileage in place of fight point.
        return LocalDataDAO.GetObjectInfoByMileage<StMileageRank>(mileage);
    }

    public static void InsertStMileageRank(StMileageRank rank)
    {
        LocalDataDAO.InsertObjects(new StMileageRank[] { rank });
    }

    public static void UpdateStMileageRank(StMileageRank rank)
    {
        LocalDataDAO.UpdateObjectsById(new StMileageRank[] { rank });
    }
    #endregion
}
