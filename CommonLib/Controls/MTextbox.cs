/*
 * Extends TextBox with optional input filters: digits only, ASCII letters and digits only, or a
 * byte-length cap, all off by default. Typed text is checked in OnPreviewTextInput and the space
 * key in OnPreviewKeyDown. Pasted text goes through DataObjectPastingEvent, which is attached in
 * OnGotFocus and detached in OnLostFocus. With IsDigitalTextBox and IsAllowInputLetterNumber both
 * set, the digit filter alone judges typing, but a paste must pass both checks. A class-wide
 * ClearCommand empties whichever MTextbox it is routed to.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CommonLib.Controls
{
    /// <summary>
    /// 带圆角及输入限制的文本框
    /// </summary>
    public class MTextbox : TextBox
    {
        /// <summary>
        /// Defaults to a CornerRadius of zero on all corners; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(MTextbox), new PropertyMetadata(new CornerRadius()));

        /// <summary>
        /// 圆角
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// When true, typed and pasted strings get through only if every char passes char.IsDigit,
        /// and while the box has focus the space key and the input method are blocked.
        /// </summary>
        public static readonly DependencyProperty IsDigitalTextBoxProperty =
            DependencyProperty.Register("IsDigitalTextBox", typeof(bool), typeof(MTextbox), new PropertyMetadata(false));

        /// <summary>
        /// 数字文本框
        /// </summary>
        public bool IsDigitalTextBox
        {
            get { return (bool)GetValue(IsDigitalTextBoxProperty); }
            set { SetValue(IsDigitalTextBoxProperty, value); }
        }

        /// <summary>
        /// When true, only ASCII letters and digits get through; for typing it is ignored if
        /// IsDigitalTextBox is also true.
        /// </summary>
        public static readonly DependencyProperty IsAllowInputLetterNumberProperty =
            DependencyProperty.Register("IsAllowInputLetterNumber", typeof(bool), typeof(MTextbox), new PropertyMetadata(false));

        /// <summary>
        /// 允许输入字母数字
        /// </summary>
        public bool IsAllowInputLetterNumber
        {
            get { return (bool)GetValue(IsAllowInputLetterNumberProperty); }
            set { SetValue(IsAllowInputLetterNumberProperty, value); }
        }

        /// <summary>
        /// A byte limit measured with Encoding.Default, not a character count; 0 or any negative
        /// value turns it off, since every check needs a value above 0.
        /// </summary>
        public static readonly DependencyProperty MaxInputLengthProperty =
            DependencyProperty.Register("MaxInputLength", typeof(int), typeof(MTextbox), new PropertyMetadata(0));
        /// <summary>
        /// 最大输入字符数
        /// </summary>
        public int MaxInputLength
        {
            get { return (int)GetValue(MaxInputLengthProperty); }
            set { SetValue(MaxInputLengthProperty, value); }
        }

        private static RoutedCommand clearCommand;

        public static RoutedCommand ClearCommand
        {
            get { return MTextbox.clearCommand; }
        }

        static MTextbox()
        {
            // Runs once for the class, so one command and one class binding serve every MTextbox.
            clearCommand = new RoutedCommand("ClearCommand", typeof(MTextbox));

            CommandManager.RegisterClassCommandBinding(typeof(MTextbox), new CommandBinding(clearCommand, new ExecutedRoutedEventHandler(clear)));
        }

        /// <summary>
        /// Handler of the class binding: sender is the MTextbox the command was routed to, and its
        /// Text becomes an empty string.
        /// </summary>
        private static void clear(object sender, ExecutedRoutedEventArgs args)
        {
            MTextbox p = sender as MTextbox;
            p.Text = "";
        }

        /// <summary>
        /// Undoes what OnGotFocus set up, taking the same branch as long as the flags have not
        /// changed since focus came in, then puts the caret after the last character.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            if (IsDigitalTextBox || IsAllowInputLetterNumber)
            {
                DataObject.RemovePastingHandler(this, DataObjectPastingEvent);
                InputMethod.SetIsInputMethodEnabled(this, true);
            }
            else if (MaxInputLength > 0)
            {
                DataObject.RemovePastingHandler(this, DataObjectPastingEvent);
            }

            this.SelectionStart = this.Text.Length;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // In the filtered modes the paste check is attached only while the box has focus, and
            // the input method stays off until OnLostFocus turns it on again.
            if (IsDigitalTextBox || IsAllowInputLetterNumber)
            {
                DataObject.AddPastingHandler(this, DataObjectPastingEvent);
                InputMethod.SetIsInputMethodEnabled(this, false);
            }
            else if (MaxInputLength > 0)
            {
                // The length limit alone keeps the IME, and checks pasted text.
                DataObject.AddPastingHandler(this, DataObjectPastingEvent);
            }
        }

        /// <summary>
        /// Any paste with no string form is cancelled. A string is refused if it fails the check of
        /// any filter flag that is set, or if it would break the byte limit.
        /// </summary>
        private void DataObjectPastingEvent(object sender, DataObjectPastingEventArgs args)
        {
            if (args.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)args.DataObject.GetData(typeof(String));
                if (IsDigitalTextBox && !isNumeric(text))
                {
                    args.CancelCommand();
                }
                else if (IsAllowInputLetterNumber && !isAllowInputLetterNumber(text))
                {
                    args.CancelCommand();

                }
                // Text that would take the box past MaxInputLength bytes is refused too.
                else if (MaxInputLength > 0 && System.Text.Encoding.Default.GetByteCount(Text.Remove(SelectionStart, SelectionLength) + text) > MaxInputLength)
                {
                    args.CancelCommand();
                }
            }
            else
            {
                args.CancelCommand();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (IsDigitalTextBox || IsAllowInputLetterNumber)
            {
                if (e.Key == Key.Space)
                {
                    e.Handled = true;
                }
            }
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);

            // Setting Handled drops the typed text: with IsDigitalTextBox set, typing "a" fails
            // isNumeric and never reaches Text.
            if (IsDigitalTextBox)
            {
                if (!isNumeric(e.Text))
                {
                    e.Handled = true;
                }
            }
            else if (IsAllowInputLetterNumber)
            {
                if (!isAllowInputLetterNumber(e.Text))
                {
                    e.Handled = true;
                }
            }
            // Runs even when a filter above has already handled the input, and it measures the
            // current Text without the new input. With MaxInputLength 10 and Text "abcdefghij" the
            // count is 10, so Text is cut to its first 10 bytes, the caret goes to the end and the
            // keystroke is dropped.
            if (MaxInputLength > 0)
            {
                var strByte = System.Text.Encoding.Default.GetBytes(this.Text);
                var len = strByte.Length;
                if (len >= MaxInputLength)
                {
                    Text = System.Text.Encoding.Default.GetString(strByte, 0, MaxInputLength);
                    this.Select(Text.Length, 0);
                    e.Handled = true;
                }
            }


        }

        /// <summary>
        /// Null or empty input gives false; otherwise the whole string must be ASCII letters and
        /// digits, so "ab12" passes and "ab-1" fails.
        /// </summary>
        private bool isAllowInputLetterNumber(string inputStr)
        {
            if (string.IsNullOrEmpty(inputStr))
                return false;
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(inputStr, @"^[A-Za-z0-9]+$");
            if (!m.Success)
                return false;
            return true;
        }

        /// <summary>
        /// char.IsDigit also accepts decimal digits of other scripts, not only 0 to 9; null or
        /// empty input gives false.
        /// </summary>
        private bool isNumeric(string str)
        {
            if (string.IsNullOrEmpty(str))
            { return false; }
            for (int i = 0; i < str.Length; ++i)
            {
                char chr = str[i];
                if (!char.IsDigit(chr))
                {
                    return false;
                }
            }
            return true;
        }
    }


}
