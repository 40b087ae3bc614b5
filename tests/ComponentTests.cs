/*
 * Drives the game's components through the console host and checks their results. Each test begins
 * from a fresh game, the menu or a started race, then builds or loads objects. It advances
 * simulated time with Host.Frame, Host.Run or Game.Wait, and asserts on colours, texts, positions,
 * counts and orderings. Some results come from time-driven updates or coroutines, so the order of
 * "act, advance time, assert" inside each test carries meaning.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The public calls and components: P1's car paint, P5-P7, and the rules the race rests on.
public class ComponentTests
{
    /// <summary>
    /// This clones the prefab rather than using the loaded asset, so a test's repaints and shader
    /// swaps land on the copy.
    /// </summary>
    static GameObject ShowroomCar()
    {
        return Object.Instantiate(Resources.Load<GameObject>("Car/Car1"));
    }

    /// <summary>
    /// The first MeshRenderer found under the car is treated as the body. Reading materials gives
    /// the renderer its own copies only on the first read, so later calls return the same material
    /// objects that the paint calls changed.
    /// </summary>
    static Material Body(GameObject car) { return car.GetComponentInChildren<MeshRenderer>().materials[0]; }

    [Fact]
    public void P1_CarRepaintInstantEasedAndLowModelAndTheShaderSwap()
    {
        Game.Fresh();
        // The second entry is the blue paint: its channels 0,0,255 are expected back as Color(0,
        // 0, 1). The third entry, "cheshen-null", is used to check that a null colour leaves the
        // body unchanged.
        string[] colors = { "cheshen-255,0,0\nboli-40,40,40", "cheshen-0,0,255\nboli-40,40,40", "cheshen-null" };
        GameObject car = ShowroomCar();
        DyCarInfo owned = LocalDataService.GetDyCarInfoByStId(1);
        // With the owned car's info, the instant repaint both paints the body and stores the
        // chosen index, 1, in the saved car info.
        Tools.ChangeCarHighModelColor1(car, owned, colors, 1);
        Assert.Equal(new Color(0, 0, 1), Body(car).GetColor("_MainColor"));
        Assert.Equal(1, LocalDataService.GetDyCarInfoByStId(1).color);
        // Null info with the "null" entry must leave both the paint and the stored index
        // untouched.
        Tools.ChangeCarHighModelColor1(car, null, colors, 2);
        Assert.Equal(new Color(0, 0, 1), Body(car).GetColor("_MainColor"));
        // The low-model repaint with null info still paints red, but the stored index stays 1.
        Tools.ChangeCarLowModelColor(car, null, colors, 0);
        Assert.Equal(new Color(1, 0, 0), Body(car).GetColor("_MainColor"));
        Assert.Equal(1, LocalDataService.GetDyCarInfoByStId(1).color);
        // The eased repaint is a coroutine, so it needs a component to run it. After one frame
        // blue must be partway between 0 and 1; after 1.2 s more it must be fully blue.
        car.AddComponent<RotateTarget>().StartCoroutine(Tools.ChangeCarHighModelColor2(car, owned, colors, 1));
        Host.Frame();
        Assert.True(Body(car).GetColor("_MainColor").b > 0 && Body(car).GetColor("_MainColor").b < 1);
        Host.Run(1.2f);
        Assert.Equal(new Color(0, 0, 1), Body(car).GetColor("_MainColor"));
        // A Reflective/Specular body is expected to be switched to Reflective/Diffuse.
        Body(car).shader = Shader.Find("Reflective/Specular");
        Tools.ChangeCarShader(car.GetComponent<CarCtrl>());
        Assert.Equal("Reflective/Diffuse", Body(car).shader.name);
    }

    [Fact]
    public void P5_RatingCardsForThePlayerAndARival()
    {
        Game.Menu(p => p.uiguide = 6);
        // The player's own card (first flag false) shows the fixed rating 5760, the car name and
        // level 1.
        GameObject mine = EnemyInfoCtrl.OpenEnemyInfoCtrl(UIManager.instance.ui, false, false, false, "1", "1");
        Assert.Equal("5760", Game.Text("EnemyInfoCtrl/fightPoint"));
        Assert.Equal("科迈罗+0", Game.Text("EnemyInfoCtrl/carName"));
        Assert.Equal("LV.1", Game.Text("EnemyInfoCtrl/roleLevel"));
        Object.DestroyImmediate(mine);
        // A rival card's rating must fall between 3760 and 6259, and the window is named 100000
        // minus that rating. For example, a rating of 5000 names it "95000".
        GameObject rival = EnemyInfoCtrl.OpenEnemyInfoCtrl(UIManager.instance.ui, true, false, false, "2", "3");
        int rating = int.Parse(rival.transform.Find("fightPoint").GetComponent<UILabel>().text);
        Assert.InRange(rating, 5760 - 2000, 5760 + 499);
        Assert.Equal((100000 - rating).ToString(), rival.name);
        Assert.Equal("小喽啰", rival.transform.Find("roleName").GetComponent<UILabel>().text);
    }

    [Fact]
    public void P6_TrafficDrivesItsRouteAndTheTrackItemsArePlaced()
    {
        Race.Start(2);
        // Race 2 places exactly 10 coins, matching coinNum, plus 2 barrels, at least 30 targets
        // and 2 NPC cars.
        Assert.Equal(10, Host.Find("Play/Coins").GetComponentsInChildren<SceneItemCtrl>().Length);
        Assert.Equal(10, SceneItemManager.coinNum);
        Assert.Equal(2, Host.Find("Play/YouTongs").GetComponentsInChildren<SceneItemCtrl>().Length);
        Assert.True(Host.Find("Play/Targets").GetComponentsInChildren<SceneItemCtrl>().Length >= 30);
        Assert.Equal(2, Host.Find("Play/Npcs").GetComponentsInChildren<CarNPCCtrl>().Length);
        NPCSpawnManager.instance.InitNPCCar(0, 998);
        // Single throws unless the spawn call added exactly one car under carroot. That car must
        // be a taxi starting at z 20, checked to one decimal place.
        CarNPCCtrl npc = GameManager.instance["carroot"].target.GetComponentsInChildren<CarNPCCtrl>().Single();
        Assert.Equal(CarNPCCtrl.NPCType.taxi, npc.npcType);
        Assert.Equal(20, npc.transform.position.z, 1);
        Game.Wait(3);
        Assert.True(npc.transform.position.z > 30);
        // After 3 s the taxi must be beyond z 30. After 30 s more it is expected to be gone, so
        // the == null check holds for a destroyed object.
        Game.Wait(30);
        Assert.True(npc == null);
    }

    [Fact]
    public void P7_TheShowroomTurnsUnderADrag()
    {
        Game.Menu(p => p.uiguide = 6);
        Transform view = MainMenu3DUICtrl.instance.rotateCamera.transform;
        float heading = view.eulerAngles.y;
        // A 300-pixel horizontal drag over 1 s on the car's collider must change the showroom
        // camera's yaw.
        Host.Drag(Host.Find("MainMenuUIPanel/middle/carBoxCollider"), new Vector2(300, 0), 1);
        Assert.NotEqual(heading, view.eulerAngles.y);
    }

    [Fact]
    public void P7_RaceComponentsFollowTheCar()
    {
        CarCtrl car = Race.Start(9);
        Assert.True(Game.Shown("MainCamera/Snow"));
        GameObject lines = new GameObject("SpeedLine");
        lines.AddComponent<ParticleSystem>();
        lines.AddComponent<SpeedLine>();
        Race.Drive(4);
        // Snow emission is 60 up to speed 100 and five times the speed above it. For example,
        // speed 120 gives 600.
        Assert.Equal(car.tempSpeed <= 100 ? 60 : car.tempSpeed * 5, Host.Find("MainCamera/Snow").GetComponent<ParticleSystem>().emission.rateOverDistanceMultiplier);
        Assert.True(Camera.main.GetComponent<ImageEffect_RadialBlur>().SampleStrength > 1);
        // Speed lines emit at twice the car's speed per second.
        Assert.Equal(car.tempSpeed * 2, lines.GetComponent<ParticleSystem>().emission.rateOverTimeMultiplier);
        // The backup follow camera, once initialised with outside settings, must sit 5 to 15 units
        // from the car after 3 s.
        GameObject follow = new GameObject("Backup");
        CarCameraBackup backup = follow.AddComponent<CarCameraBackup>();
        backup.GameCameraSettings = new CarCameraBackup.OutsideCameraSettings();
        backup.InitGameCarema();
        Game.Wait(3);
        Assert.InRange(Vector3.Distance(follow.transform.position, car.transform.position), 5, 15);
        GameObject shield = NGUITools.AddChild(car.gameObject, Resources.Load<GameObject>("Effects/Shield"));
        // A kinematic trigger tagged Collider placed on the shield must switch on the shield's
        // "attack" child within 0.1 s.
        GameObject post = new GameObject("post");
        post.tag = "Collider";
        post.AddComponent<BoxCollider>().isTrigger = true;
        post.AddComponent<Rigidbody>().isKinematic = true;
        post.transform.position = shield.transform.position;
        Game.Wait(0.1f);
        Assert.True(shield.transform.Find("attack").gameObject.activeSelf);
        // Losing 40 hp must add exactly one glass effect and show "-40" on the damage label.
        MainGameUICtrl.instance.ShowGameHp(car.curHp - 40);
        Assert.Single(MainGameUICtrl.glasses);
        Assert.True(Game.Shown("HpLoseLabel/damage"));
        Assert.Equal("-40", Game.Text("HpLoseLabel/damage"));
        DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject, MainGameUICtrl.TipsType.truck);
        Assert.Contains("\"撞击卡车\"", Game.Screen);
    }

    [Fact]
    public void P7_ScreenAdaptersAndEffects()
    {
        Game.Fresh();
        // ScreenAdapt is added at 1024×768 and the test expects four_three even after the resize
        // to 1280×720. The rate is therefore fixed when the component is added.
        Screen.width = 1024; Screen.height = 768;
        GameObject root = new GameObject("root");
        root.AddComponent<ScreenAdapt>();
        Screen.width = 1280; Screen.height = 720;
        Assert.Equal(ScreenAdapt.ScreenRate.four_three, ScreenAdapt.screenRate);
        GameObject top = new GameObject("top");
        top.AddComponent<UIScreenAdapt>();
        Assert.Equal(120, top.transform.localPosition.y);
        GameObject bg = new GameObject("bg");
        bg.AddComponent<UI2DSprite>();
        bg.AddComponent<BgAdapt>();
        // BgAdapt needs a frame before the sprite reaches height 965 with a free aspect ratio.
        Host.Frame();
        Assert.Equal(965, bg.GetComponent<UI2DSprite>().height);
        Assert.Equal(UIWidget.AspectRatioSource.Free, bg.GetComponent<UI2DSprite>().keepAspectRatio);
        GameObject sheet = new GameObject("sheet");
        sheet.AddComponent<MeshRenderer>();
        UVAnim anim = sheet.AddComponent<UVAnim>();
        anim.scrollSpeed = 10; anim.countX = 4; anim.countY = 2;
        // After 0.5 s of scrolling on a 4×2 sheet, the main texture offset must have left zero.
        Host.Run(0.5f);
        Assert.NotEqual(Vector2.zero, sheet.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex"));
        Mesh mesh = new Mesh { vertices = new Vector3[10] };
        // Both mask effects are started in the past (0.5 s and 0.6 s), so one update gives the
        // expected vertex values: −50 for vertex 6's x and −20 (−50 × 0.4) for vertex 1's y.
        new RectMaskEffectUpdateLToR(Time.time - 0.5f, 2, 50, 100).UpdateEffect(mesh);
        Assert.Equal(-50, mesh.vertices[6].x, 1);
        new RectMaskEffectUpdateCircle(Time.time - 0.6f, 2, 50, 100).UpdateEffect(mesh);
        Assert.Equal(-50 * 0.4f, mesh.vertices[1].y, 1);
        // The flash's tween starts at x −30 from the 30 argument, its "light" child is scaled by
        // the 2 argument, and it must be destroyed within 1 s.
        GameObject flash = FlashCtrl.OpenFlash(root, 30, 2, FlashCtrl.FlashType.center);
        Assert.Equal(new Vector3(-30, 0, 0), flash.GetComponent<TweenPosition>().from);
        Assert.Equal(new Vector3(2, 2, 2), flash.transform.Find("light").localScale);
        Host.Run(1);
        Assert.True(flash == null);
    }

    [Fact]
    public void P7_TheInventoryExampleEquipsItems()
    {
        Game.Fresh();
        GameObject db = new GameObject("db");
        InvBaseItem sword = new InvBaseItem { id16 = 1, slot = InvBaseItem.Slot.First, minItemLevel = 3, maxItemLevel = 5 };
        db.AddComponent<InvDatabase>().items = new List<InvBaseItem> { sword, new InvBaseItem { id16 = 2, slot = InvBaseItem.Slot.Second } };
        GameObject hero = new GameObject("hero");
        // Item 7 is not in the database. After one frame item 1 must be equipped with a level from
        // 3 to 5, and EquipItems must have removed itself.
        hero.AddComponent<EquipItems>().itemIDs = new[] { 1, 7 };
        Host.Frame();
        InvEquipment equipment = hero.GetComponent<InvEquipment>();
        Assert.InRange(equipment.GetItem(InvBaseItem.Slot.First).itemLevel, 3, 5);
        Assert.Null(hero.GetComponent<EquipItems>());
        GameObject dice = new GameObject("dice");
        dice.AddComponent<EquipRandomItem>().equipment = equipment;
        InvGameItem first = equipment.GetItem(InvBaseItem.Slot.First);
        Host.Click(dice);
        // One random equip must either fill the second slot or replace the first item.
        Assert.True(equipment.GetItem(InvBaseItem.Slot.Second) != null || equipment.GetItem(InvBaseItem.Slot.First) != first);
        GameObject slot = new GameObject("slot");
        UIEquipmentSlot ui = slot.AddComponent<UIEquipmentSlot>();
        ui.equipment = equipment;
        ui.slot = InvBaseItem.Slot.First;
        // The first click on the slot takes the item off; the second puts the same base item back.
        Host.Click(slot);
        Assert.Null(equipment.GetItem(InvBaseItem.Slot.First));
        Host.Click(slot);
        Assert.Same(sword, equipment.GetItem(InvBaseItem.Slot.First).baseItem);
    }

    [Fact]
    public void CarCompareOrdersByLapThenCheckpointThenDistance()
    {
        Game.Fresh();
        CarAICtrl Car(int lap, int wp, float distance)
        {
            CarAICtrl c = new GameObject().AddComponent<CarAICtrl>();
            c.templap = lap; c.currentWPIndex = wp; c.distance = distance;
            return c;
        }
        CarAICtrl near = Car(0, 5, 10), far = Car(0, 5, 30), behind = Car(0, 3, 1), ahead = Car(1, 1, 50);
        var cars = new List<CarBase> { far, behind, ahead, near };
        // The comparer's type is fetched by name and built with nonPublic set to true, so a
        // non-public constructor is accepted.
        cars.Sort((IComparer<CarBase>)System.Activator.CreateInstance(Game.Scripts.GetType("CarCompare"), true));
        // Cars are ordered by higher lap first, then higher waypoint index, then smaller distance.
        // So the lap-1 car leads, distance 10 beats 30 at waypoint 5, and waypoint 3 comes last.
        Assert.Equal(new CarBase[] { ahead, near, far, behind }, cars);
    }

    [Fact]
    public void CheckpointsCountLapsBothWays()
    {
        CarCtrl car = Race.Start(5);
        Transform first = WayPointManager.instance.wayPointArray[0], last = WayPointManager.instance.wayPointArray[27];
        // Starting at index 28, past the last point (index 27), crossing the first point counts
        // lap 1.
        car.currentWPIndex = 28;
        Race.Place(first.position);
        Assert.Equal(1, car.templap);
        Assert.Equal(1, car.lap);
        // Going back over the last point drops templap to 0 and restores index 28. Crossing
        // forward again leaves lap at 1, so backing up and recrossing adds no lap.
        Race.Place(last.position);
        Assert.Equal(0, car.templap);
        Assert.Equal(28, car.currentWPIndex);
        Race.Place(first.position);
        Assert.Equal(1, car.templap);
        Assert.Equal(1, car.lap);
    }
}
