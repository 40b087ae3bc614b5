using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

/// <summary>Enters races from the menu and drives them as a player would, with A and D.</summary>
static class Race
{
    /// <summary>From the main menu through the role, the map and the setup panel into level N.</summary>
    public static void Enter(int level, Action<PlayerInfo> setup = null)
    {
        Game.Menu(p =>
        {
            p.uiguide = 7;
            p.gameguide = 7;
            if (setup != null) setup(p);
            DyMapInfo map = LocalDataService.GetDyMapInfoById(level);
            if (map.state == 2) { map.state = 0; LocalDataService.UpdateDyMap(map); }
        });
        Game.Click("MainMenuUIPanel/bottom/start");
        Game.Click("RoleUIPanel/confirm");
        Game.Wait(1);
        Game.Click(string.Format("maprank/map{0:00}", level));
        Game.Wait(1);
        Game.Click("MainMapUIPanel/bot/start");
        Game.Click("MainConfigureUIpanel/start");
        Game.Wait(1.5f);
    }

    /// <summary>Holds A or D toward the next checkpoint until the time is up or the race ends.</summary>
    public static void Drive(float seconds)
    {
        for (float t = 0; t < seconds && GameManager.currentCar != null; t += 0.1f)
        {
            CarCtrl car = GameManager.currentCar;
            Transform[] points = WayPointManager.instance.wayPointArray;
            Vector3 next = car.transform.InverseTransformPoint(points[car.currentWPIndex % points.Length].position);
            float angle = Mathf.Atan2(next.x, next.z) * Mathf.Rad2Deg;
            Input.SetKey(KeyCode.D, angle > 2);
            Input.SetKey(KeyCode.A, angle < -2);
            Game.Wait(0.1f);
            if (Game.Shown("MainGameResultUIPanel/resume")) break;
        }
        Input.SetKey(KeyCode.D, false);
        Input.SetKey(KeyCode.A, false);
    }
}

public class RaceTests
{
    readonly ITestOutputHelper log;
    public RaceTests(ITestOutputHelper log) { this.log = log; }

    [Fact]
    public void Debug()
    {
        Race.Enter(2);
        for (int i = 0; i < 80; i++)
        {
            Race.Drive(1);
            CarCtrl car = GameManager.currentCar;
            if (car == null) break;
            log.WriteLine("{0} pos {1} wp {2} lap {3} speed {4} rank {5} hp {6} gaming {7}", i, car.transform.position, car.currentWPIndex, car.templap, car.tempSpeed, car.rank, car.curHp, GameManager.isGaming);
            if (Game.Shown("MainGameResultUIPanel/resume")) break;
        }
        log.WriteLine(Game.Screen);
        foreach (var e in Host.errors) log.WriteLine(e.ToString());
    }
}
