/*
 * Rules for card plays. GetCardsStyle classifies a list by counting how many values appear once,
 * twice, three or four times, and then checks for straights. GetCardsValue picks the card that
 * ranks a play and remaps it the same way CompareCardsByValue does. JudgeCards combines both to
 * decide whether a play may follow the previous one. All three sort the lists they are given in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PokerCards;
using PokerCards.Enums;

namespace TwoToOnePokerGame.TwoOnOneLogic {
    /// <summary>
    /// 对牌进行描述的逻辑类
    /// </summary>
    public class CommonLogic {
        /// <summary>
        /// 判断牌能不能出
        /// </summary>
        /// <param name="lastPlayedCards">上家所出的牌</param>
        /// <param name="playingCards">玩家的牌</param>
        /// <returns>true--可以出,false--不能出</returns>
        public static bool JudgeCards(List<PokerCard> lastPlayedCards, List<PokerCard> playingCards) {
            //获取上家所出牌的牌型
            CardsStyle lastPlayedStyle = GetCardsStyle(lastPlayedCards);
            //获如玩家所出的牌的牌型
            CardsStyle playingStyle = GetCardsStyle(playingCards);
            //上家牌型无效则返回true，玩家牌型无效则返回false
            if (lastPlayedStyle == CardsStyle.Error)
                return true;
            if (playingStyle == CardsStyle.Error)
                return false;

            // An empty table play classifies as Pass, not Error, so leading reaches this branch,
            // and passing is refused only here.
            if (lastPlayedCards == null || lastPlayedCards.Count == 0) {
                //如果上家为空(即是第一个出牌的人)，则可出任意牌型的牌
                return playingStyle != CardsStyle.Pass;
            }
            // When following, passing is always allowed.
            if (playingStyle == CardsStyle.Pass)
                return true;

            //两种牌型不相等,但玩家所出的牌的牌型不为炸弹与火箭，则返回false
            if (playingStyle != lastPlayedStyle && playingStyle != CardsStyle.Bomb && playingStyle != CardsStyle.Rocket)
                return false;

            //如果牌型相等则判断其值
            if (playingStyle == lastPlayedStyle) {
                //如果两种牌型牌的数量不相等，则返回false(只是对单牌，对牌，三条，炸弹和火箭有效，因为它们的牌数固定)
                if (playingCards.Count != lastPlayedCards.Count)
                    return false;
                //两种牌型相等且牌数相同，则判断牌值
                int playingValue = GetCardsValue(playingCards);
                int lastPlayedValue = GetCardsValue(lastPlayedCards);
                // The comparison is strict, so an equal-ranked play of the same kind and size
                // cannot follow. Different sizes were rejected just above, so a six-card straight
                // never answers a five-card one.
                return playingValue > lastPlayedValue;
            }
            else if (playingStyle == CardsStyle.Bomb && lastPlayedStyle == CardsStyle.Rocket) {
                // Different styles reach this point only when a bomb or rocket is played. A bomb
                // loses to a rocket; otherwise a bomb beats any non-bomb play, and a rocket beats
                // a bomb or any other play.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ranks a play by one card: the first card for single, pair, triple and bomb; the higher
        /// joker for a rocket; the triple for three-with plays; the four for four-with-two; the
        /// highest card for straights and connectors; and the highest triple for a plane. Pass and
        /// Error give 0.
        /// </summary>
        public static int GetCardsValue(List<PokerCard> playingCards) {
            // After this sort, index 0 and the last index hold the lowest and highest cards that
            // the cases below read.
            playingCards.Sort((a, b) => CardsHelper.CompareCardsByValue(a, b));
            CardsStyle cardsStyle = GetCardsStyle(playingCards);
            PokerCard card = null;
            switch (cardsStyle) {
                //以单牌算牌值(如3, 10 , Red Jok)
                case CardsStyle.Single:
                    card = playingCards[0];
                    break;
                //以对牌算牌值(如[3,3], [2,2])
                case CardsStyle.Double:
                    card = playingCards[0];
                    break;
                //以三条牌算牌值(如[7,7,7], [3,3,3])
                case CardsStyle.Trible:
                    card = playingCards[0];
                    break;
                //以炸弹算牌值(如[3,3,3,3], [6,6,6,6])
                case CardsStyle.Bomb:
                    card = playingCards[0];
                    break;
                //以火箭算牌值(如黑王、红王)
                case CardsStyle.Rocket:
                    // After sorting, index 1 holds the joker that sorts higher.
                    card = playingCards[1];
                    break;
                //以三带一算牌值(如[10,10,10,7]，[2,2,2,5])
                case CardsStyle.ThreeAndOne:
                    // GetCardsOfSameKind finds the three-card run whichever side of the sorted
                    // list the attached cards fall on.
                    card = CardsHelper.GetCardsOfSameKind(playingCards, 3)[0];
                    break;
                //以三带二算牌值(如[8,8,8,5,5]，[9,9,9,4,4])
                case CardsStyle.ThreeAndTwo:
                    card = CardsHelper.GetCardsOfSameKind(playingCards, 3)[0];
                    break;
                //以顺子算牌值(顺子中最大的那个牌)
                case CardsStyle.SimpleConnectors:
                    card = playingCards[playingCards.Count - 1];
                    break;
                //以连对算牌值(连对中最大的那个牌)
                case CardsStyle.DoubleConnectors:
                    card = playingCards[playingCards.Count - 1];
                    break;
                //以飞机算牌值(飞机中最大的那个牌)
                case CardsStyle.TribleConnectors:
                    card = playingCards[playingCards.Count - 1];
                    break;
                //以四带二算牌值([4,4,4,4,5,9])
                case CardsStyle.FourAndTwo:
                    card = CardsHelper.GetCardsOfSameKind(playingCards, 4)[0];
                    break;
                //以飞机带二对算牌值([4,4,4,5,5,6,6,3,3])
                case CardsStyle.Plane:
                    // The triples come back in ascending order, so the last entry belongs to the
                    // highest triple.
                    List<PokerCard> sameKindOfCards = CardsHelper.GetCardsOfSameKind(playingCards, 3);
                    card = sameKindOfCards[sameKindOfCards.Count - 1];
                    break;
                default:
                    card = null;
                    break;
            }
            // A null card means a Pass or Error play, ranked 0, which is below every remapped
            // value from 1 to 13.
            if (card == null)
                return 0;
            // Only raw values at or below King are remapped, using the same formula as
            // CompareCardsByValue, so ranks agree with the sort order.
            if (card.Value > PokerValue.King)
                return (int)card.Value;
            else
                return ((int)card.Value + 10) % 13 + 1;
        }

        /// <summary>
        /// 判断牌型
        /// </summary>
        /// <param name="cards">牌列表</param>
        /// <returns>牌型</returns>
        public static CardsStyle GetCardsStyle(List<PokerCard> cards) {
            // A null or empty list is Pass rather than Error, and JudgeCards and the AI treat it
            // as no play on the table.
            if (cards == null || cards.Count == 0)//有效牌列表为空
                return CardsStyle.Pass;

            //牌按照面值排序
            cards.Sort((a, b) => CardsHelper.CompareCardsByValue(a, b));

            //结果数组，下标d代表相同牌d张的牌的集合的数量，值代表数量
            int[] resultArr = new int[] { 0, 0, 0, 0, 0 };

            //循环依次判断每一张牌是否和它后面的牌是同一个牌
            PokerValue currentVal = cards[0].Value;
            // sameAmount is the length of the current run of equal values, and resultArr[d] counts
            // values that appear exactly d times. Example: 7,7,7,9 gives resultArr[3] = 1 and
            // resultArr[1] = 1, which is three-with-one.
            int sameAmount = 1;
            for (int i = 1; i < cards.Count; ++i) {
                if (cards[i].Value == currentVal) {
                    ++sameAmount;
                    continue;
                } else {
                    // A run ends when the value changes; the last run is counted after the loop.
                    resultArr[sameAmount]++;
                    sameAmount = 1;
                    currentVal = cards[i].Value;
                }
            }
            //记录最后一次相同的牌的数量
            resultArr[sameAmount]++;

            //单牌
            if (resultArr[1] == 1 && resultArr[2] == 0 && resultArr[3] == 0 && resultArr[4] == 0) {
                return CardsStyle.Single;
            }
            //对牌
            if (resultArr[1] == 0 && resultArr[2] == 1 && resultArr[3] == 0 && resultArr[4] == 0) {
                return CardsStyle.Double;
            }
            //三牌
            if (resultArr[1] == 0 && resultArr[2] == 0 && resultArr[3] == 1 && resultArr[4] == 0) {
                return CardsStyle.Trible;
            }
            //炸弹
            if (resultArr[1] == 0 && resultArr[2] == 0 && resultArr[3] == 0 && resultArr[4] == 1) {
                return CardsStyle.Bomb;
            }
            //火箭
            if (resultArr[1] == 2 && resultArr[2] == 0 && resultArr[3] == 0 && resultArr[4] == 0) {
                // Two different single values form a rocket only when both cards carry the Joker
                // suit; any other pair of singles falls through to Error.
                if (cards[0].Suit == PokerSuit.Joker && cards[1].Suit == PokerSuit.Joker)
                {
                    return CardsStyle.Rocket;
                }
            }
            //三带一
            if (resultArr[1] == 1 && resultArr[2] == 0 && resultArr[3] == 1 && resultArr[4] == 0) {
                return CardsStyle.ThreeAndOne;
            }

            //三带二
            if (resultArr[1] == 0 && resultArr[2] == 1 && resultArr[3] == 1 && resultArr[4] == 0) {
                return CardsStyle.ThreeAndTwo;
            }

            //单龙(顺子)
            if (resultArr[1] >= 5 && resultArr[2] == 0 && resultArr[3] == 0 && resultArr[4] == 0) {
                //利用独立的指针，遍历数组
                bool isValidDragon = true;
                // Twos and Aces cannot be followed inside a straight, and each value must be the
                // previous raw value plus one, King followed by Ace.
                for (int i = 0; i < cards.Count - 1; ++i) {
                    // The last card is never tested, so an Ace may end a straight, while a Two or
                    // an Ace earlier in the run rejects it. A rejected run of singles fails every
                    // later check and becomes Error.
                    if (cards[i].Value == PokerValue.Two ||
                        cards[i].Value == PokerValue.Ace ||
                        (int)cards[i].Value % 13 + 1 != (int)cards[i + 1].Value) {
                        isValidDragon = false;
                        break;
                    }
                }
                if (isValidDragon)
                    return CardsStyle.SimpleConnectors;
            }
            //双龙(连对)
            if (resultArr[1] == 0 && resultArr[2] >= 3 && resultArr[3] == 0 && resultArr[4] == 0) {
                //利用独立的指针，遍历数组
                bool isValidDragon = true;
                // Compares the second card of each pair with the first card of the next pair,
                // which checks that the pairs are consecutive, King followed by Ace.
                for (int i = 1; i < cards.Count - 1; i += 2) {
                    if (cards[i].Value == PokerValue.Two ||
                        cards[i].Value == PokerValue.Ace ||
                        (int)cards[i].Value % 13 + 1 != (int)cards[i + 1].Value) {
                        isValidDragon = false;
                        break;
                    }
                }
                if (isValidDragon)
                    return CardsStyle.DoubleConnectors;
            }
            //三龙(飞机)
            if (resultArr[1] == 0 && resultArr[2] == 0 && resultArr[3] >= 2 && resultArr[4] == 0) {
                //利用独立的指针，遍历数组
                bool isValidDragon = true;
                // The last card of each triple is compared with the first card of the next; for
                // two triples, only indexes 2 and 3 are compared.
                for (int i = 2; i < cards.Count - 1; i += 3) {
                    if (cards[i].Value == PokerValue.Two ||
                        cards[i].Value == PokerValue.Ace ||
                        (int)cards[i].Value % 13 + 1 != (int)cards[i + 1].Value) {
                        isValidDragon = false;
                        break;
                    }
                }
                if (isValidDragon)
                    return CardsStyle.TribleConnectors;
            }

            //四带二
            if ((resultArr[1] == 0 && resultArr[2] == 2 && resultArr[3] == 0 && resultArr[4] == 1) || (resultArr[1] == 2 && resultArr[2] == 0 && resultArr[3] == 0 && resultArr[4] == 1)) {
                // A four together with either two pairs or two singles of other values.
                return CardsStyle.FourAndTwo;
            }

            // A plane needs as many attached singles as triples, or as many attached pairs, with
            // no cards of the other attachment kind and no four. GetCardsOfSameKind then extracts
            // the triples, and the recursive call checks that they are consecutive.
            if ((resultArr[3] == resultArr[1] && resultArr[2] == 0 && resultArr[4] == 0) || (resultArr[3] == resultArr[2] && resultArr[1] == 0 && resultArr[4] == 0)) {
                List<PokerCard> threeOfAKinds = CardsHelper.GetCardsOfSameKind(cards, 3);
                if (GetCardsStyle(threeOfAKinds) == CardsStyle.TribleConnectors) {
                    return CardsStyle.Plane;
                }
            }
            //无效牌型
            return CardsStyle.Error;

        }
    }
}
