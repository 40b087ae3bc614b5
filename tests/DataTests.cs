/*
 * Checks the local SQLite data layer and the save-file service directly, without booting the game.
 * LocalDataDAOTests read shipped rows and rank thresholds, then take one DyCarInfo through insert,
 * update and delete. LocalSaveServiceTests write a save file, rerun the service's static
 * constructor so it reads that file, change the values, and rerun it again to show they were
 * written back.
 */
using System.Collections.Generic;
using System.IO;
using TableData.Base.Attribute;
using UnityEngine;
using Xunit;

public class LocalDataDAOTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own data folder and
    /// statics reset by Game.Fresh.
    /// </summary>
    public LocalDataDAOTests() { Game.Fresh(); }

    [Fact]
    public void ReadsInsertsUpdatesAndDeletesThroughSqliteDatabase()
    {
        PlayerInfo player = LocalDataDAO.GetObjectInfoById<PlayerInfo>(1);
        Assert.Equal(-1, player.roleid);
        Assert.Equal("中文", player.language);
        Assert.True(player.music);
        Assert.Equal("S", LocalDataDAO.GetObjectInfoByQuality<StCarInfo>("S").quality);
        Assert.Equal(22, LocalDataDAO.GetAllObjects<StMapInfo>().Length);
        Assert.Equal(new long[] { 1, 2, 3, 4 }, LocalDataDAO.GetObjectIds<StRoleInfo, long>());

        LocalDataDAO.InsertObjects(new[] { new DyCarInfo { st_id = 7, star = 2, speed = 260 } });
        // The row is read back by st_id so that car.id holds the stored row's id, which the update
        // and delete below match on.
        DyCarInfo car = LocalDataDAO.GetObjectDyCarInfoByStId<DyCarInfo>(7);
        Assert.Equal(260, car.speed);
        car.star = 5;
        LocalDataDAO.UpdateObjectsById(new[] { car });
        Assert.Equal(5, LocalDataDAO.GetObjectInfoById<DyCarInfo>(car.id).star);
        LocalDataDAO.DeleteObjectsById(new[] { car });
        Assert.Null(LocalDataDAO.GetObjectDyCarInfoByStId<DyCarInfo>(7));
        // The one row left is the car the fresh data already holds.
        Assert.Single(LocalDataDAO.GetAllObjects<DyCarInfo>());
    }

    [Fact]
    public void RankLookupsTakeTheFirstRowAtOrBelow()
    {
        // Rows are matched by threshold: 99999 lands on row 1, 38700 on row 3, and 10 is below
        // every row, so the lookup gives null.
        Assert.Equal(1, LocalDataService.GetStFightPointRankByFightPoint(99999).id);
        Assert.Equal(3, LocalDataService.GetStFightPointRankByFightPoint(38700).id);
        Assert.Null(LocalDataService.GetStFightPointRankByFightPoint(10));
        Assert.Equal(50, LocalDataService.GetStMileageRankByMileage(2).id);
        Assert.Null(LocalDataService.GetStMileageRankByMileage(1));
        Assert.Equal(50, LocalDataService.GetAllStFightPointRanks().Length);
    }
}

public class LocalSaveServiceTests
{
    /// <summary>A new start of the game: the service's static constructor reads the save file again.</summary>
    static void Restart() { typeof(LocalSaveService).TypeInitializer.Invoke(null, null); }

    [Fact]
    public void LocksAndLastTimeAreReadFromTheSaveFileAndKeptInIt()
    {
        // Game.Fresh leaves LocalSaveService alone, so the file is written into the new data
        // folder before its constructor is rerun.
        Game.Fresh();
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "LocalSave"), "{\"musicLock\":true,\"soundLock\":false,\"lastGetTime\":\"2026-12-17\"}");
        Restart();
        Assert.True(LocalSaveService.MusicLock);
        Assert.False(LocalSaveService.SoundLock);
        Assert.Equal("2026-12-17", LocalSaveService.LastGetTime);
        int changes = 0;
        LocalSaveService.OnMusicLockChange = () => changes++;
        LocalSaveService.MusicLock = false;
        LocalSaveService.SoundLock = true;
        LocalSaveService.LastGetTime = "2026-12-18";
        Assert.Equal(1, changes);
        Restart();
        Assert.False(LocalSaveService.MusicLock);
        Assert.True(LocalSaveService.SoundLock);
        Assert.Equal("2026-12-18", LocalSaveService.LastGetTime);
    }
}
