/*
 * Drives the slot editor scene through typed commands and checks the on-screen state, the
 * pay-table sliders and the layout files left in the data folder. Each test first sets a nickname,
 * then creates a layout, or loads one prepared by WriteLayout, and inspects what SlotFiles finds
 * after saving. The static helpers find positions, pay sliders and symbol sprites by object names
 * built from a position index k and a rotor index, so every rotor is read as 20 positions.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SlotMakerHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SlotMaker.Tests
{
    public class EditorTests : GameTest
    {
        /// <summary>
        /// The object name puts the position before the rotor: k = 4, rotor = 0 gives "SlotRotorPos
        /// (4_0)".
        /// </summary>
        static Transform Position(int k, int rotor) { return Host.Find("SlotRotorPos (" + k + "_" + rotor + ")").transform; }
        /// <summary>
        /// got runs from 1 to 5 (the column for getting that many of the row's symbol), while row
        /// counts from 0.
        /// </summary>
        static Slider PaySlider(int row, int got) { return Get<Slider>("CreatePayTableDataItem (" + row + ")/SliderPayValueGot (" + got + ")"); }
        /// <summary>
        /// Slider values are truncated to int, and index 0 of the result holds the Got1 column.
        /// </summary>
        static int[] PayRow(int row) { return Enumerable.Range(1, 5).Select(k => (int)PaySlider(row, k).value).ToArray(); }
        /// <summary>
        /// Names come out rotor by rotor, all 20 positions of rotor 0 first, so two rotors give 40
        /// names; it reads each position's first child, so a position without one throws.
        /// </summary>
        static string[] Symbols(int rotors) { return Enumerable.Range(0, rotors).SelectMany(r => Enumerable.Range(0, 20).Select(k => Position(k, r).GetChild(0).GetComponent<Image>().sprite.name)).ToArray(); }

        /// <summary>
        /// The dropdown index is the rotor count minus one, so 3 rotors selects index 2; the
        /// random-images toggle is set before the create click so it takes effect on creation.
        /// </summary>
        void CreateRotors(string name, int rotors, bool random = false)
        {
            Run("click ButtonManageSlots", "type InputFieldGameName " + name, "select DropdownNumberOfRotors " + (rotors - 1));
            if (random)
            {
                Run("toggle ToggleAddRandomImagesOnCreate on");
            }
            Run("click ButtonCreateRotor");
        }

        [Fact]
        public void CreateRefusesShortAndUsedNames_ThenActivatesFillsAndLocksOnlyTheColumnsOutOfReach()
        {
            StartWithNick();
            // A saved layout named Taken lets the second create attempt collide with an existing
            // name.
            WriteLayout("Taken", 1, (r, k) => "cherry", new Dictionary<string, int[]>());
            // A one-letter name is refused with the "insert name" message.
            Run("click ButtonManageSlots", "type InputFieldGameName A", "click ButtonCreateRotor");
            Assert.Equal("Please insert Rotor name...", TextOf("TextMessageOnGameSettings"));
            Run("type InputFieldGameName Taken", "click ButtonCreateRotor");
            Assert.Equal("Slot Name Already Exsists...", TextOf("TextMessageOnGameSettings"));

            // Dropdown index 2 gives three rotors, and random-image option 1 fills them; the loop
            // below expects every sprite to come from Scenes.signs.
            Run("type InputFieldGameName Reels", "select DropdownNumberOfRotors 2", "toggle ToggleAddRandomImagesOnCreate on",
                "select DropdownAddRandomImages 1", "click ButtonCreateRotor");
            // Only the first three rotor roots exist, and the fourth and fifth stay inactive.
            Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(0, 5).Select(r => Active("RotorRoot_" + r)));
            Assert.Equal("Rotor ID : 2", TextOf("RotorRoot_2/TextRotorIDX"));
            for (int r = 0; r < 3; r++)
            {
                for (int k = 0; k < 20; k++)
                {
                    Assert.Contains(Position(k, r).Find("propImage(" + k + "_" + r + ")").GetComponent<Image>().sprite.name, Scenes.signs);
                }
            }
            for (int row = 0; row < 20; row++)
            {
                // With three rotors, every pay row has Got1–Got3 editable and Got4–Got5 locked,
                // because no spin can show a symbol more times than there are rotors.
                Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 5).Select(k => PaySlider(row, k).interactable));
            }
            Assert.Equal(3, Scenes.slotData.numberOfSlots);
            // Creating disables a second create and enables saving.
            Assert.False(Interactable("ButtonCreateRotor"));
            Assert.True(Interactable("ButtonSaveRotor"));
        }

        [Fact]
        public void ADroppedSymbolLandsRenamedAndLeavesACopy_OneDroppedOnTheTrashIsGone()
        {
            StartWithNick();
            CreateRotors("Reels", 1);
            // With pay-table entry disabled, a drop does not open the single-slot panel, which the
            // assertion below checks.
            Run("toggle ToggleDisableSetPayTableValue on", "drag cherry \"SlotRotorPos (4_0)\"");
            Assert.Equal("cherry", Position(4, 0).Find("propImage(4_0)").GetComponent<Image>().sprite.name);
            Assert.False(Active("PanelSettSingleSlot"));
            // After a drop on the trash, only one lemon remains in the scene, the copy left in the
            // palette.
            Run("drag lemon trash");
            Assert.Single(EngineHost.SceneObjects(), g => g.GetComponent<Image>()?.sprite?.name == "lemon");
            // The copies that dragging leaves behind go to the end of the palette container, so
            // cherry and then lemon follow the four untouched symbols.
            Assert.Equal(new[] { "orange", "plum", "grape", "melon", "cherry", "lemon" },
                Enumerable.Range(0, 6).Select(i => Host.Find("PanelToDragSpritesContainer_2").transform.GetChild(i).GetComponent<Image>().sprite.name));
            // A drag with no target also removes the dragged sprite and leaves a single grape.
            Run("drag grape");
            Assert.Single(EngineHost.SceneObjects(), g => g.GetComponent<Image>()?.sprite?.name == "grape");
            // Even with pay-table entry enabled, a drop on the rotor-colour image rather than on a
            // position does not open the panel.
            Run("toggle ToggleDisableSetPayTableValue off", "drag plum ImageRotorColor");
            Assert.False(Active("PanelSettSingleSlot"));
        }

        [Fact]
        public void PayValuesFillTheSymbolsRowOnce_ResetClearsThem_PokerForcesFiveRotorsAndItsSizes()
        {
            StartWithNick();
            CreateRotors("Reels", 3);
            // Pay-table entry is on by default, so this drop opens the panel for cherry.
            Run("drag cherry \"SlotRotorPos (2_0)\"");
            Assert.True(Active("PanelSettSingleSlot"));
            Assert.Equal("cherry", Get<Image>("ImageCurrentSelected").sprite.name);
            // Got_2 = 5 and Got_3 = 40 fill row 2, the row of the position the symbol was dropped
            // on.
            Run("type InputFieldGot_2 5", "type InputFieldGot_3 40", "click ButtonSavePanelSettSingleSlot");
            Assert.Equal(new[] { 0, 5, 40, 0, 0 }, PayRow(2));
            Assert.Equal("40", TextOf("CreatePayTableDataItem (2)/SliderPayValueGot (3)/TextSliderValue"));
            Assert.Equal("2", TextOf("TextPayTableSavedNumber"));
            // Cherry already has a filled row, so this second entry for position 7 stores nothing:
            // row 7 stays zero and the saved count stays "2".
            Run("drag cherry \"SlotRotorPos (7_0)\"", "type InputFieldGot_1 9", "click ButtonSavePanelSettSingleSlot");
            Assert.Equal(new int[5], PayRow(7));
            Assert.Equal("2", TextOf("TextPayTableSavedNumber"));

            // Poker mode forces dropdown index 4 (five rotors), locks it, disables pay-table entry
            // and sets the image size to 1.4 by 2.1.
            Run("click ButtonReload", "toggle ToggleIsSlotPokerGame on");
            Assert.Equal(4, Get<Dropdown>("DropdownNumberOfRotors").value);
            Assert.False(Interactable("DropdownNumberOfRotors"));
            Assert.True(Get<Toggle>("ToggleDisableSetPayTableValue").isOn);
            Assert.Equal("1.4", Get<InputField>("InputFieldImageSize_X").text);
            Assert.Equal("2.1", Get<InputField>("InputFieldImageSize_Y").text);
            // Leaving poker mode returns the dropdown to index 0 and the X size to "3".
            Run("toggle ToggleIsSlotPokerGame off");
            Assert.Equal(0, Get<Dropdown>("DropdownNumberOfRotors").value);
            Assert.Equal("3", Get<InputField>("InputFieldImageSize_X").text);

            string file = WriteLayout("Fruity", 1, (r, k) => "cherry", new Dictionary<string, int[]> { ["cherry"] = new[] { 1, 2, 3, 4, 5 } });
            // Entering the reset button shows the warning before any data is cleared.
            Run("click ButtonReload", "click Load_" + file, "enter ButtonResetPayTable");
            Assert.Equal("Attention! Will Delete All Pay Table Data", TextOf("TextMessageOnGameSettings"));
            // Only the click clears the loaded row of 1..5 to zeros, sets the count to "0" and
            // reports that no pay data remains.
            Run("click ButtonResetPayTable");
            Assert.Equal(new int[5], PayRow(0));
            Assert.Equal("0", TextOf("TextPayTableSavedNumber"));
            Assert.Equal("Warning, No Pay Data Found...", TextOf("TextMessageOnGameSettings"));
        }

        [Fact]
        public void SaveNeedsEveryPositionFilled_ThenWritesTheLayoutThatLoadReadsBack_UnderscoresInOwnerAndNameIncluded()
        {
            // The underscore in the nickname tests how owner names are encoded in the file name.
            StartWithNick("Bo_b");
            CreateRotors("My_Reels", 1);
            // Cherry at position 0 gets Got3 = 40; the toggle then stops the panel from opening
            // for the 18 drops that follow.
            Run("drag cherry \"SlotRotorPos (0_0)\"", "type InputFieldGot_3 40", "click ButtonSavePanelSettSingleSlot", "toggle ToggleDisableSetPayTableValue on");
            // Positions 1..18 get signs[k % 5], so position 19 is left empty on purpose.
            Run(Enumerable.Range(1, 18).Select(k => "drag " + Scenes.signs[k % 5] + " \"SlotRotorPos (" + k + "_0)\"").ToArray());
            Run("click ButtonSaveRotor");
            // With one empty position the save is refused and no file is written.
            Assert.Equal("ERROR : Some Rotors Image Result Empty...", TextOf("TextMessageOnGameSettings"));
            Assert.Empty(SlotFiles());

            Run("drag 13_pikes \"SlotRotorPos (19_0)\"", "click ButtonOnSlotContainerImageUp_0", "click ButtonPersonalImage_3", "type InputFieldImageSize_X 2.5", "type InputFieldImageSize_Y 4");
            Assert.Equal("personalImage_3", Get<RawImage>("SlotRotorPosImageAbove_0").texture.name);
            // Snapshot taken before saving, compared after loading.
            string[] symbols = Symbols(1);
            Run("click ButtonSaveRotor");
            string file = Path.GetFileName(Assert.Single(SlotFiles()));
            // Underscores inside owner and name are written as hyphens ("Bo_b" becomes "Bo-b",
            // "My_Reels" becomes "My-Reels"), because underscores separate the fields: owner, a
            // 32-hex-digit id, name and rotor count.
            Assert.Matches("^SlotData_Bo-b_[0-9a-f]{32}_My-Reels_1$", file);
            string[] lines = File.ReadAllLines(Path.Combine(dataPath, file));
            Assert.Contains("#PAYTABLE_VAL_0_Got3=40#", lines);
            Assert.Contains("#ROTOR_COLOR=FFFFFF#", lines);
            // The size is written with a dot and one decimal, "(2.5, 4.0)", even though "4" was
            // typed.
            Assert.Contains("#IMG_SIZE_0_19_=(2.5, 4.0)#", lines);
            Assert.Contains("#PERSONAL_IMG_ABOVE_0_=personalImage_3#", lines);
            // A rotor without an image below is saved as NULL.
            Assert.Contains("#PERSONAL_IMG_BELOW_0_=NULL#", lines);
            Assert.Contains("#ROTOR_DATA_0_0_=cherry#", lines);
            Assert.Contains("#ROTOR_DATA_0_19_=13_pikes#", lines);

            Run("click Load_" + file);
            Assert.Equal(symbols, Symbols(1));
            Assert.Equal(40, (int)PaySlider(0, 3).value);
            Assert.Equal("personalImage_3", Get<RawImage>("SlotRotorPosImageAbove_0").texture.name);
            Assert.Equal("2.5", Get<InputField>("InputFieldImageSize_X").text);
            Assert.Equal("Name : My-Reels", TextOf("CreatedAssetDataItem/TextRotorName"));
        }

        [Fact]
        public void ALayoutFilledFromPalette4LoadsBackWhole()
        {
            StartWithNick();
            // Dropdown index 1 gives two rotors, and random-image index 3, the fourth option,
            // draws from Scenes.mixed.
            Run("click ButtonManageSlots", "type InputFieldGameName Mixed", "select DropdownNumberOfRotors 1", "toggle ToggleAddRandomImagesOnCreate on",
                "select DropdownAddRandomImages 3", "click ButtonCreateRotor");
            string[] symbols = Symbols(2);
            Assert.All(symbols, s => Assert.Contains(s, Scenes.mixed));
            Run("click ButtonSaveRotor");
            Run("click Load_" + Path.GetFileName(Assert.Single(SlotFiles())));
            // The 40 names read back after loading must match the saved ones position for
            // position.
            Assert.Equal(symbols, Symbols(2));
        }

        [Fact]
        public void PokerLayoutSavesAndLoadsItsPayoutsAndSizes_OnACommaDecimalDevice()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as the decimal separator; the finally block restores the previous
            // culture even when an assertion fails.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            try
            {
                StartWithNick();
                // Poker mode is switched on before the payout sliders are moved, and the loaded
                // values are checked after the finally block.
                Run("click ButtonManageSlots", "toggle ToggleIsSlotPokerGame on", "slide SliderPayPokerFullHouse 60", "slide SliderPayPokerOnePair 2");
                CreateRotors("Cards", 5, true);
                Assert.Contains(Position(19, 4).GetChild(0).GetComponent<Image>().sprite.name, Scenes.cards);
                Run("click ButtonSaveRotor");
                string file = Assert.Single(SlotFiles());
                // The file still holds dot decimals under the comma culture.
                Assert.Contains("#IMG_SIZE_4_19_=(1.4, 2.1)#", File.ReadAllLines(file));
                Run("click Load_" + Path.GetFileName(file));
                Assert.Equal("1.4", Get<InputField>("InputFieldImageSize_X").text);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // These checks run after the culture is restored and concern the loaded layout: its
            // poker payouts, its poker flag, the hidden generic pay table and the "n.a." saved
            // count.
            Assert.Equal(60, Get<Slider>("SliderPayPokerFullHouse").value);
            Assert.Equal(2, Get<Slider>("SliderPayPokerOnePair").value);
            Assert.True(Get<Toggle>("ToggleIsSlotPokerGame").isOn);
            Assert.False(Active("PanelPayTableGeneric"));
            Assert.Equal("n.a.", TextOf("TextPayTableSavedNumber"));
        }

        [Fact]
        public void LoadRestoresTheLayoutWithoutMixingPositions1And11_DeleteRemovesFileAndRow()
        {
            StartWithNick();
            // Every symbol gets a zero row. WriteLayout writes rows in the dictionary's
            // enumeration order, and the assertions expect lemon at row 1 and 1_hearts at row 11.
            Dictionary<string, int[]> pays = Scenes.fruits.Concat(Scenes.signs).Concat(new[] { "1_hearts" }).ToDictionary(s => s, s => new int[5]);
            pays["lemon"] = new[] { 0, 5, 40, 0, 0 };
            pays["1_hearts"] = new[] { 0, 0, 90, 0, 0 };
            // Extra lines come first so their keys win. Position 1 gets size 1.5 by 2 while
            // position 11 keeps 2.5 by 3 and shows "bell", so any mix-up between the keys of
            // positions 1 and 11 shows up in symbol, size or pay row.
            string file = WriteLayout("Fruity", 3, (r, k) => k == 11 ? "bell" : Scenes.fruits[k % 6], pays, "#ISMOBILEMODE=True#", "#IMG_SIZE_0_1_=(1.5, 2.0)#", "#ROTOR_COLOR=FF8000#");
            Run("click ButtonManageSlots", "click Load_" + file);
            Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(0, 5).Select(r => Active("RotorRoot_" + r)));
            for (int r = 0; r < 3; r++)
            {
                for (int k = 0; k < 20; k++)
                {
                    Assert.Equal(k == 11 ? "bell" : Scenes.fruits[k % 6], Position(k, r).Find("propImage(" + k + "_" + r + ")").GetComponent<Image>().sprite.name);
                }
            }
            Assert.Equal(new Vector2(1.5f, 2f), Scenes.rotorsData[0].imagesSize[1]);
            Assert.Equal(new Vector2(2.5f, 3f), Scenes.rotorsData[0].imagesSize[11]);
            Assert.Equal(new[] { 0, 5, 40, 0, 0 }, PayRow(1));
            Assert.Equal(new[] { 0, 0, 90, 0, 0 }, PayRow(11));
            Assert.Equal("lemon", TextOf("CreatePayTableDataItem (1)/TextSpriteName"));
            Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 5).Select(k => PaySlider(1, k).interactable));
            // FF8000 loads as red 1, green 0x80 = 128 / 255 and blue 0.
            Assert.Equal(new Color(1f, 128 / 255f, 0f), Get<Image>("ImageRotorColor").color);
            Assert.True(Get<Toggle>("ToggleSetMobileMode").isOn);
            Assert.False(Get<Toggle>("ToggleIsSlotPokerGame").isOn);
            Assert.False(Interactable("ButtonCreateRotor"));
            // A loaded layout locks its name and disables create.
            Assert.True(Get<InputField>("InputFieldGameName").readOnly);

            // Delete first asks for confirmation; the file and its list row go only after the
            // confirm click.
            Run("click Delete_" + file);
            Assert.True(Active("PanelInfoMessage"));
            Run("click ButtonConfirmPanelOnInfo");
            Assert.Empty(SlotFiles());
            Assert.Equal(0, Host.Find("ContentCreatedassetDataRoot").transform.childCount);
        }
    }
}
