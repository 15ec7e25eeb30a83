/*
 * Player kinds; GamePlayer deals Human cards face up and CPU cards face down.
 */
using System;

namespace TwoToOnePokerGame.Player
{
    [Serializable]
    public enum PlayerType
    {
        CPU,
        Human
    }
}
