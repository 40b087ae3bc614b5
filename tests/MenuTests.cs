/*
 * Plays the menu jobs as a player would, through Game's taps, waits and screen reads, and checks
 * both the labels shown and the saved player and tables in LocalDataService. Each test boots on a
 * fresh data folder. Game.Start boots with an optional change to the saved player, Game.Menu also
 * taps the logo and takes the first-start gift, and OpenMap goes on through role selection to the
 * level map. The gift adds 200 diamonds to whatever the setup saved, so setup amounts such as -180
 * or 150 are chosen relative to it.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using UnityEngine;
using Xunit;

// The menu jobs M1-M18, played by taps and waits from the game's own start.
public class MenuTests
{
    const string Menu = "MainMenuUIPanel/";

    [Fact]
    public void M01_StartLoadsANewPlayerAndRegisters()
    {
        // Game.Start boots without tapping the logo, so these values come from the first load and
        // registration alone; 47262 and 132254 are the player's places in the two rank lists
        // before any buy.
        Game.Start();
        PlayerInfo player = Game.Player;
        Assert.Equal(1, player.roleid);
        Assert.Equal(6540, player.fightpoint);
        Assert.Equal(1, LocalDataService.GetDyRoleById(1).unlock);
        Assert.Equal(47262, LocalDataService.GetMyStFightPointRank(player.teamname_cn).rank);
        Assert.Equal(132254, LocalDataService.GetMyStMileageRank(player.teamname_cn).rank);
        Assert.True(Game.Shown("LogoUIPanel/start"));
        // A non-empty userid shows that the registration call, sent to the server the host map
        // points at, was answered.
        Assert.False(string.IsNullOrEmpty(player.userid));
        Assert.False(UIManager.uibgm.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void M01_AFailedRegistrationShowsAMessage()
    {
        // The host map is kept so the finally block can point later tests back at the game server
        // Game started.
        string server = Environment.GetEnvironmentVariable("UNITY_HOST_MAP");
        // Port 1 on the loopback is used as a port that nothing is expected to answer on, so the
        // registration request fails.
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "gameapi.example=127.0.0.1:1");
        try
        {
            Game.Start();
            // A failed registration keeps userid empty and must take the network mask off the
            // screen rather than leave it covering the UI.
            Assert.False(string.IsNullOrEmpty(Game.Text("MessageBox/text")));
            Assert.Equal("", Game.Player.userid);
            Assert.False(Game.Shown("NetworkRequestMask"));
            // a server that answers a failure object without a dataList
            int port = Game.FreePort();
            // This listener answers exactly one request, the registration made by the next
            // Game.Start, with a body that has a code and msg but no dataList.
            var failing = new HttpListener();
            failing.Prefixes.Add("http://127.0.0.1:" + port + "/");
            failing.Start();
            failing.GetContextAsync().ContinueWith(t =>
            {
                byte[] body = Encoding.UTF8.GetBytes("{\"code\":\"1\",\"msg\":\"failed\"}");
                t.Result.Response.OutputStream.Write(body, 0, body.Length);
                t.Result.Response.Close();
            });
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "gameapi.example=127.0.0.1:" + port);
            Game.Start();
            failing.Close();
            // Unlike the unanswered port above, where any text will do, a failure object must show
            // this exact message.
            Assert.Equal("网络异常，请稍后再试！", Game.Text("MessageBox/text"));
            Assert.Equal("", Game.Player.userid);
            Assert.False(Game.Shown("NetworkRequestMask"));
        }
        finally
        {
            // Restoring the map here runs even when an assertion fails, so the other tests still
            // reach the game server.
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", server);
        }
    }

    [Fact]
    public void M01_StaminaEarnedAwayIsCreditedAndCapped()
    {
        // sptime is saved as a local DateTime string; thirty minutes away lifts stamina to 60.
        Game.Start(p => p.sptime = DateTime.Now.AddMinutes(-30).ToString());
        Assert.Equal(60, Game.Player.sp);
        // Three hours away would credit past the cap, so stamina stops at 99, and a further minute
        // of play adds nothing.
        Game.Start(p => p.sptime = DateTime.Now.AddHours(-3).ToString());
        Assert.Equal(99, Game.Player.sp);
        Game.Wait(61);
        Assert.Equal(99, Game.Player.sp);
        // With no time away, 61 seconds of play adds one point, ending at 31.
        Game.Start();
        Game.Wait(61);
        Assert.Equal(31, Game.Player.sp);
    }

    [Fact]
    public void M01_ANewDayClearsTheSignInFlag()
    {
        // A sign-in flag and day counter left from before are cleared on boot, and the menu is
        // told to show the sign-in panel.
        Game.Start(p => { p.isSign = true; p.currentDay = 10; });
        Assert.False(Game.Player.isSign);
        Assert.Equal(0, Game.Player.currentDay);
        Assert.True(UIManager.needSignUp);
    }

    [Fact]
    public void M02_LogoOpensTheMenuWithTheFirstGiftAndTheGuide()
    {
        // Game.Start is used instead of Game.Menu so the gift message can be read before it is
        // taken.
        Game.Start();
        Game.Click("LogoUIPanel/start");
        Assert.Equal("闪电车队", Game.Text(Menu + "top/teamname"));
        Assert.Equal("科迈罗", Game.Text(Menu + "middle/carname"));
        Assert.Equal("1", Game.Text(Menu + "middle/hascarnum"));
        Assert.Equal("10", Game.Text(Menu + "middle/totalcarnum"));
        Assert.Equal("点击领取获得5000金币和200钻石!", Game.Text("MessageBox/text"));
        // Taking the gift puts 5000 coins and 200 diamonds on the top bar and, for a player still
        // in the guide, opens guide step 1.
        Game.Click("MessageBox/ok");
        Assert.Equal("5000", Game.Text(Menu + "top/tmoney"));
        Assert.Equal("200", Game.Text(Menu + "top/tdiamond"));
        Assert.True(Game.Shown("UIGuidePanel/step1"));
    }

    [Fact]
    public void M03_ArrowsWrapAndQualityButtonsPickACar()
    {
        // uiguide 6 is the value M18 reaches after the five guide steps, so the guide no longer
        // covers the menu.
        Game.Menu(p => p.uiguide = 6);
        Assert.False(Game.Shown(Menu + "middle/lock"));
        // The arrows wrap around the car list: right from the first car shows the second, two
        // lefts from there reach the last car, and one right returns to the first.
        Game.Click(Menu + "middle/right");
        Assert.Equal("野马", Game.Text(Menu + "middle/carname"));
        Assert.Equal("3000金币", Game.Text(Menu + "middle/lock/price"));
        Game.Click(Menu + "middle/left");
        Game.Click(Menu + "middle/left");
        Assert.Equal("法拉利enzo", Game.Text(Menu + "middle/carname"));
        Game.Click(Menu + "middle/right");
        Assert.Equal("科迈罗", Game.Text(Menu + "middle/carname"));
        // The two-path Click starts on btn_C and ends on the S button inside cl_bg, which picks
        // the S-quality car and shows its diamond price.
        Game.Click(Menu + "middle/btn_C", Menu + "middle/cl_bg/btn_S");
        Game.Wait(0.5f);
        Assert.Equal("兰博基尼G", Game.Text(Menu + "middle/carname"));
        Assert.Equal("400钻石", Game.Text(Menu + "middle/lock/price"));
        // Ending the same gesture over a label that is not a quality button must log no error and
        // leave the selection unchanged.
        Game.Click(Menu + "middle/btn_C", Menu + "middle/carname");
        Assert.Empty(Host.errors);
        Assert.Equal("兰博基尼G", Game.Text(Menu + "middle/carname"));
    }

    [Fact]
    public void M04_BuyingACarOwnsItAndMovesTheFightPointRank()
    {
        // One left from the first car reaches car 10; buying it takes coins, leaving 15000 from
        // the 60000 set here plus the gift's coins.
        Game.Menu(p => { p.uiguide = 6; p.money = 60000; });
        Game.Click(Menu + "middle/left");
        Game.Click(Menu + "bottom/btngrid/btn_buycar");
        Assert.Equal(15000, Game.Player.money);
        Assert.Equal(10, Game.Player.carid);
        Assert.Equal(320, LocalDataService.GetDyCarInfoByStId(10).speed);
        Assert.Equal("2", Game.Text(Menu + "middle/hascarnum"));
        Assert.False(Game.Shown(Menu + "middle/lock"));
        // Achievement indexes are zero-based: entry 21 is the one M09 claims through
        // 022AchievementChild.
        Assert.True(LocalDataService.GetAllAchievements()[21].iscomplete);
        Assert.True(LocalDataService.GetAllAchievements()[28].iscomplete);
        // The team's rank row carries 12640, 6100 above the starting 6540, and its id places it
        // inside the 50 listed rows.
        StFightPointRank mine = LocalDataService.GetMyStFightPointRank(Game.Player.teamname_cn);
        Assert.Equal(12640, mine.fightpoint);
        Assert.True(mine.id <= 50);
    }

    [Fact]
    public void M04_ASecondRiseInTheFightPointListMovesTheTeamWithoutCopiesOrLosses()
    {
        Game.Menu(p => { p.uiguide = 6; p.money = 60000; p.diamond = 100000; });
        Game.Click(Menu + "middle/left");
        Game.Click(Menu + "bottom/btngrid/btn_buycar");
        // The first buy already put the team into the list; upgrading all stars must raise it to a
        // smaller id.
        int first = LocalDataService.GetMyStFightPointRank(Game.Player.teamname_cn).id;
        Game.Click(Menu + "bottom/btngrid/btn_compose");
        StFightPointRank[] ranks = LocalDataService.GetAllStFightPointRanks();
        Assert.True(ranks.Single(r => r.name == Game.Player.teamname_cn).id < first);
        // Fifty distinct names across the rows show the second move left no team listed twice.
        Assert.Equal(50, ranks.Select(r => r.name).Distinct().Count());
    }

    [Fact]
    public void M04_ADiamondBuyCountsTowardsTheSpendingAchievement()
    {
        // 800 plus the gift's 200 gives 1000; two lefts reach a car priced at 400 diamonds,
        // leaving 600, and the spending achievement at index 34 records the 400.
        Game.Menu(p => { p.uiguide = 6; p.diamond = 800; });
        Game.Click(Menu + "middle/left");
        Game.Click(Menu + "middle/left");
        Game.Click(Menu + "bottom/btngrid/btn_buycar");
        Assert.Equal(600, Game.Player.diamond);
        Assert.Equal(400, LocalDataService.GetAllAchievements()[34].num);
    }

    [Fact]
    public void M04_NotEnoughCoinsOrDiamondsBuysNothing()
    {
        // With only the gift's coins the last car is out of reach, and with 200 diamonds so is the
        // one before it; neither refusal adds a car or spends anything.
        Game.Menu(p => p.uiguide = 6);
        Game.Click(Menu + "middle/left");
        Game.Click(Menu + "bottom/btngrid/btn_buycar");
        Assert.Equal("金币不足!", Game.Text("MessageBox/text"));
        Game.Click("MessageBox/ok");
        Game.Click(Menu + "middle/left");
        Game.Click(Menu + "middle/left");
        Game.Click(Menu + "bottom/btngrid/btn_buycar");
        Assert.Equal("钻石不足!", Game.Text("MessageBox/text"));
        Assert.Single(LocalDataService.GetAllDyCarInfo());
        Assert.Equal(5000, Game.Player.money);
        Assert.Equal(200, Game.Player.diamond);
    }

    [Fact]
    public void M05_UpgradeOneStarThenAllStars()
    {
        // 150 plus the gift's 200 gives 350; one star costs 50, leaving 300, and the car's stats
        // rise with it.
        Game.Menu(p => { p.uiguide = 6; p.diamond = 150; });
        Game.Click(Menu + "bottom/btngrid/btn_plus");
        DyCarInfo car = LocalDataService.GetDyCarInfoByStId(1);
        Assert.Equal(1, car.star);
        Assert.Equal(182, car.speed);
        // The level label has a leading space, so the expected text includes it.
        Assert.Equal(" 1", Game.Text(Menu + "middle/carlevel"));
        Assert.Equal(300, Game.Player.diamond);
        Assert.True(LocalDataService.GetAllAchievements()[35].iscomplete);
        // Upgrading all remaining stars spends the other 300 and takes the car to star 9, after
        // which the single-star button is hidden.
        Game.Click(Menu + "bottom/btngrid/btn_compose");
        car = LocalDataService.GetDyCarInfoByStId(1);
        Assert.Equal(new[] { 9, 222, 540, 245 }, new[] { car.star, car.speed, car.hp, car.mana });
        Assert.Equal(0, Game.Player.diamond);
        Assert.False(Game.Shown(Menu + "bottom/btngrid/btn_plus"));
    }

    [Fact]
    public void M05_NotEnoughDiamondsUpgradesNothing()
    {
        // -180 plus the gift's 200 leaves 20 diamonds, below the 50 one star costs, so neither
        // upgrade runs and the car stays at star 0.
        Game.Menu(p => { p.uiguide = 6; p.diamond = -180; });
        Game.Click(Menu + "bottom/btngrid/btn_plus");
        Assert.Equal("钻石不足!", Game.Text("MessageBox/text"));
        Game.Click("MessageBox/ok");
        Game.Click(Menu + "bottom/btngrid/btn_compose");
        Assert.Equal("钻石不足!", Game.Text("MessageBox/text"));
        Assert.Equal(0, LocalDataService.GetDyCarInfoByStId(1).star);
    }

    [Fact]
    public void M06_PaintEasesTheBodyToTheColourAndSavesIt()
    {
        // After 0.2 seconds the body colour is still easing toward colour 2, after a further 1.5
        // seconds it has arrived, and the choice is saved on the car row.
        Game.Menu(p => p.uiguide = 6);
        Game.Click(Menu + "bottom/btngrid/paint");
        Assert.True(Game.Shown(Menu + "3DPos/2"));
        Game.Click(Menu + "3DPos/2");
        Game.Wait(0.2f);
        // The first material of the car's first MeshRenderer child is the body whose _MainColor is
        // eased.
        Material body = MainMenuUICtrl.instance.curCar.GetComponentInChildren<MeshRenderer>().materials[0];
        Assert.NotEqual(new Color(20 / 255f, 20 / 255f, 20 / 255f), body.GetColor("_MainColor"));
        Game.Wait(1.5f);
        Assert.Equal(new Color(20 / 255f, 20 / 255f, 20 / 255f), body.GetColor("_MainColor"));
        Assert.Equal(2, LocalDataService.GetDyCarInfoByStId(1).color);
        Game.Click(Menu + "3dback");
        Assert.True(Game.Shown(Menu + "bottom/start"));
    }

    [Fact]
    public void M07_AGiftPackGoesToBillingWhichDoesNotPay()
    {
        Game.Menu(p => p.uiguide = 6);
        Game.Click(Menu + "bottom/gift/gift2");
        Assert.Equal("仅需信息费6元,\n即可获得", Game.Text("GiftPopup/price"));
        // The buy button sends the pack to Activity's billing, which records the request but
        // reports no payment, so nothing is granted: nos stays 3 and car 3 is not owned.
        Game.Click("GiftPopup/buttonlarge");
        Assert.Single(Activity.payments);
        Assert.Equal("首冲礼包", Activity.payments[0][0]);
        Assert.Equal(3, Game.Player.nos);
        Assert.False(Game.Player.gift2);
        Assert.Null(LocalDataService.GetDyCarInfoByStId(3));
    }

    [Fact]
    public void M07_APaymentReportedByTheActivityGrantsThePack()
    {
        Game.Menu(p => p.uiguide = 6);
        Game.Click(Menu + "bottom/gift/gift2");
        Game.Click("GiftPopup/buttonlarge");
        // Calling OnPurchase directly reports the payment, which grants the pack: nos goes from 3
        // to 8, diamonds from 200 to 220, car 3 is added, and the popup closes.
        PurchaseManager.instance.OnPurchase();
        Game.Wait(0.2f);
        Assert.Equal(8, Game.Player.nos);
        Assert.Equal(220, Game.Player.diamond);
        Assert.True(Game.Player.gift2);
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(3));
        Assert.False(Game.Shown("GiftPopup/price"));
    }

    [Fact]
    public void M08_ShopTradesDiamondsAndSendsMoneyItemsToBilling()
    {
        Game.Menu(p => p.uiguide = 6);
        // item5 trades diamonds for 5000 coins; after item8 as well, coins are 10000, diamonds 140
        // and stamina 40, and the shop's own diamond label follows the new total.
        Game.Click(Menu + "top/btn_shop");
        Game.Click("ShopUI/goods/item5");
        Assert.Equal("获得5000金币!", Game.Text("MessageBox/text"));
        Game.Click("MessageBox/ok");
        Game.Click("ShopUI/goods/item8");
        Assert.Equal(10000, Game.Player.money);
        Assert.Equal(140, Game.Player.diamond);
        Assert.Equal(40, Game.Player.sp);
        Assert.Equal("140", Game.Text("ShopUI/top/diamond"));
        Game.Click("MessageBox/ok");
        // item9 is sent to billing by its name instead of being paid in diamonds, and with no
        // payment reported stamina stays 40.
        Game.Click("ShopUI/goods/item9");
        Assert.Equal("100体力", Activity.payments.Single()[0]);
        Assert.Equal(40, Game.Player.sp);
    }

    [Fact]
    public void M08_ShopSaysNotEnoughDiamonds()
    {
        // -195 plus the gift leaves 5 diamonds, too few for item4, so coins stay 5000; closing the
        // shop returns to the menu.
        Game.Menu(p => { p.uiguide = 6; p.diamond = -195; });
        Game.Click(Menu + "top/btn_shop");
        Game.Click("ShopUI/goods/item4");
        Assert.Equal("钻石不足!", Game.Text("MessageBox/text"));
        Assert.Equal(5000, Game.Player.money);
        Game.Click("MessageBox/ok");
        Game.Click("ShopUI/close");
        Assert.True(Game.Shown(Menu + "bottom/start"));
    }

    [Fact]
    public void M09_ACompletedRewardIsGainedOnce()
    {
        // 10000 coins buy the car to the right, completing achievement 022; 95 stamina plus its
        // reward of 10 would make 105 but stops at the cap of 99.
        Game.Menu(p => { p.uiguide = 6; p.money = 10000; p.sp = 95; });
        Game.Click(Menu + "middle/right");
        Game.Click(Menu + "bottom/btngrid/btn_buycar");
        // The buy raises an achievement box, which must be closed before the panel button can be
        // reached.
        Game.Click("AchievementBox/close");
        Game.Click(Menu + "bottom/btngrid/achievement");
        Assert.True(Game.Shown("AchievementPanel/normalachievements/022AchievementChild"));
        Assert.False(Game.Shown("AchievementPanel/levelachievements/101AchievementChild"));
        // Tab 0 shows the level achievements and tab 1 the normal ones; only the active tab's
        // children are found on screen.
        Game.Click("AchievementPanel/tabs/0");
        Assert.True(Game.Shown("AchievementPanel/levelachievements/101AchievementChild"));
        Game.Click("AchievementPanel/tabs/1");
        Assert.Equal("领取", Game.Text("022AchievementChild/gainbtn/gainlabel"));
        Game.Click("022AchievementChild/gainbtn");
        Assert.Equal("恭喜你，获得体力x10！", Game.Text("MessageBox/text"));
        Assert.Equal(99, Game.Player.sp);
        Assert.True(LocalDataService.GetAllAchievements()[21].isgain);
        Game.Click("MessageBox/ok");
        // A second tap on a gained reward shows no message, and its label reads as already gained.
        Game.Click("022AchievementChild/gainbtn");
        Assert.False(Game.Shown("MessageBox/text"));
        Assert.Equal("已领取", Game.Text("022AchievementChild/gainbtn/gainlabel"));
    }

    [Fact]
    public void M10_EachCompletedAchievementIsAnnouncedInTurn()
    {
        // 100 plus the gift's 200 diamonds upgrade all stars at once, completing three
        // achievements; each box appears a second after the previous one is closed, in order.
        Game.Menu(p => { p.uiguide = 6; p.diamond = 100; });
        Game.Click(Menu + "bottom/btngrid/btn_compose");
        foreach (string done in new[] { "升级车辆", "车辆升到5星" })
        {
            Game.Wait(1);
            Assert.Equal(done, Game.Text("AchievementBox/content"));
            Game.Click("AchievementBox/close");
        }
        Game.Wait(1);
        Assert.Equal("车辆升到9星", Game.Text("AchievementBox/content"));
        // The box's button, unlike close, opens the achievement panel, and no further box follows.
        Game.Click("AchievementBox/button");
        Game.Wait(1);
        Assert.True(Game.Shown("AchievementPanel/close"));
        Assert.False(Game.Shown("AchievementBox/content"));
    }

    [Fact]
    public void M11_RanksShowBothListsAndThePlayer()
    {
        // The fight list fills 50 rows while the player's own line shows place 47262 and the
        // starting 6540 fight points.
        Game.Menu(p => p.uiguide = 6);
        Game.Click(Menu + "bottom/btngrid/rank");
        Assert.Equal(50, Host.Find("RankPanel/fightPanel/fightRanks").transform.childCount);
        Assert.Equal("名次:47262", Game.Text("RankPanel/mine/myrank"));
        Assert.Equal("6540", Game.Text("RankPanel/mine/myfightpoint"));
        Assert.Contains("RankChild/car \"科迈罗+", Game.Screen);
        // Switching to the mileage list fills its rows and swaps the player's line to the mileage
        // place 132254.
        Game.Click("RankPanel/btn_mileage");
        Assert.True(Game.Shown("RankPanel/mileagePanel/mileageRanks/RankChild/num"));
        Assert.Equal("名次:132254", Game.Text("RankPanel/mine/myrank"));
        Game.Click("RankPanel/close");
        Assert.True(Game.Shown(Menu + "bottom/start"));
    }

    [Fact]
    public void M12_SignInDaysAreClaimedInOrderOnceADay()
    {
        // A new player can claim only day 1: it adds 1000 coins to the 5000, sets currentDay to 1
        // and isSign, and afterwards no gain button is left on screen.
        Game.Menu(p => p.uiguide = 6);
        Assert.True(Game.Shown("SignUpPanel/grid/day01/gain"));
        Game.Click("SignUpPanel/grid/day01/gain");
        Assert.Equal("获得金币x1000!", Game.Text("MessageBox/text"));
        Assert.Equal(6000, Game.Player.money);
        Assert.Equal(1, Game.Player.currentDay);
        Assert.True(Game.Player.isSign);
        Assert.True(Game.Shown("SignUpPanel/grid/day01/gained"));
        Game.Click("MessageBox/ok");
        Assert.DoesNotContain("/gain *", Game.Screen);
    }

    [Fact]
    public void M12_ADayAfterTheLastGrantsItsReward()
    {
        // With currentDay 2 the next claimable day is day 3, whose reward is car 4, and claiming
        // it moves currentDay to 3.
        Game.Menu(p => { p.uiguide = 6; p.currentDay = 2; });
        Game.Click("SignUpPanel/grid/day03/gain");
        Assert.Equal("获得宝马I8!", Game.Text("MessageBox/text"));
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(4));
        Assert.Equal(3, Game.Player.currentDay);
    }

    [Fact]
    public void M13_SettingsSwitchSoundMusicAndLanguage()
    {
        // btns0 and btnm1 turn sound and music off, and the music flag mutes the background
        // AudioSource at once.
        Game.Menu(p => p.uiguide = 6);
        Game.Click(Menu + "top/settings");
        Game.Click("SetChild/item0/btns0");
        Game.Click("SetChild/item0/btnm1");
        Assert.False(Game.Player.sound);
        Assert.False(Game.Player.music);
        Assert.True(UIManager.uibgm.GetComponent<AudioSource>().mute);
        Assert.Contains("SetChild/item0/btnm1 * [off]", Game.Screen);
        // btn_1 switches the panel from the sound item to the language item.
        Game.Click("SetChild/btn_1");
        Assert.False(Game.Shown("SetChild/item0"));
        // Switching language relabels the open panel and the menu at once; going to Chinese and
        // back checks both directions.
        Game.Click("SetChild/item1/english");
        Assert.Equal("English", Game.Player.language);
        Assert.Equal("Close", Game.Text("SetChild/close"));
        Assert.Equal("Start game", Game.Text(Menu + "bottom/start"));
        Game.Click("SetChild/item1/chinese");
        Assert.Equal("关闭", Game.Text("SetChild/close"));
        Game.Click("SetChild/item1/english");
        // moregames opens a URL, read back through Application.lastOpenedURL.
        Game.Click("SetChild/moregames");
        Assert.Equal("http://www.play.cn", Application.lastOpenedURL);
        Game.Click("SetChild/close");
        Assert.False(Game.Shown("SetChild/close"));
        Game.Click(Menu + "middle/right");
        Assert.Equal("Mustang", Game.Text(Menu + "middle/carname"));
        Assert.Equal("3000Coins", Game.Text(Menu + "middle/lock/price"));
        // Game.Restart keeps the saved data, so the logo of the next run is already in English.
        Game.Restart();
        Assert.Equal("Start game", Game.Text("LogoUIPanel/start"));
    }

    [Fact]
    public void M14_BackToTheLogoAndExit()
    {
        // Exit is checked two ways: the top exit button, and after a new game the Escape key held
        // through 0.1 seconds of play; each must set Host.quitRequested.
        Game.Menu(p => p.uiguide = 6);
        Game.Click(Menu + "top/logo");
        Assert.True(Game.Shown("LogoUIPanel/start"));
        Assert.False(Game.Shown(Menu + "bottom/start"));
        Game.Click("LogoUIPanel/start");
        Game.Click(Menu + "top/exit");
        Assert.True(Host.quitRequested);
        Game.Menu(p => p.uiguide = 6);
        Input.SetKey(KeyCode.Escape, true);
        Game.Wait(0.1f);
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void M15_RoleSelectionSavesTheRoleAndOpensTheMap()
    {
        Game.Menu(p => p.uiguide = 6);
        Game.Click(Menu + "bottom/start");
        // The chosen role is saved as soon as it is tapped; confirm then swaps the role panel for
        // the level map.
        Game.Click("RoleUIPanel/role3");
        Assert.Equal(3, Game.Player.roleid);
        Game.Click("RoleUIPanel/confirm");
        Assert.True(Game.Shown("MainMapUIPanel/bot/start"));
        Assert.False(Game.Shown("RoleUIPanel/confirm"));
    }

    [Fact]
    public void M15_AnUnownedCarCannotStart()
    {
        Game.Menu(p => p.uiguide = 6);
        // The car to the right is not owned, so start refuses with a message and the role panel
        // never opens.
        Game.Click(Menu + "middle/right");
        Game.Click(Menu + "bottom/start");
        Assert.Equal("您尚未拥有该车!", Game.Text("MessageBox/text"));
        Assert.False(Game.Shown("RoleUIPanel/confirm"));
    }

    /// <summary>
    /// Goes from the menu through start and role confirm, then waits a second for the level map to
    /// appear.
    /// </summary>
    static void OpenMap(Action<PlayerInfo> setup)
    {
        Game.Menu(setup);
        Game.Click(Menu + "bottom/start");
        Game.Click("RoleUIPanel/confirm");
        Game.Wait(1);
    }

    [Fact]
    public void M16_LevelMapShowsLocksDetailsAndUnlocksAll()
    {
        // A new player has map 2 open and map 3 locked.
        OpenMap(p => p.uiguide = 6);
        Assert.Contains("maprank/map03/lock [lock]", Game.Screen);
        Assert.DoesNotContain("maprank/map02/lock", Game.Screen);
        // Map 5 offers the unlock button; a tap with only 200 diamonds is refused but leaves the
        // map with state 2.
        Game.Click("maprank/map05");
        Game.Wait(1);
        Assert.Equal("纽约", Game.Text("MainMapUIPanel/bot/info/cityenname"));
        Assert.Equal("淘汰赛", Game.Text("MainMapUIPanel/bot/info/type"));
        Assert.Equal("两轮第一", Game.Text("MainMapUIPanel/bot/info/target2"));
        Assert.True(Game.Shown("MainMapUIPanel/bot/unlock"));
        Game.Click("MainMapUIPanel/bot/unlock");
        Assert.Equal(2, LocalDataService.GetDyMapInfoById(5).state);
        Assert.Equal("钻石不足!", Game.Text("MessageBox/text"));
        Game.Click("MessageBox/ok");
        // The diamonds are raised on the player object the UI holds, so the unlock reads 300 from
        // it, spends all of it, and saves 0.
        PlayerInfo player = UIManager.instance.playerInfo;
        player.diamond = 300;
        Game.Click("MainMapUIPanel/bot/unlock");
        Assert.Equal(0, Game.Player.diamond);
        Assert.Equal("0", Game.Text("MainMapUIPanel/top/diamond"));
        Game.Wait(1);
        // Map 5 goes to state 0 and map 22, the last of the 22 maps, to state 1, and no lock icon
        // is left on the screen.
        Assert.Equal(0, LocalDataService.GetDyMapInfoById(5).state);
        Assert.Equal(1, LocalDataService.GetDyMapInfoById(22).state);
        Assert.DoesNotContain("/lock [lock]", Game.Screen);
        Game.Click("maprank/map20");
        Game.Wait(1);
        Assert.Equal("悉尼", Game.Text("MainMapUIPanel/bot/info/cityenname"));
        Assert.Equal("淘汰赛", Game.Text("MainMapUIPanel/bot/info/type"));
        Game.Click("MainMapUIPanel/top/back");
        Assert.True(Game.Shown(Menu + "bottom/start"));
        Assert.False(Game.Shown("MainMapUIPanel/bot/start"));
    }

    [Fact]
    public void M16_TheFirstDetailsFollowTheLanguage()
    {
        // With English saved before boot, the first map's details are already in English when the
        // map opens.
        OpenMap(p => { p.uiguide = 6; p.language = "English"; });
        Assert.Equal("Finish in the top 3", Game.Text("MainMapUIPanel/bot/info/target"));
        Assert.Equal("Racing", Game.Text("MainMapUIPanel/bot/info/type"));
        Assert.Equal("finsh time:  00:40", Game.Text("MainMapUIPanel/bot/info/target2"));
    }

    [Fact]
    public void M17_ASetupLeftWithBackIsOffTheScreenAndTheNextLevelStarts()
    {
        // Map 3 is opened in the saved data before boot so it can be chosen after leaving the
        // first setup.
        OpenMap(p =>
        {
            p.uiguide = 6;
            DyMapInfo map = LocalDataService.GetDyMapInfoById(3);
            map.state = 0;
            LocalDataService.UpdateDyMap(map);
        });
        Game.Click("MainMapUIPanel/bot/start");
        Game.Wait(0.2f);
        // Back must take the setup panel off the screen; a second setup, opened for map 3, must
        // then race on map 3 rather than the map left behind.
        Game.Click("MainConfigureUIpanel/back");
        Game.Wait(0.2f);
        Assert.False(Game.Shown("MainConfigureUIpanel/start"));
        Game.Click("maprank/map03");
        Game.Wait(1);
        Game.Click("MainMapUIPanel/bot/start");
        Game.Wait(0.2f);
        Game.Click("MainConfigureUIpanel/start");
        Game.Wait(1.5f);
        Assert.Equal(3, GameManager.stMapInfo.id);
    }

    [Fact]
    public void M17_RaceSetupBuysPropsAndStartsWithStamina()
    {
        // -130 plus the gift leaves 70 diamonds; buy0 costs 500 coins and raises prop0's count to
        // 4, and buy5 costs 5 diamonds and shows its icon.
        OpenMap(p => { p.uiguide = 6; p.diamond = -130; });
        Game.Click("MainMapUIPanel/bot/start");
        Game.Wait(0.2f);
        Game.Click("MainConfigureUIpanel/props/buy0");
        Game.Click("MainConfigureUIpanel/props/buy5");
        Assert.Equal("4", Game.Text("MainConfigureUIpanel/props/buy0/prop0"));
        Assert.Contains("startSpeed [qdjs2]", Game.Screen);
        Assert.Equal(4500, Game.Player.money);
        Assert.Equal(65, Game.Player.diamond);
        // A prop like buy5 can be bought once per race, and buy6 costs more than the 65 diamonds
        // left.
        Game.Click("MainConfigureUIpanel/props/buy5");
        Assert.Equal("您这局游戏已经购买过该道具,不能重复购买.", Game.Text("MessageBox/text"));
        Game.Click("MessageBox/ok");
        Game.Click("MainConfigureUIpanel/props/buy6");
        Assert.Equal("钻石不足!", Game.Text("MessageBox/text"));
        Game.Click("MessageBox/ok");
        // Starting spends stamina, leaving 25, and loads the race scene at build index 3.
        Game.Click("MainConfigureUIpanel/start");
        Game.Wait(1);
        Assert.Equal(25, Game.Player.sp);
        Assert.Equal(3, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void M17_StartWithoutStaminaSaysSo()
    {
        // 2 stamina is not enough to start, so a message is shown and the active scene stays at
        // build index 1.
        OpenMap(p => { p.uiguide = 6; p.sp = 2; });
        Game.Click("MainMapUIPanel/bot/start");
        Game.Wait(0.2f);
        Game.Click("MainConfigureUIpanel/start");
        Assert.Equal("体力不足！", Game.Text("MessageBox/text"));
        Game.Wait(1);
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void M18_TheGuideLeadsANewPlayerStepByStep()
    {
        // Game.Menu without setup leaves uiguide at its first value, so the guide runs; each
        // step's next raises uiguide by one, and by the end the role is 2.
        Game.Menu();
        string[] steps = { "step1", "step2", "step3", "step4", "step5" };
        for (int i = 0; i < steps.Length; i++)
        {
            Assert.Equal(i + 1, Game.Player.uiguide);
            Game.Click("UIGuidePanel/" + steps[i] + "/next");
            Game.Wait(1);
        }
        Assert.Equal(2, Game.Player.roleid);
        Assert.True(Game.Shown("UIGuidePanel/step6"));
        Assert.Equal(6, Game.Player.uiguide);
        // The last step's next leads into the race scene, the same build index 3 that M17 reaches.
        Game.Click("UIGuidePanel/step6/next");
        Game.Wait(1);
        Assert.Equal(3, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }
}
