/*
 * Draws the frequency-response board for a windowed FIR filter. The board has a grid of frequency
 * and gain lines with text labels, plus an amplitude curve and an optional phase curve held as
 * Path children of picBoard. The constructor seeds picDate and fIRData, every arrange pass
 * refreshes picDate's pixel geometry and per-column frequency table, and Loaded builds the grid
 * and attaches the paths once. Property changes call InvalidateVisual, and OnRender then
 * recomputes the curves from fIRData through MyMethod and replaces each path's Data.
 * ChangeDrawBoard draws the curves from supplied coefficients instead, and GetFirCoefs fills a
 * caller's array from the current settings.
 */
using MyCommonFiles.MyMethods;
using MyCommonFiles.MyModelClass.MyEnumClass;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MyCommonFiles.MyUserControl.UserFIRDrawBoard
{
    /// <summary>
    /// FIRDrawBoardControl.xaml 的交互逻辑
    /// </summary>
    public partial class FIRDrawBoardControl : System.Windows.Controls.UserControl
    {
        #region 自定义结构体PicDate变量
        /// <summary>
        /// 自定义结构体PicDate变量，里面包含画板坐标系的相关数据
        /// </summary>
        public PicDate picDate = new PicDate();
        #endregion

        #region 声明频率轴上的划分线
        /// <summary>
        /// 频率轴上的划分线元素(横轴刻度值20Hz-2KHz)
        /// </summary>
        private float[] FreqLine = { 20, 30, 40, 50, 60, 70, 80, 90, 100,
                                                   200, 300, 400, 500, 600, 700, 800, 900, 1000,
                                                   2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
        /// <summary>
        /// 频率轴上的划分线元素(单位)
        /// </summary>
        private string[] FreqUnit = { "20Hz","30Hz","40Hz","50Hz","60Hz","70Hz","80Hz","90Hz",
                                                    "100Hz","200Hz","300Hz","400Hz","500Hz","600Hz","700Hz","800Hz","900Hz","1KHz",
                                                    "2KHz","3KHz","4KHz","5KHz","6KHz","7KHz","8KHz","9KHz","10KHz","20KHz" };
        /// <summary>
        /// 频率轴上的标签线(刻度值000KHz-20KHz)
        /// </summary>
        private int[] FreqUnit_Tagging = { 0, 3, 8, 9, 12, 17, 18, 21, 26, 27 };
        #endregion

        #region 声明FirData参数变量
        /// <summary>
        /// FirData参数变量
        /// </summary>
        public FIRData fIRData = new FIRData();
        #endregion

        #region 属性
        #region Width 和Height 依赖属性

        /// <summary>
        /// Defaults to 760 drawable pixels. A change resizes picBoard and rebuilds the whole
        /// picDate geometry through the shared callback, so the per-column frequency table always
        /// has one entry per pixel of the new width.
        /// </summary>
        public static readonly DependencyProperty PicBoardWidthProperty =
                               DependencyProperty.Register("PicBoardWidth", typeof(double), typeof(FIRDrawBoardControl),
                               new FrameworkPropertyMetadata(760d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure, onPicBoardWidthOrHeightParameterChanged));

        /// <summary>
        /// 画板坐标系的宽度，基准数：760。 PicBoardWidth 可获取设置画板坐标系的宽度，默认值为 PicBoardWidth+60， 因此，控件的宽度应设置为：（760+60）/1000*宽度比例值
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("自定义属性")]
        [System.ComponentModel.Description("画板坐标系的宽度 一般控件 -60")]
        public double PicBoardWidth
        {
            // Goes through SetValue, so the change callback runs and picDate is rebuilt. XAML and
            // bindings also call SetValue directly without this wrapper, so they reach the same
            // callback.
            set
            {
                this.SetValue(PicBoardWidthProperty, value);
            }
            get
            {
                return (double)GetValue(PicBoardWidthProperty);
            }
        }

        /// <summary>
        /// Shares the width callback. Only the branch that copies the value onto picBoard differs;
        /// after it the full picDate block is rebuilt either way, including the wholeFreq table.
        /// </summary>
        public static readonly DependencyProperty PicBoardHeightProperty =
                       DependencyProperty.Register("PicBoardHeight", typeof(double), typeof(FIRDrawBoardControl),
                       new FrameworkPropertyMetadata(760d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure, onPicBoardWidthOrHeightParameterChanged));

        /// <summary>
        ///  画板坐标系的高度，基准数：760。 PicBoardHeight 可获取设置画板坐标系的高度，默认值为 PicBoardHeight+30， 因此，控件的高度应设置为：（760+30）/1000*高度比例值
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("自定义属性")]
        [System.ComponentModel.Description("画板坐标系的高度 一般控件 -30")]
        public double PicBoardHeight
        {
            set
            {
                this.SetValue(PicBoardHeightProperty, value);
            }
            get
            {
                return (double)GetValue(PicBoardHeightProperty);
            }
        }

        /// <summary>
        /// Branches on e.Property.Name so one handler serves both sizes, then repeats the body of
        /// InitCoordinateSystemData against pcsCtrl so the geometry is current before the redraw
        /// request. A change to that method needs the same change here.
        /// </summary>
        private static void onPicBoardWidthOrHeightParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The as-cast with the null check turns the handler into a no-op for any object that
            // is not this control type.
            FIRDrawBoardControl pcsCtrl = d as FIRDrawBoardControl;
            if (pcsCtrl != null)
            {
                if (e.Property.Name == "PicBoardWidth")
                {
                    // picBoard's explicit Width is what lineWidth is read from a few lines below,
                    // so it has to be assigned before the geometry block.
                    pcsCtrl.picBoard.Width = (double)e.NewValue;
                }
                else if (e.Property.Name == "PicBoardHeight")
                {
                    pcsCtrl.picBoard.Height = (double)e.NewValue;
                }

                //初始化画板坐标系数据
                pcsCtrl.picDate.lineWidth = (int)pcsCtrl.picBoard.Width;     //lineWidth得到画板坐标系的宽度;

                // The attached Left of picBoard inside its Canvas parent becomes the x origin of
                // every grid line that DrawCoordinate draws.
                pcsCtrl.picDate.Distance_LeftToLeft = (int)Canvas.GetLeft(pcsCtrl.picBoard); //Distance_LeftToLeft得到画板坐标系离控件的left边距离

                pcsCtrl.picDate.Distance_TopToTop = (int)Canvas.GetTop(pcsCtrl.picBoard);    //Distance_TopToTop得到画板坐标系离控件的top边距离

                // Bottom is top plus height: a top of 10 and a height of 760 give 770. The top and
                // bottom pair is the y span handed to every GetDrawGainToY and GetDrawPhaseToY
                // call.
                pcsCtrl.picDate.Distance_BottomToTop = (int)(Canvas.GetTop(pcsCtrl.picBoard) + pcsCtrl.picBoard.Height); //Distance_BottomToTop得到画板坐标系离控件的bottom边距离

                // One entry per pixel column. The cast truncates, so a width of 760.6 gives 760
                // entries, the same count the loop below uses as lineWidth.
                pcsCtrl.picDate.wholeFreq = new double[(int)pcsCtrl.picBoard.Width];//实例化画板坐标系宽度大小的双浮点型数组

                // Column i's frequency comes from GetDrawXToFreq over the current
                // Draw_Freq_Min..Draw_Freq_Max range with origin 0, so the table is indexed by
                // board-local column, not by control x.
                for (int i = 0; i < pcsCtrl.picDate.lineWidth; i++)
                {
                    pcsCtrl.picDate.wholeFreq[i] = MyMethod.GetDrawXToFreq(pcsCtrl.Draw_Freq_Min, pcsCtrl.Draw_Freq_Max, 0, i, pcsCtrl.picDate.lineWidth);//wholeFreq得到画板坐标系中对应上每个坐标点的频率值
                }

                // These two x values use Distance_LeftToLeft as origin, so they are
                // control-relative, unlike the column indices of wholeFreq.
                pcsCtrl.picDate.min_freqToX = MyMethod.GetDrawFreqToX(pcsCtrl.Draw_Freq_Min, pcsCtrl.picDate.min_freq, pcsCtrl.Draw_Freq_Max, pcsCtrl.picDate.Distance_LeftToLeft, pcsCtrl.picDate.lineWidth);//min_freqToX得到绘图坐标系的x值
                pcsCtrl.picDate.max_freqToX = MyMethod.GetDrawFreqToX(pcsCtrl.Draw_Freq_Min, pcsCtrl.picDate.max_freq, pcsCtrl.Draw_Freq_Max, pcsCtrl.picDate.Distance_LeftToLeft, pcsCtrl.picDate.lineWidth);//max_freqToX得到绘图坐标系的x值

                // picDate's fixed gain limits (±20 by default from InitStruct) are mapped through
                // the current Draw_Gain range into control y values.
                pcsCtrl.picDate.min_gainToY = MyMethod.GetDrawGainToY(pcsCtrl.Draw_Gain_Max, pcsCtrl.Draw_Gain_Min, pcsCtrl.picDate.min_gain, pcsCtrl.picDate.Distance_TopToTop, pcsCtrl.picDate.Distance_BottomToTop);//min_gainToY得到绘图坐标系的y值
                pcsCtrl.picDate.max_gainToY = MyMethod.GetDrawGainToY(pcsCtrl.Draw_Gain_Max, pcsCtrl.Draw_Gain_Min, pcsCtrl.picDate.max_gain, pcsCtrl.picDate.Distance_TopToTop, pcsCtrl.picDate.Distance_BottomToTop);//max_gainToY得到绘图坐标系的y值

                pcsCtrl.InvalidateVisual();//InvalidateVisual方法在OnRender方法里实现绘画

            }
        }

        #endregion

        #region SamplingFrequency 依赖属性

        /// <summary>
        /// Defaults to 96000. OnRender and ChangeDrawBoard pass it to MyMethod.InitiirWeight and
        /// InitFirWeight, so a new rate changes the curves at the next render.
        /// </summary>
        public static DependencyProperty SamplingFrequencyProperty =
                               DependencyProperty.Register("SamplingFrequency", typeof(float), typeof(FIRDrawBoardControl),
                               new PropertyMetadata(96000f, new PropertyChangedCallback(onSamplingFrequencyParameterChanged)));

        /// <summary>
        ///  用户采样频率
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("自定义属性")]
        [System.ComponentModel.Description("采样频率")]
        public float SamplingFrequency
        {
            set
            {
                this.SetValue(SamplingFrequencyProperty, value);
            }
            get
            {
                return (float)GetValue(SamplingFrequencyProperty);
            }
        }

        /// <summary>
        /// Only requests a redraw. The new rate is picked up when OnRender rebuilds the weights
        /// from SamplingFrequency.
        /// </summary>
        private static void onSamplingFrequencyParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FIRDrawBoardControl pcsCtrl = d as FIRDrawBoardControl;
            if (pcsCtrl != null)
            {
                if (e.Property.Name == "SamplingFrequency")
                {
                    // Assigning the value the property already holds does not re-enter this
                    // callback, because WPF raises property-changed callbacks only when the
                    // effective value changes.
                    pcsCtrl.SamplingFrequency = (float)e.NewValue;
                }
                pcsCtrl.InvalidateVisual();//InvalidateVisual方法在OnRender方法里实现绘画
            }
        }
        #endregion

        #region 横轴取值范围，即频率范围 依赖属性

        /// <summary>
        /// 画板横坐标最大频率的依赖属性
        /// </summary>
        public static readonly DependencyProperty Draw_Freq_MaxProperty =
                              DependencyProperty.Register("Draw_Freq_Max", typeof(double), typeof(FIRDrawBoardControl),
              new FrameworkPropertyMetadata(20000d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure, onDraw_Freq_MaxParameterChanged));

        /// <summary>
        /// 画板横坐标频率的最大值(Hz)
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("自定义属性")]
        [System.ComponentModel.Description("画板横坐标频率最大值")]
        public double Draw_Freq_Max
        {
            set
            {
                this.SetValue(Draw_Freq_MaxProperty, value);
            }
            get
            {
                return (double)GetValue(Draw_Freq_MaxProperty);
            }
        }

        /// <summary>
        /// Requests a redraw only. wholeFreq follows the new range once InitCoordinateSystemData
        /// runs again on an arrange pass, and the vertical grid lines placed at load keep their
        /// positions.
        /// </summary>
        private static void onDraw_Freq_MaxParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FIRDrawBoardControl pcsCtrl = d as FIRDrawBoardControl;
            if (pcsCtrl != null)
            {
                // Same value as the one just stored, so no second notification is raised.
                pcsCtrl.Draw_Freq_Max = (double)e.NewValue;
                //InvalidateVisual方法在OnRender方法里实现绘画
                pcsCtrl.InvalidateVisual();
            }
        }

        /// <summary>
        /// 画板横坐标最小频率的依赖属性
        /// </summary>
        public static readonly DependencyProperty Draw_Freq_MinProperty =
                             DependencyProperty.Register("Draw_Freq_Min", typeof(double), typeof(FIRDrawBoardControl),
             new FrameworkPropertyMetadata(20d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure, onDraw_Freq_MinParameterChanged));

        /// <summary>
        /// 画板横坐标频率的最小值(Hz)
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("自定义属性")]
        [System.ComponentModel.Description("画板横坐标频率最小值")]
        public double Draw_Freq_Min
        {
            set
            {
                this.SetValue(Draw_Freq_MinProperty, value);
            }
            get
            {
                return (double)GetValue(Draw_Freq_MinProperty);
            }
        }

        /// <summary>
        /// Same pattern as the maximum. Raising the minimum to 100 narrows the range the curve
        /// columns map to, while the grid lines drawn at load stay where they were.
        /// </summary>
        private static void onDraw_Freq_MinParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FIRDrawBoardControl pcsCtrl = d as FIRDrawBoardControl;
            if (pcsCtrl != null)
            {
                pcsCtrl.Draw_Freq_Min = (double)e.NewValue;
                //InvalidateVisual方法在OnRender方法里实现绘画
                pcsCtrl.InvalidateVisual();
            }
        }
        #endregion

        #region 纵轴取值范围，即增益范围 依赖属性

        /// <summary>
        /// 画板竖坐标最大频率的依赖属性
        /// </summary>
        public static readonly DependencyProperty Draw_Gain_MaxProperty =
                                DependencyProperty.Register("Draw_Gain_Max", typeof(double), typeof(FIRDrawBoardControl),
                new FrameworkPropertyMetadata(20d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure, onDraw_Gain_MaxParameterChanged));

        /// <summary>
        /// 画板竖坐标频率的最大值(dB)
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("自定义属性")]
        [System.ComponentModel.Description("画板竖坐标频率最大值")]
        public double Draw_Gain_Max
        {
            set
            {
                this.SetValue(Draw_Gain_MaxProperty, value);
            }
            get
            {
                return (double)GetValue(Draw_Gain_MaxProperty);
            }
        }

        /// <summary>
        /// The gain range feeds every GetDrawGainToY call in OnRender, so curve y values rescale on
        /// the next render. The horizontal ticks and dB labels from load keep their original values
        /// and positions.
        /// </summary>
        private static void onDraw_Gain_MaxParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FIRDrawBoardControl pcsCtrl = d as FIRDrawBoardControl;
            if (pcsCtrl != null)
            {
                pcsCtrl.Draw_Gain_Max = (double)e.NewValue;
                //InvalidateVisual方法在OnRender方法里实现绘画
                pcsCtrl.InvalidateVisual();
            }
        }

        /// <summary>
        /// 画板竖坐标最小频率的依赖属性
        /// </summary>
        public static readonly DependencyProperty Draw_Gain_MinProperty =
                                DependencyProperty.Register("Draw_Gain_Min", typeof(double), typeof(FIRDrawBoardControl),
                new FrameworkPropertyMetadata(-20d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure, onDraw_Gain_MinParameterChanged));

        /// <summary>
        /// 画板竖坐标频率的最小值(dB)
        /// </summary>  
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("自定义属性")]
        [System.ComponentModel.Description("画板竖坐标频率最小值")]
        public double Draw_Gain_Min
        {
            set
            {
                this.SetValue(Draw_Gain_MinProperty, value);
            }
            get
            {
                return (double)GetValue(Draw_Gain_MinProperty);
            }
        }

        /// <summary>
        /// Lower end of the gain axis, default -20. Together with the upper end it also fixes how
        /// many 12 dB ticks and phase labels DrawCoordinate creates.
        /// </summary>
        private static void onDraw_Gain_MinParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FIRDrawBoardControl pcsCtrl = d as FIRDrawBoardControl;
            if (pcsCtrl != null)
            {
                pcsCtrl.Draw_Gain_Min = (double)e.NewValue;
                //InvalidateVisual方法在OnRender方法里实现绘画
                pcsCtrl.InvalidateVisual();
            }
        }
        #endregion

        #region EQ曲线颜色,阴影颜色 不用手动改动的依赖属性  

        /// <summary>
        /// AffectsRender schedules OnRender, but the stroke itself is replaced in the change
        /// callback rather than in OnRender.
        /// </summary>
        public static DependencyProperty AmplitudeColorProperty =
                            DependencyProperty.Register("AmplitudeColor", typeof(Color), typeof(FIRDrawBoardControl),
            new FrameworkPropertyMetadata(Color.FromRgb(0x56, 0x9e, 0xf7), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure, onEqColorChanged));
        /// <summary>
        /// EQ曲线颜色(蓝色: 4f, 93, 253   红色：FF7C00)
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("自定义属性")]
        [System.ComponentModel.Description("幅频曲线颜色")]
        public Color AmplitudeColor
        {
            set
            {
                this.SetValue(AmplitudeColorProperty, value);
            }
            get
            {
                return (Color)GetValue(AmplitudeColorProperty);
            }
        }

        /// <summary>
        /// Puts a new brush straight on amplitudePath, so the color changes without recomputing
        /// geometry. DrawCurve sets the same brush when the board loads.
        /// </summary>
        private static void onEqColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FIRDrawBoardControl pcsCtrl = d as FIRDrawBoardControl;
            if (pcsCtrl != null)
            {
                pcsCtrl.AmplitudeColor = (Color)e.NewValue;
                // 这部分代码放在DrawCurve方法中也可以
                pcsCtrl.amplitudePath.Stroke = new SolidColorBrush(pcsCtrl.AmplitudeColor);
            }
        }

        public static readonly DependencyProperty EqShadowColorProperty =
                                DependencyProperty.Register("EqShadowColor", typeof(Color), typeof(FIRDrawBoardControl),
            new FrameworkPropertyMetadata(Color.FromArgb(0x5a, 0x4f, 0xab, 0xfd), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure, onEqShadowColorChanged));
        /// <summary>
        /// EQ曲线阴影颜色(蓝色: 4f, 93, 253   红色：EE0E00)
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("自定义属性")]
        [System.ComponentModel.Description("EQ曲线阴影颜色")]
        public Color EqShadowColor
        {
            set
            {
                this.SetValue(EqShadowColorProperty, value);
            }
            get
            {
                return (Color)GetValue(EqShadowColorProperty);
            }
        }

        /// <summary>
        /// Acts only while WithOrWithoutPhaseCurve is true. SetValue has already stored the new
        /// color before this runs, whichever branch is taken.
        /// </summary>
        private static void onEqShadowColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FIRDrawBoardControl pcsCtrl = d as FIRDrawBoardControl;
            if (pcsCtrl != null)
            {
                if (pcsCtrl.WithOrWithoutPhaseCurve)
                {
                    pcsCtrl.EqShadowColor = (Color)e.NewValue;
                }
            }
        }

        #endregion

        #region 相位曲线状态 依赖属性

        /// <summary>
        /// 相位曲线的有或无(用于控件启动的时候)
        /// </summary>
        private bool _withOrWithoutPhaseCurve = false;
        /// <summary>
        /// 相位曲线的有或无。 true为存在相位曲线    false为不存在相位曲线   
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("自定义属性")]
        [System.ComponentModel.Description("相位曲线有无")]
        public bool WithOrWithoutPhaseCurve
        {
            // Plain field property, not a dependency property, so it cannot be a binding target
            // and setting it raises no notification or redraw. It gates the phase labels, the
            // PhaseCurveState setter and both phase-curve blocks. The labels are decided once,
            // when DrawCoordinate runs at load.
            set
            {
                _withOrWithoutPhaseCurve = value;
            }
            get
            {
                return _withOrWithoutPhaseCurve;
            }
        }

        /// <summary>
        /// Registered with AffectsMeasure and AffectsArrange but not AffectsRender. The callback
        /// requests the redraw itself, and only for the three window filter types.
        /// </summary>
        public static readonly DependencyProperty PhaseCurveStateProperty =
                               DependencyProperty.Register("PhaseCurveState", typeof(bool), typeof(FIRDrawBoardControl),
             new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange, onPhaseCurveStateChanged));
        /// <summary>
        /// 相位曲线的状态  
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("自定义属性")]
        [System.ComponentModel.Description("相位曲线的状态,开启还是关闭")]
        public bool PhaseCurveState
        {
            set   // 这个属性不要在代码中设置值, 否则假设类内定义了 _withOrWithoutPhaseCurve = false, 会导致控件启动的时候相位曲线按钮的值总是false,  控件启动的时候相位曲线不会启动， 
            {                                           // 但如果这里设置值了， 那么在画板启动的时候相位曲线的按钮会有一秒闪退
                // Forces false unless _withOrWithoutPhaseCurve is true. Values that arrive through
                // SetValue directly, as from XAML or a binding, skip this check here, but the
                // change callback writes them back through this setter.
                if (!_withOrWithoutPhaseCurve)
                {
                    value = false;
                }
                this.SetValue(PhaseCurveStateProperty, value);
            }
            get
            {
                // 返回相位曲线的依赖属性   
                return (bool)GetValue(PhaseCurveStateProperty);
            }
        }

        /// <summary>
        /// Keeps phasePath's membership in picBoard in step with the state. Removing detaches the
        /// element without clearing its Data; adding restores the stroke before any redraw.
        /// </summary>
        private static void onPhaseCurveStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FIRDrawBoardControl pcsCtrl = d as FIRDrawBoardControl;
            if (pcsCtrl != null)
            {
                // Writing back through the CLR setter applies the coercion. With the phase curve
                // disabled, an incoming true is stored as false, which re-enters this callback
                // with false; the reread on the next line then also sees false and removes the
                // path.
                pcsCtrl.PhaseCurveState = (bool)e.NewValue;
                if (pcsCtrl.PhaseCurveState == false)
                {
                    // The path object is kept after removal, so re-adding it shows its last Data
                    // until the next render replaces it.
                    pcsCtrl.picBoard.Children.Remove(pcsCtrl.phasePath);
                }
                else
                {
                    // The Contains guard avoids adding the element a second time, which WPF
                    // rejects because an element can have only one visual parent.
                    if (!pcsCtrl.picBoard.Children.Contains(pcsCtrl.phasePath)) pcsCtrl.picBoard.Children.Add(pcsCtrl.phasePath);

                    pcsCtrl.phasePath.Stroke = new SolidColorBrush(pcsCtrl.PhaseCurveColor);
                    pcsCtrl.phasePath.StrokeThickness = 2.0;

                    // Only these three types are computed inside OnRender. For types 5 and above
                    // OnRender returns early, so their phase geometry comes only from
                    // ChangeDrawBoard.
                    if (pcsCtrl.fIRData.FirType == (int)FirType.WIN_LOW_PASS_TYPE || pcsCtrl.fIRData.FirType == (int)FirType.WIN_HIGH_PASS_TYPE || pcsCtrl.fIRData.FirType == (int)FirType.WIN_BAND_PASS_TYPE) // 高通/低通/带通
                    {
                        pcsCtrl.InvalidateVisual();
                    }
                }
            }
        }
        #endregion

        #region 相位曲线颜色 依赖属性

        /// <summary>
        /// Defaults to gray. The callback swaps phasePath's brush directly, and both
        /// onPhaseCurveStateChanged and DrawCurve read this value when they attach the path.
        /// </summary>
        public static readonly DependencyProperty PhaseCurveColorProperty =
                               DependencyProperty.Register("PhaseCurveColor", typeof(Color), typeof(FIRDrawBoardControl),
             new FrameworkPropertyMetadata(Colors.Gray, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure, onPhaseCurveColorChanged));

        /// <summary>
        /// 相位曲线颜色(红色：FF7C00)
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("自定义属性")]
        [System.ComponentModel.Description("相位曲线颜色")]
        public Color PhaseCurveColor
        {
            set
            {
                this.SetValue(PhaseCurveColorProperty, value);
            }
            get
            {
                return (Color)GetValue(PhaseCurveColorProperty);
            }
        }

        private static void onPhaseCurveColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FIRDrawBoardControl pcsCtrl = d as FIRDrawBoardControl;
            if (pcsCtrl != null)
            {
                pcsCtrl.PhaseCurveColor = (Color)e.NewValue;
                // Applies even while phasePath is detached, so the color is already correct when
                // the path is added back.
                pcsCtrl.phasePath.Stroke = new SolidColorBrush(pcsCtrl.PhaseCurveColor);
            }
        }

        #endregion

        #endregion

        #region 声明画板控件的布局对象，采用 WPF 来做绘制
        /// <summary>
        /// WPF 6 个 .Shapes 命名空间中的类，可以用来绘制几何图形，这些命名空间分为如下类： 
        /// 1.Ellipse - 顾名思义，椭圆是圆的扩展，在现实生活中显示可以是路径的一个组成部分，用于绘制圆弧。  
        /// 2.Line - 绘制一条简单的线段，在Canvas布局内部使用非常普遍，用于在座标系中绘制xy轴,以及之后用于在数据点之间绘制折线图。  
        /// 3.Path - 这是shapes类中最重要和强大的类，用于绘制多个或复杂几何图形，一般是用命名空间System.Windows.Shapes中这一个类来绘制图形就已足够，它对应的 Stroke 属性能直接设置笔刷的颜色。Path下的Data/Fill属性能设置内部填充区域的样式和笔刷颜色，Stroke属性则是绘制出来后勾边各条边的颜色。从示例来讲，首先控件啥也不做默认是Stroke="Black" Fill="White", 此时 Data无内容，图形不显示只显示出控件大小的黑框。然后添加 Data="..." 内容，可以显示出一个黑白相间填充的图案，这时候在属性内添加 Stroke下黑边颜色和 Fill下填充的颜色。最后，将Fill和Stroke单独设为 Transparent 就可以创建透明背景的控件。  
        /// 4.Polygon - 绘制多边形的命令。  
        /// 5.Polyline - 绘制连接多个坐标点的折线命令，它包含一系列的连接线段。  
        /// 6.Rectangle - 绘制长方形和正方形，常常用于Label控件和按钮等; 
        /// 用 Rectangle 来稍作说明，它有印入/印出等多种样式，在按钮 Button 内给每个Button的每个状态(点击，悬浮，确定...)绘制轮廓，只用调整这些轮廓的 radis 就能绘制出样式各不相同的按钮  
        /// 用 Polyline命令来绘制折线, Points="10 80, 20 50, 30 20, 340 80, 350 20" 绘制5个坐标点之间的连线，只要调整最后不刷新前面，在连线的时候只刷新最后一个坐标点，可以做出连线的效果
        ///  </summary>
        private System.Windows.Shapes.Path amplitudePath = new System.Windows.Shapes.Path();
        /// <summary>
        /// Both paths are created once per control, and each render replaces only their Data.
        /// phasePath is the one added and removed as PhaseCurveState toggles; amplitudePath stays
        /// attached after load.
        /// </summary>
        private System.Windows.Shapes.Path phasePath = new System.Windows.Shapes.Path();
        #endregion

        #region FIRDrawBoard继承的UserControl类的构造函数
        /// <summary>
        /// FIRDrawBoardControl继承UserControl类的构造函数
        /// </summary>
        public FIRDrawBoardControl()
        {
            // Must run first so the named elements picBoard and picCanvas exist before InitStruct
            // and any later geometry code use them.
            InitializeComponent();

            // Seeds the limits in picDate: phase ±π, frequency 20..20000 and gain ±20. The pixel
            // geometry fields stay zero until the first arrange pass.
            InitStruct();

            // Arguments are maxFreq 20000, minFreq 20, maxAttenuation 120 and minAttenuation 21.
            // The filter starts as low-pass with its cutoff at 20000 and attenuation 21, which the
            // drawing calls turn into 21 - 21 = 0.
            InitFirData(20000, 20, 120, 21);

        }

        /// <summary>
        /// Loaded is raised after the first layout pass, so ArrangeOverride has already filled
        /// picDate when DrawPaint reads the offsets and widths.
        /// </summary>
        private void myDrawBoard_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once: what it adds stays in place when the control is loaded again.
            Loaded -= myDrawBoard_Loaded;
            //UserControl类的绘画
            this.DrawPaint();
        }
        #endregion

        #region 重写ArrangeOverride方法
        /// <summary>
        /// 重写ArrangeOverride方法
        /// </summary>
        /// <param name="arrangeBounds"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            //初始化画板坐标系数据
            this.InitCoordinateSystemData();

            // InitCoordinateSystemData runs on every arrange pass before the base arrangement, so
            // picDate matches picBoard's current size and position whenever OnRender runs after
            // layout.
            return base.ArrangeOverride(arrangeBounds);
        }
        #endregion

        #region  FirData参数初始化(最大最小频率,最大最小调节值)
        /// <summary>
        /// FirData参数初始化(最大最小频率,最大最小调节值)
        /// </summary>
        /// <param name="maxFreq">最大频率</param>
        /// <param name="minFreq">最小频率</param>
        /// <param name="maxAttenuation">最大调节值</param>
        /// <param name="minAttenuation">最小调节值</param>
        private void InitFirData(double maxFreq, double minFreq, double maxAttenuation, double minAttenuation)
        {
            // Starts in low-pass mode. With LPFreqValue 20000 and max_freq 20000, OnRender takes
            // the in-range branch because 20000 <= 20000.
            fIRData.FirType = (int)FirType.WIN_LOW_PASS_TYPE;//高通/低通/带通/反高通/反低通/自定义参数
            fIRData.MaxFreq = maxFreq;
            fIRData.MinFreq = minFreq;
            // The high-pass cutoff starts at the bottom of the range and the low-pass cutoff at
            // the top, so switching the type to band-pass first spans 20..20000.
            fIRData.HPFreqValue = minFreq;
            fIRData.LPFreqValue = maxFreq;
            fIRData.MaxAttenuation = maxAttenuation;
            fIRData.MinAttenuation = minAttenuation;
            // Every filter call passes AttenuationValue - 21, so this starting value gives 0.
            fIRData.AttenuationValue = minAttenuation;
            // Index 1 selects 512 taps in OnRender, ChangeDrawBoard and GetFirCoefs.
            // WindowTypeSelectedIndex 0 maps to Kaiser through SetWinType.
            fIRData.OrderSelectedIndex = 1;
            fIRData.WindowTypeSelectedIndex = 0;
            
        }
        #endregion

        #region  为画板数据picDate的属性赋值初始化
        /// <summary>
        /// 为画板数据属性赋值初始化。
        /// </summary>
        private void InitStruct()
        {
            // This ±π range is handed to GetDrawPhaseToY for every phase point. The grid labels
            // run from -180° to 180° to match it.
            picDate.phase_Max = +Math.PI;
            picDate.phase_Min = -Math.PI;
            // These are the cutoff limits that the filter branches in OnRender test against. They
            // are fixed here and do not follow Draw_Freq_Max or Draw_Freq_Min.
            picDate.max_freq = 20000;
            picDate.min_freq = 20;
            picDate.max_gain = 20;
            picDate.min_gain = -20;
            picDate.Hz = 96000;
        }
        #endregion

        #region 初始化画板坐标系数据
        /// <summary>
        ///初始化画板坐标系数据
        /// </summary>
        private void InitCoordinateSystemData()
        {
            //初始化画板坐标系数据
            picDate.lineWidth = (int)picBoard.Width;     //lineWidth得到画板坐标系的宽度;

            // These two attached offsets place picBoard inside picCanvas. DrawCoordinate uses them
            // as the origin of every grid element.
            picDate.Distance_LeftToLeft = (int)Canvas.GetLeft(picBoard);                                           //Distance_LeftToLeft得到画板坐标系离控件的left边距离

            picDate.Distance_TopToTop = (int)Canvas.GetTop(picBoard);                                              //Distance_TopToTop得到画板坐标系离控件的top边距离

            picDate.Distance_BottomToTop = (int)(Canvas.GetTop(picBoard) + picBoard.Height);        //Distance_BottomToTop得到画板坐标系离控件的bottom边距离

            // A new array is allocated on each arrange pass, so a reference to the previous array
            // taken earlier keeps the old frequencies.
            picDate.wholeFreq = new double[(int)picBoard.Width];                                         //实例化画板坐标系宽度大小的双浮点型数组

            // Same column-to-frequency table as in the size callback, over the current Draw_Freq
            // range with board-local origin 0.
            for (int i = 0; i < picDate.lineWidth; i++)
            {
                picDate.wholeFreq[i] = MyMethod.GetDrawXToFreq(Draw_Freq_Min, Draw_Freq_Max, 0, i, picDate.lineWidth);//wholeFreq得到画板坐标系中对应上每个坐标点的频率值
            }

            // Control-relative x positions of the fixed 20 and 20000 Hz limits under the current
            // axis range.
            picDate.min_freqToX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, picDate.min_freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);//min_freqToX得到绘图坐标系的x值
            picDate.max_freqToX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, picDate.max_freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);//max_freqToX得到绘图坐标系的x值

            // Control-relative y positions of the fixed ±20 gain limits under the current
            // Draw_Gain range.
            picDate.min_gainToY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, picDate.min_gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);//min_gainToY得到绘图坐标系的y值
            picDate.max_gainToY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, picDate.max_gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);//max_gainToY得到绘图坐标系的y值
        }
        #endregion

        #region 画板控件布局内容的绘制 DrawPaint()
        /// <summary>
        /// 画板控件布局内容的绘制
        /// </summary>
        private void DrawPaint()
        {
            // Grid first, then curves. DrawCoordinate fills picCanvas and DrawCurve attaches the
            // paths to picBoard; neither computes curve data, which OnRender supplies.
            DrawCoordinate();//绘制坐标系
            DrawCurve(); //绘制EQ曲线,EQ曲线叠加，相位曲线
        }
        #endregion

        #region 坐标系横纵轴刻度的绘制 DrawCoordinate()
        /// <summary>
        /// 坐标系横纵轴刻度的绘制
        /// </summary>
        private void DrawCoordinate()
        {
            // The lists only give indexed access to the elements while this method runs. Each
            // element stays in picCanvas.Children afterwards and is never removed.
            List<Line> lineYs = new List<Line>();     //纵坐标刻度线实例化，长度根据增益范围来决定，刻度的步数确定在12dB                                                      
            List<TextBlock> tagging_y = new List<TextBlock>();          //纵坐标标签实例化，用于标识刻度值
            List<TextBlock> phase_tagging_y = new List<TextBlock>();    //相位纵坐标标签实例化，与纵坐标相比，相位纵轴有个180度差异

            // Counts created gain ticks. It is also the list index and the base of every insert
            // position below.
            int newLine_y = 0;   //newLine_y表示刻度轴线条数的计数值
            // With the phase curve enabled, each tick gets one phase label. The value starts at
            // -180 and steps so that the last tick reads 180 when the gain range divides evenly by
            // 12.
            int phaseDegree = -180;  //phaseDegree表示相位纵坐标的刻度值，从-180度开始

            // Walks from the truncated minimum in 12 dB steps. With the default -20..20 it yields
            // -20, -8, 4 and 16, so four ticks and no line at the top edge.
            for (int i = (int)Draw_Gain_Min; i <= (int)Draw_Gain_Max; i += 12)//12dB表示增益范围的刻度步数
            {
                lineYs.Add(new Line());     //为纵坐标刻度实例化Line，长度根据增益范围来决定
                lineYs[newLine_y].Stroke = new SolidColorBrush(Color.FromRgb(0x9b, 0xa2, 0xa6));//纵坐标刻度线的颜色
                lineYs[newLine_y].StrokeThickness = 1;//纵坐标刻度线的宽度

                // Control-relative y of tick value i. The line then spans the full board width
                // starting at Distance_LeftToLeft.
                int gainY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, i, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                //每条纵坐标刻度线的横坐标位置(x1,x2),后续刻度线的绘制就是沿着这个横坐标展开的 
                lineYs[newLine_y].X1 = picDate.Distance_LeftToLeft;
                // Right end of every tick: the left offset plus the board width, the same x as the
                // right border line.
                lineYs[newLine_y].X2 = picDate.Distance_LeftToLeft + picDate.lineWidth;
                //每条纵坐标刻度线的纵坐标位置(y1,y2)，每次刻度变化都会需要被计算，这是因为意味着(-20——20dB)和(-6——6dB)两种不同增益范围的纵坐标位置y是不同的
                lineYs[newLine_y].Y1 = lineYs[newLine_y].Y2 = gainY;

                //将计算好的刻度线逐步插入到画板上
                this.picCanvas.Children.Insert(newLine_y + 1, lineYs[newLine_y]);

                //刻度值数字的控件绘制，创建文本块控件以及为文本块内容赋值
                tagging_y.Add(new TextBlock());
                tagging_y[newLine_y].Foreground = new SolidColorBrush(Colors.White);
                tagging_y[newLine_y].FontSize = 9;
                tagging_y[newLine_y].Width = 30;
                // Pads to at least four characters: "4dB" becomes " 4dB", while "-20dB" is already
                // five and stays as it is.
                tagging_y[newLine_y].Text = (i.ToString() + "dB").PadLeft(4, ' ');//在字符串左边填充长度4个
                tagging_y[newLine_y].HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                tagging_y[newLine_y].TextAlignment = System.Windows.TextAlignment.Right;
                // The 30-wide right-aligned block ends 7 px left of the axis line, and the 5 px
                // lift sets the 9-pt text against the tick.
                Canvas.SetLeft(tagging_y[newLine_y], lineYs[newLine_y].X1 - 37d);
                Canvas.SetTop(tagging_y[newLine_y], lineYs[newLine_y].Y1 - 5d);
                // Index 2n+1 interleaves each label with the line inserted just before it. All
                // grid elements go near the front of picCanvas.Children, so they draw beneath
                // later children.
                this.picCanvas.Children.Insert(newLine_y * 2 + 1, tagging_y[newLine_y]);

                // Uses the field directly, so phase labels exist only if the phase curve was
                // enabled when the grid was built at load.
                if (_withOrWithoutPhaseCurve == true)
                {
                    //相位刻度值数字的控件实例化，以及赋值
                    phase_tagging_y.Add(new TextBlock());
                    phase_tagging_y[newLine_y].Foreground = new SolidColorBrush(Colors.White);
                    phase_tagging_y[newLine_y].FontSize = 10;
                    phase_tagging_y[newLine_y].Width = 30;
                    // Pads to at least five characters: "60°" becomes "  60°", while "-180°" is
                    // already five.
                    phase_tagging_y[newLine_y].Text = (phaseDegree.ToString() + "°").PadLeft(5, ' ');//在字符串左边填充长度5个
                    // Step is 360 divided by the integer count of 12 dB spans. For -20..20 that is
                    // 360 / (40 / 12) = 360 / 3 = 120, giving -180, -60, 60 and 180. The gain
                    // range must be at least 12 for the divisor to be nonzero.
                    phaseDegree = phaseDegree + 360 / ((int)(Draw_Gain_Max - Draw_Gain_Min) / 12);
                    phase_tagging_y[newLine_y].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    phase_tagging_y[newLine_y].TextAlignment = System.Windows.TextAlignment.Right;
                    // Phase labels sit just right of the right border, 2 px past the tick's end,
                    // and are lifted 6 px onto the tick.
                    Canvas.SetLeft(phase_tagging_y[newLine_y], lineYs[newLine_y].X2 + 2);
                    Canvas.SetTop(phase_tagging_y[newLine_y], lineYs[newLine_y].Y2 - 6);
                    this.picCanvas.Children.Insert(newLine_y * 2 + 2, phase_tagging_y[newLine_y]);
                }
                newLine_y++;//newLine_y表示刻度轴线条数的计数值
            }

            //绘制纵坐标
            Line lineY0 = new Line();
            // Left border of the board, from the top offset down to the bottom, the same span as
            // the vertical frequency lines.
            lineY0.Stroke = new SolidColorBrush(Color.FromRgb(0x9b, 0xa2, 0xa6));  //纵坐标刻度线的颜色
            lineY0.X1 = lineY0.X2 = picDate.Distance_LeftToLeft;//纵坐标刻度线的左边起始位置
            lineY0.Y1 = picDate.Distance_TopToTop;//纵坐标刻度线的顶部起始位置
            lineY0.Y2 = picDate.Distance_BottomToTop;//到这里纵坐标轴的长度已经确定
            // Inserted at index 1 ahead of the ticks, so it draws beneath them. Inserting at index
            // 1 needs picCanvas to already hold at least one child.
            this.picCanvas.Children.Insert(1, lineY0);

            //绘制右纵坐标
            Line lineY1 = new Line();
            lineY1.Stroke = new SolidColorBrush(Color.FromRgb(0x9b, 0xa2, 0xa6));
            // Right border at the left offset plus lineWidth, where the gain ticks end and the
            // phase labels begin.
            lineY1.X1 = lineY1.X2 = picDate.Distance_LeftToLeft + picDate.lineWidth;
            lineY1.Y1 = picDate.Distance_TopToTop;
            lineY1.Y2 = picDate.Distance_BottomToTop;
            this.picCanvas.Children.Insert(2, lineY1);

            //绘制横轴刻度线
            List<Line> lineXs = new List<Line>();
            List<TextBlock> taggingX = new List<TextBlock>();
            // FreqLine has 28 entries, so 28 vertical lines. Each x comes from GetDrawFreqToX over
            // the current Draw_Freq range, computed once here at load.
            for (int i = 0; i < FreqLine.Length; i++)                    //i表示频率刻度线的索引
            {
                lineXs.Add(new Line());
                lineXs[i].Stroke = new SolidColorBrush(Color.FromRgb(0x9b, 0xa2, 0xa6));//横坐标刻度线的颜色
                lineXs[i].StrokeThickness = 1;//横坐标刻度线的宽度

                // Control-relative x for this grid frequency. The same value is used for both
                // ends, so the line is vertical.
                int freqX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, FreqLine[i], Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);

                lineXs[i].X1 = freqX;//每条横坐标刻度线的横坐标位置(x1,x2)，每次刻度变化都会需要被计算
                lineXs[i].Y1 = picDate.Distance_TopToTop;
                lineXs[i].X2 = freqX;
                lineXs[i].Y2 = picDate.Distance_BottomToTop;//每条横坐标刻度线的纵坐标位置(y1,y2)

                //将计算好的刻度线逐步插入到画板上
                this.picCanvas.Children.Insert(i + 2, lineXs[i]);

                // Only the indices listed in FreqUnit_Tagging get a text label: 0, 3, 8, 9, 12,
                // 17, 18, 21, 26 and 27 are 20Hz, 50Hz, 100Hz, 200Hz, 500Hz, 1KHz, 2KHz, 5KHz,
                // 10KHz and 20KHz in FreqUnit.
                for (int j = 0; j < FreqUnit_Tagging.Length; j++)
                {
                    // At most one j matches each i, because the tag indices are distinct.
                    if ((i == FreqUnit_Tagging[j]))
                    {
                        //刻度值数字的控件绘制，创建文本块控件以及为文本块内容赋值
                        taggingX.Add(new TextBlock());
                        // taggingX[j] is the element just added because FreqUnit_Tagging is
                        // ascending and has no duplicates, so the k-th match has j equal to k - 1.
                        // Reordering that array would break this indexing.
                        taggingX[j].Foreground = new SolidColorBrush(Colors.White);//字体颜色
                        taggingX[j].FontSize = 10;
                        taggingX[j].Text = FreqUnit[i].ToString();//返回的是每个横坐标的频率数字
                        // The label starts 10 px left of the line and 5 px below the board's
                        // bottom edge.
                        Canvas.SetLeft(taggingX[j], lineXs[i].X2 - 10);//"-10"表示刻度值左边距离轴线的间距
                        Canvas.SetTop(taggingX[j], lineXs[i].Y2 + 5);//"5"表示刻度值顶部距离轴线的间距
                        //将计算好的刻度标签循环插入到画板上
                        this.picCanvas.Children.Insert(i + 1, taggingX[j]);
                    }
                }
            }
        }
        #endregion

        #region EQ曲线的绘制 DrawCurve()
        /// <summary>
        /// EQ曲线的绘制
        /// </summary>
        private void DrawCurve()
        {
            #region 绘制EQ曲线
            //绘制EQ曲线，实际上画板上没有任何东西显示，只有当添加子控件amplitudePath后才会显示
            if (!picBoard.Children.Contains(amplitudePath)) picBoard.Children.Add(amplitudePath);

            // Brush and thickness are set on every call, which keeps the stroke in step with
            // AmplitudeColor at load time.
            amplitudePath.Stroke = new SolidColorBrush(AmplitudeColor);
            amplitudePath.StrokeThickness = 2.0;
            #endregion

            #region 绘制相位曲线
            // Attaches the phase path only when the curve is both enabled and switched on.
            // Otherwise onPhaseCurveStateChanged attaches it later.
            if (_withOrWithoutPhaseCurve == true && PhaseCurveState == true)
            {
                //绘制相位曲线，实际上画板上没有任何东西显示，只有当添加子控件phasePath后才会显示
                if (!picBoard.Children.Contains(phasePath))
                {
                    // Inserted right after amplitudePath so the phase curve draws on top of it.
                    // Later toggles go through onPhaseCurveStateChanged, which appends instead.
                    picBoard.Children.Insert(picBoard.Children.IndexOf(amplitudePath) + 1, phasePath);
                    phasePath.Stroke = new SolidColorBrush(PhaseCurveColor);
                    phasePath.StrokeThickness = 2.0;
                }
            }
            #endregion
        }
        #endregion

        #region 描绘曲线的重写函数 OnRender()
        /// <summary>
        /// 描绘曲线的重写函数 OnRender()
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The base render runs first. The curve geometry below is handed to the Path children
            // and not drawn into this context.
            base.OnRender(drawingContext);

            // Both weight initializers run on every render before any filter call, so they see the
            // current wholeFreq, lineWidth and SamplingFrequency.
            MyMethod.InitiirWeight(picDate.wholeFreq,  picDate.lineWidth, SamplingFrequency);

            //初始化权重
            int taps = 512;

            // Index 0, 1 and 2 select 256, 512 and 1024 taps. Any other index keeps the 512 set
            // above.
            if (fIRData.OrderSelectedIndex == 0) taps = 256;
            else if (fIRData.OrderSelectedIndex == 1) taps = 512;
            else if (fIRData.OrderSelectedIndex == 2) taps = 1024;

            // Needs the tap count, so it runs after the selection above and before the filter
            // calls that use it.
            MyMethod.InitFirWeight(picDate.wholeFreq, picDate.lineWidth, taps, SamplingFrequency);

            //这里声明曲线的数值表示 y的范围一般从-200到99999，用于存储相位数据，当某个对应X轴坐标的Y轴超过绘图坐标系的时，就会写入一个超过绘图坐标系y范围的值，这样就会导致曲线突变
            System.Windows.Point[] temp_pic_EQ = new Point[picDate.lineWidth];
            // One point per pixel column for each curve, with x set to the column index further
            // down.
            System.Windows.Point[] temp_pic_PhaseCurve = new Point[picDate.lineWidth];

            //初始化arrayFqas_Temp_GainData 和 arrayFqas_Temp_PhaseData这两个函数数组与picDate.lineWidth大小一致,用于存储滤波后的增益和相位数据
            double[] arrayFqas_Temp_GainData = new double[picDate.lineWidth];
            // Both accumulators start at zero, so any branch that adds nothing leaves a flat 0 dB
            // amplitude line and a zero phase line.
            double[] arrayFqas_Temp_PhaseData = new double[picDate.lineWidth];

            // With EnableSwitch false, the empty branch skips all filter math and the flat zero
            // arrays are drawn.
            if (fIRData.EnableSwitch == false)
            {
            }
            #region 绘制高通滤波器的EQ曲线
            else if (fIRData.FirType == (int)FirType.WIN_HIGH_PASS_TYPE)
            {
                float[] hpFiltGain = new float[picDate.lineWidth];             //高通滤波的数组参数存储
                float[] hpFiltPhase = new float[picDate.lineWidth];            // 高通滤波的相位曲线数组存储
                // Maps the UI window index to a WinType value; an out-of-range index falls back to
                // Kaiser.
                int winType = SetWinType(fIRData.WindowTypeSelectedIndex);

                // Picks between the in-range call and the below-range call by comparing the cutoff
                // with picDate.min_freq, which is 20 by default.
                if (fIRData.HPFreqValue >= picDate.min_freq)//当取值是从左上至右下(右下)，会达到rightbottom区域，当取值是从右下至左上(左上)，会达到leftup/left区域
                {
                    // Fills the float arrays per pixel column. The second frequency is 0 here
                    // because only one cutoff applies, and the last argument is AttenuationValue -
                    // 21.
                    MyMethod.FIR_Spec_Draw(hpFiltGain, picDate.wholeFreq, picDate.lineWidth, taps, fIRData.FirType, (float)fIRData.HPFreqValue, 0.0f, winType, (float)fIRData.AttenuationValue - 21.0f);
                    MyMethod.FIR_Phase_Draw(hpFiltPhase, picDate.wholeFreq, picDate.lineWidth, taps, fIRData.FirType, (float)fIRData.HPFreqValue, 0.0f, winType, (float)fIRData.AttenuationValue - 21.0f);
                }
                else if (fIRData.HPFreqValue < picDate.min_freq)//当取值的频率小于20是，高通滤波不能覆盖全部画板，因此需要有限制，20是Draw_freq_Min的最小值
                {
                    // Same call as the in-range branch but with 20000 as the second frequency.
                    MyMethod.FIR_Spec_Draw(hpFiltGain, picDate.wholeFreq, picDate.lineWidth, taps, fIRData.FirType, (float)fIRData.HPFreqValue, 20000f, winType, (float)fIRData.AttenuationValue - 21.0f);
                    MyMethod.FIR_Phase_Draw(hpFiltPhase, picDate.wholeFreq, picDate.lineWidth, taps, fIRData.FirType, (float)fIRData.HPFreqValue, 20000f, winType, (float)fIRData.AttenuationValue - 21.0f);
                }

                for (int i = 0; i < picDate.lineWidth; i++)//循环picDate.lineWidth行写入
                {
                    //若频率是自动变化模式,当低通滤光器的频率大于右边界，频率会停止滤波，直接覆盖掉，最终到达一开始的状态
                    if (fIRData.HPFreqValue >= picDate.min_freq)
                    {
                        arrayFqas_Temp_GainData[i] += hpFiltGain[i];//取增益
                        arrayFqas_Temp_PhaseData[i] += hpFiltPhase[i];  // 取相位
                    }
                }
            }
            #endregion

            #region 绘制低通滤波器的EQ曲线
            else if (fIRData.FirType == (int)FirType.WIN_LOW_PASS_TYPE)
            {
                float[] lpFiltGain = new float[picDate.lineWidth]; //临时数组，用于存储IRR各频率权重值
                float[] lpFiltPhase = new float[picDate.lineWidth];
                // Same window mapping as the high-pass branch. The cutoff is compared with
                // picDate.max_freq, which is 20000 by default.
                int winType = SetWinType(fIRData.WindowTypeSelectedIndex);

                if (fIRData.LPFreqValue <= picDate.max_freq)//当取值是从左上至右下(右上)，会达到leftup区域，当取值是从右下至左上(左下)，会达到前面的某些区域
                {
                    MyMethod.FIR_Spec_Draw(lpFiltGain, picDate.wholeFreq, picDate.lineWidth, taps, fIRData.FirType, (float)fIRData.LPFreqValue, 0.0f, winType, (float)fIRData.AttenuationValue - 21.0f);
                    MyMethod.FIR_Phase_Draw(lpFiltPhase, picDate.wholeFreq, picDate.lineWidth, taps, fIRData.FirType, (float)fIRData.LPFreqValue, 0.0f, winType, (float)fIRData.AttenuationValue - 21.0f);
                }
                else if (fIRData.LPFreqValue > picDate.max_freq)//当取值的频率大于20000是，低通滤波不能覆盖全部画板，因此需要有限制，20000是Draw_freq_Max的最大值
                {
                    MyMethod.FIR_Spec_Draw(lpFiltGain, picDate.wholeFreq, picDate.lineWidth, taps, fIRData.FirType, (float)fIRData.LPFreqValue, 20000f, winType, (float)fIRData.AttenuationValue - 21.0f);
                    MyMethod.FIR_Phase_Draw(lpFiltPhase, picDate.wholeFreq, picDate.lineWidth, taps, fIRData.FirType, (float)fIRData.LPFreqValue, 20000f, winType, (float)fIRData.AttenuationValue - 21.0f);
                }
                // Adds the response only when the cutoff is at or below max_freq. A cutoff of
                // 25000 leaves the arrays at zero, so the amplitude curve sits on the 0 dB line.
                for (int i = 0; i < picDate.lineWidth; i++)//循环picDate.lineWidthEQ行写入
                {
                    //若频率是自动变化模式,当低通滤光器的频率大于右边界，频率会停止滤波，直接覆盖掉，最终到达一开始的状态
                    if (fIRData.LPFreqValue <= picDate.max_freq)
                    {
                        arrayFqas_Temp_GainData[i] += lpFiltGain[i];//取增益
                        arrayFqas_Temp_PhaseData[i] += lpFiltPhase[i];
                    }
                }
            }
            #endregion

            #region 绘制带通滤波器的EQ曲线
            else if (fIRData.FirType == (int)FirType.WIN_BAND_PASS_TYPE)
            {
                float[] bdFiltGain = new float[picDate.lineWidth]; //临时数组，用于存储IRR各频率权重值
                float[] bdFiltPhase = new float[picDate.lineWidth];
                int winType = SetWinType(fIRData.WindowTypeSelectedIndex);

                // Both cutoffs in range call the band-pass response with HP then LP. Because of
                // the else-if order, a case where both are out of range takes the low-pass branch.
                if ((fIRData.LPFreqValue <= picDate.max_freq) && (fIRData.HPFreqValue >= picDate.min_freq))
                {
                    MyMethod.FIR_Spec_Draw(bdFiltGain, picDate.wholeFreq, picDate.lineWidth, taps, fIRData.FirType, (float)fIRData.HPFreqValue, (float)fIRData.LPFreqValue, winType, (float)fIRData.AttenuationValue - 21.0f);
                    MyMethod.FIR_Phase_Draw(bdFiltPhase, picDate.wholeFreq, picDate.lineWidth, taps, fIRData.FirType, (float)fIRData.HPFreqValue, (float)fIRData.LPFreqValue, winType, (float)fIRData.AttenuationValue - 21.0f);
                }
                else if (fIRData.LPFreqValue > picDate.max_freq)  //当右边界的频率值"超"了，左边界跟着右边界变
                {
                    // Substitutes the low-pass type with the low-pass cutoff for this call only;
                    // fIRData.FirType stays band-pass.
                    MyMethod.FIR_Spec_Draw(bdFiltGain, picDate.wholeFreq, picDate.lineWidth, taps, (int)FirType.WIN_LOW_PASS_TYPE, (float)fIRData.LPFreqValue, 20000f, winType, (float)fIRData.AttenuationValue - 21.0f);
                    MyMethod.FIR_Phase_Draw(bdFiltPhase, picDate.wholeFreq, picDate.lineWidth, taps, (int)FirType.WIN_LOW_PASS_TYPE, (float)fIRData.LPFreqValue, 20000f, winType, (float)fIRData.AttenuationValue - 21.0f);
                }
                else if (fIRData.HPFreqValue < picDate.min_freq)  //当左边界的频率值"超"了，左边界停止滤波、不变化
                {
                    // Substitutes the high-pass type with the high-pass cutoff for this call only.
                    MyMethod.FIR_Spec_Draw(bdFiltGain, picDate.wholeFreq, picDate.lineWidth, taps, (int)FirType.WIN_HIGH_PASS_TYPE, (float)fIRData.HPFreqValue, 20000f, winType, (float)fIRData.AttenuationValue - 21.0f);
                    MyMethod.FIR_Phase_Draw(bdFiltPhase, picDate.wholeFreq, picDate.lineWidth, taps, (int)FirType.WIN_HIGH_PASS_TYPE, (float)fIRData.HPFreqValue, 20000f, winType, (float)fIRData.AttenuationValue - 21.0f);
                }

                for (int i = 0; i < picDate.lineWidth; i++)//循环picDate.lineWidth行写入
                {
                    //若频率是自动变化模式，当低通滤光器的频率大于右边界，频率会停止滤波，直接覆盖掉，最终到达一开始的状态
                    if ((fIRData.LPFreqValue <= picDate.max_freq) && (fIRData.HPFreqValue >= picDate.min_freq))
                    {
                        arrayFqas_Temp_GainData[i] += bdFiltGain[i];//取增益
                        arrayFqas_Temp_PhaseData[i] += bdFiltPhase[i];
                    }
                }
            }
            #endregion
            else if (fIRData.FirType >= 5)
            {
                // Types 5 and above stop here without touching either path, so curves drawn by
                // ChangeDrawBoard survive later renders.
                return;
            }

            // Converts the per-column gain and phase values into points. x is the board-local
            // column index, and y starts out in control coordinates.
            for (int i = 0; i < picDate.lineWidth; i++)
            {
                temp_pic_EQ[i].X = i;
                temp_pic_PhaseCurve[i].X = i;
                temp_pic_EQ[i].Y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, arrayFqas_Temp_GainData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                // Subtracting the top offset turns control y into picBoard-local y, since the
                // paths are children of picBoard. With a top offset of 15, a control y of 215
                // becomes 200.
                temp_pic_EQ[i].Y -= picDate.Distance_TopToTop;
                // Phase uses the fixed ±π range from picDate, not the gain range, on the same
                // top-to-bottom span.
                temp_pic_PhaseCurve[i].Y = MyMethod.GetDrawPhaseToY(picDate.phase_Max, picDate.phase_Min, arrayFqas_Temp_PhaseData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                temp_pic_PhaseCurve[i].Y -= picDate.Distance_TopToTop;
            }

            /*
               * PathFigure是一种几何图形，它包含从起点的线条、曲线和线段。
               * 它是通过 PathFigureCollection、PathGeometry 和 PathFigure 对象定义的。
               * PathGeometry会遍历PathFigureCollection中的所有对象，PathFigure会遍历它的所有线段组成形状，
               * 最终PathGeometry对象分配到Path对象形成图像。
               */

            #region EQ曲线，并将曲线坐标点通过 WPF 绘制管理系统绘制出来
            PathFigure pf1 = new PathFigure();  //声明PathFigure对象,用于表示路径片段
            // The first point is the figure's start, and the degenerate segment for m = 0 below
            // ends on that same point.
            pf1.StartPoint = temp_pic_EQ[0];  //声明曲线坐标起点,可能是画板左起的第一个点

            for (int m = 0; m < picDate.lineWidth; m++)//添加Path 的段Segment,三个点X，Y连成曲线,将X,Y添加到pf中
            {
                System.Windows.Media.BezierSegment bs;
                // Segment m uses points m-1 and m as controls and m+1 as its end. With lineWidth
                // 760, m = 1..758 give smoothed segments, and m = 0 and 759 give zero-length
                // segments on their own points.
                if ((m >= 1) && (m < (picDate.lineWidth - 1)))
                {
                    bs = new System.Windows.Media.BezierSegment(temp_pic_EQ[m - 1], temp_pic_EQ[m], temp_pic_EQ[m + 1], true);
                }
                else
                    bs = new System.Windows.Media.BezierSegment(temp_pic_EQ[m], temp_pic_EQ[m], temp_pic_EQ[m], true);
                // Smooth joins keep WPF from drawing a sharp corner at the start of each segment.
                bs.IsSmoothJoin = true;
                //将线段添加到PathFigure线段集合中
                pf1.Segments.Add(bs);
            }

            //将pf添加到PathFigureCollection集合中
            PathFigureCollection pc1 = new PathFigureCollection();
            pc1.Clear();
            pc1.Add(pf1);

            //将线段集合pc1初始化表示几何图形的路径圆,将Path的 Data 指向 PathGeometry 类型的 myGeometry,PathGeometry转换坐标点封装为 Path类型的对象,将Path添加到Canvas中
            PathGeometry pg1 = new PathGeometry(pc1);
            // Replacing Data is what updates the visible curve. amplitudePath was attached to
            // picBoard once by DrawCurve.
            amplitudePath.Data = pg1;
            #endregion

            #region 相位曲线，并将曲线坐标点通过 WPF 绘制管理系统绘制出来
            // Phase geometry is rebuilt only while the curve is enabled and on. When it is off,
            // phasePath keeps its previous Data, detached.
            if (_withOrWithoutPhaseCurve == true && PhaseCurveState == true)
            {
                PathFigure pf_PhaseCurve = new PathFigure();
                pf_PhaseCurve.StartPoint = temp_pic_PhaseCurve[0];

                for (int m = 0; m < picDate.lineWidth; m++)
                {
                    System.Windows.Media.BezierSegment bs;
                    if ((m >= 1) && (m < (picDate.lineWidth - 1)))
                    {
                        // Same three-point segment rule as the amplitude curve, applied to the
                        // phase points.
                        bs = new System.Windows.Media.BezierSegment(temp_pic_PhaseCurve[m - 1], temp_pic_PhaseCurve[m], temp_pic_PhaseCurve[m + 1], true);
                    }
                    else
                        bs = new System.Windows.Media.BezierSegment(temp_pic_PhaseCurve[m], temp_pic_PhaseCurve[m], temp_pic_PhaseCurve[m], true);
                    bs.IsSmoothJoin = true;
                    //第一段曲线由StartPoint决定，以后的曲线就由其他点来决定
                    pf_PhaseCurve.Segments.Add(bs);
                }

                //将pf_PhaseCurve添加到PathFigureCollection集合中
                PathFigureCollection pc_PhaseCurve = new PathFigureCollection();
                pc_PhaseCurve.Clear();
                pc_PhaseCurve.Add(pf_PhaseCurve);

                //将线段集合pc初始化表示几何图形的路径圆
                PathGeometry pg_PhaseCurve = new PathGeometry(pc_PhaseCurve);
                // Takes effect only if phasePath is currently a child of picBoard; otherwise it is
                // shown the next time the path is added.
                phasePath.Data = pg_PhaseCurve;

            }
            #endregion
        }
        #endregion

        #region 修改文件Fircoefs值，获得实际算法得出的曲线坐标
        /// <summary>
        /// 修改文件Fircoefs值，获得实际算法得出的曲线坐标
        /// </summary>
        /// <param name="fircoefs">修改的文件参数值</param>
        public void ChangeDrawBoard(double[] fircoefs)
        {
            //同OnRender重写函数内容
            MyMethod.InitiirWeight(picDate.wholeFreq, picDate.lineWidth, SamplingFrequency);

            //初始化权重
            int taps = 512;

            // Same tap selection as OnRender. It must match the tap count used when fircoefs was
            // produced, because the spectrum calls below read that many coefficients.
            if (fIRData.OrderSelectedIndex == 0) taps = 256;
            else if (fIRData.OrderSelectedIndex == 1) taps = 512;
            else if (fIRData.OrderSelectedIndex == 2) taps = 1024;

            // Refreshes the weights exactly as OnRender does, so the coefficient-based spectrum
            // uses the current frequency table and sampling rate.
            MyMethod.InitFirWeight(picDate.wholeFreq, picDate.lineWidth, taps, SamplingFrequency);

            // Builds the same per-column point arrays as OnRender, but fills them from the
            // supplied coefficients rather than from the filter settings.
            System.Windows.Point[] temp_pic_EQ = new Point[picDate.lineWidth];
            System.Windows.Point[] temp_pic_PhaseCurve = new Point[picDate.lineWidth];

            //初始化arrayFqas_Temp_GainData 和 arrayFqas_Temp_PhaseData这两个函数数组与picDate.lineWidth大小一致,用于存储滤波后的增益和相位数据
            double[] arrayFqas_Temp_GainData = new double[picDate.lineWidth];
            // Stays at zero unless the coefficient branch runs, so for the three window types this
            // method draws a flat curve.
            double[] arrayFqas_Temp_PhaseData = new double[picDate.lineWidth];

            // EnableSwitch false again draws the flat zero curves, even if fircoefs holds data.
            if (fIRData.EnableSwitch == false)
            {
            }
            #region 从fircoefs[taps]中，获得需要的增益和相位数据
            else if (fIRData.FirType >= 5)
            {
                // Per-column gain and phase computed from the caller's coefficients.
                float[] tempFiltGain = new float[picDate.lineWidth]; //临时数组，用于存储FIR各频率权重值
                float[] tempFiltPhase = new float[picDate.lineWidth];

                //注意：fircoefs[taps]是临时数组,用于 存储/获取 FIR
                MyMethod.FIRCoefs_Spec_Draw(tempFiltGain, fircoefs, picDate.lineWidth, taps);
                // The phase call also takes wholeFreq, while the gain call is given only the
                // coefficients, width and taps.
                MyMethod.FIRCoefs_Phase_Draw(tempFiltPhase, picDate.wholeFreq, fircoefs, picDate.lineWidth, taps);

                // Copies the coefficient response into the accumulators, so the shared conversion
                // loop below can be used unchanged.
                for (int i = 0; i < picDate.lineWidth; i++)
                {
                    arrayFqas_Temp_GainData[i] += tempFiltGain[i];   //取增益
                    arrayFqas_Temp_PhaseData[i] += tempFiltPhase[i];
                }
            }
            #endregion

            // Same board-local conversion as OnRender: x is the column, and y has the top offset
            // removed.
            for (int i = 0; i < picDate.lineWidth; i++)
            {
                temp_pic_EQ[i].X = i;
                temp_pic_PhaseCurve[i].X = i;
                temp_pic_EQ[i].Y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, arrayFqas_Temp_GainData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                temp_pic_EQ[i].Y -= picDate.Distance_TopToTop;
                temp_pic_PhaseCurve[i].Y = MyMethod.GetDrawPhaseToY(picDate.phase_Max, picDate.phase_Min, arrayFqas_Temp_PhaseData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                temp_pic_PhaseCurve[i].Y -= picDate.Distance_TopToTop;
            }

            #region 绘制EQ曲线，并将曲线坐标点通过 WPF 绘制管理系统绘制出来
            PathFigure pf1 = new PathFigure();  //声明PathFigure对象,表示示路径片段
            // The start point and the degenerate first segment coincide, exactly as in OnRender.
            pf1.StartPoint = temp_pic_EQ[0];  //声明曲线坐标起点,可能是画板左起的第一个点

            for (int m = 0; m < picDate.lineWidth; m++)//添加Path 的段Segment,三个点X，Y连成曲线,将X,Y添加到pf中
            {
                BezierSegment bs;
                // Same three-point Bezier rule as OnRender. Two widths below 3 produce only
                // degenerate segments.
                if ((m >= 1) && (m < (picDate.lineWidth - 1)))
                {
                    bs = new BezierSegment(temp_pic_EQ[m - 1], temp_pic_EQ[m], temp_pic_EQ[m + 1], true);
                }
                else
                    bs = new BezierSegment(temp_pic_EQ[m], temp_pic_EQ[m], temp_pic_EQ[m], true);
                bs.IsSmoothJoin = true;
                //将线段添加到PathFigure线段集合中
                pf1.Segments.Add(bs);
            }

            //将pf添加到PathFigureCollection集合中
            PathFigureCollection pc1 = new PathFigureCollection();
            pc1.Clear();
            pc1.Add(pf1);

            //将线段集合pc1初始化表示几何图形的路径圆,将Path的 Data 指向 PathGeometry 类型的 myGeometry,PathGeometry转换坐标点封装为 Path类型的对象,将Path添加到Canvas中
            PathGeometry pg1 = new PathGeometry(pc1);
            // Assigned immediately, not through InvalidateVisual. A later OnRender for types 5 and
            // above returns early and leaves this geometry in place.
            this.amplitudePath.Data = pg1;
            #endregion

            #region 绘制相位曲线，并将曲线坐标点通过 WPF 绘制管理系统绘制出来
            // Phase is drawn only while the curve is enabled and on, matching OnRender.
            if (_withOrWithoutPhaseCurve == true && PhaseCurveState == true)
            {
                PathFigure pf_PhaseCurve = new PathFigure();
                pf_PhaseCurve.StartPoint = temp_pic_PhaseCurve[0];

                for (int m = 0; m < picDate.lineWidth; m++)
                {
                    BezierSegment bs;
                    if ((m >= 1) && (m < (picDate.lineWidth - 1)))
                    {
                        bs = new BezierSegment(temp_pic_PhaseCurve[m - 1], temp_pic_PhaseCurve[m], temp_pic_PhaseCurve[m + 1], true);
                    }
                    else
                        bs = new BezierSegment(temp_pic_PhaseCurve[m], temp_pic_PhaseCurve[m], temp_pic_PhaseCurve[m], true);
                    bs.IsSmoothJoin = true;
                    //第一段曲线由StartPoint决定，以后的曲线就由其他点来决定
                    pf_PhaseCurve.Segments.Add(bs);
                }

                //将pf_PhaseCurve添加到PathFigureCollection集合中
                PathFigureCollection pc_PhaseCurve = new PathFigureCollection();
                pc_PhaseCurve.Clear();
                pc_PhaseCurve.Add(pf_PhaseCurve);

                //将线段集合pc初始化表示几何图形的路径圆
                PathGeometry pg_PhaseCurve = new PathGeometry(pc_PhaseCurve);
                // Replaces the phase geometry in the same step, so both curves come from the same
                // coefficients.
                phasePath.Data = pg_PhaseCurve;
            }
            #endregion
        }
        #endregion

        #region GetFircoefs()
        /// <summary>
        /// 获取FIR系数
        /// </summary>
        /// <param name="fircoefs">FIR系数</param>
        public void GetFirCoefs(double[] fircoefs)
        {
            // Same tap selection as the drawing methods, so the coefficients match what OnRender
            // plots for the same settings.
            int taps = 512;
            if (fIRData.OrderSelectedIndex == 0)
            {
                taps = 256;
            }
            else if (fIRData.OrderSelectedIndex == 1)
            {
                taps = 512;
            }
            else if (fIRData.OrderSelectedIndex == 2)
            {
                taps = 1024;
            }


            // For any FirType other than these three, fircoefs is left as the caller passed it.
            if (fIRData.FirType == (int)FirType.WIN_LOW_PASS_TYPE)//低通滤波
            {
                int winType = SetWinType(fIRData.WindowTypeSelectedIndex);

                // FIR_Calc_Coefs writes into the caller's fircoefs array. Low-pass passes
                // LPFreqValue with 0 as the second frequency and the same AttenuationValue - 21 as
                // the drawing.
                MyMethod.FIR_Calc_Coefs(fircoefs, picDate.lineWidth,
                        taps, (int)FirType.WIN_LOW_PASS_TYPE, (float)fIRData.LPFreqValue,
                        0f, winType, (float)fIRData.AttenuationValue - 21.0f);
            }
            else if (fIRData.FirType == (int)FirType.WIN_HIGH_PASS_TYPE)//高通滤波
            {
                int winType = SetWinType(fIRData.WindowTypeSelectedIndex);

                // High-pass passes HPFreqValue as the only cutoff.
                MyMethod.FIR_Calc_Coefs(fircoefs, picDate.lineWidth,
                        taps, (int)FirType.WIN_HIGH_PASS_TYPE, (float)fIRData.HPFreqValue,
                        0f, winType, (float)fIRData.AttenuationValue - 21.0f);
            }
            else if (fIRData.FirType == (int)FirType.WIN_BAND_PASS_TYPE)//带通滤波
            {
                int winType = SetWinType(fIRData.WindowTypeSelectedIndex);

                // Band-pass passes both cutoffs in HP, LP order. Unlike OnRender, there is no
                // fallback when a cutoff lies outside picDate's limits.
                MyMethod.FIR_Calc_Coefs(fircoefs, picDate.lineWidth,
                        taps, (int)FirType.WIN_BAND_PASS_TYPE, (float)fIRData.HPFreqValue,
                        (float)fIRData.LPFreqValue, winType, (float)fIRData.AttenuationValue - 21.0f);
            }
        }
        #endregion

        #region SetWinType()
        /// <summary>
        /// 设置窗口类型
        /// </summary>
        /// <param name="windowTypeIndex">Diction字典中</param>
        /// <returns></returns>
        private int SetWinType(int windowTypeIndex)
        {
            int winType;
            // Maps the UI list position 0..11 onto WinType values in a fixed order, so the list
            // order must match these cases.
            switch (windowTypeIndex)
            {
                case 0:
                    winType = (int)WinType.wtKAISER;
                    break;
                case 1:
                    winType = (int)WinType.wtHANNING;
                    break;
                case 2:
                    winType = (int)WinType.wtHAMMING;
                    break;
                case 3:
                    winType = (int)WinType.wtBLACKMAN;
                    break;
                case 4:
                    winType = (int)WinType.wtFLATTOP;
                    break;
                case 5:
                    winType = (int)WinType.wtBLACKMAN_HARRIS;
                    break;
                case 6:
                    winType = (int)WinType.wtBLACKMAN_NUTTALL;
                    break;
                case 7:
                    winType = (int)WinType.wtNUTTALL;
                    break;
                case 8:
                    winType = (int)WinType.wtKAISER_BESSEL;
                    break;
                case 9:
                    winType = (int)WinType.wtTRAPEZOID;
                    break;
                case 10:
                    winType = (int)WinType.wtGAUSS;
                    break;
                case 11:
                    winType = (int)WinType.wtSINE;
                    break;
                // Anything outside 0..11, including negative indices, falls back to Kaiser, the
                // same as index 0.
                default:
                    winType = (int)WinType.wtKAISER;
                    break;

            }
            return winType;
        }
        #endregion

        #region 画板坐标系数据结构体 PicDate
        /// <summary>
        /// 画板坐标系的相关数据
        /// </summary>
        public struct PicDate
        {
            /// <summary>
            /// PicDate is a mutable struct held in a public field, so member writes such as
            /// picDate.lineWidth = ... change the control's own copy. A copy taken out of the field
            /// is a snapshot, but its wholeFreq still points at the same array until the next
            /// rebuild.
            /// </summary>
            public double[] wholeFreq;
            /// <summary>
            /// Phase range, ±π from InitStruct, handed to GetDrawPhaseToY.
            /// </summary>
            public double phase_Max;
            public double phase_Min;
            /// <summary>
            /// The max_freq and min_freq pair are the fixed cutoff limits, 20000 and 20, that
            /// OnRender's filter branches test against.
            /// </summary>
            public double max_freq;
            public double min_freq;
            /// <summary>
            /// The max_gain and min_gain pair are the fixed ±20 limits that are converted to the y
            /// values stored below.
            /// </summary>
            public double max_gain;
            public double min_gain;
            /// <summary>
            /// Together with the top offset, the control-relative origin of picBoard, read from its
            /// attached Canvas Left and Top.
            /// </summary>
            public int Distance_LeftToLeft;
            public int Distance_TopToTop;
            /// <summary>
            /// Top offset plus picBoard height: the lower end of every gain and phase mapping.
            /// </summary>
            public int Distance_BottomToTop;
            /// <summary>
            /// Truncated picBoard width. It is the column count of wholeFreq and of every curve
            /// array.
            /// </summary>
            public int lineWidth;
            /// <summary>
            /// The four ToX and ToY values are control-relative positions of the fixed limits,
            /// refreshed on every arrange and size change.
            /// </summary>
            public double min_freqToX;
            public double max_freqToX;
            public double min_gainToY;
            public double max_gainToY;
            /// <summary>
            /// Set to 96000 by InitStruct. The drawing code uses the SamplingFrequency property
            /// instead.
            /// </summary>
            public int Hz;
        }
        #endregion
    }
}
