/*
 * Holds one participant's hand, last played cards, lord flag, seat position and links to the
 * previous and next player. Cards enter the hand through AddSingleCard, which sets each card's
 * orientation from the seat and its visibility from the player type. Position and PlayerType
 * should therefore be set before dealing. The AI object is created on first access and bound to
 * this player.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using PokerCards;
using PokerCards.Enums;
using TwoToOnePokerGame.AILib;
using TwoToOnePokerGame.TwoOnOneLogic;

namespace TwoToOnePokerGame.Player
{
    [Serializable]
    public class GamePlayer
    {
        /// <summary>
        /// Only the type is set here, so the position stays at the enum default, West (value 0),
        /// until assigned.
        /// </summary>
        public GamePlayer(PlayerType playerType)
        {
            _playerType = playerType;
        }

        private PlayerType _playerType;
        private PlayerPosition _position;
        /// <summary>
        /// Neighbour links are null until assigned from outside; nothing here keeps LastPlayer and
        /// NextPlayer consistent with each other.
        /// </summary>
        private GamePlayer _lastPlayer;
        private GamePlayer _nextPlayer;
        /// <summary>
        /// Cards returns this same list instance, so callers that modify it change the hand
        /// directly and bypass AddSingleCard's card setup.
        /// </summary>
        private List<PokerCard> _cards = new List<PokerCard>();
        /// <summary>
        /// The setter replaces the whole list rather than copying into it, so the player then
        /// shares the list the caller passed.
        /// </summary>
        private List<PokerCard> _lastPlayedCards = new List<PokerCard>();
        private bool _isLord = false;

        /// <summary>
        /// 玩家拥有的纸牌
        /// </summary>
        public List<PokerCard> Cards
        {
            get { return _cards; }
        }

        /// <summary>
        /// 玩家上一次打出的牌
        /// </summary>
        public List<PokerCard> LastPlayedCards
        {
            get { return _lastPlayedCards; }
            set { _lastPlayedCards = value; }
        }

        /// <summary>
        /// 玩家类型，后续编程应该尽量避免使用这个属性来控制业务逻辑
        /// </summary>
        public PlayerType PlayerType
        {
            get { return _playerType; }
            set { _playerType = value; }
        }

        /// <summary>
        /// 玩家的位置
        /// </summary>
        public PlayerPosition Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// 指定玩家是否地主，这个属性只能被GameHelper类来设置
        /// </summary>
        public bool IsLord
        {
            get { return _isLord; }
            set { _isLord = value; }
        }


        /// <summary>
        /// 该玩家的上一位玩家
        /// </summary>
        public GamePlayer LastPlayer
        {
            get { return _lastPlayer; }
            set { _lastPlayer = value; }
        }

        /// <summary>
        /// 该玩家的下一位玩家
        /// </summary>
        public GamePlayer NextPlayer
        {
            get { return _nextPlayer; }
            set { _nextPlayer = value; }
        }

        /// <summary>
        /// Assigning null through AILogic does not leave the player without AI, because the next
        /// read builds a fresh AI for this player.
        /// </summary>
        private AI ai = null;
        /// <summary>
        /// 该玩家的AI对象
        /// </summary>
        public AI AILogic
        {
            get
            {
                if (ai == null)
                    ai = new AI(this);

                return ai;
            }
            set { ai = value; }
        }

        /// <summary>
        /// 为指定玩家加一张牌
        /// </summary>
        /// <param name="card"></param>
        public virtual void AddSingleCard(PokerCard card)
        {
            // Direction and status are applied once, as the card is added, so later changes to
            // Position or PlayerType do not update cards already held.
            SetCardUpDirection(card);
            SetCardStatus(card);
            _cards.Add(card);
        }

        /// <summary>
        /// 从该玩家手上移除一张牌
        /// </summary>
        /// <param name="card"></param>
        public virtual void RemoveSingleCard(PokerCard card)
        {
            // List.Remove drops the first element equal to the card and does nothing if the card
            // is not in the hand.
            _cards.Remove(card);
        }

        /// <summary>
        /// 将玩家手上的牌按点数进行排序
        /// </summary>
        public virtual void SortCards()
        {
            // This sorts in place with CardsHelper.CompareCardsByValue; List.Sort is not stable,
            // so cards the comparer treats as equal may swap places.
            _cards.Sort(CardsHelper.CompareCardsByValue);
        }

        /// <summary>
        /// 根据玩家在场上的位置来设定卡牌方向
        /// </summary>
        /// <param name="card"></param>
        protected virtual void SetCardUpDirection(PokerCard card)
        {
            // For example, a West seat turns cards Left and a North seat turns them Right; any
            // other value leaves UpDirection unchanged.
            switch (_position)
            {
                case PlayerPosition.East:
                    card.UpDirection = PokerUpDirection.Up;
                    break;
                case PlayerPosition.West:
                    card.UpDirection = PokerUpDirection.Left;
                    break;
                case PlayerPosition.South:
                    card.UpDirection = PokerUpDirection.Down;
                    break;
                case PlayerPosition.North:
                    card.UpDirection = PokerUpDirection.Right;
                    break;
            }
        }

        /// <summary>
        /// 根据玩家的类型设定卡牌的状态，包括明牌、正面、是否可选择，是否可响应
        /// </summary>
        /// <param name="card"></param>
        private void SetCardStatus(PokerCard card)
        {
            // CPU cards are dealt face down and Human cards face up; neither can be selected or
            // respond at this point.
            switch (_playerType)
            {
                case PlayerType.CPU:
                    card.IsFaceUp = false;
                    card.CanSelect = false;
                    card.HasResponse = false;
                    break;
                case PlayerType.Human:
                    card.IsFaceUp = true;
                    card.CanSelect = false;
                    card.HasResponse = false;
                    break;
            }
        }
    }
}
