/*
 * Runs spins of the slot machine. A ButtonSpin click, sent as gotButtonClick, turns the button
 * off, clears the per-spin results and starts one coroutine per rotor with a random stop index.
 * Rotors report through gotResultData, and the last one settles the spin. It does so by scoring
 * the symbols against the pay table, or by passing them to BBPokerLogic, which returns through
 * executeFinalResultPoker. payWin then credits PLAYER_CASH, ejects coins and turns the button back
 * on.
 */
using System;
using UnityEngine;

namespace ZenmeVan
{
    /// <summary>
    /// The slot machine: the spin button starts every rotor, and once all have stopped the win is
    /// paid into PLAYER_CASH and thrown out as coins.
    /// </summary>
    public class BBSlotGameController : MonoBehaviour
    {
        [Serializable]
        public class RotorBehaviourData
        {
            /// <summary>
            /// gotButtonClick draws this with Random.Range(0, 20), which excludes 20, so it lies
            /// from 0 to 19; the other settings keep their defaults.
            /// </summary>
            public int stopOnIdx;
            public bool wantStopRotor;
            public float spinPhase0Speed = 0.5f;
            public float spinPhase1Speed = 1f;
            public float spinPhase2Speed = 2f;
            public float totalMaxRotationTimeInSec = 3f;
        }

        public CompleteSlotMachineData completeSlotMachineData;
        [HideInInspector]
        public bool isMobileNoSlotModel;
        public BBRotorController[] rotorsList;
        public GameObject ButtonSpin;
        public GameObject coin;
        public float coinsEjectRate = 0.2f;

        string[] results;
        int stoppedRotors;

        void Awake()
        {
            isMobileNoSlotModel = completeSlotMachineData.isMobileMode;
        }

        void gotButtonClick(GameObject _go)
        {
            switch (_go.name)
            {
                case "ButtonSpin":
                    BBStaticCommon.setButton(_go, false);
                    // Recreated on each spin and indexed by rotor index, which must lie within
                    // rotorsList.
                    results = new string[rotorsList.Length];
                    stoppedRotors = 0;
                    foreach (BBRotorController rot in rotorsList)
                    {
                        RotorBehaviourData data = new RotorBehaviourData();
                        data.stopOnIdx = UnityEngine.Random.Range(0, 20);
                        StartCoroutine(rot.activateRotor(data));
                    }
                    break;
            }
        }

        /// <summary>
        /// Keeps each rotor's symbol; the last one to stop settles the spin.
        /// </summary>
        public void gotResultData(int rotorIndex, string name)
        {
            // Each call counts as one stop, whichever rotor it comes from.
            results[rotorIndex] = name;
            stoppedRotors++;
            Debug.Log("Slot rotor " + rotorIndex + " stopped on : " + name);
            if (stoppedRotors < rotorsList.Length)
            {
                return;
            }
            if (completeSlotMachineData.isPokerSlotGame)
            {
                GetComponent<BBPokerLogic>().gotHandResult(results);
                return;
            }
            int win = 0;
            foreach (CompleteSlotMachineData.PayTableData row in completeSlotMachineData.payTableData)
            {
                // With results Cherry, Cherry, Bell, a Cherry row counts 2 and adds got_2; count
                // must not exceed 5, the last index of pays.
                int count = Array.FindAll(results, r => r == row.spriteName).Length;
                int[] pays = { 0, row.got_1, row.got_2, row.got_3, row.got_4, row.got_5 };
                // Rows that keep the default empty spriteName add nothing.
                if (!string.IsNullOrEmpty(row.spriteName))
                {
                    win += pays[count];
                }
            }
            payWin(win);
        }

        public void executeFinalResultPoker(BBPokerLogic.HandResult handResult)
        {
            CompleteSlotMachineData.PayTablePokerData pay = completeSlotMachineData.payTablePokerData;
            // Indexed by the HandResult's value: 0 pays nothing, 1 is OnePair, and so on up to 8
            // for StraightFlush.
            int[] pays = { 0, pay.OnePair, pay.TwoPair, pay.ThreeOfAKind, pay.Straight, pay.Flush, pay.FullHouse, pay.Poker, pay.StraightFlush };
            payWin(pays[(int)handResult]);
        }

        void payWin(int win)
        {
            Debug.Log("Slot win : " + win);
            // A PLAYER_CASH that is not yet stored reads as 0; the spin itself is not charged
            // here.
            PlayerPrefs.SetFloat("PLAYER_CASH", PlayerPrefs.GetFloat("PLAYER_CASH") + win);
            if (win > 0)
            {
                // Uses the first rotor, so rotorsList must not be empty.
                StartCoroutine(rotorsList[0].executeEjectCoins(coin, win, coinsEjectRate));
            }
            BBStaticCommon.setButton(ButtonSpin, true);
        }
    }
}
