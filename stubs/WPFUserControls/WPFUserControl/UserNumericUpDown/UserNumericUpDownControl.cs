// Stand-in for the maker's WPFUserControls library (UserNumericUpDownControl), written from its
// callers.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace WPFUserControls.WPFUserControl.UserNumericUpDown
{
    /// <summary>
    /// A number box with up and down arrows. Every change of CurrentValue runs Command with the
    /// control itself as parameter, when the command allows it. OldText is the text before an
    /// arrow step, and the new text after typed input, so a handler can tell the two apart.
    /// </summary>
    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Up", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_Down", Type = typeof(ButtonBase))]
    public class UserNumericUpDownControl : Control
    {
        public static readonly DependencyProperty CurrentValueProperty =
            DependencyProperty.Register("CurrentValue", typeof(double), typeof(UserNumericUpDownControl),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurrentValueChanged, CoerceCurrentValue));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(double), typeof(UserNumericUpDownControl), new PropertyMetadata(double.MaxValue));

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(double), typeof(UserNumericUpDownControl), new PropertyMetadata(double.MinValue));

        public static readonly DependencyProperty DecimalPlacesProperty =
            DependencyProperty.Register("DecimalPlaces", typeof(int), typeof(UserNumericUpDownControl), new PropertyMetadata(0, OnFormatChanged));

        public static readonly DependencyProperty IncrementProperty =
            DependencyProperty.Register("Increment", typeof(double), typeof(UserNumericUpDownControl), new PropertyMetadata(1.0));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(UserNumericUpDownControl), new PropertyMetadata(null));

        private TextBox textBox;

        static UserNumericUpDownControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UserNumericUpDownControl), new FrameworkPropertyMetadata(typeof(UserNumericUpDownControl)));
        }

        public UserNumericUpDownControl()
        {
            OldText = "";
        }

        public double CurrentValue
        {
            get { return (double)GetValue(CurrentValueProperty); }
            set { SetValue(CurrentValueProperty, value); }
        }

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public int DecimalPlaces
        {
            get { return (int)GetValue(DecimalPlacesProperty); }
            set { SetValue(DecimalPlacesProperty, value); }
        }

        public double Increment
        {
            get { return (double)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public string OldText { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            textBox = GetTemplateChild("PART_TextBox") as TextBox;
            if (textBox != null)
            {
                textBox.KeyDown += (s, e) => { if (e.Key == Key.Enter) { CommitText(); } };
                textBox.LostFocus += (s, e) => CommitText();
            }
            ButtonBase up = GetTemplateChild("PART_Up") as ButtonBase;
            if (up != null)
            {
                up.Click += (s, e) => Step(Increment);
            }
            ButtonBase down = GetTemplateChild("PART_Down") as ButtonBase;
            if (down != null)
            {
                down.Click += (s, e) => Step(-Increment);
            }
            ShowValue();
        }

        private void Step(double change)
        {
            OldText = FormatValue(CurrentValue);
            CurrentValue = CurrentValue + change;
        }

        private void CommitText()
        {
            double value;
            if (textBox == null || !double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                ShowValue();
                return;
            }
            value = Math.Max(MinValue, Math.Min(MaxValue, value));
            if (FormatValue(value) == FormatValue(CurrentValue))
            {
                ShowValue();
                return;
            }
            OldText = FormatValue(value);
            CurrentValue = value;
        }

        private string FormatValue(double value)
        {
            return Math.Round(value, Math.Max(0, DecimalPlaces)).ToString("F" + Math.Max(0, DecimalPlaces), CultureInfo.CurrentCulture);
        }

        private void ShowValue()
        {
            if (textBox != null)
            {
                textBox.Text = FormatValue(CurrentValue);
            }
        }

        private static object CoerceCurrentValue(DependencyObject d, object value)
        {
            UserNumericUpDownControl control = (UserNumericUpDownControl)d;
            return Math.Max(control.MinValue, Math.Min(control.MaxValue, (double)value));
        }

        private static void OnFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((UserNumericUpDownControl)d).ShowValue();
        }

        private static void OnCurrentValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserNumericUpDownControl control = (UserNumericUpDownControl)d;
            control.ShowValue();
            ICommand command = control.Command;
            if (command != null && command.CanExecute(control))
            {
                // Make sure a two-way binding has written the model before the handler reads it.
                BindingExpression binding = control.GetBindingExpression(CurrentValueProperty);
                binding?.UpdateSource();
                command.Execute(control);
            }
            else
            {
                control.OldText = control.FormatValue(control.CurrentValue);
            }
        }
    }
}
