/*
 * Plays prepared layouts in the slot scene. Play loads a layout through the editor, opens the play
 * scene and fixes the stop index of the first rotors through useFakeExtract, so results are known.
 * Time moves on through "wait" commands; rotors stop by their button, by time or by a position
 * trigger, and payouts are read back from PLAYER_CASH. One test calls the poker ranking directly
 * with named hands.
 */
using System.Collections.Generic;
using System.Linq;
using SlotMakerHost;
using UnityEngine;
using ZenmeVan;
using Xunit;

namespace SlotMaker.Tests
{
    public class SlotMachineTests : GameTest
    {
        static BBRotorController Rotor(int i) { return Get<BBRotorController>("Rotor_" + i); }

        /// <summary>Loads the layout in the editor, as a player does, and opens the slot machine.</summary>
        void Play(string file, params int[] stops)
        {
            // Loading in the editor and exiting makes the layout the one the play scene opens.
            Run("click ButtonManageSlots", "click Load_" + file, "click ButtonExit", "click ButtonPlayScene");
            for (int i = 0; i < stops.Length; i++)
            {
                // Only the first stops.Length rotors get a fixed stop; the others draw their stop
                // freely.
                Rotor(i).useFakeExtract = true;
                Rotor(i).toExtractFakeValue = stops[i];
            }
        }

        [Fact]
        public void ASpinStopsEachRotorAtItsStopIndex_ByItsButtonOrByTime_AndPaysThePayTable()
        {
            StartWithNick();
            // Stop index 5 shows 2_diam on each of the three rotors, which hits the row paying 70
            // for three.
            Play(WriteLayout("Cards", 3, (r, k) => Scenes.cards[k], new Dictionary<string, int[]> { ["2_diam"] = new[] { 0, 0, 70, 0, 0 } }), 5, 5, 5);
            // A faster coin rate lets the payout finish within the waits below.
            Get<BBSlotGameController>("GameController").coinsEjectRate = 0.02f;
            Run("click ButtonSpin", "wait 1");
            Assert.False(Interactable("ButtonSpin"));
            // The stop button halts rotor 0 early while rotor 1 keeps animating.
            string log = Run("click Rotor_0/BBSlot/Canvas/ButtonStopOnSlot", "wait 0.5");
            Assert.Contains("Slot rotor 0 stopped on : 2_diam", log);
            Assert.False(Rotor(0)._ani.enabled);
            Assert.True(Rotor(1)._ani.enabled);
            log = Run("wait 2");
            Assert.Contains("Slot rotor 1 stopped on : 2_diam", log);
            Assert.Contains("Slot rotor 2 stopped on : 2_diam", log);
            // 570 matches the 500 first-run coins plus the 70 payout.
            Assert.Equal(570f, PlayerPrefs.GetFloat("PLAYER_CASH"));
            Assert.True(Interactable("ButtonSpin"));
            // Coins appear at three distinct x positions, 0, 1 and 2.
            float[] spawns = EngineHost.SceneObjects().Where(g => g.name == "Coin").Select(g => g.transform.position.x).Distinct().OrderBy(x => x).ToArray();
            Assert.Equal(new[] { 0f, 1f, 2f }, spawns);
        }

        [Fact]
        public void APokerLayoutPaysTheHandItStopsOn()
        {
            StartWithNick();
            Play(WriteLayout("Poker", 5, (r, k) => Scenes.cards[k], new Dictionary<string, int[]>(), "#ISPOKER=True#", "#POK_FLUSH=10#", "#POK_FULLHOUSE=60#",
                "#POK_ONEPAIR=1#", "#POK_POKER=80#", "#POK_STRAIGHTSIMPLE=20#", "#POK_STRAIGHTFLUSH=90#", "#POK_TRIS=15#", "#POK_TWOPAIR=5#"), 0, 1, 2, 4, 5);
            Run("click ButtonSpin", "wait 4");
            // 560 matches the 500 first-run coins plus the full-house payout of 60.
            Assert.Equal(560f, PlayerPrefs.GetFloat("PLAYER_CASH"));
        }

