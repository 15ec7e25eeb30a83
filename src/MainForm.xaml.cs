/*
 * Runs a three-player card game in a WPF window, with one human seat (South, index 1) and two CPU
 * seats (East, index 0; West, index 2), and a lord chosen after the deal. GameStatusProcess is a
 * state machine: each state schedules one step through SetTimeOut and sets the next state, and
 * most steps end by calling GameStatusProcess again, so the game advances as a chain of one-shot
 * dispatcher timers. The chain pauses at two points, the lord buttons and the human's play button,
 * and their click handlers resume it. All steps share the window's fields: Players, CurrentPlayer,
 * LastPlayedCards (the cards to beat), PassTimes and LordCards.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using PokerCards;
using PokerCards.Enums;
using TwoToOnePokerGame.Player;
using TwoToOnePokerGame.TwoOnOneLogic;

namespace TwoToOnePokerGame
{
    /// <summary>
    /// Interaction logic for MainForm.xaml
    /// </summary>
    public partial class MainForm : Window
    {
        #region 变量定义
        /// <summary>
        /// Empty delegate type for Refresh, which needs something to queue on the dispatcher.
        /// </summary>
        private delegate void NoArgDelegate();
        /// <summary>
        /// 当前游戏状态
        /// </summary>
        public GameStatus CurrentGameStatus;
        /// <summary>
        /// 游戏中玩家列表
        /// </summary>
        public List<GamePlayer> Players = new List<GamePlayer>
        {
             new GamePlayer(PlayerType.CPU){Position=PlayerPosition.East},
             new GamePlayer(PlayerType.Human){Position=PlayerPosition.South},
             new GamePlayer(PlayerType.CPU){Position=PlayerPosition.West}
        };
        /// <summary>
        /// 玩家出牌列表
        /// </summary>
        public List<PokerCard> LastPlayedCards;
        /// <summary>
        /// 定义扑克牌的发牌堆
        /// </summary>
        public List<PokerCard> Deck = new List<PokerCard>();
        /// <summary>
        /// 定义牌桌上代表地主抢牌后拿到的底牌
        /// </summary>
        public List<PokerCard> LordCards = new List<PokerCard>();
        /// <summary>
        /// 定义当前玩家
        /// </summary>
        public GamePlayer CurrentPlayer = null;
        /// <summary>
        /// 字面意思，连续Pass次数
        /// </summary>
        public int PassTimes = 0;
        /// <summary>
        /// 等待触发的计时器，开始新游戏时停止它
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _pendingTimer = null;
        #endregion 变量定义

        /// <summary>
        /// Builds the window from its XAML; no game starts until StartNewGame is called, as button4
        /// does.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }

        #region 自定义辅助函数
        /// <summary>
        /// Blocks until the dispatcher has run all queued work above Loaded priority, which
        /// includes layout and rendering, by invoking an empty delegate at Loaded priority; changes
        /// to obj can then show before the caller goes on.
        /// </summary>
        public static void Refresh(DependencyObject obj)
        {
            obj.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Loaded, new NoArgDelegate(delegate { }));
        }

        /// <summary>
        /// Left offset that centres one card on CanvasTable: for a table 800 wide and a card 100
        /// wide (example values), (800 - 100) / 2 = 350. It reads ActualWidth, which is 0 until the
        /// canvas has been laid out.
        /// </summary>
        public double CenterX
        {
            get
            {
                return (this.CanvasTable.ActualWidth - PokerCard.PokerWidth) / 2;
            }
        }
        /// <summary>
        /// Same centring for the top offset, from ActualHeight and PokerCard.PokerHeight.
        /// </summary>
        public double CenterY
        {
            get
            {
                return (this.CanvasTable.ActualHeight - PokerCard.PokerHeight) / 2;
            }
        }

        /// <summary>
        /// 开始新游戏
        /// </summary>
        public void StartNewGame()
        {
            // The previous game's pending callback would otherwise run beside the new chain.
            if (_pendingTimer != null)
                _pendingTimer.Stop();
            // The state must be NewGame before GameStatusProcess runs, so the chain restarts from
            // the deal whatever state the stopped game was in.
            CurrentGameStatus = GameStatus.NewGame;
            GameStatusProcess();
        }

        /// <summary>
        /// 重置界面
        /// </summary>
        private void InitializeGame()
        {
            // Deck is emptied here and then replaced by a new list in InitializeDeck.
            Deck.Clear();
            //删除场上残留牌
            for (var i = CanvasTable.Children.Count - 1; i >= 0; i--)
            {
                // Only card elements are removed, and going backwards keeps the remaining indexes
                // valid while removing.
                if (CanvasTable.Children[i] is PokerCard)
                {
                    CanvasTable.Children.RemoveAt(i);
                }
            }
            LordCards.Clear();
            // A null LastPlayedCards means there is nothing to beat, so the first play of the game
            // is free.
            LastPlayedCards = null;
            PassTimes = 0;
            // The old players are reset before being dropped so their pass labels are hidden;
            // SetPassText maps their index in the old list to the East, South and West labels.
            foreach (var p in Players)
            {
                p.Cards.Clear();
                p.IsLord = false;
                p.LastPlayedCards.Clear();
                SetPassText(Players.IndexOf(p), false);
            }
            SetPlayCardsButton(false);
            SetElectLordButton(false);
            // Clears the highlight and CurrentPlayer while they still point into the old list.
            SetCurrentPlayer(null);
            // Fresh players replace the old ones, so any stored reference to an old GamePlayer no
            // longer matches Players.IndexOf.
            Players = new List<GamePlayer>
            {
                new GamePlayer(PlayerType.CPU){Position=PlayerPosition.East},
                new GamePlayer(PlayerType.Human){Position=PlayerPosition.South},
                new GamePlayer(PlayerType.CPU){Position=PlayerPosition.West}
            };
            // Links the seats in a ring East -> West -> South -> East for NextPlayer, with
            // LastPlayer going the other way; GetNextPlayer computes the same order from indexes.
            Players[0].NextPlayer = Players[2];
            Players[0].LastPlayer = Players[1];
            Players[1].NextPlayer = Players[0];
            Players[1].LastPlayer = Players[2];
            Players[2].NextPlayer = Players[1];
            Players[2].LastPlayer = Players[0];
        }
        /// <summary>
        /// 清除一轮出牌
        /// </summary>
        private void ClearOneRound()
        {
            // Ends a trick: each player's last played cards are hidden but stay in that player's
            // LastPlayedCards until their next PlayCards collapses and clears them.
            foreach (var p in Players)
            {
                foreach (var c in p.LastPlayedCards)
                {
                    c.Visibility = Visibility.Hidden;
                }
                this.SetPassText(Players.IndexOf(p), false);
            }
            // Emptying the shared list lets the next player lead with nothing to beat. This is the
            // same list object last handed to PlayCards, so that list is emptied too.
            this.LastPlayedCards.Clear();
            this.PassTimes = 0;
        }

        /// <summary>
        /// 牌堆洗牌
        /// </summary>
        private void InitializeDeck()
        {
            // Builds a shuffled 54-card deck by putting each new card into a random free slot of a
            // 54-slot array.
            PokerCard[] cards = new PokerCard[54];
            var cardPositions = new bool[54];
            for (int i = 0; i < 54; i++) cardPositions[i] = false;

            Random random = new Random();
            // position is drawn once here, and each later card redraws until it hits a free slot,
            // so the last cards may need many draws.
            for (int j = 0, key = 0, position = random.Next(54); j < 5; j++)
            {
                for (int k = 1; k <= 15; k++)
                {
                    PokerSuit suit = (PokerSuit)j;
                    PokerValue pokerValue = (PokerValue)k;
                    // Non-Joker suits keep values up to King and the Joker suit keeps only values
                    // above King. Skipped pairs use no key, so kept cards are named Poker0, Poker1
                    // and so on in order.
                    if ((suit == PokerSuit.Joker && pokerValue <= PokerValue.King) || (suit != PokerSuit.Joker && pokerValue > PokerValue.King))
                    {
                        continue;
                    }
                    // Names must be unique, because ShuffleAndDealCards registers each one so
                    // storyboards can target the card by name.
                    var card = new PokerCard(suit, pokerValue)
                    {
                        Name = "Poker" + key++,
                        IsFaceUp = false,
                        CanSelect = false,
                        HasResponse = false
                    };
                    while (cardPositions[position]) position = random.Next(54);
                    cards[position] = card;
                    cardPositions[position] = true;
                }
            }
            // Deck order is the random slot order, and dealing takes the slots in sequence.
            Deck = cards.ToList<PokerCard>();
        }

        /// <summary>
        /// 查询代表地主的玩家的索引
        /// </summary>
        /// <returns>代表地主玩家的索引</returns>
        private int FindLordIndex()
        {
            // Returns 3 when no player is lord, which is not a valid Players index, so callers
            // must run after a lord button has set one.
            var i = 0;
            for (i = 0; i < 3; i++)
            {
                if (Players[i].IsLord)
                {
                    break;
                }
            }
            return i;
        }
        /// <summary>
        /// 获取下一个玩家
        /// </summary>
        /// <returns>下一个玩家</returns>
        private GamePlayer GetNextPlayer()
        {
            // Steps one index down with wrap: South (1) to East (0), East (0) to West (2), West
            // (2) to South (1). Adding 3 keeps the value non-negative before the %.
            return Players[(Players.IndexOf(CurrentPlayer) - 1 + 3) % 3];
        }
        /// <summary>
        /// 添加超时处理
        /// </summary>
        /// <param name="delayTime"></param>
        /// <param name="handler"></param>
        private void SetTimeOut(double delayTime, EventHandler handler)
        {
            //产生一个计时器
            var defaultDispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            //设置计时器的时间间隔
            defaultDispatcherTimer.Interval = TimeSpan.FromSeconds(delayTime);
            //设置计时器处于暂停状态
            defaultDispatcherTimer.IsEnabled = false;
            // A DispatcherTimer keeps firing every interval until stopped, so every handler passed
            // here stops its sender timer first. An interval of 0 runs on the next dispatcher
            // pass. The game chain keeps one timer pending at a time, kept so StartNewGame can
            // stop it.
            defaultDispatcherTimer.Tick += handler;
            _pendingTimer = defaultDispatcherTimer;
            //启动
            defaultDispatcherTimer.Start();
        }

        /// <summary>
        /// 弹出窗口
        /// </summary>
        /// <param name="windowName">弹出窗口名称</param>
        /// <param name="Message">弹出窗口消息</param>
        private void ShowWindow(string windowName, string Message)
        {
            // Looks up the dialog type by name in this assembly as "<assembly name>.<windowName>";
            // an unknown name, or a type not derived from DialogWindowBase, gives null and nothing
            // is shown.
            var assembly = Assembly.GetAssembly(GetType());
            var assemblyName = assembly.GetName().Name;
            var dialog = assembly.CreateInstance(assemblyName + @"." + windowName) as DialogWindowBase;
            if (dialog != null)
            {
                // The main window is dimmed only while the modal dialog is open; ShowDialog
                // returns when the dialog closes, and full opacity is then restored.
                this.Opacity = 0.6;
                dialog.ParentWindow = this;
                dialog.MessageStr = Message;
                dialog.ShowDialog();
                this.Opacity = 1;
            }
        }
        #endregion 自定义辅助函数
        
        #region 扑克牌移动动画
        /// <summary>
        /// 牌局处于初始状态的动画，左右两边牌堆牌位置
        /// </summary>
        public double NewCardPositionX(PlayerPosition position)
        {
            // Deal target for the next card of a seat, read before the card is added. East and
            // West use a fixed X, while South spreads by hand size: the human's 1st card (count 0)
            // goes to -225 and the 17th (count 16) to 175.
            switch (position)
            {
                case PlayerPosition.East:
                    return 550;
                case PlayerPosition.West:
                    return -530;
                case PlayerPosition.South:
                    return (Players[1].Cards.Count - 9) * 25;
            }
            return 0;
        }

        /// <summary>
        /// 牌局处于初始状态的动画，上下牌堆牌位置
        /// </summary>
        public double NewCardPositionY(PlayerPosition position)
        {
            // East stacks downward as its hand grows: (15 - count - 10) * 25 gives 125 at count 0
            // and -275 at count 16. West goes the other way, from -275 at count 0 to 125 at count
            // 16. South uses a fixed Y.
            switch (position)
            {
                case PlayerPosition.East:
                    return (15 - Players[0].Cards.Count - 10) * 25;
                case PlayerPosition.West:
                    return (Players[2].Cards.Count - 11) * 25;
                case PlayerPosition.South:
                    return 350;
            }
            return 0;
        }
        /// <summary>
        /// 牌排序以后的位置，左右牌堆牌位置
        /// </summary>
        /// <param name="position">玩家位置</param>
        /// <param name="index">当前index</param>
        /// <returns></returns>
        public double GetCardPositionX(PlayerPosition position, int index)
        {
            // Same layout as NewCardPositionX, but by the card's index in the sorted hand; for
            // example, a lord's 20 cards at South span (0 - 9) * 25 = -225 to (19 - 9) * 25 = 250.
            switch (position)
            {
                case PlayerPosition.East:
                    return 550;
                case PlayerPosition.West:
                    return -530;
                case PlayerPosition.South:
                    return (index - 9) * 25;
            }
            return 0;
        }
        /// <summary>
        /// 牌排序以后的位置，上下牌堆牌位置
        /// </summary>
        /// <param name="position">玩家位置</param>
        /// <param name="index">index</param>
        /// <returns></returns>
        public double GetCardPositionY(PlayerPosition position, int index)
        {
            // Sorted-hand version of NewCardPositionY: East index 0 sits at 125 and West index 0
            // at -275.
            switch (position)
            {
                case PlayerPosition.East:
                    return (15 - index-10) * 25;
                case PlayerPosition.West:
                    return (index - 11) * 25;
                case PlayerPosition.South:
                    return 350;
            }
            return 0;
        }
        /// <summary>
        /// 出牌排序以后的位置，左右牌堆牌位置
        /// </summary>
        /// <param name="position">玩家位置</param>
        /// <param name="index">index</param>
        /// <returns></returns>
        public double GetPlayingCardPositionX(PlayerPosition position, int index)
        {
            // Where played cards land: East and West move in toward the centre at X 400 and -400,
            // while South spreads across X with index 0 at -125.
            switch (position)
            {
                case PlayerPosition.East:
                    return 400;
                case PlayerPosition.West:
                    return -400;
                case PlayerPosition.South:
                    return (index - 5) * 25;
            }
            return 0;
        }
        /// <summary>
        /// 出牌排序以后的位置，上下牌堆牌位置
        /// </summary>
        /// <param name="position">玩家位置</param>
        /// <param name="index">index</param>
        /// <returns></returns>
        public double GetPlayingCardPositionY(PlayerPosition position, int index)
        {
            // East and West spread played cards along Y from (0 - 5) * 25 = -125, and South's
            // cards land at Y 150.
            switch (position)
            {
                case PlayerPosition.East:
                    return (index - 5) * 25;
                case PlayerPosition.West:
                    return (index - 5) * 25;
                case PlayerPosition.South:
                    return 150;
            }
            return 0;
        }
        /// <summary>
        /// 动画，控制扑克牌移动进行排序
        /// </summary>
        /// <param name="player">玩家</param>
        private void AnimateSortCard(GamePlayer player)
        {
            var animations = new Storyboard();
            for (var i = 0; i < player.Cards.Count; i++)
            {
                // Removing and re-adding each card in sorted order puts it last among the canvas
                // children, so later cards draw over earlier ones and the overlap follows the
                // sort.
                this.CanvasTable.Children.Remove(player.Cards[i]);
                this.CanvasTable.Children.Add(player.Cards[i]);
                // Read in the argument order used in ShuffleAndDealCards (start, then length),
                // each card starts after 50 ms with zero length, so it jumps into place.
                animations.Children.Add(player.Cards[i].GetXMoveAnimation(player.Cards[i].Name,
                    TimeSpan.FromMilliseconds(50), TimeSpan.FromMilliseconds(0), GetCardPositionX(player.Position, i)));
                animations.Children.Add(player.Cards[i].GetYMoveAnimation(player.Cards[i].Name,
                    TimeSpan.FromMilliseconds(50), TimeSpan.FromMilliseconds(0), GetCardPositionY(player.Position, i)));
            }
            // Passing this resolves the card names registered in the window's name scope.
            animations.Begin(this);
        }

        private void AnimatePlayingCards(GamePlayer player, List<PokerCard> playingCards)
        {
            var animations = new Storyboard();
            // A null or empty selection is a pass: only the seat's pass label is shown, and no
            // card moves.
            if (playingCards == null || playingCards.Count == 0)
            {
                this.SetPassText(this.Players.IndexOf(player), true);
            }
            else
            {
                for (var i = 0; i < playingCards.Count; i++)
                {
                    var card = playingCards[i];
                    // Re-adding puts the played cards above the hand cards on the canvas.
                    this.CanvasTable.Children.Remove(card);
                    this.CanvasTable.Children.Add(card);
                    // Each card starts 50 ms after the previous one and moves for 100 ms; for
                    // example, the third card (i = 2) starts at 100 ms.
                    animations.Children.Add(card.GetXMoveAnimation(card.Name,
                        TimeSpan.FromMilliseconds(i * 50), TimeSpan.FromMilliseconds(100), GetPlayingCardPositionX(player.Position, i)));
                    animations.Children.Add(card.GetYMoveAnimation(card.Name,
                        TimeSpan.FromMilliseconds(i * 50), TimeSpan.FromMilliseconds(100), GetPlayingCardPositionY(player.Position, i)));
                }
                animations.Begin(this);
            }
        }
        #endregion 扑克牌移动动画
        #region UI界面控制
        /// <summary>
        /// UI界面文字显示
        /// </summary>
        /// <param name="index">玩家index</param>
        /// <param name="isDisplayd">是否显示</param>
        private void SetPassText(int index, bool isDisplayd)
        {
            TextBlock textBlock = null;
            // The index follows Players order: 0 East, 1 South, 2 West. Any other index, such as
            // -1 from IndexOf on a player not in the list, is ignored.
            switch (index)
            {
                case 0://东
                    textBlock = this.txtPass0;
                    break;
                case 1://南
                    textBlock = this.txtPass1;
                    break;
                case 2://西
                    textBlock = this.txtPass2;
                    break;
                default:
                    return;
            }
            if (isDisplayd)
                textBlock.Visibility = Visibility.Visible;
            else
                textBlock.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 出牌时选中玩家的边框处于明显显示状态，其余玩家处于不明显显示状态以示区分
        /// </summary>
        /// <param name="player">玩家</param>
        private void SetCurrentPlayer(GamePlayer player)
        {
            // A null player gives index -1, so all three borders lose the active style.
            var index = 0;
            if (player == null)
                index = -1;
            else
                index = Players.IndexOf(player);
            // FindResource throws if no resource with this key can be found.
            var activeBorderStyle = this.FindResource("ActiveCardsContainer") as Style;
            playerBorder0.Style = null;
            playerBorder1.Style = null;
            playerBorder2.Style = null;
            switch (index)
            {
                case 0:
                    playerBorder0.Style = activeBorderStyle;
                    break;
                case 1:
                    playerBorder1.Style = activeBorderStyle;
                    break;
                case 2:
                    playerBorder2.Style = activeBorderStyle;
                    break;
            }
            // CurrentPlayer is also assigned directly in GameStatusProcess and
            // NextPlayerPlayCards; the highlight follows only when RequestCards calls this method.
            CurrentPlayer = player;
        }

        /// <summary>
        /// 设置出牌按钮AND扑克牌可选状态
        /// </summary>
        private void SetHumanPlayingCards()
        {
            // Only the human's hand (index 1) is made selectable, and btn_PlayCards_Click reads
            // the selection back.
            foreach (var c in Players[1].Cards)
            {
                c.CanSelect = true;
                c.HasResponse = true;
            }
            SetPlayCardsButton(true);
        }
        /// <summary>
        /// 设置出牌按钮是否显示
        /// </summary>
        /// <param name="isVisible">按钮是否显示</param>
        private void SetPlayCardsButton(bool isVisible)
        {
            if (isVisible)
            {
                btn_PlayCards.Visibility = Visibility.Visible;
            }
            else
            {
                btn_PlayCards.Visibility = Visibility.Collapsed;
            }
        }
 
        /// <summary>
        /// 设置选择地主并显示选择地主按钮
        /// </summary>
        private void SetElectLordButton(bool isVisible)
        {
            // Both lord choice buttons are shown or hidden together; while they are shown, the
            // chain waits until one is clicked.
            if (isVisible)
            {
                btn_BeLord.Visibility = Visibility.Visible;
                btn_NotBeLord.Visibility = Visibility.Visible;
            }
            else
            {
                btn_BeLord.Visibility = Visibility.Collapsed;
                btn_NotBeLord.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 状态转换
        /// </summary>
        public void GameStatusProcess()
        {
            // Each case sets the next state right after scheduling its step, so when that step
            // calls this method again the following case runs. Path: deal; 6 s later sort all
            // hands; 1 s later show the lord buttons and wait; after a click, give the bottom
            // cards to the lord and sort that hand; then loop: 1 s later ask CurrentPlayer to
            // play, 0.3 s later sort that hand, then end the game or move to the next seat.
            switch (CurrentGameStatus)
            {
                case GameStatus.NewGame:
                    SetTimeOut(0, ShuffleAndDealCards);
                    CurrentGameStatus = GameStatus.DealedCardsWithNoSort;
                    break;
                case GameStatus.DealedCardsWithNoSort:
                    // 6 s covers the deal animation, because the last bottom card (i = 53) starts
                    // at 5.3 s and ends at 5.5 s.
                    SetTimeOut(6, SortCardsForAll);
                    CurrentGameStatus = GameStatus.DealedCardsWithSort;
                    break;
                case GameStatus.DealedCardsWithSort:
                    // ElectLord does not call back into this method. A lord button click does, and
                    // that call handles the LordElected case.
                    SetTimeOut(1, ElectLord);
                    CurrentGameStatus = GameStatus.LordElected;
                    break;
                case GameStatus.LordElected:
                    SetElectLordButton(false);
                    // The lord plays first; the border highlight is applied later by RequestCards.
                    CurrentPlayer = Players[FindLordIndex()];
                    SetTimeOut(0, DealCardsToLord);
                    CurrentGameStatus = GameStatus.DealedCardsToLordWithNoSort;
                    break;
                case GameStatus.DealedCardsToLordWithNoSort:
                    SetTimeOut(0, SortCardsForCurrentPlayer);
                    CurrentGameStatus = GameStatus.WaitingForPlayerToPlayCards;
                    break;
                case GameStatus.WaitingForPlayerToPlayCards:
                    // RequestCards either pauses for the human's play button or plays for a CPU,
                    // and both paths come back here through PlayCards.
                    SetTimeOut(1, RequestCards);
                    CurrentGameStatus = GameStatus.CardsPlayedWithNoSort;
                    break;
                case GameStatus.CardsPlayedWithNoSort:
                    SetTimeOut(0.3, SortCardsForCurrentPlayer);
                    CurrentGameStatus = GameStatus.CardsPlayedWithSort;
                    break;
                case GameStatus.CardsPlayedWithSort:
                    // A player with no cards left has played out, so the game ends; CurrentPlayer
                    // is still the player who just played.
                    if (CurrentPlayer.Cards.Count == 0)
                    {
                        SetTimeOut(0, GameOver);
                        CurrentGameStatus = GameStatus.GamdOver;
                    }
                    else
                    {
                        // Two passes in a row mean both other seats declined, so the trick is
                        // cleared first. Example: East plays, West passes (1), South passes (2);
                        // the round is cleared, and East, next after South, leads freely.
                        if (PassTimes == 2)
                        {
                            ClearOneRound();
                        }
                        this.SetTimeOut(0, NextPlayerPlayCards);
                        CurrentGameStatus = GameStatus.WaitingForPlayerToPlayCards;
                    }
                    break;
                // The end state schedules nothing, so the chain stops until StartNewGame.
                case GameStatus.GamdOver:
                    break;
                default:
                    // Any other status value is not handled and throws.
                    throw new Exception("程序仍在调试阶段，出现未处理的异常");
            }
        }
        #endregion  UI界面控制
        #region 事件处理
        /// <summary>
        /// 发牌以及发牌动画
        /// </summary>
        /// <param name="sender">调用控件</param>
        /// <param name="e">自定义参数</param>
        private void ShuffleAndDealCards(object sender, EventArgs e)
        {
            ((System.Windows.Threading.DispatcherTimer)sender).Stop();
            // The timer was stopped above so it cannot fire again; the game state and the deck are
            // rebuilt before any card is shown.
            this.InitializeGame();
            this.InitializeDeck();
            // A new name scope drops the names registered in the previous game. RegisterName
            // throws on a name that is already registered, and card names repeat every game.
            NameScope.SetNameScope(this, new NameScope());
            // Clears every child of the table, then places all 54 cards face down at its centre.
            this.CanvasTable.Children.Clear();
            foreach (var c in Deck)
            {
                this.CanvasTable.Children.Add(c);
                Canvas.SetLeft(c, this.CenterX);
                Canvas.SetTop(c, this.CenterY);
                this.RegisterName(c.Name, c);
            }
            var dealCards = new Storyboard();
            // Deals the first 51 cards round-robin, 17 per seat: card i goes to Players[i % 3],
            // starting at i * 100 ms for 200 ms; for example, card 4 goes to South at 400 ms.
            // Targets are read before AddSingleCard, so the count gives the card's place in the
            // hand.
            for (int i = 0; i < 51; i++)
            {
                var card = Deck[i];
                var beginTime = TimeSpan.FromMilliseconds(i * 100);
                var duration = TimeSpan.FromMilliseconds(200);
                var positionX = this.NewCardPositionX(Players[i % 3].Position);
                var positionY = this.NewCardPositionY(Players[i % 3].Position);
                Players[i % 3].AddSingleCard(card);
                dealCards.Children.Add(card.GetYMoveAnimation(card.Name, beginTime, duration, positionY));
                dealCards.Children.Add(card.GetXMoveAnimation(card.Name, beginTime, duration, positionX));
            }
            dealCards.Begin(this);
            LordCards.Clear();
            // The last three cards become the bottom cards for the lord. For i = 51, 52 and 53
            // they move to X -150, 0 and 150 at Y -300, the same spots where DealCardsToLord later
            // places face-up copies.
            for (var i = 51; i < 54; i++)
            {
                var card = this.Deck[i];
                this.LordCards.Add(card);
                dealCards.Children.Add(card.GetYMoveAnimation(card.Name, TimeSpan.FromMilliseconds(i * 100),
                    TimeSpan.FromMilliseconds(200), -300));
                dealCards.Children.Add(card.GetXMoveAnimation(card.Name, TimeSpan.FromMilliseconds(i * 100),
                    TimeSpan.FromMilliseconds(200), (i - 52) * 150));
            }
            dealCards.Begin(this);
            // Advances to the sort step, which fires 6 s later.
            GameStatusProcess();
        }
        /// <summary>
        /// 为所有玩家的手牌排序
        /// </summary>
        /// <param name="sender">调用控件</param>
        /// <param name="e">自定义参数</param>
        private void SortCardsForAll(object sender, EventArgs e)
        {
            ((System.Windows.Threading.DispatcherTimer)sender).Stop();
            // Sorts each seat's hand and moves its cards to their sorted places.
            foreach (var p in Players)
            {
                p.SortCards();
                AnimateSortCard(p);
            }
            GameStatusProcess();
        }
        /// <summary>
        /// 为当前玩家的手牌排序
        /// </summary>
        /// <param name="sender">调用控件</param>
        /// <param name="e">自定义参数</param>
        private void SortCardsForCurrentPlayer(object sender, EventArgs e)
        {
            ((System.Windows.Threading.DispatcherTimer)sender).Stop();
            // With no current player the sort is skipped, but the chain still advances.
            if (CurrentPlayer != null)
            {
                CurrentPlayer.SortCards();
                AnimateSortCard(CurrentPlayer);
            }
            GameStatusProcess();
        }
        /// <summary>
        /// 发牌之后开始抢地主，显示抢地主按钮
        /// </summary>
        /// <param name="sender">调用控件</param>
        /// <param name="e">自定义参数</param>
        private void ElectLord(object sender, EventArgs e)
        {
            ((System.Windows.Threading.DispatcherTimer)sender).Stop();
            // This step only shows the buttons; the chain resumes from btn_BeLord_Click or
            // btn_NotBeLord_Click.
            SetElectLordButton(true);
        }
        /// <summary>
        /// 发底牌，给抢到地主的玩家发底牌并添加在玩家手里
        /// </summary>
        /// <param name="sender">调用控件</param>
        /// <param name="e">自定义参数</param>
        private void DealCardsToLord(object sender, EventArgs e)
        {
            ((System.Windows.Threading.DispatcherTimer)sender).Stop();
            // Relies on a lord having already been set by a lord button.
            var lordIndex = FindLordIndex();
            var dealCards = new Storyboard();
            for (var j = 0; j < this.LordCards.Count; j++)
            {
                var lordCard = LordCards[j];
                // Each bottom card is shown twice: a new face-up copy stays at its spot above the
                // centre (X offset -150, 0 and 150 for j = 0, 1 and 2), while the dealt card
                // itself moves into the lord's hand.
                var card = new PokerCard(lordCard.Suit, lordCard.Value)
                {
                    IsFaceUp = true,
                    CanSelect = false
                };
                this.CanvasTable.Children.Add(card);
                Canvas.SetTop(card, this.CenterY - 300);
                Canvas.SetLeft(card, this.CenterX + (j - 1) * 150);
                // The card is added before its target is read, so the hand count already includes
                // it; for South, the first bottom card targets (18 - 9) * 25 = 225. The sort step
                // that follows sets the final places.
                this.Players[lordIndex].AddSingleCard(lordCard);
                dealCards.Children.Add(lordCard.GetXMoveAnimation(lordCard.Name,
                    TimeSpan.FromMilliseconds(j * 100), TimeSpan.FromMilliseconds(200), NewCardPositionX(Players[lordIndex].Position)));
                dealCards.Children.Add(lordCard.GetYMoveAnimation(lordCard.Name,
                        TimeSpan.FromMilliseconds(j * 100), TimeSpan.FromMilliseconds(100), NewCardPositionY(Players[lordIndex].Position)));
            }
            dealCards.Begin(this);
            GameStatusProcess();
        }
        /// <summary>
        /// 轮流出牌
        /// </summary>
        /// <param name="sender">调用控件</param>
        /// <param name="e">自定义参数</param>
        private void RequestCards(object sender, EventArgs e)
        {
            ((System.Windows.Threading.DispatcherTimer)sender).Stop();
            // SetCurrentPlayer re-applies the border highlight for the player chosen by the
            // previous step.
            if (CurrentPlayer != null)
            {
                SetCurrentPlayer(CurrentPlayer);
                switch (CurrentPlayer.PlayerType)
                {
                    case PlayerType.Human:
                        // The human's turn pauses here, and btn_PlayCards_Click continues the
                        // chain.
                        SetHumanPlayingCards();
                        break;
                    case PlayerType.CPU:
                        // The CPU receives the cards to beat, which are null at the first play and
                        // empty after a cleared round, and its choice is played at once.
                        var playCards = CurrentPlayer.AILogic.ChooseCardsToPlay(LastPlayedCards);
                        PlayCards(playCards);
                        break;
                }
            }
        }
        /// <summary>
        /// 出牌
        /// </summary>
        /// <param name="playingCards">出牌List</param>
        private void PlayCards(List<PokerCard> playingCards)
        {
            // Cards this player put down on their previous turn are removed from view and
            // forgotten before the new play.
            foreach (var c in CurrentPlayer.LastPlayedCards)
            {
                c.Visibility = Visibility.Collapsed;
            }
            SetPassText(Players.IndexOf(CurrentPlayer), false);
            CurrentPlayer.LastPlayedCards.Clear();
            // Each played card is turned face up and made unselectable, then moved from the hand
            // to the player's LastPlayedCards. An empty list leaves the hand unchanged and counts
            // as a pass.
            foreach (var card in playingCards)
            {
                card.IsSelected = false;
                card.CanSelect = false;
                card.HasResponse = false;
                card.IsFaceUp = true;
                CurrentPlayer.LastPlayedCards.Add(card);
                CurrentPlayer.RemoveSingleCard(card);
            }
            AnimatePlayingCards(CurrentPlayer, playingCards);
            // A pass only raises PassTimes and keeps LastPlayedCards, so the next seat must still
            // beat the last real play; a real play becomes the new cards to beat and resets the
            // count.
            if (playingCards == null || playingCards.Count == 0)
            {
                PassTimes++;
            }
            else
            {
                LastPlayedCards = playingCards;
                PassTimes = 0;
            }
            GameStatusProcess();
        }

        /// <summary>
        /// 获取下一个玩家，请求下一个玩家出牌
        /// </summary>
        /// <param name="sender">调用控件</param>
        /// <param name="e">自定义参数</param>
        private void NextPlayerPlayCards(object sender, EventArgs e)
        {
            ((System.Windows.Threading.DispatcherTimer)sender).Stop();
            // Advances the turn. The state is already WaitingForPlayerToPlayCards, so the next
            // call schedules RequestCards.
            CurrentPlayer = GetNextPlayer();
            GameStatusProcess();
        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        /// <param name="sender">调用控件</param>
        /// <param name="e">自定义参数</param>
        private void GameOver(object sender, EventArgs e)
        {
            ((System.Windows.Threading.DispatcherTimer)sender).Stop();
            // The winner data is read before InitializeGame, which replaces Players with new,
            // non-lord players.
            var currentPlayerIndex = this.Players.IndexOf(this.CurrentPlayer);
            // The two peasants win together, so the human, as a peasant, also wins when the other
            // peasant plays out first.
            var isPeasantsWin = !this.CurrentPlayer.IsLord && !this.Players[1].IsLord;
            this.InitializeGame();
            // The state is GamdOver at this point, so this call schedules nothing.
            GameStatusProcess();
            // In every other case either the lord played out or the human is lord and someone else
            // played out, so the human loses.
            if (currentPlayerIndex == 1 || isPeasantsWin)
            {
                ShowWindow("FormWinGame", "你赢了！");
            }
            else
            {
                ShowWindow("FormWinGame", "你输了！");
            }
        }

        /// <summary>
        /// Closes the window when its close command runs.
        /// </summary>
        private void CloseCmdExecuted(object target, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }//CloseCmdExecuted

        /// <summary>
        /// The close command is always available.
        /// </summary>
        private void CloseCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }//CloseCmdCanExecute
        #endregion 事件处理

        #region 按钮事件处理
        /// <summary>
        /// Starts a new game; StartNewGame first stops any running game's pending step.
        /// </summary>
        private void button4_Click(object sender, RoutedEventArgs e)
        {
            this.StartNewGame();
        }

        private void btn_BeLord_Click(object sender, RoutedEventArgs e)
        {
            // The human takes the lord role, and GameStatusProcess then handles the LordElected
            // state.
            Players[1].IsLord = true;
            GameStatusProcess();
        }

        private void btn_NotBeLord_Click(object sender, RoutedEventArgs e)
        {
            // Declining always hands the lord role to the West CPU (index 2).
            Players[2].IsLord = true;
            GameStatusProcess();
        }

        private void btn_PlayCards_Click(object sender, RoutedEventArgs e)
        {
            // Collects the selected cards in hand order.
            var playingCards = new List<PokerCard>();
            foreach (var card in CurrentPlayer.Cards)
            {
                if (card.IsSelected)
                {
                    playingCards.Add(card);
                }
            }
            // JudgeCards checks the selection against the cards to beat; on false the turn stays
            // open so the player can choose again.
            if (CommonLogic.JudgeCards(LastPlayedCards, playingCards) == false)
            {
                MessageBox.Show("出牌不正确");
                return;
            }
            else
            {
                SetPlayCardsButton(false);
                // Locks the rest of the hand so no card can be selected during the other seats'
                // turns.
                foreach (var card in CurrentPlayer.Cards)
                {
                    card.CanSelect = false;
                    card.HasResponse = false;
                }
                PlayCards(playingCards);
            }
        }
        
        #endregion 按钮事件

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Opens the FormWinGame dialog with the text "Message".
            ShowWindow("FormWinGame", "Message");
        }

        private void button5_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, not only this window.
            Application.Current.Shutdown();
        }
    }
}
