/*
 * End-of-game dialog: MessageStr also writes its text into txtMessage, one button starts a new
 * game on the parent window and closes, and the other shuts the application down.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TwoToOnePokerGame
{
    public partial class FormWinGame : DialogWindowBase
    {
        public FormWinGame()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ParentWindow must be set to the MainForm beforehand, or the cast or the call throws.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            ((MainForm)ParentWindow).StartNewGame();
            Close();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }

        public override string MessageStr
        {
            set
            {
                txtMessage.Text = value;
                base.MessageStr = value;
            }
            get
            {
                return base.MessageStr;
            }
        }
    }
}