        [Fact]
        public void PokerLogicRanksEachHandFromStraightFlushToLose()
        {
            StartWithNick();
            // One poker rotor is set directly on the data, and payouts 1..8 are distinct, so each
            // hand's gain shows which rank it got.
            Scenes.slotData.numberOfSlots = 1;
            Scenes.slotData.isPokerSlotGame = true;
            CompleteSlotMachineData.PayTablePokerData pay = Scenes.slotData.payTablePokerData;
            (pay.OnePair, pay.TwoPair, pay.ThreeOfAKind, pay.Straight, pay.Flush, pay.FullHouse, pay.Poker, pay.StraightFlush) = (1, 2, 3, 4, 5, 6, 7, 8);
            Run("scene BaseSceneChooseSlot");
            BBPokerLogic poker = Get<BBPokerLogic>("GameController");
            string[] hands =
            {
                "5_hearts 6_hearts 7_hearts 8_hearts 9_hearts", "7_hearts 7_diam 7_clovers 7_pikes 2_hearts", "12_hearts 12_diam 12_clovers 5_pikes 5_hearts",
                "2_diam 6_diam 9_diam 11_diam 13_diam", "3_hearts 4_diam 5_clovers 6_pikes 7_hearts", "3_hearts 3_diam 3_clovers 8_pikes 13_hearts",
                "11_hearts 11_diam 12_pikes 13_clovers 13_hearts", "10_hearts 10_diam 11_pikes 12_clovers 13_hearts", "2_hearts 5_diam 9_clovers 11_pikes 13_hearts",
            };
            List<float> paid = new List<float>();
            foreach (string hand in hands)
            {
                float before = PlayerPrefs.GetFloat("PLAYER_CASH");
                // The cash difference before and after each call is what the hand paid.
                poker.gotHandResult(hand.Split(' '));
                paid.Add(PlayerPrefs.GetFloat("PLAYER_CASH") - before);
            }
            // The hands run from straight flush (8) down to high card, which pays 0.
            Assert.Equal(new float[] { 8, 7, 6, 5, 4, 3, 2, 1, 0 }, paid);
        }

        [Fact]
        public void ARotorSpinsInThreePhasesOfGameTimeThenTakesItsStopIndex_ATriggerStopsItOnlyAtThatIndex()
        {
            StartWithNick();
            // Only rotor 0 gets a fixed stop (7); rotor 1 is stopped by hand through its trigger.
            Play(WriteLayout("Cards", 2, (r, k) => Scenes.cards[k], new Dictionary<string, int[]>()), 7);
            BBRotorController rotor = Rotor(0);
            BBPosReceiverTrigger trigger = Rotor(1).GetComponentInChildren<BBPosReceiverTrigger>();
            // The speed drops from 2 to 1 to 0.5 at roughly one-second steps of game time, and the
            // rotor is still spinning after the third phase.
            Run("click ButtonSpin", "wait 0.8");
            Assert.Equal(2f, rotor._ani.speed);
            Run("wait 1");
            Assert.Equal(1f, rotor._ani.speed);
            Run("wait 1");
            Assert.Equal(0.5f, rotor._ani.speed);
            Assert.True(rotor._ani.enabled);

            trigger.stopOnIdx = 7;
            // A collision at Pos_3 does not match stopOnIdx 7, so rotor 1 keeps spinning.
            trigger.SendMessage("gotCollisionOnPosIdentifier", "Pos_3");
            Assert.True(Rotor(1)._ani.enabled);
            Assert.Contains("Slot rotor 1 stopped on : 2_pikes", Logged(() => trigger.SendMessage("gotCollisionOnPosIdentifier", "Pos_7")));
            Assert.False(Rotor(1)._ani.enabled);
            // After stopping at Pos_7 the trigger resets stopOnIdx to -1.
            Assert.Equal(-1, trigger.stopOnIdx);

            // Rotor 0 then stops at its fixed index 7, also showing 2_pikes.
            Assert.Contains("Slot rotor 0 stopped on : 2_pikes", Run("wait 0.5"));
        }
    }
}
