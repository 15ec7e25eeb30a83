/*
 * Card ranks whose integer values PokerCard prints directly for Two through Ten.
 */
namespace PokerCards.Enums
{
    /// <summary>
    /// 扑克牌的点数，A为1，K为13，小王14，大王15
    /// </summary>
    public enum PokerValue
    {
        Ace = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8,
        Nine = 9,
        Ten = 10,
        Jack = 11,
        Queen = 12,
        King = 13,
        /// <summary>
        /// Both jokers rank above King and are drawn with text labels instead of a number.
        /// </summary>
        Black_Joker = 14,
        Red_Joker = 15
    }
}
