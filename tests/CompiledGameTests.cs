using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SlotMakerHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SlotMaker.Tests
{
    public class CompiledGameTests : GameTest
    {
        string ServerFile(params string[] path) { return Path.Combine(new[] { Host.server.dataFolder }.Concat(path).ToArray()); }
        /// <summary>
        /// Sorted by file name, so the order is the same on every run, whatever order the file
        /// system lists them in.
        /// </summary>
        string[] Mails() { return Directory.GetFiles(ServerFile("outbox")).OrderBy(f => f).Select(File.ReadAllText).ToArray(); }

        /// <summary>
        /// By default both address fields match; passing another second address makes them differ,
        /// which must open the info message.
        /// </summary>
        void Request(string mailTwo = "bob@mail.example")
        {
            Run("type InputFieldEmailOne bob@mail.example", "type InputFieldEmailTwo " + mailTwo, "type InputFieldGameName MyFruity",
                "type InputFieldVersion 1.0", "type InputFieldVersionCode 1", "click ButtonPlayRequest");
        }

        void OpenPaidArea()
        {
            // Starting again from scene 0 opens the paid area afresh, so it reads the current
            // coins and layouts.
            Run("scene 0", "click ButtonGetCompiled", "click ButtonPaidArea_SLOT");
        }

        [Fact]
        public void ARequestUploadsTheLayoutsStoresTheRowMailsAndTakesTheCoins_WrongFieldsOpenTheInfoMessage()
        {
            StartWithNick();
            string layout = WriteLayout("Fruity", 1, (r, k) => "cherry", new Dictionary<string, int[]>());
            OpenPaidArea();
            Assert.Equal(Color.green, Get<Image>("ImageCanPlayFlappy").color);
            // All fields are still empty, so the request is refused.
            Run("click ButtonPlayRequest");
            Assert.Equal("Please Check Inserted Data, Something Wrong...", TextOf("PanelInfoMessage/TextMessageInfo"));
            Run("click ButtonCloseInfoMessage");
            Request("other@mail.example");
            Assert.True(Active("PanelInfoMessage"));

            Run("click ButtonCloseInfoMessage");
            Request();
            Assert.Equal("REQUEST GAME SUCCESS ...", TextOf("TextMessageOnCommandView"));
            string list = Assert.Single(Directory.GetFiles(ServerFile("uploads"), "*_SLOT_ZZ_Bob_MyFruity"));
            // The upload list names the layout by its full local path.
            Assert.Equal(Path.Combine(dataPath, layout), File.ReadAllText(list).Trim());
            Assert.Equal(File.ReadAllText(Path.Combine(dataPath, layout)), File.ReadAllText(ServerFile("uploads", layout)));
            string row = Assert.Single(File.ReadAllLines(ServerFile("apk_buffer.txt")));
            // The row holds tab-separated address and nick, then "|"-separated fields: developer,
            // country, version data, game name, game type.
            Assert.Matches("\tbob@mail.example\tBob\\|ZZ\\|1.0=1=APK=N=0=0=False=127.0.0.1=.*\\|MyFruity\\|SLOT\\|", row);
            string[] mails = Mails();
            Assert.Equal(2, mails.Length);
            Assert.Contains("emailTo: bob@mail.example\nsubject: Got Compiled Request Success For Game : MyFruity", mails[0]);
            Assert.Contains("emailTo: owner@mail.example", mails[1]);
            // Worked number: the player starts with 500 coins and a request costs 500, so a
            // success leaves 0.
            Assert.Equal(0f, PlayerPrefs.GetFloat("PLAYER_CASH"));
            Assert.Equal("0", TextOf("TextMessagePlayerCoins"));
        }

        [Fact]
        public void TooFewCoinsOrNoLayoutDisableTheRequest()
        {
            StartWithNick();
            // One coin short of the 500 a request costs.
            PlayerPrefs.SetFloat("PLAYER_CASH", 499f);
            WriteLayout("Fruity", 1, (r, k) => "cherry", new Dictionary<string, int[]>());
            OpenPaidArea();
            Assert.False(Interactable("ButtonPlayRequest"));
            Assert.Equal("Not Enough Coins To Request Compiled Game...", TextOf("TextMessageOnCommandView"));

            // Enough coins but no layout, so only the missing layout can disable the request.
            File.Delete(Assert.Single(SlotFiles()));
            PlayerPrefs.SetFloat("PLAYER_CASH", 1000f);
            OpenPaidArea();
            Assert.False(Interactable("ButtonPlayRequest"));
            Assert.Equal(Color.red, Get<Image>("ImageCanPlayFlappy").color);
            Assert.Equal("No Game data found, before project request you must create game...", TextOf("TextMessageOnCommandView"));
        }

        [Fact]
        public void AFailedUploadOrRowSaysSoAndTakesNoCoins()
        {
            StartWithNick();
            WriteLayout("Fruity", 1, (r, k) => "cherry", new Dictionary<string, int[]>());
            OpenPaidArea();
            // A folder in place of apk_buffer.txt makes the server's row write fail while the
            // upload still succeeds.
            Directory.CreateDirectory(ServerFile("apk_buffer.txt"));
            Request();
            Assert.Equal("REQUEST GAME FAIL ...", TextOf("TextMessageOnCommandView"));
            Assert.All(Mails(), m => Assert.Contains("subject: Got Compiled Request Fail For Game : MyFruity", m));
            // Both mails are still sent, each with the fail subject.
            Assert.Equal(2, Mails().Length);

            string server = Environment.GetEnvironmentVariable("WWW_SERVER");
            // Nothing is expected to listen on port 1, so the upload itself fails.
            Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:1");
            OpenPaidArea();
            Request();
            // Restored before the asserts, so a failing assert does not leave later tests pointed
            // at the dead port.
            Environment.SetEnvironmentVariable("WWW_SERVER", server);
            Assert.Equal("REQUEST GAME FAIL ... ERROR DURING UPLOAD DATA FILES", TextOf("TextMessageOnCommandView"));
            Assert.Equal(Color.red, Get<Text>("TextMessageOnCommandView").color);
            // Neither failure took coins: the starting 500 remain.
            Assert.Equal(500f, PlayerPrefs.GetFloat("PLAYER_CASH"));
        }

        [Fact]
        public void AMailIsBuiltAsItsCommentSays_OkInTheAnswerSetsSendResult()
        {
            Start();
            MonoBehaviour menu = Get<ZenmeVan.BBMainMenuController>("MainMenuController");
            // The flag is static and outlives earlier tests, so it is cleared first.
            BBFinalSendEMail.sendResult = false;
            menu.StartCoroutine(BBFinalSendEMail.sendEMailPhp(string.Empty, "Lost", new[] { "Hi" }));
            Assert.False(BBFinalSendEMail.sendResult);
            Assert.Empty(Mails());
            menu.StartCoroutine(BBFinalSendEMail.sendEMailPhp("ann@mail.example", "Hello", new[] { "Hi", "Bye" }));
            Assert.True(BBFinalSendEMail.sendResult);
            // Each body line is followed by two "<br>", then one more ends the body: "Hi", "Bye"
            // gives "Hi<br><br>Bye<br><br><br>".
            Assert.Equal("mailFrom: slot.studio@studio.example\nmailFromName: Slot Studio\nemailTo: ann@mail.example\nsubject: Hello\n" +
                "body: Hi<br><br>Bye<br><br><br>\nimageBelow: StudioLogo.png\n", Assert.Single(Mails()));
        }

        [Fact]
        public void TheCompiledGameMenuShowsTheRequestedGame_AndWritesItsLayoutsOnlyWhenNoneExist()
        {
            StartWithNick();
            string layout = WriteLayout("Fruity", 1, (r, k) => "cherry", new Dictionary<string, int[]>());
            OpenPaidArea();
            Request();
            // Changing the local copy shows whether opening the menu overwrites an existing
            // layout.
            File.WriteAllText(Path.Combine(dataPath, layout), "changed");
            Run("scene CompiledGameMenu");
            Assert.Equal("MyFruity", TextOf("TextGameTitle"));
            Assert.Equal("Developer : Bob", TextOf("TextGameDeveloper"));
            Assert.Equal("Game Version : 1.0", TextOf("TextGameVersion"));
            // Missing art loads as a placeholder named by its path, so the texture names show
            // which icon and country were asked for.
            Assert.Equal("gameIcon_0", Get<RawImage>("RawImageGameIcon").texture.name);
            Assert.Equal("ZZ", Get<RawImage>("RawImageDeveloperCountry").texture.name);
            Assert.Equal("changed", File.ReadAllText(Path.Combine(dataPath, layout)));

            // With no local copy, the menu writes the layout from the server's copy.
            File.Delete(Path.Combine(dataPath, layout));
            Run("scene CompiledGameMenu");
            Assert.Equal(File.ReadAllText(ServerFile("uploads", layout)), File.ReadAllText(Path.Combine(dataPath, layout)));
        }
    }
}
