/*
 * Lists the game stages, covering dealing with and without sorting, lord election, waiting for and
 * playing cards, and game end.
 */
namespace TwoToOnePokerGame
{
    public enum GameStatus
    {
        NewGame,
        DealedCardsWithNoSort,
        DealedCardsWithSort,
        LordElected,
        DealedCardsToLordWithNoSort, 
        WaitingForPlayerToPlayCards,
        CardsPlayedWithNoSort,
        CardsPlayedWithSort,
        GamdOver
                
    }
}
