/*
 * Plays the game scene on the simulated device and checks what it shows, logs and saves. Mission
 * writes the saved data and hands the launch to Brief, which passes the shop on mission 1, waits
 * for the game scene, seeds Random and waits for the brief's accept button. A test then taps,
 * drags and waits frames, reading labels, the console Output's log lines, PlayerPrefs and private
 * fields fetched by reflection. AimAt turns a world point into a screen drag from the camera
 * angles View reports, and Search models the spawn search that J15's placement test replays over
 * the logged spawns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The game scene: the brief, play, shooting, items, zombies and settlement (issue 5).</summary>
public class GameTests
{
    /// <summary>Launches on saved data (mission 1 through the shop's start button, later ones skip it),
    /// seeds as the game scene loads and waits for the brief.</summary>
    static Launch Mission(int mission, int seed, Action saved = null)
    {
        // misNum is written before the caller's setup runs, and Brief reads it back from the new
        // folder's PlayerPrefs to choose its path.
        return Brief(new Launch(() => { PlayerPrefs.SetInt("misNum", mission); if (saved != null) saved(); }), seed);
    }

    static Launch Brief(Launch game, int seed)
    {
        // With no saved mission the default is 1, which opens on the shop, so only then is the
        // start button tapped after a second's wait; later missions reach the game scene by
        // themselves.
        if (PlayerPrefs.GetInt("misNum", 1) == 1)
        {
            game.WaitFor(() => Application.loadedLevelName == "shop");
            Device.Wait(1f);
            Device.Tap("startBtn");
        }
        Assert.True(game.WaitFor(() => Application.loadedLevelName == "game"));
        // The seed is set once the game scene has loaded and before the brief is waited for, so
        // the random draws from here on repeat for a given seed.
        UnityEngine.Random.seed = seed;
        Assert.True(game.WaitFor(() => Device.Find("acceptButton").activeInHierarchy));
        return game;
    }

    static List<ZombieStatus> Zombies()
    {
        return Host.Objects.Select(g => g.GetComponent<ZombieStatus>()).Where(z => z != null).ToList();
    }

    static float Wrap(float a) { return a > 180f ? a - 360f : a; }

    /// <summary>The view's yaw (right) and pitch (up), in degrees.</summary>
    static Vector2 View()
    {
        Vector3 e = Device.Find("FPSCamera").transform.eulerAngles;
        // Unity's positive x rotation tilts the camera down, so the pitch is negated: an x of 350
        // wraps to -10 and reads as 10 degrees up.
        return new Vector2(Wrap(e.y), -Wrap(e.x));
    }

    /// <summary>Drags off the UI to aim at a point: 12 pixels a degree (GameController's 1/60 of an aim unit
    /// a pixel, FPSController's 5 degrees a unit).</summary>
    static void AimAt(Vector3 point)
    {
        Vector3 d = point - Device.Find("FPSCamera").transform.position;
        // Yaw is measured from +z towards +x and pitch from the horizontal plane: a point 10 right
        // and 10 ahead at eye height gives (45, 0).
        Vector2 to = new Vector2(Mathf.Atan2(d.x, d.z), Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude)) * Mathf.Rad2Deg;
        // Only the difference from the current view is dragged: aiming at a yaw of -11 from a view
        // of 0 drags -132 pixels across.
        Vector2 drag = (to - View()) * 12f;
        Device.Drag("screen", drag.x, drag.y);
    }

    static Vector3 Part(ZombieStatus z, string name) { return z.transform.Find(name).position; }

    /// <summary>Of two parts, the one nearer the camera, which nothing hides.</summary>
    static string Nearer(ZombieStatus z, string a, string b)
    {
        Vector3 cam = Device.Find("FPSCamera").transform.position;
        return Vector3.Distance(cam, Part(z, a)) < Vector3.Distance(cam, Part(z, b)) ? a : b;
    }

    static void Shots(int n)
    {
        for (int i = 0; i < n; i++)
            Device.Tap("fireBtn");
    }

    /// <summary>
    /// The assertions such as "4 /10" show that the reserve label carries its own slash.
    /// </summary>
    static string Ammo(Launch game) { return game.Label("ammoCount") + " " + game.Label("ammoCountMAX"); }

    static T Field<T>(object o, string name) { return (T)Launch.Field(o, name); }

    [Fact]
    public void J14_TheBriefShowsTheComputedFiguresAcceptPlaysRejectAbandons()
    {
        using (Launch game = Mission(2, 1, () => { PlayerPrefs.SetInt("wallet", 40); PlayerPrefs.SetInt("ammoNum", 3); }))
        {
            // The groups are, in order, mission, enemy count, extra ammo, seconds, reward and
            // penalty.
            GroupCollection g = Regex.Match(game.Output, @"mission: (\d+), enemycount: (\d+), ammo: (\d+), time: (\d+), reward: (\d+), penalty (\d+)").Groups;
            int seconds = int.Parse(g[4].Value);
            Assert.Equal("MISSION 2", game.Label("missionLabel"));
            Assert.Equal("Kill " + g[2] + " Zombies", game.Label("enemyLabel"));
            Assert.Equal(g[3] + " More Ammo (" + (int.Parse(g[3].Value) + 3) + ")", game.Label("ammoLabel"));
            // The brief prints minutes and seconds unpadded, so 70 seconds reads "1:10s" and 5
            // reads "0:5s".
            Assert.Equal(seconds / 60 + ":" + seconds % 60 + "s", game.Label("timeLabel"));
            Assert.Equal("total earnings : $40", game.Label("earningsLabel"));
            Assert.Equal("+$" + g[5], game.Label("rewardLabel"));
            Assert.Equal("-$" + g[6], game.Label("penaltyLabel"));
            Assert.Empty(Zombies());

            Device.Tap("acceptButton");
            Assert.False(Device.Find("missionLabel").activeInHierarchy);
            // Once play starts the label takes the "00:ss" form, already one second below the
            // brief's figure, and the first zombie exists only now.
            Assert.Equal("00:" + (seconds - 1), game.Label("timeLabel"));
            Assert.Single(Zombies());
        }
        using (Launch game = Mission(2, 1))
        {
            Device.Tap("rejectButton");
            Device.Wait(2f);
            Assert.Equal("GAME OVER", game.Label("gameOverMessageHeader"));
            Assert.Empty(Zombies());
        }
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(15, 1000)]
    public void J14_GetMissionDetailsFollowsItsRules(int mission, int wallet)
    {
        using (Launch game = Mission(mission, 1, () => PlayerPrefs.SetInt("wallet", wallet)))
        {
            int enemies = int.Parse(Regex.Match(game.Label("enemyLabel"), @"\d+").Value);
            // The cap is 1 + mission × 0.4 truncated, at most 6: mission 1 allows exactly 1 enemy,
            // mission 15 gives 7, capped to 6.
            Assert.InRange(enemies, 1, Math.Min(1 + (int)(mission * 0.4f), 6));
            // Mission 1 with one enemy: 1 / 1.02 ≈ 0.98 plus 5 is 5.98, truncated to 5, which
            // beats 1; mission 15 with six enemies gives 6 / 1.3 ≈ 4.6, so 6 wins. The total
            // equals the extra ammo as no ammoNum is saved.
            int ammo = Math.Max(enemies, (int)(enemies / (1f + mission * 0.02f) + Math.Max(0, 6 - mission)));
            Assert.Equal(ammo + " More Ammo (" + ammo + ")", game.Label("ammoLabel"));
            // Each enemy gets max(8, 10 − mission) seconds plus 10 overall: one enemy on mission 1
            // gives 19, six on mission 15 give 58.
            int seconds = enemies * Math.Max(8, 10 - mission) + 10;
            Assert.Equal(seconds / 60 + ":" + seconds % 60 + "s", game.Label("timeLabel"));
            int reward = int.Parse(game.Label("rewardLabel").Substring(2)), penalty = int.Parse(game.Label("penaltyLabel").Substring(2));
            // Reward lies between 250 + (mission ∓ 0.2)², truncated: mission 1 gives 250..251,
            // mission 15 gives 469..481.
            Assert.InRange(reward, (int)(250 + Math.Pow(mission - 0.2, 2)), (int)(250 + Math.Pow(mission + 0.2, 2)));
            // Penalty runs from (mission − 0.8)² to (mission − 0.6)² over 250, capped by the
            // wallet: mission 15 with 1000 gives 451..457, mission 1 with an empty wallet exactly
            // 0.
            Assert.InRange(penalty, Math.Min(wallet, (int)(250 + Math.Pow(mission - 0.8, 2))), Math.Min(wallet, (int)(250 + Math.Pow(mission - 0.6, 2))));
            // The figures are also saved, with misInit set to 1, which the restart test below
            // shows keeps them.
            Assert.Equal(new[] { reward, penalty, 1 }, new[] { PlayerPrefs.GetInt("reward"), PlayerPrefs.GetInt("penalty"), PlayerPrefs.GetInt("misInit") });
        }
    }

    [Fact]
    public void J14_ARestartedMissionKeepsItsRewardAndPenalty()
    {
        using (Launch game = Mission(15, 1, () => PlayerPrefs.SetInt("wallet", 1000)))
        {
            string reward = game.Label("rewardLabel"), penalty = game.Label("penaltyLabel");
            // Again keeps the saved-data folder; a different seed shows the matching labels come
            // from the saved figures, not a repeat of the same draws.
            using (Launch again = Brief(game.Again(), 7))
            {
                Assert.Equal(reward, again.Label("rewardLabel"));
                Assert.Equal(penalty, again.Label("penaltyLabel"));
                Device.Tap("rejectButton");
                Assert.Equal(0, PlayerPrefs.GetInt("misInit"));
            }
        }
    }

    [Fact]
    public void J15_ZombiesRiseAtPlacementsWithMarkersAndTheTimerRunsOut()
    {
        using (Launch game = Mission(3, 2))
        {
            Device.Tap("acceptButton");
            // Mission 3 allows max(8, 7) = 8 seconds an enemy, so "00:25", one below 26 = 2 × 8 +
            // 10, means two enemies, as counted below.
            Assert.Equal("00:25", game.Label("timeLabel"));
            Assert.True(Zombies()[0].GetComponent<Animation>().IsPlaying("rise"));
            // The first zombie rises at once; by 2.5 seconds the second has spawned, each with its
            // own Target marker.
            Device.Wait(2.5f);
            Assert.Equal("00:23", game.Label("timeLabel"));
            List<ZombieStatus> zombies = Zombies();
            Assert.Equal(2, zombies.Count);
            Assert.Equal(2, Host.Objects.Count(o => o.GetComponent<Target>() != null));
            Device.Wait(1f);
            Assert.All(zombies, z => Assert.False(z.GetComponent<Animation>().IsPlaying("rise") || z.GetComponent<Animation>().IsPlaying("standup")));
            // Each logged spawn names its placement object; its logged depth must equal that
            // placement's rounded depthDifficulty and stay below the zombie's difficulty.
            foreach (Match m in Regex.Matches(game.Output, @"SPAWN AT (\w+) .*Depth: (\d+), AI: \d+, Diff: (\d+)"))
            {
                EnemyPlacement p = game.Get<EnemyPlacement>(m.Groups[1].Value);
                Assert.Equal(Mathf.RoundToInt(p.depthDifficulty), int.Parse(m.Groups[2].Value));
                Assert.True(int.Parse(m.Groups[2].Value) < int.Parse(m.Groups[3].Value));
            }

            tk2dTextMesh time = game.Get<tk2dTextMesh>("timeLabel");
            Assert.True(game.WaitFor(() => time.text == "00:07", 16f));
            Assert.Equal(Color.white, time.color);
            float reddest = 1f;
            // Samples the green channel every frame until the label hides, catching the colour
            // reaching red in the final seconds; starting at 1 makes an unchanged label fail.
            game.WaitFor(() => { reddest = Math.Min(reddest, time.color.g); return !time.gameObject.activeSelf; }, 8f);
            Assert.True(reddest < 0.05f);
            Device.Wait(2f);
            Assert.Equal("TIME IS OUT", game.Label("gameOverMessage"));
        }
    }

    [Fact]
    public void J16_FireHitKillReloadZoomAimSwayAndRecoil()
    {
        // Mission 2 with seed 3 spawns a single zombie, with 10 rounds saved in reserve beside the
        // 4 in the magazine.
        using (Launch game = Mission(2, 3, () => PlayerPrefs.SetInt("ammoNum", 10)))
        {
            Device.Tap("acceptButton");
            Device.Wait(2.5f);
            Assert.Equal("4 /10", Ammo(game));
            ZombieStatus zombie = Zombies().Single();
            Assert.Equal(-8f, zombie.transform.position.x, 1);

            // a drag off the UI turns the view onto the nearer arm, and the shot takes it off
            string arm = Nearer(zombie, "leftArm", "rightArm");
            AimAt(Part(zombie, arm));
            Vector2 aimed = View();
            // The nearer arm of the zombie at x ≈ -8 lies between 10 and 12.5 degrees to the left.
            Assert.InRange(aimed.x, -12.5f, -10f);
            Device.Tap("fireBtn");
            Assert.Equal("3 /10", Ammo(game));
            Assert.Equal(100 - (int)ArenaSetting.Instance.GetGunDamage(), zombie.hp);
            Assert.False(zombie.transform.Find(arm).gameObject.activeSelf);
            // Recoil lifts the pitch by half the gun's recoil setting, within 0.2 degrees, and
            // half a second later the view has swayed with no input.
            Assert.InRange(View().y - aimed.y, ArenaSetting.Instance.GetRecoil() * 0.5f - 0.2f, ArenaSetting.Instance.GetRecoil() * 0.5f + 0.2f);
            Vector2 still = View();
            Device.Wait(0.5f);
            Assert.NotEqual(still, View());

            // into the sky until the magazine is empty: a tap then fires nothing
            Device.Drag("screen", 0f, 240f);
            // 240 pixels is 20 degrees up, so the remaining three rounds hit nothing.
            Shots(3);
            Assert.Equal("0 /10", Ammo(game));
            Shots(1);
            Assert.Equal("0 /10", Ammo(game));
            Device.Tap("reloadBtn");
            Device.Wait(0.75f);
            // Three quarters of a second into the reload the bar is partly filled, and a shot
            // meanwhile does not fire.
            Assert.InRange(game.Get<tk2dSprite>("reloadBar").scale.x, 0.3f, 0.9f);
            Shots(1);
            Assert.Equal("0 /10", Ammo(game));
            Device.Wait(1f);
            // After the reload four rounds have moved from the reserve of 10, leaving "4 /6", and
            // the bar is back to zero width.
            Assert.Equal("4 /6", Ammo(game));
            Assert.Equal(0f, game.Get<tk2dSprite>("reloadBar").scale.x);

            Camera camera = game.Get<Camera>("FPSCamera");
            // 243 pixels up the zoom slider reaches 4x with a 5-degree field of view; the same
            // distance back returns to 1x and 60 degrees.
            Device.Drag("zoomBtn", 0f, 243f);
            Assert.Equal("4x", game.Label("zoomAmtLabel"));
            Assert.Equal(5f, camera.fieldOfView, 2);
            Device.Drag("zoomBtn", 0f, -243f);
            Assert.Equal("1x", game.Label("zoomAmtLabel"));
            Assert.Equal(60f, camera.fieldOfView);

            AimAt(Part(zombie, "head"));
            Device.Tap("fireBtn");
            Assert.True(zombie.hp <= 0);
            Assert.True(Device.Find("headShotSprite").activeSelf);
            Assert.Equal("3 /6", Ammo(game));
        }
    }

    [Fact]
    public void J17_TheHealthItemAddsRoundsAndBerserkSlowsTime()
    {
        // No reserve is saved, so the magazine of 4 shows "4 /0" until the health item adds
        // rounds.
        using (Launch game = Mission(2, 1, () => { PlayerPrefs.SetInt("itemHealth", 1); PlayerPrefs.SetInt("itemDmgUp", 1); }))
        {
            Device.Tap("acceptButton");
            Assert.Equal("4 /0", Ammo(game));
            Device.Tap("item_healthBtn");
            Assert.Equal("4 /" + ArenaSetting.Instance.item_HPToRestore, Ammo(game));
            Assert.Equal("0", game.Label("item_healthBtn.count"));
            Assert.NotNull(Device.Find("restoreFX(Clone)"));
            Device.Tap("item_healthBtn");
            Assert.Equal("4 /10", Ammo(game));

            Device.Tap("item_powerBtn");
            Assert.Equal(0.3f, Time.timeScale);
            Assert.Equal(0, PlayerPrefs.GetInt("itemDmgUp"));
            int start = Time.frameCount;
            Assert.True(game.WaitFor(() => Time.timeScale == 1f, 40f));
            // WaitFor counts 60 frames a second; the slow-down must last about 2000 frames, some
            // 33 seconds, before the scale returns to 1.
            Assert.InRange(Time.frameCount - start, 1950, 2050);
            Assert.Equal("0", game.Label("item_powerBtn.count"));
            Device.Tap("item_powerBtn");
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void J18_StationaryWanderingAndAggressiveZombiesTheAttackFails()
    {
        // Six seconds after accepting, the zombies of mission 10 with seed 2 have spawned; their
        // start positions are kept for comparison.
        using (Launch game = Mission(10, 2))
        {
            Device.Tap("acceptButton");
            Device.Wait(6f);
            List<ZombieStatus> zombies = Zombies();
            Dictionary<ZombieStatus, Vector3> start = zombies.ToDictionary(z => z, z => z.transform.position);
            Func<ZombieStatus, ZOMBIE_BEHAVIOUR> behaviour = z => Field<ZOMBIE_BEHAVIOUR>(z, "behaviour");
            // A zombie is stationary exactly when its difficulty is 1 or less.
            Assert.All(zombies, z => Assert.Equal(Field<int>(z, "difficulty") <= 1, behaviour(z) == ZOMBIE_BEHAVIOUR.STATIONARY));
            ZombieStatus attacker = zombies.Single(z => behaviour(z) == ZOMBIE_BEHAVIOUR.AGGRESSIVE);
            Assert.True(game.WaitFor(() => !GameController.Instance.gamePlaying, 30f));
            Assert.True(Vector3.Distance(attacker.transform.position, Vector3.zero) <= 2f);
            Assert.NotNull(Device.Find("bloodSplatter0(Clone)") ?? Device.Find("bloodSplatter1(Clone)"));
            Assert.True(game.WaitFor(() => game.Label("gameOverMessage") == "YOU GOT ATTACKED", 5f));
            // Stationary zombies must not have moved and idle in one of two animations; wanderers
            // must have moved yet stay within twice their radius of their centre.
            foreach (ZombieStatus z in zombies.Where(z => behaviour(z) == ZOMBIE_BEHAVIOUR.STATIONARY))
            {
                Assert.Equal(start[z], z.transform.position);
                Assert.True(z.GetComponent<Animation>().IsPlaying("idle1") || z.GetComponent<Animation>().IsPlaying("idle2"));
            }
            foreach (ZombieStatus z in zombies.Where(z => behaviour(z) == ZOMBIE_BEHAVIOUR.AIMLESS))
            {
                Assert.NotEqual(start[z], z.transform.position);
                Assert.True(Vector3.Distance(Field<Vector3>(z, "moveCenter"), z.transform.position) < 2f * Field<float>(z, "moveRadius"));
            }
        }
    }

    [Fact]
    public void J19_AWinPaysAndAdvancesOutOfAmmoFailsUnlessTheLastShotWon()
    {
        using (Launch game = Mission(2, 1, () => { PlayerPrefs.SetInt("wallet", 100); PlayerPrefs.SetInt("ammoNum", 1); }))
        {
            int reward = PlayerPrefs.GetInt("reward");
            Device.Tap("acceptButton");
            AimAt(Part(Zombies()[0], "head"));
            Device.Tap("fireBtn");
            Device.Wait(1.2f);
            // After 1.2 seconds the mission is 3, the wallet has gained the saved reward, and 4
            // rounds are saved, the three left in the magazine plus the one in reserve.
            Assert.Equal(new[] { 3, 100 + reward, 4 }, new[] { PlayerPrefs.GetInt("misNum"), PlayerPrefs.GetInt("wallet"), PlayerPrefs.GetInt("ammoNum") });
        }
        using (Launch game = Mission(2, 1, () => PlayerPrefs.SetInt("wallet", 300)))
        {
            int penalty = PlayerPrefs.GetInt("penalty"), tokens = SocialGlobalVar.tokens;
            Device.Tap("acceptButton");
            Device.Drag("screen", 0f, 240f);
            // 240 pixels up aims 20 degrees into the sky, so all four rounds miss and nothing is
            // left in reserve.
            Shots(4);
            Device.Wait(1.9f);
            // The out-of-ammo end comes about two seconds after the last shot: still playing at
            // 1.9 seconds, over by 2.1.
            Assert.True(GameController.Instance.gamePlaying);
            Device.Wait(0.2f);
            Assert.False(GameController.Instance.gamePlaying);
            Device.Wait(2f);
            Assert.Equal("YOU RAN OUT OF AMMO", game.Label("gameOverMessage"));
            // Failing resets the mission to 1 and clears wallet and rounds, while the tokens rise
            // by the 300 wallet less the penalty.
            Assert.Equal(new[] { 1, 0, 0 }, new[] { PlayerPrefs.GetInt("misNum"), PlayerPrefs.GetInt("wallet"), PlayerPrefs.GetInt("ammoNum") });
            Assert.Equal(tokens + 300 - penalty, SocialGlobalVar.tokens);
        }
        using (Launch game = Mission(2, 1))
        {
            Device.Tap("acceptButton");
            Device.Drag("screen", 0f, 240f);
            // Three misses then a killing fourth shot: the last round's win takes precedence over
            // running out of ammo.
            Shots(3);
            AimAt(Part(Zombies()[0], "head"));
            Device.Tap("fireBtn");
            Device.Wait(3f);
            Assert.True(GameController.Instance.missionAccomplished);
            Assert.Equal(3, PlayerPrefs.GetInt("misNum"));
        }
        using (Launch game = Mission(2, 1))
        {
            // the last kill with one second left on the clock: the win's delay outlasts the timer
            Device.Tap("acceptButton");
            Assert.True(game.WaitFor(() => game.Label("timeLabel") == "00:01", 20f));
            AimAt(Part(Zombies()[0], "head"));
            Device.Tap("fireBtn");
            Device.Wait(2f);
            Assert.True(GameController.Instance.missionAccomplished);
            Assert.Equal(3, PlayerPrefs.GetInt("misNum"));
        }
    }

    [Fact]
    public void J23_TheEditorPassSnapsEachPlacementAndRatesItsDepth()
    {
        using (Launch game = Mission(2, 1))
        {
            List<EnemyPlacement> placements = Host.Objects.Select(o => o.GetComponent<EnemyPlacement>()).Where(p => p != null).ToList();
            Assert.Equal(18, placements.Count);
            foreach (EnemyPlacement p in placements)
            {
                Vector3 at = p.transform.position;
                Assert.Equal(0f, at.y, 4);
                // Depth difficulty is a tenth of the distance from the origin minus 2, floored at
                // 0: 35 units out rates 1.5, 15 units out rates 0.
                Assert.Equal(Math.Max(0f, at.magnitude / 10f - 2f), p.depthDifficulty, 4);
                Assert.Equal(3f, p.moveRadius, 4);
            }
        }
    }

    [Fact]
    public void J24_ButtonPressLooksTheZoomSliderFlashesFadeAndTheHeadshotPulses()
    {
        using (Launch game = Mission(2, 1, () => PlayerPrefs.SetInt("itemHealth", 1)))
        {
            Device.Tap("acceptButton");
            Color rest = new Color(1f, 1f, 1f, 0.4117647f);
            foreach (string name in new[] { "fireBtn", "reloadBtn" })
            {
                tk2dUIItem item = game.Get<tk2dUIItem>(name);
                tk2dSprite sprite = game.Get<tk2dSprite>(name);
                // The recorders start at the opposite values, so a handler that never ran fails;
                // being added late, they run after handlers the game subscribed earlier and see
                // the colour those set.
                Color down = rest, up = Color.white;
                item.OnDown += () => down = sprite.color;
                item.OnUp += () => up = sprite.color;
                Device.Tap(name);
                Assert.Equal(Color.white, down);
                Assert.Equal(rest, up);
            }

            Transform handle = Device.Find("zoomBtn").transform;
            tk2dSprite handleSprite = game.Get<tk2dSprite>("zoomBtn");
            Vector3 pressed = Vector3.zero;
            game.Get<tk2dUIItem>("zoomBtn").OnDown += () => pressed = handle.localScale;
            Device.Drag("zoomBtn", 0f, 100f);
            // Pressing the zoom handle scales it to 1.1; dragging moves it 100 up and brightens
            // it, and 0.3 seconds after release scale and colour are back at rest.
            Assert.Equal(1.1f, pressed.x, 4);
            Assert.Equal(100f, handle.localPosition.y, 2);
            Assert.True(handleSprite.color.a > rest.a);
            Device.Wait(0.3f);
            Assert.Equal(1f, handle.localScale.x);
            Assert.Equal(rest, handleSprite.color);

            Device.Tap("item_healthBtn");
            GameObject flash = Device.Find("restoreFX(Clone)");
            FullScreenFX fx = flash.GetComponent<FullScreenFX>();
            // The restore flash starts at half alpha, fades by 0.3 seconds and is destroyed within
            // 1.7; Unity's == reports a destroyed object as null.
            Assert.Equal(0.5f, Field<Color>(fx, "currentColor").a, 1);
            Device.Wait(0.3f);
            Assert.InRange(Field<Color>(fx, "currentColor").a, 0.05f, 0.4f);
            Device.Wait(1.4f);
            Assert.True(flash == null);

            Transform pulse = Device.Find("headShotSprite").transform;
            AimAt(Part(Zombies()[0], "head"));
            Device.Tap("fireBtn");
            float largest = 1f;
            // Tracks the headshot sprite's largest scale until it hides; the pulse must peak near
            // 1.3 and end reset to 1.
            game.WaitFor(() => { largest = Math.Max(largest, pulse.localScale.x); return !pulse.gameObject.activeSelf; }, 2f);
            Assert.Equal(1.3f, largest, 1);
            Assert.False(pulse.gameObject.activeSelf);
            Assert.Equal(Vector3.one, pulse.localScale);
        }
    }

    /// <summary>
    /// Returns the first depth from `from` upward with placements left, else the nearest below,
    /// else -1: with left {3, 3, 0, 0, 0, 0} and from 8, the upward pass finds nothing and the
    /// downward one returns 1.
    /// </summary>
    static int Search(int[] left, int from)
    {
        for (int d = from; d < left.Length; d++)
            if (left[d] > 0)
                return d;
        for (int d = Math.Min(from, left.Length - 1); d >= 0; d--)
            if (left[d] > 0)
                return d;
        return -1;
    }

    [Fact]
    public void J15_SpawnEnemySearchesUpThenDownForAFreePlacement()
    {
        // Mission 60 with seed 6 asks for six zombies, each on a different placement, none failing
        // to find one.
        using (Launch game = Mission(60, 6))
        {
            Device.Tap("acceptButton");
            Device.Wait(7f);
            MatchCollection spawns = Regex.Matches(game.Output, @"SPAWN AT (\w+) .*Depth: (\d+), AI: (\d+), Diff: (\d+)");
            Assert.Equal(6, spawns.Count);
            Assert.Equal(6, spawns.Cast<Match>().Select(m => m.Groups[1].Value).Distinct().Count());
            Assert.DoesNotContain("Cannot find a placement", game.Output);
            // Three free placements at each of six depths; each spawn must match Search from some
            // start depth below its difficulty, with AI level difficulty minus depth, at least 1.
            int[] left = { 3, 3, 3, 3, 3, 3 };
            foreach (Match m in spawns)
            {
                int depth = int.Parse(m.Groups[2].Value), difficulty = int.Parse(m.Groups[4].Value);
                Assert.Contains(depth, Enumerable.Range(0, difficulty).Select(r => Search(left, r)));
                Assert.Equal(Math.Max(difficulty - depth, 1), int.Parse(m.Groups[3].Value));
                left[depth]--;
            }
            // A difficulty above 6 makes the modelled search start past the deepest level and fall
            // back downwards.
            Assert.Contains(spawns.Cast<Match>(), m => int.Parse(m.Groups[4].Value) > 6);
        }
    }

    [Fact]
    public void J16_ApplyDamageReactsByBodyPart()
    {
        using (Launch game = Mission(2, 1))
        {
            Device.Tap("acceptButton");
            Device.Wait(2.5f);
            ZombieStatus z = Zombies().Single();
            Func<string, ZombiePart> part = n => z.transform.Find(n).GetComponent<ZombiePart>();
            Animation animation = z.GetComponent<Animation>();
            ZombiePart body = part("body"), leftArm = part("leftArm"), rightArm = part("rightArm"), leg = part("rightLeg"), head = part("head");

            z.ApplyDamage(10, Vector3.zero, body, new RaycastHit());
            Assert.True(animation.IsPlaying("guthit_stumble_1-30"));
            Assert.Equal(90, z.hp);
            Assert.True(body.gameObject.activeSelf);
            z.ApplyDamage(10, Vector3.zero, null, new RaycastHit()); // a collider with no part is hit as the body
            Assert.Equal(80, z.hp);
            z.ApplyDamage(10, Vector3.zero, leftArm, new RaycastHit());
            Assert.True(animation.IsPlaying("leftside_hit_1-24"));
            Assert.False(leftArm.gameObject.activeSelf);
            Device.Wait(1f);
            Assert.False(Field<bool>(z, "isCrawling"));

            // An arm alone doesn't make the zombie crawl, but a leg sends it into a crawl at half
            // speed.
            z.ApplyDamage(10, Vector3.zero, leg, new RaycastHit());
            Assert.True(animation.IsPlaying("standing_to_leg_blownoff_fall_to_crawl_1-24"));
            Device.Wait(1f);
            Assert.True(Field<bool>(z, "isCrawling"));
            Assert.True(animation.IsPlaying("crawl"));
            Assert.Equal(0.5f, z.Speed, 3);
            z.ApplyDamage(10, Vector3.zero, rightArm, new RaycastHit());
            // Losing the second arm while crawling stops it within two frames; five hits of 10
            // leave 50.
            Device.Frames(2);
            Assert.Equal(0f, z.Speed);
            Assert.Equal(50, z.hp);

            z.ApplyDamage(10, Vector3.zero, head, new RaycastHit());
            Assert.True(z.hp <= 0);
            Assert.True(animation.IsPlaying("die_crawl"));
            Assert.True(Device.Find("headShotSprite").activeSelf);
            int hp = z.hp;
            z.ApplyDamage(10, Vector3.zero, body, new RaycastHit());
            Assert.Equal(hp, z.hp);
        }
    }

    [Fact]
    public void J19_OnlyTheFirstGameOverCounts()
    {
        using (Launch game = Mission(2, 1, () => PlayerPrefs.SetInt("wallet", 500)))
        {
            // Rejecting already ends the game; the two direct calls after it must change neither
            // mission, wallet nor tokens, and the header stays the first end's.
            Device.Tap("rejectButton");
            int tokens = SocialGlobalVar.tokens;
            GameController.Instance.GameOver(false, false, false, false);
            GameController.Instance.GameOver(true, false, true, false);
            Device.Wait(2f);
            Assert.False(GameController.Instance.missionAccomplished);
            Assert.Equal(new[] { 1, 0, tokens }, new[] { PlayerPrefs.GetInt("misNum"), PlayerPrefs.GetInt("wallet"), SocialGlobalVar.tokens });
            Assert.Equal("GAME OVER", game.Label("gameOverMessageHeader"));
        }
    }
}
