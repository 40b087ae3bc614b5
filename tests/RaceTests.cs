/*
 * Drives the racing game end to end through its menus and in-race controls, then asserts on shown
 * UI paths, texts, saved data and manager state. The static Race class is the shared way in. Enter
 * changes the saved player and map through a callback, then clicks through the menu panels with a
 * wait after each step. Start adds the count-down wait and returns the player's car, which tests
 * then steer with Drive or move with Place. Every step relies on fixed waits in seconds, so the
 * timings and screen paths have to stay in step with the game.
 */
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
        // Both guide fields are set to 7 before the caller's setup runs, so a setup lambda can
        // still override them.
        Game.Menu(p =>
        {
            p.uiguide = 7;
            p.gameguide = 7;
            if (setup != null) setup(p);
            DyMapInfo map = LocalDataService.GetDyMapInfoById(level);
            // Only a map whose state is 2 is reset to 0 and saved; any other state is left
            // untouched.
            if (map.state == 2) { map.state = 0; LocalDataService.UpdateDyMap(map); }
        });
        Game.Click("MainMenuUIPanel/bottom/start");
        Game.Click("RoleUIPanel/confirm");
        Game.Wait(1);
        // The map button name is the level zero-padded to two digits, so level 2 clicks
        // maprank/map02 and level 12 clicks maprank/map12.
        Game.Click(string.Format("maprank/map{0:00}", level));
        Game.Wait(1);
        Game.Click("MainMapUIPanel/bot/start");
        Game.Wait(0.2f);
        Game.Click("MainConfigureUIpanel/start");
        Game.Wait(1.5f);
    }

    /// <summary>Enters level N and waits out the count-down.</summary>
    public static CarCtrl Start(int level, Action<PlayerInfo> setup = null)
    {
        Enter(level, setup);
        // This wait counts from the end of Enter, which has already waited 1.5 s after its last
        // click.
        Game.Wait(4.2f);
        return GameManager.currentCar;
    }

    /// <summary>Gives the saved player a car (inside a setup, before the game starts).</summary>
    public static void Own(PlayerInfo p, int carId)
    {
        StCarInfo car = LocalDataService.GetStCarInfoById(carId);
        // Copies the static car's stats into a new owned-car row and then points the player at
        // that car, so carId must name an existing static car entry.
        LocalDataService.InsertDyCarInfo(new DyCarInfo { st_id = carId, speed = car.speed, hp = car.hp, mana = car.mana, power = car.power, smart = car.smart, turto = car.turto });
        p.carid = carId;
    }

    /// <summary>
    /// Paths are relative to MainGameUIPanel, so callers pass short paths such as top/speed or
    /// top/hp.
    /// </summary>
    public static string UI(string path) { return Game.Text("MainGameUIPanel/" + path); }

    /// <summary>Puts the player's car at a point, facing along the track, and lets physics see it.</summary>
    public static void Place(Vector3 position)
    {
        CarCtrl car = GameManager.currentCar;
        car.transform.position = position;
        car.transform.rotation = Quaternion.identity;
        // Velocity is zeroed so the car arrives at rest; tests that place it on a wall or barrel
        // read the damage right after the following wait.
        car.curRigidbody.velocity = Vector3.zero;
        Game.Wait(0.1f);
    }

    /// <summary>Holds A or D toward the next checkpoint until the time is up or the race ends.</summary>
    public static void Drive(float seconds)
    {
        // Steps in 0.1 s increments, so Drive(6.5f) makes at most about 65 passes. The loop also
        // stops early if the current car becomes null.
        for (float t = 0; t < seconds && GameManager.currentCar != null; t += 0.1f)
        {
            CarCtrl car = GameManager.currentCar;
            Transform[] points = WayPointManager.instance.wayPointArray;
            // The modulo wraps the checkpoint index back to the start of the array, so index 12
            // with 10 points aims at point 2. The point is moved into the car's local space, so x
            // means right of the car and z means ahead of it.
            Vector3 next = car.transform.InverseTransformPoint(points[car.currentWPIndex % points.Length].position);
            // Atan2(x, z) gives the bearing from the car's forward axis. A point 1 to the right
            // and 1 ahead gives 45°, so D is held. Anything within ±2° holds neither key, and the
            // car runs straight.
            float angle = Mathf.Atan2(next.x, next.z) * Mathf.Rad2Deg;
            Input.SetKey(KeyCode.D, angle > 2);
            Input.SetKey(KeyCode.A, angle < -2);
            Game.Wait(0.1f);
            // The resume button on the result panel marks the end of the race, so driving stops
            // there.
            if (Game.Shown("MainGameResultUIPanel/resume")) break;
        }
        // Both keys are released on every exit from the loop, so later steps and tests never start
        // with a key held.
        Input.SetKey(KeyCode.D, false);
        Input.SetKey(KeyCode.A, false);
    }
}


