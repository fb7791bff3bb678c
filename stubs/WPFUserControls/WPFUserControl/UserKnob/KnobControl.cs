// Stand-in for the maker's WPFUserControls library (KnobControl), written from its callers.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WPFUserControls.WPFUserControl.UserKnob
{
    /// <summary>
    /// A round knob turned by dragging with the left button. CurrentAngle is in degrees from the
    /// top, clockwise, between MinAngle and MaxAngle. Every change of CurrentAngle runs
    /// ValueChangedCommand and releasing the button runs MouseLeftButtonUpCommand, each with the
    /// knob as parameter, when the command allows it.
    /// </summary>
    public class KnobControl : Control
    {
        public static readonly DependencyProperty CurrentAngleProperty =
            DependencyProperty.Register("CurrentAngle", typeof(double), typeof(KnobControl),
                new FrameworkPropertyMetadata(-150.0, FrameworkPropertyMetadataOptions.AffectsRender, OnCurrentAngleChanged, CoerceCurrentAngle));

        public static readonly DependencyProperty MaxAngleProperty =
            DependencyProperty.Register("MaxAngle", typeof(double), typeof(KnobControl), new PropertyMetadata(150.0));

        public static readonly DependencyProperty MinAngleProperty =
            DependencyProperty.Register("MinAngle", typeof(double), typeof(KnobControl), new PropertyMetadata(-150.0));

        public static readonly DependencyProperty ValueChangedCommandProperty =
            DependencyProperty.Register("ValueChangedCommand", typeof(ICommand), typeof(KnobControl), new PropertyMetadata(null));

        public static readonly DependencyProperty MouseLeftButtonUpCommandProperty =
            DependencyProperty.Register("MouseLeftButtonUpCommand", typeof(ICommand), typeof(KnobControl), new PropertyMetadata(null));

        public KnobControl()
        {
            Width = 80;
            Height = 80;
            Foreground = Brushes.DodgerBlue;
            Background = Brushes.Transparent;
        }

        public double CurrentAngle
        {
            get { return (double)GetValue(CurrentAngleProperty); }
            set { SetValue(CurrentAngleProperty, value); }
        }

        public double MaxAngle
        {
            get { return (double)GetValue(MaxAngleProperty); }
            set { SetValue(MaxAngleProperty, value); }
        }

        public double MinAngle
        {
            get { return (double)GetValue(MinAngleProperty); }
            set { SetValue(MinAngleProperty, value); }
        }

        public ICommand ValueChangedCommand
        {
            get { return (ICommand)GetValue(ValueChangedCommandProperty); }
            set { SetValue(ValueChangedCommandProperty, value); }
        }

        public ICommand MouseLeftButtonUpCommand
        {
            get { return (ICommand)GetValue(MouseLeftButtonUpCommandProperty); }
            set { SetValue(MouseLeftButtonUpCommandProperty, value); }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            CaptureMouse();
            TurnTo(e.GetPosition(this));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsMouseCaptured)
            {
                TurnTo(e.GetPosition(this));
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
                Run(MouseLeftButtonUpCommand);
            }
        }

        private void TurnTo(Point point)
        {
            double angle = Math.Atan2(point.X - ActualWidth / 2, ActualHeight / 2 - point.Y) * 180 / Math.PI;
            CurrentAngle = angle;
        }

        private void Run(ICommand command)
        {
            if (command != null && command.CanExecute(this))
            {
                command.Execute(this);
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            double radius = Math.Min(ActualWidth, ActualHeight) / 2 - 2;
            if (radius <= 0)
            {
                return;
            }
            Point centre = new Point(ActualWidth / 2, ActualHeight / 2);
            drawingContext.DrawEllipse(Background, new Pen(Brushes.Gray, 2), centre, radius, radius);
            double radians = CurrentAngle * Math.PI / 180;
            Point tip = new Point(centre.X + radius * 0.8 * Math.Sin(radians), centre.Y - radius * 0.8 * Math.Cos(radians));
            drawingContext.DrawLine(new Pen(Foreground, 3), centre, tip);
        }

        private static object CoerceCurrentAngle(DependencyObject d, object value)
        {
            KnobControl knob = (KnobControl)d;
            return Math.Max(knob.MinAngle, Math.Min(knob.MaxAngle, (double)value));
        }

        private static void OnCurrentAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            KnobControl knob = (KnobControl)d;
            knob.Run(knob.ValueChangedCommand);
        }
    }
}
