/*
 * Seats at the table; numeric values run West, South, East, North.
 */
using System;

namespace TwoToOnePokerGame.Player
{
    [Serializable]
    public enum PlayerPosition
    {
        West = 0,
        East = 2,
        South = 1,
        North = 3
    }
}
