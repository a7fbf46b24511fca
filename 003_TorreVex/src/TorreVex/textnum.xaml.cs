/*
 * A WPF spin box that holds a float Num, shows it in a TextBox with an optional unit after it,
 * keeps it between MinNum and MaxNum and steps it by Size with two repeat buttons. Every write
 * through the Num, Unit, MaxNum or MinNum wrappers ends in refresh, which rewrites the box text
 * and raises numChange, so the text and the value stay in step. Typed text becomes Num only when
 * the box loses focus or a button is clicked. A key filter limits typing to digits, one point and
 * one minus, and the focus handlers switch a mouse hook on and off so that the first click selects
 * all the text.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace TorreVex
{
    public partial class TextNum : UserControl, IDisposable
    {
        /// <summary>
        /// Set once by Dispose(bool), so repeated Dispose calls do nothing more.
        /// </summary>
        private bool m_disposed;
        #region Member

        /// <summary>
        /// The Num wrapper's setter also calls refresh; a binding or a direct SetValue skips it and
        /// leaves the text unchanged.
        /// </summary>
        public static readonly DependencyProperty NumProperty =
                               DependencyProperty.Register("Num", typeof(float), typeof(TextNum), new UIPropertyMetadata(0f));

        public static readonly DependencyProperty UnitProperty =
                 DependencyProperty.Register("Unit", typeof(string), typeof(TextNum), new UIPropertyMetadata(null));

        public static readonly DependencyProperty MaxNumProperty =
                             DependencyProperty.Register("MaxNum", typeof(float), typeof(TextNum), new UIPropertyMetadata(0f));

        public static readonly DependencyProperty MinNumProperty =
                     DependencyProperty.Register("MinNum", typeof(float), typeof(TextNum), new UIPropertyMetadata(0f));

        public static readonly DependencyProperty SizeProperty =
                           DependencyProperty.Register("Size", typeof(float), typeof(TextNum), new UIPropertyMetadata(0f));

        /// <summary>
        /// Format string handed to float.ToString; when it is null, general formatting is used.
        /// </summary>
        public static readonly DependencyProperty formatProperty =
                DependencyProperty.Register("format", typeof(string), typeof(TextNum), new UIPropertyMetadata(null));
        #endregion
        public delegate void NumChange();

        #region Fuctions
        private NumChange br;
        /// <summary>
        /// Raised after every wrapper assignment to Num or Unit, even when the value does not
        /// change (Num = Num fires it too).
        /// </summary>
        public event NumChange numChange
        {
            add { br += value; }
            remove { br -= value; }

        }
        public TextNum()
        {
            // Must run before the MaxNum and MinNum assignments, because their setters can reach
            // refresh, which writes textNum.Text.
            InitializeComponent();
            MaxNum = 5000f;
            MinNum = -274f;
        }
        #endregion

        #region Property

        public float Num
        {
            get
            {
                return (float)GetValue(NumProperty);

            }
            // No clamping happens here, so callers clamp against MinNum and MaxNum before
            // assigning.
            set
            {
                SetValue(NumProperty, value);
                refresh();
            }
        }

        /// <summary>
        /// With Num 36.5, format "F1" and Unit "°C", the text becomes "36.5 °C"; with no Unit it is
        /// "36.5".
        /// </summary>
        private void refresh()
        {
            if (Unit == null)
            {
                textNum.Text = Num.ToString(format);
                if (br != null)
                {
                    br();
                }
            }
            else
            {
                textNum.Text = Num.ToString(format) + " " + Unit;
                if (br != null)
                {
                    br();
                }
            }

        }
        public string Unit
        {
            get
            {
                return (string)GetValue(UnitProperty);
            }
            set
            {
                SetValue(UnitProperty, value);
                refresh();
            }
        }


        public float MaxNum
        {
            get
            {
                return (float)GetValue(MaxNumProperty);
            }
            set
            {
                SetValue(MaxNumProperty, value);
                maxCallBack();
            }
        }

        /// <summary>
        /// Pulls Num down when the limit drops below it: Num 6000 with MaxNum set to 5000 gives Num
        /// 5000 and raises numChange.
        /// </summary>
        private void maxCallBack()
        {
            if (Num > MaxNum)
            {
                Num = MaxNum;
            }
        }
        /// <summary>
        /// Mirrors maxCallBack for the lower limit, so lowering the limit never moves Num.
        /// </summary>
        private void minCallBack()
        {
            if (Num < MinNum)
            {
                Num = MinNum;
            }
        }
        public float MinNum
        {
            get
            {
                return (float)GetValue(MinNumProperty);
            }
            set
            {
                SetValue(MinNumProperty, value);
                minCallBack();
            }
        }

        public float Size
        {
            get
            {
                return (float)GetValue(SizeProperty);
            }
            set
            {
                SetValue(SizeProperty, value);
            }
        }
        public string format
        {
            get
            {
                return (string)GetValue(formatProperty);

            }
            set
            {
                SetValue(formatProperty, value);
            }
        }
        #endregion

        #region Button Event

        /// <summary>
        /// Commits the typed text first, clamped into range, and then steps it; text that does not
        /// parse (a unit suffix included) keeps the current Num, and re-assigning it restores the
        /// shown text.
        /// </summary>
        private void btnAdd_Click_1(object sender, RoutedEventArgs e)
        {
            double i = 0;

            if (!double.TryParse(textNum.Text, out i))
            {
                Num = Num;
            }
            else
            {
                Num = (float)i > MaxNum ? MaxNum : (float)i;
                Num = Num < MinNum ? MinNum : Num;
            }

            // Stops at the limit rather than passing it: Num 4995, Size 10, MaxNum 5000 gives
            // 5005, so Num becomes 5000.
            if (Num + Size > MaxNum)
            {
                Num = MaxNum;
            }
            else
            {
                Num += Size;
            }

        }

        private void btnSub_Click_1(object sender, RoutedEventArgs e)
        {
            double i = 0;

            if (!double.TryParse(textNum.Text, out i))
            {
                Num = Num;
            }
            else
            {
                Num = (float)i > MaxNum ? MaxNum : (float)i;
                Num = Num < MinNum ? MinNum : Num;
            }
            // Num -270, Size 10, MinNum -274 gives -280, which is below the minimum, so Num
            // becomes -274.
            if (Num - Size < MinNum)
            {
                Num = MinNum;
            }
            else
            {

                Num -= Size;
            }
        }
        #endregion

        /// <summary>
        /// Shows the starting value once the control has loaded.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            refresh();
        }

        private void textNum_KeyDown(object sender, KeyEventArgs e)
        {
          
            TextBox curTb=sender as TextBox;
            if (e.Key == Key.Return)
            {
                // Moving focus to the button fires LostFocus, which commits the text; the button
                // itself is not clicked.
                btnAdd.Focus();
                e.Handled = true;
            }
            else if ((e.Key >= Key.NumPad0 & e.Key <= Key.NumPad9) || e.Key == Key.Decimal || e.Key == Key.Subtract)
            {
                // A second point or minus is rejected, but the position of the first one is not
                // checked.
                if (curTb.Text.Contains(".") && e.Key == Key.Decimal)
                {
                    e.Handled = true;
                }
                else if (curTb.Text.Contains("-") && e.Key == Key.Subtract)
                {
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
            else if (((e.Key >= Key.D0 & e.Key <= Key.D9) || (e.Key == Key.OemPeriod || e.Key == Key.OemMinus))
                && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                // This branch covers the top-row keys; it is reached only without Shift, so
                // Shift+digit symbols fall through to the final branch and are swallowed.
                if (curTb.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                }
                else if (curTb.Text.Contains("-") && e.Key == Key.OemMinus)
                {
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
            else
            {
                //other
                e.Handled = true;
            }

        }


        private void textNum_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Commits the edit: strips the unit, parses the text and clamps it into range.
        /// </summary>
        private void textNum_LostFocus(object sender, RoutedEventArgs e)
        {

            TextBox curTb = sender as TextBox;
            // Re-arms the hook that GotFocus removed, so at most one subscription is active at any
            // time.
            curTb.PreviewMouseDown += new MouseButtonEventHandler(textNum_PreviewMouseDown);

            double i = 0;
            if (!string.IsNullOrEmpty(Unit))
            {
                // The space before the unit stays in the text; double.TryParse accepts trailing
                // white space by default, so "12.5 mm" parses as 12.5.
                textNum.Text = textNum.Text.Replace(Unit, "");
            }

            if (!double.TryParse(textNum.Text, out i))
            {
                // Unparsable text is thrown away and the previous value is shown again.
                Num = Num;
            }
            else
            {
                Num = (float)i > MaxNum ? MaxNum : (float)i;
                Num = Num < MinNum ? MinNum : Num;
            }


        }

        private void textNum_GotFocus(object sender, RoutedEventArgs e)
        {
            textNum.SelectAll();
            // Once the box has focus, clicks place the caret normally.
            textNum.PreviewMouseDown -= new MouseButtonEventHandler(textNum_PreviewMouseDown);
        }
        /// <summary>
        /// Attached only while the box is unfocused; handling the click focuses the box without
        /// letting the click move the caret, so the SelectAll from GotFocus survives.
        /// </summary>
        private void textNum_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            textBox.Focus();
            e.Handled = true;
        }

        #region Dispose()
        /// <summary>
        /// The finalizer is suppressed here because Dispose(true) has already run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                }
                m_disposed = true;
            }
        }

        ~TextNum()
        {
            Dispose(false);
        }
        #endregion
    }
}
