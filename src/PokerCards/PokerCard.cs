/*
 * A WPF card control that builds a bordered TextBlock as its content and repaints it through
 * ShowFace when the face-up state changes. Selection lifts only the inner border through that
 * border's own RenderTransform, while the move-animation helpers target the control's
 * TranslateTransform, so the two offsets add up. Orientation rotates the inner border through
 * LayoutTransform. A left click toggles selection only when both CanSelect and HasResponse are
 * true. The timelines returned by the move helpers find their target by name, so a Storyboard must
 * be able to resolve that name to this card.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using PokerCards.Enums;

namespace PokerCards
{
    /// <summary>
    /// 一张扑克牌的控件。牌面以文字画出（点数和花色），背面为纯色；牌的移动由
    /// RenderTransform上的TranslateTransform完成，以放到画布上的位置为原点。
    /// </summary>
    public class PokerCard : ContentControl
    {
        /// <summary>
        /// Size shared by every card face, exposed read-only through PokerWidth and PokerHeight.
        /// </summary>
        private static double _pokerWidth = 71;
        private static double _pokerHeight = 96;
        /// <summary>
        /// Indexed by the integer value of PokerSuit; the Joker entry is empty, which leaves a
        /// trailing newline that ShowFace trims.
        /// </summary>
        private static readonly string[] _suitSymbols = { "♠", "♥", "♣", "♦", "" };

        private PokerSuit _suit;
        private PokerValue _value;
        /// <summary>
        /// A new card starts face down, unselectable, unresponsive and unselected.
        /// </summary>
        private bool _isFaceUp = false;
        private bool _canSelect = false;
        private bool _hasResponse = false;
        private bool _isSelected = false;
        /// <summary>
        /// Down is the default and the one direction with no rotation.
        /// </summary>
        private PokerUpDirection _upDirection = PokerUpDirection.Down;
        private Border _face;
        private TextBlock _text;

        public PokerCard(PokerSuit suit, PokerValue value)
        {
            _suit = suit;
            _value = value;
            _text = new TextBlock { Margin = new Thickness(5), FontSize = 16, FontWeight = FontWeights.Bold };
            _face = new Border
            {
                Width = PokerWidth,
                Height = PokerHeight,
                CornerRadius = new CornerRadius(4),
                BorderBrush = Brushes.Black,
                BorderThickness = new Thickness(1),
                Child = _text
            };
            Content = _face;
            // 移动动画只改变这个TranslateTransform，选中时的抬起放在_face上，两者互不影响
            RenderTransform = new TranslateTransform();
            // Must run after _face and _text are built; since _isFaceUp starts false, this paints
            // the card back.
            ShowFace();
        }

        /// <summary>
        /// 牌的宽度
        /// </summary>
        public static double PokerWidth
        {
            get { return _pokerWidth; }
        }

        /// <summary>
        /// 牌的高度
        /// </summary>
        public static double PokerHeight
        {
            get { return _pokerHeight; }
        }

        /// <summary>
        /// 花色
        /// </summary>
        public PokerSuit Suit
        {
            get { return _suit; }
        }

        /// <summary>
        /// 点数
        /// </summary>
        public PokerValue Value
        {
            get { return _value; }
        }

        /// <summary>
        /// 是否正面朝上，设置后立即改变显示
        /// </summary>
        public bool IsFaceUp
        {
            get { return _isFaceUp; }
            set
            {
                // The field is stored first because ShowFace reads it.
                _isFaceUp = value;
                ShowFace();
            }
        }

        /// <summary>
        /// 是否可以被选择
        /// </summary>
        public bool CanSelect
        {
            get { return _canSelect; }
            set { _canSelect = value; }
        }

        /// <summary>
        /// 是否响应鼠标点击
        /// </summary>
        public bool HasResponse
        {
            get { return _hasResponse; }
            set { _hasResponse = value; }
        }

        /// <summary>
        /// 是否被选中，选中的牌抬起20像素
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // A negative Y moves up in WPF, so a selected card shifts 20 pixels toward the
                // top.
                _face.RenderTransform = new TranslateTransform(0, value ? -20 : 0);
            }
        }

        /// <summary>
        /// 牌的朝向：Down正立，Left和Up横放，Right倒立
        /// </summary>
        public PokerUpDirection UpDirection
        {
            get { return _upDirection; }
            set
            {
                _upDirection = value;
                // Down falls through the switch and keeps angle 0.
                double angle = 0;
                switch (value)
                {
                    case PokerUpDirection.Left:
                        angle = 90;
                        break;
                    case PokerUpDirection.Up:
                        angle = -90;
                        break;
                    case PokerUpDirection.Right:
                        angle = 180;
                        break;
                }
                // Because this is a LayoutTransform, the rotated size is used for layout; a Left
                // or Up card takes 96 wide by 71 high.
                _face.LayoutTransform = new RotateTransform(angle);
            }
        }

        /// <summary>
        /// 水平移动动画：从beginTime开始，用duration把名为name的牌移到离放置点x处
        /// </summary>
        public Timeline GetXMoveAnimation(string name, TimeSpan beginTime, TimeSpan duration, double x)
        {
            // This path only works while RenderTransform is the TranslateTransform set in the
            // constructor.
            return GetMoveAnimation(name, beginTime, duration, x, "(UIElement.RenderTransform).(TranslateTransform.X)");
        }

        /// <summary>
        /// 垂直移动动画：从beginTime开始，用duration把名为name的牌移到离放置点y处
        /// </summary>
        public Timeline GetYMoveAnimation(string name, TimeSpan beginTime, TimeSpan duration, double y)
        {
            return GetMoveAnimation(name, beginTime, duration, y, "(UIElement.RenderTransform).(TranslateTransform.Y)");
        }

        private Timeline GetMoveAnimation(string name, TimeSpan beginTime, TimeSpan duration, double to, string path)
        {
            // With only a To value, the animation starts from the current offset. Successive moves
            // therefore chain from wherever the card is, for example from X 0 to 100 and then from
            // 100 to 250.
            var animation = new DoubleAnimation(to, new Duration(duration)) { BeginTime = beginTime };
            Storyboard.SetTargetName(animation, name);
            Storyboard.SetTargetProperty(animation, new PropertyPath(path));
            return animation;
        }

        /// <summary>
        /// 可选择且可响应时，左键点击切换选中状态
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Both flags are required. Handled is set only when the selection actually toggles, so
            // other clicks still reach parent elements.
            if (_canSelect && _hasResponse)
            {
                IsSelected = !_isSelected;
                e.Handled = true;
            }
        }

        private void ShowFace()
        {
            // A face-down card clears its text so no rank leaks through the back colour.
            if (!_isFaceUp)
            {
                _face.Background = Brushes.SteelBlue;
                _text.Text = string.Empty;
                return;
            }
            string rank;
            switch (_value)
            {
                case PokerValue.Ace:
                    rank = "A";
                    break;
                case PokerValue.Jack:
                    rank = "J";
                    break;
                case PokerValue.Queen:
                    rank = "Q";
                    break;
                case PokerValue.King:
                    rank = "K";
                    break;
                case PokerValue.Black_Joker:
                    rank = "小王";
                    break;
                case PokerValue.Red_Joker:
                    rank = "大王";
                    break;
                default:
                    // Two through Ten print their integer value; for example, Seven shows "7".
                    rank = ((int)_value).ToString();
                    break;
            }
            _face.Background = Brushes.White;
            // Ace of Spades gives "A" and "♠" on two lines. A joker gives its label plus "\n" and
            // an empty symbol, and the trim reduces it to the label alone.
            _text.Text = (rank + "\n" + _suitSymbols[(int)_suit]).TrimEnd();
            // Hearts, Diamonds and the Red Joker are drawn red; the Black Joker, having suit
            // Joker, stays black.
            bool isRed = _suit == PokerSuit.Hearts || _suit == PokerSuit.Diamonds || _value == PokerValue.Red_Joker;
            _text.Foreground = isRed ? Brushes.Red : Brushes.Black;
        }
    }
}
