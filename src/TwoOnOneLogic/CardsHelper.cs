/*
 * Card ordering and grouping helpers used by CommonLogic and the AI. CompareCardsByValue maps each
 * raw value to a game rank before comparing. ComparePokerValue turns two ints into -1, 0 or 1,
 * which makes it usable as a sort comparison. GetCardsOfSameKind expects a sorted list in which
 * equal values sit together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PokerCards.Enums;
using PokerCards;

namespace TwoToOnePokerGame.TwoOnOneLogic {
    public class CardsHelper{

        /// <summary>
        /// Raw values at or below King go through (v + 10) % 13 + 1, so raw 3 becomes 1, raw 13
        /// becomes 11, and raw 1 and 2 become 12 and 13; values above King keep their raw number.
        /// GetCardsValue uses the same mapping.
        /// </summary>
        public static int CompareCardsByValue(PokerCard card1, PokerCard card2) {
            int val1 = (int)card1.Value;
            int val2 = (int)card2.Value;
            if(val1 <= (int)PokerValue.King)
                val1 = (val1 + 10) % 13 + 1;
            if (val2 <= (int)PokerValue.King)
                val2 = (val2 + 10) % 13 + 1;
            return ComparePokerValue(val1, val2);
        }

       public static int ComparePokerValue(int val1, int val2) {
	        if(val1 > val2) {//前者大于后者，升序时，返回1
		        return 1;
	        }
	        else if(val1 == val2) {//两者相等，则返回0
                return 0;
	        }
	        else {//前者小于后者，升序时返回-1
		        return -1;
	        }
        }

        /// <summary>
        /// 从一个牌型列表中找出牌值相同的牌
        /// </summary>
        /// <param name="cards">牌型列表</param>
        /// <param name="count">牌数</param>
        /// <returns>牌列表</returns>
        public static List<PokerCard> GetCardsOfSameKind(List<PokerCard> cards, int count) {
            List<PokerCard> sameCards = new List<PokerCard>();
            // Returns null rather than an empty list for a count outside 1 to 4 or for a null or
            // empty input.
            if (count < 1 || count > 4 || cards == null || cards.Count < 1) {
                return null;
            }
            PokerValue val = cards[0].Value;
            int cardCount = 1;
            // Only runs of exactly count equal values are collected, each as count entries
            // carrying that run's value. A run is recorded when the value changes or, for the
            // final run, on its last card. Example: count 3 on 4,4,4,7 yields three entries for 4,
            // while count 3 on four equal cards yields nothing.
            for (int i = 1; i < cards.Count; ++i) {
                if (cards[i].Value == val) {
                    ++cardCount;
                    if (cardCount == count) { //连续count张相同牌时
                        if (i == cards.Count - 1) {
                            for (int j = 0; j < count; ++j)
                                sameCards.Add(cards[i]);
                        }
                    }
                }
                else {
                    if (cardCount == count) {
                        for (int j = 0; j < count; ++j)
                            sameCards.Add(cards[i - 1]);
                    }
                    cardCount = 1;
                    val = cards[i].Value;
                }
            }
            return sameCards;
        }

        /// <summary>
        /// 根据牌型获得该种牌型的所有牌的可能情况
        /// </summary>
        /// <param name="cards">牌型列表,假定是已排好序的</param>
        /// <param name="cardsStyle">牌型</param>
        /// <returns>该种牌型的所有牌的可能情况</returns>
        public static List<List<PokerCard>> GetStyleCards(List<PokerCard> cards, CardsStyle cardsStyle) {
            switch (cardsStyle) {
                //单牌
                case CardsStyle.Single:
                    return GetSingleCards(cards);
            }
            return null;
        }

        /// <summary>
        /// 获得所有单牌情况
        /// </summary>
        /// <param name="cards">牌型列表</param>
        /// <returns>所有的单牌情况</returns>
        private static List<List<PokerCard>> GetSingleCards(List<PokerCard> cards) {            
            // Each card gets its own one-card list, duplicates kept, so two equal cards give two
            // entries.
            List<List<PokerCard>> singleCards = new List<List<PokerCard>>();           
            foreach (PokerCard card in cards){
                singleCards.Add(new List<PokerCard> { card });
            }
            return singleCards;
        }
        
        /// <summary>
        /// 获得所有对牌情况
        /// </summary>
        /// <param name="cards">牌型列表</param>
        /// <returns>所有的对牌情况</returns>
        private static List<List<PokerCard>> GetDoubleCards(List<PokerCard> cards) {            
            List<List<PokerCard>> singleCards = new List<List<PokerCard>>();
            foreach (PokerCard card in cards){
                singleCards.Add(new List<PokerCard> { card });
            }
            return singleCards;
        }

    }
}
