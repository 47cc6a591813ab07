/*
 * Checks the main menu: first-run coins and nickname, scene buttons and the exit ad, purchase
 * checks against the in-process server, and the screenshot key. Tests prepare stored state by
 * writing PlayerPrefs directly, then restart or reload scene 0 and read the PlayerPrefs and UI
 * objects that result.
 */
using System.IO;
using System.Linq;
using SlotMakerHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace SlotMaker.Tests
{
    public class MainMenuTests : GameTest
    {
        [Fact]
        public void FirstRunGrantsCoinsAsksTheNicknameAndLooksUpTheCountry_TheNextStartKeepsThem()
        {
            // The settings file turns in-app purchases off, which disables the buy button and
            // shows the inactive notice.
            Start("CAN_USE_INAPP=NO\n");
            Assert.Equal("500", TextOf("TextPlayerCoinsOnMainPanel"));
            Assert.True(Active("PanelGetNick"));
            // Confirming an empty nickname stores nothing and keeps the panel open.
            Run("click ButtonConfirmNickName");
            Assert.False(PlayerPrefs.HasKey("PlayerNickName"));
            Run("type InputFieldNickName Bob", "click ButtonConfirmNickName");
            Assert.Equal("Bob", PlayerPrefs.GetString("PlayerNickName"));
            Assert.Equal("Bob", TextOf("TextPlayerNickName"));
            Assert.False(Active("PanelGetNick"));
            // Country code and IP address are stored once the nickname is confirmed.
            Assert.Equal("ZZ", PlayerPrefs.GetString("countryCode"));
            Assert.Equal("127.0.0.1", PlayerPrefs.GetString("playerIpAddr"));
            Assert.False(Interactable("ButtonGoToBuyScene"));
            Assert.True(Active("TextInAppNOTActive"));

            PlayerPrefs.SetFloat("PLAYER_CASH", 1234f);
            Start();
            // On the next start the stored cash is shown with a thousands separator, and the
            // nickname panel is skipped.
            Assert.Equal("1,234", TextOf("TextPlayerCoinsOnMainPanel"));
            Assert.False(Active("PanelGetNick"));
        }

        [Fact]
        public void EachButtonLoadsItsScene_ExitShowsTheAdUntilRemoveAdsIsStored()
        {
            StartWithNick();
            Assert.True(Interactable("ButtonGoToBuyScene"));
            // Each pair holds commands split on '|' and the scene they must open; "scene 0" goes
            // back to the main menu before the next pair.
            foreach (var (commands, scene) in new[] { ("click ButtonManageSlots", "CreateSlotScene"), ("click ButtonPlayScene", "BaseSceneChooseSlot"),
                ("click ButtonGetCompiled|click ButtonPaidArea_SLOT", "compiledAppScene"), ("click ButtonGoToBuyScene", "NewInAppScene") })
            {
                Run(commands.Split('|'));
                Assert.Equal(scene, SceneManager.GetActiveScene().name);
                Run("scene 0");
            }
            Run("click ButtonManageSlots");
            // Leaving the editor shows the rewarded ad until REMOVE_ADV is stored.
            Assert.Contains("Advertisement.Show : rewardedVideo", Run("click ButtonExit"));
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            PlayerPrefs.SetString("REMOVE_ADV", "BBSUPPORT");
            Run("click ButtonManageSlots");
            Assert.DoesNotContain("Advertisement.Show", Run("click ButtonExit"));
        }

        [Fact]
        public void UnpaidPurchasesAreRevokedWithTheirNotice_PaidOnesAreKeptAndRegistered()
        {
            StartWithNick();
            PlayerPrefs.SetString("REMOVE_ADV", "BBSUPPORT");
            PlayerPrefs.SetString("GET_COMPILED_AREA", "BBSUPPORT");
            PlayerPrefs.SetInt("PLAYER_CAN_REQUEST_NUMBER", 1);
            // Only these two purchases are recorded, so the stored REMOVE_ADV has no matching
            // purchase and is revoked on reload, while GET_COMPILED_AREA is kept.
            Host.server.RecordPurchase("Bob", "get_access_special_features_area");
            Host.server.RecordPurchase("Bob", "get_one_time_access_request_compiled_game_area_slot_consume");
            Run("scene 0");
            Assert.False(PlayerPrefs.HasKey("REMOVE_ADV"));
            Assert.True(Active("FakeInAppRoot"));
            Assert.Equal("remove_adv_slotmaker User Name : Bob", TextOf("TextFakeInAPPId"));
            Assert.True(PlayerPrefs.HasKey("GET_COMPILED_AREA"));
            // The recorded consumable raises the request count from 1 to 2.
            Assert.Equal(2, PlayerPrefs.GetInt("PLAYER_CAN_REQUEST_NUMBER"));

            // A second reload logs an error for the area purchase, no longer shows the notice and
            // leaves the count at 2.
            string log = Run("scene 0");
            Assert.Contains("executeInAppCheck : 1 error :  appType : get_access_special_features_area", log);
            Assert.False(Active("FakeInAppRoot"));
            Assert.Equal(2, PlayerPrefs.GetInt("PLAYER_CAN_REQUEST_NUMBER"));
        }

        [Fact]
        public void KeyJWritesAScreenshotNamedAfterSizeSceneRandomNumberAndCounter()
        {
            Start();
            Run("key J", "key J");
            // Sorted on the text after the last underscore, which ends "_0.png" and "_1.png", so
            // the counter decides the order.
            string[] shots = Directory.GetFiles(dataPath, "_Screenshot_*").Select(Path.GetFileName).OrderBy(n => n.Substring(n.LastIndexOf('_'))).ToArray();
            Assert.Equal(2, shots.Length);
            Assert.Matches(@"^_Screenshot_1920_1080_MainMenu_\d+_0\.png$", shots[0]);
            Assert.Matches(@"^_Screenshot_1920_1080_MainMenu_\d+_1\.png$", shots[1]);
        }
    }
}