// The race jobs R1-R9, entered from the setup panel and driven with A and D.
public class RaceTests
{
    /// <summary>
    /// Build index of the active scene. Tests expect 3 while a race is loaded and 1 after leaving
    /// it.
    /// </summary>
    static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

    [Fact]
    public void R1_TheRaceAppearsAndCountsDown()
    {
        // Uses Enter rather than Start so the count-down can still be seen. Right after entry the
        // count shows 3 and the game is not yet running.
        Race.Enter(2);
        Assert.Equal(3, Scene);
        Assert.Equal(4, GameManager.cars.Count);
        Assert.True(Game.Shown("GameManager/sceneroot/Play/finish"));
        Assert.True(Game.Shown("GameManager/minimaproot/MiniMap"));
        Assert.Equal(GameManager.currentCar["cameraviewpoint"].target.transform, CarCamera.instance.target);
        Assert.Equal("前三名完成比赛", Race.UI("top/target/targettext"));
        Assert.True(Game.Shown("MainGameUIPanel/count/3"));
        Assert.False(GameManager.isGaming);
        // 3.2 s in, the count shows go; 2 s after that the game is running, the clock has moved
        // off 00 and the count panel is gone.
        Game.Wait(3.2f);
        Assert.True(Game.Shown("MainGameUIPanel/count/go"));
        Game.Wait(2);
        Assert.True(GameManager.isGaming);
        Assert.NotEqual("00", Race.UI("top/clock/second"));
        Assert.DoesNotContain("MainGameUIPanel/count/", Game.Screen);
    }

    [Fact]
    public void R2_TheCarSpeedsUpSteersAndDriftsIntoSkillPoints()
    {
        CarCtrl car = Race.Start(2);
        Game.Wait(3);
        // With no key held, speed passes 80 within 3 s of the start, and the player starts last of
        // the four cars.
        Assert.True(int.Parse(Race.UI("top/speed")) > 80);
        Assert.Equal("4", Race.UI("top/rank/totalranknum"));
        // Host.Hold presses the on-screen right button for 0.5 s, which must turn the car more
        // than 5°. Once the button is released, isTurningRight reads false.
        Host.Hold(Host.Find("MainGameUIPanel/bottom/operate/right"), 0.5f);
        Assert.True(car.transform.eulerAngles.y > 5f);
        Assert.False(car.isTurningRight);
        // Holding left for 6 s must earn exactly one power point.
        Host.Hold(Host.Find("MainGameUIPanel/bottom/operate/left"), 6);
        Assert.Equal(1, car.curPowerPoint);
        // a new drift within 2 s of the last one's end keeps its trail
        Game.Wait(0.4f);
        Host.Hold(Host.Find("MainGameUIPanel/bottom/operate/left"), 2);
        Assert.True(car.isDrift && EffectManager.drift != null);
        Assert.True(Game.Shown("MainGameUIPanel/bottom/energy/point0/on"));
        // A waypoint index of at least 2 shows the car has moved along the checkpoints while
        // steering.
        Assert.True(car.currentWPIndex >= 2);
    }

