/*
 * Draws a WPF equaliser board: a gain grid, summed filter curves for movable EQ points, and
 * several response curves supplied from outside. Users can drag the EQ points, their Q handles,
 * and optional high and low pass handles. Layout feeds picDate. ArrangeOverride and the board size
 * callbacks turn picBoard's Canvas offsets and width into pixel limits and a per-column frequency
 * table, which every mapping, drawing step and hit test then reads. curCurveType picks the mode: 1
 * edits the target points in eqValue, 4 draws a whole channel through Onpaint, and other values
 * edit the fixed set of 31 design points. Mouse handlers change stored point values, raise the
 * public delegates and call InvalidateVisual, and OnRender or Onpaint then rebuild the curve
 * geometry and snap each handle back onto its stored value.
 */
using MyCommonFiles.MyMethods;
using MyCommonFiles.MyModelClass.MyDataClass;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MyCommonFiles.MyUserControl.UserAEQDrawBoard
{
    /// <summary>
    /// UserAEQDrawBoardControl.xaml 的交互逻辑
    /// </summary>
    public partial class UserAEQDrawBoardControl : UserControl
    {
        /// <summary>
        /// Holds the board's value ranges, pixel geometry and sampling rate in one struct that
        /// every mapping call reads. The range fields come from InitStruct and the constructor. The
        /// pixel fields are refilled from picBoard on each arrange pass and on each board size
        /// change.
        /// </summary>
        public struct PicDate
        {
            /// <summary>
            /// Has one entry per pixel column of the board, entry i holding the frequency that
            /// MyMethod maps column i to, so the filter helpers can write one gain or phase value
            /// per column.
            /// </summary>
            public double[] wholeFreq;//整个频谱的频率值
            /// <summary>
            /// Only the phase mapping in OnRender and Onpaint reads phase_Max and phase_Min, as the
            /// range that summed phase is scaled into.
            /// </summary>
            public double phase_Max;//相频的最大坐标
            public double phase_Min;//相频的最小坐标
            /// <summary>
            /// max_freq and min_freq bound every stored point frequency: MouseMove clamps dragged
            /// frequencies to them, each new EQDataClass and pass filter receives them, and they
            /// also set the pixel limits min_freqToX and max_freqToX.
            /// </summary>
            public double max_freq;//EQ频率的最大坐标
            public double min_freq;//EQ频率的最小坐标
            /// <summary>
            /// MouseMove clamps a dragged gain to min_gain through max_gain, which is -30 to 20 dB
            /// by default. These values also set the pixel limits min_gainToY and max_gainToY.
            /// </summary>
            public double max_gain;//EQ增益的最大坐标
            public double min_gain;//EQ增益的最小坐标
            /// <summary>
            /// Q drags clamp to min_qValue through max_qValue, and every newly built point starts
            /// at max_qValue.
            /// </summary>
            public double min_qValue;//EQQ值的最小坐标
            public double max_qValue;//EQQ值的最大坐标
            /// <summary>
            /// The alpha limits are only handed to each new HighOrLowPassDataType; this code does
            /// not clamp any alpha itself.
            /// </summary>
            public double min_alpha;//FIR窗函数alpha最小值
            public double max_alpha;//FIR窗函数alpha最大值
            /// <summary>
            /// Canvas.Left of picBoard, truncated to int. Handle positions subtract it to convert
            /// mapped control coordinates into picEqBoard coordinates.
            /// </summary>
            public int Distance_LeftToLeft;//距离左侧
            /// <summary>
            /// Distance_BottomToTop is this top offset plus the board height; with a top of 10 and
            /// a height of 300 it is 310. The gain and phase mappings span from this top value to
            /// that bottom value.
            /// </summary>
            public int Distance_TopToTop;//距离顶部
            public int Distance_BottomToTop;//距离底部
            /// <summary>
            /// Board width in whole pixels. It sets the length of wholeFreq and of every per-column
            /// curve array, so a width of 760.9 gives 760 columns.
            /// </summary>
            public int lineWidth;//坐标的矩形长宽
            /// <summary>
            /// min_freqToX and max_freqToX are the x limits MouseMove clamps a dragged handle to.
            /// They come from mapping min_freq and max_freq, not the axis ends, so a handle cannot
            /// reach the 10 Hz or 25 kHz edges.
            /// </summary>
            public double min_freqToX;//最小频率转换为x
            public double max_freqToX;//最大频率转换为x
            /// <summary>
            /// min_gainToY is the lower of the two lines on screen. MouseMove keeps a dragged
            /// handle's y between max_gainToY above and min_gainToY below.
            /// </summary>
            public double min_gainToY;//最小增益转换为y
            public double max_gainToY;//最大增益转换为y
            /// <summary>
            /// This rate is passed to the filter-response helpers when curves are drawn. It is set
            /// in InitStruct and follows each change of the SamplingFrequency dependency property.
            /// </summary>
            public int Hz;//采样频率
        }

        /// <summary>
        /// picDate is a public field, not a property, so member writes such as picDate.lineWidth =
        /// 760 change the stored struct in place. Through a property getter they would act on a
        /// copy and would not compile.
        /// </summary>
        public PicDate picDate = new PicDate();//声明记录操作方法

        /// <summary>
        /// Builds only the XAML tree. picDate's ranges and the point arrays keep their field
        /// defaults; only the other constructor fills them through InitStruct and InitEq.
        /// </summary>
        public UserAEQDrawBoardControl()
        {
            InitializeComponent();
        }

        //初始化
        public UserAEQDrawBoardControl(double maxFreq, double minFreq, double maxGain, double minGain, double maxQValue, double minQValue, double maxAlpha, double minAlpha)
        {
            // InitializeComponent must come first because InitEq adds children to picEqBoard, a
            // XAML element. InitStruct then sets defaults that the arguments override, leaving its
            // phase range and Hz in place. InitEq comes last because each new EQDataClass copies
            // the limits set here.
            InitializeComponent();
            //初始化基本绘图数据
            InitStruct();
            //画板坐标赋值
            picDate.max_freq = maxFreq;
            picDate.min_freq = minFreq;
            picDate.max_gain = maxGain;
            picDate.min_gain = minGain;
            picDate.max_qValue = maxQValue;
            picDate.min_qValue = minQValue;
            picDate.max_alpha = maxAlpha;
            picDate.min_alpha = minAlpha;
            //初始化Eq数据
            InitEq();
        }

        //改变控件坐标总大小
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            //控制数据
            InitCoordinateSystemData();
            // Runs after InitCoordinateSystemData has refreshed picDate. Every arrange pass
            // therefore recomputes the per-column frequency table and pixel limits from picBoard's
            // current size and offsets before children are arranged.
            return base.ArrangeOverride(arrangeBounds);
        }

        //类初始化完成绘制方法
        private void myEqDrawBoard_Loaded(object sender, RoutedEventArgs e)
        {
            //初始化Eq位置
            InitEqPosition();
            //初始化高通和低通位置
            SetHighOrLowPassPosition();
            // The handles, axes and mouse handlers are added once; they stay when the control is
            // loaded again.
            if (leftEQ != null) { return; }
            //绘制左右边
            InitLeft_RightEQAndText();
            //绘制坐标系
            DrawPaint();
            //为单击事件添加方法
            picEqBoard.MouseDown += new MouseButtonEventHandler(Canvas_MouseDown);
            //为移动事件添加方法
            picEqBoard.MouseMove += new MouseEventHandler(Canvas_MouseMove);
            //为松开事件添加方法
            picEqBoard.MouseUp += new MouseButtonEventHandler(Canvas_MouseUp);
        }

        //初始化结构体
        private void InitStruct()
        {
            // Defaults are a phase range of -pi to pi, EQ limits of 19.7 Hz to 20 kHz and -30 to
            // 20 dB, Q from 0.104 to 28.852458, and alpha from 0 to 10.
            picDate.phase_Max = Math.PI;
            picDate.phase_Min = -Math.PI;
            picDate.max_freq = 20000;
            picDate.min_freq = 19.7;
            picDate.max_gain = 20;
            picDate.min_gain = -30;
            picDate.min_qValue = 0.104;
            picDate.max_qValue = 28.852458;
            picDate.min_alpha = 0;
            picDate.max_alpha = 10;
            // 96000 matches the SamplingFrequency default, so curves drawn before any rate change
            // use the same rate. Only onSamplingFrequencyParameterChanged updates Hz later; the
            // size callbacks pass SamplingFrequency to the weight helpers directly.
            picDate.Hz = 96000;

        }

        #region 状态属性
        /// <summary>
        /// 画板坐标系的宽度 一般控件-60 
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("画板坐标系的宽度 一般控件 -60")]
        public double PicBoardWidth
        {
            get { return (double)GetValue(PicBoardWidthProperty); }
            set { SetValue(PicBoardWidthProperty, value); }
        }
        /// <summary>
        /// Width and height both default to 760 and share one callback. That callback pushes the
        /// new value onto picBoard and rebuilds picDate from it.
        /// </summary>
        public static readonly DependencyProperty PicBoardWidthProperty =
            DependencyProperty.Register("PicBoardWidth", typeof(double), typeof(UserAEQDrawBoardControl), new FrameworkPropertyMetadata(760.0,
            new PropertyChangedCallback(onPicBoardWidthOrHeightParameterChanged)) { AffectsMeasure = true, AffectsRender = true });
        /// <summary>
        /// 画板坐标系的高度 一般控件-30 
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("画板坐标系的高度 一般控件 -30")]
        public double PicBoardHeight
        {
            get { return (double)GetValue(PicBoardHeightProperty); }
            set { SetValue(PicBoardHeightProperty, value); }
        }
        public static readonly DependencyProperty PicBoardHeightProperty =
            DependencyProperty.Register("PicBoardHeight", typeof(double), typeof(UserAEQDrawBoardControl), new FrameworkPropertyMetadata(760.0,
            new PropertyChangedCallback(onPicBoardWidthOrHeightParameterChanged)) { AffectsMeasure = true, AffectsRender = true });

        /// <summary>
        /// Repeats the steps of InitCoordinateSystemData after copying the new width or height onto
        /// picBoard. The two must stay in step, since either may be the last to run before a
        /// render.
        /// </summary>
        private static void onPicBoardWidthOrHeightParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;

            if (uc != null)
            {
                // The property name picks which picBoard dimension changes. The other dimension
                // keeps its value, so the recomputation below always reads both from picBoard.
                if (e.Property.Name == "PicBoardWidth")
                {
                    uc.picBoard.Width = (double)e.NewValue;

                }
                else if (e.Property.Name == "PicBoardHeight")
                {
                    uc.picBoard.Height = (double)e.NewValue;
                }
                //控制数据
                uc.picDate.lineWidth = (int)uc.picBoard.Width;
                // The offsets are read from picBoard's attached Canvas.Left and Canvas.Top, so
                // these must be set on picBoard; unset values read back as NaN.
                uc.picDate.Distance_LeftToLeft = (int)Canvas.GetLeft(uc.picBoard);
                uc.picDate.Distance_TopToTop = (int)Canvas.GetTop(uc.picBoard);
                uc.picDate.Distance_BottomToTop = (int)(Canvas.GetTop(uc.picBoard) + uc.picBoard.Height);
                // The table is sized from the new width, so a width of 760 gives 760 entries for
                // columns 0 to 759. The left offset passed is 0, so entries are indexed by column
                // rather than by canvas x.
                uc.picDate.wholeFreq = new double[(int)uc.picBoard.Width];
                for (int i = 0; i < uc.picDate.lineWidth; i++)
                {
                    uc.picDate.wholeFreq[i] = MyMethod.GetDrawXToFreq(uc.Draw_Freq_Min, uc.Draw_Freq_Max, 0, i, uc.picDate.lineWidth);
                }
                // Both weight tables are rebuilt from the new column frequencies and the current
                // rate. The 512 is passed through to InitFirWeight as it stands.
                MyMethod.InitiirWeight(uc.picDate.wholeFreq, uc.picDate.lineWidth, uc.SamplingFrequency);
                MyMethod.InitFirWeight(uc.picDate.wholeFreq, uc.picDate.lineWidth, 512, uc.SamplingFrequency);
                // These limits map the allowed frequency and gain ranges into pixels for
                // MouseMove's clamping. They follow both the draw range and the board offsets, so
                // they are rebuilt here with the rest.
                uc.picDate.min_freqToX = MyMethod.GetDrawFreqToX(uc.Draw_Freq_Min, uc.picDate.min_freq, uc.Draw_Freq_Max, uc.picDate.Distance_LeftToLeft, uc.picDate.lineWidth);
                uc.picDate.max_freqToX = MyMethod.GetDrawFreqToX(uc.Draw_Freq_Min, uc.picDate.max_freq, uc.Draw_Freq_Max, uc.picDate.Distance_LeftToLeft, uc.picDate.lineWidth);

                uc.picDate.min_gainToY = MyMethod.GetDrawGainToY(uc.Draw_Gain_Max, uc.Draw_Gain_Min, uc.picDate.min_gain, uc.picDate.Distance_TopToTop, uc.picDate.Distance_BottomToTop);
                uc.picDate.max_gainToY = MyMethod.GetDrawGainToY(uc.Draw_Gain_Max, uc.Draw_Gain_Min, uc.picDate.max_gain, uc.picDate.Distance_TopToTop, uc.picDate.Distance_BottomToTop);
                // InvalidateVisual makes WPF call OnRender, which rebuilds the summed curve at the
                // new column count.
                uc.InvalidateVisual();
            }
        }
        /// <summary>
        /// 采样频率
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("采样频率")]
        public float SamplingFrequency
        {
            get { return (float)GetValue(SamplingFrequencyProperty); }
            set { SetValue(SamplingFrequencyProperty, value); }
        }
        /// <summary>
        /// Uses plain PropertyMetadata, so a rate change does not request measure or render through
        /// metadata. The callback calls InvalidateVisual itself.
        /// </summary>
        public static DependencyProperty SamplingFrequencyProperty =
            DependencyProperty.Register("SamplingFrequency", typeof(float), typeof(UserAEQDrawBoardControl), new PropertyMetadata(96000.0f, new PropertyChangedCallback(onSamplingFrequencyParameterChanged)));

        private static void onSamplingFrequencyParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;

            if (uc != null)
            {
                // Writing the property back with its own value does not raise this callback again,
                // because WPF raises it only when the value changes.
                if (e.Property.Name == "SamplingFrequency")
                {
                    uc.SamplingFrequency = (float)e.NewValue;
                }
                // The curves are drawn at the new rate too.
                uc.picDate.Hz = (int)uc.SamplingFrequency;

                // picDate.Hz has just taken the rate truncated to int; 44100.9 gives 44100. The
                // weight tables depend on the rate as well as the columns, so they are rebuilt
                // here even though the board size is unchanged.
                MyMethod.InitiirWeight(uc.picDate.wholeFreq, uc.picDate.lineWidth, uc.SamplingFrequency);
                MyMethod.InitFirWeight(uc.picDate.wholeFreq, uc.picDate.lineWidth, 512, uc.SamplingFrequency);
                uc.InvalidateVisual();
            }
        }

        /// <summary>
        /// 画板横坐标频率最大值
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("画板横坐标频率最大值")]
        public double Draw_Freq_Max
        {
            get { return (double)GetValue(Draw_Freq_MaxProperty); }
            set { SetValue(Draw_Freq_MaxProperty, value); }
        }
        /// <summary>
        /// Draw_Freq_Max and Draw_Freq_Min are the axis ends that every frequency mapping receives.
        /// The defaults of 10 Hz to 25 kHz leave a margin around the 19.7 Hz to 20 kHz point range.
        /// </summary>
        public static readonly DependencyProperty Draw_Freq_MaxProperty =
            DependencyProperty.Register("Draw_Freq_Max", typeof(double), typeof(UserAEQDrawBoardControl), new FrameworkPropertyMetadata(25000.0,
            new PropertyChangedCallback(onDraw_Freq_MaxParameterChanged)) { AffectsMeasure = true, AffectsRender = true });
        /// <summary>
        /// Only redraws. picDate's frequency table and pixel limits are not rebuilt here;
        /// InitCoordinateSystemData rebuilds them when the control is next arranged.
        /// </summary>
        private static void onDraw_Freq_MaxParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;

            if (uc != null)
            {
                uc.Draw_Freq_Max = (double)e.NewValue;
                uc.InvalidateVisual();
            }
        }
        /// <summary>
        /// 画板横坐标频率最小值
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("画板横坐标频率最小值")]
        public double Draw_Freq_Min
        {
            get { return (double)GetValue(Draw_Freq_MinProperty); }
            set { SetValue(Draw_Freq_MinProperty, value); }
        }
        /// <summary>
        /// The lower axis end also sets the frequency of column 0 in wholeFreq once picDate is next
        /// rebuilt.
        /// </summary>
        public static readonly DependencyProperty Draw_Freq_MinProperty =
            DependencyProperty.Register("Draw_Freq_Min", typeof(double), typeof(UserAEQDrawBoardControl), new FrameworkPropertyMetadata(10.0,
            new PropertyChangedCallback(onDraw_Freq_MinParameterChanged)) { AffectsMeasure = true, AffectsRender = true });

        private static void onDraw_Freq_MinParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;

            if (uc != null)
            {
                uc.Draw_Freq_Min = (double)e.NewValue;
                uc.InvalidateVisual();
            }
        }
        /// <summary>
        /// 画板竖坐标频率最大值
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("画板竖坐标频率最大值")]
        public double Draw_Gain_Max
        {
            get { return (double)GetValue(Draw_Gain_MaxProperty); }
            set { SetValue(Draw_Gain_MaxProperty, value); }
        }
        /// <summary>
        /// Draw_Gain_Max and Draw_Gain_Min also fix DrawCoordinate's grid. With -30 to 20 dB and
        /// one line every 5 dB there are 11 lines.
        /// </summary>
        public static readonly DependencyProperty Draw_Gain_MaxProperty =
            DependencyProperty.Register("Draw_Gain_Max", typeof(double), typeof(UserAEQDrawBoardControl), new FrameworkPropertyMetadata(20.0,
            new PropertyChangedCallback(onDraw_Gain_MaxParameterChanged)) { AffectsMeasure = true, AffectsRender = true });
        private static void onDraw_Gain_MaxParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;

            if (uc != null)
            {
                uc.Draw_Gain_Max = (double)e.NewValue;
                uc.InvalidateVisual();
            }
        }

        /// <summary>
        /// 画板竖坐标频率最小值
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("画板竖坐标频率最小值")]
        public double Draw_Gain_Min
        {
            get { return (double)GetValue(Draw_Gain_MinProperty); }
            set { SetValue(Draw_Gain_MinProperty, value); }
        }
        public static readonly DependencyProperty Draw_Gain_MinProperty =
            DependencyProperty.Register("Draw_Gain_Min", typeof(double), typeof(UserAEQDrawBoardControl), new FrameworkPropertyMetadata(-30.0,
            new PropertyChangedCallback(onDraw_Gain_MinParameterChanged)) { AffectsMeasure = true, AffectsRender = true });

        /// <summary>
        /// Like the other range callbacks, this only redraws and leaves the pixel limits in picDate
        /// for the next arrange pass.
        /// </summary>
        private static void onDraw_Gain_MinParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;

            if (uc != null)
            {
                uc.Draw_Gain_Min = (double)e.NewValue;
                uc.InvalidateVisual();
            }
        }

        /// <summary>
        /// EQ个数
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("EQ个数")]
        public int EqNum
        {
            get
            {
                return (int)GetValue(EqNumProperty);
            }
            set
            {
                SetValue(EqNumProperty, value);
            }
        }

        /// <summary>
        /// EqNum defaults to 0. Each change rebuilds every target point through
        /// TiggerFromEQNumChange, discarding the previous points' values.
        /// </summary>
        public static readonly DependencyProperty EqNumProperty =
        DependencyProperty.Register(name: "EqNum", propertyType: typeof(int), ownerType: typeof(UserAEQDrawBoardControl),
        new FrameworkPropertyMetadata(defaultValue: 0, new PropertyChangedCallback(onParameterChanged))
        {
            AffectsMeasure = true,
            AffectsRender = true,
        });
        private static void onParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => TiggerFromEQNumChange(d, e);

        //EQ个数改变时重新生成EQ点
        private static void TiggerFromEQNumChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;

            // Removes the old grids from picEqBoard and drops every array before making new ones,
            // so handles from the previous count do not stay on the board.
            if (uc != null)
            {
                //移除原有的EQ点
                for (int i = 0; i < (int)e.OldValue; i++)
                {
                    // The loop is bounded by the old count, so the arrays must still be the ones
                    // sized for that old count. This holds because this callback is the only
                    // place that resizes them after construction.
                    uc.picEqBoard.Children.Remove(uc.eqGrid[i]);
                    uc.eqGrid[i] = null;
                    uc.eqText[i] = null;
                    uc.eqEllipse[i] = null;
                    uc.eqValue[i] = null;
                }
                // The drag flags are sized together with the point arrays because MouseDown,
                // MouseMove and MouseUp index all of them with the same point index.
                uc.eq_MouseDown = null;
                uc.left_MouseDown = null;
                uc.right_MouseDown = null;
                uc.eqGrid = null;
                uc.eqText = null;
                uc.eqEllipse = null;
                uc.eqValue = null;

                //按新的个数重新生成
                uc.EqNum = (int)e.NewValue;
                // From here each point is built the same way as in InitEq, but it is placed by
                // board position instead of by an even split of the frequency range.
                uc.eq_MouseDown = new bool[uc.EqNum];
                uc.left_MouseDown = new bool[uc.EqNum];
                uc.right_MouseDown = new bool[uc.EqNum];
                uc.eqGrid = new Grid[uc.EqNum];
                uc.eqText = new TextBlock[uc.EqNum];
                uc.eqEllipse = new Ellipse[uc.EqNum];
                uc.eqValue = new EQDataClass[uc.EqNum];
                for (int i = 0; i < uc.EqNum; i++)
                {
                    uc.eqGrid[i] = new Grid();
                    // The grid names EQ1, EQ2 and so on are one-based, matching the number shown
                    // in the TextBlock.
                    uc.eqGrid[i].Name = "EQ" + (i + 1).ToString();
                    uc.eqGrid[i].Width = uc.EqRadius;
                    uc.eqGrid[i].Height = uc.EqRadius;

                    uc.eqText[i] = new TextBlock();
                    uc.eqText[i].Text = (i + 1).ToString();
                    uc.eqText[i].Foreground = Brushes.White;
                    uc.eqText[i].Width = uc.EqRadius;
                    uc.eqText[i].Height = uc.EqRadius;
                    uc.eqText[i].VerticalAlignment = VerticalAlignment.Stretch;
                    uc.eqText[i].HorizontalAlignment = HorizontalAlignment.Stretch;
                    // A top padding of 3 pushes the digit down inside the square, which is 22 by
                    // 22 at the default radius.
                    uc.eqText[i].Padding = new Thickness(0, 3, 0, 0);
                    uc.eqText[i].TextAlignment = TextAlignment.Center;
                    uc.eqText[i].FontSize = 12;

                    uc.eqEllipse[i] = new Ellipse();
                    uc.eqEllipse[i].Name = "EQback" + (i + 1).ToString();
                    uc.eqEllipse[i].StrokeThickness = 2;
                    uc.eqEllipse[i].Stroke = Brushes.White;
                    uc.eqEllipse[i].Width = uc.EqRadius;
                    uc.eqEllipse[i].Height = uc.EqRadius;
                    // The fill cycles through the 17 colours of colorStrokeList, so point 18
                    // (index 17) reuses the first green. The same index colours the Q handles,
                    // dotted lines and labels of a pressed point.
                    uc.eqEllipse[i].Fill = new SolidColorBrush(uc.colorStrokeList[i % uc.colorStrokeList.Count]);
                    uc.eqGrid[i].Children.Add(uc.eqEllipse[i]);
                    uc.eqGrid[i].Children.Add(uc.eqText[i]);
                    // The grid is added after the existing children, so after Loaded the new grids
                    // sit above the Q handles and labels added there.
                    uc.picEqBoard.Children.Add(uc.eqGrid[i]);

                    // The limits come from picDate, so the constructor's ranges must already be
                    // set when EqNum changes.
                    uc.eqValue[i] = new EQDataClass(uc.picDate.max_freq, uc.picDate.min_freq, uc.picDate.max_gain, uc.picDate.min_gain, uc.picDate.max_qValue, uc.picDate.min_qValue);
                    //EQ点在横坐标上均匀分布
                    double space = uc.picEqBoard.Width / (uc.EqNum + 1);
                    // With picEqBoard 760 wide and 3 points, space is 190 and the centres fall
                    // 190, 380 and 570 pixels from picEqBoard's Canvas left. left is each centre
                    // minus half the radius, 11 at the default 22.
                    double left = space * (i + 1) + Canvas.GetLeft(uc.picEqBoard) - uc.EqRadius * 0.5;
                    // The frequency is taken at the centre, left plus half the radius, truncated
                    // to int and mapped with Distance_LeftToLeft as the offset.
                    uc.eqValue[i].Freq = (float)MyMethod.GetDrawXToFreq(uc.Draw_Freq_Min, uc.Draw_Freq_Max, uc.picDate.Distance_LeftToLeft, (int)(left + uc.EqRadius * 0.5), uc.picDate.lineWidth);
                    // New points start flat at 0 dB, with the highest Q, type 0, and disabled, so
                    // they add nothing to the curve and stay hidden until clicked.
                    uc.eqValue[i].Gain = 0;
                    uc.eqValue[i].QValue = (float)uc.picDate.max_qValue;
                    uc.eqValue[i].Type = 0;
                    uc.eqValue[i].Enable = false;

                    // The position is recomputed from the stored frequency, so the grid lands
                    // where the mapping of that value puts it rather than on the raw split
                    // position.
                    double x_freq = MyMethod.GetDrawFreqToX(uc.Draw_Freq_Min, uc.eqValue[i].Freq, uc.Draw_Freq_Max, uc.picDate.Distance_LeftToLeft, uc.picDate.lineWidth);
                    double y_gain = MyMethod.GetDrawGainToY(uc.Draw_Gain_Max, uc.Draw_Gain_Min, uc.eqValue[i].Gain, uc.picDate.Distance_TopToTop, uc.picDate.Distance_BottomToTop);
                    // Subtracting half the grid size centres the circle on the point. Subtracting
                    // the board offsets turns mapped control coordinates into picEqBoard
                    // coordinates.
                    Canvas.SetLeft(uc.eqGrid[i], x_freq - uc.eqGrid[i].Width * 0.5 - uc.picDate.Distance_LeftToLeft);
                    Canvas.SetTop(uc.eqGrid[i], y_gain - uc.eqGrid[i].Height * 0.5 - uc.picDate.Distance_TopToTop);
                }
                uc.InvalidateVisual();
            }
        }

        /// <summary>
        /// EQ曲线颜色
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("EQ曲线颜色")]
        public Color EqColor
        {
            get { return (Color)GetValue(EqColorProperty); }
            set { SetValue(EqColorProperty, value); }
        }

        /// <summary>
        /// The default curve colour is opaque; DrawCurve reads EqColor when the curves are first
        /// attached.
        /// </summary>
        public static readonly DependencyProperty EqColorProperty =
        DependencyProperty.Register("EqColor", typeof(Color), typeof(UserAEQDrawBoardControl),
        new FrameworkPropertyMetadata(
        defaultValue: Color.FromRgb(86, 158, 247),
        propertyChangedCallback: new PropertyChangedCallback(onEqColorChanged))
        {
            AffectsMeasure = true,
            AffectsRender = true,
        });
        /// <summary>
        /// Restrokes eqPath at once, so a colour change shows without a new render of the curve
        /// geometry.
        /// </summary>
        private static void onEqColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;

            if (uc != null)
            {
                uc.EqColor = (Color)e.NewValue;
                uc.eqPath.Stroke = new SolidColorBrush(uc.EqColor);
            }
        }

        /// <summary>
        /// EQ曲线阴影颜色
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("EQ曲线阴影颜色")]
        public Color EqShadowColor
        {
            get { return (Color)GetValue(EqShadowColorProperty); }
            set { SetValue(EqShadowColorProperty, value); }
        }
        /// <summary>
        /// The default shadow colour has alpha 90, so the curve and grid show through the filled
        /// area.
        /// </summary>
        public static readonly DependencyProperty EqShadowColorProperty =
        DependencyProperty.Register("EqShadowColor", typeof(Color), typeof(UserAEQDrawBoardControl),
        new FrameworkPropertyMetadata(
        defaultValue: Color.FromArgb(90, 79, 171, 253),
        propertyChangedCallback: new PropertyChangedCallback(onEqShadowColorChanged))
        {
            AffectsMeasure = true,
            AffectsRender = true,
        });

        /// <summary>
        /// The new shadow colour is applied only while WithOrWithoutPhaseCurve is on. Otherwise
        /// shadowPath keeps its brush until FillShadow runs again, which always reads
        /// EqShadowColor.
        /// </summary>
        private static void onEqShadowColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;

            if (uc != null)
            {
                if (uc.WithOrWithoutPhaseCurve)
                {
                    uc.EqShadowColor = (Color)e.NewValue;
                    uc.shadowPath.Fill = new SolidColorBrush(uc.EqShadowColor);
                }
            }
        }

        /// <summary>
        /// This is a plain field, not a dependency property. It gates PhaseCurveState, the phase
        /// labels in DrawCoordinate and the shadow colour callback, and DrawCoordinate reads it
        /// only once at Loaded.
        /// </summary>
        bool _withOrWithoutPhaseCurve = false;
        /// <summary>
        /// 相位曲线有无
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("相位曲线有无")]
        public bool WithOrWithoutPhaseCurve
        {
            get
            {
                return _withOrWithoutPhaseCurve;
            }

            set { _withOrWithoutPhaseCurve = value; }
        }

        /// <summary>
        /// 相位曲线的状态
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("相位曲线的状态,开启还是关闭")]
        public bool PhaseCurveState
        {
            get { return (bool)GetValue(PhaseCurveStateProperty); }
            set
            {
                // The clamp runs only in this CLR setter. SetValue calls, and so XAML and
                // bindings, reach the property without it.
                if (!_withOrWithoutPhaseCurve)
                {
                    value = false;
                }

                SetValue(PhaseCurveStateProperty, value);
            }
        }
        /// <summary>
        /// The metadata marks measure and arrange, not render. The callback calls InvalidateVisual
        /// itself when the curve is turned on.
        /// </summary>
        public static readonly DependencyProperty PhaseCurveStateProperty =
                DependencyProperty.Register("PhaseCurveState", typeof(bool), typeof(UserAEQDrawBoardControl),
                new FrameworkPropertyMetadata(
                defaultValue: false,//默认不开启
                propertyChangedCallback: new PropertyChangedCallback(onPhaseCurveStateChanged))
                {
                    AffectsMeasure = true,
                    AffectsArrange = true,
                });

        private static void onPhaseCurveStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;
            if (uc != null)
            {
                // Writing back through the CLR setter applies its clamp. If
                // WithOrWithoutPhaseCurve is off, true becomes false, which raises this callback
                // again with false; the path is removed in both calls.
                uc.PhaseCurveState = (bool)e.NewValue;
                if (!uc.PhaseCurveState)
                {
                    uc.picBoard.Children.Remove(uc.eqPhasePath);
                }
                else
                {
                    // The Contains check keeps the path from being added twice, which WPF rejects
                    // because an element can have only one parent.
                    if (!uc.picBoard.Children.Contains(uc.eqPhasePath)) uc.picBoard.Children.Add(uc.eqPhasePath);
                    uc.eqPhasePath.Stroke = new SolidColorBrush(uc.PhaseCurveColor);
                    uc.eqPhasePath.StrokeThickness = 2;
                    uc.InvalidateVisual();
                }
            }
        }
        /// <summary>
        /// 相位曲线颜色
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("相位曲线颜色")]
        public Color PhaseCurveColor
        {
            get { return (Color)GetValue(PhaseCurveColorProperty); }
            set { SetValue(PhaseCurveColorProperty, value); }
        }
        public static readonly DependencyProperty PhaseCurveColorProperty =
        DependencyProperty.Register("PhaseCurveColor", typeof(Color), typeof(UserAEQDrawBoardControl),
        new FrameworkPropertyMetadata(
        defaultValue: Color.FromRgb(128, 128, 128),
        propertyChangedCallback: new PropertyChangedCallback(onPhaseCurveColorChanged))
        {
            AffectsMeasure = true,
            AffectsRender = true,
        });

        private static void onPhaseCurveColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;

            if (uc != null)
            {
                uc.PhaseCurveColor = (Color)e.NewValue;
                // Restrokes the phase path directly. Turning the curve on also sets this stroke
                // and a thickness of 2.
                uc.eqPhasePath.Stroke = new SolidColorBrush(uc.PhaseCurveColor);
            }
        }
        /// <summary>
        /// 高通有无
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("高通有无")]
        public bool WithOrWithoutHighPass
        {
            get { return (bool)GetValue(WithOrWithoutHighPassProperty); }
            set { SetValue(WithOrWithoutHighPassProperty, value); }
        }

        /// <summary>
        /// The flag defaults to false, so no high-pass handle or data exists until it is set to
        /// true.
        /// </summary>
        public static readonly DependencyProperty WithOrWithoutHighPassProperty =
        DependencyProperty.Register("WithOrWithoutHighPass", typeof(bool), typeof(UserAEQDrawBoardControl),
        new FrameworkPropertyMetadata(
        defaultValue: false,
        propertyChangedCallback: new PropertyChangedCallback(onWithOrWithoutHighPassChanged))
        {
            AffectsMeasure = true,
            AffectsArrange = true,
        });

        private static void onWithOrWithoutHighPassChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;

            if (uc != null)
            {
                uc.WithOrWithoutHighPass = (bool)e.NewValue;
                // Turning the flag off removes the handle and drops its data. Turning it on always
                // builds a fresh handle and resets highPassValue, so earlier settings are not
                // kept.
                if (!uc.WithOrWithoutHighPass)
                {
                    // The null check covers the case where the flag is turned off before any
                    // handle was built.
                    if (uc.highPassGrid != null)
                    {
                        uc.picEqBoard.Children.Remove(uc.highPassGrid);
                        uc.highPassGrid = null;
                        uc.highPassText = null;
                        uc.highPassEllipse = null;
                        uc.highPassValue = null;
                    }
                }
                else
                {
                    uc.highPassGrid = new Grid();
                    uc.highPassGrid.Name = "highPass";
                    uc.highPassGrid.Width = uc.EqRadius;
                    uc.highPassGrid.Height = uc.EqRadius;
                    uc.highPassText = new TextBlock();
                    uc.highPassText.Text = "H";
                    uc.highPassText.FontFamily = new FontFamily("Microsoft YaHei");
                    uc.highPassText.Foreground = Brushes.White;
                    uc.highPassText.Width = uc.EqRadius;
                    uc.highPassText.Height = uc.EqRadius;
                    uc.highPassText.VerticalAlignment = VerticalAlignment.Stretch;
                    uc.highPassText.HorizontalAlignment = HorizontalAlignment.Stretch;
                    uc.highPassText.Padding = new Thickness(0, 3, 0, 0);
                    uc.highPassText.TextAlignment = TextAlignment.Center;
                    uc.highPassText.FontSize = 12;
                    uc.highPassEllipse = new Ellipse();
                    uc.highPassEllipse.Name = "highPassBack";
                    uc.highPassEllipse.StrokeThickness = 2;
                    uc.highPassEllipse.Stroke = Brushes.White;
                    uc.highPassEllipse.Width = uc.EqRadius;
                    uc.highPassEllipse.Height = uc.EqRadius;
                    // Both pass handles are filled red and marked with a letter, unlike EQ points,
                    // which take list colours and numbers.
                    uc.highPassEllipse.Fill = Brushes.Red;
                    uc.highPassGrid.Children.Add(uc.highPassEllipse);
                    uc.highPassGrid.Children.Add(uc.highPassText);
                    // The handle is inserted directly after the last EQ grid, so it stacks just
                    // above the points. With no points it goes to the end of the children.
                    if (uc.EqNum > 0)
                    {
                        int index = uc.picEqBoard.Children.IndexOf(uc.eqGrid[uc.EqNum - 1]);
                        uc.picEqBoard.Children.Insert(index + 1, uc.highPassGrid);
                    }
                    else
                    {
                        uc.picEqBoard.Children.Add(uc.highPassGrid);
                    }
                    // Starts as FilterType 0, the case MouseMove treats as IIR, at min_freq, with
                    // mode, slope, window and alpha all 0. It is disabled, so
                    // SetHighOrLowPassPosition hides the handle and Onpaint adds no high-pass
                    // response until Enable is set.
                    uc.highPassValue = new HighOrLowPassDataType(uc.picDate.max_freq, uc.picDate.min_freq, uc.picDate.max_alpha, uc.picDate.min_alpha);
                    uc.highPassValue.FilterType = 0;
                    uc.highPassValue.IIRFreq = uc.picDate.min_freq;
                    uc.highPassValue.IIRModeType = 0;
                    uc.highPassValue.IIRSlope = 0;
                    uc.highPassValue.FIRFreq = uc.picDate.min_freq;
                    uc.highPassValue.FIRWindowType = 0;
                    uc.highPassValue.FIRalpha = 0;
                    uc.highPassValue.Enable = false;
                }
                uc.InvalidateVisual();
            }
        }

        /// <summary>
        /// 低通有无
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("低通有无")]
        public bool WithOrWithoutLowPass
        {
            get { return (bool)GetValue(WithOrWithoutLowPassProperty); }
            set { SetValue(WithOrWithoutLowPassProperty, value); }
        }

        public static readonly DependencyProperty WithOrWithoutLowPassProperty =
        DependencyProperty.Register("WithOrWithoutLowPass", typeof(bool), typeof(UserAEQDrawBoardControl),
        new FrameworkPropertyMetadata(
        defaultValue: false,
        propertyChangedCallback: new PropertyChangedCallback(onWithOrWithoutLowPassChanged))
        {
            AffectsMeasure = true,
            AffectsArrange = true,
        });

        private static void onWithOrWithoutLowPassChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserAEQDrawBoardControl uc = d as UserAEQDrawBoardControl;

            if (uc != null)
            {
                uc.WithOrWithoutLowPass = (bool)e.NewValue;
                // The low pass follows the same rules as the high pass: off drops handle and data,
                // and on rebuilds both from scratch.
                if (!uc.WithOrWithoutLowPass)
                {
                    if (uc.lowPassGrid != null)
                    {
                        uc.picEqBoard.Children.Remove(uc.lowPassGrid);
                        uc.lowPassGrid = null;
                        uc.lowPassText = null;
                        uc.lowPassEllipse = null;
                        uc.lowPassValue = null;
                    }
                }
                else
                {

                    uc.lowPassGrid = new Grid();
                    uc.lowPassGrid.Name = "lowPass";
                    uc.lowPassGrid.Width = uc.EqRadius;
                    uc.lowPassGrid.Height = uc.EqRadius;
                    uc.lowPassText = new TextBlock();
                    uc.lowPassText.Text = "L";
                    uc.lowPassText.FontFamily = new FontFamily("Microsoft YaHei");
                    uc.lowPassText.Foreground = Brushes.White;
                    uc.lowPassText.Width = uc.EqRadius;
                    uc.lowPassText.Height = uc.EqRadius;
                    uc.lowPassText.VerticalAlignment = VerticalAlignment.Stretch;
                    uc.lowPassText.HorizontalAlignment = HorizontalAlignment.Stretch;
                    uc.lowPassText.Padding = new Thickness(0, 3, 0, 0);
                    uc.lowPassText.TextAlignment = TextAlignment.Center;
                    uc.lowPassText.FontSize = 12;
                    uc.lowPassEllipse = new Ellipse();
                    uc.lowPassEllipse.Name = "lowPassBack";
                    uc.lowPassEllipse.StrokeThickness = 2;
                    uc.lowPassEllipse.Stroke = Brushes.White;
                    uc.lowPassEllipse.Width = uc.EqRadius;
                    uc.lowPassEllipse.Height = uc.EqRadius;
                    uc.lowPassEllipse.Fill = Brushes.Red;
                    uc.lowPassGrid.Children.Add(uc.lowPassEllipse);
                    uc.lowPassGrid.Children.Add(uc.lowPassText);

                    // Inserted after the last EQ grid as well. If the high pass was inserted
                    // first, the low pass lands between the EQ grids and the high pass handle.
                    if (uc.EqNum > 0)
                    {
                        int index = uc.picEqBoard.Children.IndexOf(uc.eqGrid[uc.EqNum - 1]);
                        uc.picEqBoard.Children.Insert(index + 1, uc.lowPassGrid);
                    }
                    else
                    {
                        uc.picEqBoard.Children.Add(uc.lowPassGrid);
                    }
                    // The low pass starts at max_freq, the top end of the allowed range, and is
                    // disabled until Enable is set.
                    uc.lowPassValue = new HighOrLowPassDataType(uc.picDate.max_freq, uc.picDate.min_freq, uc.picDate.max_alpha, uc.picDate.min_alpha);
                    uc.lowPassValue.FilterType = 0;
                    uc.lowPassValue.IIRFreq = uc.picDate.max_freq;
                    uc.lowPassValue.IIRModeType = 0;
                    uc.lowPassValue.IIRSlope = 0;
                    uc.lowPassValue.FIRFreq = uc.picDate.max_freq;
                    uc.lowPassValue.FIRWindowType = 0;
                    uc.lowPassValue.FIRalpha = 0;
                    uc.lowPassValue.Enable = false;
                }
                uc.InvalidateVisual();
            }
        }

        /// <summary>
        /// EQ点半径
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("EQ点半径")]
        public double EqRadius
        {
            get { return (double)GetValue(EqRadiusProperty); }
            set { SetValue(EqRadiusProperty, value); }
        }
        /// <summary>
        /// Read only when handles are built; this property has no change callback, so grids built
        /// earlier keep their size. Q handles are 0.4 of it, 8.8 pixels at the default 22.
        /// </summary>
        public static readonly DependencyProperty EqRadiusProperty =
        DependencyProperty.Register(name: "EqRadius", propertyType: typeof(double), ownerType: typeof(UserAEQDrawBoardControl),
        new FrameworkPropertyMetadata(defaultValue: 22.0)
        {
            AffectsMeasure = true,
            AffectsRender = true,
        });

        /// <summary>
        /// 图标长度
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("图标长度")]
        public double ChartWidth
        {
            get { return (double)GetValue(ChartWidthProperty); }
            set { SetValue(ChartWidthProperty, value); }
        }
        /// <summary>
        /// Neither ChartWidth nor ChartHeight is read anywhere.
        /// </summary>
        public static readonly DependencyProperty ChartWidthProperty =
        DependencyProperty.Register(name: "ChartWidth", propertyType: typeof(double), ownerType: typeof(UserAEQDrawBoardControl),
        new FrameworkPropertyMetadata(defaultValue: 930.0)
        {
            AffectsMeasure = true,
            AffectsRender = true,
        });

        /// <summary>
        /// 图标高度
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("图标高度")]
        public double ChartHeight
        {
            get { return (double)GetValue(ChartHeightProperty); }
            set { SetValue(ChartHeightProperty, value); }
        }
        public static readonly DependencyProperty ChartHeightProperty =
        DependencyProperty.Register(name: "ChartHeight", propertyType: typeof(double), ownerType: typeof(UserAEQDrawBoardControl),
        new FrameworkPropertyMetadata(defaultValue: 100.0)
        {
            AffectsMeasure = true,
            AffectsRender = true,
        });

        #endregion

        #region 控件数据
        /// <summary>
        /// Raised with the point index when a target point is enabled by a click or dragged. During
        /// a pass handle drag it is raised with 100 or 200 instead.
        /// </summary>
        public Action<int> NotifyChangeMouseDownEQ;//通知方法
        /// <summary>
        /// Raised with the design point index when a design point is first enabled by a click, and
        /// on each step of a design point drag.
        /// </summary>
        public Action<int> NotifyChangeMouseDownDesignEQ;//通知方法
        /// <summary>
        /// Raised on each drag step, when a target point is enabled by a click, and once more on
        /// mouse up with the released index.
        /// </summary>
        public Action<int> SendEQValueAction; //EQ值发送方法

        //eq点的信息
        private TextBlock[] eqText;
        private Ellipse[] eqEllipse;
        /// <summary>
        /// One pair of Q handles and one set of labels serve whichever point is pressed. They are
        /// created in Loaded and are null before it, which the null checks in OnRender,
        /// LeftAndRightEQDrawing and TextDrawing allow for.
        /// </summary>
        private Ellipse leftEQ, rightEQ;
        private Line leftDottedLine, rightDottedLine;
        private TextBlock eqFreqTextBlock, eqGainTextBlock, eqQValueTextBlock;

        /// <summary>
        /// Target point data, one entry per EqNum. Enable decides whether a point adds to the curve
        /// and can be shown.
        /// </summary>
        public EQDataClass[] eqValue;//EQ的数据

        //高通信息
        private Grid highPassGrid;
        private TextBlock highPassText;
        private Ellipse highPassEllipse;
        /// <summary>
        /// Null while WithOrWithoutHighPass is off.
        /// </summary>
        public HighOrLowPassDataType highPassValue;
        //低通信息
        private Grid lowPassGrid;
        private TextBlock lowPassText;
        private Ellipse lowPassEllipse;
        /// <summary>
        /// Null while WithOrWithoutLowPass is off.
        /// </summary>
        public HighOrLowPassDataType lowPassValue;
        //EQ的状态 //作用EQ的参数时发生
        //左eq和右eq
        private bool[] eq_MouseDown;
        /// <summary>
        /// For each point, eq_MouseDown marks a press on the circle, and left_MouseDown or
        /// right_MouseDown a press on a Q handle. MouseDown sets at most one of them, and MouseUp
        /// clears them all for the current mode.
        /// </summary>
        private bool[] left_MouseDown;
        private bool[] right_MouseDown;

        //坐标和EQ状态
        float[] FreqLine = new float[28] { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900,
                                             1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
        /// <summary>
        /// FreqLine holds the 28 grid frequencies and FreqUnit the label for each at the same
        /// index.
        /// </summary>
        string[] FreqUnit = new string[28] { "20Hz", "30Hz", "40Hz", "50Hz", "60Hz", "70Hz", "80Hz", "90Hz", "100Hz", "200Hz", "300Hz", "400Hz",
                                              "500Hz", "600Hz", "700Hz", "800Hz", "900Hz", "1KHz", "2KHz", "3KHz", "4KHz", "5KHz", "6KHz", "7KHz",
                                              "8KHz", "9KHz", "10KHz", "20KHz" };
        /// <summary>
        /// Lists which of the 28 grid lines get a label: 20, 50, 100, 200 and 500 Hz, and 1, 2, 5,
        /// 10 and 20 kHz. It must stay sorted, because DrawCoordinate adds labels in order and
        /// reads them back by this array's index.
        /// </summary>
        int[] FreqUnit_Tagging = new int[10] { 0, 3, 8, 9, 12, 17, 18, 21, 26, 27 }; //在FreqUnit中的下标
        /// <summary>
        /// Replaced by InitEq and TiggerFromEQNumChange with an array of EqNum grids; DrawCurve
        /// reads its length to decide whether to attach the curves.
        /// </summary>
        Grid[] eqGrid = new Grid[31];
        /// <summary>
        /// Seventeen colours, indexed by point number modulo 17, used for point fills, Q handles,
        /// dotted lines and labels.
        /// </summary>
        List<Color> colorStrokeList = new List<Color>()
        {
                //FromRgb(转Stroke，转Fill)
           Color.FromRgb(45, 203, 52), Color.FromRgb(27, 205, 205),Color.FromRgb(242, 188, 59),Color.FromRgb(255, 165, 0),Color.FromRgb(255, 87, 34),
                    Color.FromRgb(230, 53, 152),Color.FromRgb(152, 21, 174), Color.FromRgb(126, 75, 216),  Color.FromRgb(122, 242, 203),
                    Color.FromRgb(196, 127, 107),  Color.FromRgb(255, 127, 80),  Color.FromRgb(32, 147, 244),  Color.FromRgb(65, 213, 255),
                    Color.FromRgb(4, 183, 202),  Color.FromRgb(6, 163, 147),  Color.FromRgb(132, 232, 137),  Color.FromRgb(80, 197, 86),
        };
        /// <summary>
        /// Same colours as colorStrokeList at alpha 128. It is not read anywhere.
        /// </summary>
        List<Color> colorFillList = new List<Color>()
        {
                //FromRgb(转不带透明度的Stroke，转带透明度的Fill)
           Color.FromArgb(128, 45, 203, 52), Color.FromArgb(128, 27, 205, 205),Color.FromArgb(128, 242, 188, 59),Color.FromArgb(128, 255, 165, 0),Color.FromArgb(128, 255, 87, 34),
                    Color.FromArgb(128, 230, 53, 152),Color.FromArgb(128, 152, 21, 174), Color.FromArgb(128, 126, 75, 216),  Color.FromArgb(128, 122, 242, 203),
                    Color.FromArgb(128, 196, 127, 107),  Color.FromArgb(128, 255, 127, 80),  Color.FromArgb(128, 32, 147, 244),  Color.FromArgb(128, 65, 213, 255),
                    Color.FromArgb(128, 4, 183, 202),  Color.FromArgb(128, 6, 163, 147),  Color.FromArgb(128, 132, 232, 137),  Color.FromArgb(128, 80, 197, 86),
        };


        //PEQ指示器
        public int designEQ_num = 0;
        /// <summary>
        /// Design points have 31 fixed slots, built once in InitEq. designEQ_num says how many of
        /// them are drawn, hit-tested and summed, so it must stay at or below 31.
        /// </summary>
        private Grid[] designEQ_Grid = new Grid[31];
        private TextBlock[] designEQ_Text = new TextBlock[31];
        private Ellipse[] designEQ_Ellipse = new Ellipse[31];//
        public EQDataClass[] designEQ_Value = new EQDataClass[31];
        private bool[] designEQ_MouseDown = new bool[31];//
        private bool[] designEQ_left_MouseDown = new bool[31];//
        private bool[] designEQ_right_MouseDown = new bool[31];

        //曲线颜色
        public static Color sourceCurveColor = Color.FromArgb(255, 234, 45, 14);
        /// <summary>
        /// These colours are static, so all instances share them; a change shows on each board at
        /// its next update_path_display.
        /// </summary>
        public static Color importTargetCurveColor = Color.FromArgb(255, 182, 69, 207);
        public static Color designTargetCurveColor = Color.FromArgb(255, 99, 252, 168);
        public static Color targetCurveColor = Color.FromArgb(255, 11, 223, 255);
        public static Color autoeqTargetCurveColor = Color.FromArgb(255, 2, 83, 253);
        public static Color autoeqDesignCurveColor = Color.FromArgb(255, 236, 191, 20);
        public static Color finalCurveColor = Color.FromArgb(255, 109, 221, 17);

        //曲线显示的标志（是否显示），初始状态下全部显示
        public bool sourceCurveSwitch = true;
        /// <summary>
        /// update_path_display reads these switches for visibility. designTargetCurveSwitch and
        /// autoeqDesignCurveSwitch also decide which points display_eq_point shows.
        /// </summary>
        public bool importTargetCurveSwitch = true;
        public bool designTargetCurveSwitch = true;
        public bool targetCurveSwitch = true;
        public bool autoeqTargetCurveSwitch = true;
        public bool autoeqDesignCurveSwitch = true;
        public bool finalCurveSwitch = true;

        /// <summary>
        /// Selects which set of points is interactive and which curve is emphasised. Value 1 uses
        /// the target points in eqValue; any other value uses the design points.
        /// update_path_display also handles 0 and 3. Value 4 draws Onpaint's curve of eqValue
        /// (every type) with the high and low pass, and shows the enabled target points.
        /// </summary>
        public byte curCurveType = 0; // 当前的曲线类型的索引 0：初始状态(默认都显示)  1：PEQ目标曲线  2：PEQ设计曲线
        /// <summary>
        /// Target points are shown only while this count is below EqNum, so a value equal to or
        /// above EqNum hides every target point.
        /// </summary>
        public byte curTargetEqNum = 0; // 当前的PEQ的个数 用来筛选是否显示PEQ的圆点及数据（如果自定义设置PEQ个数，其个数界面显示0，则采用原始界面）
        /// <summary>
        /// Works the same way for design points against designEQ_num.
        /// </summary>
        public byte curDesignEqNum = 0;
        /// <summary>
        /// The seven curve paths. DrawCurve adds them to picBoard once, update_path_display sets
        /// their strokes, and the ChangeBoard methods and OnRender set their geometry.
        /// </summary>
        private Path Source_Spec_Path = new Path(), Target_Spec_Path = new Path(), Import_Target_Path = new Path(), Design_Target_Path = new Path(), AutoEQ_Design_Path = new Path(), AutoEQ_Target_Path = new Path(), Final_Spec_Path = new Path();//记录要画的曲线

        /// <summary>
        /// Onpaint alone sets eqPath's geometry. eqPhasePath is on picBoard only while
        /// PhaseCurveState is on.
        /// </summary>
        private Path eqPath = new Path(), eqPhasePath = new Path();//记录要画的EQ/Phase曲线
        /// <summary>
        /// Gets its geometry and fill from FillShadow each time a summed curve is rebuilt.
        /// </summary>
        private Path shadowPath = new Path();
        #endregion

        #region 方法数据
        /// <summary>
        /// Refreshes picDate from picBoard's size and Canvas offsets.
        /// onPicBoardWidthOrHeightParameterChanged repeats the same steps, so a change to one
        /// belongs in both.
        /// </summary>
        private void InitCoordinateSystemData()
        {
            //控制数据
            picDate.lineWidth = (int)picBoard.Width;
            picDate.Distance_LeftToLeft = (int)Canvas.GetLeft(picBoard);
            picDate.Distance_TopToTop = (int)Canvas.GetTop(picBoard);
            picDate.Distance_BottomToTop = (int)(Canvas.GetTop(picBoard) + picBoard.Height);
            // Reallocated on every arrange pass, so code must not keep an older reference across a
            // layout pass.
            picDate.wholeFreq = new double[(int)picBoard.Width];
            for (int i = 0; i < picDate.lineWidth; i++)
            {
                picDate.wholeFreq[i] = MyMethod.GetDrawXToFreq(Draw_Freq_Min, Draw_Freq_Max, 0, i, picDate.lineWidth);
            }
            // Both weight tables follow the per-column frequencies, so they are rebuilt each time
            // the table is.
            MyMethod.InitiirWeight(picDate.wholeFreq, picDate.lineWidth, SamplingFrequency);
            MyMethod.InitFirWeight(picDate.wholeFreq, picDate.lineWidth, 512, SamplingFrequency);
            picDate.min_freqToX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, picDate.min_freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
            picDate.max_freqToX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, picDate.max_freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);

            // The gain limits use the inverted y of the mapping: min_gain ends up lower on screen
            // than max_gain.
            picDate.min_gainToY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, picDate.min_gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
            picDate.max_gainToY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, picDate.max_gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

        }
        //初始化eq参数，记录eq状态
        private void InitEq()
        {
            //初始化状态
            eq_MouseDown = new bool[EqNum];
            // Unless EqNum was set before this runs, it holds its default of 0. The target arrays
            // then start empty and the loop below does nothing until EqNum changes.
            left_MouseDown = new bool[EqNum];
            right_MouseDown = new bool[EqNum];
            //初始化位置数据
            //eq的增长是根据坐标轴确定的，不是直接的线性增长
            eqGrid = new Grid[EqNum];
            eqText = new TextBlock[EqNum];
            eqEllipse = new Ellipse[EqNum];
            eqValue = new EQDataClass[EqNum];
            for (int i = 0; i < EqNum; i++)
            {
                eqGrid[i] = new Grid();
                eqText[i] = new TextBlock();
                eqGrid[i].Name = "EQ" + (i + 1).ToString();
                eqGrid[i].Width = EqRadius;
                eqGrid[i].Height = EqRadius;

                eqText[i].Text = (i + 1).ToString();
                eqText[i].Foreground = Brushes.White;
                eqText[i].Width = EqRadius;
                eqText[i].Height = EqRadius;
                eqText[i].VerticalAlignment = VerticalAlignment.Stretch;
                eqText[i].HorizontalAlignment = HorizontalAlignment.Stretch;
                eqText[i].Padding = new Thickness(0, 3, 0, 0);
                eqText[i].TextAlignment = TextAlignment.Center;
                eqText[i].FontSize = 12;

                eqEllipse[i] = new Ellipse();
                eqEllipse[i].Name = "EQback" + (i + 1).ToString();
                eqEllipse[i].StrokeThickness = 2;
                eqEllipse[i].Stroke = Brushes.White;
                eqEllipse[i].Width = EqRadius;
                eqEllipse[i].Height = EqRadius;
                eqEllipse[i].Fill = new SolidColorBrush(colorStrokeList[i % colorStrokeList.Count]);
                eqGrid[i].Children.Add(eqEllipse[i]);
                eqGrid[i].Children.Add(eqText[i]);
                picEqBoard.Children.Add(eqGrid[i]);

                eqValue[i] = new EQDataClass(picDate.max_freq, picDate.min_freq, picDate.max_gain, picDate.min_gain, picDate.max_qValue, picDate.min_qValue);
                // Spreads points evenly over the allowed frequency range. With 4 points and 19.7
                // Hz to 20 kHz they start at 19.7 Hz and about 5014.8, 10009.9 and 15004.9 Hz.
                eqValue[i].Freq = (picDate.max_freq - picDate.min_freq) / EqNum * i + picDate.min_freq;
                eqValue[i].Gain = 0;
                eqValue[i].QValue = (float)picDate.max_qValue;
                eqValue[i].Type = 0;
                eqValue[i].Enable = false;
            }
            //初始化设计EQ点
            for (int i = 0; i < 31; i++)
            {
                // All 31 design slots get a hidden grid on picEqBoard now, so designEQ_num can
                // later rise to 31 without building any elements.
                designEQ_Grid[i] = new Grid();
                designEQ_Text[i] = new TextBlock();
                designEQ_Grid[i].Name = "EQ" + (i + 1).ToString();
                designEQ_Grid[i].Width = EqRadius;
                designEQ_Grid[i].Height = EqRadius;

                designEQ_Text[i].Text = (i + 1).ToString();
                designEQ_Text[i].Foreground = Brushes.White;
                designEQ_Text[i].Width = EqRadius;
                designEQ_Text[i].Height = EqRadius;
                designEQ_Text[i].VerticalAlignment = VerticalAlignment.Stretch;
                designEQ_Text[i].HorizontalAlignment = HorizontalAlignment.Stretch;
                designEQ_Text[i].Padding = new Thickness(0, 3, 0, 0);
                designEQ_Text[i].TextAlignment = TextAlignment.Center;
                designEQ_Text[i].FontSize = 12;

                designEQ_Ellipse[i] = new Ellipse();
                designEQ_Ellipse[i].Name = "EQback" + (i + 1).ToString();
                designEQ_Ellipse[i].StrokeThickness = 2;
                designEQ_Ellipse[i].Stroke = Brushes.White;
                designEQ_Ellipse[i].Width = EqRadius;
                designEQ_Ellipse[i].Height = EqRadius;
                designEQ_Ellipse[i].Fill = new SolidColorBrush(colorStrokeList[i % colorStrokeList.Count]);
                designEQ_Grid[i].Children.Add(designEQ_Ellipse[i]);
                designEQ_Grid[i].Children.Add(designEQ_Text[i]);
                picEqBoard.Children.Add(designEQ_Grid[i]);

                designEQ_Value[i] = new EQDataClass(picDate.max_freq, picDate.min_freq, picDate.max_gain, picDate.min_gain, picDate.max_qValue, picDate.min_qValue);
                // Design points are spread over their 31 slots; EqNum is still 0 here.
                designEQ_Value[i].Freq = (picDate.max_freq - picDate.min_freq) / 31 * i + picDate.min_freq;
                designEQ_Value[i].Gain = 0;
                designEQ_Value[i].QValue = (float)picDate.max_qValue;
                designEQ_Value[i].Type = 0;
                designEQ_Value[i].Enable = false;
                designEQ_Grid[i].Visibility = Visibility.Hidden;//初始化都是不显示的
            }
        }
        //初始化eq位置
        private void InitEqPosition()
        {
            //设定初始位置
            for (int i = 0; i < EqNum; i++)
            {
                //初始化eq的坐标
                double x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, eqValue[i].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                // Places each grid so that its centre sits on the point's mapped frequency and
                // gain. Loaded calls this after layout, when picDate holds real pixel values.
                double y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, eqValue[i].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                //设置位置
                Canvas.SetLeft(eqGrid[i], x_freq - eqGrid[i].Width * 0.5 - picDate.Distance_LeftToLeft);
                Canvas.SetTop(eqGrid[i], y_gain - eqGrid[i].Height * 0.5 - picDate.Distance_TopToTop);
            }
        }

        //初始化高通和低通的位置
        private void SetHighOrLowPassPosition()
        {
            //设定初始位置
            if (WithOrWithoutHighPass)
            {
                //初始化eq的坐标
                double x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, highPassValue.IIRFreq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                // Pass handles always sit on the 0 dB line. Only their x follows a frequency, and
                // it is IIRFreq even when FilterType selects FIR.
                double y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, 0, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                //设置位置
                Canvas.SetLeft(highPassGrid, x_freq - highPassGrid.Width * 0.5 - picDate.Distance_LeftToLeft);
                Canvas.SetTop(highPassGrid, y_gain - highPassGrid.Height * 0.5 - picDate.Distance_TopToTop);
                // The handle is visible only while its filter is enabled. Onpaint calls this
                // method again on each mode 4 render.
                highPassGrid.Visibility = highPassValue.Enable ? Visibility.Visible : Visibility.Hidden;
            }
            if (WithOrWithoutLowPass)
            {
                //初始化eq的坐标
                double x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, lowPassValue.IIRFreq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                double y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, 0, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                //设置位置
                Canvas.SetLeft(lowPassGrid, x_freq - lowPassGrid.Width * 0.5 - picDate.Distance_LeftToLeft);
                Canvas.SetTop(lowPassGrid, y_gain - lowPassGrid.Height * 0.5 - picDate.Distance_TopToTop);
                lowPassGrid.Visibility = lowPassValue.Enable ? Visibility.Visible : Visibility.Hidden;
            }
        }

        //初始化左右EQ点和数据
        private void InitLeft_RightEQAndText()
        {
            // Q handles start hidden at 0,0 and are moved and shown by LeftAndRightEQDrawing.
            leftEQ = new Ellipse();
            leftEQ.Name = "leftEQ";
            leftEQ.Width = EqRadius * 0.4;
            leftEQ.Height = EqRadius * 0.4;
            leftEQ.Visibility = Visibility.Hidden;
            Canvas.SetLeft(leftEQ, 0);
            Canvas.SetTop(leftEQ, 0);
            picEqBoard.Children.Add(leftEQ);

            rightEQ = new Ellipse();
            rightEQ.Name = "leftEQ";
            rightEQ.Width = EqRadius * 0.4;
            rightEQ.Height = EqRadius * 0.4;
            rightEQ.Visibility = Visibility.Hidden;
            Canvas.SetLeft(rightEQ, 0);
            Canvas.SetTop(rightEQ, 0);
            picEqBoard.Children.Add(rightEQ);

            // The three labels are 60 wide and EqRadius tall. TextDrawing fills their text, colour
            // and position.
            eqFreqTextBlock = new TextBlock();
            eqFreqTextBlock.Name = "eqFreqText";
            eqFreqTextBlock.Height = EqRadius;
            eqFreqTextBlock.Width = 60;
            eqFreqTextBlock.Background = Brushes.Transparent;
            eqFreqTextBlock.Visibility = Visibility.Hidden;
            Canvas.SetLeft(eqFreqTextBlock, 0);
            Canvas.SetTop(eqFreqTextBlock, 0);
            picEqBoard.Children.Add(eqFreqTextBlock);

            eqGainTextBlock = new TextBlock();
            eqGainTextBlock.Name = "eqGainText";
            eqGainTextBlock.Height = EqRadius;
            eqGainTextBlock.Width = 60;
            eqGainTextBlock.Background = Brushes.Transparent;
            eqGainTextBlock.Visibility = Visibility.Hidden;
            Canvas.SetLeft(eqGainTextBlock, 0);
            Canvas.SetTop(eqGainTextBlock, 0);
            picEqBoard.Children.Add(eqGainTextBlock);

            eqQValueTextBlock = new TextBlock();
            eqQValueTextBlock.Name = "eqFreqText";
            eqQValueTextBlock.Height = EqRadius;
            eqQValueTextBlock.Width = 60;
            eqQValueTextBlock.Background = Brushes.Transparent;
            eqQValueTextBlock.Visibility = Visibility.Hidden;
            Canvas.SetLeft(eqQValueTextBlock, 0);
            Canvas.SetTop(eqQValueTextBlock, 0);
            picEqBoard.Children.Add(eqQValueTextBlock);
        }
        #endregion

        #region 根据数据绘图

        //绘制坐标系统
        private void DrawPaint()
        {
            // Runs once from Loaded, after layout, so the grid lines use the pixel geometry of
            // that moment. Later size or range changes do not redraw them.
            DrawCoordinate();//绘制坐标系
            DrawCurve();
        }
        //1.绘制坐标系
        private void DrawCoordinate()
        {
            //绘制左右竖坐标
            List<Line> linesGain = new List<Line>();
            List<TextBlock> gainNumText = new List<TextBlock>();
            List<TextBlock> phaseNumText = new List<TextBlock>();
            // l counts the gain lines and indexes the three lists in step with each other.
            int l = 0;
            // Phase labels start at -180 and step by 360 divided by the number of 5 dB intervals.
            // With -30 to 20 dB that is 360 / 10 = 36, giving -180 to 180 over 11 lines.
            int phaseDegree = -180;//相位

            //绘制增益坐标线
            for (int i = (int)Draw_Gain_Min; i <= (int)Draw_Gain_Max; i += 5)
            {
                // Gain lines run every 5 dB upward from the truncated minimum: with -30 to 20 they
                // sit at -30, -25 and so on up to 20. If the range is not a multiple of 5, the top
                // edge gets no line.
                linesGain.Add(new Line());
                linesGain[l].Stroke = new SolidColorBrush(Color.FromRgb(155, 162, 166));
                linesGain[l].StrokeThickness = 1;
                double y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, i, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                linesGain[l].X1 = picDate.Distance_LeftToLeft;
                linesGain[l].X2 = picDate.Distance_LeftToLeft + picDate.lineWidth;
                linesGain[l].Y1 = linesGain[l].Y2 = y_gain;
                // Inserting near the front of picCanvas.Children puts the grid behind elements
                // later in the collection, since a Canvas draws children in collection order
                // unless ZIndex is set.
                picCanvas.Children.Insert(l + 1, linesGain[l]);

                gainNumText.Add(new TextBlock());
                gainNumText[l].Foreground = new SolidColorBrush(Colors.White);
                gainNumText[l].FontSize = 10;
                gainNumText[l].Width = 30;
                // PadLeft(5) pads short labels: 0 becomes "  0dB", while "-30dB" already has five
                // characters.
                gainNumText[l].Text = (i.ToString() + "dB").PadLeft(5, ' ');
                gainNumText[l].HorizontalAlignment = HorizontalAlignment.Right;
                gainNumText[l].TextAlignment = TextAlignment.Right;
                // The 30-wide, right-aligned label ends 7 pixels left of the axis, since X1 - 37 +
                // 30 = X1 - 7.
                Canvas.SetLeft(gainNumText[l], linesGain[l].X1 - 37);
                Canvas.SetTop(gainNumText[l], linesGain[l].Y1 - 5);
                picCanvas.Children.Insert(2 * l + 1, gainNumText[l]);

                //绘制左右相位坐标
                if (_withOrWithoutPhaseCurve)
                {
                    phaseNumText.Add(new TextBlock());
                    phaseNumText[l].Foreground = new SolidColorBrush(Colors.White);
                    phaseNumText[l].FontSize = 10;
                    phaseNumText[l].Width = 30;
                    phaseNumText[l].Text = (phaseDegree.ToString() + "°").PadLeft(5, ' ');
                    // Integer division: a 40 dB range gives a step of 360 / 8 = 45. A range under
                    // 5 dB makes the divisor 0, which throws DivideByZeroException.
                    phaseDegree = phaseDegree + 360 / ((int)(Draw_Gain_Max - Draw_Gain_Min) / 5);
                    phaseNumText[l].HorizontalAlignment = HorizontalAlignment.Left;
                    phaseNumText[l].TextAlignment = TextAlignment.Right;
                    // Phase labels sit 2 pixels right of the board's right edge, on the same y as
                    // their gain line.
                    Canvas.SetLeft(phaseNumText[l], linesGain[l].X2 + 2);
                    Canvas.SetTop(phaseNumText[l], linesGain[l].Y2 - 6);
                    picCanvas.Children.Insert(2 * l + 2, phaseNumText[l]);
                }
                l++;
            }

            //绘制左右横坐标
            Line leftLine = new Line();
            leftLine.Stroke = new SolidColorBrush(Color.FromRgb(155, 162, 166));
            leftLine.X1 = leftLine.X2 = picDate.Distance_LeftToLeft;
            leftLine.Y1 = picDate.Distance_TopToTop;
            leftLine.Y2 = picDate.Distance_BottomToTop;
            // Insertions start at index 1, so whatever is at index 0 of picCanvas stays first and
            // draws beneath everything added here.
            picCanvas.Children.Insert(1, leftLine);

            Line rightLine = new Line();
            rightLine.Stroke = new SolidColorBrush(Color.FromRgb(155, 162, 166));
            rightLine.X1 = rightLine.X2 = picDate.Distance_LeftToLeft + picDate.lineWidth;
            rightLine.Y1 = picDate.Distance_TopToTop;
            rightLine.Y2 = picDate.Distance_BottomToTop;
            picCanvas.Children.Insert(2, rightLine);
            //绘制下侧横坐标
            List<Line> linesFreq = new List<Line>();
            List<TextBlock> freqNumText = new List<TextBlock>();
            //绘制横坐标线
            for (int i = 0; i < FreqLine.Length; i++)
            {
                linesFreq.Add(new Line());
                linesFreq[i].Stroke = new SolidColorBrush(Color.FromRgb(155, 162, 166));
                linesFreq[i].StrokeThickness = 1;
                // GetDrawFreqToX returns an int here, so grid lines land on whole pixels.
                int x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, FreqLine[i], Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                linesFreq[i].X1 = x_freq;
                linesFreq[i].Y1 = picDate.Distance_TopToTop;
                linesFreq[i].X2 = x_freq;
                linesFreq[i].Y2 = picDate.Distance_BottomToTop;
                picCanvas.Children.Insert(i + 2, linesFreq[i]);
                for (int j = 0; j < FreqUnit_Tagging.Length; j++)
                {
                    if (i == FreqUnit_Tagging[j])
                    {
                        freqNumText.Add(new TextBlock());
                        // freqNumText[j] is the item just added only because the tags ascend,
                        // which makes the j-th label added the one at index j.
                        freqNumText[j].Foreground = new SolidColorBrush(Colors.White);
                        freqNumText[j].FontSize = 10;
                        freqNumText[j].Text = FreqUnit[i].ToString();
                        // Labels start 10 pixels left of their line and 5 pixels below the board
                        // bottom.
                        Canvas.SetLeft(freqNumText[j], linesFreq[i].X2 - 10);
                        Canvas.SetTop(freqNumText[j], linesFreq[i].Y2 + 5);
                        picCanvas.Children.Insert(i + 1, freqNumText[j]);
                    }
                }
            }
        }

        //绘制曲线
        private void DrawCurve()
        {
            // Curves are attached only when there is at least one EQ grid or a high or low pass
            // handle is on. The Contains checks keep repeated calls from adding a path twice.
            if (!(eqGrid.Length == 0 && !WithOrWithoutHighPass) || WithOrWithoutLowPass)
            {
                if (!picBoard.Children.Contains(Source_Spec_Path)) picBoard.Children.Add(Source_Spec_Path);
                if (!picBoard.Children.Contains(Target_Spec_Path)) picBoard.Children.Add(Target_Spec_Path);
                if (!picBoard.Children.Contains(Import_Target_Path)) picBoard.Children.Add(Import_Target_Path);
                if (!picBoard.Children.Contains(Design_Target_Path)) picBoard.Children.Add(Design_Target_Path);
                if (!picBoard.Children.Contains(AutoEQ_Target_Path)) picBoard.Children.Add(AutoEQ_Target_Path);
                if (!picBoard.Children.Contains(AutoEQ_Design_Path)) picBoard.Children.Add(AutoEQ_Design_Path);
                if (!picBoard.Children.Contains(Final_Spec_Path)) picBoard.Children.Add(Final_Spec_Path);
                // The channel EQ curve (mode 4), drawn by Onpaint.
                eqPath.Stroke = new SolidColorBrush(EqColor);
                if (!picBoard.Children.Contains(eqPath)) picBoard.Children.Add(eqPath);
            }
        }

        #endregion

        //根据传进来的窗函数数量进行转换
        private int SetWinType(int windowCode)
        {
            int winType = 0;
            switch (windowCode)
            {
                case 0:
                    winType = 0;
                    break;
                case 1:
                    winType = 1;
                    break;
                case 2:
                    winType = 2;
                    break;
                case 3:
                    winType = 3;
                    break;
                case 4:
                    winType = 5;
                    break;
                default:
                    break;
            }
            return winType;
        }


        /// <summary>
        /// Moves each channel toward black for a negative factor or toward white for a positive
        /// one, keeping alpha. R 200 with -0.5 gives 100; with 0.5 it gives 55 * 0.5 + 200 = 227.5,
        /// which Convert.ToByte rounds to 228. Factors outside -1 to 1 push values past 0 to 255,
        /// and Convert.ToByte then throws OverflowException.
        /// </summary>
        public static Color ChangeColorBrightness(Color color, double correctionFactor)
        {
            double red = Convert.ToSingle(color.R);
            double green = Convert.ToSingle(color.G);
            double blue = Convert.ToSingle(color.B);

            if (correctionFactor < 0)
            {
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }
            return Color.FromArgb(color.A, Convert.ToByte(red), Convert.ToByte(green), Convert.ToByte(blue));
        }

        /// <summary>
        /// Sets the visibility of every target and design point from the mode, its Enable flag, the
        /// count fields and the curve switches. It also hides the shared Q handles and labels
        /// whenever a hidden point is not part of an active drag.
        /// </summary>
        public void display_eq_point()//显示EQ点
        { //显示PEQ 框架的状态
            // In mode 1 the design loop's condition includes curCurveType != 2, which is true
            // here, so every design point is hidden.
            if (curCurveType == 1)//EQ目标曲线
            { //PEQ设计指示器status
                for (int i = 0; i < designEQ_num; i++)
                {
                    if (!((designEQ_Value[i].Enable) && ((curDesignEqNum) < designEQ_num) && (autoeqDesignCurveSwitch)) || (curCurveType != 2))
                    { //PEQ点不显示
                        // Hiding the grid alone would hide its children too; the circle and digit
                        // are also hidden so they stay hidden if the grid is shown again by other
                        // code.
                        myEqDrawBoard.designEQ_Grid[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.designEQ_Text[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.designEQ_Ellipse[i].Visibility = Visibility.Hidden;
                        //动右左点时EQ设计指示器status
                        if (!isTouch && !designEQ_MouseDown[i] && !(designEQ_left_MouseDown[i] && designEQ_right_MouseDown[i])) { LeftAndRightEQDrawing(0, 0, false); TextDrawing(null, 0, 0, false); }//绘制左右边和字体
                    }
                    else //PEQ点显示
                    {
                        myEqDrawBoard.designEQ_Grid[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.designEQ_Ellipse[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.designEQ_Text[i].Visibility = Visibility.Visible;
                    }
                }

                //DAEQPEQ指示器status
                for (int i = 0; i < EqNum; i++)
                {
                    // Target points are shown only in mode 1 (and 4 below), with the same enable,
                    // switch and count conditions, using curTargetEqNum and EqNum.
                    if (!((eqValue[i].Enable) && ((curTargetEqNum) < EqNum) && (designTargetCurveSwitch)) || (curCurveType != 1))
                    { //PEQ点不显示
                        myEqDrawBoard.eqGrid[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.eqText[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.eqEllipse[i].Visibility = Visibility.Hidden;
                        //动右左点时DAEQPEQ指示器status
                        if (!isTouch && !eq_MouseDown[i] && !(left_MouseDown[i] && right_MouseDown[i])) { LeftAndRightEQDrawing(0, 0, false); TextDrawing(null, 0, 0, false); }
                    }
                    else //PEQ点显示
                    {
                        myEqDrawBoard.eqGrid[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.eqEllipse[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.eqText[i].Visibility = Visibility.Visible;
                    }
                }
            }
            else //EQ设计曲线
            {

                //DAEQPEQ指示器status
                for (int i = 0; i < EqNum; i++)
                {
                    // In this branch curCurveType is not 1, so target points can be shown only in
                    // mode 4.
                    if (!((eqValue[i].Enable) && ((curTargetEqNum) < EqNum) && (designTargetCurveSwitch)) || (curCurveType != 1 && curCurveType != 4))
                    { //PEQ点不显示
                        myEqDrawBoard.eqGrid[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.eqText[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.eqEllipse[i].Visibility = Visibility.Hidden;
                        //动右左点时DAEQPEQ指示器status
                        if (!(isTouch || eq_MouseDown[i]) && !(left_MouseDown[i] && right_MouseDown[i])) { LeftAndRightEQDrawing(0, 0, false); TextDrawing(null, 0, 0, false); }//绘制左右边和字体
                    }
                    else //PEQ点显示
                    {
                        myEqDrawBoard.eqGrid[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.eqEllipse[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.eqText[i].Visibility = Visibility.Visible;
                    }
                }

                //PEQ设计指示器status
                for (int i = 0; i < designEQ_num; i++)
                {
                    // Design points are shown only in mode 2, when enabled, with
                    // autoeqDesignCurveSwitch on and curDesignEqNum below designEQ_num.
                    if (!((designEQ_Value[i].Enable) && ((curDesignEqNum) < designEQ_num) && (autoeqDesignCurveSwitch)) || (curCurveType != 2))
                    { //PEQ点不显示
                        myEqDrawBoard.designEQ_Grid[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.designEQ_Text[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.designEQ_Ellipse[i].Visibility = Visibility.Hidden;
                        //动右左点时EQ设计指示器status
                        if (!(isTouch || designEQ_MouseDown[i]) && !(designEQ_left_MouseDown[i] && designEQ_right_MouseDown[i])) { LeftAndRightEQDrawing(0, 0, false); TextDrawing(null, 0, 0, false); }//绘制左右边和字体
                    }
                    else //PEQ点显示
                    {
                        myEqDrawBoard.designEQ_Grid[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.designEQ_Ellipse[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.designEQ_Text[i].Visibility = Visibility.Visible;
                    }
                }

            }

        }

        /// <summary>
        /// Darkens each channel to 85% and sets alpha to 162 (255 - 93). sourceCurveColor 234, 45,
        /// 14 becomes 199, 38, 12 after Convert.ToByte rounding.
        /// </summary>
        public Color Color_Dark_Alpha(Color orig)
        {
            double red = orig.R * 0.85;
            double green = orig.G * 0.85;
            double blue = orig.B * 0.85;
            return Color.FromArgb(255 - 93, Convert.ToByte(red), Convert.ToByte(green), Convert.ToByte(blue));
        }

        //切换当前曲线函数

        public void update_path_display()//切换当前曲线状态，显示不同的线
        { //每当框架曲线显示状态发生变化触发一次update_path_display();
            // Visibility follows each switch alone; the stroke step below runs afterward and does
            // not change it.
            if (sourceCurveSwitch)
                Source_Spec_Path.Visibility = Visibility.Visible;
            else Source_Spec_Path.Visibility = Visibility.Hidden;

            if (importTargetCurveSwitch)
                Import_Target_Path.Visibility = Visibility.Visible;
            else Import_Target_Path.Visibility = Visibility.Hidden;

            if (designTargetCurveSwitch)
                Design_Target_Path.Visibility = Visibility.Visible;
            else Design_Target_Path.Visibility = Visibility.Hidden;

            if (targetCurveSwitch)
                Target_Spec_Path.Visibility = Visibility.Visible;
            else Target_Spec_Path.Visibility = Visibility.Hidden;

            if (autoeqDesignCurveSwitch)
                AutoEQ_Design_Path.Visibility = Visibility.Visible;
            else AutoEQ_Design_Path.Visibility = Visibility.Hidden;

            if (autoeqTargetCurveSwitch)
                AutoEQ_Target_Path.Visibility = Visibility.Visible;
            else AutoEQ_Target_Path.Visibility = Visibility.Hidden;

            if (finalCurveSwitch)
                Final_Spec_Path.Visibility = Visibility.Visible;
            else Final_Spec_Path.Visibility = Visibility.Hidden;

            // The mode's own curve gets its full colour at thickness 2.5, and the rest are
            // darkened at 1.5. Mode 0 lifts the source curve, 1 the target, 2 the auto EQ design
            // and 3 the final curve; other values, including 4, leave strokes as they were.
            switch (curCurveType)
            {
                case 0://默认状态
                    Source_Spec_Path.Stroke = new SolidColorBrush(sourceCurveColor);//主频谱线
                    Source_Spec_Path.StrokeThickness = 2.5;

                    Import_Target_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(importTargetCurveColor));//导入目标频谱线 为 导入的EQ目标曲线，在传入的地方进行处理
                    Import_Target_Path.StrokeThickness = 1.5;

                    Design_Target_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(designTargetCurveColor));//自定义eq目标曲线 为 用户点击EQ目标时的曲线
                    Design_Target_Path.StrokeThickness = 1.5;

                    Target_Spec_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(targetCurveColor));//目标频谱线  为合成的EQ目标曲线
                    Target_Spec_Path.StrokeThickness = 1.5;

                    AutoEQ_Design_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(autoeqDesignCurveColor));//PEQ设计曲线
                    AutoEQ_Design_Path.StrokeThickness = 1.5;

                    AutoEQ_Target_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(autoeqTargetCurveColor));//PEQ目标曲线
                    AutoEQ_Target_Path.StrokeThickness = 1.5;

                    Final_Spec_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(finalCurveColor));//最终频谱线
                    Final_Spec_Path.StrokeThickness = 1.5;
                    break;
                // In mode 1 the composite target curve is lifted, while Design_Target_Path, which
                // OnRender fills in this mode, stays darkened.
                case 1://PEQ目标状态
                    Source_Spec_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(sourceCurveColor));//主频谱线
                    Source_Spec_Path.StrokeThickness = 1.5;


                    Import_Target_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(importTargetCurveColor));//导入目标频谱线 为 导入的EQ目标曲线，在传入的地方进行处理
                    Import_Target_Path.StrokeThickness = 1.5;

                    Design_Target_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(designTargetCurveColor));//自定义eq目标曲线 为 用户点击EQ目标时的曲线
                    Design_Target_Path.StrokeThickness = 1.5;

                    Target_Spec_Path.Stroke = new SolidColorBrush(targetCurveColor);//目标频谱线  为合成的EQ目标曲线
                    Target_Spec_Path.StrokeThickness = 2.5;

                    AutoEQ_Design_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(autoeqDesignCurveColor));//PEQ设计曲线
                    AutoEQ_Design_Path.StrokeThickness = 1.5;

                    AutoEQ_Target_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(autoeqTargetCurveColor));//PEQ目标曲线
                    AutoEQ_Target_Path.StrokeThickness = 1.5;

                    Final_Spec_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(finalCurveColor));//最终频谱线
                    Final_Spec_Path.StrokeThickness = 1.5;
                    break;
                // In mode 2 the auto EQ design curve is lifted, which is the path OnRender fills
                // from the design points.
                case 2://PEQ设计状态
                    Source_Spec_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(sourceCurveColor));//主频谱线
                    Source_Spec_Path.StrokeThickness = 1.5;

                    Import_Target_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(importTargetCurveColor));//导入目标频谱线 为 导入的EQ目标曲线，在传入的地方进行处理
                    Import_Target_Path.StrokeThickness = 1.5;

                    Design_Target_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(designTargetCurveColor));//自定义eq目标曲线 为 用户点击EQ目标时的曲线
                    Design_Target_Path.StrokeThickness = 1.5;

                    Target_Spec_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(targetCurveColor));//目标频谱线  为合成的EQ目标曲线
                    Target_Spec_Path.StrokeThickness = 1.5;

                    AutoEQ_Design_Path.Stroke = new SolidColorBrush(autoeqDesignCurveColor);//PEQ设计曲线
                    AutoEQ_Design_Path.StrokeThickness = 2.5;

                    AutoEQ_Target_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(autoeqTargetCurveColor));//PEQ目标曲线
                    AutoEQ_Target_Path.StrokeThickness = 1.5;

                    Final_Spec_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(finalCurveColor));//最终频谱线
                    Final_Spec_Path.StrokeThickness = 1.5;
                    break;
                case 3://最终结果显示状态
                    Source_Spec_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(sourceCurveColor));//主频谱线
                    Source_Spec_Path.StrokeThickness = 1.5;

                    Import_Target_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(importTargetCurveColor));//导入目标频谱线 为 导入的EQ目标曲线，在传入的地方进行处理
                    Import_Target_Path.StrokeThickness = 1.5;

                    Design_Target_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(designTargetCurveColor));//自定义eq目标曲线 为 用户点击EQ目标时的曲线
                    Design_Target_Path.StrokeThickness = 1.5;

                    Target_Spec_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(targetCurveColor));//目标频谱线  为合成的EQ目标曲线
                    Target_Spec_Path.StrokeThickness = 1.5;

                    AutoEQ_Design_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(autoeqDesignCurveColor));//PEQ设计曲线
                    AutoEQ_Design_Path.StrokeThickness = 1.5;

                    AutoEQ_Target_Path.Stroke = new SolidColorBrush(Color_Dark_Alpha(autoeqTargetCurveColor));//PEQ目标曲线
                    AutoEQ_Target_Path.StrokeThickness = 1.5;

                    Final_Spec_Path.Stroke = new SolidColorBrush(finalCurveColor);//最终频谱线
                    Final_Spec_Path.StrokeThickness = 2.5;
                    break;
                default:
                    break;
            }


        }

        //绘画核心
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Runs whenever WPF renders after InvalidateVisual or after a change to a property
            // flagged AffectsRender. It draws nothing into drawingContext; it replaces Path
            // geometry, and those Paths then redraw themselves.
            base.OnRender(drawingContext);
            // Mode 4 is a channel's EQ: every band type with the high and low pass.
            if (curCurveType == 4)
            {
                Onpaint();
                return;
            }

            // Every array holds one entry per pixel column, so all per-column loops below share
            // lineWidth as their bound.
            Point[] pointsLine = new Point[picDate.lineWidth];//绘制最后的EQ曲线
            Point[] pointsPhaseLine = new Point[picDate.lineWidth];//相频线
            double[] wholeDrawEQLine = new double[picDate.lineWidth];
            double[] wholePhaseEQLine = new double[picDate.lineWidth];
            for (int i = 0; i < picDate.lineWidth; i++)
                wholeDrawEQLine[i] = 0;

            // Mode 1 sums the target points into Design_Target_Path. Any other mode except 4 sums
            // the design points into AutoEQ_Design_Path.
            if (curCurveType == 1)
            {
                // Every point gets a row, but a disabled or non-peak point leaves its row all
                // zeros and adds nothing to the sum.
                double[][] drawEQLine = new double[EqNum][];
                double[][] drawPhaseLine = new double[EqNum][]; //绘制最后的EQ曲线
                for (int i = 0; i < EqNum; i++)
                {
                    drawEQLine[i] = new double[picDate.lineWidth];
                    drawPhaseLine[i] = new double[picDate.lineWidth];
                }
                float[] designQValueScale = new float[EqNum];  //存储设计的Q值比例
                for (int i = 0; i < EqNum; i++) //遍历上面得到的每个EQ点，选用不同的画EQ曲线的方法
                {
                    // Both calls get drawFlag false, so outside a drag they only hide the shared
                    // handles and labels; the repeat for each point has the same effect.
                    if (!isTouch && leftEQ != null && rightEQ != null)//绘制左右边和字体
                    {
                        LeftAndRightEQDrawing(0, 0, false);
                        TextDrawing(new EQDataClass(picDate.max_freq, picDate.min_freq, picDate.max_gain, picDate.min_gain, picDate.max_qValue, picDate.min_qValue), 0, 0, false);
                    }
                    // A grid holding mouse capture keeps its place. The rest are snapped back to
                    // their stored values, which is how a dragged point lands on its clamped value
                    // after MouseMove invalidates.
                    if (!eqGrid[i].IsMouseCaptured) //按下的情况
                    {
                        double x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, eqValue[i].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                        double y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, eqValue[i].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                        x_freq -= eqGrid[i].Width * 0.5;
                        y_gain -= eqGrid[i].Height * 0.5;
                        Canvas.SetLeft(eqGrid[i], x_freq - picDate.Distance_LeftToLeft);
                        Canvas.SetTop(eqGrid[i], y_gain - picDate.Distance_TopToTop);
                    }
                    if (!eqValue[i].Enable) { continue; }//属性小于0时
                    //获取算法所需参数
                    designQValueScale[i] = DataTransform.QValueValueToScale(eqValue[i].QValue) * 0.01f + 0.05f;//获取Q值的比例值，PEQ_Filter_Draw的最后一个值
                    // Only type 0 is drawn in this mode; points of other types still show but add
                    // nothing to the curve. The Q passed is QValueValueToScale's result times 0.01
                    // plus 0.05, so a scale of 50 becomes 0.55.
                    int type = eqValue[i].Type;//选择画的EQ的类型
                    switch (type)
                    {
                        //0是正常EQ ，1是HighS，2是LowS
                        case 0:
                            MyMethod.PEQ_Filter_Draw(drawEQLine[i], picDate.wholeFreq, picDate.lineWidth,
                                type, (float)eqValue[i].Freq, (float)eqValue[i].Gain, designQValueScale[i], picDate.Hz);
                            MyMethod.PEQ_Phase_Draw(drawPhaseLine[i], picDate.wholeFreq, picDate.lineWidth,
                                 type, (float)eqValue[i].Freq, (float)eqValue[i].Gain, designQValueScale[i], picDate.Hz);
                            break;
                    }
                }
                // Gain and phase are summed column by column; two peaks giving +3 dB and +2 dB at
                // the same column plot that column at +5 dB.
                for (int j = 0; j < picDate.lineWidth; j++) //进行PEQ点的汇总，求和
                {
                    // X is the column index with no offset, because the path lives inside
                    // picBoard.
                    pointsLine[j].X = j;
                    pointsPhaseLine[j].X = j;
                    for (int i = 0; i < EqNum; i++)
                    {
                        wholeDrawEQLine[j] += (drawEQLine[i][j]);//增益
                        wholePhaseEQLine[j] += (drawPhaseLine[i][j]);//相位
                    }

                    //绘制EQ曲线的绘制
                    pointsLine[j].Y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, wholeDrawEQLine[j], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    // The top offset is removed because the path lives inside picBoard, while the
                    // mapping works in control coordinates.
                    pointsLine[j].Y = pointsLine[j].Y - picDate.Distance_TopToTop;
                    //绘制EQ相位的绘制
                    pointsPhaseLine[j].Y = MyMethod.GetDrawPhaseToY(picDate.phase_Max, picDate.phase_Min, wholePhaseEQLine[j], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pointsPhaseLine[j].Y = pointsPhaseLine[j].Y - picDate.Distance_TopToTop;
                }
                // Smoothing keeps the point count, so the Bezier loop below can still index up to
                // lineWidth - 1.
                List<Point> smoothedPoints = pointsLine.ToList();
                smoothedPoints = linearSmooth5(smoothedPoints);
                pointsLine = smoothedPoints.ToArray();
                PathFigure lineFigure = new PathFigure();
                // Each segment uses the previous, current and next samples as its three points, so
                // it ends on the next sample. The first and last segments are zero-length, at the
                // end samples.
                lineFigure.StartPoint = pointsLine[0];

                for (int i = 0; i < picDate.lineWidth; i++)
                {
                    BezierSegment bs;
                    if (i >= 1 && i < picDate.lineWidth - 1)
                    {
                        bs = new BezierSegment(pointsLine[i - 1], pointsLine[i], pointsLine[i + 1], true);

                    }
                    else
                        bs = new BezierSegment(pointsLine[i], pointsLine[i], pointsLine[i], true);

                    bs.IsSmoothJoin = true;
                    lineFigure.Segments.Add(bs);
                }

                PathFigureCollection plFigureLineC = new PathFigureCollection();
                plFigureLineC.Clear();
                plFigureLineC.Add(lineFigure);
                PathGeometry lineGeometry = new PathGeometry(plFigureLineC);
                // Overwrites whatever ChangeBoardTargetCurve last set on Design_Target_Path.
                Design_Target_Path.Data = lineGeometry;

                //绘制阴影
                FillShadow(lineFigure, pointsLine);
            }
            else
            {
                // Sized by designEQ_num, which must stay at or below the 31 design slots.
                double[][] drawEQLine = new double[designEQ_num][];
                double[][] drawPhaseLine = new double[designEQ_num][]; //绘制最后的EQ曲线
                for (int i = 0; i < designEQ_num; i++)
                {
                    drawEQLine[i] = new double[picDate.lineWidth];
                    drawPhaseLine[i] = new double[picDate.lineWidth];
                }
                float[] designQValueScale = new float[designEQ_num];  //存储设计的Q值比例

                for (int i = 0; i < designEQ_num; i++) //遍历上面得到的每个EQ点，选用不同的画EQ曲线的方法
                {
                    if (!isTouch && leftEQ != null && rightEQ != null)//绘制左右边和字体
                    {
                        LeftAndRightEQDrawing(0, 0, false);
                        TextDrawing(new EQDataClass(picDate.max_freq, picDate.min_freq, picDate.max_gain, picDate.min_gain, picDate.max_qValue, picDate.min_qValue), 0, 0, false);
                    }
                    if (!designEQ_Grid[i].IsMouseCaptured) //按下的情况
                    {
                        double x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, designEQ_Value[i].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                        double y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, designEQ_Value[i].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                        x_freq -= designEQ_Grid[i].Width * 0.5;
                        y_gain -= designEQ_Grid[i].Height * 0.5;
                        Canvas.SetLeft(designEQ_Grid[i], x_freq - picDate.Distance_LeftToLeft);
                        Canvas.SetTop(designEQ_Grid[i], y_gain - picDate.Distance_TopToTop);
                    }
                    //获取算法所需参数
                    designQValueScale[i] = DataTransform.QValueValueToScale(designEQ_Value[i].QValue) * 0.01f + 0.05f;//获取Q值的比例值，PEQ_Filter_Draw的最后一个值
                    // Design points are always summed as type 0 and, unlike target points, whether
                    // they are enabled or not. PEQ_Peak_Filter_Draw gets the raw QValue, while the
                    // phase helper gets the scaled value.
                    int type = 0;
                    switch (type)
                    {
                        //0是正常EQ ，1是HighS，2是LowS
                        case 0:
                            MyMethod.PEQ_Peak_Filter_Draw(drawEQLine[i], picDate.wholeFreq, picDate.lineWidth,
                                type, (float)designEQ_Value[i].Freq, (float)designEQ_Value[i].Gain, designEQ_Value[i].QValue, picDate.Hz);
                            MyMethod.PEQ_Phase_Draw(drawPhaseLine[i], picDate.wholeFreq, picDate.lineWidth,
                                 type, (float)designEQ_Value[i].Freq, (float)designEQ_Value[i].Gain, designQValueScale[i], picDate.Hz);
                            break;
                    }
                }
                // wholeDrawEQLine was already zeroed above, and wholePhaseEQLine starts at zero
                // from allocation.
                for (int i = 0; i < picDate.lineWidth; i++) wholeDrawEQLine[i] = 0;
                for (int j = 0; j < picDate.lineWidth; j++) //进行PEQ点的汇总，求和
                {
                    pointsLine[j].X = j;
                    pointsPhaseLine[j].X = j;
                    for (int i = 0; i < designEQ_num; i++)
                    {
                        wholeDrawEQLine[j] += (drawEQLine[i][j]);//增益
                        wholePhaseEQLine[j] += (drawPhaseLine[i][j]);//相位
                    }
                    //绘制EQ曲线的绘制
                    pointsLine[j].Y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, wholeDrawEQLine[j], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pointsLine[j].Y = pointsLine[j].Y - picDate.Distance_TopToTop;
                    //绘制EQ相位的绘制
                    pointsPhaseLine[j].Y = MyMethod.GetDrawPhaseToY(picDate.phase_Max, picDate.phase_Min, wholePhaseEQLine[j], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pointsPhaseLine[j].Y = pointsPhaseLine[j].Y - picDate.Distance_TopToTop;
                }

                // display_eq_point runs after the sums, so in design modes point visibility is
                // refreshed on every render. The mode 1 branch does not call it.
                display_eq_point();//显示EQ点

                List<Point> smoothedPoints = pointsLine.ToList();
                smoothedPoints = linearSmooth5(smoothedPoints);
                pointsLine = smoothedPoints.ToArray();
                PathFigure lineFigure = new PathFigure();
                lineFigure.StartPoint = pointsLine[0];
                for (int i = 0; i < picDate.lineWidth; i++)
                {
                    BezierSegment bs;
                    if (i >= 1 && i < picDate.lineWidth - 1)
                    {
                        bs = new BezierSegment(pointsLine[i - 1], pointsLine[i], pointsLine[i + 1], true);

                    }
                    else
                        bs = new BezierSegment(pointsLine[i], pointsLine[i], pointsLine[i], true);

                    bs.IsSmoothJoin = true;
                    lineFigure.Segments.Add(bs);
                }


                PathFigureCollection plFigureLineC = new PathFigureCollection();
                plFigureLineC.Clear();
                plFigureLineC.Add(lineFigure);
                PathGeometry lineGeometry = new PathGeometry(plFigureLineC);
                // Overwrites whatever ChangeBoardAutoEQCurve last set on AutoEQ_Design_Path.
                AutoEQ_Design_Path.Data = lineGeometry;

                //绘制阴影
                FillShadow(lineFigure, pointsLine);
            }


        }

        //绘制阴影
        private void FillShadow(PathFigure pf, Point[] pt)
        {
            // Extends the curve from its last sample to the board's bottom right, then bottom
            // left, then back to the first sample, closing an area under the curve.
            Point[] tmp = new Point[] { new Point(picBoard.Width, picBoard.Height), new Point(0, picBoard.Height), pt[0] };
            for (int i = 0; i < 3; i++)
            {
                BezierSegment bs;
                // The segments are unstroked, so a path drawn from this figure gets no visible
                // outline along the bottom and sides.
                bs = new BezierSegment(tmp[i], tmp[i], tmp[i], false);
                bs.IsSmoothJoin = true;
                pf.Segments.Add(bs);
            }
            PathFigureCollection plFigureLineC = new PathFigureCollection();
            plFigureLineC.Add(pf);
            PathGeometry lineGeometry = new PathGeometry(plFigureLineC);
            shadowPath.Data = lineGeometry;
            // Fill is read from EqShadowColor on every call, so the current colour always takes
            // effect here.
            shadowPath.Fill = new SolidColorBrush(EqShadowColor);
        }

        /// <summary>
        /// True from a press that hits a point or Q handle until MouseUp. While it is true, render
        /// and display code leave the shared handles and labels visible.
        /// </summary>
        bool isTouch = false;//EQ是否处于按下状态
        /// <summary>
        /// Index of the pressed point, 100 or 200 for the pass handles, or -1 for none.
        /// </summary>
        int mouseDownNum = -1;
        /// <summary>
        /// Last pointer position in control coordinates, the same space the point mappings produce.
        /// </summary>
        Point pointMove;
        //移动事件处理eq点的位置移动和eq点增益、频率数据处理
        private void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only the left button starts a drag.
            if (e.LeftButton != MouseButtonState.Pressed) { return; }
            Canvas canvas = (Canvas)sender;
            pointMove = e.GetPosition(this);
            //将EQ位置数据存储到数组
            canvas.CaptureMouse();
            // The canvas has just taken capture, before hit testing, so MouseMove and MouseUp
            // reach it even when the pointer leaves. A press that hits nothing keeps capture until
            // MouseUp.
            isTouch = true;
            // Mode 1 hit-tests target points; every other mode, including 0 and 4, hit-tests
            // design points.
            if (curCurveType == 1)
            {
                //判断是否是在eq点上按下，然后找到对应的eq点
                for (int i = 0; i < EqNum; i++)
                {
                    // Clears the circle flag of each point it tests. The loop returns at the first
                    // hit, so the lowest index wins when circles overlap.
                    eq_MouseDown[i] = false;
                    double freq = eqValue[i].Freq;
                    double gain = eqValue[i].Gain;
                    int x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                    int y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    //判断点击的范围是否在EQ图标里面
                    if (MyMethod.IsWithinRadius(pointMove, new Point(x_freq, y_gain), eqGrid[i].Width * 0.5) == false) { continue; }
                    // The press hit when it fell within half the grid width of the centre mapped
                    // from the stored values, 11 pixels at the default radius.
                    mouseDownNum = i;
                    //按下后判断是否显示，如果没显示就显示
                    if (!eqValue[i].Enable)
                    {
                        // Clicking a disabled point enables it and reports it at once, so it
                        // starts adding to the curve on the next render.
                        eqValue[i].Enable = true;
                        NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                    eq_MouseDown[i] = true;
                    left_MouseDown[i] = false;
                    right_MouseDown[i] = false;
                    this.Cursor = Cursors.Hand;//变动Cursor形态
                    display_eq_point();//显示EQ点
                    // Both calls read mouseDownNum, which has just been set, for the Q values and
                    // the colour index.
                    LeftAndRightEQDrawing(x_freq, y_gain, true);
                    TextDrawing(eqValue[mouseDownNum], x_freq, y_gain, true);
                    this.InvalidateVisual();
                    return;
                }
                //判断是否点在左右点上
                for (int i = 0; i < EqNum; i++)
                {
                    // Q handles exist only for types 0 and 3 to 7; shelf types 1 and 2 and
                    // disabled points are skipped.
                    left_MouseDown[i] = false;
                    right_MouseDown[i] = false;
                    if (eqValue[i].Enable == false || !(eqValue[i].Type == 0 || eqValue[i].Type == 3 || eqValue[i].Type == 4 || eqValue[i].Type == 5 || eqValue[i].Type == 6 || eqValue[i].Type == 7)) { continue; }
                    int x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, eqValue[i].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                    int y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, eqValue[i].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    Point middle_left = MyMethod.GetLeftQPoint(new Point(x_freq, y_gain), (float)eqValue[i].QValue);
                    Point middle_right = MyMethod.GetRightQPoint(new Point(x_freq, y_gain), (float)eqValue[i].QValue);
                    // A hit needs three things: the press within the handle's radius of this
                    // point's left Q point, the handle visible, and the handle's own centre within
                    // that radius too. So only the point whose handles are currently drawn can be
                    // grabbed by them.
                    if (MyMethod.IsWithinRadius(pointMove, middle_left, leftEQ.Width * 0.5) && leftEQ.Visibility == Visibility.Visible && MyMethod.IsWithinRadius(new Point(Canvas.GetLeft(leftEQ) + picDate.Distance_LeftToLeft + leftEQ.Width * 0.5, Canvas.GetTop(leftEQ) + picDate.Distance_TopToTop + leftEQ.Height * 0.5), middle_left, leftEQ.Width * 0.5))//判断点击的范围是否在EQ图标里面
                    {
                        left_MouseDown[i] = true;//左侧Q值点按下
                        mouseDownNum = i;
                        this.Cursor = Cursors.SizeWE;//变动Cursor形态
                        this.InvalidateVisual();
                        return;
                    }
                    else if (MyMethod.IsWithinRadius(pointMove, middle_right, rightEQ.Width * 0.5) && rightEQ.Visibility == Visibility.Visible && MyMethod.IsWithinRadius(new Point(Canvas.GetLeft(rightEQ) + picDate.Distance_LeftToLeft + rightEQ.Width * 0.5, Canvas.GetTop(rightEQ) + picDate.Distance_TopToTop + rightEQ.Height * 0.5), middle_right, rightEQ.Width * 0.5))//判断点击的范围是否在EQ图标里面
                    {
                        right_MouseDown[i] = true;//右侧Q值点按下
                        mouseDownNum = i;
                        this.Cursor = Cursors.SizeWE;//变动Cursor形态
                        this.InvalidateVisual();
                        return;

                    }
                }
            }
            else
            {
                //判断是否是在eq点上按下，然后找到对应的eq点
                for (int i = 0; i < designEQ_num; i++)
                {
                    designEQ_MouseDown[i] = false;
                    double freq = designEQ_Value[i].Freq;
                    double gain = designEQ_Value[i].Gain;
                    int x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                    int y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    //判断点击的范围是否在EQ图标里面
                    if (MyMethod.IsWithinRadius(pointMove, new Point(x_freq, y_gain), designEQ_Grid[i].Width * 0.5) == false) { continue; }
                    mouseDownNum = i;
                    //按下后判断是否显示，如果没显示就显示
                    if (!designEQ_Value[i].Enable)
                    {
                        designEQ_Value[i].Enable = true;
                        // Enabling a design point raises only NotifyChangeMouseDownDesignEQ, not
                        // SendEQValueAction.
                        NotifyChangeMouseDownDesignEQ?.Invoke(mouseDownNum);
                    }
                    designEQ_MouseDown[i] = true;
                    designEQ_left_MouseDown[i] = false;
                    designEQ_right_MouseDown[i] = false;
                    this.Cursor = Cursors.Hand;//变动Cursor形态
                    display_eq_point();//显示EQ点
                    LeftAndRightEQDrawing(x_freq, y_gain, true);
                    TextDrawing(designEQ_Value[mouseDownNum], x_freq, y_gain, true);
                    this.InvalidateVisual();
                    return;
                }
                //判断是否点在左右点上
                for (int i = 0; i < designEQ_num; i++)
                {
                    designEQ_left_MouseDown[i] = false;
                    designEQ_right_MouseDown[i] = false;
                    // Design points use the same type rule as target points for Q handles.
                    if (designEQ_Value[i].Enable == false || !(designEQ_Value[i].Type == 0 || designEQ_Value[i].Type == 3 || designEQ_Value[i].Type == 4 || designEQ_Value[i].Type == 5 || designEQ_Value[i].Type == 6 || designEQ_Value[i].Type == 7)) { continue; }
                    int x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, designEQ_Value[i].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                    int y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, designEQ_Value[i].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    Point middle_left = MyMethod.GetLeftQPoint(new Point(x_freq, y_gain), (float)designEQ_Value[i].QValue);
                    Point middle_right = MyMethod.GetRightQPoint(new Point(x_freq, y_gain), (float)designEQ_Value[i].QValue);
                    if (MyMethod.IsWithinRadius(pointMove, middle_left, leftEQ.Width * 0.5) && leftEQ.Visibility == Visibility.Visible && MyMethod.IsWithinRadius(new Point(Canvas.GetLeft(leftEQ) + picDate.Distance_LeftToLeft + leftEQ.Width * 0.5, Canvas.GetTop(leftEQ) + picDate.Distance_TopToTop + leftEQ.Height * 0.5), middle_left, leftEQ.Width * 0.5))//判断点击的范围是否在EQ图标里面
                    {
                        designEQ_left_MouseDown[i] = true;//左侧Q值点按下
                        mouseDownNum = i;
                        this.Cursor = Cursors.SizeWE;//变动Cursor形态
                        this.InvalidateVisual();
                        return;
                    }
                    else if (MyMethod.IsWithinRadius(pointMove, middle_right, rightEQ.Width * 0.5) && rightEQ.Visibility == Visibility.Visible && MyMethod.IsWithinRadius(new Point(Canvas.GetLeft(rightEQ) + picDate.Distance_LeftToLeft + rightEQ.Width * 0.5, Canvas.GetTop(rightEQ) + picDate.Distance_TopToTop + rightEQ.Height * 0.5), middle_right, rightEQ.Width * 0.5))//判断点击的范围是否在EQ图标里面
                    {
                        designEQ_right_MouseDown[i] = true;//右侧Q值点按下
                        mouseDownNum = i;
                        this.Cursor = Cursors.SizeWE;//变动Cursor形态
                        this.InvalidateVisual();
                        return;

                    }
                }
            }

            // Reached only when nothing was hit. The press is forgotten, so MouseMove returns
            // early and MouseUp sends nothing.
            isTouch = false;
            mouseDownNum = -1;
        }
        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves made with the button up, and those after a press that hit nothing, change
            // nothing here; the latter also reset the cursor.
            if (e.LeftButton != MouseButtonState.Pressed) { return; }
            if (!isTouch || mouseDownNum < 0) { this.Cursor = Cursors.Arrow; return; }
            pointMove = e.GetPosition(this);
            //得到Point点的坐标值
            double freqValue = MyMethod.GetDrawXToFreq(Draw_Freq_Min, Draw_Freq_Max, picDate.Distance_LeftToLeft, (int)pointMove.X, picDate.lineWidth);
            // The value clamps use the allowed ranges: with the defaults, a pointer mapping to 25
            // kHz stores 20 kHz, and one at -40 dB stores -30 dB.
            double gainValue = MyMethod.GetDrawYToGain(Draw_Gain_Max, Draw_Gain_Min, picDate.Distance_TopToTop, (int)pointMove.Y, picDate.Distance_BottomToTop);
            //设置增益频率范围
            if (freqValue > picDate.max_freq)//设置频率范围
            {
                freqValue = picDate.max_freq;
            }
            else if (freqValue < picDate.min_freq) { freqValue = picDate.min_freq; }
            if (gainValue > picDate.max_gain)//设置增益范围
            {
                gainValue = picDate.max_gain;
            }
            else if (gainValue < picDate.min_gain) { gainValue = picDate.min_gain; }
            //设置EQ点坐标界限
            double point_X = pointMove.X;
            double point_Y = pointMove.Y;
            // The pixel clamps use the limits in picDate. y is compared the other way round
            // because higher gains map to smaller y.
            if (point_X > picDate.max_freqToX)//设置横坐标范围
            {
                point_X = picDate.max_freqToX;
            }
            else if (point_X < picDate.min_freqToX) { point_X = picDate.min_freqToX; }
            if (point_Y < picDate.max_gainToY)//设置纵坐标范围
            {
                point_Y = picDate.max_gainToY;
            }
            else if (point_Y > picDate.min_gainToY) { point_Y = picDate.min_gainToY; }
            // Mode 1 drags target points and other modes drag design points. Both branches move
            // pass handles when mouseDownNum is 100 or 200.
            if (curCurveType == 1)
            {
                // Types 3 to 6 are pinned at 0 dB, and type 7 never goes above 0, so dragging a
                // notch up to +5 dB stores 0 while -4 dB stays -4.
                if (mouseDownNum >= 0 && mouseDownNum < EqNum)
                {
                    //动态判断某些EQ是否是增益为0
                    if ((eqValue[mouseDownNum].Type == 3 || eqValue[mouseDownNum].Type == 4) || (eqValue[mouseDownNum].Type == 5) || eqValue[mouseDownNum].Type == 6) { gainValue = 0; }
                    else if (eqValue[mouseDownNum].Type == 7) { gainValue = gainValue > 0 ? 0 : gainValue; }
                    //绑定Q值点移动事件
                    if (left_MouseDown[mouseDownNum] || right_MouseDown[mouseDownNum])
                    {
                        // A Q handle drag keeps frequency and gain. Only Q changes, from the
                        // pointer's position relative to the centre as GetPointToQValue computes
                        // it, clamped to the Q range.
                        int c_x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, eqValue[mouseDownNum].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                        int c_y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, eqValue[mouseDownNum].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                        Point down_byMove = new Point();
                        if (left_MouseDown[mouseDownNum]) { down_byMove.X = pointMove.X; down_byMove.Y = pointMove.Y; }//左侧Q值点按下时中心点是在右边
                        else if (right_MouseDown[mouseDownNum]) { down_byMove.X = pointMove.X; down_byMove.Y = pointMove.Y; }//右侧Q值点按下时中心点是在左边
                        double q_value = MyMethod.GetPointToQValue(down_byMove, new Point(c_x_freq, c_y_gain));//获取Q值
                        if (q_value > picDate.max_qValue)
                        {
                            q_value = picDate.max_qValue;
                        }
                        else if (q_value < picDate.min_qValue) { q_value = picDate.min_qValue; }//设置Q值范围
                        // Q is stored before the redraw so LeftAndRightEQDrawing places the
                        // handles from the new value.
                        eqValue[mouseDownNum].QValue = q_value;
                        LeftAndRightEQDrawing(c_x_freq, c_y_gain, true);
                        TextDrawing(eqValue[mouseDownNum], c_x_freq, c_y_gain, true);
                        NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                    //绑定中心EQ点移动事件
                    else if (eq_MouseDown[mouseDownNum])
                    {
                        // The point stores the clamped values while its grid follows the clamped
                        // pointer pixel. The next render snaps the grid to the stored values,
                        // which differ for types pinned at 0 dB.
                        eqValue[mouseDownNum].Freq = freqValue;
                        eqValue[mouseDownNum].Gain = gainValue;
                        int c_x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, eqValue[mouseDownNum].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                        int c_y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, eqValue[mouseDownNum].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                        LeftAndRightEQDrawing(c_x_freq, c_y_gain, true);
                        TextDrawing(eqValue[mouseDownNum], c_x_freq, c_y_gain, true);
                        // Half the grid is subtracted so the circle is centred on the pointer.
                        point_X -= eqGrid[mouseDownNum].Width * 0.5;
                        point_Y -= eqGrid[mouseDownNum].Height * 0.5;
                        Canvas.SetLeft(eqGrid[mouseDownNum], point_X - picDate.Distance_LeftToLeft);
                        Canvas.SetTop(eqGrid[mouseDownNum], point_Y - picDate.Distance_TopToTop);
                        NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                }
                else if (mouseDownNum == 100 && WithOrWithoutHighPass)
                {
                    // The pass handle stays on the 0 dB line. FilterType 0 moves IIRFreq and 1
                    // moves FIRFreq; any other type moves only the handle.
                    double y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, 0, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    if (highPassValue.FilterType == 0)
                    {
                        highPassValue.IIRFreq = freqValue;
                        NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                    else if (highPassValue.FilterType == 1)
                    {
                        highPassValue.FIRFreq = freqValue;
                        NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                    // The Q handles and labels are hidden while a pass handle moves.
                    LeftAndRightEQDrawing(0, 0, false);
                    TextDrawing(new EQDataClass(picDate.max_freq, picDate.min_freq, picDate.max_gain, picDate.min_gain, picDate.max_qValue, picDate.min_qValue), 0, 0, false);
                    point_X -= highPassGrid.Width * 0.5;
                    y_gain -= highPassGrid.Height * 0.5;
                    Canvas.SetLeft(highPassGrid, point_X - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(highPassGrid, y_gain - picDate.Distance_TopToTop);
                }
                else if (mouseDownNum == 200 && WithOrWithoutLowPass)
                {
                    double y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, 0, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    if (lowPassValue.FilterType == 0)
                    {
                        lowPassValue.IIRFreq = freqValue;
                        NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                    else if (lowPassValue.FilterType == 1)
                    {
                        lowPassValue.FIRFreq = freqValue;
                        NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                    LeftAndRightEQDrawing(0, 0, false);
                    TextDrawing(new EQDataClass(picDate.max_freq, picDate.min_freq, picDate.max_gain, picDate.min_gain, picDate.max_qValue, picDate.min_qValue), 0, 0, false);
                    point_X -= lowPassGrid.Width * 0.5;
                    y_gain -= lowPassGrid.Height * 0.5;
                    Canvas.SetLeft(lowPassGrid, point_X - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(lowPassGrid, y_gain - picDate.Distance_TopToTop);
                }
            }
            else
            {
                // Design points follow the same drag rules as target points, with the design flags
                // and notification.
                if (mouseDownNum >= 0 && mouseDownNum < designEQ_num)
                {
                    //动态判断某些EQ是否是增益为0
                    if ((designEQ_Value[mouseDownNum].Type == 3 || designEQ_Value[mouseDownNum].Type == 4) || (designEQ_Value[mouseDownNum].Type == 5) || designEQ_Value[mouseDownNum].Type == 6) { gainValue = 0; }
                    else if (designEQ_Value[mouseDownNum].Type == 7) { gainValue = gainValue > 0 ? 0 : gainValue; }
                    //绑定Q值点移动事件
                    if (designEQ_left_MouseDown[mouseDownNum] || designEQ_right_MouseDown[mouseDownNum])
                    {
                        int c_x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, designEQ_Value[mouseDownNum].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                        int c_y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, designEQ_Value[mouseDownNum].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                        Point down_byMove = new Point();
                        if (designEQ_left_MouseDown[mouseDownNum]) { down_byMove.X = pointMove.X; down_byMove.Y = pointMove.Y; }//左侧Q值点按下时中心点是在右边
                        else if (designEQ_right_MouseDown[mouseDownNum]) { down_byMove.X = pointMove.X; down_byMove.Y = pointMove.Y; }//右侧Q值点按下时中心点是在左边
                        double q_value = MyMethod.GetPointToQValue(down_byMove, new Point(c_x_freq, c_y_gain));//获取Q值
                        if (q_value > picDate.max_qValue)
                        {
                            q_value = picDate.max_qValue;
                        }
                        else if (q_value < picDate.min_qValue) { q_value = picDate.min_qValue; }//设置Q值范围
                        designEQ_Value[mouseDownNum].QValue = q_value;
                        LeftAndRightEQDrawing(c_x_freq, c_y_gain, true);
                        TextDrawing(designEQ_Value[mouseDownNum], c_x_freq, c_y_gain, true);
                        NotifyChangeMouseDownDesignEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                    //绑定中心EQ点移动事件
                    else if (designEQ_MouseDown[mouseDownNum])
                    {
                        // As with target points, the stored values are clamped and the grid is
                        // snapped to them on the next render.
                        designEQ_Value[mouseDownNum].Freq = freqValue;
                        designEQ_Value[mouseDownNum].Gain = gainValue;
                        int c_x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, designEQ_Value[mouseDownNum].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                        int c_y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, designEQ_Value[mouseDownNum].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                        LeftAndRightEQDrawing(c_x_freq, c_y_gain, true);
                        TextDrawing(designEQ_Value[mouseDownNum], c_x_freq, c_y_gain, true);
                        point_X -= designEQ_Grid[mouseDownNum].Width * 0.5;
                        point_Y -= designEQ_Grid[mouseDownNum].Height * 0.5;
                        Canvas.SetLeft(designEQ_Grid[mouseDownNum], point_X - picDate.Distance_LeftToLeft);
                        Canvas.SetTop(designEQ_Grid[mouseDownNum], point_Y - picDate.Distance_TopToTop);
                        NotifyChangeMouseDownDesignEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                }
                else if (mouseDownNum == 100 && WithOrWithoutHighPass)
                {
                    double y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, 0, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    if (highPassValue.FilterType == 0)
                    {
                        highPassValue.IIRFreq = freqValue;
                        NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                    else if (highPassValue.FilterType == 1)
                    {
                        highPassValue.FIRFreq = freqValue;
                        NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                    LeftAndRightEQDrawing(0, 0, false);
                    TextDrawing(new EQDataClass(picDate.max_freq, picDate.min_freq, picDate.max_gain, picDate.min_gain, picDate.max_qValue, picDate.min_qValue), 0, 0, false);
                    point_X -= highPassGrid.Width * 0.5;
                    y_gain -= highPassGrid.Height * 0.5;
                    Canvas.SetLeft(highPassGrid, point_X - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(highPassGrid, y_gain - picDate.Distance_TopToTop);
                }
                else if (mouseDownNum == 200 && WithOrWithoutLowPass)
                {
                    double y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, 0, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    if (lowPassValue.FilterType == 0)
                    {
                        lowPassValue.IIRFreq = freqValue;
                        NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                    else if (lowPassValue.FilterType == 1)
                    {
                        lowPassValue.FIRFreq = freqValue;
                        NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                    LeftAndRightEQDrawing(0, 0, false);
                    TextDrawing(new EQDataClass(picDate.max_freq, picDate.min_freq, picDate.max_gain, picDate.min_gain, picDate.max_qValue, picDate.min_qValue), 0, 0, false);
                    point_X -= lowPassGrid.Width * 0.5;
                    y_gain -= lowPassGrid.Height * 0.5;
                    Canvas.SetLeft(lowPassGrid, point_X - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(lowPassGrid, y_gain - picDate.Distance_TopToTop);
                }
            }
            // InvalidateVisual leads to OnRender, or to Onpaint in mode 4, which rebuilds the
            // curve from the values stored above.
            this.InvalidateVisual();
        }

        private void Canvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Runs for any button. The flags it clears are those of the point set for the mode
            // current at release time.
            Canvas canvas = (Canvas)sender;
            // Releases the capture taken in MouseDown, including after a press that hit nothing.
            canvas.ReleaseMouseCapture();
            this.Cursor = Cursors.Arrow;
            if (curCurveType == 1)
            {
                for (int i = 0; i < EqNum; i++)
                {
                    eq_MouseDown[i] = false;
                    left_MouseDown[i] = false;
                    right_MouseDown[i] = false;
                }
                // A final SendEQValueAction reports the released point once more. isTouch is true
                // only after a press that hit something, so the index here is valid.
                if (isTouch)
                {
                    SendEQValueAction?.Invoke(mouseDownNum);
                }
                mouseDownNum = -1;
                isTouch = false;
            }
            else
            {
                for (int i = 0; i < designEQ_num; i++)
                {
                    designEQ_MouseDown[i] = false;
                    designEQ_left_MouseDown[i] = false;
                    designEQ_right_MouseDown[i] = false;
                }
                if (isTouch)
                {
                    SendEQValueAction?.Invoke(mouseDownNum);
                }
                mouseDownNum = -1;
                isTouch = false;
            }
        }

        //绘制左右边
        private void LeftAndRightEQDrawing(double x_freq, double y_gain, bool drawFlag)
        {
            // With drawFlag true, this needs a valid mouseDownNum for the current mode's point set
            // and needs Loaded to have built the handles.
            if (drawFlag)
            {
                if (curCurveType == 1)
                {
                    // The left and right Q points come from the centre and Q through MyMethod, and
                    // the handles and dotted lines take the pressed point's colour.
                    Point leftPoint = MyMethod.GetLeftQPoint(new Point(x_freq, y_gain), (float)eqValue[mouseDownNum].QValue);
                    Point rightPoint = MyMethod.GetRightQPoint(new Point(x_freq, y_gain), (float)eqValue[mouseDownNum].QValue);
                    leftEQ.Fill = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    Canvas.SetLeft(leftEQ, leftPoint.X - leftEQ.Width * 0.5 - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(leftEQ, leftPoint.Y - leftEQ.Height * 0.5 - picDate.Distance_TopToTop);
                    leftEQ.Visibility = Visibility.Visible;

                    rightEQ.Fill = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    Canvas.SetLeft(rightEQ, rightPoint.X - rightEQ.Width * 0.5 - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(rightEQ, rightPoint.Y - rightEQ.Height * 0.5 - picDate.Distance_TopToTop);
                    rightEQ.Visibility = Visibility.Visible;

                    // The dotted lines are rebuilt on each call and the old ones removed first, so
                    // there is at most one of each on the board.
                    if (picEqBoard.Children.Contains(leftDottedLine)) picEqBoard.Children.Remove(leftDottedLine);
                    leftDottedLine = new Line();
                    // The left line runs from the left handle's right edge to the circle's left
                    // edge, at x_freq minus half of EqRadius.
                    leftDottedLine.X1 = leftPoint.X + leftEQ.Width * 0.5 - picDate.Distance_LeftToLeft;
                    leftDottedLine.X2 = x_freq - EqRadius * 0.5 - picDate.Distance_LeftToLeft;
                    // Both lines use the left Q point's y, so they stay level with it.
                    leftDottedLine.Y1 = leftPoint.Y - picDate.Distance_TopToTop;
                    leftDottedLine.Y2 = leftPoint.Y - picDate.Distance_TopToTop;
                    leftDottedLine.Stroke = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    leftDottedLine.StrokeThickness = 1.4;
                    // WPF scales dash lengths by the stroke thickness: at 1.4 this gives dashes of
                    // 2.1 pixels and gaps of 2.8 pixels.
                    leftDottedLine.StrokeDashArray = new DoubleCollection() { 1.5, 2 };
                    leftDottedLine.StrokeDashCap = PenLineCap.Round;
                    leftDottedLine.StrokeEndLineCap = PenLineCap.Round;
                    leftDottedLine.StrokeStartLineCap = PenLineCap.Round;
                    picEqBoard.Children.Add(leftDottedLine);

                    if (picEqBoard.Children.Contains(rightDottedLine)) picEqBoard.Children.Remove(rightDottedLine);
                    rightDottedLine = new Line();
                    // The right line runs from the circle's right edge to the right handle's left
                    // edge.
                    rightDottedLine.X1 = x_freq + EqRadius * 0.5 - picDate.Distance_LeftToLeft;
                    rightDottedLine.X2 = rightPoint.X - rightEQ.Width * 0.5 - picDate.Distance_LeftToLeft;
                    rightDottedLine.Y1 = leftPoint.Y - picDate.Distance_TopToTop;
                    rightDottedLine.Y2 = leftPoint.Y - picDate.Distance_TopToTop;
                    rightDottedLine.Stroke = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    rightDottedLine.StrokeThickness = 1.4;
                    rightDottedLine.StrokeDashArray = new DoubleCollection() { 1.5, 2 };
                    rightDottedLine.StrokeDashCap = PenLineCap.Round;
                    rightDottedLine.StrokeEndLineCap = PenLineCap.Round;
                    rightDottedLine.StrokeStartLineCap = PenLineCap.Round;
                    picEqBoard.Children.Add(rightDottedLine);
                }
                else
                {
                    // Design points get the same handles and lines, indexed into designEQ_Value.
                    Point leftPoint = MyMethod.GetLeftQPoint(new Point(x_freq, y_gain), (float)designEQ_Value[mouseDownNum].QValue);
                    Point rightPoint = MyMethod.GetRightQPoint(new Point(x_freq, y_gain), (float)designEQ_Value[mouseDownNum].QValue);
                    leftEQ.Fill = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    Canvas.SetLeft(leftEQ, leftPoint.X - leftEQ.Width * 0.5 - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(leftEQ, leftPoint.Y - leftEQ.Height * 0.5 - picDate.Distance_TopToTop);
                    leftEQ.Visibility = Visibility.Visible;

                    rightEQ.Fill = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    Canvas.SetLeft(rightEQ, rightPoint.X - rightEQ.Width * 0.5 - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(rightEQ, rightPoint.Y - rightEQ.Height * 0.5 - picDate.Distance_TopToTop);
                    rightEQ.Visibility = Visibility.Visible;

                    if (picEqBoard.Children.Contains(leftDottedLine)) picEqBoard.Children.Remove(leftDottedLine);
                    leftDottedLine = new Line();
                    leftDottedLine.X1 = leftPoint.X + leftEQ.Width * 0.5 - picDate.Distance_LeftToLeft;
                    leftDottedLine.X2 = x_freq - EqRadius * 0.5 - picDate.Distance_LeftToLeft;
                    leftDottedLine.Y1 = leftPoint.Y - picDate.Distance_TopToTop;
                    leftDottedLine.Y2 = leftPoint.Y - picDate.Distance_TopToTop;
                    leftDottedLine.Stroke = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    leftDottedLine.StrokeThickness = 1.4;
                    leftDottedLine.StrokeDashArray = new DoubleCollection() { 1.5, 2 };
                    leftDottedLine.StrokeDashCap = PenLineCap.Round;
                    leftDottedLine.StrokeEndLineCap = PenLineCap.Round;
                    leftDottedLine.StrokeStartLineCap = PenLineCap.Round;
                    picEqBoard.Children.Add(leftDottedLine);

                    if (picEqBoard.Children.Contains(rightDottedLine)) picEqBoard.Children.Remove(rightDottedLine);
                    rightDottedLine = new Line();
                    rightDottedLine.X1 = x_freq + EqRadius * 0.5 - picDate.Distance_LeftToLeft;
                    rightDottedLine.X2 = rightPoint.X - rightEQ.Width * 0.5 - picDate.Distance_LeftToLeft;
                    rightDottedLine.Y1 = leftPoint.Y - picDate.Distance_TopToTop;
                    rightDottedLine.Y2 = leftPoint.Y - picDate.Distance_TopToTop;
                    rightDottedLine.Stroke = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    rightDottedLine.StrokeThickness = 1.4;
                    rightDottedLine.StrokeDashArray = new DoubleCollection() { 1.5, 2 };
                    rightDottedLine.StrokeDashCap = PenLineCap.Round;
                    rightDottedLine.StrokeEndLineCap = PenLineCap.Round;
                    rightDottedLine.StrokeStartLineCap = PenLineCap.Round;
                    picEqBoard.Children.Add(rightDottedLine);
                }

            }
            else
            {
                // Hiding is skipped before Loaded has created the handles. The dotted lines are
                // removed, not just hidden.
                if (leftEQ != null && rightEQ != null)
                {
                    Canvas.SetLeft(leftEQ, 0);
                    Canvas.SetTop(leftEQ, 0);
                    leftEQ.Visibility = Visibility.Hidden;

                    Canvas.SetLeft(rightEQ, 0);
                    Canvas.SetTop(rightEQ, 0);
                    rightEQ.Visibility = Visibility.Hidden;
                    if (picEqBoard.Children.Contains(leftDottedLine)) picEqBoard.Children.Remove(leftDottedLine);
                    if (picEqBoard.Children.Contains(rightDottedLine)) picEqBoard.Children.Remove(rightDottedLine);
                }
            }
        }
        //绘制文本
        private void TextDrawing(EQDataClass eq, double x, double y, bool drawFlag)
        {
            // With drawFlag true, eq must be non-null and mouseDownNum valid, since the label
            // colour is indexed by it.
            if (drawFlag)
            {
                // Types 0 and 5 show F, G and Q. For example, 1234.6 Hz, -3.14 dB and Q 0.7071
                // read F:1235, G:-3.1 and Q:0.707.
                if (eq.Type == 0 || eq.Type == 5)
                {
                    eqFreqTextBlock.Text = "F:" + eq.Freq.ToString("F0");
                    eqFreqTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqFreqTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqFreqTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    // The labels stack 55, 40 and 25 pixels above the point centre.
                    Canvas.SetTop(eqFreqTextBlock, y - picDate.Distance_TopToTop - 55);
                    eqFreqTextBlock.Visibility = Visibility.Visible;

                    eqGainTextBlock.Text = "G:" + eq.Gain.ToString("F1");
                    eqGainTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqGainTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqGainTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    Canvas.SetTop(eqGainTextBlock, y - picDate.Distance_TopToTop - 40);
                    eqGainTextBlock.Visibility = Visibility.Visible;

                    eqQValueTextBlock.Text = "Q:" + eq.QValue.ToString("F3");
                    eqQValueTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqQValueTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqQValueTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    Canvas.SetTop(eqQValueTextBlock, y - picDate.Distance_TopToTop - 25);
                    eqQValueTextBlock.Visibility = Visibility.Visible;
                    // When the top label would reach the board top, the stack moves below the
                    // point: 10, 25 and 40 pixels down for these types.
                    if (y - 55 <= picDate.Distance_TopToTop)
                    {
                        Canvas.SetLeft(eqFreqTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqFreqTextBlock, y - picDate.Distance_TopToTop + 10);
                        Canvas.SetLeft(eqGainTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqGainTextBlock, y - picDate.Distance_TopToTop + 25);
                        Canvas.SetLeft(eqQValueTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqQValueTextBlock, y - picDate.Distance_TopToTop + 40);
                    }
                }
                else if (eq.Type == 1 || eq.Type == 2)
                {
                    // Shelves show a fixed Q of 6 for slope 0 and 12 for slope 1, the same numbers
                    // GetEQSlopeDisplay gives in dB. Any other slope leaves the previous Q text in
                    // place.
                    int shelfQ = 0;
                    eqFreqTextBlock.Text = "F:" + eq.Freq.ToString("F0");
                    eqFreqTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqFreqTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqFreqTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    Canvas.SetTop(eqFreqTextBlock, y - picDate.Distance_TopToTop - 55);
                    eqFreqTextBlock.Visibility = Visibility.Visible;

                    eqGainTextBlock.Text = "G:" + eq.Gain.ToString("F1");
                    eqGainTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqGainTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqGainTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    Canvas.SetTop(eqGainTextBlock, y - picDate.Distance_TopToTop - 40);
                    eqGainTextBlock.Visibility = Visibility.Visible;

                    if (eq.Slope == 0)
                    {
                        shelfQ = 6;
                        eqQValueTextBlock.Text = "Q:" + shelfQ.ToString("F0");
                    }
                    else if (eq.Slope == 1)
                    {
                        shelfQ = 12;
                        eqQValueTextBlock.Text = "Q:" + shelfQ.ToString("F0");
                    }
                    eqQValueTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqQValueTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqQValueTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    Canvas.SetTop(eqQValueTextBlock, y - picDate.Distance_TopToTop - 25);
                    eqQValueTextBlock.Visibility = Visibility.Visible;
                    // For shelves, the stack moves to 25, 40 and 55 pixels below the point.
                    if (y - 55 <= picDate.Distance_TopToTop)
                    {
                        Canvas.SetLeft(eqFreqTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqFreqTextBlock, y - picDate.Distance_TopToTop + 25);
                        Canvas.SetLeft(eqGainTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqGainTextBlock, y - picDate.Distance_TopToTop + 40);
                        Canvas.SetLeft(eqQValueTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqQValueTextBlock, y - picDate.Distance_TopToTop + 55);
                    }
                }
                else if (eq.Type == 3 || eq.Type == 4 || eq.Type == 6 || eq.Type == 7)
                {
                    eqFreqTextBlock.Text = "F:" + eq.Freq.ToString("F0");
                    eqFreqTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqFreqTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqFreqTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    Canvas.SetTop(eqFreqTextBlock, y - picDate.Distance_TopToTop - 55);
                    eqFreqTextBlock.Visibility = Visibility.Visible;

                    eqGainTextBlock.Text = "G:" + eq.Gain.ToString("F1");
                    eqGainTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqGainTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqGainTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    Canvas.SetTop(eqGainTextBlock, y - picDate.Distance_TopToTop - 40);
                    eqGainTextBlock.Visibility = Visibility.Visible;

                    eqQValueTextBlock.Text = "Q:" + eq.QValue.ToString("F3");
                    eqQValueTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqQValueTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqQValueTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    Canvas.SetTop(eqQValueTextBlock, y - picDate.Distance_TopToTop - 25);
                    eqQValueTextBlock.Visibility = Visibility.Visible;
                    // Band, all-pass and notch types use the same lower offsets as the shelves.
                    if (y - 55 <= picDate.Distance_TopToTop)
                    {
                        Canvas.SetLeft(eqFreqTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqFreqTextBlock, y - picDate.Distance_TopToTop + 25);
                        Canvas.SetLeft(eqGainTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqGainTextBlock, y - picDate.Distance_TopToTop + 40);
                        Canvas.SetLeft(eqQValueTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqQValueTextBlock, y - picDate.Distance_TopToTop + 55);
                    }
                }
            }
            else
            {
                // Skipped before Loaded builds the labels. Clearing the text empties the labels
                // while they are hidden.
                if (eqFreqTextBlock != null)
                {
                    eqFreqTextBlock.Text = "";
                    Canvas.SetLeft(eqFreqTextBlock, 0);
                    Canvas.SetTop(eqFreqTextBlock, 0);
                    eqFreqTextBlock.Visibility = Visibility.Hidden;

                    eqGainTextBlock.Text = "";
                    Canvas.SetLeft(eqGainTextBlock, 0);
                    Canvas.SetTop(eqGainTextBlock, 0);
                    eqGainTextBlock.Visibility = Visibility.Hidden;

                    eqQValueTextBlock.Text = "";
                    Canvas.SetLeft(eqQValueTextBlock, 0);
                    Canvas.SetTop(eqQValueTextBlock, 0);
                    eqQValueTextBlock.Visibility = Visibility.Hidden;
                }
            }
        }

        #region 供外部类调用方法的方法

        //重绘整个小窗体
        public void Onpaint()
        {

            // Mode 4's renderer, also callable from outside. It sums all enabled target points of
            // every type, plus any enabled pass filters, into eqPath, then updates the shadow, the
            // pass handle positions and point visibility.
            Point[] pointsLine = new Point[picDate.lineWidth];//绘制最后的EQ曲线
            Point[] pointsPhaseLine = new Point[picDate.lineWidth];//相频线

            double[][] drawEQLine = new double[EqNum][];
            double[][] drawPhaseLine = new double[EqNum][]; //绘制最后的EQ曲线
            double[] wholeDrawEQLine = new double[picDate.lineWidth];
            double[] wholePhaseEQLine = new double[picDate.lineWidth];

            //创建每个点的计算数据
            for (int i = 0; i < EqNum; i++)
            {
                drawEQLine[i] = new double[picDate.lineWidth];
                drawPhaseLine[i] = new double[picDate.lineWidth];
            }
            float[] designQValueScale = new float[EqNum];  //存储设计的Q值比例

            for (int i = 0; i < EqNum; i++) //遍历上面得到的每个EQ点，选用不同的画EQ曲线的方法
            {
                if (!isTouch && leftEQ != null && rightEQ != null)//绘制左右边和字体
                {
                    LeftAndRightEQDrawing(0, 0, false);
                    TextDrawing(new EQDataClass(picDate.max_freq, picDate.min_freq, picDate.max_gain, picDate.min_gain, picDate.max_qValue, picDate.min_qValue), 0, 0, false);
                }
                if (!eqGrid[i].IsMouseCaptured) //按下的情况
                {
                    double x_freq = MyMethod.GetDrawFreqToX(Draw_Freq_Min, eqValue[i].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                    double y_gain = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, eqValue[i].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    x_freq -= eqGrid[i].Width * 0.5;
                    y_gain -= eqGrid[i].Height * 0.5;
                    Canvas.SetLeft(eqGrid[i], x_freq - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(eqGrid[i], y_gain - picDate.Distance_TopToTop);
                }
                // Disabled points keep an all-zero row and add nothing.
                if (!eqValue[i].Enable) { continue; }//属性小于0时
                //获取算法所需参数
                designQValueScale[i] = DataTransform.QValueValueToScale(eqValue[i].QValue) * 0.01f + 0.05f;//获取Q值的比例值，PEQ_Filter_Draw的最后一个值
                // k is derived from the scaled Q for the all-pass types: with a scale value of 1
                // it is 2^0.5 / (2 - 1), about 1.414.
                double k = Math.Pow(2, designQValueScale[i] * 0.5) / (Math.Pow(2, designQValueScale[i]) - 1);
                // Slope 0 gives shelf index 8, and slope 1 gives 9.
                int shelfIndex = 8 + eqValue[i].Slope;//斜率
                int type = eqValue[i].Type;//选择画的EQ的类型
                switch (type)
                {
                    //0是正常EQ ，1是HighS，2是LowS
                    case 0:
                        MyMethod.PEQ_Filter_Draw(drawEQLine[i], picDate.wholeFreq, picDate.lineWidth,
                            type, (float)eqValue[i].Freq, (float)eqValue[i].Gain, designQValueScale[i], picDate.Hz);
                        MyMethod.PEQ_Phase_Draw(drawPhaseLine[i], picDate.wholeFreq, picDate.lineWidth,
                             type, (float)eqValue[i].Freq, (float)eqValue[i].Gain, designQValueScale[i], picDate.Hz);
                        break;
                    // High and low shelves share the same helpers, and the type argument selects
                    // between them.
                    case 1:
                        MyMethod.HL_Shelf_Filter_Draw(drawEQLine[i], picDate.wholeFreq, picDate.lineWidth,
                            type, shelfIndex, (float)eqValue[i].Freq, (float)eqValue[i].Gain, picDate.Hz);
                        MyMethod.HL_Shelf_Phase_Draw(drawPhaseLine[i], picDate.wholeFreq, picDate.lineWidth,
                            type, shelfIndex, (float)eqValue[i].Freq, (float)eqValue[i].Gain, picDate.Hz);
                        break;
                    case 2:
                        MyMethod.HL_Shelf_Filter_Draw(drawEQLine[i], picDate.wholeFreq, picDate.lineWidth,
                            type, shelfIndex, (float)eqValue[i].Freq, (float)eqValue[i].Gain, picDate.Hz);
                        MyMethod.HL_Shelf_Phase_Draw(drawPhaseLine[i], picDate.wholeFreq, picDate.lineWidth,
                            type, shelfIndex, (float)eqValue[i].Freq, (float)eqValue[i].Gain, picDate.Hz);
                        break;
                    // Band pass and band stop take the raw QValue rather than the scaled value.
                    case 3:
                        MyMethod.BiqaudBandPass_Draw(drawEQLine[i], picDate.wholeFreq, picDate.lineWidth,
                            (float)eqValue[i].Freq, (float)eqValue[i].QValue, picDate.Hz);
                        MyMethod.BiqaudBandPass_Phase_Draw(drawPhaseLine[i], picDate.wholeFreq, picDate.lineWidth,
                             (float)eqValue[i].Freq, (float)eqValue[i].QValue, picDate.Hz);
                        break;
                    case 4:
                        MyMethod.BiqaudBandStop_Draw(drawEQLine[i], picDate.wholeFreq, picDate.lineWidth,
                            (float)eqValue[i].Freq, (float)eqValue[i].QValue, picDate.Hz);
                        MyMethod.BiqaudBandStop_Phase_Draw(drawPhaseLine[i], picDate.wholeFreq, picDate.lineWidth,
                            (float)eqValue[i].Freq, (float)eqValue[i].QValue, picDate.Hz);
                        break;
                    // All-pass types add only phase; their gain rows stay zero.
                    case 5:
                        MyMethod.ALLPASS_FirstOrder_Phase_Draw(drawPhaseLine[i], picDate.wholeFreq, picDate.lineWidth,
                            0, (float)eqValue[i].Freq, (float)eqValue[i].Gain, (float)k, picDate.Hz);
                        break;
                    case 6:
                        MyMethod.ALLPASS_SecondOrder_Phase_Draw(drawPhaseLine[i], picDate.wholeFreq, picDate.lineWidth,
                            0, (float)eqValue[i].Freq, (float)eqValue[i].Gain, (float)k, picDate.Hz);
                        break;
                    case 7:
                        // The notch passes type 7 to both helpers, along with its gain and raw Q.
                        MyMethod.Notch_Filter_Draw(drawEQLine[i], picDate.wholeFreq, picDate.lineWidth, type,
                           (float)eqValue[i].Freq, (float)eqValue[i].Gain, (float)eqValue[i].QValue, picDate.Hz);
                        MyMethod.Notch_Phase_Draw(drawPhaseLine[i], picDate.wholeFreq, picDate.lineWidth, type,
                            (float)eqValue[i].Freq, (float)eqValue[i].Gain, (float)eqValue[i].QValue, picDate.Hz);
                        break;
                }
            }
            //高通和低通开启时加入曲线
            double[] passLine = new double[picDate.lineWidth];
            // Pass responses are added to the gain sum before the EQ rows. passLine is reused for
            // the low pass.
            if (WithOrWithoutHighPass && highPassValue.Enable)
            {
                MyMethod.Xover_HighPass_Filter_Draw(passLine, picDate.wholeFreq, picDate.lineWidth,
                    highPassValue.IIRModeType, highPassValue.IIRSlope, (float)highPassValue.IIRFreq, picDate.Hz);
                for (int j = 0; j < picDate.lineWidth; j++) wholeDrawEQLine[j] += passLine[j];
            }
            if (WithOrWithoutLowPass && lowPassValue.Enable)
            {
                MyMethod.Xover_LowPass_Filter_Draw(passLine, picDate.wholeFreq, picDate.lineWidth,
                    lowPassValue.IIRModeType, lowPassValue.IIRSlope, (float)lowPassValue.IIRFreq, picDate.Hz);
                for (int j = 0; j < picDate.lineWidth; j++) wholeDrawEQLine[j] += passLine[j];
            }
            // The pass handles are placed again on each mode 4 render, following IIRFreq and
            // Enable.
            SetHighOrLowPassPosition();
            for (int j = 0; j < picDate.lineWidth; j++) //进行PEQ点的汇总，求和
            {
                pointsLine[j].X = j;
                pointsPhaseLine[j].X = j;
                for (int i = 0; i < EqNum; i++)
                {
                    wholeDrawEQLine[j] += (drawEQLine[i][j]);//增益
                    wholePhaseEQLine[j] += (drawPhaseLine[i][j]);//相位
                }

                //绘制EQ曲线的绘制
                pointsLine[j].Y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, wholeDrawEQLine[j], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                pointsLine[j].Y = pointsLine[j].Y - picDate.Distance_TopToTop;
                //绘制EQ相位的绘制
                pointsPhaseLine[j].Y = MyMethod.GetDrawPhaseToY(picDate.phase_Max, picDate.phase_Min, wholePhaseEQLine[j], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                pointsPhaseLine[j].Y = pointsPhaseLine[j].Y - picDate.Distance_TopToTop;
            }

            List<Point> smoothedPoints = pointsLine.ToList();
            smoothedPoints = linearSmooth5(smoothedPoints);
            pointsLine = smoothedPoints.ToArray();
            PathFigure lineFigure = new PathFigure();
            lineFigure.StartPoint = pointsLine[0];

            for (int i = 0; i < picDate.lineWidth; i++)
            {
                BezierSegment bs;
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    bs = new BezierSegment(pointsLine[i - 1], pointsLine[i], pointsLine[i + 1], true);

                }
                else
                    bs = new BezierSegment(pointsLine[i], pointsLine[i], pointsLine[i], true);

                bs.IsSmoothJoin = true;
                lineFigure.Segments.Add(bs);
            }


            PathFigureCollection plFigureLineC = new PathFigureCollection();
            plFigureLineC.Clear();
            plFigureLineC.Add(lineFigure);
            PathGeometry lineGeometry = new PathGeometry(plFigureLineC);
            // The shadow is built from this same figure.
            eqPath.Data = lineGeometry;

            //绘制阴影
            FillShadow(lineFigure, pointsLine);

            // Refreshes point visibility so that mode 4 shows the enabled target points.
            display_eq_point();
        }

        //改变画板上的源曲线
        public void ChangeBoardSourceCurve(double[] inportData)
        {
            // inportData needs at least lineWidth values, one per column. The curve is drawn
            // without smoothing, unlike the summed EQ curves.
            MyMethod.InitiirWeight(picDate.wholeFreq, picDate.lineWidth, SamplingFrequency);
            Point[] pointsLine = new Point[picDate.lineWidth];//绘制最后的EQ曲线
            for (int i = 0; i < picDate.lineWidth; i++)
            {
                pointsLine[i].X = i;
                pointsLine[i].Y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, inportData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                pointsLine[i].Y = pointsLine[i].Y - picDate.Distance_TopToTop;
            }
            PathFigure lineFigure = new PathFigure();
            lineFigure.StartPoint = pointsLine[0];

            for (int i = 0; i < picDate.lineWidth; i++)
            {
                BezierSegment bs;
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    bs = new BezierSegment(pointsLine[i - 1], pointsLine[i], pointsLine[i + 1], true);

                }
                else
                    bs = new BezierSegment(pointsLine[i], pointsLine[i], pointsLine[i], true);

                bs.IsSmoothJoin = true;
                lineFigure.Segments.Add(bs);
            }


            PathFigureCollection plFigureLineC = new PathFigureCollection();
            plFigureLineC.Clear();
            plFigureLineC.Add(lineFigure);
            PathGeometry lineGeometry = new PathGeometry(plFigureLineC);
            Source_Spec_Path.Data = lineGeometry;

            // display_eq_point follows each external curve update, so point visibility matches the
            // current counts and switches.
            display_eq_point();
        }

        //改变画板上的目标
        public void ChangeBoardTargetCurve(double[] inportData, double[] designData, double[] targetData)
        {
            // All three arrays need at least lineWidth values. The design data goes to
            // Design_Target_Path, which OnRender replaces in mode 1.
            MyMethod.InitiirWeight(picDate.wholeFreq, picDate.lineWidth, SamplingFrequency);
            Point[] pointsLineImport = new Point[picDate.lineWidth];//绘制导入的目标曲线
            Point[] pointsLineDesign = new Point[picDate.lineWidth];//绘制设计的EQ目标曲线
            Point[] pointsLine = new Point[picDate.lineWidth];//绘制最后的EQ曲线
            for (int i = 0; i < picDate.lineWidth; i++)
            {
                pointsLineImport[i].X = i;
                pointsLineDesign[i].X = i;
                pointsLine[i].X = i;
                pointsLineImport[i].Y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, inportData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                pointsLineImport[i].Y = pointsLineImport[i].Y - picDate.Distance_TopToTop;
                pointsLineDesign[i].Y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, designData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                pointsLineDesign[i].Y = pointsLineDesign[i].Y - picDate.Distance_TopToTop;
                pointsLine[i].Y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, targetData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                pointsLine[i].Y = pointsLine[i].Y - picDate.Distance_TopToTop;
            }
            PathFigure lineFigureImport = new PathFigure();
            lineFigureImport.StartPoint = pointsLineImport[0];

            for (int i = 0; i < picDate.lineWidth; i++)
            {
                BezierSegment bs;
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    bs = new BezierSegment(pointsLineImport[i - 1], pointsLineImport[i], pointsLineImport[i + 1], true);

                }
                else
                    bs = new BezierSegment(pointsLineImport[i], pointsLineImport[i], pointsLineImport[i], true);

                bs.IsSmoothJoin = true;
                lineFigureImport.Segments.Add(bs);
            }
            PathFigureCollection plFigureLineICImport = new PathFigureCollection();
            plFigureLineICImport.Clear();
            plFigureLineICImport.Add(lineFigureImport);
            PathGeometry lineGeometryImport = new PathGeometry(plFigureLineICImport);
            Import_Target_Path.Data = lineGeometryImport;//导入的目标曲线

            PathFigure lineFigureDesign = new PathFigure();
            lineFigureDesign.StartPoint = pointsLineDesign[0];

            for (int i = 0; i < picDate.lineWidth; i++)
            {
                BezierSegment bs;
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    bs = new BezierSegment(pointsLineDesign[i - 1], pointsLineDesign[i], pointsLineDesign[i + 1], true);

                }
                else
                    bs = new BezierSegment(pointsLineDesign[i], pointsLineDesign[i], pointsLineDesign[i], true);

                bs.IsSmoothJoin = true;
                lineFigureDesign.Segments.Add(bs);
            }
            PathFigureCollection plFigureLineICDesign = new PathFigureCollection();
            plFigureLineICDesign.Clear();
            plFigureLineICDesign.Add(lineFigureDesign);
            PathGeometry lineGeometryDesign = new PathGeometry(plFigureLineICDesign);
            Design_Target_Path.Data = lineGeometryDesign;//设计的目标曲线

            PathFigure lineFigure = new PathFigure();
            lineFigure.StartPoint = pointsLine[0];

            for (int i = 0; i < picDate.lineWidth; i++)
            {
                BezierSegment bs;
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    bs = new BezierSegment(pointsLine[i - 1], pointsLine[i], pointsLine[i + 1], true);

                }
                else
                    bs = new BezierSegment(pointsLine[i], pointsLine[i], pointsLine[i], true);

                bs.IsSmoothJoin = true;
                lineFigure.Segments.Add(bs);
            }
            PathFigureCollection plFigureLineC = new PathFigureCollection();
            plFigureLineC.Clear();
            plFigureLineC.Add(lineFigure);
            PathGeometry lineGeometry = new PathGeometry(plFigureLineC);
            Target_Spec_Path.Data = lineGeometry;//合成的目标曲线
            display_eq_point();
        }

        //改变画板上的EQ目标和EQ设计
        public void ChangeBoardAutoEQCurve(double[] designData, double[] targetData)
        {
            // designData goes to AutoEQ_Design_Path, which OnRender replaces in modes other than 1
            // and 4. targetData goes to AutoEQ_Target_Path, which no render step touches.
            MyMethod.InitiirWeight(picDate.wholeFreq, picDate.lineWidth, SamplingFrequency);
            Point[] pointsLineDesign = new Point[picDate.lineWidth];//绘制设计的EQ目标曲线
            Point[] pointsLine = new Point[picDate.lineWidth];//绘制最后的EQ曲线
            for (int i = 0; i < picDate.lineWidth; i++)
            {
                pointsLineDesign[i].X = i;
                pointsLine[i].X = i;
                pointsLineDesign[i].Y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, designData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                pointsLineDesign[i].Y = pointsLineDesign[i].Y - picDate.Distance_TopToTop;
                pointsLine[i].Y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, targetData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                pointsLine[i].Y = pointsLine[i].Y - picDate.Distance_TopToTop;
            }


            PathFigure lineFigureDesign = new PathFigure();
            lineFigureDesign.StartPoint = pointsLineDesign[0];

            for (int i = 0; i < picDate.lineWidth; i++)
            {
                BezierSegment bs;
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    bs = new BezierSegment(pointsLineDesign[i - 1], pointsLineDesign[i], pointsLineDesign[i + 1], true);

                }
                else
                    bs = new BezierSegment(pointsLineDesign[i], pointsLineDesign[i], pointsLineDesign[i], true);

                bs.IsSmoothJoin = true;
                lineFigureDesign.Segments.Add(bs);
            }
            PathFigureCollection plFigureLineICDesign = new PathFigureCollection();
            plFigureLineICDesign.Clear();
            plFigureLineICDesign.Add(lineFigureDesign);
            PathGeometry lineGeometryDesign = new PathGeometry(plFigureLineICDesign);
            AutoEQ_Design_Path.Data = lineGeometryDesign;//PEQ设计曲线

            PathFigure lineFigure = new PathFigure();
            lineFigure.StartPoint = pointsLine[0];

            for (int i = 0; i < picDate.lineWidth; i++)
            {
                BezierSegment bs;
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    bs = new BezierSegment(pointsLine[i - 1], pointsLine[i], pointsLine[i + 1], true);

                }
                else
                    bs = new BezierSegment(pointsLine[i], pointsLine[i], pointsLine[i], true);

                bs.IsSmoothJoin = true;
                lineFigure.Segments.Add(bs);
            }
            PathFigureCollection plFigureLineC = new PathFigureCollection();
            plFigureLineC.Clear();
            plFigureLineC.Add(lineFigure);
            PathGeometry lineGeometry = new PathGeometry(plFigureLineC);
            AutoEQ_Target_Path.Data = lineGeometry;//PEQ目标曲线
            display_eq_point();
        }

        //改变画板上的最终曲线
        public void ChangeBoardFinalCurve(double[] finalData)
        {
            // Unlike the other three ChangeBoard methods, this one does not rebuild the IIR
            // weights first. finalData still needs at least lineWidth values.
            Point[] pointsLine = new Point[picDate.lineWidth];//绘制最后的EQ曲线
            for (int i = 0; i < picDate.lineWidth; i++)
            {
                pointsLine[i].X = i;
                pointsLine[i].Y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, finalData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                pointsLine[i].Y = pointsLine[i].Y - picDate.Distance_TopToTop;
            }
            PathFigure lineFigure = new PathFigure();
            lineFigure.StartPoint = pointsLine[0];

            for (int i = 0; i < picDate.lineWidth; i++)
            {
                BezierSegment bs;
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    bs = new BezierSegment(pointsLine[i - 1], pointsLine[i], pointsLine[i + 1], true);

                }
                else
                    bs = new BezierSegment(pointsLine[i], pointsLine[i], pointsLine[i], true);

                bs.IsSmoothJoin = true;
                lineFigure.Segments.Add(bs);
            }


            PathFigureCollection plFigureLineC = new PathFigureCollection();
            plFigureLineC.Clear();
            plFigureLineC.Add(lineFigure);
            PathGeometry lineGeometry = new PathGeometry(plFigureLineC);
            Final_Spec_Path.Data = lineGeometry;

            display_eq_point();
        }
        #endregion

        #region EQ曲线平滑函数
        //五点线性平滑
        private List<Point> linearSmooth5(List<Point> Data)
        {
            double smoothedY;
            List<Point> smoothedPoints = new List<Point>();
            int totalNumber = Data.Count;
            // Five points or fewer are returned unchanged, since the edge formulas reach four
            // steps in.
            if (totalNumber <= 5)///长度太小，无法处理数据
            {
                for (int i = 0; i <= totalNumber - 1; i++)
                {
                    smoothedPoints.Add(Data[i]);
                }
                return smoothedPoints;
            }
            //处理头尾的数据
            smoothedY = (3 * Data[0].Y + 2 * Data[1].Y + Data[2].Y - Data[4].Y) / 5;
            // The edge weights keep a straight line unchanged. For Y values of 10, 20, 30, 40, 50,
            // the first point gives (30 + 40 + 30 - 50) / 5 = 10 and the second gives (40 + 60 +
            // 60 + 40) / 10 = 20.
            smoothedPoints.Add(new Point(Data[0].X, smoothedY));
            smoothedY = (4 * Data[0].Y + 3 * Data[1].Y + 2 * Data[2].Y + Data[3].Y) / 10;
            smoothedPoints.Add(new Point(Data[1].X, smoothedY));
            // Each interior point is averaged with two neighbours on each side. The output has the
            // same count as the input, 2 + (n - 4) + 2.
            for (int i = 2; i <= totalNumber - 3; i++)
            {
                smoothedY = (Data[i - 2].Y + Data[i - 1].Y + Data[i].Y + Data[i + 1].Y + Data[i + 2].Y) / 5;
                smoothedPoints.Add(new Point(Data[i].X, smoothedY));
            }
            smoothedY = (4 * Data[totalNumber - 1].Y + 3 * Data[totalNumber - 2].Y + 2 * Data[totalNumber - 3].Y + Data[totalNumber - 4].Y) / 10;
            smoothedPoints.Add(new Point(Data[totalNumber - 2].X, smoothedY));
            // The tail mirrors the head weights. Only Y changes; every X is kept.
            smoothedY = (3 * Data[totalNumber - 1].Y + 2 * Data[totalNumber - 2].Y + Data[totalNumber - 3].Y - Data[totalNumber - 5].Y) / 5;
            smoothedPoints.Add(new Point(Data[totalNumber - 1].X, smoothedY));
            return smoothedPoints;
        }

        #endregion

        #region 外部函数
        //字符和数字的转换
        public string GetEQTypeDisplay(byte eqType)
        {
            // The names match the type codes Onpaint draws: 0 peak EQ, 1 high shelf, 2 low shelf,
            // 3 band pass, 4 band stop, 5 and 6 all-pass, and 7 notch. Other codes give an empty
            // string.
            string eqTypeString = "";
            switch (eqType)
            {
                case 0:
                    eqTypeString = "EQ";
                    break;
                case 1:
                    eqTypeString = "HighShelf";
                    break;
                case 2:
                    eqTypeString = "LowShelf";
                    break;
                case 3:
                    eqTypeString = "BandPass";
                    break;
                case 4:
                    eqTypeString = "BandStop";
                    break;
                case 5:
                    eqTypeString = "AllPass1";
                    break;
                case 6:
                    eqTypeString = "AllPass2";
                    break;
                case 7:
                    eqTypeString = "Notch";
                    break;
                default:
                    break;
            }
            return eqTypeString;
        }
        public string GetEQSlopeDisplay(byte eqSlope)
        {
            // Only slope codes 0 and 1 have names; others give an empty string.
            string eqSlopeString = "";
            switch (eqSlope)
            {
                case 0:
                    eqSlopeString = "6dB";
                    break;
                case 1:
                    eqSlopeString = "12dB";
                    break;
                default: break;
            }
            return eqSlopeString;
        }
        #endregion
    }
}
