/*
 * Chooses the computer player's next play. ChooseCardsToPlay asks GetCardsForChoice for candidate
 * groups from the hand. The Search helpers build those groups from the runs of equal values that
 * SearchCardsOfSameKind finds, and CommonLogic.JudgeCards then filters them against the play on
 * the table. The first candidate that survives is played, and an empty list means pass. Within
 * each kind, candidates are listed in ascending game order, and bombs and the rocket come last, so
 * the AI spends its lowest qualifying group before any bomb. The Search helpers and the
 * CommonLogic calls sort the lists they receive in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PokerCards;
using TwoToOnePokerGame.Player;
using TwoToOnePokerGame.TwoOnOneLogic;
using PokerCards.Enums;

namespace TwoToOnePokerGame.AILib {
    /// <summary>
    /// One instance drives one seat: every decision reads that player's cards and its neighbours'
    /// last plays through Player.
    /// </summary>
    public class AI {
        /// <summary>
        /// Nothing is cached from the player, so assigning Player later takes effect on the next
        /// call.
        /// </summary>
        public AI(GamePlayer player) {
            _player = player;
        }

        private GamePlayer _player = null;
        /// <summary>
        /// AI的玩家
        /// </summary>
        public GamePlayer Player {
            get { return _player; }
            set { _player = value; }

        }


        /// <summary>
        /// AI选择出牌的方法
        /// </summary>
        /// <param name="lastPlayedCards">上家所出的牌</param>
        /// <returns>AI要出的牌,空列表表示不出</returns>
        public List<PokerCard> ChooseCardsToPlay(List<PokerCard> lastPlayedCards) {
            //获取AI手里的牌
            List<PokerCard> playerHandCards = _player.Cards;
            //根据策略从AI手里的牌中获取可出牌
            List<List<PokerCard>> canPlayCards = GetCardsForChoice(playerHandCards, lastPlayedCards);
            //如果AI没有牌可以出，则不出牌
            if (canPlayCards == null || canPlayCards.Count == 0)
                return new List<PokerCard>();

            // When the play on the table came from the other peasant and is worth more than 8, a
            // peasant passes instead of beating its teammate. The play is the seat before's if it
            // played (PlayCards clears a passer's LastPlayedCards), else the one two seats back.
            // Player.LastPlayer and Player.NextPlayer must be set before this runs.
            GamePlayer playedBy = Player.LastPlayer.LastPlayedCards.Count > 0 ? Player.LastPlayer : Player.NextPlayer;
            // lastPlayedCards is empty when this player leads, and then the teammate rule is
            // skipped. The threshold uses GetCardsValue's rank, which runs from 1 to 13 for cards
            // up to King under its remapping. GetCardsValue returns 0 for a play it cannot
            // classify, so such a play never triggers this pass.
            if (!Player.IsLord && !playedBy.IsLord && lastPlayedCards != null && lastPlayedCards.Count > 0) //判断出牌的是否是另一位农民
                if (CardsHelper.ComparePokerValue(CommonLogic.GetCardsValue(lastPlayedCards), 8) == 1)//判断上家的牌值是否大于8
                    return new List<PokerCard>();
            //默认选择第一组牌出牌
            return canPlayCards[0];
        }

        /// <summary>
        /// 根据上家所出牌的牌"型"从AI手里的牌中获取可出牌
        /// </summary>
        /// <param name="handCards">AI手里的牌</param>
        /// <param name="lastCards">上家所出的牌</param>
        /// <returns>所有能出的牌组</returns>
        private List<List<PokerCard>> GetCardsForChoice(List<PokerCard> handCards, List<PokerCard> lastCards) {

            // GetCardsStyle returns Pass for a null or empty table play, which is how the leading
            // case reaches the Pass branch below; the call also sorts lastCards in place.
            CardsStyle cardsStyle = CommonLogic.GetCardsStyle(lastCards);
            List<List<PokerCard>> canPlayCard = new List<List<PokerCard>>();
            // Following a play searches only groups of its own kind. FourAndTwo, Plane, Bomb,
            // Rocket and Error match no case, so for those only the bombs and rocket added below
            // are offered.
            switch (cardsStyle) {
                case CardsStyle.Single:
                    canPlayCard.AddRange(SearchSingle(handCards));
                    break;
                case CardsStyle.Double:
                    canPlayCard.AddRange(SearchDouble(handCards));
                    break;
                case CardsStyle.Trible:
                    canPlayCard.AddRange(SearchTrible(handCards));
                    break;
                case CardsStyle.ThreeAndOne:
                    canPlayCard.AddRange(SearchThreeAndOne(handCards));
                    break;
                case CardsStyle.ThreeAndTwo:
                    canPlayCard.AddRange(SearchThreeAndTwo(handCards));
                    break;
                case CardsStyle.SimpleConnectors:
                    // The connector searches get the table play's card count so that they build
                    // only runs of that same length.
                    canPlayCard.AddRange(SearchSimpleConnectors(handCards, lastCards.Count));
                    break;
                case CardsStyle.DoubleConnectors:
                    canPlayCard.AddRange(SearchDoubleConnectors(handCards, lastCards.Count));
                    break;
                case CardsStyle.TribleConnectors:
                    canPlayCard.AddRange(SearchTribleConnectors(handCards, lastCards.Count));
                    break;
                // When leading, candidates run from three-with-two down to single. The first valid
                // one, which ChooseCardsToPlay takes, is therefore a three-with-two whenever the
                // hand holds a triple and a pair of another value.
                case CardsStyle.Pass:
                    canPlayCard.AddRange(SearchThreeAndTwo(handCards));
                    canPlayCard.AddRange(SearchThreeAndOne(handCards));
                    canPlayCard.AddRange(SearchTrible(handCards));
                    canPlayCard.AddRange(SearchDouble(handCards));
                    canPlayCard.AddRange(SearchSingle(handCards));
                    break;
            }

            // Bombs and the rocket are appended after the ordinary candidates for every table
            // play, so they are chosen only when no earlier candidate survives the filter below.
            canPlayCard.AddRange(SearchBomb(handCards));
            canPlayCard.AddRange(SearchRocket(handCards));

            List<List<PokerCard>> canPlay = new List<List<PokerCard>>();
            // JudgeCards drops runs that are not valid straights, same-kind groups that are not
            // strictly higher, and bombs facing a rocket; a pair of the same rank as the table
            // pair fails the strictly-greater test.
            foreach (List<PokerCard> playing in canPlayCard) {
                if (CommonLogic.JudgeCards(lastCards, playing)) {
                    canPlay.Add(playing);
                }
            }
            return canPlay;
        }



        /// <summary>
        /// Builds every run of totalCount distinct values with consecutive raw values, one run per
        /// start index. Example: totalCount 5 and seven consecutive values give three runs,
        /// starting at indexes 0, 1 and 2; a gap ends the scan for that start.
        /// </summary>
        private IEnumerable<List<PokerCard>> SearchSimpleConnectors(List<PokerCard> handCards, int totalCount) {
            List<List<PokerCard>> canPlayCards = new List<List<PokerCard>>();
            List<List<PokerCard>> singleCards = SearchSingle(handCards);
            // With fewer distinct values than the run needs, no run can exist.
            if (singleCards.Count < totalCount)
                return canPlayCards;
            for (int i = 0; i < singleCards.Count; ++i) {

                // j advances from i while each next value is one raw step higher, and stops once
                // the run holds totalCount values or the list ends.
                int j = i;
                //判断顺子
                while (j < i + totalCount - 1 && j < (singleCards.Count - 1)) {
                    // Consecutive means consecutive raw enum values, King followed by Ace, not the
                    // game ranking that CompareCardsByValue sorts by. JudgeCards filters out any
                    // result that does not form a valid straight.
                    if (((int)singleCards[j][0].Value % 13 + 1) != (int)singleCards[j + 1][0].Value)
                        break;
                    j++;
                }
                //所有符合顺子规则的
                if (j - i + 1 == totalCount) {
                    List<PokerCard> connectors = new List<PokerCard>();
                    for (int index = j - totalCount + 1; index <= j; index++) {
                        connectors.AddRange(singleCards[index]);
                    }
                    canPlayCards.Add(connectors);
                }
            }
            return canPlayCards;
        }

        /// <summary>
        /// Same scan over one pair per value, looking for totalCount / 2 pairs; a six-card table
        /// play asks for three consecutive pairs.
        /// </summary>
        private IEnumerable<List<PokerCard>> SearchDoubleConnectors(List<PokerCard> handCards, int totalCount) {
            List<List<PokerCard>> canPlayCards = new List<List<PokerCard>>();
            List<List<PokerCard>> doubleCards = SearchDouble(handCards);
            // doubleCards.Count * 2 is the most cards the available pairs can supply.
            if (doubleCards.Count * 2 < totalCount)
                return canPlayCards;
            for (int i = 0; i < doubleCards.Count; ++i) {

                int j = i;
                //判断连对
                while (j < i + totalCount / 2 - 1 && j < (doubleCards.Count - 1)) {
                    if (((int)doubleCards[j][0].Value % 13 + 1) != (int)doubleCards[j + 1][0].Value)
                        break;
                    j++;
                }
                //所有符合连对规则的
                if (j - i + 1 == totalCount / 2) {
                    List<PokerCard> connectors = new List<PokerCard>();
                    for (int index = j - totalCount / 2 + 1; index <= j; index++) {
                        connectors.AddRange(doubleCards[index]);
                    }
                    canPlayCards.Add(connectors);
                }
            }
            return canPlayCards;
        }

        /// <summary>
        /// Same scan over one triple per value, totalCount / 3 triples long. GetCardsForChoice
        /// calls it only for a TribleConnectors table play, which has no attached cards.
        /// </summary>
        private IEnumerable<List<PokerCard>> SearchTribleConnectors(List<PokerCard> handCards, int totalCount) {
            List<List<PokerCard>> canPlayCards = new List<List<PokerCard>>();
            List<List<PokerCard>> tribleCards = SearchTrible(handCards);
            if (tribleCards.Count * 3 < totalCount)
                return canPlayCards;
            for (int i = 0; i < tribleCards.Count; ++i) {

                int j = i;
                //判断飞机
                while (j < i + totalCount / 3 - 1 && j < (tribleCards.Count - 1)) {
                    if (((int)tribleCards[j][0].Value % 13 + 1) != (int)tribleCards[j + 1][0].Value)
                        break;
                    j++;
                }
                //所有符合飞机规则的
                if (j - i + 1 == totalCount / 3) {
                    List<PokerCard> connectors = new List<PokerCard>();
                    for (int index = j - totalCount / 3 + 1; index <= j; index++) {
                        connectors.AddRange(tribleCards[index]);
                    }
                    canPlayCards.Add(connectors);
                }
            }
            return canPlayCards;
        }

        /// <summary>
        /// Joins every triple with every pair of a different value, triples in the outer loop, so
        /// the lowest triple's options come first. A pair may be taken from a larger group: with
        /// two triples in hand, each triple is offered with two cards of the other.
        /// </summary>
        private List<List<PokerCard>> SearchThreeAndTwo(List<PokerCard> handCards) {
            List<List<PokerCard>> canPlayCards = new List<List<PokerCard>>();
            List<List<PokerCard>> trible = SearchCardsOfSameKind(handCards, 3);//找出AI手里3张相同牌的牌型,作为带牌的主牌(如"999+88"中的"999")
            List<List<PokerCard>> doubleCards = SearchCardsOfSameKind(handCards, 2);//找出AI手里所有对牌
            foreach (List<PokerCard> mainTribleCards in trible) {
                foreach (List<PokerCard> pair in doubleCards) {
                    //确保找出的对牌与主牌3不等
                    if (mainTribleCards[0].Value == pair[0].Value)
                        continue;

                    List<PokerCard> mainTriAndPair = new List<PokerCard>(mainTribleCards);
                    //找到带牌的牌型("999+88"中的"88")
                    mainTriAndPair.AddRange(pair);
                    canPlayCards.Add(mainTriAndPair);
                }
            }
            return canPlayCards;
        }

        /// <summary>
        /// Same cross product with one card of every other value, so the attached single may be
        /// taken out of a pair or a triple.
        /// </summary>
        private List<List<PokerCard>> SearchThreeAndOne(List<PokerCard> handCards) {
            List<List<PokerCard>> canPlayCards = new List<List<PokerCard>>();
            List<List<PokerCard>> trible = SearchCardsOfSameKind(handCards, 3); //找出AI手里3张相同牌的牌型,作为带牌的主牌(如"999+7"中的"999")
            List<List<PokerCard>> single = SearchCardsOfSameKind(handCards, 1);//找出AI手里所有单牌

            foreach (List<PokerCard> mainTribleCards in trible) {
                foreach (List<PokerCard> substitutionSingleCards in single) {
                    //确保找出的单牌与主牌3不等
                    if (mainTribleCards[0].Value == substitutionSingleCards[0].Value)
                        continue;

                    List<PokerCard> mainTriAndSubSingleCard = new List<PokerCard>(mainTribleCards);
                    //找到带牌的牌型("999+7"中的"7")
                    mainTriAndSubSingleCard.AddRange(substitutionSingleCards);
                    canPlayCards.Add(mainTriAndSubSingleCard);
                }
            }
            return canPlayCards;
        }

        //搜索火箭
        private List<List<PokerCard>> SearchRocket(List<PokerCard> handCards) {
            // Only the last two cards are read after sorting, so the test relies on the two jokers
            // sorting to the end, black before red.
            List<List<PokerCard>> rockets = new List<List<PokerCard>>();
            handCards.Sort((a, b) => CardsHelper.CompareCardsByValue(a, b));
            // This guard also keeps index Count - 2 in range.
            if (handCards.Count >= 2) {
                if (handCards[handCards.Count - 1].Value == PokerValue.Red_Joker && handCards[handCards.Count - 2].Value == PokerValue.Black_Joker) {
                    List<PokerCard> rocket = new List<PokerCard> { handCards[handCards.Count - 2], handCards[handCards.Count - 1] };
                    rockets.Add(rocket);
                }
            }
            return rockets;
        }

        //查找相同牌型炸弹
        private List<List<PokerCard>> SearchBomb(List<PokerCard> handCards) {
            // A group of four can also be offered split up by the triple, pair and single
            // searches, because each of them takes the first cards of any large enough group.
            return SearchCardsOfSameKind(handCards, 4);
        }

        //查找相同牌型三条
        private List<List<PokerCard>> SearchTrible(List<PokerCard> cards) {
            return SearchCardsOfSameKind(cards, 3);
        }

        //查找相同牌型对牌
        private List<List<PokerCard>> SearchDouble(List<PokerCard> cards) {
            return SearchCardsOfSameKind(cards, 2);
        }

        //查找相同牌型单牌
        private List<List<PokerCard>> SearchSingle(List<PokerCard> cards) {
            return SearchCardsOfSameKind(cards, 1);
        }

        //查找相同牌型
        private List<List<PokerCard>> SearchCardsOfSameKind(List<PokerCard> cards, int count) {
            // Returns one group per distinct value that has at least count cards, holding the
            // first count of them, in sorted order. Example: count 2 on three 4s, one 7 and two 9s
            // yields one pair of 4s and one pair of 9s.
            List<List<PokerCard>> cardsOfSameKind = new List<List<PokerCard>>();
            // If the first card is Red_Joker, the match branch sets cardCount to 1, the same
            // result the else branch would give, so this start value changes nothing.
            PokerValue val = PokerValue.Red_Joker;
            int cardCount = 0;
            // The run counting below needs equal values to be adjacent; the sort reorders the
            // caller's list.
            cards.Sort((a, b) => CardsHelper.CompareCardsByValue(a, b));
            for (int i = 0; i < cards.Count; ++i) {
                if (cards[i].Value == val) {
                    ++cardCount;
                }
                else {
                    cardCount = 1;
                    val = cards[i].Value;
                }
                // This fires once per run. The while loop then skips the rest of the run, so a
                // value with more than count cards yields one group, not several.
                if (cardCount == count) {
                    List<PokerCard> Group = new List<PokerCard>();
                    for (int j = i - count + 1; j <= i; j++)
                        Group.Add(cards[j]);
                    cardsOfSameKind.Add(Group);
                    while (i != cards.Count - 1 && cards[i + 1].Value == val) ++i;
                }
            }
            return cardsOfSameKind;
        }
    }
}
