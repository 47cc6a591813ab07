/*
 * Holds the settings asset for one slot machine, which BBSlotGameController reads. isPokerSlotGame
 * selects poker scoring through payTablePokerData. Otherwise each row of payTableData pays by how
 * many rotors show its spriteName. The constructor fills all 20 rows, so a newly made asset has no
 * null row.
 */
using System;
using UnityEngine;

namespace ZenmeVan
{
    /// <summary>
    /// The whole layout of one slot machine: its settings, the poker payouts and 20 per-symbol
    /// pay-table rows.
    /// </summary>
    public class CompleteSlotMachineData : ScriptableObject
    {
        public string gameName;
        public string nickName;
        public Texture2D gameicon;
        public string gameVersion;
        public string developerCountry;

        public int numberOfSlots;
        public string completeSlotName;
        public bool isPokerSlotGame;
        public bool isMobileMode;
        public bool wantPayTableAboveSlots;
        public Color rotorColor = Color.white;

        public PayTablePokerData payTablePokerData = new PayTablePokerData();
        /// <summary>
        /// Fixed at 20 rows; when a spin is scored, rows left with an empty spriteName are skipped.
        /// </summary>
        public PayTableData[] payTableData = new PayTableData[20];

        public CompleteSlotMachineData()
        {
            for (int i = 0; i < payTableData.Length; i++)
            {
                payTableData[i] = new PayTableData();
            }
        }

        [Serializable]
        public class PayTablePokerData
        {
            /// <summary>
            /// The order matters: BBSlotGameController reads these fields in this order as hand
            /// results 1 to 8.
            /// </summary>
            public int OnePair;
            public int TwoPair;
            public int ThreeOfAKind;
            public int Straight;
            public int Flush;
            public int FullHouse;
            public int Poker;
            public int StraightFlush;
        }

        /// <summary>
        /// The payout when the symbol shows on 1 to 5 rotors.
        /// </summary>
        [Serializable]
        public class PayTableData
        {
            /// <summary>
            /// got_1 to got_5 are read as pays[1] to pays[5], chosen by the number of rotors that
            /// match.
            /// </summary>
            public int got_1;
            public int got_2;
            public int got_3;
            public int got_4;
            public int got_5;
            public string spriteName = string.Empty;
            public Sprite _sprite;
        }
    }
}
