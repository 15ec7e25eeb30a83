/*
 * Card orientations that PokerCard turns into a rotation of its face.
 */
namespace PokerCards.Enums
{
    /// <summary>
    /// 扑克牌的朝向：Down为正立（南），Left与Up各转四分之一圈（西、东），Right倒立（北）
    /// </summary>
    public enum PokerUpDirection
    {
        Up,
        Down,
        Left,
        Right
    }
}
