/*
 * Checks sign-in, the token store, purchases, ads, sharing and the result screen, each test on its
 * own Launch. Until advances frames while sleeping a millisecond each, because the sign-in answers
 * on a task thread, and gives up after five seconds of wall-clock time. Results are read from the
 * console Output, Device.Show's label listing, PlayerPrefs, files in the launch's data folder and
 * SocialGlobalVar's statics, which tests also set to steer the ad and store rules. Device.Answer
 * replies to the dialog a tap opened.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Soomla.Store;
using Soomla.Store.Example;
using UnityEngine;
using Xunit;

public class ServiceTests
{
    /// <summary>Runs frames until the condition holds; the sign-in answers on a task thread, so real time passes too.</summary>
    static bool Until(Func<bool> condition)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // One frame always runs, even when the condition already holds.
        Device.Frames(1);
        while (!condition() && clock.ElapsedMilliseconds < 5000)
        {
            Device.Frames(1);
            Thread.Sleep(1);
        }
        // After the timeout the condition is checked once more and its answer returned, so callers
        // can assert on it.
        return condition();
    }

    /// <summary>Launches on a mission number (above 1 the shop skips into the game's brief), seeded, signed in.</summary>
    static Launch Mission(int misNum, Action saved = null)
    {
        Launch game = new Launch(() => { PlayerPrefs.SetInt("misNum", misNum); if (saved != null) saved(); });
        // Unlike the game tests' Brief, the seed is set right after launching, before any scene
        // change.
        UnityEngine.Random.seed = 1;
        Until(() => SocialGlobalVar.isLoggedIn);
        // The sign-in wait isn't asserted; the 3.5 seconds let the shop pass into the game's
        // brief.
        Device.Wait(3.5f);
        return game;
    }

    static int Count(string text, string pattern)
    {
        return Regex.Matches(text, pattern).Count;
    }

    static bool Showing(string name)
    {
        GameObject go = Device.Find(name);
        return go != null && go.activeInHierarchy;
    }

    [Fact]
    public void J2_AGuestRegistersSignsInAgainAndGoesOfflineAfterOneRetry()
    {
        using (Launch game = new Launch())
        {
            // A fresh device registers a generated guest: 32 capital letters, logged and written
            // to parse_users.txt in its data folder.
            Assert.True(Until(() => PlayerPrefs.GetInt("Registered", 0) == 1));
            string name = PlayerPrefs.GetString("Username");
            Assert.Matches("^[A-Z]{32}$", name);
            Assert.Contains("REGISTER WITH " + name, game.Output);
            Assert.Contains(name, File.ReadAllText(Path.Combine(game.DataPath, "parse_users.txt")));
            Assert.False(SocialGlobalVar.isOffline);

            using (Launch again = game.Again())
            {
                // Relaunching on the same folder signs in with the saved name and generates
                // nothing.
                Assert.True(Until(() => SocialGlobalVar.isLoggedIn));
                Assert.Contains("SIGNING IN WITH " + name, again.Output);
                Assert.DoesNotContain("GENERATING", again.Output);
                Assert.False(SocialGlobalVar.isOffline);
            }
        }
        using (Launch game = new Launch(() =>
        {
            PlayerPrefs.SetInt("Registered", 1);
            PlayerPrefs.SetString("Username", "UNKNOWN");
            PlayerPrefs.SetString("Password", "WRONG");
        }))
        {
            // Saved credentials the service rejects are tried twice, one retry, before an offline
            // login that still counts as logged in.
            Assert.True(Until(() => SocialGlobalVar.isOffline));
            Assert.Equal(2, Count(game.Output, "SIGNING IN WITH UNKNOWN"));
            Assert.Contains("OFFLINE LOG IN", game.Output);
            Assert.True(SocialGlobalVar.isLoggedIn);
        }
    }

    [Fact]
    public void J3_TheStoreStartsAndKeepsTheTokenBalanceAcrossLaunches()
    {
        // The saved callback runs after Host.DataPath points at the new folder, so the balance
        // file lands in it.
        using (Launch game = new Launch(() => File.WriteAllText(Path.Combine(Host.DataPath, "soomla_balances.txt"), "tokens_currency=1234\n")))
        {
            Device.Wait(3f);
            Assert.Contains("STORE IS INITIALISED", game.Output);
            Assert.Contains("MoneyLabel: $1234", Device.Show());
            Assert.Contains("TokenLeftLabel: 1234", Device.Show());
            // The damage upgrade costs 500 here, taking 1234 to 734, and the next launch keeps
            // 734.
            Device.Tap("upgradeDAMAGE");
            Device.Wait(0.5f);
            Assert.Contains("MoneyLabel: $734", Device.Show());

            using (Launch again = game.Again())
            {
                Device.Wait(3f);
                Assert.Contains("MoneyLabel: $734", Device.Show());
                Assert.Contains("TokenLeftLabel: 734", Device.Show());
            }
        }
    }

    [Fact]
    public void J9_PurchasesAreCancelledUnpaidAndCanBeTriedAgain()
    {
        using (Launch game = Mission(3))
        {
            // Rejecting leads to the result screen, whose purchase button opens a confirm dialog;
            // declining starts no purchase.
            Device.Tap("rejectButton");
            Device.Wait(3f);
            Device.Tap("iapButton");
            Assert.Contains("[dialog] Purchase: Buy 5000 coins for only $0.99?", game.Output);
            Device.Answer(false);
            Assert.DoesNotContain("START BUY", game.Output);
            Device.Tap("iapButton");
            Device.Answer(true);
            Device.Tap("iapButton");
            Device.Answer(true);
            // Accepting twice reaches the market, which cancels unless Market.PaysForTests is set.
            Assert.Equal(2, Count(game.Output, "You have cancelled your purchase!"));

            Device.Tap("upgradeButton");
            Device.Wait(2f);
            Device.Tap("cashBtn");
            Device.Wait(1f);
            // Four pack taps add four cancellations, six in all.
            foreach (string pack in new[] { "cashPACK1", "cashPACK2", "cashPACK3", "cashPACK2" })
            {
                Device.Tap(pack);
                Device.Wait(0.2f);
            }
            Assert.Equal(6, Count(game.Output, "You have cancelled your purchase!"));
            SocialGlobalVar.isIAPStoreInstantiated = false; // a second pack while the first waits for the store
            Device.Tap("cashPACK1");
            Device.Tap("cashPACK3");
            SocialGlobalVar.isIAPStoreInstantiated = true;
            Device.Wait(0.2f);
            Device.Tap("cashPACK1");
            // The three taps since the store was marked not ready add two cancellations, not
            // three.
            Assert.Equal(8, Count(game.Output, "You have cancelled your purchase!"));
            Assert.DoesNotContain("You have purchased", game.Output);
            // Nothing was paid: the balance stays 0, both paid packs still show and ads stay on.
            Assert.Contains("MoneyLabel: $0", Device.Show());
            Assert.True(Showing("cashPACK2") && Showing("cashPACK3"));
            Assert.False(SocialPlayerDetails.Instance.IsAdsRemoved());

            Device.Tap("cashRESTORE");
            // One restore tap is expected to log success twice.
            Assert.Equal(2, Count(game.Output, "Restored Successfully"));
        }
    }

    [Fact]
    public void J9_PaidBundlesUnlockOncePayTheirTokensAndRemoveAds()
    {
        using (Launch game = new Launch())
        {
            Device.Wait(3f);
            // From here the market completes purchases, so each pack pays out.
            Market.PaysForTests = true;
            Device.Tap("cashBtn");
            Device.Wait(1f);
            Device.Tap("cashPACK2");
            Device.Wait(0.2f);
            // PACK2 pays 15000, PACK3 another 25000 and PACK1 5000; PACK2 and PACK3 hide their
            // buttons once bought.
            Assert.Contains("MoneyLabel: $15000", Device.Show());
            Assert.False(Showing("cashPACK2"));
            Assert.Contains("cashPACK2.purchased: PURCHASED", Device.Show());
            Device.Tap("cashPACK3");
            Device.Wait(0.2f);
            Assert.Contains("MoneyLabel: $40000", Device.Show());
            Assert.False(Showing("cashPACK3"));
            Device.Tap("cashPACK1");
            Device.Wait(0.2f);
            Assert.Contains("MoneyLabel: $45000", Device.Show());

            // bought again (or reported again by the store): no second payout
            GameStore.Instance.StartBuy(StoreItem.TOKEN_MED);
            GameStore.Instance.StartBuy(StoreItem.TOKEN_HIGH);
            Device.Tap("cashRESTORE");
            Device.Wait(0.2f);
            Assert.Contains("MoneyLabel: $45000", Device.Show());

            // A bought pack removes ads, so two pause-and-resume cycles, which otherwise can bring
            // a launch ad, print no ad at all.
            Assert.True(SocialPlayerDetails.Instance.IsAdsRemoved());
            for (int i = 0; i < 2; i++)
            {
                Device.Pause();
                Device.Resume();
                Device.Wait(1.5f);
            }
            Assert.DoesNotContain("[ad]", game.Output);
        }
    }

    [Fact]
    public void J10_TheRewardedVideoPaysItsRewardOnceItHasClosed()
    {
        using (Launch game = new Launch())
        {
            Device.Wait(3f);
            Device.Tap("cashBtn");
            Device.Wait(1f);
            Assert.Contains("earnText: (Earn $500)", Device.Show());
            // The video shows within half a second without paying; the $500 arrives only after it
            // closes, on the label and in the token balance.
            Device.Tap("watchAdBtn");
            Device.Wait(0.5f);
            Assert.Contains(" shown", game.Output);
            Assert.Contains("MoneyLabel: $0", Device.Show());
            Device.Wait(1.5f);
            Assert.Contains(" closed", game.Output);
            Assert.Contains("MoneyLabel: $500", Device.Show());
            Assert.Equal(500, SocialGlobalVar.tokens);
        }
    }

    [Fact]
    public void J11_MoreGamesShowTheirAdFromTheResultScreenAndTheShop()
    {
        using (Launch game = Mission(3))
        {
            Device.Tap("rejectButton");
            Device.Wait(3f);
            // The same more-apps sequence, preloader shown then hidden around the ad, must run
            // once from the result screen and once from the shop.
            Device.Tap("moreGameButton");
            Device.Wait(2f);
            Device.Tap("upgradeButton");
            Device.Wait(2f);
            Device.Tap("moreGamesBtn");
            Device.Wait(2f);
            Assert.Equal(2, Count(game.Output, @"\[preloader\] Please Wait: Loading\.\.\.\n\[ad\] Chartboost more apps shown\n\[preloader hidden\]\n\[ad\] Chartboost more apps closed"));
        }
    }

    [Theory]
    [InlineData("win", "MISSION 1 ACCOMPLISHED", "CONGRATULATIONS", "+$0", "game")]
    [InlineData("abandon", "GAME OVER", "GOOD WORK", "", "shop")]
    [InlineData("time", "MISSION FAILED", "TIME IS OUT", "-$0", "shop")]
    [InlineData("ammo", "MISSION FAILED", "YOU RAN OUT OF AMMO", "-$0", "shop")]
    [InlineData("attack", "MISSION FAILED", "YOU GOT ATTACKED", "-$0", "shop")]
    public void J20_TheResultScreenShowsHowTheMissionEndedAndNextLeadsOn(string end, string header, string message, string reward, string next)
    {
        // Mission 1 starts in the shop, so the win case taps start first; the attack case uses
        // mission 12, the rest mission 2.
        using (Launch game = Mission(end == "win" ? 1 : end == "attack" ? 12 : 2, () =>
        {
            PlayerPrefs.SetInt("TimesPlayed", 2);
            PlayerPrefs.SetInt("wallet", 1000);
        }))
        {
            if (end == "win")
            {
                Device.Tap("startBtn");
                Device.Wait(2f);
            }
            Device.Tap(end == "abandon" ? "rejectButton" : "acceptButton");
            if (end == "win")
            {
                Device.Wait(2f);
                Device.Tap("fireBtn");
                // The first shot's recoil tilted the view up; 12 pixels a degree drags it back
                // down for the second shot.
                float x = Device.Find("FPSCamera").transform.localEulerAngles.x; // the recoil's kick, aimed back down
                Device.Drag("screen", 0f, (x > 180f ? x - 360f : x) * 12f);
                Device.Tap("fireBtn");
            }
            if (end == "ammo")
            {
                // 600 pixels is 50 degrees up, so all four rounds miss.
                Device.Drag("screen", 0f, 600f);
                for (int i = 0; i < 4; i++)
                    Device.Tap("fireBtn");
            }
            // Up to 40 seconds covers the time case, where the timer has to run out.
            Assert.True(game.WaitFor(() => Showing("gameOverMessage"), 40f));
            // The curtain starts 1200 units up and has lowered to 0 three seconds later.
            Assert.Equal(1200f, Device.Find("gameOverCurtain").transform.position.y, 0);
            Device.Wait(3f);
            Assert.Equal(0f, Device.Find("gameOverCurtain").transform.position.y);
            Assert.Contains("gameOverMessageHeader: " + header, Device.Show());
            Assert.Contains("gameOverMessage: " + message, Device.Show());
            Assert.Contains("missionRewardAmt: " + reward, Device.Show());
            // The earnings line shows the wallet after a win, the untouched 1000 after abandoning,
            // and the token balance after a failure.
            int final = end == "win" ? PlayerPrefs.GetInt("wallet") : end == "abandon" ? 1000 : SocialGlobalVar.tokens;
            Assert.Contains("earningsAmt: $" + final, Device.Show());
            Assert.Contains("[rate us] Like the game?", game.Output);

            Device.Tap("upgradeButton");
            Device.Wait(2f);
            // Next leads back into the game after a win, otherwise to the shop.
            Assert.Equal(next, Application.loadedLevelName);
        }
    }

    [Fact]
    public void J21_AScreenshotIsSharedWhenSignedInAndTheButtonHidesOffline()
    {
        using (Launch game = Mission(3))
        {
            Device.Tap("rejectButton");
            Device.Wait(3f);
            Device.Tap("facebookButton");
            // Signed in, the share completes and posts a screenshot file starting with the PNG
            // signature, and a Photo record is saved in parse_objects.txt.
            Assert.True(Until(() => game.Output.Contains("[message] Facebook Share: Completed!")));
            Assert.Contains("[facebook post]", game.Output);
            string url = Regex.Match(game.Output, @"URL: file://(\S+)").Groups[1].Value;
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(url)[..4]);
            Assert.Contains("Photo", File.ReadAllText(Path.Combine(game.DataPath, "parse_objects.txt")));
        }
        using (Launch game = Mission(3, () =>
        {
            PlayerPrefs.SetInt("Registered", 1);
            PlayerPrefs.SetString("Username", "UNKNOWN");
        }))
        {
            // A saved name the service doesn't know leaves the device offline, and the result
            // screen then hides the share button.
            Assert.True(Until(() => SocialGlobalVar.isOffline));
            Device.Tap("rejectButton");
            Device.Wait(3f);
            Assert.True(Showing("gameOverMessage"));
            Assert.False(Showing("facebookButton"));
        }
    }

    [Fact]
    public void J22_InterstitialsAreSpacedAndLaunchAdsComeOnlyOutsidePlayAndBuying()
    {
        using (Launch game = Mission(3))
        {
            // With no spacing, the first result-to-shop trip shows one interstitial.
            SocialGlobalVar.SecBetweenAds = 0;
            Device.Tap("rejectButton");
            Device.Wait(3f);
            Device.Tap("upgradeButton");
            Device.Wait(2f);
            Assert.Equal(1, Count(game.Output, @"\[ad\] .* shown"));

            // With 20 seconds' spacing the next trip, a few seconds later, shows none.
            SocialGlobalVar.SecBetweenAds = 20;
            Device.Tap("startBtn");
            Device.Wait(2f);
            Device.Tap("rejectButton");
            Device.Wait(3f);
            Device.Tap("upgradeButton");
            Device.Wait(2f);
            Assert.Equal("shop", Application.loadedLevelName);
            Assert.Equal(1, Count(game.Output, @"\[ad\] .* shown"));

            // A pause and resume outside play shows a launch ad.
            Device.Pause();
            Device.Resume();
            Device.Wait(2f);
            Assert.Equal(2, Count(game.Output, @"\[ad\] .* shown"));

            Device.Tap("cashBtn");
            Device.Wait(1f);
            // Pausing while a pack purchase is under way, and again after accepting a brief, shows
            // nothing; both refusals are logged.
            Device.Tap("cashPACK1");
            Device.Pause();
            Device.Resume();
            Device.Wait(2f);
            Device.Tap("gunBtn");
            Device.Wait(1f);
            Device.Tap("startBtn");
            Device.Wait(2f);
            Device.Tap("acceptButton");
            Device.Pause();
            Device.Resume();
            Device.Wait(2f);
            Assert.Equal(2, Count(game.Output, @"\[ad\] .* shown"));
            Assert.Contains("Cannot show - Launching Launch Ad", Ads.Instance.logs);
            Assert.Contains("Cannot show - Cannot launch Ad mid-game", Ads.Instance.logs);
        }
    }

    [Fact]
    public void J22_CanShowInterstitialRules()
    {
        using (Launch game = new Launch())
        {
            Device.Wait(3f);
            MethodInfo rule = typeof(Ads).GetMethod("canShowInterstitial", BindingFlags.Instance | BindingFlags.NonPublic);
            Func<AdType, bool> can = type => (bool)rule.Invoke(Ads.Instance, new object[] { type });

            Assert.True(can(AdType.LAUNCH));
            Assert.False(can(AdType.GAMEOVER)); // within SecBetweenAds of the start
            Assert.True(can(AdType.MENU));
            SocialGlobalVar.SecBetweenAds = 0;
            Assert.True(can(AdType.GAMEOVER));

            SocialGlobalVar.blockNextAd = true;
            Assert.False(can(AdType.LAUNCH));
            Assert.True(can(AdType.LAUNCH)); // the block holds for one check

            // Buying, or the open store menu, blocks a launch ad.
            SocialGlobalVar.isBuying = true;
            Assert.False(can(AdType.LAUNCH));
            SocialGlobalVar.isBuying = false;
            SocialGlobalVar.storeMenuOpen = true;
            Assert.False(can(AdType.LAUNCH));
            SocialGlobalVar.storeMenuOpen = false;

            // PRO status or the saved PACK3 purchase blocks launch and game-over ads but not menu
            // ones.
            SocialGlobalVar.isPRO = true;
            Assert.False(can(AdType.LAUNCH) || can(AdType.GAMEOVER));
            Assert.True(can(AdType.MENU));
            SocialGlobalVar.isPRO = false;
            PlayerPrefs.SetInt("PACK3", 1);
            Assert.False(can(AdType.LAUNCH) || can(AdType.GAMEOVER));
            Assert.True(can(AdType.MENU));
            PlayerPrefs.SetInt("PACK3", 0);

            // Showing more games blocks launch ads for a while, not game-over ones; two seconds
            // later launch ads are allowed again.
            Ads.Instance.ShowMoreGames();
            Assert.False(can(AdType.LAUNCH));
            Assert.True(can(AdType.GAMEOVER));
            Device.Wait(2f);
            Assert.True(can(AdType.LAUNCH));

            // While an interstitial is already showing nothing else may show, menu ads included.
            Ads.Instance.isShowingInterstitial = true;
            Assert.False(can(AdType.MENU));
        }
    }

    [Theory]
    [InlineData(false, 100, 0, 0, 0, "Chartboost interstitial")]
    [InlineData(false, 0, 100, 0, 0, "Playhaven content (game_launch)")]
    [InlineData(false, 0, 0, 100, 0, "Heyzap interstitial")]
    [InlineData(false, 0, 0, 0, 100, "Unity Ads ad")]
    [InlineData(false, 50, 0, 50, 0, "Heyzap interstitial")]
    [InlineData(true, 50, 0, 50, 0, "Heyzap incentivized ad")]
    [InlineData(true, 0, 0, 0, 100, "Unity Ads ad (rewardedVideoZone)")]
    public void J22_TheOddsPickTheNetworkAndAFailedShowIsRetriedOnAnother(bool rewarded, int cb, int ph, int hz, int ua, string shown)
    {
        using (Launch game = new Launch())
        {
            Device.Wait(3f);
            // Chartboost reports no fill only in the 50/50 rows; as those rows expect its failure,
            // with seed 1 Chartboost is picked first and the retry goes to Heyzap.
            ChartboostSDK.Chartboost.NoFill = cb == 50;
            // The seed is set just before the ad is requested, so the network draw repeats.
            UnityEngine.Random.seed = 1;
            if (rewarded)
            {
                SocialGlobalVar.CB_Rewarded_Prob = cb;
                SocialGlobalVar.HZ_Rewarded_Prob = hz;
                SocialGlobalVar.UA_Rewarded_Prob = ua;
                Device.Tap("cashBtn");
                Device.Wait(1f);
                // A rewarded video is requested through the watch-ad button, an interstitial
                // through a pause and resume.
                Device.Tap("watchAdBtn");
            }
            else
            {
                SocialGlobalVar.CB_Prob = cb;
                SocialGlobalVar.PH_Prob = ph;
                SocialGlobalVar.HZ_Prob = hz;
                SocialGlobalVar.UA_Prob = ua;
                Device.Pause();
                Device.Resume();
            }
            Device.Wait(3f);
            // Exactly one ad shows whichever network is picked, and only a rewarded one pays 500.
            Assert.Equal(1, Count(game.Output, @"\[ad\] [^\n]* shown"));
            Assert.Contains("[ad] " + shown + " shown", game.Output);
            Assert.Equal(cb == 50, game.Output.Contains("[ad] Chartboost " + (rewarded ? "rewarded video" : "interstitial") + " failed (no fill)"));
            Assert.Equal(rewarded ? 500 : 0, SocialGlobalVar.tokens);
        }
    }
}