    [Fact]
    public void R3_ItemsUseTheSavedCountsAndTheSkillAnEnergyPoint()
    {
        // The setup saves 2 nitro, 1 magnet and 1 repair, and the item buttons show these counts.
        // With 2 nitro, item2 shows 2.
        CarCtrl car = Race.Start(2, p => { p.nos = 2; p.magnet = 1; p.fix = 1; });
        Assert.Equal("2", Race.UI("bottom/operate/item2/num1"));
        Assert.DoesNotContain("bottom/cds/cd", Game.Screen);
        Game.Click("MainGameUIPanel/bottom/operate/item2");
        // Using nitro shows cooldown cd3, lowers the saved count from 2 to 1 and sets the car's
        // nos factor to 1.25. After 4 s the shown speed is above maxSpeed.
        Assert.Contains("bottom/cds/cd3", Game.Screen);
        Assert.Equal(1, Game.Player.nos);
        Assert.Equal(1.25f, car.nos);
        Game.Wait(4);
        Assert.True(int.Parse(Race.UI("top/speed")) > car.maxSpeed);
        Game.Click("MainGameUIPanel/bottom/operate/item3");
        Assert.Equal(0, Game.Player.magnet);
        Assert.True(car.isMagnet);
        // A second magnet click with a saved count of 0 leaves the count at 0 instead of going
        // negative.
        Game.Click("MainGameUIPanel/bottom/operate/item3");
        Assert.Equal(0, Game.Player.magnet);
        car.curHp = 100;
        Game.Click("MainGameUIPanel/bottom/operate/item1");
        // With hp forced to 100, repair brings it to 190, a gain of 90.
        Assert.Equal(190, car.curHp);
        Assert.Equal(0, Game.Player.fix);
        Assert.Equal("skill1", Host.Find("MainGameUIPanel/bottom/operate/item0/skill").GetComponent<UISprite>().spriteName);
        // Filling the energy bar by one point gives the car one power point, and pressing the
        // skill spends it on a dash.
        MainGameUICtrl.instance.ShowGameEnergybar(1);
        Assert.Equal(1, car.curPowerPoint);
        Game.Click("MainGameUIPanel/bottom/operate/item0/skill");
        Assert.True(car.isDash);
        Assert.Equal(0, car.curPowerPoint);
        Game.Wait(3);
        // After 3 s every cooldown collider, including inactive ones, is disabled and no cooldown
        // path is on screen.
        Assert.All(Host.Find("MainGameUIPanel/bottom/cds").GetComponentsInChildren<Collider>(true), cd => Assert.False(cd.enabled));
        Assert.DoesNotContain("bottom/cds/cd", Game.Screen);
    }

    [Fact]
    public void R4_CoinsAndTheSpeedUpZoneOnTheFirstStraight()
    {
        CarCtrl car = Race.Start(2);
        // 6.5 s of steering collects 10 gold while the speed factor is still 1. Then up to 40 more
        // steps of 0.1 s, about 4 s, wait for the factor to change.
        Race.Drive(6.5f);
        Assert.Equal("10", Race.UI("top/gold"));
        Assert.Equal(1, car.speedCorrected);
        for (int i = 0; i < 40 && car.speedCorrected == 1; i++) Race.Drive(0.1f);
        Assert.Equal(1.25f, car.speedCorrected);
        // The factor must reach 1.25 with the car between z 190 and 215.
        Assert.InRange(car.transform.position.z, 190, 215);
        Assert.Contains("\"速度奖励\"", Game.Screen);
    }

    [Fact]
    public void R4_WallsBarrelsAndRivalsHurtAndGiveEnergy()
    {
        CarCtrl car = Race.Start(2);
        // This spot touches the guardrail. A fresh car drops to 295 hp, and the HUD and hit label
        // show the loss.
        Race.Place(new Vector3(-14, 0, 150));
        Assert.Equal(295, car.curHp);
        Assert.Equal("295", Race.UI("top/hp"));
        Assert.Contains("\"撞击护栏\"", Game.Screen);
        Transform barrel = Host.Find("YouTongs/b0").transform;
        Race.Place(barrel.position);
        // Placing the car on barrel b0 takes another 20 hp, from 295 to 275.
        Assert.Equal(275, car.curHp);
        CarAICtrl rival = GameManager.carAIs[0];
        int rivalHp = rival.curHp;
        // Moving the first rival onto the car must damage both cars, show the friction effect and
        // put some fill into the energy bar.
        rival.transform.position = car.transform.position;
        Game.Wait(0.1f);
        Assert.True(Game.Shown("Car/body/Frict"));
        Assert.True(car.curHp < 275);
        Assert.True(rival.curHp < rivalHp);
        Assert.True(Host.Find("MainGameUIPanel/bottom/energybar").GetComponent<UISprite>().fillAmount > 0);
    }

