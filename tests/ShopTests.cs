/*
 * Runs the shop as the program builds it, with a token balance and saved preferences chosen by
 * each test, and checks what taps do to labels, bars, colours and saved keys. Shop passes Launch a
 * setup action that writes the balance file into Host.DataPath and then runs the test's own saved
 * action. It then waits until the shop shows. Taps presses named objects in order and waits once
 * afterwards. Checks read sprite scales, text from Device.Show, labels and PlayerPrefs keys. Each
 * test disposes its Launch through using.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The shop, as the program builds it, driven by taps on saved data of the test's own.</summary>
public class ShopTests
{
    /// <summary>Launches with that token balance and saved data, and waits until the shop shows.</summary>
    static Launch Shop(int tokens, Action saved = null)
    {
        // The balance file holds one line; for example, 1650 tokens writes "tokens_currency=1650".
        Launch game = new Launch(() =>
        {
            File.WriteAllText(Path.Combine(Host.DataPath, "soomla_balances.txt"), "tokens_currency=" + tokens + "\n");
            if (saved != null)
                saved();
        });
        // StartTests finds the intro still up at 2.4 s and the shop up by 3.0 s, so 3.5 s lands
        // inside the shop.
        Device.Wait(3.5f);
        return game;
    }

    static void Taps(params string[] names)
    {
        // The button name is the assert message, so a tap that finds nothing names its button.
        foreach (string name in names)
            Assert.True(Device.Tap(name), name);
        // Only one settle wait follows the whole batch, not each tap.
        Device.Wait(0.5f);
    }

    static float Bar(GUN_STATS_TYPE type)
    {
        // A full bar has an x scale of 2, so a percent maps to scale as percent / 50; for example,
        // 76 gives 1.52.
        return Device.Find("statsBar" + type + ".bar").GetComponent<tk2dSprite>().scale.x;
    }

    static bool Shown(string name)
    {
        return Device.Find(name).activeInHierarchy;
    }

    static void AssertCashTab(int tokens)
    {
        // A refused price switches to the cash tab, which this checks together with the unchanged
        // balance.
        Assert.Contains("cashRESTORE.text: RESTORE PURCHASES", Device.Show());
        Assert.Contains("earnText: (Earn $500)", Device.Show());
        Assert.Contains("MoneyLabel: $" + tokens, Device.Show());
    }

    [Fact]
    public void J4_TheGunButtonsSelectAndTheStatsAndPricesFollow()
    {
        // Gun 1 starts with two damage upgrades saved, and gun 0 has none.
        using (Launch game = Shop(0, () => PlayerPrefs.SetInt("gunDAMAGE1", 2)))
        {
            // gun 1 (locked, damage upgraded twice: 76 of 100 on a bar 2 wide), then gun 0 again
            foreach (var gun in new[] { (1, 1.52f, "UPGRADE 3", "$1500", "unlockGunButton.price: $5000", "startBtn"),
                                        (0, 1.2f, "UPGRADE 1", "$500", "startBtn: START", "unlockGunButton") })
            {
                // Each tuple holds the gun, its damage bar, the upgrade text and price, expected
                // shop text, and an object that must stay hidden.
                Taps("gunButton" + gun.Item1);
                Assert.Equal(gun.Item2, Bar(GUN_STATS_TYPE.DAMAGE), 3);
                Assert.Equal(0.8f, Bar(GUN_STATS_TYPE.MAGAZINE), 3);
                Assert.Equal(gun.Item3, game.Label("upgradeDAMAGE.text"));
                Assert.Equal(gun.Item4, game.Label("upgradeDAMAGE.price"));
                Assert.Contains(gun.Item5, Device.Show());
                Assert.False(Shown(gun.Item6));
                // Gun 1's name label is black only while gun 1 is selected.
                Assert.Equal(gun.Item1 == 1 ? Color.black : Color.white, game.Get<tk2dTextMesh>("gunButton1.gunName").color);
            }
        }
    }

    [Fact]
    public void J5_EachUpgradeSpendsItsPriceAndTheLastHidesItsButton()
    {
        // 11500 is three $500 upgrades, leaving 10000. That is exactly the price of the fifth
        // recoil upgrade after the four saved ones.
        using (Launch game = Shop(11500, () => PlayerPrefs.SetInt("gunRECOIL0", 4)))
        {
            Taps("upgradeDAMAGE", "upgradeMAGAZINE", "upgradeSWAY");
            Assert.Contains("MoneyLabel: $10000", Device.Show());
            foreach (string stat in new[] { "DAMAGE", "MAGAZINE", "SWAY" })
            {
                // Gun 0 now holds one upgrade per stat, and the next one costs $900.
                Assert.Equal(1, PlayerPrefs.GetInt("gun" + stat + "0"));
                Assert.Equal("UPGRADE 2", game.Label("upgrade" + stat + ".text"));
                Assert.Equal("$900", game.Label("upgrade" + stat + ".price"));
            }
            // Damage goes from 1.2 to 1.36 (60% to 68%), and magazine from 0.8 to 1.04 (40% to
            // 52%).
            Assert.Equal(1.36f, Bar(GUN_STATS_TYPE.DAMAGE), 3);
            Assert.Equal(1.04f, Bar(GUN_STATS_TYPE.MAGAZINE), 3);

            Taps("upgradeRECOIL"); // its last upgrade, for all the tokens left
            Assert.Equal(5, PlayerPrefs.GetInt("gunRECOIL0"));
            // Level 5 fills the recoil bar to its full scale of 2.
            Assert.Equal(2f, Bar(GUN_STATS_TYPE.RECOIL), 3);
            Assert.False(Shown("upgradeRECOIL"));
            Assert.Contains("MoneyLabel: $0", Device.Show());
        }
    }

    [Fact]
    public void J6_UnlockingGun1SpendsItsPriceAndShowsStart()
    {
        using (Launch game = Shop(5000))
        {
            // Gun 1 is selected first so that the unlock applies to it, and $5000 is exactly its
            // price.
            Taps("gunButton1", "unlockGunButton");
            Assert.Equal(1, PlayerPrefs.GetInt("unlockGun1"));
            Assert.Contains("startBtn: START", Device.Show());
            Assert.False(Shown("unlockGunButton"));
            Assert.Contains("MoneyLabel: $0", Device.Show());
        }
    }

    [Fact]
    public void J7_BuyingItemsRaisesTheirCountsAndSpendsTokens()
    {
        // Two $800 items leave 50 of 1650.
        using (Launch game = Shop(1650))
        {
            // Opens the item tab before its labels are read.
            Taps("itemBtn");
            Assert.Contains("itemCountMEDKIT: x0", Device.Show());
            Assert.Contains("itemBERSERK.price: $800", Device.Show());
            Taps("itemMEDKIT", "itemBERSERK");
            Assert.Contains("itemCountMEDKIT: x1", Device.Show());
            Assert.Contains("itemCountBERSERK: x1", Device.Show());
            // The medkit count is saved under itemHealth and the berserk count under itemDmgUp.
            Assert.Equal(1, PlayerPrefs.GetInt("itemHealth"));
            Assert.Equal(1, PlayerPrefs.GetInt("itemDmgUp"));
            Assert.Contains("MoneyLabel: $50", Device.Show());
            // The token label pads to three digits, so 50 shows as "050".
            Assert.Contains("TokenLeftLabel: 050", Device.Show());
        }
    }

    /// <summary>One token short of each kind of price: nothing is spent or granted, and the cash tab shows.</summary>
    [Theory]
    [InlineData("gunBtn", "upgradeDAMAGE", 499, "gunDAMAGE0")]
    [InlineData("itemBtn", "itemMEDKIT", 799, "itemHealth")]
    [InlineData("gunButton1", "unlockGunButton", 4999, "unlockGun1")]
    public void J5_J6_J7_APriceIsRefusedForWantOfTokens(string first, string button, int tokens, string key)
    {
        // Each case has one token less than the price: 500, 800 and 5000.
        using (Launch game = Shop(tokens))
        {
            // This tap opens the tab or selects the gun that owns the price button.
            Taps(first);
            Taps(button);
            Assert.Equal(0, PlayerPrefs.GetInt(key));
            AssertCashTab(tokens);
            // A refused button is tinted dark red (100/255 red) and is left at scale 1.
            Assert.Equal(new Color(100f / 255f, 0f, 0f), game.Get<tk2dSprite>(button).color);
            Assert.Equal(Vector3.one, Device.Find(button).transform.localScale);
        }
    }

    [Fact]
    public void J5_AStatAtItsLastUpgradeHasNoButtonForThatGunOnly()
    {
        // Level 5 is gun 0's last damage upgrade, so the button is hidden from the start.
        using (Launch game = Shop(0, () => PlayerPrefs.SetInt("gunDAMAGE0", 5)))
        {
            Assert.False(Shown("upgradeDAMAGE"));
            Assert.Equal(2f, Bar(GUN_STATS_TYPE.DAMAGE), 3);
            Taps("gunButton1");
            // Gun 1 has no saved damage upgrades, so its button shows the first.
            Assert.Contains("upgradeDAMAGE.text: UPGRADE 1", Device.Show());
            Taps("gunButton0");
            Assert.False(Shown("upgradeDAMAGE"));
        }
    }

    [Fact]
    public void J4_Gun0IsNeverLocked()
    {
        // Gun 0 counts as unlocked even with an explicit 0 saved for it.
        using (Launch game = Shop(0, () => PlayerPrefs.SetInt("unlockGun0", 0)))
        {
            Assert.True(PlayerDetails.Instance.IsGunUnlocked(0));
            Assert.Contains("startBtn: START", Device.Show());
            Assert.False(Shown("unlockGunButton"));
        }
    }

    [Fact]
    public void J8_TabsMoveBothNavBoxesAndRecolourTheirLabels()
    {
        // Tab labels that are not selected are white at alpha 100/255.
        Color dim = new Color(1f, 1f, 1f, 100f / 255f);
        string[] tabs = { "gunBtn", "itemBtn", "cashBtn" };
        using (Launch game = Shop(0))
        {
            // The order 1, 2, 0 ends back on the gun tab, where Start must show.
            foreach (int tab in new[] { 1, 2, 0 })
            {
                Taps(tabs[tab]);
                // The screen box moves 1136 per tab, so tab 2 is at -2272. The nav box moves 150
                // per tab from -450, so tab 1 is at -300.
                Assert.Equal(-1136f * tab, Device.Find("screenNavBox").transform.position.x, 3);
                Assert.Equal(-450f + 150f * tab, Device.Find("navBox").transform.position.x, 3);
                for (int i = 0; i < 3; i++)
                    Assert.Equal(i == tab ? Color.black : dim, game.Get<tk2dTextMesh>(tabs[i]).color);
            }
            Assert.Contains("startBtn: START", Device.Show());
        }
    }

    [Fact]
    public void J12_AchievementsAndLeaderboardsAreNotAvailableYet()
    {
        using (Launch game = Shop(0))
        {
            Taps("achievementBtn", "leaderboardBtn");
            // Both refusals appear in the captured output as message lines.
            Assert.Contains("[message] Sorry!: Achievements are not available yet!", game.Output);
            Assert.Contains("[message] Sorry!: Leaderboards are not available yet!", game.Output);
        }
    }

    [Fact]
    public void J13_StartSavesTheGunAndItsStatsAndAMissionAbove1SkipsTheShop()
    {
        // Gun 1 is unlocked, with two damage upgrades and one magazine upgrade.
        Action saved = () =>
        {
            PlayerPrefs.SetInt("unlockGun1", 1);
            PlayerPrefs.SetInt("gunDAMAGE1", 2);
            PlayerPrefs.SetInt("gunMAGAZINE1", 1);
        };
        using (Launch game = Shop(0, saved))
        {
            Taps("gunButton1", "startBtn");
            // Start should load the game scene within one second.
            Assert.True(game.WaitFor(() => Application.loadedLevelName == "game", 1f));
            Assert.Equal(1, PlayerPrefs.GetInt("gunEquippedID"));
            // The order is gun ID, damage, ammo, sway, recoil, zoom minimum and zoom maximum.
            // Damage 76 and ammo 52 reflect the saved upgrades.
            Assert.Equal(new[] { 1f, 76f, 52f, 80f, 60f, 30f, 5f }, new[] { GlobalVar.GunID, GlobalVar.GunStats_Damage_Percent,
                GlobalVar.GunStats_Ammo_Percent, GlobalVar.GunStats_Sway_Percent, GlobalVar.GunStats_Recoil_Percent,
                GlobalVar.GunStats_ZoomMin, GlobalVar.GunStats_ZoomMax });

            // Saved before relaunching, so the new launch starts at mission 3.
            PlayerPrefs.SetInt("misNum", 3);
            using (Launch again = game.Again())
            {
                // The wait matches Shop's 3.5 s, yet the game scene loads with no tap.
                Assert.True(again.WaitFor(() => Application.loadedLevelName == "game", 3.5f)); // with no tap
                Assert.Equal(76f, GlobalVar.GunStats_Damage_Percent);
            }
        }
    }

    [Fact]
    public void J24_HintsTypeOutTheScanLineDriftsAndButtonsShowTheirPress()
    {
        using (Launch game = Shop(0))
        {
            // Snapshots of the hint and the scan line, taken to compare after 0.2 s.
            string hint = game.Label("hintText");
            float scan = Device.Find("ScanLine").transform.position.y;
            Device.Wait(0.2f);
            Assert.StartsWith(hint, game.Label("hintText"));
            // In 0.2 s the hint gains 4 to 6 characters on top of its earlier text.
            Assert.InRange(game.Label("hintText").Length - hint.Length, 4, 6);
            Assert.True(Device.Find("ScanLine").transform.position.y > scan);

            Transform tab = Device.Find("itemBtn").transform;
            // Device.Tap is called directly, with no settle wait, so the press scale can still be
            // read.
            Device.Tap("itemBtn");
            Assert.Equal(1.1f, tab.localScale.x, 3);
            GameObject effect = Device.Find("startBtn.effect");
            Device.Tap("startBtn");
            // The effect grows back from its hold scale, and its sprite has switched to startUp.
            Assert.InRange(effect.transform.localScale.x, 0.9f, 0.99f); // bouncing up from its hold scale
            Assert.Equal("startUp", effect.GetComponent<tk2dSprite>().CurrentSprite.name);
            // After 0.25 s both the effect and the tab are back at scale 1.
            Device.Wait(0.25f);
            Assert.Equal(1f, effect.transform.localScale.x);
            Assert.Equal(1f, tab.localScale.x);
        }
    }
}
