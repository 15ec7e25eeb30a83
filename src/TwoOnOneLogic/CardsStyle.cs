/*
 * Lists the combination styles used to classify a play of cards, from single cards through
 * connectors, bombs and planes.
 */
using System;
using PokerCards;

namespace TwoToOnePokerGame.TwoOnOneLogic
{
    public enum CardsStyle
    {
        Single,
        Double,
        Trible,
        Pass,
        Bomb,
        Rocket,
        ThreeAndOne,
        ThreeAndTwo,
        SimpleConnectors,
        DoubleConnectors,
        TribleConnectors,
        FourAndTwo,
        Plane,
        Error
    }
}
