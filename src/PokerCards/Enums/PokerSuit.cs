/*
 * Card suits; each integer value indexes PokerCard's suit-symbol table, with Joker last.
 */
namespace PokerCards.Enums
{
    /// <summary>
    /// 扑克牌的花色；大小王的花色为Joker
    /// </summary>
    public enum PokerSuit
    {
        Spades = 0,
        Hearts = 1,
        Clubs = 2,
        Diamonds = 3,
        Joker = 4
    }
}
