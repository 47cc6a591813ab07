/*
 * Scores a poker hand given as card names and hands the result to BBSlotGameController on the same
 * GameObject. gotHandResult turns each "value_suit" string into a vector with the suit code in x
 * and the card value in y. It then tries the hand checks from strongest to weakest and reports the
 * first that passes, or Lose if none passes. The pair, three and four checks count equal y values,
 * while the straight and flush checks share gotSequenceOfFiveOrFlush. Every call of gotHandResult
 * ends in exactly one sendResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ZenmeVan
{
    public class BBPokerLogic:MonoBehaviour
    {



        /// <summary>
        /// Values rise with hand strength, with Lose at 0.
        /// </summary>
        public enum HandResult
        {
            Lose = 0,
            /// <summary>
            /// Like 2 same cards
            /// </summary>
            OnePair = 1,
            TwoPair = 2,
            ThreeOfAKind = 3,
            Straight = 4,
            /// <summary>
            /// same suit
            /// </summary>
            Flush = 5,
            FullHouse = 6,
            /// <summary>
            /// Four cards of one value, as checkForPoker tests.
            /// </summary>
            Poker = 7,
            StraightFlush = 8
        };

        /// <summary>
        /// Reset to Lose at the start of each gotHandResult, then overwritten by the first check
        /// that passes.
        /// </summary>
        private HandResult handResult;

        public void gotHandResult(string[] data)
        {
            List<Vector2> tmpList = new List<Vector2>();
            for (int i = 0; i < data.Length; i++)
            {
                // A name such as "10_hearts" becomes (2, 10); a suit other than the four listed
                // adds no card, and a value that isn't a number makes float.Parse throw.
                string[] tmpStr = data[i].Split('_');
                switch (tmpStr[1])
                {
                    case "clovers":
                        tmpList.Add(new Vector2(0, float.Parse(tmpStr[0])));
                        break;
                    case "diam":
                        tmpList.Add(new Vector2(1, float.Parse(tmpStr[0])));
                        break;
                    case "hearts":
                        tmpList.Add(new Vector2(2, float.Parse(tmpStr[0])));
                        break;
                    case "pikes":
                        tmpList.Add(new Vector2(3, float.Parse(tmpStr[0])));
                        break;
                }
            }

            bool result = false;

            handResult = HandResult.Lose;

            // The order matters because weaker checks also pass stronger hands: four 5s pass the
            // three-of-a-kind and pair checks, and a full house passes three of a kind.
            result = checkForStraightFlush(tmpList);
            Debug.Log("gotHandResult ------>>> checkForStraightFlush <<<<< : result : " + result);
            if (result)
            {
                handResult = HandResult.StraightFlush;
                sendResult();
                return;
            }
            result = checkForPoker(tmpList);
            Debug.Log("gotHandResult ------>>> checkForPoker <<<<< : result : " + result);
            if (result)
            {
                handResult = HandResult.Poker;
                sendResult();
                return;
            }
            result = checkForFullHouse(tmpList);
            Debug.Log("gotHandResult ------>>> checkForFullHouse <<<<< : result : " + result);
            if (result)
            {
                handResult = HandResult.FullHouse;
                sendResult();
                return;
            }

            result = checkForFlush(tmpList);
            Debug.Log("gotHandResult ------>>> checkForFlush <<<<< : result : " + result);
            if (result)
            {
                handResult = HandResult.Flush;
                sendResult();
                return;
            }
            result = checkForStraight(tmpList);
            Debug.Log("gotHandResult ------>>> checkForStraight <<<<< : result : " + result);
            if (result)
            {
                handResult = HandResult.Straight;
                sendResult();
                return;
            }

            result = checkForThreeOfAKind(tmpList);
            Debug.Log("gotHandResult ------>>> checkForThreeOfAKind <<<<< : result : " + result);
            if (result)
            {
                handResult = HandResult.ThreeOfAKind;
                sendResult();
                return;
            }


            result = checkForTwoPair(tmpList);
            Debug.Log("gotHandResult ------>>> checkForTwoPair <<<<< : result : " + result);
            if (result)
            {
                handResult = HandResult.TwoPair;
                sendResult();
                return;
            }
            result = checkForOnePair(tmpList);
            Debug.Log("gotHandResult ------>>> checkForOnePair <<<<< : result : " + result);
            if (result)
            {
                handResult = HandResult.OnePair;
                sendResult();
                return;
            }
            // No check passed, so handResult is still Lose.
            sendResult();


        }

        void sendResult()
        {
            GetComponent<BBSlotGameController>().executeFinalResultPoker(handResult);
        }

        /// <summary>
        /// True when any value appears at least twice.
        /// </summary>
        bool checkForOnePair(List<Vector2> dataList)
        {
            bool result = false;

            foreach (Vector2 tmpV2 in dataList)
            {
                result = checkSameCardValueFor(2, tmpV2.y, dataList);
                if (result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the first value held at least twice, removes every card of that value and looks
        /// for another pair in the rest: 3,3,7,7,9 leaves 7,7,9 and passes, while 5,5,5,5,2 leaves
        /// only 2 and fails.
        /// </summary>
        bool checkForTwoPair(List<Vector2> dataList)
        {
            bool result = false;
            List<Vector2> tmpList = new List<Vector2>();
            Vector2 twoV2 = Vector2.zero;
            bool anyTwo = false;
            foreach (Vector2 tmpV2 in dataList)
            {
                bool checkForTwo = checkSameCardValueFor(2, tmpV2.y, dataList);
                if (checkForTwo)
                {
                    twoV2 = tmpV2;
                    anyTwo = true;
                    break;
                }
            }
            Debug.Log("checkForTwoPair twoV2 : " + twoV2);
            if (anyTwo)
            {
                foreach (Vector2 tmpV2 in dataList)
                {
                    if (tmpV2.y == twoV2.y)
                    {

                    }
                    else
                    {
                        tmpList.Add(tmpV2);
                    }
                }
                foreach (Vector2 tmpV2 in tmpList)
                {
                    bool checkForTwo = checkSameCardValueFor(2, tmpV2.y, tmpList);
                    if (checkForTwo)
                    {
                        result = true;
                        Debug.Log("checkForTwoPair checkForTwo : " + tmpV2);
                        break;
                    }
                }
            }
            return result;
        }

        bool checkForThreeOfAKind(List<Vector2> dataList)
        {
            bool result = false;

            foreach (Vector2 tmpV2 in dataList)
            {
                result = checkSameCardValueFor(3, tmpV2.y, dataList);
                if (result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Ignores suit, so a straight flush also passes; gotHandResult tests that case first.
        /// </summary>
        bool checkForStraight(List<Vector2> dataList)
        {
            bool sameSuit = false;
            return gotSequenceOfFiveOrFlush(dataList, out sameSuit);
        }
        /// <summary>
        /// Reads only the same-suit flag; the sequence result is discarded.
        /// </summary>
        bool checkForFlush(List<Vector2> dataList)
        {
            bool sameSuit = false;
            gotSequenceOfFiveOrFlush(dataList, out sameSuit);
            return sameSuit;
        }
        /// <summary>
        /// Works like checkForTwoPair but starts from a three: 4,4,4,8,8 leaves 8,8 and passes,
        /// while 4,4,4,8,9 leaves no pair and fails.
        /// </summary>
        bool checkForFullHouse(List<Vector2> dataList)
        {
            bool result = false;
            List<Vector2> tmpList = new List<Vector2>();
            Vector2 threeV2 = Vector2.zero;
            bool anyThree = false;
            foreach (Vector2 tmpV2 in dataList)
            {
                bool checkForThree = checkSameCardValueFor(3, tmpV2.y, dataList);
                if (checkForThree)
                {
                    threeV2 = tmpV2;
                    anyThree = true;
                    break;
                }
            }
            Debug.Log("checkForFullHouse threeV2 : " + threeV2);
            if (anyThree)
            {
                foreach (Vector2 tmpV2 in dataList)
                {
                    if (tmpV2.y == threeV2.y)
                    {

                    }
                    else
                    {
                        tmpList.Add(tmpV2);
                    }
                }
                foreach (Vector2 tmpV2 in tmpList)
                {
                    bool checkForTwo = checkSameCardValueFor(2, tmpV2.y, tmpList);
                    if (checkForTwo)
                    {
                        result = true;
                        Debug.Log("checkForFullHouse checkForTwo : " + tmpV2);
                        break;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Counts, for each card, how many cards share its value; a count above 3 means four of a
        /// kind, so 6,6,6,6,2 passes at the first card.
        /// </summary>
        bool checkForPoker(List<Vector2> dataList)
        {
            bool check = false;
            foreach (Vector2 tmpV2 in dataList)
            {
                int token = 0;
                for (int x = 0; x < dataList.Count; x++)
                {
                    if (dataList[x].y == tmpV2.y)
                    {
                        token++;
                        if (token > 3)
                        {
                            check = true;
                        }
                    }
                }
                if (check)
                {
                    break;
                }
            }

            return check;
        }
        /// <summary>
        /// Passes only when the values form a run and every card shares one suit.
        /// </summary>
        bool checkForStraightFlush(List<Vector2> dataList)
        {
            bool sameSuit = false;
            bool result = gotSequenceOfFiveOrFlush(dataList, out sameSuit);
            if (result)
            {
                result = sameSuit;
            }
            return result;
        }

        /// <summary>
        /// True when at least sameNumberLength cards share cardValue, because counting stops at
        /// that number. Four of a kind therefore also passes for 2 and 3.
        /// </summary>
        bool checkSameCardValueFor(int sameNumberLength, float cardValue, List<Vector2> dataList)
        {
            bool result = false;
            int counter = 0;
            foreach (Vector2 tmpV2 in dataList)
            {
                if (tmpV2.y == cardValue)
                {
                    counter++;
                    if (counter == sameNumberLength)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Sets sameSuit when every card has the first card's suit, then sorts by value and walks
        /// the cards expecting each to be one more than the last; the return value reflects the run
        /// check only. With 5,6,7,8,9 the counter reaches 9 and the result is true; with 5,6,8,9,10
        /// the card 8 doesn't match the expected 7, so the counter drops to 0 and the result is
        /// false. The card count isn't checked, and an empty list throws at data[0].
        /// </summary>
        bool gotSequenceOfFiveOrFlush(List<Vector2> data, out bool sameSuit)
        {

            bool result = false;
            bool check = true;
            float tmpSuit = data[0].x;
            foreach (Vector2 tmpV2 in data)
            {
                if (tmpV2.x != tmpSuit)
                {
                    check = false;
                    break;
                }
            }
            sameSuit = check;

            List<Vector2> tmpList = data.OrderBy(element => element.y).ToList();

            int startingCheck = (int)tmpList[0].y;
            // A lowest value above 9 counts as no run, so 10,11,12,13,14 returns false.
            if (startingCheck > 9)
            {
                startingCheck = 0;
            }
            else
            {
                for (int x = 1; x < tmpList.Count; x++)
                {
                    startingCheck++;
                    if (startingCheck == tmpList[x].y)
                    {

                    }
                    else
                    {
                        // A gap or a repeated value, e.g. 5,5,6, ends the walk with 0.
                        startingCheck = 0;
                        break;
                    }
                    Debug.Log("startingCheck : " + startingCheck + " tmpList[x].y : " + tmpList[x].y);
                }
            }

            Debug.Log("-------------- final startingCheck : " + startingCheck);
            // A positive counter means no mismatch was found; it then holds the highest value of
            // the run.
            if (startingCheck > 0)
            {

                result = true;
            }

            return result;
        }

    }
}
