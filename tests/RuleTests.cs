/*
 * Each test runs inside its own Launch, disposed when the using block ends, so no test sees
 * another's statics or saved data. The gun test builds a small rig by hand, joins the gun and the
 * ammo, then fires and reloads while Device.Wait advances the clock, and reads the results back
 * through the launch's labels. The other tests put one component on a bare GameObject, or use
 * PlayerDetails.Instance, set percents or counts, and check the numbers the game derives from
 * them.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, on objects built as a scene load builds them.</summary>
public class RuleTests
{
    [Fact]
    public void J16_TheGunFiresFromTheMagazineReloadsFromThePackAndRunsDry()
    {
        using (Launch game = new Launch())
        {
            // Built inactive, so the serialized fields are in place before Awake, as at a scene load.
            GameObject rig = new GameObject("rig");
            rig.SetActive(false);
            GameObject cam = Build.Obj("cam", rig.transform, 0f, 0f);
            tk2dSprite bar = Build.Sprite("reloadBar", rig.transform, 0f, 0f, "reloadBar");
            AmmoSys ammoSys = Build.Add<AmmoSys>(cam, "ammoCount", Build.Label("ammoCount", rig.transform, 0f, 0f, ""),
                                                 "ammoCountMAX", Build.Label("ammoCountMAX", rig.transform, 0f, 0f, ""), "reloadBar", bar);
            GameObject bullet = Build.Prefab("bullet");
            Build.Add<AS_Bullet>(bullet);
            // reloadTime 0.5 is the timing the waits below rest on: a wait of 0.25 s falls inside
            // a reload, and 0.25 + 0.3 = 0.55 s passes its end.
            Gun gun = Build.Add<Gun>(Build.Obj("gun", cam.transform, 0f, 0f), "ammoSys", ammoSys, "fpsCamera", Build.Add<Camera>(cam),
                                     "fpsController", Build.Add<FPSController>(cam), "bulletPrefab", bullet, "reloadTime", 0.5f);
            rig.SetActive(true);
            Device.Frames(1);

            // Joined as GameController joins them: the gun first, then the ammo, then the handler.
            gun.Initialise(2f, 3, 45f);
            ammoSys.Initialise(gun, 0); // no rounds at all, and no handler yet
            Assert.False(ammoSys.HasAmmoLeft());
            ammoSys.Initialise(gun, 6);
            int depleted = 0;
            ammoSys.onAmmoDepleted += () => depleted++;
            // Reads as magazine+pack, then the two labels, then the total: at the start, 3 in the
            // magazine and 3 in the pack give "3+3 3/3 left 6", with the second label carrying its
            // own slash.
            System.Func<string> counts = () => gun.Clip + "+" + gun.AmmoPack + " " + game.Label("ammoCount") + game.Label("ammoCountMAX")
                                               + " left " + ammoSys.GetTotalAmmoLeft();
            Assert.Equal("3+3 3/3 left 6", counts());

            gun.Shoot();
            // The clone is found by Unity's clone name before any frame runs, because the
            // AS_Bullet stub destroys itself in its first Update.
            Assert.Equal(45, Device.Find("bullet(Clone)").GetComponent<AS_Bullet>().Damage);
            gun.Reload();
            Device.Wait(0.25f);
            gun.Shoot(); // refused while reloading
            Assert.True(ammoSys.IsReloading() && bar.scale.x > 0f);
            // The one shot left 2 in the magazine, and the refused shot took nothing.
            Assert.Equal("2+3 2/3 left 5", counts());
            Device.Wait(0.3f);
            Assert.False(ammoSys.IsReloading());
            Assert.Equal(0f, bar.scale.x);
            // Completing the reload moved one round from the pack to refill the magazine to 3, so
            // the total stays 5.
            Assert.Equal("3+2 3/2 left 5", counts());

            for (int i = 0; i < 4; i++)
                gun.Shoot(); // the fourth finds the magazine empty though the pack has rounds
            Assert.Equal("0+2 0/2 left 2", counts());
            gun.Reload();
            Device.Wait(0.55f);
            // The pack's last 2 rounds go into the empty magazine, which then holds 2 of its 3.
            Assert.Equal("2+0 2/0 left 2", counts());
            gun.Reload(); // the pack is empty
            Assert.False(ammoSys.IsReloading());

            Assert.Equal(0, depleted);
            for (int i = 0; i < 3; i++)
                gun.Shoot();
            Assert.Equal("0+0 0/0 left 0", counts());
            // Only the shot that finds both the magazine and the pack empty raises onAmmoDepleted;
            // the dry shot in the earlier loop, with 2 rounds still in the pack, did not.
            Assert.Equal(1, depleted);
            Assert.False(ammoSys.HasAmmoLeft()); // the short reload allowed two shots, not a magazine
        }
    }

    /// <summary>The shop's percents (a stat's current value) become the gun's numbers; sway and recoil fall as they rise.</summary>
    [Theory]
    [InlineData(40f, 37f, 0.068f, 4, 3f)]
    [InlineData(100f, 85f, 0.02f, 10, 0f)]
    public void J16_ArenaSettingMapsTheStatPercents(float percent, float damage, float sway, int magazine, float recoil)
    {
        using (new Launch())
        {
            ArenaSetting arena = new GameObject("ArenaSetting").AddComponent<ArenaSetting>();
            GlobalVar.GunStats_Damage_Percent = GlobalVar.GunStats_Sway_Percent = percent;
            GlobalVar.GunStats_Ammo_Percent = GlobalVar.GunStats_Recoil_Percent = percent;
            // Between the two rows, 60 more points of percent raise damage by 48 and the magazine
            // by 6, and lower sway by 0.048 and recoil by 3. The float checks round to 3 decimal
            // places.
            Assert.Equal(damage, arena.GetGunDamage(), 3);
            Assert.Equal(sway, arena.GetGunSway(), 3);
            Assert.Equal(magazine, arena.GetGunMagazineSize());
            Assert.Equal(recoil, arena.GetRecoil(), 3);
        }
    }

    [Fact]
    public void J5_CurrentValuesAndPricesFollowEachGunsOwnUpgradeCounts()
    {
        using (new Launch())
        {
            GunStatistics stats = new GameObject("GunStatistics").AddComponent<GunStatistics>();
            PlayerDetails player = PlayerDetails.Instance;
            player.SetNumUpgrades(0, 2, GUN_STATS_TYPE.DAMAGE);
            player.SetNumUpgrades(1, 1, GUN_STATS_TYPE.MAGAZINE);
            player.SetNumUpgrades(0, 5, GUN_STATS_TYPE.RECOIL);

            // Gun 0's damage with 2 upgrades reads 76, against gun 1's unupgraded 60. Gun 1's one
            // magazine upgrade gives 52, against gun 0's 40. So each gun keeps its own counts.
            Assert.Equal(76, stats.GetCurrentValue(0, GUN_STATS_TYPE.DAMAGE));
            Assert.Equal(60, stats.GetCurrentValue(1, GUN_STATS_TYPE.DAMAGE));
            Assert.Equal(52, stats.GetCurrentValue(1, GUN_STATS_TYPE.MAGAZINE));
            Assert.Equal(40, stats.GetCurrentValue(0, GUN_STATS_TYPE.MAGAZINE));
            // Five recoil upgrades reach the limit that is checked below and give 100. Gun 2
            // answers -1 here, as it does for its unlock price.
            Assert.Equal(100, stats.GetCurrentValue(0, GUN_STATS_TYPE.RECOIL));
            Assert.Equal(-1, stats.GetCurrentValue(2, GUN_STATS_TYPE.RECOIL));

            // The next upgrade's price, as the shop asks it; a maxed stat has none left.
            Assert.Equal(1500, stats.GetUpgradeCost(0, stats.GetNumUpgrades(0, GUN_STATS_TYPE.DAMAGE), GUN_STATS_TYPE.DAMAGE));
            Assert.Equal(stats.GetNumUpgradesPossible(0, GUN_STATS_TYPE.RECOIL), stats.GetNumUpgrades(0, GUN_STATS_TYPE.RECOIL));
            Assert.Equal(new[] { 0, 5000, -1 }, new[] { stats.GetGunUnlockPrice(0), stats.GetGunUnlockPrice(1), stats.GetGunUnlockPrice(2) });
            Assert.Equal(800, stats.GetItemPrice(ItemType.MEDKIT));
        }
    }

    [Fact]
    public void J17_ItemsAreSpentOneAtATimeFromTheirOwnCounts()
    {
        using (new Launch())
        {
            PlayerDetails player = PlayerDetails.Instance;
            // A fresh launch starts with no health items, so the first use is refused.
            Assert.False(player.UseItem_Health());
            player.AddItem_Health(2);
            player.AddItem_Berserk(1);
            Assert.True(player.UseItem_Health());
            Assert.True(player.UseItem_Berserk());
            // Berserk had one item, so its second use fails, while health still holds 1 of its 2.
            Assert.False(player.UseItem_Berserk());
            Assert.Equal(1, player.GetItem_Health());
            Assert.Equal(0, player.GetItem_Berserk());
        }
    }
}
