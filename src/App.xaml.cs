using System.Windows;

namespace TwoToOnePokerGame
{
    public partial class App : Application
    {

    }
}