    [Fact]
    public void R4_ParkedTrafficIsKnockedLoose()
    {
        CarCtrl car = Race.Start(2);
        CarNPCCtrl parked = Host.Find("Npcs/n0/CarNPC").GetComponent<CarNPCCtrl>();
        // A parked NPC is frozen in X and Z until it is hit. Placing the player on it clears every
        // constraint.
        Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ, parked.GetComponent<Rigidbody>().constraints);
        Race.Place(parked.transform.position);
        Assert.Equal(RigidbodyConstraints.None, parked.GetComponent<Rigidbody>().constraints);
    }

    [Fact]
    public void R5_ATimeLimitRaceFinishedInTimeWins()
    {
        Race.Start(4);
        // Level 4 sets a one-minute target, and 80 s of Drive must finish in time and show the win
        // title.
        Assert.Equal("01:00.000", Race.UI("top/timelimitmode/targettime"));
        Race.Drive(80);
        Assert.Equal("比赛获胜", Game.Text("MainGameResultUIPanel/title1"));
    }

    [Fact]
    public void R5_CirclingAtTheStartMakesNoLap()
    {
        // Owns car 8. Holding D for 0.53 s and then A for 40 s keeps the car circling near the
        // start, so the race must still be running with no result shown.
        Race.Start(2, p => Race.Own(p, 8));
        Input.SetKey(KeyCode.D, true);
        Game.Wait(0.53f);
        Input.SetKey(KeyCode.D, false);
        Input.SetKey(KeyCode.A, true);
        Game.Wait(40);
        Input.SetKey(KeyCode.A, false);
        Assert.True(GameManager.isGaming);
        Assert.False(Game.Shown("MainGameResultUIPanel/resume"));
    }

    [Fact]
    public void R5_CrashTargetsCountForWhoeverHitsThem()
    {
        CarCtrl car = Race.Start(6);
        Assert.True(Game.Shown("MainGameUIPanel/top/crashmode/playertargetnum"));
        // In level 6, 6 s of steering must hit at least one crash target, and the HUD number must
        // match the manager's count.
        Race.Drive(6);
        Assert.True(GameManager.playerCrashItemNum > 0);
        Assert.Equal(GameManager.playerCrashItemNum.ToString(), Race.UI("top/crashmode/playertargetnum"));
    }

    [Fact]
    public void R5_AChaseRaceIsWonOnlyInFirstPlace()
    {
        CarCtrl car = Race.Start(3);
        // Level 3 ends in second place after 45 s, and the race is failed with failure type Rank.
        Race.Drive(45);
        Assert.Equal(2, car.rank);
        Assert.Equal(RaceManager.FailedType.Rank, RaceManager.failedType);
        Assert.Equal("比赛失败", Game.Text("MainGameResultUIPanel/title1"));
    }

    [Fact]
    public void R5_ACrashRaceGoesToWhoeverHits30TargetsFirst()
    {
        Race.Start(6);
        // Starting from 29 targets, one more hit reaches 30, so 8 s of driving must win. The
        // second race gives the AI 29 and moves the first rival onto target t5, which must fail
        // the player.
        GameManager.playerCrashItemNum = 29;
        Race.Drive(8);
        Assert.Equal("比赛获胜", Game.Text("MainGameResultUIPanel/title1"));
        Race.Start(6);
        GameManager.aiCrashItemNum = 29;
        GameManager.carAIs[0].transform.position = Host.Find("Targets/t5").transform.position;
        Game.Wait(0.1f);
        Assert.True(Game.Shown("MainGameUIPanel/failedpanel/failed_crash"));
        Game.Wait(3);
        Assert.Equal("比赛失败", Game.Text("MainGameResultUIPanel/title1"));
    }

    [Fact]
    public void R5_KnockOutRemovesTheLastCarEachRound()
    {
        Race.Start(5, p => Race.Own(p, 10));
        // With car 10, level 5 starts with 6 cars. Each 15 s round removes one car: 5 after 15.5 s
        // and 4 after another 15.
        Assert.Equal(6, GameManager.cars.Count);
        Race.Drive(15.5f);
        Assert.Equal(5, GameManager.cars.Count);
        Assert.Equal("2", Race.UI("top/round/roundnum"));
        Race.Drive(15);
        Assert.Equal(4, GameManager.cars.Count);
        // knockOutTime reads 15 after two rounds and 10 after the third, so later rounds are
        // shorter.
        Assert.Equal(15, GameManager.knockOutTime);
        Race.Drive(15);
        Assert.Equal(10, GameManager.knockOutTime);
    }

    [Fact]
    public void R5_TheLastCarAtTheEndOfARoundIsOut()
    {
        Race.Start(5);
        // Holding A for 16 s keeps the player last when the first round ends, so the failure type
        // is KnockOut and the fail title follows 3 s later.
        Input.SetKey(KeyCode.A, true);
        Game.Wait(16);
        Input.SetKey(KeyCode.A, false);
        Assert.Equal(RaceManager.FailedType.KnockOut, RaceManager.failedType);
        Game.Wait(3);
        Assert.Equal("比赛失败", Game.Text("MainGameResultUIPanel/title1"));
    }

    [Fact]
    public void R6_PauseShowsTheLevelResumesAndGoesBack()
    {
        Race.Start(2);
        Game.Click("MainGameUIPanel/top/pause");
        // Pausing sets timeScale to 0 and resuming sets it back to 1. Escape pauses as well, and
        // back leaves for scene 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("上海", Game.Text("PauseUICtrl/levelpos"));
        Game.Click("PauseUICtrl/resume");
        Assert.Equal(1, Time.timeScale);
        Input.SetKey(KeyCode.Escape, true);
        Game.Wait(0.1f);
        Input.SetKey(KeyCode.Escape, false);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.Shown("PauseUICtrl/resume"));
        Game.Click("PauseUICtrl/resume");
        Game.Click("MainGameUIPanel/top/pause");
        Game.Click("PauseUICtrl/back");
        Game.Wait(1);
        Assert.Equal(1, Scene);
        Assert.True(Game.Shown("LogoUIPanel/start") || Game.Shown("MainMenuUIPanel/bottom/start"));
    }

    [Fact]
    public void R6_ReplaySpendsStaminaOrSaysNotEnough()
    {
        // Saves 10 stamina. The first reload spends all 10 and loads the race again, and the
        // second reload, with 0 left, only shows the not-enough message.
        Race.Start(2, p => p.sp = 10);
        Game.Click("MainGameUIPanel/top/pause");
        Game.Click("PauseUICtrl/reload");
        Game.Wait(1.5f);
        Assert.Equal(0, Game.Player.sp);
        Assert.Equal(3, Scene);
        Game.Wait(4);
        Game.Click("MainGameUIPanel/top/pause");
        Game.Click("PauseUICtrl/reload");
        Assert.Equal("体力不足！", Game.Text("MessageBox/text"));
    }

    /// <summary>
    /// Puts a fresh level-2 car on the guardrail spot with 3 hp. In R4 that spot takes 5 hp from a
    /// fresh car (300 to 295), more than the 3 left here. The 2.5 s wait lets the revive prompt or
    /// failure appear.
    /// </summary>
    static CarCtrl Wreck(Action<PlayerInfo> setup = null)
    {
        CarCtrl car = Race.Start(2, setup);
        car.curHp = 3;
        Race.Place(new Vector3(-14, 0, 150));
        Game.Wait(2.5f);
        return car;
    }

    [Fact]
    public void R7_AReviveFor20DiamondsRefillsTheCar()
    {
        CarCtrl car = Wreck();
        // The revive prompt pauses the game. Accepting restores maxHp and takes 20 diamonds, from
        // 200 to 180, and racing resumes.
        Assert.Equal("是否花费20钻石复活？", Game.Text("MessageBox/text"));
        Assert.Equal(0, Time.timeScale);
        Game.Click("MessageBox/ok");
        Assert.Equal(car.maxHp, car.curHp);
        Game.Wait(1);
        Assert.Equal(180, Game.Player.diamond);
        Assert.False(car.isDead);
        Assert.True(GameManager.isGaming);
    }

    [Fact]
    public void R7_DecliningOrTooFewDiamondsFailsTheRace()
    {
        Wreck();
        // Declining fails the race on hp and leaves diamonds at 200. No best time is saved, so
        // btime stays 00:00.000.
        Game.Click("MessageBox/cancel");
        Game.Wait(0.5f);
        Assert.True(Game.Shown("MainGameUIPanel/failedpanel/failed_hp"));
        Assert.Equal(200, Game.Player.diamond);
        Game.Wait(5);
        Assert.Equal("比赛失败", Game.Text("MainGameResultUIPanel/title1"));
        Assert.False(Game.Shown("MessageBox/text"));
        Assert.Equal(200, Game.Player.diamond);
        Assert.Equal("00:00.000", LocalDataService.GetDyMapInfoById(2).btime);
        // Setting diamonds to -190, below the 20 the revive costs, skips the prompt and fails the
        // race straight away.
        Wreck(p => p.diamond = -190);
        Assert.False(Game.Shown("MessageBox/text"));
        Assert.True(Game.Shown("MainGameUIPanel/failedpanel/failed_hp"));
    }

    [Fact]
    public void R8_TheFinishLineEndsTheRaceAndTheResultIsSaved()
    {
        // With car 10, 45 s of Drive must reach the finish and win. The resume entry on screen
        // gains a * marker 4 s after the result appears.
        Race.Start(2, p => Race.Own(p, 10));
        Race.Drive(45);
        Assert.Equal("比赛获胜", Game.Text("MainGameResultUIPanel/title1"));
        Assert.Contains("MainGameResultUIPanel/resume \"返回\"", Game.Screen);
        Game.Wait(4);
        Assert.Contains("MainGameResultUIPanel/resume * \"返回\"", Game.Screen);
        // The win is saved: at least one star, a best time, state 1 for map 3, over 3000 mileage,
        // over 5000 money, and a first achievement count equal to the stars.
        DyMapInfo map = LocalDataService.GetDyMapInfoById(2);
        Assert.True(map.star >= 1);
        Assert.NotEqual("00:00.000", map.btime);
        Assert.Equal(1, LocalDataService.GetDyMapInfoById(3).state);
        Assert.True(LocalDataService.GetDyRoleById(1).mileage > 3000);
        Assert.True(Game.Player.money > 5000);
        Assert.True(Game.Shown("MainGameResultUIPanel/star1"));
        Assert.Equal(map.star, LocalDataService.GetAllAchievements()[0].num);
        // Resume returns to scene 1, and confirming the role there leads back to the map panel.
        Game.Click("MainGameResultUIPanel/resume");
        Game.Wait(2);
        Assert.Equal(1, Scene);
        Game.Click("RoleUIPanel/confirm");
        Assert.True(Game.Shown("MainMapUIPanel/bot/start"));
    }

    [Fact]
    public void R8_ARankUpPanelShowsTheNewMileageRankAndAgainReplays()
    {
        Race.Start(2);
        // Drives in 0.1 s steps for up to 600 steps, about 60 s, until the rank-up panel appears.
        // Its rank text changes after 1 s.
        for (int i = 0; i < 600 && !Game.Shown("RankUpPanel/myrank"); i++) Race.Drive(0.1f);
        Assert.Equal("名次:132254", Game.Text("RankUpPanel/myrank"));
        Assert.Equal("烈焰50号", Game.Text("RankUpPanel/enemyname"));
        Game.Wait(1);
        Assert.Equal("名次:50", Game.Text("RankUpPanel/myrank"));
        Game.Wait(3);
        // Restarting from the result panel reloads the race and leaves 20 stamina.
        Game.Click("MainGameResultUIPanel/restart");
        Game.Wait(1.5f);
        Assert.Equal(3, Scene);
        Assert.Equal(20, Game.Player.sp);
    }

    [Fact]
    public void R8_TheMileageListKeepsKilometresAndMovesTheTeamWithoutCopiesOrLosses()
    {
        Race.Start(2);
        DyRoleInfo role = LocalDataService.GetDyRoleById(1);
        // Saves the mileage twice, 100000 then 300000 metres, and updates the list after each
        // save.
        foreach (int metres in new[] { 100000, 300000 })
        {
            role.mileage = metres;
            LocalDataService.UpdateDyRole(role);
            RankManager.UpdateMileageRank();
        }
        StMileageRank[] ranks = LocalDataService.GetAllStMileageRanks();
        StMileageRank mine = ranks.Single(r => r.name == Game.Player.teamname_cn);
        // The team's entry holds 300, the metres divided by 1000, at rank 44. The list keeps 50
        // distinct names, so two updates neither copy nor drop an entry.
        Assert.Equal(300, mine.mileage);
        Assert.Equal(44, mine.rank);
        Assert.Equal(50, ranks.Select(r => r.name).Distinct().Count());
    }

    /// <summary>Drives on until the tutorial shows a lesson's text.</summary>
    static string Lesson()
    {
        // Checks for the lesson text every 0.1 s for up to 300 steps, about 30 s of driving, then
        // returns whatever that text holds.
        for (int i = 0; i < 300 && !Game.Shown("GameTutorial/common/textFrame/text"); i++) Race.Drive(0.1f);
        return Game.Text("GameTutorial/common/textFrame/text");
    }

    [Fact]
    public void R9_ANewPlayersFirstStartTeachesTheOpeningTrackThenOpensTheMenu()
    {
        // A first start puts the player on map 1. The first lesson pauses the game and sets
        // gameguide to 1.
        Game.Start(firstStart: true);
        Game.Wait(6);
        Assert.Equal(1, GameManager.stMapInfo.id);
        Assert.Equal("点击左侧屏幕车辆会向左移动", Lesson());
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Game.Player.gameguide);
        // Each lesson button moves gameguide forward. After the sixth, gameguide is 7, isFirstGame
        // is false and the car has its magnet, nitro and repair effects.
        Game.Click("GameTutorial/step1/step1Btn");
        Game.Wait(1);
        Assert.Equal("点击右侧屏幕车辆会向右移动", Lesson());
        Game.Click("GameTutorial/step2/step2Btn");
        Game.Wait(1);
        Assert.False(Game.Shown("GameTutorial/common"));
        Assert.Equal(2, Game.Player.gameguide);
        Assert.Equal("耗费能量释放角色的专属技能", Lesson());
        Game.Click("GameTutorial/step4/step4Btn");
        Assert.Equal(3, Game.Player.gameguide);
        Assert.True(GameManager.carAIs[0].isFreezed);
        Assert.Equal("不要放过任何一个游戏币，快试试磁铁道具", Lesson());
        Game.Click("GameTutorial/step7/step7Btn");
        Assert.True(GameManager.currentCar.isMagnet);
        Assert.Equal("赛道内吃到的一个金币可以获得10游戏币", Game.Text("GameTutorial/common/textFrame/text"));
        Assert.Equal(5, Game.Player.gameguide);
        Game.Wait(2.5f);
        Assert.Equal("试试氮气，它会让你快到不可思议", Lesson());
        Game.Click("GameTutorial/step9/step9Btn");
        Assert.Equal(1.25f, GameManager.currentCar.nos);
        Assert.Equal(6, Game.Player.gameguide);
        Assert.Equal("赛车快要散架了，你必须赶快修理它", Lesson());
        GameManager.currentCar.curHp = 100;
        Game.Click("GameTutorial/step10/step10Btn");
        Assert.True(GameManager.currentCar.curHp > 100);
        Assert.Equal(7, Game.Player.gameguide);
        Assert.False(Game.Player.isFirstGame);
        // Driving 60 s and waiting 2 s finishes the tutorial race and returns to scene 1. From
        // there the start button offers the new-player reward and then opens the UI guide.
        Race.Drive(60);
        Game.Wait(2);
        Assert.Equal(1, Scene);
        Game.Click("LogoUIPanel/start");
        Assert.Equal("点击领取获得5000金币和200钻石!", Game.Text("MessageBox/text"));
        Game.Click("MessageBox/ok");
        Assert.True(Game.Shown("UIGuidePanel/step1/next"));
    }

    [Fact]
    public void R9_ATutorialLeftHalfWayComesBackOnTheNextStart()
    {
        Game.Start(firstStart: true);
        Game.Wait(6);
        Game.Click("GameTutorial/step1/step1Btn");
        // Quitting after the first lesson leaves gameguide at 0. The next start therefore loads
        // scene 3 and shows the first lesson again.
        Application.Quit();
        Assert.Equal(0, Game.Player.gameguide);
        Game.Restart();
        Game.Wait(6);
        Assert.Equal(3, Scene);
        Assert.Equal("点击左侧屏幕车辆会向左移动", Lesson());
    }
}
