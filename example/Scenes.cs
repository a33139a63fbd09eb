using System.Collections.Generic;
using UnityEngine;
using Soomla.Store.Example;

/// <summary>
/// The game's three scenes, built in code as the saved scenes hold them: "intro" (loaded first),
/// "shop" and "game". An object is named after the serialized field that holds it; an array
/// element gets its enum value or index appended; a label inside a button is "button.field".
/// The UI's world units are screen pixels with (0, 0) at the centre of the 1136 x 640 screen.
/// </summary>
public static class Scenes
{
    /// <summary>Every sound the scripts play by name; each gets a blank clip.</summary>
    static string[] soundNames =
    {
        "VOICEStart1", "VOICEStart2", "VOICEWin1", "VOICEWin2", "VOICEWin3", "VOICEWin4", "VOICEGameOver",
        "VOICELose", "Headshot", "Recovery_Improvement_01", "Blood Hit 1", "coin", "coinDown", "spent",
        "UI_Butten_04", "UI_Butten_20", "BuyIAP", "jackpot", "jackpotDone", "sniperShot"
    };

    /// <summary>
    /// Handed to the shop's HintMessage as hintMessages; no other code here reads it.
    /// </summary>
    static string[] hints =
    {
        "Aim for the head: a headshot kills at once.",
        "Reload before the magazine runs dry.",
        "Zoom in with the slider to hit distant zombies.",
        "Berserk slows time for a few seconds.",
        "Upgrade your gun's damage to kill with fewer shots."
    };

    /// <summary>
    /// The builders are passed as delegates, so no object is made until a scene's builder runs.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("intro", Intro);
        Host.RegisterScene("shop", Shop);
        Host.RegisterScene("game", Game);
    }

    /// <summary>The UI camera, the fader and the sound manager, which every scene has.</summary>
    static tk2dCamera Common()
    {
        // Common returns this camera's tk2dCamera: the game scene hands it to the zoom slider and
        // GameController, and the other scenes drop it.
        GameObject cam = Build.Obj("uiCamera", null, 0f, 0f, -10f);
        Build.Add<Camera>(cam, "orthographic", true);
        tk2dCamera ui = Build.Add<tk2dCamera>(cam);

        GameObject fader = Build.Obj("Fader", null, 0f, 0f, -20f);
        tk2dSprite faderSprite = Build.Sprite("faderSprite", fader.transform, 0f, 0f, "black");
        faderSprite.color = Color.black;
        Build.Add<Fader>(fader, "sprite", faderSprite);

        GameObject sound = Build.Obj("SoundManager", null, 0f, 0f);
        Build.Add<AudioSource>(sound, "loop", true);
        // Clips follow soundNames' order; the two zombie death clips are not in that list and
        // reach SoundManager only as enemyDieClips.
        List<AudioClip> clips = new List<AudioClip>();
        foreach (string n in soundNames)
            clips.Add(new AudioClip(n));
        Build.Add<SoundManager>(sound, "soundClips", clips.ToArray(),
                                "enemyDieClips", new[] { new AudioClip("ZombieDie1"), new AudioClip("ZombieDie2") });
        return ui;
    }

    static void Intro()
    {
        Common();
        Build.Label("logo", null, 0f, 60f, "ZOMBIE SNIPER");
        Build.Add<StartGameController>(Build.Obj("StartGameController", null, 0f, 0f));
        Build.Add<Ads>(Build.Obj("Ads", null, 0f, 0f));
        GameObject login = Build.Obj("AnonymousLogin", null, 0f, 0f);
        GameStore store = Build.Add<GameStore>(login);
        Build.Add<AnonymousLogin>(login, "store", store);
    }

    // ---- shop ----

    static void Shop()
    {
        Common();
        Build.Add<GunStatistics>(Build.Obj("GunStatistics", null, 0f, 0f));

        // the three pages slide inside screenNavBox; a page's pivot is its left edge
        GameObject pages = Build.Obj("screenNavBox", null, 0f, 0f);
        // Pages sit one screen width (1136) apart: gunPage's left edge at -568 is the screen's
        // left edge, itemPage starts at 568 and cashPage at 1704.
        Transform gunPage = Build.Obj("gunPage", pages.transform, -568f, 0f).transform;
        Transform itemPage = Build.Obj("itemPage", pages.transform, 568f, 0f).transform;
        Transform cashPage = Build.Obj("cashPage", pages.transform, 1704f, 0f).transform;
        // Marker i sits at minus i screen widths, so moving the box to screenPos1 (-1136) brings
        // itemPage's left edge from 568 to -568, onto the screen's left edge.
        Build.Add<NavBox>(pages, "posTransform", new[] { Marker("screenPos0", 0f, 0f), Marker("screenPos1", -1136f, 0f), Marker("screenPos2", -2272f, 0f) },
                          "screens", new[] { gunPage, itemPage, cashPage });

        // tabs, with the box that slides under the chosen one
        // the tab labels keep the colours ShopController gives them, not the press look's
        ButtonPresser2 gunBtn = Presser(Build.Button("gunBtn", null, -450f, 270f, 140f, 50f, "GUNS"), "UI_Butten_20", true);
        ButtonPresser2 itemBtn = Presser(Build.Button("itemBtn", null, -300f, 270f, 140f, 50f, "ITEMS"), "UI_Butten_20", true);
        ButtonPresser2 cashBtn = Presser(Build.Button("cashBtn", null, -150f, 270f, 140f, 50f, "CASH"), "UI_Butten_20", true);
        // The tab box starts under the GUNS tab; its three markers take the tabs' x positions
        // (-450, -300, -150), 150 apart.
        GameObject tabBox = Build.Obj("navBox", null, -450f, 270f, 1f);
        Build.Add<tk2dSprite>(tabBox, "_spriteName", "tabBox");
        // screens is empty for the tab box, unlike the page box, which lists the three pages.
        Build.Add<NavBox>(tabBox, "posTransform", new[] { Marker("tabPos0", -450f, 270f), Marker("tabPos1", -300f, 270f), Marker("tabPos2", -150f, 270f) },
                          "screens", new Transform[0]);

        tk2dTextMesh money = Build.Label("MoneyLabel", null, 250f, 280f, "");
        Build.Add<MoneyLabel>(money.gameObject, "text", money);
        tk2dTextMesh tokensLeft = Build.Label("TokenLeftLabel", null, 250f, 245f, "");
        Build.Add<TokenLeftLabel>(tokensLeft.gameObject, "label", tokensLeft);
        ButtonPresser2 achievementBtn = Presser(Build.Button("achievementBtn", null, 470f, 180f, 170f, 50f, "ACHIEVEMENTS"), "UI_Butten_20");
        ButtonPresser2 leaderboardBtn = Presser(Build.Button("leaderboardBtn", null, 470f, 120f, 170f, 50f, "LEADERBOARDS"), "UI_Butten_20");
        ButtonPresser2 moreGamesBtn = Presser(Build.Button("moreGamesBtn", null, 470f, 60f, 170f, 50f, "MORE GAMES"), "UI_Butten_20");

        // 25 units above the screen's bottom edge at -320.
        GameObject hint = Build.Obj("HintMessage", null, 0f, -295f);
        Build.Add<HintMessage>(hint, "hintText", Build.Label("hintText", hint.transform, 0f, 0f, ""), "hintMessages", hints);
        // Starts at y -500, 180 below the screen's bottom edge (-320), so it begins off screen.
        GameObject scan = Build.Obj("ScanLine", null, 0f, -500f, 50f);
        Build.Add<ScanLine>(scan, "sprite", Build.Add<tk2dSprite>(scan, "_spriteName", "scanLine"));

        // gun page
        GunButton[] gunButtons = new GunButton[2];
        string[] gunNames = { "RIFLE", "MAGNUM" };
        // Index i is the gun's ID and picks its icon sprite "gun" + i; rows step 100 down from y
        // 150.
        for (int i = 0; i < 2; i++)
        {
            GameObject b = Build.Button("gunButton" + i, gunPage, 120f, 150f - 100f * i, 180f, 80f);
            gunButtons[i] = Build.Add<GunButton>(b, "ID", i, "back", b.GetComponent<tk2dSprite>(),
                                                 "gunIcon", Build.Sprite("gunButton" + i + ".gunIcon", b.transform, -50f, 0f, "gun" + i),
                                                 "gunName", Build.Label("gunButton" + i + ".gunName", b.transform, 30f, 0f, gunNames[i]));
        }
        GunStatsBar[] bars = new GunStatsBar[4];
        UpgradeButton[] upgrades = new UpgradeButton[4];
        // The cast takes GUN_STATS_TYPE values 0 to 3, so that enum needs four values at those
        // numbers; each stat row is 60 below the last: y 150, 90, 30, -30.
        for (int i = 0; i < 4; i++)
        {
            GUN_STATS_TYPE type = (GUN_STATS_TYPE)i;
            GameObject bar = Build.Obj("statsBar" + type, gunPage, 420f, 150f - 60f * i);
            Build.Label("statsBar" + type + ".caption", bar.transform, -130f, 0f, type.ToString());
            // The full-length bar is drawn at twice its sprite's width; GunStatsBar gets it as
            // barMAX beside the plain bar.
            tk2dSprite max = Build.Sprite("statsBar" + type + ".barMAX", bar.transform, 0f, 0f, "barMax");
            max.scale = new Vector3(2f, 1f, 1f);
            bars[i] = Build.Add<GunStatsBar>(bar, "bar", Build.Sprite("statsBar" + type + ".bar", bar.transform, 0f, 0f, "bar"), "barMAX", max);

            GameObject u = Build.Button("upgrade" + type, gunPage, 760f, 150f - 60f * i, 170f, 50f);
            upgrades[i] = Build.Add<UpgradeButton>(u, "statsType", type, "back", u.GetComponent<tk2dSprite>(),
                                                   "text", Build.Label("upgrade" + type + ".text", u.transform, -20f, 0f, "UPGRADE"),
                                                   "price", Build.Label("upgrade" + type + ".price", u.transform, 50f, 0f, ""));
        }
        GameObject start = Build.Button("startBtn", gunPage, 760f, -170f, 220f, 70f, "START");
        ButtonPresser2 startBtn = Presser(start, "UI_Butten_20");
        // The press effect is a child of the START button and is tied to that button's tk2dUIItem,
        // so it moves with the button.
        GameObject effect = Build.Obj("startBtn.effect", start.transform, 0f, 0f);
        Build.Add<tk2dSprite>(effect, "_spriteName", "startUp");
        Build.Add<ReleaseEffect>(effect, "uiItem", start.GetComponent<tk2dUIItem>(), "holdScale", 0.9f, "bounceSpeed", 6f,
                                 "decaySpeed", 1f, "downSpriteName", "startDown");
        // UnlockGunButton gets the START button object, which sits 340 to its right on the same
        // row.
        GameObject unlock = Build.Button("unlockGunButton", gunPage, 420f, -170f, 260f, 70f);
        UnlockGunButton unlockGunButton = Build.Add<UnlockGunButton>(unlock, "back", unlock.GetComponent<tk2dSprite>(),
            "text", Build.Label("unlockGunButton.text", unlock.transform, -40f, 0f, "Unlock Gun "),
            "price", Build.Label("unlockGunButton.price", unlock.transform, 70f, 0f, ""), "startButton", start);

        // item page
        ItemButton[] items = new ItemButton[2];
        // itemTypes and itemNames pair by index: MEDKIT shows the caption "MAGAZINE PACK", while
        // object names use the enum value.
        ItemType[] itemTypes = { ItemType.MEDKIT, ItemType.BERSERK };
        string[] itemNames = { "MAGAZINE PACK", "BERSERK" };
        for (int i = 0; i < 2; i++)
        {
            ItemType type = itemTypes[i];
            // Columns at x 250 and 600.
            float x = 250f + 350f * i;
            Build.Label("item" + type + ".caption", itemPage, x, 170f, itemNames[i]);
            tk2dTextMesh count = Build.Label("itemCount" + type, itemPage, x, 130f, "");
            Build.Add<ItemCount>(count.gameObject, "itemType", type, "text", count);
            GameObject b = Build.Button("item" + type, itemPage, x, 60f, 220f, 70f);
            items[i] = Build.Add<ItemButton>(b, "itemType", type, "back", b.GetComponent<tk2dSprite>(),
                                             "text", Build.Label("item" + type + ".text", b.transform, -40f, 0f, "BUY "),
                                             "price", Build.Label("item" + type + ".price", b.transform, 50f, 0f, ""));
        }

        // cash page
        CashButton[] cash = new CashButton[4];
        // cash has four slots: this loop fills 0 to 2 with CashBundleType 0 to 2, and slot 3 takes
        // the RESTORE button below.
        for (int i = 0; i < 3; i++)
        {
            CashBundleType type = (CashBundleType)i;
            float x = 150f + 260f * i;
            GameObject b = Build.Button("cash" + type, cashPage, x, 100f, 220f, 110f);
            // The PURCHASED text is a page child at the button's spot, not a button child, and is
            // built inactive.
            GameObject purchased = Build.Obj("cash" + type + ".purchased", cashPage, x, 100f);
            Build.Add<tk2dTextMesh>(purchased, "_text", "PURCHASED");
            purchased.SetActive(false);
            // Only bundle 0 lacks ad removal: it gets the shorter description and a null
            // noAdsLabel.
            cash[i] = Build.Add<CashButton>(b, "bundleType", type, "back", b.GetComponent<tk2dSprite>(),
                "text", Build.Label("cash" + type + ".text", b.transform, 0f, -35f, "BUY"),
                "price", Build.Label("cash" + type + ".price", b.transform, 60f, -35f, ""),
                "itemDescriptionText", Build.Label("cash" + type + ".itemDescriptionText", b.transform, 0f, 10f,
                                                   i == 0 ? "Receive $@ instantly" : "Receive $@ instantly, and remove ads"),
                "itemRewardText", Build.Label("cash" + type + ".itemRewardText", b.transform, 0f, 40f, ""),
                "purchasedGO", purchased,
                "noAdsLabel", i == 0 ? null : Build.Label("cash" + type + ".noAdsLabel", b.transform, 0f, -10f, "NO ADS"));
        }
        GameObject restore = Build.Button("cashRESTORE", cashPage, 410f, -60f, 220f, 50f);
        // RESTORE gets only back and text; it has no price, description or purchased object.
        cash[3] = Build.Add<CashButton>(restore, "bundleType", CashBundleType.RESTORE, "back", restore.GetComponent<tk2dSprite>(),
                                        "text", Build.Label("cashRESTORE.text", restore.transform, 0f, 0f, "RESTORE PURCHASES"));
        // WATCH AD shares the first bundle's column, x 150.
        GameObject watch = Build.Button("watchAdBtn", cashPage, 150f, -60f, 220f, 50f, "WATCH AD");
        ButtonPresser2 watchAdBtn = Presser(watch, "UI_Butten_20");
        Build.Add<RewardedAdBtn>(watch, "earnText", Build.Label("earnText", watch.transform, 0f, -30f, ""));

        // Field names cross over: navBox gets the tab box's NavBox and screenNavBox the page
        // box's.
        Build.Add<ShopController>(Build.Obj("ShopController", null, 0f, 0f),
            "gunButtons", gunButtons, "gunStatsBars", bars, "gunStatsUpgradeBtns", upgrades,
            "moreGamesBtn", moreGamesBtn, "watchAdBtn", watchAdBtn, "achievementBtn", achievementBtn,
            "leaderboardBtn", leaderboardBtn, "gunBtn", gunBtn, "itemBtn", itemBtn, "cashBtn", cashBtn,
            "navBox", tabBox.GetComponent<NavBox>(), "screenNavBox", pages.GetComponent<NavBox>(),
            "itemButtons", items, "cashButtons", cash, "unlockGunButton", unlockGunButton, "startBtn", startBtn);
    }

    /// <summary>
    /// Markers have no parent, so moving a NavBox does not move its own markers.
    /// </summary>
    static Transform Marker(string name, float x, float y)
    {
        // NavBox moves to one unit further along z than its markers
        return Build.Obj(name, null, x, y, -1f).transform;
    }

    /// <summary>
    /// ignoreText defaults to false; only the three tabs pass true.
    /// </summary>
    static ButtonPresser2 Presser(GameObject button, string sound, bool ignoreText = false)
    {
        return Build.Add<ButtonPresser2>(button, "sound", sound, "ignoreText", ignoreText);
    }

    // ---- game ----

    static void Game()
    {
        tk2dCamera ui = Common();
        Build.Add<ArenaSetting>(Build.Obj("ArenaSetting", null, 0f, 0f));

        // the world: ground, the player with the FPS camera and the guns, the enemy placements
        GameObject ground = Build.Obj("ground", null, 0f, 0f);
        // A centre at y -0.5 with height 1 puts the ground's top face at y 0, level with the
        // player's origin; it spans 400 by 400.
        Build.Add<BoxCollider>(ground, "center", new Vector3(0f, -0.5f, 0f), "size", new Vector3(400f, 1f, 400f));
        GameObject player = Build.Obj("Player", null, 0f, 0f);
        player.tag = "Player";
        // Eye height is 1.6 above the player's origin.
        GameObject fps = Build.Obj("FPSCamera", player.transform, 0f, 1.6f);
        Camera fpsCamera = Build.Add<Camera>(fps, "fieldOfView", 60f);
        FPSController controller = Build.Add<FPSController>(fps);
        // One bullet prefab, shared by both guns.
        GameObject bullet = Build.Prefab("bulletPrefab");
        Build.Add<AS_Bullet>(bullet);

        GameObject hud = Build.Obj("hud", null, 0f, 0f);
        GameObject ammo = Build.Obj("ammoSys", hud.transform, 430f, -270f);
        tk2dSprite reloadBar = Build.Sprite("reloadBar", ammo.transform, 0f, -30f, "reloadBar");
        AmmoSys ammoSys = Build.Add<AmmoSys>(ammo, "ammoCount", Build.Label("ammoCount", ammo.transform, -20f, 0f, ""),
                                             "ammoCountMAX", Build.Label("ammoCountMAX", ammo.transform, 30f, 0f, ""), "reloadBar", reloadBar);

        // The guns are children of gunHandle, itself a child of the FPS camera, so they turn with
        // the view; each sits at (0.2, -0.2, 0.5) from the handle.
        GameObject handle = Build.Obj("gunHandle", fps.transform, 0f, 0f);
        Gun[] guns = new Gun[2];
        for (int i = 0; i < 2; i++)
            guns[i] = Build.Add<Gun>(Build.Obj("gun" + i, handle.transform, 0.2f, -0.2f, 0.5f), "ammoSys", ammoSys, "fpsCamera", fpsCamera,
                                     "fpsController", controller, "bulletPrefab", bullet, "shotSound", "sniperShot");
        GunHandle gunHandle = Build.Add<GunHandle>(handle, "guns", guns);

        GameObject placements = Build.Obj("EnemyPlacements", null, 0f, 0f);
        Build.Add<EnemyPlacements>(placements);
        // 6 depths times 3 columns make 18 placements, placement0 to placement17; z is depth * 10,
        // from 20 to 70, and each depth lists x 0, -8, 8 in that order, so placement1 is (-8, 2,
        // 20).
        int n = 0;
        for (int depth = 2; depth <= 7; depth++)
        {
            foreach (float x in new[] { 0f, -8f, 8f })
            {
                GameObject p = Build.Obj("placement" + n++, placements.transform, x, 2f, depth * 10f);
                p.tag = "EnemyPlacement";
                // The way point sits 3 to the right of and 1 above its placement.
                Build.Add<EnemyPlacement>(p, "toDestroy", Build.Obj(p.name + ".marker", p.transform, 0f, 0f),
                                          "wayPoint", Build.Obj(p.name + ".wayPoint", p.transform, 3f, 1f, 0f).transform);
            }
        }

        // the HUD
        GameObject timeIcon = Build.Sprite("timeIcon", hud.transform, -70f, 290f, "clock").gameObject;
        // The mission brief also has an object named timeLabel; GameController gets this HUD one.
        tk2dTextMesh timeLabel = Build.Label("timeLabel", hud.transform, 0f, 290f, "");
        GameObject target = Build.Obj("target", hud.transform, 520f, 290f);
        GameObject targetPrefab = Build.Prefab("targetPrefab");
        // The Target component lives on a prefab that TargetCreator receives as targetGO; the HUD
        // object holds only the creator.
        Build.Add<Target>(targetPrefab, "sprite", Build.Add<tk2dSprite>(targetPrefab, "_spriteName", "target"));
        TargetCreator targetCreator = Build.Add<TargetCreator>(target, "targetGO", targetPrefab);

        GameObject fire = Build.Button("fireBtn", hud.transform, 470f, -110f, 140f, 140f, "FIRE");
        Build.Add<ButtonPresser>(fire);
        GameObject reload = Build.Button("reloadBtn", hud.transform, 320f, -200f, 110f, 80f, "RELOAD");
        Build.Add<ButtonPresser>(reload);
        GameObject health = Build.Button("item_healthBtn", hud.transform, -490f, 200f, 90f, 70f);
        Build.Label("item_healthBtn.count", health.transform, 20f, -20f, "");
        GameObject power = Build.Button("item_powerBtn", hud.transform, -390f, 200f, 90f, 70f);
        Build.Label("item_powerBtn.count", power.transform, 20f, -20f, "");
        GameObject track = Build.Obj("zoomSlider", hud.transform, -490f, -230f);
        GameObject zoom = Build.Button("zoomBtn", track.transform, 0f, 0f, 90f, 60f);
        Build.Add<ButtonPresserSlider>(zoom, "uiCamera", ui, "top", 243f, "bottom", 0f);
        tk2dTextMesh zoomAmtLabel = Build.Label("zoomAmtLabel", hud.transform, -400f, -280f, "1x");
        // the HUD buttons rest dimmed, as GameController.BerserkEnd leaves the power button, and light up while pressed
        foreach (GameObject b in new[] { fire, reload, health, power, zoom })
            b.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.4117647f);

        // The HEADSHOT label also carries the headshot sprite; Pulser gets that sprite, and the
        // object is built inactive.
        GameObject headShot = Build.Label("headShotSprite", hud.transform, 0f, 150f, "HEADSHOT!").gameObject;
        Pulser pulser = Build.Add<Pulser>(headShot, "sprite", Build.Add<tk2dSprite>(headShot, "_spriteName", "headshot"),
                                          "enlarge", 1.3f, "destroyAfter", 1f);
        headShot.SetActive(false);

        // the mission brief, in front of the HUD
        GameObject brief = Build.Obj("mission", null, 0f, 0f, -1f);
        MissionBrief mission = Build.Add<MissionBrief>(brief,
            "missionLabel", Build.Label("missionLabel", brief.transform, 0f, 200f, ""),
            "enemyLabel", Build.Label("enemyLabel", brief.transform, 0f, 140f, ""),
            "ammoLabel", Build.Label("ammoLabel", brief.transform, 0f, 100f, ""),
            "timeLabel", Build.Label("timeLabel", brief.transform, 0f, 60f, ""),
            "earningsLabel", Build.Label("earningsLabel", brief.transform, 0f, 20f, ""),
            "rewardLabel", Build.Label("rewardLabel", brief.transform, -100f, -40f, ""),
            "penaltyLabel", Build.Label("penaltyLabel", brief.transform, 100f, -40f, ""),
            "acceptButton", Build.Button("acceptButton", brief.transform, -120f, -150f, 180f, 60f, "ACCEPT").GetComponent<tk2dUIItem>(),
            "rejectButton", Build.Button("rejectButton", brief.transform, 120f, -150f, 180f, 60f, "REJECT").GetComponent<tk2dUIItem>());

        // flashes
        Texture2D blank = new Texture2D(1, 1);
        // restoreFX fades green from opaque, dmgUpFX starts at alpha 0.5 without fading from the
        // start, and only the splatters get random scale.
        GameObject restoreFX = Flash("restoreFX", blank, new Color(0f, 1f, 0f, 1f), true, false);
        GameObject dmgUpFX = Flash("dmgUpFX", blank, new Color(1f, 0.5f, 0f, 0.5f), false, false);
        GameObject[] splatters = { Flash("bloodSplatter0", blank, Color.red, true, true), Flash("bloodSplatter1", blank, Color.red, true, true) };

        GameObject ai = Zombie();

        // the game over curtain and the result screen, in front of everything
        GameObject curtain = Build.Obj("gameOverCurtain", null, 0f, 1200f, -2f);
        Build.Add<tk2dSprite>(curtain, "_spriteName", "curtain");
        GameOverCurtain gameOverCurtain = Build.Add<GameOverCurtain>(curtain);
        curtain.SetActive(false);
        // The result screen is at z -3, in front of the curtain at -2.
        ResultScreen resultScreen = Result();
        Build.Add<SocialController>(Build.Obj("SocialController", null, 0f, 0f), "gameOverCurtain", gameOverCurtain, "resultScreen", resultScreen);

        Build.Add<GameController>(Build.Obj("GameController", null, 0f, 0f),
            "gun", gunHandle, "playerController", controller, "FPSCamera", fpsCamera, "ammoSys", ammoSys, "mission", mission,
            "zoomBtn", zoom.GetComponent<tk2dUIItem>(), "fireBtn", fire.GetComponent<tk2dUIItem>(), "reloadBtn", reload.GetComponent<tk2dUIItem>(),
            "item_healthBtn", health.GetComponent<tk2dUIItem>(), "item_powerBtn", power.GetComponent<tk2dUIItem>(),
            "zoomAmtLabel", zoomAmtLabel, "timeLabel", timeLabel, "timeIcon", timeIcon.GetComponent<tk2dSprite>(),
            "restorePrefab", restoreFX, "dmgUpPrefab", dmgUpFX, "aiPrefab", ai, "target", targetCreator, "uiCamera", ui,
            "bloodSplatterPrefabs", splatters, "headShotSprite", pulser);

        // the saved scene holds what the editor's gizmo pass left in each placement
        Host.DrawGizmos();
    }

    /// <summary>
    /// endColor keeps startColor's red, green and blue with alpha 0, so dmgUpFX goes from (1, 0.5,
    /// 0, 0.5) to (1, 0.5, 0, 0).
    /// </summary>
    static GameObject Flash(string name, Texture texture, Color color, bool fadeFromStart, bool randScale)
    {
        GameObject fx = Build.Prefab(name);
        Build.Add<FullScreenFX>(fx, "bloodTexture", texture, "startColor", color, "endColor", new Color(color.r, color.g, color.b, 0f),
                                "fadeFromStart", fadeFromStart, "randScale", randScale);
        return fx;
    }

    static string[] zombieClips =
    {
        "rise", "standup", "idle1", "idle2", "walk", "crawl", "die", "die_crawl", "standing_attack_1-30",
        "dragging_torso_attack_1-24", "guthit_stumble_1-30", "leftside_hit_1-24", "rightside_hit_1-24",
        "standing_to_leg_blownoff_fall_to_crawl_1-24", "headhit_stumble_1-24"
    };

    /// <summary>The zombie prefab: animation clocks and one collider per body part, each hittable.</summary>
    static GameObject Zombie()
    {
        GameObject z = Build.Prefab("zombie");
        List<AnimationClip> clips = new List<AnimationClip>();
        foreach (string c in zombieClips)
            clips.Add(new AnimationClip(c, c == "rise" ? 1f : 0.8f));
        // ZombieStatus below names clips by string, so rise, standup, idle1, idle2, walk, crawl,
        // die and die_crawl must stay in zombieClips.
        Animation animation = Build.Add<Animation>(z, "clips", clips.ToArray());
        // hips gets no collider or ZombiePart, so it cannot be hit.
        Build.Obj("hips", z.transform, 0f, 1f);
        // Vector3.zero makes Part give the head a sphere of radius 0.25; the other parts get
        // boxes.
        Part(z, "head", ZOMBIE_PART.HEAD, 0f, 1.7f, Vector3.zero);
        Part(z, "body", ZOMBIE_PART.BODY, 0f, 1.15f, new Vector3(0.6f, 0.8f, 0.35f));
        Part(z, "leftArm", ZOMBIE_PART.L_ARM, -0.45f, 1.15f, new Vector3(0.2f, 0.8f, 0.2f));
        Part(z, "rightArm", ZOMBIE_PART.R_ARM, 0.45f, 1.15f, new Vector3(0.2f, 0.8f, 0.2f));
        Part(z, "leftLeg", ZOMBIE_PART.L_LEG, -0.15f, 0.4f, new Vector3(0.22f, 0.8f, 0.22f));
        Part(z, "rightLeg", ZOMBIE_PART.R_LEG, 0.15f, 0.4f, new Vector3(0.22f, 0.8f, 0.22f));
        Build.Add<ZombieStatus>(z, "animation", animation, "firstClip", "rise", "secondClip", "standup",
            "idleClip", new[] { "idle1", "idle2" }, "walkingClip", "walk", "crawlingClip", "crawl", "dieClip", "die",
            "dieClipCrawl", "die_crawl", "groundAppearFX", Build.Prefab("groundAppearFX"), "bloodPrefab", Build.Prefab("bloodFX"));
        return z;
    }

    /// <summary>
    /// Each part is a child of the zombie, with a ZombiePart for its body part and a ZombieHitter
    /// pointing back at the zombie root.
    /// </summary>
    static void Part(GameObject zombie, string name, ZOMBIE_PART part, float x, float y, Vector3 box)
    {
        GameObject p = Build.Obj(name, zombie.transform, x, y);
        if (box == Vector3.zero)
            Build.Add<SphereCollider>(p, "radius", 0.25f);
        else
            Build.Add<BoxCollider>(p, "size", box);
        Build.Add<ZombiePart>(p, "part", part);
        Build.Add<ZombieHitter>(p, "RootObject", zombie);
    }

    static ResultScreen Result()
    {
        GameObject screen = Build.Obj("resultScreen", null, 0f, 0f, -3f);
        GameObject panel = Build.Obj("resultPanel", screen.transform, 0f, 0f);
        Build.Add<Popout>(panel, "time", 0.5f);
        Build.Add<tk2dSprite>(panel, "_spriteName", "resultPanel");
        // ResultBoard takes the share button as a GameObject, while ResultScreen below takes
        // tk2dUIItem components.
        Build.Add<ResultBoard>(screen,
            "facebookButton", Build.Button("facebookButton", panel.transform, 0f, -120f, 180f, 60f, "SHARE"),
            "gameOverMessageHeader", Build.Label("gameOverMessageHeader", panel.transform, 0f, 220f, ""),
            "gameOverMessageShadow", Build.Label("gameOverMessageShadow", panel.transform, 2f, 218f, ""),
            "gameOverMessage", Build.Label("gameOverMessage", panel.transform, 0f, 160f, ""),
            "missionReward", Build.Label("missionReward", panel.transform, -120f, 80f, "MISSION REWARD"),
            "missionRewardAmt", Build.Label("missionRewardAmt", panel.transform, 120f, 80f, ""),
            "earnings", Build.Label("earnings", panel.transform, -120f, 20f, "TOTAL EARNINGS"),
            "earningsAmt", Build.Label("earningsAmt", panel.transform, 120f, 20f, ""));
        return Build.Add<ResultScreen>(screen,
            "upgradeButton", Build.Button("upgradeButton", panel.transform, 0f, -210f, 200f, 60f, "NEXT").GetComponent<tk2dUIItem>(),
            "leaderboardButton", Build.Button("leaderboardButton", panel.transform, -300f, -120f, 200f, 60f, "LEADERBOARDS").GetComponent<tk2dUIItem>(),
            "achievementButton", Build.Button("achievementButton", panel.transform, -300f, -210f, 200f, 60f, "ACHIEVEMENTS").GetComponent<tk2dUIItem>(),
            "moreGameButton", Build.Button("moreGameButton", panel.transform, 300f, -210f, 200f, 60f, "MORE GAMES").GetComponent<tk2dUIItem>(),
            "iapButton", Build.Button("iapButton", panel.transform, 300f, -120f, 200f, 60f, "GET COINS").GetComponent<tk2dUIItem>());
    }
}
