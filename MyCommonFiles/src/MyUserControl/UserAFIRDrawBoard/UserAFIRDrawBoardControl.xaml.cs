/*
 * Draws an interactive equalizer board: an axis grid, response curves supplied by the host, and
 * draggable handles whose summed filter responses become a smoothed Bezier curve with a filled
 * shadow. Layout lives in the `picDate` struct, which `ArrangeOverride` and the board-size
 * callback rebuild, and every drawing and hit-test routine reads its offsets and per-column
 * frequency table. `curCurveType` picks the live handle set: 1 uses the `EqNum` editable points,
 * and any other value uses the 31 design slots. A press stores `mouseDownNum` and `isTouch`. Each
 * drag step writes frequency, gain or Q back and raises the host actions, and release clears the
 * flags and sends the final index.
 */
using MyCommonFiles.MyMethods;
using MyCommonFiles.MyModelClass.MyDataClass;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MyCommonFiles.MyUserControl.UserAFIRDrawBoard
{
    /// <summary>
    /// UserAFIRDrawBoardControl.xaml 的交互逻辑
    /// </summary>
    public partial class UserAFIRDrawBoardControl : UserControl
    {
        /// <summary>
        /// Only `InitializeComponent` runs in this constructor. `InitStruct` and `InitEq` are not
        /// called, so every `picDate` range stays at zero. `eqValue` and the per-point flag, text
        /// and ellipse arrays stay null. `eqGrid` and the 31 design arrays keep their field
        /// initialisers, with null entries. Rendering and pressing then rely on `EqNum` and
        /// `designEQ_num` keeping the loops empty until those arrays are filled.
        /// </summary>
        public UserAFIRDrawBoardControl()
        {
            InitializeComponent();
        }






        #region 变量声明

        #region 公有变量
        /// <summary>
        /// Raised with the pressed point index, or 100/200 for the pass markers, each time a press
        /// enables a point and on every drag step.
        /// </summary>
        public Action<int> NotifyChangeMouseDownEQ;
        /// <summary>
        /// Raised with a design-slot index in two cases: when a press enables a disabled design
        /// point, and on every drag step of a design point or of its Q handles. While the design
        /// set is active, the high- and low-pass marker branches of the move handler raise
        /// `NotifyChangeMouseDownEQ` instead, so this action only ever carries slot indexes.
        /// </summary>
        public Action<int> NotifyChangeMouseDownDesignEQ;
        /// <summary>
        /// Raised with the same index as the notifications, and once more on mouse release after
        /// any press that hit something.
        /// </summary>
        public Action<int> SendEQValueAction;

        #region 共用
        //eqtext 点上显示的数字
        private TextBlock[] eqText;
        //eqellipse left和right 连接上显示的色块
        private System.Windows.Shapes.Ellipse[] eqEllipse;
        //添加左右的EQ代替 Q的联系
        private System.Windows.Shapes.Ellipse leftEQ;
        /// <summary>
        /// There is one pair of Q handles for the whole board, not one pair per point. They are
        /// created once on load by `InitLeft_RightEQAndText`, and `LeftAndRightEQDrawing` moves and
        /// recolours them for whichever point `mouseDownNum` names. They are parked, hidden, at the
        /// board origin otherwise.
        /// </summary>
        private System.Windows.Shapes.Ellipse rightEQ;
        //添加虚线两条
        private System.Windows.Shapes.Line leftDottedLine;
        /// <summary>
        /// The dotted lines are replaced rather than moved. Each draw removes the previous `Line`
        /// from `picEqBoard` and adds a newly built one, so these fields refer to the latest
        /// instance. They are null before the first press draws them.
        /// </summary>
        private System.Windows.Shapes.Line rightDottedLine;

        //显示eq点上对应的频率        
        private TextBlock eqFreqTextBlock;
        //显示eq点上对应的增益        
        private TextBlock eqGainTextBlock;
        //显示eq点上对应的Q值        
        private TextBlock eqQValueTextBlock;
        #endregion

        #region image eq point
        /// <summary>
        /// 可编辑eq点数组
        /// </summary>
        public EQDataClass[] eqValue;
        #endregion

        #region iir high pass
        /// <summary>
        /// 高通块
        /// </summary>
        private Grid highPassGrid;
        /// <summary>
        /// 高通显示文本
        /// </summary>
        private TextBlock highPassText;
        /// <summary>
        /// 高通圆点
        /// </summary>
        private System.Windows.Shapes.Ellipse highPassEllipse;
        /// <summary>
        /// 高通变量
        /// </summary>
        public HighOrLowPassDataType highPassValue;
        #endregion

        #region iir low pass
        /// <summary>
        /// 低通块
        /// </summary>
        private Grid lowPassGrid;
        /// <summary>
        /// 低通显示文本
        /// </summary>
        private TextBlock lowPassText;
        /// <summary>
        /// 低通圆点
        /// </summary>
        private System.Windows.Shapes.Ellipse lowPassEllipse;
        /// <summary>
        /// 低通变量
        /// </summary>
        public HighOrLowPassDataType lowPassValue;
        #endregion

        #endregion


        #region 私有变量
        //标题
        private TextBlock titleTxt;
        //是否鼠标按下
        private bool[] eq_MouseDown;
        /// <summary>
        /// Per-point flags set when a press lands on the left or right Q handle of point i.
        /// `Canvas_MouseMove` checks them before the point-drag flag, so a Q drag changes only
        /// `QValue` and leaves frequency and gain untouched. Their length follows `EqNum`, and
        /// release clears every entry.
        /// </summary>
        private bool[] left_MouseDown;
        /// <summary>
        /// The press test checks the left handle first with an if/else, so a press inside both
        /// handle circles at once marks only the left flag. The two flags are therefore never set
        /// together by a single press.
        /// </summary>
        private bool[] right_MouseDown;
        #endregion
        #endregion

        #region image

        /// <summary>
        /// 所有波浪线数据
        /// </summary>
        public PicDate picDate = new PicDate();

        /// <summary>
        /// 当前的曲线种类
        /// </summary>
        public byte curCurveType = 0;
        /// <summary>
        /// 显示的 EQ 类型的数量
        /// </summary>
        public byte curTargetEqNum = 0;
        /// <summary>
        /// 显示的 EQ 类型的数量
        /// </summary>
        public byte curDesignEqNum = 0;
        #endregion

        #region 做 x 轴坐标点用
        /// <summary>
        /// Grid frequencies in Hz for the vertical axis lines: 20 to 90 in steps of 10, 100 to 900
        /// in steps of 100, 1000 to 9000 in steps of 1000, then 10000 and 20000, 28 entries in all.
        /// Each entry lines up by index with the label text in `FreqUnit`.
        /// </summary>
        private float[] FreqLine = new float[] {20, 30, 40, 50, 60, 70, 80, 90, 100,
                                                200, 300, 400, 500, 600, 700, 800, 900, 1000,
                                                2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000,
                                                20000};

        /// <summary>
        /// Display strings for `FreqLine`, in the same order and with the same 28 entries. From
        /// 1000 Hz upward they switch to a KHz suffix, so index 17 reads 1KHz and index 27 reads
        /// 20KHz.
        /// </summary>
        private string[] FreqUnit = new string[] { "20Hz", "30Hz", "40Hz", "50Hz", "60Hz", "70Hz", "80Hz", "90Hz", "100Hz",
                                                   "200Hz", "300Hz", "400Hz", "500Hz", "600Hz", "700Hz", "800Hz", "900Hz", "1KHz",
                                                   "2KHz", "3KHz", "4KHz", "5KHz", "6KHz", "7KHz", "8KHz", "9KHz", "10KHz",
                                                   "20KHz" };
        /// <summary>
        /// Each value must be a valid index into both `FreqLine` and `FreqUnit` (0 to 27), and the
        /// list must stay in ascending order. `DrawCoordinate` adds a label each time j matches
        /// entry k and then writes to `freqNumText[k]`, which lines up only when the matches arrive
        /// in list order.
        /// </summary>
        private int[] FreqUnit_Tagging = new int[] { 0, 3, 8, 9, 12, 17, 18, 21, 26, 27 };


        #endregion

        #region eq变量
        //当前 eq 类型可调节的数量
        private Grid[] eqGrid = new Grid[31];
        #endregion

        #region color 变量

        //自定义轴线颜色与透明度的list

        private List<Color> colorStrokeList = new List<Color>()
        {
            Color.FromRgb(45,203,52),
            Color.FromRgb(27,205,205),
            Color.FromRgb(242,188,59),
            Color.FromRgb(255,165,000),
            Color.FromRgb(255,87,34),
            Color.FromRgb(230,53,152),
            Color.FromRgb(152,21,174),
            Color.FromRgb(126,75,216),
            Color.FromRgb(122,242,203),
            Color.FromRgb(196,127,107),
            Color.FromRgb(255,127,080),
            Color.FromRgb(32,147,244),
            Color.FromRgb(65,213,255),
            Color.FromRgb(04,183,202),
            Color.FromRgb(06,163,147),
            Color.FromRgb(132,232,137),
            Color.FromRgb(80,197,86),

        };

        /// <summary>
        /// The same 17 hues as `colorStrokeList`, in the same order, each with alpha 128 so the
        /// colour is roughly half transparent over what lies beneath it.
        /// </summary>
        private List<Color> colorFillList = new List<Color>()
        {
            Color.FromArgb(128,45,203,52),
            Color.FromArgb(128,27,205,205),
            Color.FromArgb(128,242,188,59),
            Color.FromArgb(128,255,165,000),
            Color.FromArgb(128,255,87,34),
            Color.FromArgb(128,230,53,152),
            Color.FromArgb(128,152,21,174),
            Color.FromArgb(128,126,75,216),
            Color.FromArgb(128,122,242,203),
            Color.FromArgb(128,196,127,107),
            Color.FromArgb(128,255,127,080),
            Color.FromArgb(128,32,147,244),
            Color.FromArgb(128,65,213,255),
            Color.FromArgb(128,04,183,202),
            Color.FromArgb(128,06,163,147),
            Color.FromArgb(128,132,232,137),
            Color.FromArgb(128,80,197,86),


        };
        #endregion








        #region  设计EQ 数据

        /// <summary>
        //  设计变量
        /// </summary>
        public int designEQ_num = 0;

        /// <summary>
        //  设计所用数据
        /// </summary>
        /// 
        private Grid[] designEQ_Grid = new Grid[31];
        /// <summary>
        /// Text and ellipse children of each design handle, indexed like `designEQ_Grid`. `InitEq`
        /// fills all 31 entries whatever `designEQ_num` is at the time.
        /// </summary>
        private TextBlock[] designEQ_Text = new TextBlock[31];
        /// <summary>
        /// The design ellipses take their fill from `colorStrokeList` by slot index, so design slot
        /// i and editable point i share a colour.
        /// </summary>
        private System.Windows.Shapes.Ellipse[] designEQ_Ellipse = new System.Windows.Shapes.Ellipse[31];
        /// <summary>
        /// 31 fixed slots. `designEQ_num` must not exceed 31.
        /// </summary>
        public EQDataClass[] designEQ_Value = new EQDataClass[31];
        /// <summary>
        /// Press flags for the design set, matching `eq_MouseDown` and its left and right
        /// companions. They are fixed at 31 entries, so they cover any `designEQ_num` up to 31
        /// without being reallocated.
        /// </summary>
        private bool[] designEQ_MouseDown = new bool[31];
        /// <summary>
        /// Set when a press lands on the left Q handle of a design slot. The move handler then
        /// recomputes that slot's Q from the pointer instead of moving the slot.
        /// </summary>
        private bool[] designEQ_left_MouseDown = new bool[31];
        /// <summary>
        /// The right-handle counterpart. Release clears all three design flag arrays, but only up
        /// to `designEQ_num`.
        /// </summary>
        private bool[] designEQ_right_MouseDown = new bool[31];


        #endregion 设计EQ 数据



        #region 曲线属性



        #region 相位曲线属性
        /// <summary>
        /// Backing field for `WithOrWithoutPhaseCurve`, which is a plain CLR property. The field
        /// also gates the `PhaseCurveState` setter, the shadow-colour callback, and the extra
        /// right-hand degree labels that `DrawCoordinate` adds on load.
        /// </summary>
        private bool _withOrWithoutPhaseCurve = false;
        #endregion 相位曲线属性


        /// <summary>
        /// Title shown on load by `DrawPaint`, and the full constructor replaces it. The exact text
        /// "Phase Curve" also makes `DrawCoordinate` label the left axis in degrees instead of dB.
        /// </summary>
        public string titleStr = "Amplitude Curve";

        /// <summary>
        /// 0 plots host data in dB through `GetDrawGainToY`. 1 treats host data as degrees,
        /// converts each value to radians, and plots it through `GetDrawPhaseToY` against
        /// `phase_Min` and `phase_Max`.
        /// </summary>
        public byte PhaseMode = 0;

        #region 全局曲线开关
        /// <summary>
        /// The curve switches are read by `update_path_display` to show or hide each path. Two of
        /// them also gate handles in `display_eq_point`: `designTargetCurveSwitch` for the editable
        /// points and `autoeqDesignCurveSwitch` for the design slots.
        /// </summary>
        public bool sourceCurveSwitch = true;

        public bool importTargetCurveSwitch = true;

        public bool designTargetCurveSwitch = true;

        public bool targetCurveSwitch = true;

        public bool autoeqTargetCurveSwitch = true;

        public bool autoeqDesignCurveSwitch = true;

        public bool finalCurveSwitch = true;
        #endregion

        #region 画板path数据
        /// <summary>
        /// Receives the summed curve of the editable points built by `Onpaint`. Its stroke brush is
        /// replaced whenever `EqColor` changes.
        /// </summary>
        private Path eqPath = new Path();

        /// <summary>
        /// Added to `picBoard` only while `PhaseCurveState` is true, and removed again when the
        /// state turns false. Its stroke comes from `PhaseCurveColor`.
        /// </summary>
        private Path eqPhasePath = new Path();

        /// <summary>
        /// Fill area under the most recently built EQ curve. `FillShadow` replaces its geometry on
        /// every `OnRender` and every `Onpaint`, so it follows whichever of the two ran last.
        /// </summary>
        private Path shadowPath = new Path();

        /// <summary>
        /// The seven spectrum paths are added to `picBoard` by `DrawCurve` on load. They stack in
        /// the order of those additions, with `Final_Spec_Path` on top. The `ChangeBoard...Curve`
        /// methods set their data, and `OnRender` sets it for two of them.
        /// </summary>
        private Path Source_Spec_Path = new Path();

        private Path Target_Spec_Path = new Path();

        private Path Import_Target_Path = new Path();

        /// <summary>
        /// Written both by `ChangeBoardTargetCurve` and by `OnRender` when `curCurveType` is 1, so
        /// whichever of the two runs last decides what this path shows.
        /// </summary>
        private Path Design_Target_Path = new Path();

        /// <summary>
        /// Also shared: `ChangeBoardAutoEQCurve` writes it from host data, and the non-type-1
        /// branch of `OnRender` writes it from the summed design slots.
        /// </summary>
        private Path AutoEQ_Design_Path = new Path();

        private Path AutoEQ_Target_Path = new Path();

        private Path Final_Spec_Path = new Path();


        #endregion

        #region mouse data
        /// <summary>
        /// True from a press that hit a handle until the mouse is released. While it is true, the
        /// render and visibility passes skip hiding the Q handles, dotted lines and labels, so the
        /// overlay drawn for the press stays on screen during the drag.
        /// </summary>
        private bool isTouch = false;

        /// <summary>
        /// -1 means no press target. Values 0 and above are point indexes, 100 is the high-pass
        /// marker and 200 is the low-pass marker.
        /// </summary>
        private int mouseDownNum = -1;

        /// <summary>
        /// Last pointer position in control coordinates, written by the press and move handlers.
        /// The Q drag reads it directly as the position of the dragged Q handle.
        /// </summary>
        private Point pointMove = new Point();
        #endregion

        /// <summary>
        /// The curve colours are static, so every instance of the control shares them.
        /// `update_path_display` uses them at full strength for the highlighted curve and through
        /// `Color_Dark_Alpha` for all the others.
        /// </summary>
        public static Color sourceCurveColor = Color.FromArgb(0xFF, 0xEA, 0x2D, 0x0E);

        //import target curve
        public static Color importTargetCurveColor = Color.FromArgb(0xFF, 0xB6, 0x45, 0xCF);

        public static Color designTargetCurveColor = Color.FromArgb(0xFF, 0x63, 0xFC, 0xA8);

        public static Color targetCurveColor = Color.FromArgb(0xFF, 0x0B, 0xDF, 0xFF);

        public static Color autoeqTargetCurveColor = Color.FromArgb(0xFF, 0x02, 0x53, 0xFD);

        public static Color autoeqDesignCurveColor = Color.FromArgb(0xFF, 0xEC, 0xBF, 0x14);

        public static Color finalCurveColor = Color.FromArgb(0xFF, 0x6D, 0xDD, 0x11);
        #endregion 曲线属性

        #region 构造函数
        /// <summary>
        /// The order matters here. `InitStruct` first fills the fallback ranges, and the arguments
        /// then overwrite most of them. Only after that does `InitEq` build the points, so new
        /// `EQDataClass` instances and their starting frequencies come from the final ranges, not
        /// the fallbacks.
        /// </summary>
        public UserAFIRDrawBoardControl(double maxFreq, double minFreq, double maxGain, double minGain, double maxQValue, double minQValue, double maxAlpha, double minAlpha, string title)
        {
            // Runs first so that the XAML elements, `picEqBoard` in particular, exist before
            // `InitEq` adds handle grids to their children.
            InitializeComponent();
            //初始化结构体数据
            InitStruct();
            titleStr = title;
            // These min/max values are the editable limits. Drags clamp to them, and new points
            // and pass markers are created with them. They are separate from the `Draw_*`
            // dependency properties, which set the visible axis range.
            this.picDate.max_freq = maxFreq;
            this.picDate.min_freq = minFreq;
            this.picDate.max_gain = maxGain;
            this.picDate.min_gain = minGain;
            // The Q limits bound every Q drag: `GetPointToQValue` results outside this range are
            // clamped before they are stored.
            this.picDate.max_qValue = maxQValue;
            this.picDate.min_qValue = minQValue;
            // The alpha limits are passed only to new high- and low-pass marker values when those
            // markers are created.
            this.picDate.max_alpha = maxAlpha;
            this.picDate.min_alpha = minAlpha;
            this.PhaseMode = 0;
            // Phase mode depends on the exact title text. The curve-setting methods then treat
            // incoming data as degrees and convert it to radians.
            if (title == "Phase Curve")
                this.PhaseMode = 1;
            //初始化变量
            InitEq();
        }
        #endregion


        #region overwrite OnRender ArrangeOverride函数
        /// <summary>
        /// 排列时刷新坐标系数据
        /// </summary>
        /// <param name="arrangeBounds"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // All layout-derived data is rebuilt before each arrange, including `wholeFreq` and
            // the filter weight tables. Drawing code run before the first arrange sees `lineWidth`
            // 0 and a null `wholeFreq`.
            InitCoordinateSystemData();
            return base.ArrangeOverride(arrangeBounds);
        }

        /// <summary>
        /// 重绘
        /// </summary>
        /// <param name="drawingContext">MS绘图系统绘图类</param>
        protected override void OnRender(DrawingContext drawingContext)
        {

            // `base.OnRender` runs first. The curves themselves are not drawn into
            // `drawingContext`; they are assigned as geometry to `Path` children, which render on
            // their own.
            base.OnRender(drawingContext);

            // One point per pixel column of the board. `lineWidth` is the board width that
            // `ArrangeOverride` copied into `picDate` just before this pass.
            Point[] pt = new Point[this.picDate.lineWidth];
            Point[] ptPhase = new Point[this.picDate.lineWidth];

            // `gain` and `phase` hold the running sum over all filters for each column. `gain` is
            // in dB and `phase` in radians, matching the axes they are mapped to below.
            double[] gain = new double[this.picDate.lineWidth];
            double[] phase = new double[this.picDate.lineWidth];

            for (int j = 0; j < this.picDate.lineWidth; j++) gain[j] = 0;

            // Curve type 1 renders the editable EQ points into `Design_Target_Path`. Any other
            // type renders the design points into `AutoEQ_Design_Path`. Only filter type 0 is
            // handled in this branch.
            if (this.curCurveType == 1)
            {
                // One response row per point, each `lineWidth` long. A disabled point never gets a
                // row written, so its row stays zero and drops out of the sum.
                double[][] drawEQLine = new double[EqNum][];
                double[][] drawPhaseLine = new double[EqNum][];
                for (int i = 0; i < EqNum; i++)
                {
                    drawEQLine[i] = new double[this.picDate.lineWidth];
                    drawPhaseLine[i] = new double[this.picDate.lineWidth];
                }

                // Scaled Q for each point. Entries for disabled points are never set and stay 0.
                float[] Q_scale = new float[this.EqNum];

                for (int i = 0; i < this.EqNum; i++)
                {

                    //左右EQ间的线
                    if (!isTouch && leftEQ != null && rightEQ != null)
                    {
                        // Clears the Q handles, dotted lines and value labels while no press is
                        // active. The call sits inside the point loop, so when `EqNum` is 0 the
                        // loop body never runs and nothing is cleared here.
                        LeftAndRightEQDrawing(0, 0, false);
                        // On the false path `TextDrawing` only hides and empties the labels, so
                        // this fresh `EQDataClass` just fills the parameter and none of its fields
                        // are read.
                        TextDrawing(new EQDataClass(this.picDate.max_freq,
                                                      this.picDate.min_freq,
                                                      this.picDate.max_gain,
                                                      this.picDate.min_gain,
                                                      this.picDate.max_qValue,
                                                      this.picDate.min_qValue), 0, 0, false);
                    }


                    // eq 移动时 不改变位置 否则 进行位置刷新
                    if (!eqGrid[i].IsMouseCaptured)
                    {
                        // Converts the point's stored frequency and gain to a centre in control
                        // coordinates. The hit tests assign these helpers to `int` without a cast,
                        // so the centres are whole pixels.
                        double point_x = MyMethod.GetDrawFreqToX(Draw_Freq_Min, eqValue[i].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                        double point_y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, eqValue[i].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                        // Shifts the centre to the handle's top-left corner. With the default 22
                        // px handle and a centre at x = 300, the left edge is 289, and the board
                        // offset is then subtracted as well.
                        point_x = point_x - eqGrid[i].Width * 0.5;
                        point_y = point_y - eqGrid[i].Height * 0.5;


                        // Handles live inside `picEqBoard`, while
                        // `GetDrawFreqToX`/`GetDrawGainToY` return control coordinates. The board
                        // offsets are subtracted to get board-local positions, and half the handle
                        // size is subtracted so the centre sits on the value.
                        System.Windows.Controls.Canvas.SetLeft(eqGrid[i], point_x - picDate.Distance_LeftToLeft);
                        System.Windows.Controls.Canvas.SetTop(eqGrid[i], point_y - picDate.Distance_TopToTop);
                    }

                    // Disabled points still get their handle repositioned above, but they add
                    // nothing to the sum. Their `drawEQLine` rows stay all zero.
                    if (!eqValue[i].Enable)
                        continue;
                    // 转换Q值
                    Q_scale[i] = (DataTransform.QValueValueToScale(eqValue[i].QValue) * 0.01f) + 0.05f;
                    // With a scale of 1.0, this gives 2^0.5 / (2^1 - 1) ≈ 1.414. Only type 0 is
                    // handled below, and it does not read `alpha_0`.
                    double alpha_0 = Math.Pow(2.0, Q_scale[i] * 0.5) / (Math.Pow(2.0, Q_scale[i]) - 1.0);
                    // The slope code is offset by 8 before it is passed to the shelf drawers, so
                    // slope byte 0 becomes 8 and 1 becomes 9.
                    int slope = 8 + eqValue[i].Slope;
                    byte type = eqValue[i].Type;

                    // The raw Q value is read here but not passed to the drawer: `PEQ_Filter_Draw`
                    // receives the scaled `Q_scale[i]` below.
                    double QValue = eqValue[i].QValue;

                    switch (type)
                    {

                        case 0:
                            // The row passed in is the one summed later, so this call supplies
                            // point i's gain curve. It is evaluated on the `wholeFreq` grid built
                            // at arrange time, with the sampling rate taken from `picDate.Hz`.
                            MyMethod.PEQ_Filter_Draw(drawEQLine[i], this.picDate.wholeFreq,
                                                     this.picDate.lineWidth, type,
                                                     (float)eqValue[i].Freq, (float)eqValue[i].Gain,
                                                     Q_scale[i], this.picDate.Hz);
                            // Phase row for the same point. The summed phase goes into `ptPhase`,
                            // which is built in this pass but not assigned to any path in this
                            // method.
                            MyMethod.PEQ_Phase_Draw(drawPhaseLine[i], this.picDate.wholeFreq,
                                                    this.picDate.lineWidth, type,
                                                    (float)eqValue[i].Freq, (float)eqValue[i].Gain,
                                                    Q_scale[i], this.picDate.Hz);
                            break;
                        default:
                            break;
                    }
                }

                // Second pass over the columns. X is the column index itself, because the paths
                // live in `picBoard` coordinates, where column i is at x = i.
                for (int i = 0; i < this.picDate.lineWidth; i++)
                {
                    //X轴对应数值
                    pt[i].X = i;
                    ptPhase[i].X = i;
                    //y轴对应error数据
                    for (int j = 0; j < this.EqNum; j++)
                    {
                        // The per-filter responses are added point by point. This treats each
                        // response as additive, like dB values, so the total curve is the plain
                        // sum of all enabled filters.
                        gain[i] += drawEQLine[j][i];
                        phase[i] += drawPhaseLine[j][i];
                    }
                    //y轴对应数据归一化
                    pt[i].Y = MyCommonFiles.MyMethods.MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min,
                                    gain[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    // Y values come back in control coordinates. Subtracting the top offset makes
                    // them local to `picBoard`, where the paths are hosted.
                    pt[i].Y -= picDate.Distance_TopToTop;

                    //y轴对应数据归一化

                    ptPhase[i].Y = MyCommonFiles.MyMethods.MyMethod.GetDrawPhaseToY(this.picDate.phase_Max, this.picDate.phase_Min,
                                    phase[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    ptPhase[i].Y -= picDate.Distance_TopToTop;
                }
                #region Smooth path
                // 定义线性平滑5点
                // 将PT复制到smoothedPoints中
                List<Point> smoothedPoints = pt.ToList();

                //对smoothedPoints中的点根据算法进行平滑
                smoothedPoints = linearSmooth5(smoothedPoints);

                //把smoothedPoints中的点拷贝会pt
                pt = smoothedPoints.ToArray();

                #endregion

                /*定义一个PathFigure它包含path面和connected segments*/
                PathFigure pFig = new PathFigure();

                //connected lineSegment
                //定义segment的起始点
                pFig.StartPoint = pt[0];
                // One segment per column. An interior segment ends on the next sample, with the
                // previous and current samples as control points. Because segment i-1 ended on
                // `pt[i]`, from segment 2 on each segment runs from `pt[i]` to `pt[i+1]`. Segment
                // 1 runs from `pt[0]` to `pt[2]`.
                for (int i = 0; i < this.picDate.lineWidth; i++)
                {
                    BezierSegment pBSeg;
                    // 贝塞尔曲线
                    if (i >= 1 && i < picDate.lineWidth - 1)
                    {
                        pBSeg = new BezierSegment(pt[i - 1], pt[i], pt[i + 1], true);
                    }
                    else
                        pBSeg = new BezierSegment(pt[i], pt[i], pt[i], true);

                    //curve如果与相邻的curve方向一致,可以设置该参数为true, 使转弯更圆滑一些
                    pBSeg.IsSmoothJoin = true;
                    pFig.Segments.Add(pBSeg);
                }

                // create a PathGeometry 根据pathFigure画一条线段集合
                PathFigureCollection pFigC = new PathFigureCollection();
                pFigC.Clear();
                pFigC.Add(pFig);
                PathGeometry pGeo = new PathGeometry(pFigC);

                Design_Target_Path.Data = pGeo;
                // Called after the curve geometry is assigned. The shadow receives the smoothed
                // points, so its closing run back to `pt[0]` meets the drawn curve's start
                // exactly.
                FillShadow(pFig, pt);
            }
            else
            {
                // With `designEQ_num` 0 no rows exist and every column sums to 0 dB. The design
                // path is then a flat line at the 0 dB height, and its shadow fills everything
                // below that line.
                double[][] drawEQLine = new double[designEQ_num][];
                double[][] drawPhaseLine = new double[designEQ_num][];
                for (int i = 0; i < designEQ_num; i++)
                {
                    drawEQLine[i] = new double[this.picDate.lineWidth];
                    drawPhaseLine[i] = new double[this.picDate.lineWidth];
                }

                float[] Q_scale = new float[designEQ_num];

                // Unlike the editable branch, this loop has no `Enable` check. Every slot below
                // `designEQ_num` is placed and summed whether or not it is enabled.
                for (int i = 0; i < this.designEQ_num; i++)
                {
                    //左右EQ间的线
                    if (!isTouch && leftEQ != null && rightEQ != null)
                    {
                        LeftAndRightEQDrawing(0, 0, false);
                        TextDrawing(new EQDataClass(this.picDate.max_freq,
                                                      this.picDate.min_freq,
                                                      this.picDate.max_gain,
                                                      this.picDate.min_gain,
                                                      this.picDate.max_qValue,
                                                      this.picDate.min_qValue), 0, 0, false);
                    }


                    // eq 移动时 不改变位置 否则 进行位置刷新
                    if (!designEQ_Grid[i].IsMouseCaptured)
                    {
                        double point_x = MyMethod.GetDrawFreqToX(Draw_Freq_Min, designEQ_Value[i].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                        double point_y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, designEQ_Value[i].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                        point_x = point_x - designEQ_Grid[i].Width * 0.5;
                        point_y = point_y - designEQ_Grid[i].Height * 0.5;


                        // Same board-local placement as the editable handles: the centre from the
                        // stored values, minus half the handle size, minus the board offsets.
                        System.Windows.Controls.Canvas.SetLeft(designEQ_Grid[i], point_x - picDate.Distance_LeftToLeft);
                        System.Windows.Controls.Canvas.SetTop(designEQ_Grid[i], point_y - picDate.Distance_TopToTop);
                    }

                    // 转换Q值
                    Q_scale[i] = (DataTransform.QValueValueToScale(designEQ_Value[i].QValue) * 0.01f) + 0.05f;
                    double alpha_0 = Math.Pow(2.0, Q_scale[i] * 0.5) / (Math.Pow(2.0, Q_scale[i]) - 1.0);
                    int slope = 8 + designEQ_Value[i].Slope;
                    // Design points are always drawn as type 0 here, whatever their stored `Type`.
                    // This one call also passes the raw Q rather than the scaled one used by
                    // `PEQ_Filter_Draw`.
                    byte type = 0;

                    double QValue = designEQ_Value[i].QValue;

                    switch (type)
                    {

                        case 0:
                            MyMethod.PEQ_Peak_Filter_Draw(drawEQLine[i], this.picDate.wholeFreq, this.picDate.lineWidth, type,
                                                        (float)designEQ_Value[i].Freq, (float)designEQ_Value[i].Gain, designEQ_Value[i].QValue, this.picDate.Hz);
                            MyMethod.PEQ_Phase_Draw(drawPhaseLine[i], this.picDate.wholeFreq, this.picDate.lineWidth, type,
                                                       (float)designEQ_Value[i].Freq, (float)designEQ_Value[i].Gain, Q_scale[i], this.picDate.Hz);
                            break;
                        default:
                            break;
                    }
                }

                // `gain` is cleared again before summing. `phase` is not cleared, but it is
                // freshly allocated on each render.
                for (int i = 0; i < this.picDate.lineWidth; i++) gain[i] = 0;

                // The same per-column summation and coordinate conversion as the editable branch,
                // run over the design rows instead.
                for (int i = 0; i < this.picDate.lineWidth; i++)
                {
                    //X轴对应数值
                    pt[i].X = i;
                    ptPhase[i].X = i;
                    //y轴对应error数据
                    for (int j = 0; j < this.designEQ_num; j++)
                    {
                        gain[i] += drawEQLine[j][i];
                        phase[i] += drawPhaseLine[j][i];
                    }
                    //y轴对应数据归一化
                    pt[i].Y = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min,
                                    gain[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt[i].Y -= picDate.Distance_TopToTop;

                    //y轴对应数据归一化
                    ptPhase[i].Y = MyMethod.GetDrawPhaseToY(this.picDate.phase_Max, this.picDate.phase_Min,
                                                               phase[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    ptPhase[i].Y -= picDate.Distance_TopToTop;
                }
                // Visibility is refreshed before the path is rebuilt, so handle show/hide follows
                // the latest `Enable` and switch values.
                display_eq_point();


                #region Smooth path
                // 定义线性平滑5点
                // 将PT复制到smoothedPoints中
                List<Point> smoothedPoints = pt.ToList();

                //对smoothedPoints中的点根据算法进行平滑
                smoothedPoints = linearSmooth5(smoothedPoints);

                //把smoothedPoints中的点拷贝会pt
                pt = smoothedPoints.ToArray();

                #endregion

                /*定义一个PathFigure它包含path面和connected segments*/
                PathFigure pFig = new PathFigure();

                //connected lineSegment
                //定义segment的起始点
                pFig.StartPoint = pt[0];
                // The same Bezier chain as the editable branch, built here from the smoothed
                // design sum.
                for (int i = 0; i < this.picDate.lineWidth; i++)
                {
                    BezierSegment pBSeg;
                    // 贝塞尔曲线
                    if (i >= 1 && i < picDate.lineWidth - 1)
                    {
                        pBSeg = new BezierSegment(pt[i - 1], pt[i], pt[i + 1], true);
                    }
                    else
                        pBSeg = new BezierSegment(pt[i], pt[i], pt[i], true);

                    //curve如果与相邻的curve方向一致,可以设置该参数为true, 使转弯更圆滑一些
                    pBSeg.IsSmoothJoin = true;
                    pFig.Segments.Add(pBSeg);
                }

                // create a PathGeometry 根据pathFigure画一条线段集合
                PathFigureCollection pFigC = new PathFigureCollection();
                pFigC.Clear();
                pFigC.Add(pFig);
                PathGeometry pGeo = new PathGeometry(pFigC);

                AutoEQ_Design_Path.Data = pGeo;
                // The shadow follows whichever curve was rendered last, which here is the design
                // sum.
                FillShadow(pFig, pt);

            }
        }

        /// <summary>
        /// 填充曲线下方阴影
        /// </summary>
        /// <param name="pf">曲线的PathFigure</param>
        /// <param name="pt">曲线点</param>
        private void FillShadow(PathFigure pf, Point[] pt)
        {
            // Expects `pt` in `picBoard` coordinates and `pf` ending at the curve's last point.
            // The first closing segment runs from there straight down to the bottom-right corner
            // of the board.
            BezierSegment pBSeg;
            // Closing order is bottom-right, then bottom-left, then back to the first curve point.
            // This encloses the region between the curve and the board bottom, and that region is
            // what the fill colours.
            Point[] shadowPoints = new Point[] { new Point(picBoard.Width, picBoard.Height), new Point(0, picBoard.Height), pt[0] };
            for (int i = 0; i < 3; i++)
            {
                // The three closing segments are added with `isStroked` false. They close the area
                // under the curve down to the bottom edge and back to the start, without drawing a
                // visible outline.
                pBSeg = new BezierSegment(shadowPoints[i], shadowPoints[i], shadowPoints[i], false);
                pBSeg.IsSmoothJoin = true;
                // These segments are appended to the same figure the caller already placed in the
                // curve geometry. The curve path and the shadow therefore share one figure, and
                // the extra segments are kept invisible on the curve by the `isStroked` flag.
                pf.Segments.Add(pBSeg);
            }

            PathFigureCollection pFigC = new PathFigureCollection();
            pFigC.Add(pf);
            PathGeometry pGeo = new PathGeometry(pFigC);
            shadowPath.Data = pGeo;
            shadowPath.Fill = new SolidColorBrush(EqShadowColor);
        }
        #endregion overwrite OnRender ArrangeOverride函数

        #region loadded时执行

        /// <summary>
        /// `InitEqPosition` and `SetHighOrLowPassPosition` run before the guard. Handle and marker
        /// positions are therefore refreshed on every load, while the guarded setup below runs only
        /// on the first.
        /// </summary>
        private void myEqDrawBoard_Loaded(object sender, RoutedEventArgs e)
        {

            //初始化eq的位置
            InitEqPosition();
            //设置高低通位置
            SetHighOrLowPassPosition();
            // The handles, title, axes and mouse handlers are added once; they stay when the
            // control is loaded again.
            if (leftEQ != null)
            {
                return;
            }
            //初始化Q值左右EQ
            InitLeft_RightEQAndText();

            //画对应的图形
            DrawPaint();

            //鼠标按下事件
            picEqBoard.MouseDown += Canvas_MouseDown;
            //鼠标移动事件
            picEqBoard.MouseMove += Canvas_MouseMove;
            //鼠标抬起事件
            picEqBoard.MouseUp += Canvas_MouseUp;
        }
        #endregion loaded foram


        #region 自定义属性

        #region 结构体数据定义
        /// <summary>
        /// Fallback ranges. The full constructor overwrites every value here except the phase
        /// limits and `Hz`.
        /// </summary>
        private void InitStruct()
        {
            // The phase axis spans −π to π radians. Phase-mode host data in degrees is converted
            // to radians before it is plotted against these limits, so ±180° lands on the axis
            // ends.
            this.picDate.phase_Max = Math.PI;
            this.picDate.phase_Min = -Math.PI;
            // Fallback editable frequency range, 19.7 Hz to 20 kHz. Drags clamp to it, and new
            // points are spread across it.
            this.picDate.max_freq = 20000;
            this.picDate.min_freq = 19.7;
            // Fallback editable gain range, −30 to +20 dB. It matches the default `Draw_Gain_Min`
            // and `Draw_Gain_Max`, so by default the editable range fills the whole vertical axis.
            this.picDate.max_gain = 20;
            this.picDate.min_gain = -30;
            // Fallback Q range. Q drags are clamped to 0.104 to about 28.85, and new points start
            // at the maximum.
            this.picDate.min_qValue = 0.104;
            this.picDate.max_qValue = 28.852458;
            // Fallback alpha range, passed only to new pass-marker values.
            this.picDate.min_alpha = 0;
            this.picDate.max_alpha = 10;
            // Rate handed to every filter drawer. The `SamplingFrequency` callback overwrites it
            // after a change, while the weight tables read the property directly.
            this.picDate.Hz = 96000;
        }
        #endregion 结构体数据定义

        #region 画板宽高

        /// <summary>
        /// 画板坐标系的宽度 一般控件 -60
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("画板坐标系的宽度 一般控件 -60")]
        public double PicBoardWidth
        {
            get { return (double)GetValue(PicBoardWidthProperty); }
            set
            {
                SetValue(PicBoardWidthProperty, value);
            }
        }

        /// <summary>
        /// Default 760. A change resizes `picBoard` and at once rebuilds all layout-derived data in
        /// `onPicBoardWidthOrHeightParameterChanged`, without waiting for the next arrange.
        /// </summary>
        public static readonly DependencyProperty PicBoardWidthProperty =
            DependencyProperty.Register(nameof(PicBoardWidth),
                                        typeof(double),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(760d,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender,
                                            onPicBoardWidthOrHeightParameterChanged));

        /// <summary>
        /// Height shares the width's callback. A change there recomputes `Distance_BottomToTop` and
        /// the two gain clamp positions from the new height.
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("画板坐标系的高度 一般控件 -30")]
        public double PicBoardHeight
        {
            get { return (double)GetValue(PicBoardHeightProperty); }
            set
            {

                SetValue(PicBoardHeightProperty, value);
            }
        }
        /// <summary>
        /// The default is also 760, so a board with neither size set is square.
        /// </summary>
        public static readonly DependencyProperty PicBoardHeightProperty =
            DependencyProperty.Register(nameof(PicBoardHeight),
                                        typeof(double),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(760d,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender,
                                            onPicBoardWidthOrHeightParameterChanged));

        /// <summary>
        /// 监听画板宽高改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onPicBoardWidthOrHeightParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //类型判断
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                // The two size properties share this callback, so `e.Property.Name` tells which of
                // them changed and which board dimension to copy.
                if (e.Property.Name == nameof(ctrl.PicBoardWidth))
                {
                    // Copying the value into `picBoard.Width` keeps the XAML board in step with
                    // the property. `lineWidth` is then read back from the board itself, truncated
                    // to a whole pixel.
                    ctrl.picBoard.Width = (double)e.NewValue;
                }
                else if (e.Property.Name == nameof(ctrl.PicBoardHeight))
                {
                    ctrl.picBoard.Height = (double)e.NewValue;
                }
                //属性相关数据刷新
                ctrl.picDate.lineWidth = (int)ctrl.picBoard.Width;
                // These offsets translate between control coordinates and board-local coordinates
                // in every other routine. They are cast to int, so any fractional Canvas position
                // is truncated.
                ctrl.picDate.Distance_LeftToLeft = (int)Canvas.GetLeft(ctrl.picBoard);
                ctrl.picDate.Distance_TopToTop = (int)Canvas.GetTop(ctrl.picBoard);
                // Bottom edge in control coordinates: the board's top plus its height. For a top
                // of 20 and a height of 300, this is 320.
                ctrl.picDate.Distance_BottomToTop = (int)(Canvas.GetTop(ctrl.picBoard) + ctrl.picBoard.Height);
                // The array length is the board width truncated to whole pixels, which keeps it
                // equal to `lineWidth`.
                ctrl.picDate.wholeFreq = new double[(int)ctrl.picBoard.Width];
                // Column i is turned into a frequency by `GetDrawXToFreq` with a left offset of 0,
                // so the column index is treated as a board-local x. For a 760 px board the
                // indexes run from 0 to 759.
                for (int i = 0; i < ctrl.picDate.lineWidth; i++)
                    ctrl.picDate.wholeFreq[i] = MyMethod.GetDrawXToFreq(ctrl.Draw_Freq_Min, ctrl.Draw_Freq_Max, 0, i, ctrl.picDate.lineWidth);
                // Both weight setups take `wholeFreq`, so they must run after it is rebuilt. Both
                // use the current `SamplingFrequency` property rather than `picDate.Hz`.
                MyMethod.InitiirWeight(ctrl.picDate.wholeFreq, ctrl.picDate.lineWidth,
                                                            ctrl.SamplingFrequency);
                MyMethod.InitFirWeight(ctrl.picDate.wholeFreq, ctrl.picDate.lineWidth, 512,
                                                            ctrl.SamplingFrequency);
                //y轴 频率 数值收path区域限制
                ctrl.picDate.min_freqToX = MyMethod.GetDrawFreqToX(ctrl.Draw_Freq_Min, ctrl.picDate.min_freq,
                                                                   ctrl.Draw_Freq_Max, ctrl.picDate.Distance_LeftToLeft, ctrl.picDate.lineWidth);
                // The four clamp positions limit where a dragged handle may be drawn.
                // `min_freqToX` and `max_freqToX` bound x. Because y grows downward, `max_gainToY`
                // is the smaller, upper y bound and `min_gainToY` the lower one.
                ctrl.picDate.max_freqToX = MyMethod.GetDrawFreqToX(ctrl.Draw_Freq_Min, ctrl.picDate.max_freq,
                                                                   ctrl.Draw_Freq_Max, ctrl.picDate.Distance_LeftToLeft, ctrl.picDate.lineWidth);
                //x轴 增益 数值收path区域限制
                ctrl.picDate.min_gainToY = MyMethod.GetDrawGainToY(ctrl.Draw_Gain_Max, ctrl.Draw_Gain_Min, ctrl.picDate.min_gain,
                                                                   ctrl.picDate.Distance_TopToTop, ctrl.picDate.Distance_BottomToTop);
                ctrl.picDate.max_gainToY = MyMethod.GetDrawGainToY(ctrl.Draw_Gain_Max, ctrl.Draw_Gain_Min, ctrl.picDate.max_gain,
                                                                   ctrl.picDate.Distance_TopToTop, ctrl.picDate.Distance_BottomToTop);
                // Requests a new `OnRender`, so the summed curve and the handles follow the new
                // size.
                ctrl.InvalidateVisual();
            }
        }
        #endregion 画板宽高

        #region 采样频率
        /// <summary>
        /// 采样频率
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("采样频率")]
        public float SamplingFrequency
        {
            get { return (float)GetValue(SamplingFrequencyProperty); }
            set
            {
                SetValue(SamplingFrequencyProperty, value);
            }
        }

        /// <summary>
        /// The default of 96000 feeds the weight tables. The filter drawers read `picDate.Hz`,
        /// which is set in `InitStruct` and follows each change of this property.
        /// </summary>
        public static DependencyProperty SamplingFrequencyProperty =
            DependencyProperty.Register(nameof(SamplingFrequency),
                                        typeof(float),
                                        typeof(UserAFIRDrawBoardControl),
                                        new PropertyMetadata(96000f, onSamplingFrequencyParameterChanged));

        /// <summary>
        /// 监听采样频率改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onSamplingFrequencyParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //类型判断
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                if (e.Property.Name == nameof(ctrl.SamplingFrequency))
                {
                    // Writing the new value back inside its own change callback raises no further
                    // change, because the value is already set.
                    ctrl.SamplingFrequency = (float)e.NewValue;
                }
                // The curves are drawn at the new rate too.
                ctrl.picDate.Hz = (int)ctrl.SamplingFrequency;
                // The frequency grid depends only on the draw limits and the board width, not on
                // the rate, so only the weight tables are rebuilt here, from the `wholeFreq`
                // already in place.
                MyMethod.InitiirWeight(ctrl.picDate.wholeFreq, ctrl.picDate.lineWidth,
                                                            ctrl.SamplingFrequency);
                MyMethod.InitFirWeight(ctrl.picDate.wholeFreq, ctrl.picDate.lineWidth, 512,
                                                            ctrl.SamplingFrequency);
                ctrl.InvalidateVisual();
            }
        }
        #endregion 采样频率

        #region 横坐标最大最小值
        /// <summary>
        /// 画板横坐标频率最大值
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("画板横坐标频率最大值")]
        public double Draw_Freq_Max
        {
            get { return (double)GetValue(Draw_Freq_MaxProperty); }
            set
            {
                SetValue(Draw_Freq_MaxProperty, value);
            }
        }

        /// <summary>
        /// Default 25 kHz. This callback only invalidates the visual. `wholeFreq` and the clamp
        /// positions depend on this limit and are recomputed in `ArrangeOverride` and in the
        /// board-size callback.
        /// </summary>
        public static readonly DependencyProperty Draw_Freq_MaxProperty =
            DependencyProperty.Register(nameof(Draw_Freq_Max),
                                        typeof(double),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(25000d,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender,
                                            onDraw_Freq_MaxParameterChanged));

        /// <summary>
        /// 监听画板横坐标频率最大值改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onDraw_Freq_MaxParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //类型判断
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                ctrl.Draw_Freq_Max = (double)e.NewValue;
                ctrl.InvalidateVisual();
            }
        }
        /// <summary>
        /// 画板横坐标频率最小值
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("画板横坐标频率最小值")]
        public double Draw_Freq_Min
        {
            get { return (double)GetValue(Draw_Freq_MinProperty); }
            set
            {
                SetValue(Draw_Freq_MinProperty, value);
            }
        }

        /// <summary>
        /// Default 10 Hz, below the 19.7 Hz fallback editable minimum. The axis therefore shows a
        /// strip left of the lowest frequency a drag can reach.
        /// </summary>
        public static readonly DependencyProperty Draw_Freq_MinProperty =
             DependencyProperty.Register(nameof(Draw_Freq_Min),
                                        typeof(double),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(10d,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender,
                                            onDraw_Freq_MinParameterChanged));

        /// <summary>
        /// 监听画板横坐标频率最小值改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onDraw_Freq_MinParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //类型判断
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                ctrl.Draw_Freq_Min = (double)e.NewValue;
                ctrl.InvalidateVisual();
            }
        }
        #endregion 横坐标最大最小值

        #region 竖坐标最大最小值
        /// <summary>
        /// 画板竖坐标频率最大值
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("画板竖坐标频率最大值")]
        public double Draw_Gain_Max
        {
            get { return (double)GetValue(Draw_Gain_MaxProperty); }
            set
            {
                SetValue(Draw_Gain_MaxProperty, value);
            }
        }

        /// <summary>
        /// Default +20 dB. `DrawCoordinate` draws a gain line every 5 units from `Draw_Gain_Min` to
        /// this value, with both limits cast to int first.
        /// </summary>
        public static readonly DependencyProperty Draw_Gain_MaxProperty =
            DependencyProperty.Register(nameof(Draw_Gain_Max),
                                        typeof(double),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(20d,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender,
                                            onDraw_Gain_MaxParameterChanged));

        /// <summary>
        /// 监听画板竖坐标频率最大值改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onDraw_Gain_MaxParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //类型判断
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                ctrl.Draw_Gain_Max = (double)e.NewValue;
                ctrl.InvalidateVisual();
            }
        }
        /// <summary>
        /// 画板竖坐标频率最小值
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("画板竖坐标频率最小值")]
        public double Draw_Gain_Min
        {
            get { return (double)GetValue(Draw_Gain_MinProperty); }
            set
            {
                SetValue(Draw_Gain_MinProperty, value);
            }
        }

        /// <summary>
        /// Default −30 dB. With the default +20, the grid has lines at −30, −25, …, 20: eleven
        /// lines bounding ten 5 dB bands.
        /// </summary>
        public static readonly DependencyProperty Draw_Gain_MinProperty =
             DependencyProperty.Register(nameof(Draw_Gain_Min),
                                        typeof(double),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(-30d,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender,
                                            onDraw_Gain_MinParameterChanged));

        /// <summary>
        /// 监听画板竖坐标频率最小值改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onDraw_Gain_MinParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //类型判断
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                ctrl.Draw_Gain_Min = (double)e.NewValue;
                ctrl.InvalidateVisual();
            }
        }
        #endregion 竖坐标最大最小值

        #region EQ个数
        /// <summary>
        /// EQ个数
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("EQ个数")]
        public int EqNum
        {
            get { return (int)GetValue(EqNumProperty); }
            set
            {
                SetValue(EqNumProperty, value);
            }
        }

        /// <summary>
        /// Default 0. Every change goes through `TiggerFromEQNumChange`, which rebuilds all
        /// per-point arrays and handles from scratch, so existing point values are discarded and
        /// replaced with defaults.
        /// </summary>
        public static readonly DependencyProperty EqNumProperty =
            DependencyProperty.Register(nameof(EqNum),
                                        typeof(int),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(0,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender,
                                            onParameterChanged));


        /// <summary>
        /// Shared entry point for the `EqNum` metadata. It forwards both arguments unchanged to the
        /// rebuild routine.
        /// </summary>
        private static void onParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => TiggerFromEQNumChange(d, e);

        #region  EQ颜色相关属性

        /// <summary>
        /// EQ曲线颜色
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("EQ曲线颜色")]
        public Color EqColor
        {
            get { return (Color)GetValue(EqColorProperty); }
            set
            {
                SetValue(EqColorProperty, value);
            }
        }

        /// <summary>
        /// Default colour is RGB 86, 158, 247. Its callback applies the colour only to `eqPath`'s
        /// stroke.
        /// </summary>
        public static readonly DependencyProperty EqColorProperty =
            DependencyProperty.Register(nameof(EqColor),
                                        typeof(Color),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(Color.FromRgb(86, 158, 247),
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender, onEqColorChanged));

        /// <summary>
        /// 监听EQ曲线颜色改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onEqColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //类型判断
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                ctrl.EqColor = (Color)e.NewValue;
                ctrl.eqPath.Stroke = new SolidColorBrush(ctrl.EqColor);
            }
        }

        /// <summary>
        /// EQ曲线阴影颜色
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("EQ曲线阴影颜色")]
        public Color EqShadowColor
        {
            get { return (Color)GetValue(EqShadowColorProperty); }
            set
            {
                SetValue(EqShadowColorProperty, value);
            }
        }

        /// <summary>
        /// Default shadow colour has alpha 90, so the area under the curve stays mostly
        /// see-through.
        /// </summary>
        public static readonly DependencyProperty EqShadowColorProperty =
            DependencyProperty.Register(nameof(EqShadowColor),
                                        typeof(Color),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(Color.FromArgb(90, 79, 171, 253),
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender, onEqShadowColorChanged));

        /// <summary>
        /// 监听EQ曲线阴影颜色改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onEqShadowColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //类型判断
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                // A new shadow colour is applied only when a phase curve exists. Otherwise the
                // colour is picked up on the next `FillShadow`.
                if (ctrl.WithOrWithoutPhaseCurve)
                {
                    ctrl.EqShadowColor = (Color)e.NewValue;
                    ctrl.shadowPath.Fill = new SolidColorBrush(ctrl.EqShadowColor);
                }
            }
        }


        /// <summary>
        /// 相位曲线有无
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("相位曲线有无")]
        public bool WithOrWithoutPhaseCurve
        {
            get { return _withOrWithoutPhaseCurve; }
            set
            {
                // This is a plain field write with no callback. Set it before load for
                // `DrawCoordinate` to add the right-hand phase labels, and before
                // `PhaseCurveState`, whose setter reads it.
                _withOrWithoutPhaseCurve = value;
            }
        }

        /// <summary>
        /// 相位曲线的状态,开启还是关闭
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("相位曲线的状态,开启还是关闭")]
        public bool PhaseCurveState
        {
            get { return (bool)GetValue(PhaseCurveStateProperty); }
            set
            {
                // This forces the state off when no phase curve exists. The check runs only
                // through this CLR setter; a binding or a direct `SetValue` skips it.
                if (!_withOrWithoutPhaseCurve)
                {
                    value = false;
                }
                SetValue(PhaseCurveStateProperty, value);
            }
        }

        /// <summary>
        /// Default false. The metadata flags are `AffectsMeasure` and `AffectsArrange`, not
        /// `AffectsRender`, so the callback calls `InvalidateVisual` itself when it turns the curve
        /// on.
        /// </summary>
        public static readonly DependencyProperty PhaseCurveStateProperty =
            DependencyProperty.Register(nameof(PhaseCurveState),
                                        typeof(bool),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(false,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsArrange, onPhaseCurveStateChanged));


        /// <summary>
        /// 监听相位曲线状态改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onPhaseCurveStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //类型判断
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                // Writing through the CLR setter here reapplies the phase-curve check. When
                // `_withOrWithoutPhaseCurve` is false, an incoming true is rewritten as false.
                // That raises a nested change to false, and both that callback and this one then
                // take the removal branch below.
                ctrl.PhaseCurveState = (bool)e.NewValue;
                if (!ctrl.PhaseCurveState)
                {
                    // Switching the phase curve off removes its path from the board. Switching it
                    // on adds the path only if it is missing.
                    ctrl.picBoard.Children.Remove(ctrl.eqPhasePath);
                }
                else
                {
                    // The `Contains` check keeps a second `Add` from throwing. A WPF element can
                    // have only one parent, and re-adding it to the same panel is rejected.
                    if (!ctrl.picBoard.Children.Contains(ctrl.eqPhasePath)) ctrl.picBoard.Children.Add(ctrl.eqPhasePath);
                    // Stroke and thickness are reapplied every time the curve is switched on, so
                    // the path picks up the current `PhaseCurveColor` even if it changed while the
                    // curve was off.
                    ctrl.eqPhasePath.Stroke = new SolidColorBrush(ctrl.PhaseCurveColor);
                    ctrl.eqPhasePath.StrokeThickness = 2;
                    ctrl.InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// 相位曲线颜色
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("相位曲线颜色")]
        public Color PhaseCurveColor
        {
            get { return (Color)GetValue(PhaseCurveColorProperty); }
            set
            {
                SetValue(PhaseCurveColorProperty, value);
            }
        }

        /// <summary>
        /// Default gray. A change takes effect at once, even while the phase path is off the board.
        /// </summary>
        public static readonly DependencyProperty PhaseCurveColorProperty =
            DependencyProperty.Register(nameof(PhaseCurveColor),
                                        typeof(Color),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(Colors.Gray,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender, onPhaseCurveColorChanged));

        /// <summary>
        /// 监听相位曲线颜色改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onPhaseCurveColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //类型判断
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                ctrl.PhaseCurveColor = (Color)e.NewValue;
                ctrl.eqPhasePath.Stroke = new SolidColorBrush(ctrl.PhaseCurveColor);
            }
        }


        /// <summary>
        /// 高通有无
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("高通有无")]
        public bool WithOrWithoutHighPass
        {
            get { return (bool)GetValue(WithOrWithoutHighPassProperty); }
            set
            {
                SetValue(WithOrWithoutHighPassProperty, value);
            }
        }

        /// <summary>
        /// Default false. Setting it true builds the "H" marker and its value object. Setting it
        /// false removes the marker and nulls `highPassValue`, so code that reads `highPassValue`
        /// checks this flag first, as the position and move code do.
        /// </summary>
        public static readonly DependencyProperty WithOrWithoutHighPassProperty =
            DependencyProperty.Register(nameof(WithOrWithoutHighPass),
                                        typeof(bool),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(false,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsArrange, onWithOrWithoutHighPassChanged));


        /// <summary>
        /// 监听高通有无改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onWithOrWithoutHighPassChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //类型判断
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                ctrl.WithOrWithoutHighPass = (bool)e.NewValue;
                if (!ctrl.WithOrWithoutHighPass)
                {
                    // A false value with no marker present does nothing.
                    if (ctrl.highPassGrid != null)
                    {
                        ctrl.picEqBoard.Children.Remove(ctrl.highPassGrid);
                        // All four fields are cleared together. The value object goes with the
                        // marker, so switching the marker on again starts from fresh defaults
                        // rather than the last dragged frequency.
                        ctrl.highPassGrid = null;
                        ctrl.highPassText = null;
                        ctrl.highPassEllipse = null;
                        ctrl.highPassValue = null;
                    }
                }
                else
                {
                    // WPF calls this only on a real change, so the true branch always follows a
                    // false state. In that state no marker is on the board, either because it was
                    // removed above or because none was ever built.
                    ctrl.highPassGrid = new Grid();
                    ctrl.highPassGrid.Name = "highPass";
                    // The marker's size is taken from `EqRadius` only when it is built. `EqRadius`
                    // has no change callback, so a later radius change does not resize an existing
                    // marker.
                    ctrl.highPassGrid.Width = ctrl.EqRadius;
                    ctrl.highPassGrid.Height = ctrl.EqRadius;
                    ctrl.highPassText = new TextBlock();
                    ctrl.highPassText.Text = "H";
                    ctrl.highPassText.FontFamily = new FontFamily("Microsoft YaHei");
                    ctrl.highPassText.Foreground = Brushes.White;
                    ctrl.highPassText.Width = ctrl.EqRadius;
                    ctrl.highPassText.Height = ctrl.EqRadius;
                    ctrl.highPassText.VerticalAlignment = VerticalAlignment.Stretch;
                    ctrl.highPassText.HorizontalAlignment = HorizontalAlignment.Stretch;
                    // The 3 px top padding moves the letter down inside the circle. The same
                    // padding is used for the point numbers.
                    ctrl.highPassText.Padding = new Thickness(0, 3, 0, 0);
                    ctrl.highPassText.TextAlignment = TextAlignment.Center;
                    ctrl.highPassText.FontSize = 12.0;
                    // The ellipse is added before the text, so the white letter draws on top of
                    // the red disc.
                    ctrl.highPassEllipse = new Ellipse();
                    ctrl.highPassEllipse.Name = "highPassBack";
                    ctrl.highPassEllipse.StrokeThickness = 2.0;
                    ctrl.highPassEllipse.Stroke = Brushes.White;
                    ctrl.highPassEllipse.Width = ctrl.EqRadius;
                    ctrl.highPassEllipse.Height = ctrl.EqRadius;
                    ctrl.highPassEllipse.Fill = Brushes.Red;
                    ctrl.highPassGrid.Children.Add(ctrl.highPassEllipse);
                    ctrl.highPassGrid.Children.Add(ctrl.highPassText);
                    // The marker is inserted right after the last EQ handle, so it stacks above
                    // the EQ handles but below anything added later. With no EQ points, it is
                    // appended.
                    if (ctrl.EqNum > 0)
                    {
                        // `IndexOf` locates the last EQ handle in `picEqBoard.Children`. With
                        // `EqNum` 3 and that handle at index 5, the marker is inserted at index 6.
                        int index = ctrl.picEqBoard.Children.IndexOf(ctrl.eqGrid[ctrl.EqNum - 1]);
                        ctrl.picEqBoard.Children.Insert(index + 1, ctrl.highPassGrid);
                    }
                    else
                    {
                        ctrl.picEqBoard.Children.Add(ctrl.highPassGrid);
                    }
                    // A new high-pass marker starts at the lowest editable frequency and disabled,
                    // so it has no audible effect until the host enables it.
                    ctrl.highPassValue = new HighOrLowPassDataType(ctrl.picDate.max_freq, ctrl.picDate.min_freq, ctrl.picDate.max_alpha, ctrl.picDate.min_alpha);
                    ctrl.highPassValue.FilterType = 0;
                    ctrl.highPassValue.IIRFreq = ctrl.picDate.min_freq;
                    ctrl.highPassValue.IIRModeType = 0;
                    ctrl.highPassValue.IIRSlope = 0;
                    ctrl.highPassValue.FIRFreq = ctrl.picDate.min_freq;
                    ctrl.highPassValue.FIRWindowType = 0;
                    ctrl.highPassValue.FIRalpha = 0;
                    ctrl.highPassValue.Enable = false;
                }
                // Requests a redraw after either branch.
                ctrl.InvalidateVisual();
            }
        }

        /// <summary>
        /// 低通有无
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("低通有无")]
        public bool WithOrWithoutLowPass
        {
            get { return (bool)GetValue(WithOrWithoutLowPassProperty); }
            set
            {
                SetValue(WithOrWithoutLowPassProperty, value);
            }
        }

        /// <summary>
        /// Mirrors the high-pass property: the same marker built with the letter L, inserted after
        /// the last EQ handle, and removed together with its value when switched off.
        /// </summary>
        public static readonly DependencyProperty WithOrWithoutLowPassProperty =
            DependencyProperty.Register(nameof(WithOrWithoutLowPass),
                                        typeof(bool),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(false,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsArrange, onWithOrWithoutLowPassChanged));


        /// <summary>
        /// 监听低通有无改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onWithOrWithoutLowPassChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //类型判断
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                ctrl.WithOrWithoutLowPass = (bool)e.NewValue;
                if (!ctrl.WithOrWithoutLowPass)
                {
                    if (ctrl.lowPassGrid != null)
                    {
                        ctrl.picEqBoard.Children.Remove(ctrl.lowPassGrid);
                        ctrl.lowPassGrid = null;
                        ctrl.lowPassText = null;
                        ctrl.lowPassEllipse = null;
                        ctrl.lowPassValue = null;
                    }
                }
                else
                {
                    ctrl.lowPassGrid = new Grid();
                    ctrl.lowPassGrid.Name = "lowPass";
                    ctrl.lowPassGrid.Width = ctrl.EqRadius;
                    ctrl.lowPassGrid.Height = ctrl.EqRadius;
                    ctrl.lowPassText = new TextBlock();
                    ctrl.lowPassText.Text = "L";
                    ctrl.lowPassText.FontFamily = new FontFamily("Microsoft YaHei");
                    ctrl.lowPassText.Foreground = Brushes.White;
                    ctrl.lowPassText.Width = ctrl.EqRadius;
                    ctrl.lowPassText.Height = ctrl.EqRadius;
                    ctrl.lowPassText.VerticalAlignment = VerticalAlignment.Stretch;
                    ctrl.lowPassText.HorizontalAlignment = HorizontalAlignment.Stretch;
                    ctrl.lowPassText.Padding = new Thickness(0, 3, 0, 0);
                    ctrl.lowPassText.TextAlignment = TextAlignment.Center;
                    ctrl.lowPassText.FontSize = 12.0;
                    ctrl.lowPassEllipse = new Ellipse();
                    ctrl.lowPassEllipse.Name = "lowPassBack";
                    ctrl.lowPassEllipse.StrokeThickness = 2.0;
                    ctrl.lowPassEllipse.Stroke = Brushes.White;
                    ctrl.lowPassEllipse.Width = ctrl.EqRadius;
                    ctrl.lowPassEllipse.Height = ctrl.EqRadius;
                    ctrl.lowPassEllipse.Fill = Brushes.Red;
                    ctrl.lowPassGrid.Children.Add(ctrl.lowPassEllipse);
                    ctrl.lowPassGrid.Children.Add(ctrl.lowPassText);
                    // Also inserted right after the last EQ handle. If a high-pass marker was
                    // inserted there earlier, this one lands between the EQ handles and that
                    // marker.
                    if (ctrl.EqNum > 0)
                    {
                        int index = ctrl.picEqBoard.Children.IndexOf(ctrl.eqGrid[ctrl.EqNum - 1]);
                        ctrl.picEqBoard.Children.Insert(index + 1, ctrl.lowPassGrid);
                    }
                    else
                    {
                        ctrl.picEqBoard.Children.Add(ctrl.lowPassGrid);
                    }
                    ctrl.lowPassValue = new HighOrLowPassDataType(ctrl.picDate.max_freq, ctrl.picDate.min_freq, ctrl.picDate.max_alpha, ctrl.picDate.min_alpha);
                    ctrl.lowPassValue.FilterType = 0;
                    // A new low-pass marker starts at the highest editable frequency.
                    ctrl.lowPassValue.IIRFreq = ctrl.picDate.max_freq;
                    ctrl.lowPassValue.IIRModeType = 0;
                    ctrl.lowPassValue.IIRSlope = 0;
                    // Both the IIR and FIR frequencies start at the top limit, so whichever one
                    // `FilterType` selects starts at the same value.
                    ctrl.lowPassValue.FIRFreq = ctrl.picDate.max_freq;
                    ctrl.lowPassValue.FIRWindowType = 0;
                    ctrl.lowPassValue.FIRalpha = 0;
                    ctrl.lowPassValue.Enable = false;
                }
                ctrl.InvalidateVisual();
            }
        }
        #endregion  EQ颜色相关属性

        #region  EQ点半径
        /// <summary>
        /// EQ点半径
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("EQ点半径")]
        public double EqRadius
        {
            get { return (double)GetValue(EqRadiusProperty); }
            set
            {
                SetValue(EqRadiusProperty, value);
            }
        }

        /// <summary>
        /// Default 22. It is used as the full width and height of each handle, and half of it as
        /// the hit radius, so a default press must land within 11 px of a point's centre. With no
        /// change callback, handles built earlier keep their size.
        /// </summary>
        public static readonly DependencyProperty EqRadiusProperty =
            DependencyProperty.Register(nameof(EqRadius),
                                        typeof(double),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(22d,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender));
        #endregion  EQ点半径

        #region whole Chart
        /// <summary>
        /// 图标长度
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("图标长度")]
        public double ChartWidth
        {
            get { return (double)GetValue(ChartWidthProperty); }
            set
            {
                SetValue(ChartWidthProperty, value);
            }
        }

        public static readonly DependencyProperty ChartWidthProperty =
            DependencyProperty.Register(nameof(ChartWidth),
                                        typeof(double),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(930d,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 图标高度
        /// </summary>
        [Browsable(true)]
        [Category("自定义属性")]
        [Description("图标高度")]
        public double ChartHeight
        {
            get { return (double)GetValue(ChartHeightProperty); }
            set
            {
                SetValue(ChartHeightProperty, value);
            }
        }

        public static readonly DependencyProperty ChartHeightProperty =
            DependencyProperty.Register(nameof(ChartHeight),
                                        typeof(double),
                                        typeof(UserAFIRDrawBoardControl),
                                        new FrameworkPropertyMetadata(100d,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender));
        #endregion EQ Chart


        /// <summary>
        /// 相应的 eq 个数属性改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void TiggerFromEQNumChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UserAFIRDrawBoardControl ctrl)
            {
                // Old handles are removed from the board before the arrays are replaced. Their
                // count comes from `OldValue` because the arrays still hold the old size.
                for (int i = 0; i < (int)e.OldValue; i++)
                {
                    ctrl.picEqBoard.Children.Remove(ctrl.eqGrid[i]);
                    ctrl.eqGrid[i] = null;
                    ctrl.eqText[i] = null;
                    ctrl.eqEllipse[i] = null;
                    ctrl.eqValue[i] = null;
                }

                // The old arrays are dropped entirely. `eqValue` is rebuilt from defaults below,
                // so the host has to push its point values again after changing `EqNum`.
                ctrl.eq_MouseDown = null;
                ctrl.left_MouseDown = null;
                ctrl.right_MouseDown = null;
                ctrl.eqGrid = null;
                ctrl.eqText = null;
                ctrl.eqEllipse = null;
                ctrl.eqValue = null;

                // Reassigning the same value inside its own change callback raises no further
                // change. WPF only notifies when the value differs.
                ctrl.EqNum = (int)e.NewValue;
                ctrl.eq_MouseDown = new bool[ctrl.EqNum];
                ctrl.left_MouseDown = new bool[ctrl.EqNum];
                ctrl.right_MouseDown = new bool[ctrl.EqNum];
                ctrl.eqGrid = new Grid[ctrl.EqNum];
                ctrl.eqText = new TextBlock[ctrl.EqNum];
                ctrl.eqEllipse = new System.Windows.Shapes.Ellipse[ctrl.EqNum];
                ctrl.eqValue = new EQDataClass[ctrl.EqNum];
                for (int i = 0; i < ctrl.EqNum; i++)
                {
                    // Each handle is built the same way as in `InitEq`: a grid holding a coloured
                    // disc with the point's 1-based number on top.
                    ctrl.eqGrid[i] = new Grid();
                    // Names run EQ1, EQ2, and so on. The design handles built in `InitEq` carry
                    // the same names.
                    ctrl.eqGrid[i].Name = "EQ" + (i + 1).ToString();
                    ctrl.eqGrid[i].Width = ctrl.EqRadius;
                    ctrl.eqGrid[i].Height = ctrl.EqRadius;
                    ctrl.eqText[i] = new TextBlock();
                    ctrl.eqText[i].Text = (i + 1).ToString();
                    ctrl.eqText[i].Foreground = Brushes.White;
                    ctrl.eqText[i].Width = ctrl.EqRadius;
                    ctrl.eqText[i].Height = ctrl.EqRadius;
                    ctrl.eqText[i].VerticalAlignment = VerticalAlignment.Stretch;
                    ctrl.eqText[i].HorizontalAlignment = HorizontalAlignment.Stretch;
                    ctrl.eqText[i].Padding = new Thickness(0, 3, 0, 0);
                    ctrl.eqText[i].TextAlignment = TextAlignment.Center;
                    ctrl.eqText[i].FontSize = 12;
                    ctrl.eqEllipse[i] = new System.Windows.Shapes.Ellipse();
                    ctrl.eqEllipse[i].Name = "EQback" + (i + 1);
                    ctrl.eqEllipse[i].StrokeThickness = 2;
                    ctrl.eqEllipse[i].Stroke = Brushes.White;
                    ctrl.eqEllipse[i].Width = ctrl.EqRadius;
                    ctrl.eqEllipse[i].Height = ctrl.EqRadius;
                    // Colours wrap around the 17-entry palette, so index 17 (point 18) reuses the
                    // first colour and index 20 the fourth.
                    ctrl.eqEllipse[i].Fill = new SolidColorBrush(ctrl.colorStrokeList[i % ctrl.colorStrokeList.Count]);
                    ctrl.eqGrid[i].Children.Add(ctrl.eqEllipse[i]);
                    ctrl.eqGrid[i].Children.Add(ctrl.eqText[i]);
                    // Appended to the end of `picEqBoard.Children`, after the design handles and
                    // the load-time Q handles and labels, so handles added now stack above those
                    // children.
                    ctrl.picEqBoard.Children.Add(ctrl.eqGrid[i]);
                    ctrl.eqValue[i] = new EQDataClass(ctrl.picDate.max_freq, ctrl.picDate.min_freq, ctrl.picDate.max_gain, ctrl.picDate.min_gain, ctrl.picDate.max_qValue, ctrl.picDate.min_qValue);

                    // 均匀分布EQ点
                    double peqHeight = ctrl.picEqBoard.Height / ((ctrl.picDate.max_gain - ctrl.picDate.min_gain) / 5);
                    // New points are spread evenly in pixels across the board width. For a width
                    // of 760 and 3 points, the spacing is 190 and the handle centres sit at x =
                    // 190, 380 and 570 from the board's left edge.
                    double space = ctrl.picEqBoard.Width / (ctrl.EqNum + 1);

                    // y 横坐标
                    double top = 4 * peqHeight + Canvas.GetTop(ctrl.picEqBoard) - ctrl.EqRadius * 0.5;
                    // x 纵坐标
                    double left = space * (i + 1) + Canvas.GetLeft(ctrl.picEqBoard) - ctrl.EqRadius * 0.5;


                    //频率赋值
                    ctrl.eqValue[i].Freq = (float)MyMethod.GetDrawXToFreq(ctrl.Draw_Freq_Min, ctrl.Draw_Freq_Max, ctrl.picDate.Distance_LeftToLeft, (int)(left + ctrl.EqRadius * 0.5), ctrl.picDate.lineWidth);

                    //增益赋值
                    ctrl.eqValue[i].Gain = 0;

                    //Q赋值
                    ctrl.eqValue[i].QValue = (float)ctrl.picDate.max_qValue;

                    //类型
                    ctrl.eqValue[i].Type = 0;

                    // New points start disabled with 0 dB gain and the maximum Q. They show no
                    // response until pressed.
                    ctrl.eqValue[i].Enable = false;

                    //防止进入时候刷新
                    double pointX = MyMethod.GetDrawFreqToX(ctrl.Draw_Freq_Min, ctrl.eqValue[i].Freq, ctrl.Draw_Freq_Max, ctrl.picDate.Distance_LeftToLeft, ctrl.picDate.lineWidth);
                    // The handle position is recomputed from the stored frequency and the 0 dB
                    // gain through the same helpers `OnRender` uses, so a later render puts it in
                    // the same place.
                    double pointY = MyMethod.GetDrawGainToY(ctrl.Draw_Gain_Max, ctrl.Draw_Gain_Min, ctrl.eqValue[i].Gain, ctrl.picDate.Distance_TopToTop, ctrl.picDate.Distance_BottomToTop);

                    // Board-local placement: the control-coordinate centre, minus half the handle
                    // size, minus the board offsets.
                    System.Windows.Controls.Canvas.SetLeft(ctrl.eqGrid[i], pointX - ctrl.eqGrid[i].Width * 0.5 - ctrl.picDate.Distance_LeftToLeft);
                    System.Windows.Controls.Canvas.SetTop(ctrl.eqGrid[i], pointY - ctrl.eqGrid[i].Height * 0.5 - ctrl.picDate.Distance_TopToTop);
                }

                ctrl.InvalidateVisual();
            }
        }
        #endregion 从 eq 数量的变化数据刷新
        #endregion 自定义属性

        #region  函数

        /// <summary>
        /// 初始化坐标系相关变量 至 MyWaveCoordinateSystemDataInit(UserWaveFormControl.CoordinateSystemData* pCSD);
        /// </summary>
        private void InitCoordinateSystemData()
        {
            //频谱初始化
            this.picDate.lineWidth = (int)this.picBoard.Width;
            //相对偏移量
            this.picDate.Distance_LeftToLeft = (int)Canvas.GetLeft(this.picBoard);
            // Reads the Canvas.Left and Canvas.Top of `picBoard`. As in the board-size callback,
            // the values are cast to int, so they are whole pixels.
            this.picDate.Distance_TopToTop = (int)Canvas.GetTop(this.picBoard);
            //底部位置
            picDate.Distance_BottomToTop = (int)(Canvas.GetTop(this.picBoard) + this.picBoard.Height);
            // One frequency per pixel column, mapped between the draw axis limits. These
            // frequencies are the X samples at which every filter response is evaluated.
            this.picDate.wholeFreq = new double[(int)this.picBoard.Width];
            // With a board 760 wide, indexes 0 to 759 are each turned into a frequency between
            // `Draw_Freq_Min` and `Draw_Freq_Max`. Every filter drawer reads this grid.
            for (int i = 0; i < picDate.lineWidth; i++)
                this.picDate.wholeFreq[i] = MyMethod.GetDrawXToFreq(this.Draw_Freq_Min, this.Draw_Freq_Max, 0, i, picDate.lineWidth);
            MyMethod.InitiirWeight(this.picDate.wholeFreq, this.picDate.lineWidth,
                                                            this.SamplingFrequency);
            MyMethod.InitFirWeight(this.picDate.wholeFreq, this.picDate.lineWidth, 512,
                                                            this.SamplingFrequency);
            //y轴 频率 数值收path区域限制
            this.picDate.min_freqToX = MyMethod.GetDrawFreqToX(this.Draw_Freq_Min, this.picDate.min_freq,
                                                               this.Draw_Freq_Max, this.picDate.Distance_LeftToLeft, this.picDate.lineWidth);
            this.picDate.max_freqToX = MyMethod.GetDrawFreqToX(this.Draw_Freq_Min, this.picDate.max_freq,
                                                               this.Draw_Freq_Max, this.picDate.Distance_LeftToLeft, this.picDate.lineWidth);
            //x轴 增益 数值收path区域限制
            this.picDate.min_gainToY = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min, this.picDate.min_gain,
                                                               this.picDate.Distance_TopToTop, this.picDate.Distance_BottomToTop);
            this.picDate.max_gainToY = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min, this.picDate.max_gain,
                                                               this.picDate.Distance_TopToTop, this.picDate.Distance_BottomToTop);
        }

        /// <summary>
        /// When built by the constructor, `EqNum` still has its default of 0, so the editable
        /// arrays start empty and are sized later by `TiggerFromEQNumChange`.
        /// </summary>
        private void InitEq()
        {
            // All editable arrays take their length from `EqNum`. The loop below runs only if
            // `EqNum` is already above 0 when this method is called.
            eq_MouseDown = new bool[this.EqNum];
            left_MouseDown = new bool[this.EqNum];
            right_MouseDown = new bool[this.EqNum];
            eqGrid = new Grid[this.EqNum];
            eqText = new TextBlock[this.EqNum];
            eqEllipse = new Ellipse[this.EqNum];
            eqValue = new EQDataClass[this.EqNum];
            // This loop spaces the points evenly in frequency rather than in pixels. With the
            // range 19.7 to 20000 Hz and 4 points, index 1 gets 19.7 + 19980.3 / 4 ≈ 5014.8 Hz and
            // index 0 sits at the minimum.
            for (int i = 0; i < this.EqNum; i++)
            {
                eqGrid[i] = new Grid();
                eqText[i] = new TextBlock();
                eqGrid[i].Name = "EQ" + (i + 1);
                eqGrid[i].Width = this.EqRadius;
                eqGrid[i].Height = this.EqRadius;
                eqText[i].Text = (i + 1).ToString();
                eqText[i].Foreground = Brushes.White;
                eqText[i].Width = this.EqRadius;
                eqText[i].Height = this.EqRadius;
                eqText[i].VerticalAlignment = VerticalAlignment.Stretch;
                eqText[i].HorizontalAlignment = HorizontalAlignment.Stretch;
                eqText[i].Padding = new Thickness(0, 3, 0, 0);
                eqText[i].TextAlignment = TextAlignment.Center;
                eqText[i].FontSize = 12;
                eqEllipse[i] = new Ellipse();
                eqEllipse[i].Name = "EQback" + (i + 1);
                eqEllipse[i].StrokeThickness = 2;
                eqEllipse[i].Stroke = Brushes.White;
                eqEllipse[i].Width = this.EqRadius;
                eqEllipse[i].Height = this.EqRadius;

                eqEllipse[i].Fill = new SolidColorBrush(colorStrokeList[i % colorStrokeList.Count]);
                eqGrid[i].Children.Add(eqEllipse[i]);
                eqGrid[i].Children.Add(eqText[i]);
                // Added in index order, before the design handles that follow, so the design
                // handles stack above these.
                this.picEqBoard.Children.Add(eqGrid[i]);
                eqValue[i] = new EQDataClass(picDate.max_freq, picDate.min_freq, picDate.max_gain, picDate.min_gain, picDate.max_qValue, picDate.min_qValue);
                //频率赋值
                eqValue[i].Freq = (picDate.max_freq - picDate.min_freq) / this.EqNum * i + picDate.min_freq;

                //增益赋值
                eqValue[i].Gain = 0;

                //Q赋值
                eqValue[i].QValue = (float)picDate.max_qValue;

                //类型
                eqValue[i].Type = 0;

                eqValue[i].Enable = false;
            }

            //初始化设计曲线端 数据
            for (int i = 0; i < 31; i++)
            {
                // All 31 design slots get a handle whatever `designEQ_num` is. Each starts
                // disabled at 0 dB and the maximum Q.
                designEQ_Grid[i] = new Grid();
                designEQ_Text[i] = new TextBlock();
                designEQ_Grid[i].Name = "EQ" + (i + 1);
                designEQ_Grid[i].Width = this.EqRadius;
                designEQ_Grid[i].Height = this.EqRadius;
                designEQ_Text[i].Text = (i + 1).ToString();
                designEQ_Text[i].Foreground = Brushes.White;
                designEQ_Text[i].Width = this.EqRadius;
                designEQ_Text[i].Height = this.EqRadius;
                designEQ_Text[i].VerticalAlignment = VerticalAlignment.Stretch;
                designEQ_Text[i].HorizontalAlignment = HorizontalAlignment.Stretch;
                designEQ_Text[i].Padding = new Thickness(0, 3, 0, 0);
                designEQ_Text[i].TextAlignment = TextAlignment.Center;
                designEQ_Text[i].FontSize = 12;
                designEQ_Ellipse[i] = new Ellipse();
                designEQ_Ellipse[i].Name = "EQback" + (i + 1);
                designEQ_Ellipse[i].StrokeThickness = 2;
                designEQ_Ellipse[i].Stroke = Brushes.White;
                designEQ_Ellipse[i].Width = this.EqRadius;
                designEQ_Ellipse[i].Height = this.EqRadius;

                // Design handles take their colour from the palette by slot index, as the editable
                // points do.
                designEQ_Ellipse[i].Fill = new SolidColorBrush(colorStrokeList[i % colorStrokeList.Count]);
                designEQ_Grid[i].Children.Add(designEQ_Ellipse[i]);
                designEQ_Grid[i].Children.Add(designEQ_Text[i]);
                // All 31 design handles are children of `picEqBoard` from construction on. Only
                // their `Visibility` changes afterwards.
                this.picEqBoard.Children.Add(designEQ_Grid[i]);
                // Starting frequencies are spaced by (max − min) / 31. With the fallback range,
                // slot 1 sits at about 19.7 + 644.5 = 664.2 Hz.
                designEQ_Value[i] = new EQDataClass(picDate.max_freq, picDate.min_freq, picDate.max_gain, picDate.min_gain, picDate.max_qValue, picDate.min_qValue);
                //频率赋值
                designEQ_Value[i].Freq = (picDate.max_freq - picDate.min_freq) / 31.0 * i + picDate.min_freq;

                //增益赋值
                designEQ_Value[i].Gain = 0;

                //Q赋值
                designEQ_Value[i].QValue = (float)picDate.max_qValue;

                //类型
                designEQ_Value[i].Type = 0;

                designEQ_Value[i].Enable = false;

                // Design handles start hidden, and `display_eq_point` decides when to show them.
                designEQ_Grid[i].Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// loadded时执行 初始化eq位置使之与InitEQ()中定义一致
        /// </summary>
        private void InitEqPosition()
        {

            // Needs the layout data from an earlier arrange. It re-places each handle from its
            // stored values, so values set before load show in the right spot.
            for (int i = 0; i < this.EqNum; i++)
            {
                double pointX = MyMethod.GetDrawFreqToX(this.Draw_Freq_Min, eqValue[i].Freq, this.Draw_Freq_Max, this.picDate.Distance_LeftToLeft, this.picDate.lineWidth);
                double pointY = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min, eqValue[i].Gain, this.picDate.Distance_TopToTop, this.picDate.Distance_BottomToTop);

                System.Windows.Controls.Canvas.SetLeft(eqGrid[i], pointX - eqGrid[i].Width * 0.5 - this.picDate.Distance_LeftToLeft);
                System.Windows.Controls.Canvas.SetTop(eqGrid[i], pointY - eqGrid[i].Height * 0.5 - this.picDate.Distance_TopToTop);
            }
        }

        /// <summary>
        /// loadded时执行 当 IIR 或 FIR 有效时 设置高通位置
        /// </summary>
        private void SetHighOrLowPassPosition()
        {
            // Markers are placed on the 0 dB line at their IIR frequency, even when `FilterType`
            // selects the FIR frequency.
            if (WithOrWithoutHighPass)
            {
                double pointX = MyMethod.GetDrawFreqToX(this.Draw_Freq_Min, highPassValue.IIRFreq, this.Draw_Freq_Max, this.picDate.Distance_LeftToLeft, this.picDate.lineWidth);
                double pointY = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min, 0, this.picDate.Distance_TopToTop, this.picDate.Distance_BottomToTop);
                System.Windows.Controls.Canvas.SetLeft(highPassGrid, pointX - highPassGrid.Width * 0.5 - this.picDate.Distance_LeftToLeft);
                System.Windows.Controls.Canvas.SetTop(highPassGrid, pointY - highPassGrid.Height * 0.5 - this.picDate.Distance_TopToTop);
            }
            if (WithOrWithoutLowPass)
            {
                double pointX = MyMethod.GetDrawFreqToX(this.Draw_Freq_Min, lowPassValue.IIRFreq, this.Draw_Freq_Max, this.picDate.Distance_LeftToLeft, this.picDate.lineWidth);
                double pointY = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min, 0, this.picDate.Distance_TopToTop, this.picDate.Distance_BottomToTop);
                System.Windows.Controls.Canvas.SetLeft(lowPassGrid, pointX - lowPassGrid.Width * 0.5 - this.picDate.Distance_LeftToLeft);
                System.Windows.Controls.Canvas.SetTop(lowPassGrid, pointY - lowPassGrid.Height * 0.5 - this.picDate.Distance_TopToTop);
            }
        }

        /// <summary>
        /// loadded时执行 初始化左右Q值端点及显示文本
        /// </summary>
        private void InitLeft_RightEQAndText()
        {
            //添加左端点             
            leftEQ = new Ellipse();
            leftEQ.Name = "leftEQ";
            // Q handles are 0.4 of `EqRadius`, 8.8 px with the default 22. Their hit radius is
            // half that, 4.4 px.
            leftEQ.Width = this.EqRadius * 0.4;
            leftEQ.Height = this.EqRadius * 0.4;
            // Hidden and parked at the board origin until a press shows them.
            leftEQ.Visibility = Visibility.Hidden;
            System.Windows.Controls.Canvas.SetLeft(leftEQ, 0);
            System.Windows.Controls.Canvas.SetTop(leftEQ, 0);
            picEqBoard.Children.Add(leftEQ);

            //添加右端点             
            rightEQ = new Ellipse();
            rightEQ.Name = "leftEQ";
            rightEQ.Width = this.EqRadius * 0.4;
            rightEQ.Height = this.EqRadius * 0.4;
            rightEQ.Visibility = Visibility.Hidden;
            System.Windows.Controls.Canvas.SetLeft(rightEQ, 0);
            System.Windows.Controls.Canvas.SetTop(rightEQ, 0);
            picEqBoard.Children.Add(rightEQ);



            //显示频率            
            eqFreqTextBlock = new TextBlock();
            eqFreqTextBlock.Name = "eqFreqText";
            eqFreqTextBlock.Height = this.EqRadius;
            // Each label is 60 px wide and `EqRadius` high. `TextDrawing` sets its text, colour
            // and position.
            eqFreqTextBlock.Width = 60;
            eqFreqTextBlock.Background = Brushes.Transparent;
            eqFreqTextBlock.Visibility = Visibility.Hidden;
            System.Windows.Controls.Canvas.SetLeft(eqFreqTextBlock, 0);
            System.Windows.Controls.Canvas.SetTop(eqFreqTextBlock, 0);
            picEqBoard.Children.Add(eqFreqTextBlock);

            //显示增益            
            eqGainTextBlock = new TextBlock();
            eqGainTextBlock.Name = "eqGainText";
            eqGainTextBlock.Height = this.EqRadius;
            eqGainTextBlock.Width = 60;
            eqGainTextBlock.Background = Brushes.Transparent;
            eqGainTextBlock.Visibility = Visibility.Hidden;
            System.Windows.Controls.Canvas.SetLeft(eqGainTextBlock, 0);
            System.Windows.Controls.Canvas.SetTop(eqGainTextBlock, 0);
            picEqBoard.Children.Add(eqGainTextBlock);

            //显示Q值            
            eqQValueTextBlock = new TextBlock();
            eqQValueTextBlock.Name = "eqFreqText";
            eqQValueTextBlock.Height = this.EqRadius;
            eqQValueTextBlock.Width = 60;
            eqQValueTextBlock.Background = Brushes.Transparent;
            eqQValueTextBlock.Visibility = Visibility.Hidden;
            System.Windows.Controls.Canvas.SetLeft(eqQValueTextBlock, 0);
            System.Windows.Controls.Canvas.SetTop(eqQValueTextBlock, 0);
            // The three labels are added after the handles present at load, so they draw above
            // them. Points added later by an `EqNum` change are appended after the labels and draw
            // above them instead.
            picEqBoard.Children.Add(eqQValueTextBlock);
        }

        /// <summary>
        /// loadded时执行 执行eq的一些赋值操作
        /// </summary>
        private void DrawPaint()
        {
            #region 标题            
            // The title is built once on the first load. A later change to `titleStr` does not
            // update it.
            titleTxt = new TextBlock();
            //设置标题是否可见
            titleTxt.Visibility = Visibility.Visible;
            //标题颜色
            titleTxt.Foreground = new SolidColorBrush(Colors.White);
            //标题字体大小
            titleTxt.FontSize = 13;
            //标题背景透明
            titleTxt.Background = Brushes.Transparent;
            //文字的填充
            titleTxt.Text = titleStr.PadLeft(5, ' ');
            //标题位置
            System.Windows.Controls.Canvas.SetLeft(titleTxt, 10);
            // A negative top places the title 16 px above `picEqBoard`'s top edge, outside the
            // board area. `PadLeft(5)` changes only titles shorter than five characters.
            System.Windows.Controls.Canvas.SetTop(titleTxt, -16);
            //加入标题区域
            picEqBoard.Children.Add(titleTxt);
            #endregion 标题

            //绘制坐标轴相关信息
            DrawCoordinate();

            //绘制曲线相关信息
            DrawCurve();
        }

        /// <summary>
        /// loadded时执行 执行坐标的绘制
        /// </summary>
        private void DrawCoordinate()
        {
            //横向线条
            List<Line> linesGain = new List<Line>();
            //横轴标注1
            List<TextBlock> leftNumText = new List<TextBlock>();
            //横轴标注2
            List<TextBlock> phaseNumText = new List<TextBlock>();
            // `i` counts the gain lines and indexes the parallel lists, while `j` is the gain
            // value in whole dB.
            int i = 0;//定义序列变量
            // Starting value for the degree labels. It advances once per row for the left label,
            // and once more per row when a phase curve exists and a right-hand label is added.
            int phaseDegree = -180;
            //纵坐标
            for (int j = (int)this.Draw_Gain_Min; j <= (int)this.Draw_Gain_Max; j += 5)
            {
                //坐标线                
                linesGain.Add(new Line());
                linesGain[i].Stroke = new SolidColorBrush(Color.FromRgb(155, 162, 166));
                linesGain[i].StrokeThickness = 1;
                // Grid lines live on `picCanvas`, so they use control coordinates with the board
                // offsets included, unlike the curve paths in `picBoard`.
                int yPos = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min, j, this.picDate.Distance_TopToTop, this.picDate.Distance_BottomToTop);
                linesGain[i].X1 = this.picDate.Distance_LeftToLeft;
                linesGain[i].X2 = this.picDate.Distance_LeftToLeft + this.picDate.lineWidth;
                linesGain[i].Y1 = linesGain[i].Y2 = yPos;

                //配置到界面上                
                picCanvas.Children.Insert(i + 1, linesGain[i]);

                //纵坐标文字
                //添加(i+1)
                leftNumText.Add(new TextBlock());
                leftNumText[i].Foreground = new SolidColorBrush(Colors.White);
                leftNumText[i].FontSize = 10;
                leftNumText[i].Width = 30;
                // The left labels show dB unless the title is exactly "Phase Curve". The gain
                // lines themselves are placed the same way in both cases.
                if (titleStr != "Phase Curve")
                {
                    // `PadLeft(5)` right-aligns short labels, so "-5dB" becomes " -5dB" and "0dB"
                    // becomes "  0dB".
                    leftNumText[i].Text = (j.ToString() + "dB").PadLeft(5, ' ');
                }
                else
                {
                    leftNumText[i].Text = (phaseDegree.ToString() + "°").PadLeft(5, ' ');
                    // The phase labels start at -180° and step by 360 divided by the number of
                    // 5-unit bands. The default range gives 10 bands, so the step is 36°.
                    phaseDegree += 360 / ((int)(this.Draw_Gain_Max - this.Draw_Gain_Min) / 5);
                }
                leftNumText[i].HorizontalAlignment = HorizontalAlignment.Right;
                leftNumText[i].TextAlignment = TextAlignment.Right;
                // Each label sits 37 px left of the board edge and 5 px above its line, inside a
                // 30 px box that right-aligns its text.
                System.Windows.Controls.Canvas.SetLeft(leftNumText[i], linesGain[i].X1 - 37);

                System.Windows.Controls.Canvas.SetTop(leftNumText[i], linesGain[i].Y1 - 5);
                // Lines and labels are inserted near the front of `picCanvas.Children`, keeping
                // them behind children that come later. Each insert pushes the earlier ones back.
                picCanvas.Children.Insert(2 * i + 1, leftNumText[i]);
                // Extra degree labels on the right edge, added only when a phase curve exists.
                if (this._withOrWithoutPhaseCurve)
                {
                    //添加(i+2)
                    phaseNumText.Add(new TextBlock());
                    phaseNumText[i].Foreground = new SolidColorBrush(Colors.White);
                    phaseNumText[i].FontSize = 10;
                    phaseNumText[i].Width = 30;


                    phaseNumText[i].Text = (phaseDegree.ToString() + "°").PadLeft(5, ' ');
                    // This shares `phaseDegree` with the left labels. In phase-title mode each
                    // right label therefore reads one step above the left label on its row.
                    phaseDegree += 360 / ((int)(this.Draw_Gain_Max - this.Draw_Gain_Min) / 5);

                    phaseNumText[i].HorizontalAlignment = HorizontalAlignment.Left;
                    phaseNumText[i].TextAlignment = TextAlignment.Right;
                    System.Windows.Controls.Canvas.SetLeft(phaseNumText[i], linesGain[i].X2 + 2);

                    System.Windows.Controls.Canvas.SetTop(phaseNumText[i], linesGain[i].Y2 - 6);
                    picCanvas.Children.Insert(2 * i + 2, phaseNumText[i]);
                }
                i++;
            }


            //left 
            Line leftLine = new Line();
            leftLine.Stroke = new SolidColorBrush(Color.FromRgb(155, 162, 166));
            leftLine.X1 = leftLine.X2 = this.picDate.Distance_LeftToLeft;
            leftLine.Y1 = this.picDate.Distance_TopToTop;
            leftLine.Y2 = this.picDate.Distance_BottomToTop;
            // The two border lines go in at indexes 1 and 2, ahead of the gain lines inserted
            // earlier.
            picCanvas.Children.Insert(1, leftLine);
            //right
            Line rightLine = new Line();
            rightLine.Stroke = new SolidColorBrush(Color.FromRgb(155, 162, 166));
            rightLine.X1 = rightLine.X2 = this.picDate.Distance_LeftToLeft + picDate.lineWidth;
            rightLine.Y1 = this.picDate.Distance_TopToTop;
            rightLine.Y2 = this.picDate.Distance_BottomToTop;
            picCanvas.Children.Insert(2, rightLine);

            List<Line> linesFreq = new List<Line>();
            List<TextBlock> freqNumText = new List<TextBlock>();
            // One vertical line per `FreqLine` entry, 28 in all, each spanning the board from top
            // to bottom at the x given by `GetDrawFreqToX`.
            for (int j = 0; j < FreqLine.Length; j++)
            {
                //坐标线                
                linesFreq.Add(new Line());
                linesFreq[j].Stroke = new SolidColorBrush(Color.FromRgb(155, 162, 166));
                linesFreq[j].StrokeThickness = 1;
                int xPos = MyMethod.GetDrawFreqToX(this.Draw_Freq_Min, FreqLine[j], this.Draw_Freq_Max, this.picDate.Distance_LeftToLeft, this.picDate.lineWidth);
                linesFreq[j].X1 = xPos;
                linesFreq[j].Y1 = this.picDate.Distance_TopToTop;
                linesFreq[j].X2 = xPos;
                linesFreq[j].Y2 = this.picDate.Distance_BottomToTop;

                //配置到界面上                
                picCanvas.Children.Insert(j + 2, linesFreq[j]);
                for (int k = 0; k < FreqUnit_Tagging.Length; k++)
                {
                    // `FreqUnit_Tagging` lists the indexes of `FreqLine` that get a label: 20, 50,
                    // 100, 200 and 500 Hz, and 1k, 2k, 5k, 10k and 20 kHz.
                    if (j == FreqUnit_Tagging[k])
                    {
                        //横坐标文字
                        freqNumText.Add(new TextBlock());
                        freqNumText[k].Foreground = new SolidColorBrush(Colors.White);
                        freqNumText[k].FontSize = 10;
                        freqNumText[k].Text = FreqUnit[j].ToString();
                        // Labels start 10 px left of their line and 5 px below the board's bottom
                        // edge.
                        System.Windows.Controls.Canvas.SetLeft(freqNumText[k], linesFreq[j].X2 - 10);
                        System.Windows.Controls.Canvas.SetTop(freqNumText[k], linesFreq[j].Y2 + 5);
                        picCanvas.Children.Insert(j + 1, freqNumText[k]);
                    }
                }
            }
        }

        /// <summary>
        /// loadded时执行 执行曲线的Path相关的配置
        /// </summary>
        private void DrawCurve()
        {
            // The curve paths are added only when there is something to edit: EQ handles or a pass
            // marker.
            if (eqGrid.Length != 0 || WithOrWithoutHighPass || WithOrWithoutLowPass)
            {
                // The paths are added only if missing, so repeated calls add nothing.
                if (!picBoard.Children.Contains(Source_Spec_Path)) picBoard.Children.Add(Source_Spec_Path);
                if (!picBoard.Children.Contains(Target_Spec_Path)) picBoard.Children.Add(Target_Spec_Path);
                if (!picBoard.Children.Contains(Import_Target_Path)) picBoard.Children.Add(Import_Target_Path);
                if (!picBoard.Children.Contains(Design_Target_Path)) picBoard.Children.Add(Design_Target_Path);
                if (!picBoard.Children.Contains(AutoEQ_Target_Path)) picBoard.Children.Add(AutoEQ_Target_Path);
                if (!picBoard.Children.Contains(AutoEQ_Design_Path)) picBoard.Children.Add(AutoEQ_Design_Path);
                if (!picBoard.Children.Contains(Final_Spec_Path)) picBoard.Children.Add(Final_Spec_Path);
            }
        }

        /// <summary>
        ///  为类型匹配对应的类型
        /// </summary>
        /// <param name="windowCode"></param>
        /// <returns></returns>
        private int SetWinType(int windowCode)
        {
            int res = 0;
            // Codes 0 to 3 map to themselves and 4 maps to 5. Any other code gives 0.
            switch (windowCode)
            {
                case 0:
                    res = 0;
                    break;
                case 1:
                    res = 1;
                    break;
                case 2:
                    res = 2;
                    break;
                case 3:
                    res = 3;
                    break;
                case 4:
                    res = 5;
                    break;
            }
            return res;
        }

        #region 其他函数
        /// <summary>
        /// 调整颜色亮度
        /// </summary>
        /// <param name="color">原颜色</param>
        /// <param name="correctionFactor">小于0变暗 大于0变亮</param>
        /// <returns></returns>
        public static Color ChangeColorBrightness(Color color, double correctionFactor)
        {
            // `correctionFactor` must be between -1 and 1. Outside that range a channel leaves 0
            // to 255 and `Convert.ToByte` throws `OverflowException`.
            double red = color.R;
            double green = color.G;
            double blue = color.B;

            // A negative factor scales the channels toward black, so -0.5 turns 200 into 100. A
            // positive factor moves them toward white, so 0.5 turns 100 into 177.5, which rounds
            // to 178.
            if (correctionFactor < 0)
            {
                // For −0.25 the multiplier becomes 0.75, so a channel of 200 turns into 150.
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                // The gap to 255 is closed by the factor, so 1.0 gives pure white and 0 leaves the
                // colour unchanged.
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }

            // `Convert.ToByte(double)` rounds to the nearest integer, with halves going to the
            // even neighbour, before its range check. Alpha is copied unchanged.
            return Color.FromArgb(color.A, Convert.ToByte(red), Convert.ToByte(green), Convert.ToByte(blue));
        }

        /// <summary>
        /// 根据当前曲线种类显示或隐藏EQ点
        /// </summary>
        public void display_eq_point()
        {

            // Curve type 1 shows the editable EQ points; type 2 shows the design points. A handle
            // is shown only when it is enabled, the count check passes, and the matching curve
            // switch is on. Hidden handles also clear the Q handles and labels unless a drag is
            // active.
            if (this.curCurveType == 1)
            {
                #region 对应curveType是source / target 的时候,需要获取design 的坐标信息
                for (int i = 0; i < designEQ_num; i++)
                {
                    if (designEQ_Value[i].Enable && curDesignEqNum < designEQ_num && autoeqDesignCurveSwitch && this.curCurveType == 2)
                    {
                        myEqDrawBoard.designEQ_Grid[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.designEQ_Text[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.designEQ_Ellipse[i].Visibility = Visibility.Visible;
                    }
                    else
                    {
                        myEqDrawBoard.designEQ_Grid[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.designEQ_Ellipse[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.designEQ_Text[i].Visibility = Visibility.Hidden;
                        if (!isTouch && !designEQ_MouseDown[i] && (!designEQ_left_MouseDown[i] || !designEQ_right_MouseDown[i]))
                        {
                            LeftAndRightEQDrawing(0, 0, false);
                            TextDrawing(null, 0, 0, false);
                        }
                    }
                }
                #endregion 对应curveType是source / target 的时候,需要获取design 的坐标信息
                    #region 对应curveType是source / target 的时候,需要获取filter type 的坐标信息
                for (int i = 0; i < EqNum; i++)
                {
                    // The count test compares `curTargetEqNum` with `EqNum` and does not depend on
                    // i, so it shows or hides all enabled points together.
                    if (eqValue[i].Enable && curTargetEqNum < EqNum && designTargetCurveSwitch && this.curCurveType == 1)
                    {
                        myEqDrawBoard.eqGrid[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.eqText[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.eqEllipse[i].Visibility = Visibility.Visible;
                    }
                    else
                    {
                        myEqDrawBoard.eqGrid[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.eqEllipse[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.eqText[i].Visibility = Visibility.Hidden;
                        if (!isTouch && !eq_MouseDown[i] && (!left_MouseDown[i] || !right_MouseDown[i]))
                        {
                            LeftAndRightEQDrawing(0, 0, false);
                            TextDrawing(null, 0, 0, false);
                        }
                    }
                }
                #endregion 对应curveType是source / target 的时候,需要获取filter type 的坐标信息
            }
            else
            {
                #region 对应curveType是autoEQ后的坐标信息
                // Outside type 1, the editable handles always take the hidden path, because their
                // condition also requires `curCurveType == 1`.
                for (int i = 0; i < EqNum; i++)
                {
                    if (eqValue[i].Enable && curTargetEqNum < EqNum && designTargetCurveSwitch && this.curCurveType == 1)
                    {
                        myEqDrawBoard.eqGrid[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.eqText[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.eqEllipse[i].Visibility = Visibility.Visible;
                    }
                    else
                    {
                        myEqDrawBoard.eqGrid[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.eqEllipse[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.eqText[i].Visibility = Visibility.Hidden;
                        if ((!isTouch && !eq_MouseDown[i]) && (!left_MouseDown[i] || !right_MouseDown[i]))
                        {
                            LeftAndRightEQDrawing(0, 0, false);
                            TextDrawing(null, 0, 0, false);
                        }
                    }
                }
                // Design handles are shown only for curve type 2, so types 0 and 3 hide them too.
                for (int i = 0; i < designEQ_num; i++)
                {
                    if (designEQ_Value[i].Enable && curDesignEqNum < designEQ_num && autoeqDesignCurveSwitch && this.curCurveType == 2)
                    {
                        myEqDrawBoard.designEQ_Grid[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.designEQ_Text[i].Visibility = Visibility.Visible;
                        myEqDrawBoard.designEQ_Ellipse[i].Visibility = Visibility.Visible;
                    }
                    else
                    {
                        myEqDrawBoard.designEQ_Grid[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.designEQ_Ellipse[i].Visibility = Visibility.Hidden;
                        myEqDrawBoard.designEQ_Text[i].Visibility = Visibility.Hidden;
                        if ((!isTouch && !designEQ_MouseDown[i]) && (!designEQ_left_MouseDown[i] || !designEQ_right_MouseDown[i]))
                        {
                            LeftAndRightEQDrawing(0, 0, false);
                            TextDrawing(null, 0, 0, false);
                        }
                    }
                }
                #endregion 对应curveType是autoEQ后的坐标信息
            }
        }

        /// <summary>
        ///  设置暗渐变颜色
        /// </summary>
        /// <param name="orig"></param>
        /// <returns></returns>
        public Color Color_Dark_Alpha(Color orig)
        {
            // Each channel keeps 85% of its value (200 becomes 170), and alpha is fixed at 162 so
            // dimmed curves stay partly transparent.
            var red = orig.R * 0.85;
            var green = orig.G * 0.85;
            var blue = orig.B * 0.85;
            return Color.FromArgb(162, Convert.ToByte(red), Convert.ToByte(green), Convert.ToByte(blue));
        }


        /// <summary>
        /// update path data & path visibility & path color when curveType changes
        /// </summary>
        public void update_path_display()
        {
            // Visibility comes only from the switches. The curve type below decides which curve is
            // highlighted.
            this.Source_Spec_Path.Visibility = this.sourceCurveSwitch == true ? Visibility.Visible : Visibility.Hidden;
            this.Import_Target_Path.Visibility = this.importTargetCurveSwitch == true ? Visibility.Visible : Visibility.Hidden;
            this.Design_Target_Path.Visibility = this.designTargetCurveSwitch == true ? Visibility.Visible : Visibility.Hidden;
            this.Target_Spec_Path.Visibility = this.targetCurveSwitch == true ? Visibility.Visible : Visibility.Hidden;
            this.AutoEQ_Design_Path.Visibility = this.autoeqDesignCurveSwitch == true ? Visibility.Visible : Visibility.Hidden;
            this.AutoEQ_Target_Path.Visibility = this.autoeqTargetCurveSwitch == true ? Visibility.Visible : Visibility.Hidden;
            this.Final_Spec_Path.Visibility = this.finalCurveSwitch == true ? Visibility.Visible : Visibility.Hidden;

            // The selected type is drawn in full colour at 2.5 px and all other curves are
            // darkened at 1.5 px. Type 0 highlights source, 1 target, 2 AutoEQ design and 3 final.
            // Other values keep the previous strokes.
            switch (this.curCurveType)
            {
                case 0:
                    
                    this.Source_Spec_Path.Stroke = new SolidColorBrush(UserAFIRDrawBoardControl.sourceCurveColor);
                    this.Source_Spec_Path.StrokeThickness = 2.5;
                    
                    this.Import_Target_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.importTargetCurveColor));
                    this.Import_Target_Path.StrokeThickness = 1.5;

                    // The import, design-target and AutoEQ-target curves are never highlighted:
                    // every case draws them dimmed at 1.5 px.
                    this.Design_Target_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.designTargetCurveColor));
                    this.Design_Target_Path.StrokeThickness = 1.5;

                    
                    this.Target_Spec_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.targetCurveColor));
                    this.Target_Spec_Path.StrokeThickness = 1.5;

                    this.AutoEQ_Design_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.autoeqDesignCurveColor));
                    this.AutoEQ_Design_Path.StrokeThickness = 1.5;

                    
                    this.AutoEQ_Target_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.autoeqTargetCurveColor));
                    this.AutoEQ_Target_Path.StrokeThickness = 1.5;

                    
                    this.Final_Spec_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.finalCurveColor));
                    this.Final_Spec_Path.StrokeThickness = 1.5;
                    
                    break;
                 
                case 1:
                    
                    this.Source_Spec_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.sourceCurveColor));
                    this.Source_Spec_Path.StrokeThickness = 1.5;
                    
                    this.Import_Target_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.importTargetCurveColor));
                    this.Import_Target_Path.StrokeThickness = 1.5;

                    this.Design_Target_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.designTargetCurveColor));
                    this.Design_Target_Path.StrokeThickness = 1.5;

                    
                    this.Target_Spec_Path.Stroke = new SolidColorBrush(UserAFIRDrawBoardControl.targetCurveColor);
                    this.Target_Spec_Path.StrokeThickness = 2.5;

                    this.AutoEQ_Design_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.autoeqDesignCurveColor));
                    this.AutoEQ_Design_Path.StrokeThickness = 1.5;

                    
                    this.AutoEQ_Target_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.autoeqTargetCurveColor));
                    this.AutoEQ_Target_Path.StrokeThickness = 1.5;

                    
                    this.Final_Spec_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.finalCurveColor));
                    this.Final_Spec_Path.StrokeThickness = 1.5;
                    
                    break;
                 
                case 2:
                    
                    this.Source_Spec_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.sourceCurveColor));
                    this.Source_Spec_Path.StrokeThickness = 1.5;
                    
                    this.Import_Target_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.importTargetCurveColor));
                    this.Import_Target_Path.StrokeThickness = 1.5;

                    this.Design_Target_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.designTargetCurveColor));
                    this.Design_Target_Path.StrokeThickness = 1.5;

                    
                    this.Target_Spec_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.targetCurveColor));
                    this.Target_Spec_Path.StrokeThickness = 1.5;

                    this.AutoEQ_Design_Path.Stroke = new SolidColorBrush(UserAFIRDrawBoardControl.autoeqDesignCurveColor);
                    this.AutoEQ_Design_Path.StrokeThickness = 2.5;

                    
                    this.AutoEQ_Target_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.autoeqTargetCurveColor));
                    this.AutoEQ_Target_Path.StrokeThickness = 1.5;

                    
                    this.Final_Spec_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.finalCurveColor));
                    this.Final_Spec_Path.StrokeThickness = 1.5;
                    
                    break;
                 
                case 3:
                    
                    this.Source_Spec_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.sourceCurveColor));
                    this.Source_Spec_Path.StrokeThickness = 1.5;
                    
                    this.Import_Target_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.importTargetCurveColor));
                    this.Import_Target_Path.StrokeThickness = 1.5;

                    this.Design_Target_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.designTargetCurveColor));
                    this.Design_Target_Path.StrokeThickness = 1.5;

                    
                    this.Target_Spec_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.targetCurveColor));
                    this.Target_Spec_Path.StrokeThickness = 1.5;

                    this.AutoEQ_Design_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.autoeqDesignCurveColor));
                    this.AutoEQ_Design_Path.StrokeThickness = 1.5;

                    
                    this.AutoEQ_Target_Path.Stroke = new SolidColorBrush(this.Color_Dark_Alpha(UserAFIRDrawBoardControl.autoeqTargetCurveColor));
                    this.AutoEQ_Target_Path.StrokeThickness = 1.5;

                    
                    this.Final_Spec_Path.Stroke = new SolidColorBrush(UserAFIRDrawBoardControl.finalCurveColor);
                    this.Final_Spec_Path.StrokeThickness = 2.5;
                    
                    break;
                 
                default:
                    break;
            }
        }


        /// <summary>
        /// 画叠加数据
        /// </summary>
        public void Onpaint()
        {

            // Same summation as `OnRender`, but it covers all eight filter types and writes to
            // `eqPath`.
            Point[] pt = new Point[this.picDate.lineWidth];
            Point[] ptPhase = new Point[this.picDate.lineWidth];


            // Rows are sized by `EqNum`. A count of 0 leaves every sum at 0 dB and gives a flat
            // curve on the 0 dB line.
            double[][] drawEQLine = new double[EqNum][];
            double[][] drawPhaseLine = new double[EqNum][];
            double[] gain = new double[this.picDate.lineWidth];
            double[] phase = new double[this.picDate.lineWidth];

            for (int i = 0; i < EqNum; i++)
            {
                drawEQLine[i] = new double[this.picDate.lineWidth];
                drawPhaseLine[i] = new double[this.picDate.lineWidth];
            }

            float[] Q_scale = new float[this.EqNum];
            for (int i = 0; i < this.EqNum; i++)
            {
                //左右EQ间的线
                if (!isTouch && leftEQ != null && rightEQ != null)
                {
                    LeftAndRightEQDrawing(0, 0, false);
                    TextDrawing(new EQDataClass(this.picDate.max_freq,
                                                  this.picDate.min_freq,
                                                  this.picDate.max_gain,
                                                  this.picDate.min_gain,
                                                  this.picDate.max_qValue,
                                                  this.picDate.min_qValue), 0, 0, false);
                }


                // eq 移动时 不改变位置 否则 进行位置刷新
                if (!eqGrid[i].IsMouseCaptured)
                {
                    double point_x = MyMethod.GetDrawFreqToX(Draw_Freq_Min, eqValue[i].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                    double point_y = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, eqValue[i].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                    point_x = point_x - eqGrid[i].Width * 0.5;
                    point_y = point_y - eqGrid[i].Height * 0.5;


                    System.Windows.Controls.Canvas.SetLeft(eqGrid[i], point_x - picDate.Distance_LeftToLeft);
                    System.Windows.Controls.Canvas.SetTop(eqGrid[i], point_y - picDate.Distance_TopToTop);
                }

                // Only enabled points go on to the filter drawers below.
                if (!eqValue[i].Enable)
                    continue;
                // 转换Q值
                Q_scale[i] = (DataTransform.QValueValueToScale(eqValue[i].QValue) * 0.01f) + 0.05f;
                // `alpha_0` feeds only the two all-pass drawers, types 5 and 6. With a scale of
                // 1.05 it is 2^0.525 / (2^1.05 − 1) ≈ 1.439 / 1.070 ≈ 1.34.
                double alpha_0 = Math.Pow(2.0, Q_scale[i] * 0.5) / (Math.Pow(2.0, Q_scale[i]) - 1.0);
                int slope = 8 + eqValue[i].Slope;
                byte type = eqValue[i].Type;

                switch (type)
                {

                    case 0:
                        MyMethod.PEQ_Filter_Draw(drawEQLine[i], this.picDate.wholeFreq,
                                                 this.picDate.lineWidth, type,
                                                 (float)eqValue[i].Freq, (float)eqValue[i].Gain,
                                                 Q_scale[i], this.picDate.Hz);
                        MyMethod.PEQ_Phase_Draw(drawPhaseLine[i], this.picDate.wholeFreq,
                                                this.picDate.lineWidth, type,
                                                (float)eqValue[i].Freq, (float)eqValue[i].Gain,
                                                Q_scale[i], this.picDate.Hz);
                        break;
                    case 1:
                    case 2:
                        // High and low shelves share one call and are told apart by the `type`
                        // byte. No Q is passed, which matches the label code showing a slope in
                        // place of Q for these types.
                        MyMethod.HL_Shelf_Filter_Draw(drawEQLine[i], this.picDate.wholeFreq,
                                                      this.picDate.lineWidth, type, slope,
                                                      (float)eqValue[i].Freq, (float)eqValue[i].Gain,
                                                      this.picDate.Hz);
                        MyMethod.HL_Shelf_Phase_Draw(drawPhaseLine[i], this.picDate.wholeFreq,
                                                     this.picDate.lineWidth, type, slope,
                                                     (float)eqValue[i].Freq, (float)eqValue[i].Gain,
                                                     this.picDate.Hz);
                        break;
                    case 3:
                        // Band-pass and band-stop take the raw `QValue`, not the scaled one, and
                        // no gain. The drag code also pins their gain to 0.
                        MyMethod.BiqaudBandPass_Draw(drawEQLine[i], this.picDate.wholeFreq,
                                                     this.picDate.lineWidth, (float)eqValue[i].Freq, (float)eqValue[i].QValue,
                                                     this.picDate.Hz);
                        MyMethod.BiqaudBandPass_Phase_Draw(drawPhaseLine[i], this.picDate.wholeFreq,
                                                           this.picDate.lineWidth, (float)eqValue[i].Freq, (float)eqValue[i].QValue,
                                                           this.picDate.Hz);
                        break;
                    case 4:
                        MyMethod.BiqaudBandStop_Draw(drawEQLine[i], this.picDate.wholeFreq,
                                                     this.picDate.lineWidth, (float)eqValue[i].Freq, (float)eqValue[i].QValue,
                                                     this.picDate.Hz);
                        MyMethod.BiqaudBandStop_Phase_Draw(drawPhaseLine[i], this.picDate.wholeFreq,
                                                           this.picDate.lineWidth, (float)eqValue[i].Freq, (float)eqValue[i].QValue,
                                                           this.picDate.Hz);
                        break;
                    // All-pass types only affect phase, so their gain row stays zero.
                    case 5:
                        // Gain is passed here, although the drag code pins all-pass gain to 0 dB.
                        MyMethod.ALLPASS_FirstOrder_Phase_Draw(drawPhaseLine[i], this.picDate.wholeFreq,
                                                               this.picDate.lineWidth, 0, (float)eqValue[i].Freq, (float)eqValue[i].Gain,
                                                               (float)alpha_0, this.picDate.Hz);
                        break;
                    case 6:
                        MyMethod.ALLPASS_SecondOrder_Phase_Draw(drawPhaseLine[i], this.picDate.wholeFreq,
                                                                this.picDate.lineWidth, 0, (float)eqValue[i].Freq, (float)eqValue[i].Gain,
                                                                (float)alpha_0, this.picDate.Hz);
                        break;
                    case 7:
                        // Notch uses the raw Q and the gain, which the drag code keeps at 0 dB or
                        // below.
                        MyMethod.Notch_Filter_Draw(drawEQLine[i], this.picDate.wholeFreq,
                                                this.picDate.lineWidth, type,
                                                (float)eqValue[i].Freq, (float)eqValue[i].Gain,
                                                (float)eqValue[i].QValue, this.picDate.Hz);
                        MyMethod.Notch_Phase_Draw(drawPhaseLine[i], this.picDate.wholeFreq,
                                                  this.picDate.lineWidth, type,
                                                  (float)eqValue[i].Freq, (float)eqValue[i].Gain,
                                                  (float)eqValue[i].QValue, this.picDate.Hz);
                        break;
                    // Unknown type codes draw nothing, so their rows add zero to the sum.
                    default:
                        break;
                }
            }

            for (int i = 0; i < this.picDate.lineWidth; i++)
            {
                //X轴对应数值
                pt[i].X = i;
                ptPhase[i].X = i;
                //y轴对应error数据
                for (int j = 0; j < this.EqNum; j++)
                {
                    gain[i] += drawEQLine[j][i];
                    phase[i] += drawPhaseLine[j][i];
                }
                //y轴对应数据归一化
                pt[i].Y = MyCommonFiles.MyMethods.MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min,
                                gain[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                pt[i].Y -= picDate.Distance_TopToTop;

                //y轴对应数据归一化
                ptPhase[i].Y = MyCommonFiles.MyMethods.MyMethod.GetDrawPhaseToY(this.picDate.phase_Max, this.picDate.phase_Min,
                                phase[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                ptPhase[i].Y -= picDate.Distance_TopToTop;
            }
            #region Smooth path
            // 定义线性平滑5点
            // 将PT复制到smoothedPoints中
            List<Point> smoothedPoints = pt.ToList();

            //对smoothedPoints中的点根据算法进行平滑
            smoothedPoints = linearSmooth5(smoothedPoints);
            //把smoothedPoints中的点拷贝会pt
            pt = smoothedPoints.ToArray();

            #endregion

            /*定义一个PathFigure它包含path面和connected segments*/
            PathFigure pFig = new PathFigure();

            //connected lineSegment
            //定义segment的起始点
            pFig.StartPoint = pt[0];
            for (int i = 0; i < this.picDate.lineWidth; i++)
            {
                BezierSegment pBSeg;
                // 贝塞尔曲线
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    pBSeg = new BezierSegment(pt[i - 1], pt[i], pt[i + 1], true);
                }
                else
                    pBSeg = new BezierSegment(pt[i], pt[i], pt[i], true);

                //curve如果与相邻的curve方向一致,可以设置该参数为true, 使转弯更圆滑一些
                pBSeg.IsSmoothJoin = true;
                pFig.Segments.Add(pBSeg);

            }

            // create a PathGeometry 根据pathFigure画一条线段集合
            PathFigureCollection pFigC = new PathFigureCollection();
            pFigC.Clear();
            pFigC.Add(pFig);
            PathGeometry pGeo = new PathGeometry(pFigC);

            // `Onpaint` writes `eqPath`, while `OnRender` writes `Design_Target_Path` or
            // `AutoEQ_Design_Path`. Both then refill the same `shadowPath`.
            eqPath.Data = pGeo;

            FillShadow(pFig, pt);

            // Visibility is refreshed after the path is rebuilt, so the handles follow the new
            // `Enable` flags.
            display_eq_point();
        }

        /// <summary>
        /// ChangeBoardSourceCurve
        /// </summary>
        /// <param name="inportData">result_sarray</param>
        public void ChangeBoardSourceCurve(double[] inportData)
        {

            //初始化 FIR IIR 分隔数据

            MyMethod.InitiirWeight(this.picDate.wholeFreq, this.picDate.lineWidth,
                                                        this.SamplingFrequency);
            // Each input array must hold at least `lineWidth` values, because one value is read
            // per pixel column.
            Point[] pt = new Point[this.picDate.lineWidth];
            // Phase mode is fixed at construction from the title, so the same array is read as dB
            // or as degrees depending on how the control was created.
            if (PhaseMode == 0)
            {
                for (int i = 0; i < this.picDate.lineWidth; i++)
                {
                    //X轴对应数值
                    pt[i].X = i;
                    //y轴对应数据归一化--- design Curve
                    pt[i].Y = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min,
                                    inportData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt[i].Y -= picDate.Distance_TopToTop;
                }
            }
            else
            {
                for (int i = 0; i < this.picDate.lineWidth; i++)
                {
                    //X轴对应数值
                    pt[i].X = i;
                    //y轴对应数据归一化---  phase Curve
                    pt[i].Y = MyMethod.GetDrawPhaseToY(this.picDate.phase_Max, this.picDate.phase_Min,
                                    inportData[i] * Math.PI / 180, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    // In phase mode a value of 90° becomes π/2 ≈ 1.571 rad before it is mapped
                    // against the ±π limits.
                    pt[i].Y -= picDate.Distance_TopToTop;
                }
            }

            /*定义一个PathFigure它包含path面和connected segments*/
            PathFigure pFig = new PathFigure();

            //connected lineSegment
            //定义segment的起始点
            pFig.StartPoint = pt[0];
            // Host curves are not smoothed. Unlike the computed EQ sums, they go straight into the
            // Bezier chain.
            for (int i = 0; i < this.picDate.lineWidth; i++)
            {
                BezierSegment pBSeg;
                // 贝塞尔曲线
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    pBSeg = new BezierSegment(pt[i - 1], pt[i], pt[i + 1], true);
                }
                else
                    pBSeg = new BezierSegment(pt[i], pt[i], pt[i], true);

                //curve如果与相邻的curve方向一致,可以设置该参数为true, 使转弯更圆滑一些
                pBSeg.IsSmoothJoin = true;
                pFig.Segments.Add(pBSeg);
            }

            // create a PathGeometry 根据pathFigure画一条线段集合
            PathFigureCollection pFigC = new PathFigureCollection();

            pFigC.Clear();
            pFigC.Add(pFig);
            PathGeometry pGeo = new PathGeometry(pFigC);
            // No shadow is built here, so `shadowPath` keeps whatever the last render produced.
            Source_Spec_Path.Data = pGeo;
            // Handle visibility is refreshed after each host update, using the current `Enable`
            // flags and switches.
            display_eq_point();
        }

        /// <summary>
        /// ChangeBoardTargetCurve
        /// </summary>
        /// <param name="inportData">design</param>
        /// <param name="designData">import + design</param>
        /// <param name="targetData">total curver</param>
        public void ChangeBoardTargetCurve(double[] inportData, double[] designData, double[] targetData)
        {

            //初始化 FIR IIR 分隔数据
            MyMethod.InitiirWeight(this.picDate.wholeFreq, this.picDate.lineWidth, this.SamplingFrequency);
            // All three arrays must hold at least `lineWidth` values. Each is mapped the same way
            // and goes to its own path.
            Point[] pt_import = new Point[this.picDate.lineWidth];
            Point[] pt_design = new Point[this.picDate.lineWidth];
            Point[] pt_target = new Point[this.picDate.lineWidth];

            if (PhaseMode == 0)
            {
                for (int i = 0; i < this.picDate.lineWidth; i++)
                {
                    //X轴对应数值
                    pt_import[i].X = i;
                    pt_design[i].X = i;
                    pt_target[i].X = i;
                    //y轴对应数据归一化 --- import Target Curve                    
                    pt_import[i].Y = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min,
                                    inportData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt_import[i].Y -= picDate.Distance_TopToTop;
                    //y轴对应数据归一化 --- design Target Curve                    
                    pt_design[i].Y = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min,
                                    designData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt_design[i].Y -= picDate.Distance_TopToTop;

                    //y轴对应数据归一化 --- total Target Curve
                    pt_target[i].Y = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min,
                                    targetData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt_target[i].Y -= picDate.Distance_TopToTop;
                }

            }
            else
            {
                for (int i = 0; i < this.picDate.lineWidth; i++)
                {
                    //X轴对应数值
                    pt_import[i].X = i;
                    pt_design[i].X = i;
                    pt_target[i].X = i;

                    //y轴对应数据归一化 --- phase Curve
                    pt_import[i].Y = MyMethod.GetDrawPhaseToY(this.picDate.phase_Max, this.picDate.phase_Min,
                                    inportData[i] * Math.PI / 180, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt_import[i].Y -= picDate.Distance_TopToTop;

                    //y轴对应数据归一化 --- phase Curve
                    pt_design[i].Y = MyMethod.GetDrawPhaseToY(this.picDate.phase_Max, this.picDate.phase_Min,
                                    designData[i] * Math.PI / 180, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt_design[i].Y -= picDate.Distance_TopToTop;

                    //y轴对应数据归一化--- phase Curve
                    pt_target[i].Y = MyMethod.GetDrawPhaseToY(this.picDate.phase_Max, this.picDate.phase_Min,
                                    targetData[i] * Math.PI / 180, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt_target[i].Y -= picDate.Distance_TopToTop;
                }
            }


            /*定义一个PathFigure它包含path面和connected segments*/
            PathFigure pFig = new PathFigure();
            //定义segment的起始点
            pFig.StartPoint = pt_import[0];

            //connected lineSegment
            for (int i = 0; i < this.picDate.lineWidth; i++)
            {
                BezierSegment pBSeg;
                // 贝塞尔曲线
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    pBSeg = new BezierSegment(pt_import[i - 1], pt_import[i], pt_import[i + 1], true);
                }
                else
                    pBSeg = new BezierSegment(pt_import[i], pt_import[i], pt_import[i], true);

                //curve如果与相邻的curve方向一致,可以设置该参数为true, 使转弯更圆滑一些
                pBSeg.IsSmoothJoin = true;
                pFig.Segments.Add(pBSeg);
            }

            // create a PathGeometry 根据pathFigure画一条线段集合
            PathFigureCollection pFigC = new PathFigureCollection();
            pFigC.Clear();
            pFigC.Add(pFig);
            PathGeometry pGeo = new PathGeometry(pFigC);
            // First of three paths: the import array goes to `Import_Target_Path`.
            Import_Target_Path.Data = pGeo;



            PathFigure pFig_design = new PathFigure();
            pFig_design.StartPoint = pt_design[0];
            for (int i = 0; i < this.picDate.lineWidth; i++)
            {
                BezierSegment pBSeg_design;
                // 贝塞尔曲线
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    pBSeg_design = new BezierSegment(pt_design[i - 1], pt_design[i], pt_design[i + 1], true);
                }
                else
                    pBSeg_design = new BezierSegment(pt_design[i], pt_design[i], pt_design[i], true);

                //curve如果与相邻的curve方向一致,可以设置该参数为true, 使转弯更圆滑一些
                pBSeg_design.IsSmoothJoin = true;
                pFig_design.Segments.Add(pBSeg_design);
            }

            PathFigureCollection pFigC_design = new PathFigureCollection();
            pFigC_design.Clear();
            pFigC_design.Add(pFig_design);
            PathGeometry pGeo_design = new PathGeometry(pFigC_design);
            Design_Target_Path.Data = pGeo_design;

            // The combined array goes to `Target_Spec_Path`.
            PathFigure pFig_target = new PathFigure();
            pFig_target.StartPoint = pt_target[0];
            for (int i = 0; i < this.picDate.lineWidth; i++)
            {
                BezierSegment pBSeg_target;
                // 贝塞尔曲线
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    pBSeg_target = new BezierSegment(pt_target[i - 1], pt_target[i], pt_target[i + 1], true);
                }
                else
                    pBSeg_target = new BezierSegment(pt_target[i], pt_target[i], pt_target[i], true);

                //curve如果与相邻的curve方向一致,可以设置该参数为true, 使转弯更圆滑一些
                pBSeg_target.IsSmoothJoin = true;
                pFig_target.Segments.Add(pBSeg_target);
            }

            PathFigureCollection pFigC_target = new PathFigureCollection();
            pFigC_target.Clear();
            pFigC_target.Add(pFig_target);
            PathGeometry pGeo_target = new PathGeometry(pFigC_target);
            Target_Spec_Path.Data = pGeo_target;

            display_eq_point();
        }

        /// <summary>
        /// ChangeBoardAutoEqCurve
        /// </summary>
        /// <param name="designData">AutoEQ 后</param>
        /// <param name="targetData">final curve 后</param>
        public void ChangeBoardAutoEQCurve(double[] designData, double[] targetData)
        {

            //初始化 FIR IIR 分隔数据
            MyMethod.InitiirWeight(this.picDate.wholeFreq, this.picDate.lineWidth,
                                                        this.SamplingFrequency);

            // Two arrays are read: `designData` goes to `AutoEQ_Design_Path` and `targetData` to
            // `AutoEQ_Target_Path`.
            Point[] pt_target = new Point[this.picDate.lineWidth];

            Point[] pt_design = new Point[this.picDate.lineWidth];
            if (PhaseMode == 0)
            {
                for (int i = 0; i < this.picDate.lineWidth; i++)
                {
                    //X轴对应数值
                    pt_design[i].X = i;
                    pt_target[i].X = i;

                    // y轴对应数据归一化 --- AutoEq design 后 Curve
                    pt_design[i].Y = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min,
                                    designData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt_design[i].Y -= picDate.Distance_TopToTop;

                    //y轴对应数据归一化 --- final 后 Curve
                    pt_target[i].Y = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min,
                                    targetData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt_target[i].Y -= picDate.Distance_TopToTop;
                }
            }
            else
            {
                for (int i = 0; i < this.picDate.lineWidth; i++)
                {
                    //X轴对应数值
                    pt_design[i].X = i;
                    pt_target[i].X = i;

                    // y轴对应数据归一化 --- AutoEq design 后 Curve
                    pt_design[i].Y = MyMethod.GetDrawPhaseToY(this.picDate.phase_Max, this.picDate.phase_Min,
                                    designData[i] * Math.PI / 180, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt_design[i].Y -= picDate.Distance_TopToTop;

                    //y轴对应数据归一化 --- final 后 Curve
                    pt_target[i].Y = MyMethod.GetDrawPhaseToY(this.picDate.phase_Max, this.picDate.phase_Min,
                                    targetData[i] * Math.PI / 180, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt_target[i].Y -= picDate.Distance_TopToTop;
                }
            }

            /*定义一个PathFigure它包含path面和connected segments*/
            PathFigure pFig_design = new PathFigure();
            pFig_design.StartPoint = pt_design[0];

            //connected lineSegment
            for (int i = 0; i < this.picDate.lineWidth; i++)
            {
                BezierSegment pBSeg_design;
                // 贝塞尔曲线
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    pBSeg_design = new BezierSegment(pt_design[i - 1], pt_design[i], pt_design[i + 1], true);
                }
                else
                    pBSeg_design = new BezierSegment(pt_design[i], pt_design[i], pt_design[i], true);

                //curve如果与相邻的curve方向一致,可以设置该参数为true, 使转弯更圆滑一些
                pBSeg_design.IsSmoothJoin = true;
                pFig_design.Segments.Add(pBSeg_design);
            }

            // create a PathGeometry 根据pathFigure画一条线段集合
            PathFigureCollection pFigC_design = new PathFigureCollection();
            pFigC_design.Clear();
            pFigC_design.Add(pFig_design);
            PathGeometry pGeo_design = new PathGeometry(pFigC_design);
            AutoEQ_Design_Path.Data = pGeo_design;

            PathFigure pFig = new PathFigure();
            pFig.StartPoint = pt_target[0];

            //connected lineSegment
            for (int i = 0; i < this.picDate.lineWidth; i++)
            {
                BezierSegment pBSeg;
                // 贝塞尔曲线
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    pBSeg = new BezierSegment(pt_target[i - 1], pt_target[i], pt_target[i + 1], true);
                }
                else
                    pBSeg = new BezierSegment(pt_target[i], pt_target[i], pt_target[i], true);

                //curve如果与相邻的curve方向一致,可以设置该参数为true, 使转弯更圆滑一些
                pBSeg.IsSmoothJoin = true;
                pFig.Segments.Add(pBSeg);
            }

            // create a PathGeometry 根据pathFigure画一条线段集合
            PathFigureCollection pFigC = new PathFigureCollection();
            pFigC.Clear();
            pFigC.Add(pFig);
            PathGeometry pGeo = new PathGeometry(pFigC);

            AutoEQ_Target_Path.Data = pGeo;

            display_eq_point();
        }

        /// <summary>
        /// ChangeBoardFinalCurve
        /// </summary>
        /// <param name="finalData"></param>
        public void ChangeBoardFinalCurve(double[] finalData)
        {
            // Unlike the other host-curve setters, this one does not call `InitiirWeight` first.
            Point[] pt = new Point[this.picDate.lineWidth];
            if (PhaseMode == 0)
            {
                for (int i = 0; i < this.picDate.lineWidth; i++)
                {
                    //X轴对应数值
                    pt[i].X = i;
                    //y轴对应数据归一化 --- final Curve
                    pt[i].Y = MyMethod.GetDrawGainToY(this.Draw_Gain_Max, this.Draw_Gain_Min,
                                    finalData[i], picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt[i].Y -= picDate.Distance_TopToTop;
                }
            }
            else
            {
                for (int i = 0; i < this.picDate.lineWidth; i++)
                {
                    //X轴对应数值
                    pt[i].X = i;
                    //y轴对应数据归一化 --- final Curve
                    pt[i].Y = MyMethod.GetDrawPhaseToY(this.picDate.phase_Max, this.picDate.phase_Min,
                                    finalData[i] * Math.PI / 180, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                    pt[i].Y -= picDate.Distance_TopToTop;
                }
            }

            /*定义一个PathFigure它包含path面和connected segments*/
            PathFigure pFig = new PathFigure();
            pFig.StartPoint = pt[0];
            //connected lineSegment
            for (int i = 0; i < this.picDate.lineWidth; i++)
            {
                BezierSegment pBSeg;
                // 贝塞尔曲线
                if (i >= 1 && i < picDate.lineWidth - 1)
                {
                    pBSeg = new BezierSegment(pt[i - 1], pt[i], pt[i + 1], true);
                }
                else
                    pBSeg = new BezierSegment(pt[i], pt[i], pt[i], true);

                //curve如果与相邻的curve方向一致,可以设置该参数为true, 使转弯更圆滑一些
                pBSeg.IsSmoothJoin = true;
                pFig.Segments.Add(pBSeg);
            }

            // create a PathGeometry 根据pathFigure画一条线段集合
            PathFigureCollection pFigC = new PathFigureCollection();
            pFigC.Clear();
            pFigC.Add(pFig);
            PathGeometry pGeo = new PathGeometry(pFigC);
            Final_Spec_Path.Data = pGeo;
            display_eq_point();
        }

        /// <summary>
        /// get eq type display of eq point in window
        /// </summary>
        /// <param name="eqType"></param>
        /// <returns></returns>
        public string GetEQTypeDisplay(byte eqType)
        {
            string res = "";
            switch (eqType)
            {
                // These labels follow the type codes used in `Onpaint`: 0 peak, 1 high shelf, 2
                // low shelf, 3 band-pass, 4 band-stop, 5 and 6 all-pass, 7 notch. Unknown codes
                // give an empty string.
                case 0:
                    res = "EQ";
                    break;
                case 1:
                    res = "HighShelf";
                    break;
                case 2:
                    res = "LowShelf";
                    break;
                case 3:
                    res = "BandPass";
                    break;
                case 4:
                    res = "BandStop";
                    break;
                case 5:
                    res = "AllPass1";
                    break;
                case 6:
                    res = "AllPass2";
                    break;
                case 7:
                    res = "Notch";
                    break;
            }
            return res;
        }

        /// <summary>
        /// get eq slope value display of eq point in window
        /// </summary>
        /// <param name="eqSlope"></param>
        /// <returns></returns>
        public string GetEQSlopeDisplay(byte eqSlope)
        {
            string res = "";
            // Slope code 0 means 6 dB and 1 means 12 dB; other codes give an empty string.
            switch (eqSlope)
            {
                case 0:
                    res = "6dB";
                    break;
                case 1:
                    res = "12dB";
                    break;
            }
            return res;
        }

        /// <summary>
        /// linear smooth with 5 window
        /// </summary>
        /// <param name="Data"></param>
        private List<Point> linearSmooth5(List<Point> Data)
        {
            List<Point> smoothedPoints = new List<Point>();
            int lenData = Data.Count;

            // Lists of five points or fewer are returned unchanged. The end formulas read indexes
            // up to 4 and down to `lenData - 5`, so they need at least six points.
            if (lenData <= 5)
            {
                for (int i = 0; i <= lenData - 1; i++)
                {
                    smoothedPoints.Add(Data[i]);
                }
            }
            else
            {
                // Five-point linear smoothing. Interior points take the plain mean of themselves
                // and two neighbours on each side, so Y values 0,0,10,0,0 give 2 at the centre.
                // The first two and last two points use one-sided weights, because a centred
                // window does not fit there. The output always has the same count and X values as
                // the input.
                double smoothedY = (3 * Data[0].Y + 2 * Data[1].Y + Data[2].Y - Data[4].Y) / 5;
                // For a flat run with Y = 10 at every point, (30 + 20 + 10 − 10) / 5 = 10, so a
                // flat line stays flat at the end. `Data[3]` is not used.
                smoothedPoints.Add(new Point(Data[0].X, smoothedY));
                // Weights 4, 3, 2, 1 over points 0 to 3, divided by their sum of 10. Y = 0, 10,
                // 20, 30 gives (0 + 30 + 40 + 30) / 10 = 10, the exact value at index 1.
                smoothedY = (4 * Data[0].Y + 3 * Data[1].Y + 2 * Data[2].Y + Data[3].Y) / 10;
                smoothedPoints.Add(new Point(Data[1].X, smoothedY));
                // The interior loop covers indexes 2 to `lenData − 3`. With 6 points that is
                // indexes 2 and 3.
                for (int i = 2; i <= lenData - 3; i++)
                {
                    smoothedY = (Data[i - 2].Y + Data[i - 1].Y + Data[i].Y + Data[i + 1].Y + Data[i + 2].Y) / 5;
                    smoothedPoints.Add(new Point(Data[i].X, smoothedY));
                }
                // The mirror of the second-point weight, (4,3,2,1)/10, applied from the right end.
                // It is stored at the `lenData - 2` X position so the output order stays
                // monotonic.
                smoothedY = (4 * Data[lenData - 1].Y + 3 * Data[lenData - 2].Y + 2 * Data[lenData - 3].Y + Data[lenData - 4].Y) / 10;
                smoothedPoints.Add(new Point(Data[lenData - 2].X, smoothedY));
                // The last point mirrors the first formula, reading indexes `lenData − 1` down to
                // `lenData − 5`.
                smoothedY = (3 * Data[lenData - 1].Y + 2 * Data[lenData - 2].Y + Data[lenData - 3].Y - Data[lenData - 5].Y) / 5;
                smoothedPoints.Add(new Point(Data[lenData - 1].X, smoothedY));
            }



            return smoothedPoints;
            
        }
        #endregion



        #endregion  函数

        #region 事件处理

        #region Freq Gain

        /// <summary>
        /// 按下 判断是否按到对应的点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The test reads the state of the left button, not which button raised the event.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            // The canvas captures the mouse on any left press. The capture is released only in
            // `Canvas_MouseUp`, including after a press that hit nothing.
            Canvas canvas = (Canvas)sender;
            // Positions are taken relative to the whole control, so they are compared against
            // `GetDrawFreqToX`/`GetDrawGainToY` results, which include the board offsets.
            pointMove = e.GetPosition(this);

            //捕获鼠标指针
            canvas.CaptureMouse();
            isTouch = true;
            if (curCurveType == 1)
            {
                // The first point within half a handle width of the press wins. Where handles
                // overlap, the lowest index is chosen.
                for (int i = 0; i < EqNum; i++)
                {
                    // Each flag is reset as the loop reaches it. The loop returns at the hit, so
                    // flags after the hit keep their values until release clears them all.
                    eq_MouseDown[i] = false;
                    #region eq按下

                    double freq = eqValue[i].Freq;
                    double gain = eqValue[i].Gain;


                    // Handle centre in control coordinates, compared with the press position from
                    // `e.GetPosition(this)`.
                    int pointX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                    int pointY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                    // With the default 22 px handles, the press must land within 11 px of the
                    // centre.
                    if (!MyMethod.IsWithinRadius(pointMove, new Point(pointX, pointY), this.eqGrid[i].Width * 0.5))
                    {
                        continue;
                    }
                    mouseDownNum = i;
                    // Pressing a disabled point enables it and tells the host at once, before any
                    // drag.
                    if (!eqValue[i].Enable)
                    {
                        eqValue[i].Enable = true;
                        NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                        SendEQValueAction?.Invoke(mouseDownNum);
                    }
                    // Starts a point drag and clears any Q-drag flags for this point.
                    eq_MouseDown[i] = true;
                    left_MouseDown[i] = false;
                    right_MouseDown[i] = false;
                    this.Cursor = Cursors.Hand;

                    double point_left = Canvas.GetLeft(eqGrid[mouseDownNum]);
                    double point_top = Canvas.GetTop(eqGrid[mouseDownNum]);

                    // Visibility is refreshed so that a point enabled by this press appears at
                    // once.
                    display_eq_point();

                    // Draws the Q handles and value labels at the point's current centre.
                    LeftAndRightEQDrawing(pointX, pointY, true);
                    TextDrawing(eqValue[mouseDownNum], pointX, pointY, true);

                    InvalidateVisual();
                    return;
                    #endregion eq按下
                }

                // Q handles are tested only when no point was hit. Only types 0 and 3 to 7 have
                // them; shelves (1, 2) do not.
                for (int i = 0; i < EqNum; i++)
                {
                    #region Q值按下
                    left_MouseDown[i] = false;
                    right_MouseDown[i] = false;
                    if (!eqValue[i].Enable)
                    {
                        continue;
                    }
                    if (eqValue[i].Type == 0 ||
                        eqValue[i].Type == 3 ||
                        eqValue[i].Type == 4 ||
                        eqValue[i].Type == 5 ||
                        eqValue[i].Type == 6 || eqValue[i].Type == 7)
                    {
                        int pointX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, eqValue[i].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                        int pointY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, eqValue[i].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                        // `GetLeftQPoint` and `GetRightQPoint` take the centre and Q.
                        // `LeftAndRightEQDrawing` places the drawn handles with the same helpers,
                        // which is why their positions are expected to match.
                        Point point_Left = MyMethod.GetLeftQPoint(new Point(pointX, pointY), (float)eqValue[i].QValue);
                        Point point_right = MyMethod.GetRightQPoint(new Point(pointX, pointY), (float)eqValue[i].QValue);

                        // A Q handle counts only if it is visible and its drawn centre matches the
                        // computed one. This ties a hit to the point whose handles are currently
                        // shown.
                        if (MyMethod.IsWithinRadius(pointMove, point_Left, this.leftEQ.Width * 0.5) && leftEQ.Visibility == Visibility.Visible &&
                            MyMethod.IsWithinRadius(new Point(Canvas.GetLeft(leftEQ) + picDate.Distance_LeftToLeft + leftEQ.Width * 0.5, Canvas.GetTop(leftEQ) + picDate.Distance_TopToTop + leftEQ.Height * 0.5),
                                                point_Left, this.leftEQ.Width * 0.5))
                        {
                            left_MouseDown[i] = true;
                            mouseDownNum = i;
                            // The horizontal-resize cursor marks a Q drag.
                            this.Cursor = Cursors.SizeWE;
                            this.InvalidateVisual();
                            return;
                        }
                        else if (MyMethod.IsWithinRadius(pointMove, point_right, this.rightEQ.Width * 0.5) && rightEQ.Visibility == Visibility.Visible &&
                                 MyMethod.IsWithinRadius(new Point(Canvas.GetLeft(rightEQ) + picDate.Distance_LeftToLeft + rightEQ.Width * 0.5, Canvas.GetTop(rightEQ) + picDate.Distance_TopToTop + rightEQ.Height * 0.5),
                                                    point_right, this.rightEQ.Width * 0.5))
                        {
                            right_MouseDown[i] = true;
                            mouseDownNum = i;
                            this.Cursor = Cursors.SizeWE;
                            this.InvalidateVisual();
                            return;
                        }
                    }
                    #endregion Q值按下
                }
            }
            else
            {
                // Same hit order as the editable set: the point first, then its Q handles.
                for (int i = 0; i < designEQ_num; i++)
                {
                    designEQ_MouseDown[i] = false;
                    #region eq按下

                    double freq = designEQ_Value[i].Freq;
                    double gain = designEQ_Value[i].Gain;


                    int pointX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                    int pointY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                    if (!MyMethod.IsWithinRadius(pointMove, new Point(pointX, pointY), this.designEQ_Grid[i].Width * 0.5))
                    {
                        continue;
                    }
                    mouseDownNum = i;
                    // A design press that enables a slot raises only
                    // `NotifyChangeMouseDownDesignEQ`, not `SendEQValueAction`.
                    if (!designEQ_Value[i].Enable)
                    {
                        designEQ_Value[i].Enable = true;
                        NotifyChangeMouseDownDesignEQ?.Invoke(mouseDownNum);
                    }
                    designEQ_MouseDown[i] = true;
                    designEQ_left_MouseDown[i] = false;
                    designEQ_right_MouseDown[i] = false;
                    this.Cursor = Cursors.Hand;

                    double point_left = Canvas.GetLeft(designEQ_Grid[mouseDownNum]);
                    double point_top = Canvas.GetTop(designEQ_Grid[mouseDownNum]);

                    display_eq_point();

                    LeftAndRightEQDrawing(pointX, pointY, true);
                    TextDrawing(designEQ_Value[mouseDownNum], pointX, pointY, true);

                    InvalidateVisual();
                    return;
                    #endregion eq按下
                }

                for (int i = 0; i < designEQ_num; i++)
                {
                    #region Q值按下
                    designEQ_left_MouseDown[i] = false;
                    designEQ_right_MouseDown[i] = false;
                    if (!designEQ_Value[i].Enable)
                    {
                        continue;
                    }
                    if (designEQ_Value[i].Type == 0 ||
                        designEQ_Value[i].Type == 3 ||
                        designEQ_Value[i].Type == 4 ||
                        designEQ_Value[i].Type == 5 ||
                        designEQ_Value[i].Type == 6 || designEQ_Value[i].Type == 7)
                    {
                        int pointX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, designEQ_Value[i].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                        int pointY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, designEQ_Value[i].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                        Point point_Left = MyMethod.GetLeftQPoint(new Point(pointX, pointY), (float)designEQ_Value[i].QValue);
                        Point point_right = MyMethod.GetRightQPoint(new Point(pointX, pointY), (float)designEQ_Value[i].QValue);

                        if (MyMethod.IsWithinRadius(pointMove, point_Left, this.leftEQ.Width * 0.5) && leftEQ.Visibility == Visibility.Visible &&
                            MyMethod.IsWithinRadius(new Point(Canvas.GetLeft(leftEQ) + picDate.Distance_LeftToLeft + leftEQ.Width * 0.5, Canvas.GetTop(leftEQ) + picDate.Distance_TopToTop + leftEQ.Height * 0.5),
                                                point_Left, this.leftEQ.Width * 0.5))
                        {
                            designEQ_left_MouseDown[i] = true;
                            mouseDownNum = i;
                            this.Cursor = Cursors.SizeWE;
                            this.InvalidateVisual();
                            return;
                        }
                        else if (MyMethod.IsWithinRadius(pointMove, point_right, this.rightEQ.Width * 0.5) && rightEQ.Visibility == Visibility.Visible &&
                                 MyMethod.IsWithinRadius(new Point(Canvas.GetLeft(rightEQ) + picDate.Distance_LeftToLeft + rightEQ.Width * 0.5, Canvas.GetTop(rightEQ) + picDate.Distance_TopToTop + rightEQ.Height * 0.5),
                                                    point_right, this.rightEQ.Width * 0.5))
                        {
                            designEQ_right_MouseDown[i] = true;
                            mouseDownNum = i;
                            this.Cursor = Cursors.SizeWE;
                            this.InvalidateVisual();
                            return;
                        }
                    }
                    #endregion Q值按下
                }
            }
            // A press that hits nothing clears the drag state, so the move handler treats the
            // following drag as idle.
            isTouch = false;
            mouseDownNum = -1;
        }

        /// <summary>
        /// 鼠标移动 重点关注左右QEQ和line的联系
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            Canvas canvas = (Canvas)sender;
            // Moves with the left button up do nothing.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The move is ignored unless the press landed on something. `mouseDownNum` is -1
                // after a miss.
                if (!isTouch || mouseDownNum < 0)
                {
                    this.Cursor = Cursors.Arrow;
                }
                else
                {
                    pointMove = e.GetPosition(this);
                    // The pointer is turned into a frequency and gain, then clamped to the
                    // editable limits in `picDate`, not to the wider draw axis.
                    double freq = MyMethod.GetDrawXToFreq(Draw_Freq_Min, Draw_Freq_Max, picDate.Distance_LeftToLeft, (int)pointMove.X, picDate.lineWidth);
                    double gain = MyMethod.GetDrawYToGain(Draw_Gain_Max, Draw_Gain_Min, picDate.Distance_TopToTop, (int)pointMove.Y, picDate.Distance_BottomToTop);
                    // 上边界限制最大值
                    if (freq > picDate.max_freq)
                    {
                        freq = picDate.max_freq;
                    }

                    // 下边界控制最小值
                    else if (freq < picDate.min_freq)
                    {
                        freq = picDate.min_freq;
                    }

                    // With limits of −30 to 20 dB, a pointer mapping to 25 dB stores 20.
                    if (gain > picDate.max_gain)
                    {
                        gain = picDate.max_gain;
                    }

                    else if (gain < picDate.min_gain)
                    {
                        gain = picDate.min_gain;
                    }

                    // x 方向的 freq
                    double pointX = pointMove.X;

                    // y 方向的 gain
                    double pointY = pointMove.Y;

                    // The screen position is clamped separately, in pixels, against the bounds
                    // computed at layout.
                    if (pointX > picDate.max_freqToX)
                    {
                        pointX = picDate.max_freqToX;
                    }
                    else if (pointX < picDate.min_freqToX)
                    {
                        pointX = picDate.min_freqToX;
                    }

                    if (pointY < picDate.max_gainToY)
                    {
                        pointY = picDate.max_gainToY;
                    }
                    else if (pointY > picDate.min_gainToY)
                    {
                        pointY = picDate.min_gainToY;
                    }
                    //分开 movedown cursor
                    if (this.curCurveType == 1)
                    {
                        // Indexes 0 to `EqNum − 1` are points. The marker codes 100 and 200 fall
                        // through to the branches below.
                        if (mouseDownNum >= 0 && mouseDownNum < EqNum)
                        {
                            //带通、带阻、全通的增益移动控制
                            if (eqValue[this.mouseDownNum].Type == 3 ||
                                     eqValue[this.mouseDownNum].Type == 4 ||
                                     eqValue[this.mouseDownNum].Type == 5 ||
                                     eqValue[this.mouseDownNum].Type == 6)
                            {
                                // Band-pass, band-stop and all-pass points are pinned to the 0 dB
                                // value.
                                gain = 0;
                            }
                            else if (eqValue[this.mouseDownNum].Type == 7)
                            {
                                // Notches may move down but not above 0 dB: 3 dB becomes 0, while
                                // −6 dB stays −6.
                                gain = gain > 0 ? 0 : gain;
                            }

                            //Q值移动事件
                            if (left_MouseDown[mouseDownNum] || right_MouseDown[mouseDownNum])
                            {
                                // For a Q drag, the reference is the point's own centre computed
                                // from its stored values, not the pointer.
                                int pointStandardX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, eqValue[mouseDownNum].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                                int pointStandardY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, eqValue[mouseDownNum].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                                Point pt;
                                pt = new Point();

                                if (left_MouseDown[mouseDownNum])
                                {
                                    pt.X = pointMove.X;
                                    pt.Y = pointMove.Y;
                                }
                                else if (right_MouseDown[mouseDownNum])
                                {
                                    pt.X = pointMove.X;
                                    pt.Y = pointMove.Y;
                                }
                                // `GetPointToQValue` derives a Q from the pointer and the centre.
                                // The result is clamped to `min_qValue`..`max_qValue`, which is
                                // 0.104 to about 28.85 with the fallbacks.
                                double QValue = MyMethod.GetPointToQValue(pt, new Point(pointStandardX, pointStandardY));
                                // Q值控制
                                if (QValue > picDate.max_qValue)
                                {
                                    QValue = picDate.max_qValue;
                                }
                                else if (QValue < picDate.min_qValue)
                                {
                                    QValue = picDate.min_qValue;
                                }
                                // Frequency and gain stay unchanged during a Q drag.
                                eqValue[mouseDownNum].QValue = QValue;

                                LeftAndRightEQDrawing(pointStandardX, pointStandardY, true);
                                TextDrawing(eqValue[mouseDownNum], pointStandardX, pointStandardY, true);
                                NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                                SendEQValueAction?.Invoke(mouseDownNum);
                            }
                            //频率移动事件
                            else if (eq_MouseDown[mouseDownNum])
                            {
                                // EQ更新频率和增益
                                eqValue[mouseDownNum].Freq = freq;
                                // By this point the gain has been clamped and, for the pinned
                                // types, forced to the allowed value.
                                eqValue[mouseDownNum].Gain = gain;


                                // The overlay position is recomputed from the values just stored.
                                int pointStandardX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, eqValue[mouseDownNum].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                                int pointStandardY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, eqValue[mouseDownNum].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                                LeftAndRightEQDrawing(pointStandardX, pointStandardY, true);
                                TextDrawing(eqValue[mouseDownNum], pointStandardX, pointStandardY, true);

                                // The handle itself is placed from the clamped pointer position,
                                // not from the stored values.
                                pointX = pointX - eqGrid[mouseDownNum].Width * 0.5;
                                pointY = pointY - eqGrid[mouseDownNum].Height * 0.5;
                                System.Windows.Controls.Canvas.SetLeft(eqGrid[mouseDownNum], pointX - picDate.Distance_LeftToLeft);
                                System.Windows.Controls.Canvas.SetTop(eqGrid[mouseDownNum], pointY - picDate.Distance_TopToTop);

                                NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                                SendEQValueAction?.Invoke(mouseDownNum);
                            }
                        }
                        #region highpass
                        else if (mouseDownNum == 100 && WithOrWithoutHighPass)
                        {
                            // EQ更新频率和增益
                            pointY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, 0, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                            // `FilterType` 0 edits the IIR frequency and 1 edits the FIR
                            // frequency. Other values move the marker without storing a frequency
                            // or notifying the host.
                            if (highPassValue.FilterType == 0)
                            {
                                highPassValue.IIRFreq = freq;
                                NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                                SendEQValueAction?.Invoke(mouseDownNum);
                            }
                            else if (highPassValue.FilterType == 1)
                            {
                                highPassValue.FIRFreq = freq;
                                NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                                SendEQValueAction?.Invoke(mouseDownNum);
                            }
                            // Dragging a marker hides any Q handles and labels left from an
                            // earlier point.
                            LeftAndRightEQDrawing(0, 0, false);
                            TextDrawing(new EQDataClass(this.picDate.max_freq,
                                                   this.picDate.min_freq,
                                                   this.picDate.max_gain,
                                                   this.picDate.min_gain,
                                                   this.picDate.max_qValue,
                                                   this.picDate.min_qValue), 0, 0, false);

                            // The marker stays on the 0 dB line and follows the clamped pointer
                            // horizontally.
                            pointX = pointX - highPassGrid.Width * 0.5;
                            pointY = pointY - highPassGrid.Height * 0.5;
                            Canvas.SetLeft(highPassGrid, pointX - picDate.Distance_LeftToLeft);
                            Canvas.SetTop(highPassGrid, pointY - picDate.Distance_TopToTop);

                            double markerLeft = Canvas.GetLeft(highPassGrid);
                            double markerTop = Canvas.GetTop(highPassGrid);
                        }
                        #endregion highpass
                        #region lowpass
                        else if (mouseDownNum == 200 && WithOrWithoutLowPass)
                        {
                            pointY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, 0, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                            if (lowPassValue.FilterType == 0)
                            {
                                lowPassValue.IIRFreq = freq;
                                NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                                SendEQValueAction?.Invoke(mouseDownNum);
                            }
                            else if (lowPassValue.FilterType == 1)
                            {
                                lowPassValue.FIRFreq = freq;
                                NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                                SendEQValueAction?.Invoke(mouseDownNum);
                            }
                            LeftAndRightEQDrawing(0, 0, false);
                            TextDrawing(new EQDataClass(this.picDate.max_freq,
                                                   this.picDate.min_freq,
                                                   this.picDate.max_gain,
                                                   this.picDate.min_gain,
                                                   this.picDate.max_qValue,
                                                   this.picDate.min_qValue), 0, 0, false);
                            pointX = pointX - lowPassGrid.Width * 0.5;
                            pointY = pointY - lowPassGrid.Height * 0.5;
                            Canvas.SetLeft(lowPassGrid, pointX - picDate.Distance_LeftToLeft);
                            Canvas.SetTop(lowPassGrid, pointY - picDate.Distance_TopToTop);
                        }
                        #endregion lowpass
                    }
                    else
                    {
                        // Design-set version of the block above: it indexes `designEQ_Value` and
                        // raises the design notification.
                        if (mouseDownNum >= 0 && mouseDownNum < designEQ_num)
                        {
                            //带通、带阻、全通的增益移动控制
                            if (designEQ_Value[this.mouseDownNum].Type == 3 ||
                                     designEQ_Value[this.mouseDownNum].Type == 4 ||
                                     designEQ_Value[this.mouseDownNum].Type == 5 ||
                                     designEQ_Value[this.mouseDownNum].Type == 6)
                            {
                                gain = 0;
                            }
                            else if (designEQ_Value[this.mouseDownNum].Type == 7)
                            {
                                gain = gain > 0 ? 0 : gain;
                            }

                            //Q值移动事件
                            if (designEQ_left_MouseDown[mouseDownNum] || designEQ_right_MouseDown[mouseDownNum])
                            {
                                int pointStandardX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, designEQ_Value[mouseDownNum].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                                int pointStandardY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, designEQ_Value[mouseDownNum].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                                Point pt;
                                pt = new Point();

                                if (designEQ_left_MouseDown[mouseDownNum])
                                {
                                    pt.X = pointMove.X;
                                    pt.Y = pointMove.Y;
                                }
                                else if (designEQ_right_MouseDown[mouseDownNum])
                                {
                                    pt.X = pointMove.X;
                                    pt.Y = pointMove.Y;
                                }
                                double QValue = MyMethod.GetPointToQValue(pt, new Point(pointStandardX, pointStandardY));
                                // Q值控制
                                if (QValue > picDate.max_qValue)
                                {
                                    QValue = picDate.max_qValue;
                                }
                                else if (QValue < picDate.min_qValue)
                                {
                                    QValue = picDate.min_qValue;
                                }
                                designEQ_Value[mouseDownNum].QValue = QValue;

                                LeftAndRightEQDrawing(pointStandardX, pointStandardY, true);
                                TextDrawing(designEQ_Value[mouseDownNum], pointStandardX, pointStandardY, true);
                                NotifyChangeMouseDownDesignEQ?.Invoke(mouseDownNum);
                                SendEQValueAction?.Invoke(mouseDownNum);
                            }
                            //频率移动事件
                            else if (designEQ_MouseDown[mouseDownNum])
                            {
                                // EQ更新频率和增益
                                designEQ_Value[mouseDownNum].Freq = freq;
                                designEQ_Value[mouseDownNum].Gain = gain;


                                int pointStandardX = MyMethod.GetDrawFreqToX(Draw_Freq_Min, designEQ_Value[mouseDownNum].Freq, Draw_Freq_Max, picDate.Distance_LeftToLeft, picDate.lineWidth);
                                int pointStandardY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, designEQ_Value[mouseDownNum].Gain, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);
                                LeftAndRightEQDrawing(pointStandardX, pointStandardY, true);
                                TextDrawing(designEQ_Value[mouseDownNum], pointStandardX, pointStandardY, true);

                                pointX = pointX - designEQ_Grid[mouseDownNum].Width * 0.5;
                                pointY = pointY - designEQ_Grid[mouseDownNum].Height * 0.5;
                                System.Windows.Controls.Canvas.SetLeft(designEQ_Grid[mouseDownNum], pointX - picDate.Distance_LeftToLeft);
                                System.Windows.Controls.Canvas.SetTop(designEQ_Grid[mouseDownNum], pointY - picDate.Distance_TopToTop);

                                NotifyChangeMouseDownDesignEQ?.Invoke(mouseDownNum);
                                SendEQValueAction?.Invoke(mouseDownNum);
                            }
                        }
                        #region highpass
                        else if (mouseDownNum == 100 && WithOrWithoutHighPass)
                        {
                            // EQ更新频率和增益
                            pointY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, 0, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                            if (highPassValue.FilterType == 0)
                            {
                                highPassValue.IIRFreq = freq;
                                NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                                SendEQValueAction?.Invoke(mouseDownNum);
                            }
                            else if (highPassValue.FilterType == 1)
                            {
                                highPassValue.FIRFreq = freq;
                                NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                                SendEQValueAction?.Invoke(mouseDownNum);
                            }
                            LeftAndRightEQDrawing(0, 0, false);
                            TextDrawing(new EQDataClass(this.picDate.max_freq,
                                                   this.picDate.min_freq,
                                                   this.picDate.max_gain,
                                                   this.picDate.min_gain,
                                                   this.picDate.max_qValue,
                                                   this.picDate.min_qValue), 0, 0, false);

                            pointX = pointX - highPassGrid.Width * 0.5;
                            pointY = pointY - highPassGrid.Height * 0.5;
                            Canvas.SetLeft(highPassGrid, pointX - picDate.Distance_LeftToLeft);
                            Canvas.SetTop(highPassGrid, pointY - picDate.Distance_TopToTop);

                            double markerLeft = Canvas.GetLeft(highPassGrid);
                            double markerTop = Canvas.GetTop(highPassGrid);
                        }
                        #endregion highpass
                        #region lowpass
                        else if (mouseDownNum == 200 && WithOrWithoutLowPass)
                        {
                            pointY = MyMethod.GetDrawGainToY(Draw_Gain_Max, Draw_Gain_Min, 0, picDate.Distance_TopToTop, picDate.Distance_BottomToTop);

                            if (lowPassValue.FilterType == 0)
                            {
                                lowPassValue.IIRFreq = freq;
                                NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                                SendEQValueAction?.Invoke(mouseDownNum);
                            }
                            else if (lowPassValue.FilterType == 1)
                            {
                                lowPassValue.FIRFreq = freq;
                                NotifyChangeMouseDownEQ?.Invoke(mouseDownNum);
                                SendEQValueAction?.Invoke(mouseDownNum);
                            }
                            LeftAndRightEQDrawing(0, 0, false);
                            TextDrawing(new EQDataClass(this.picDate.max_freq,
                                                   this.picDate.min_freq,
                                                   this.picDate.max_gain,
                                                   this.picDate.min_gain,
                                                   this.picDate.max_qValue,
                                                   this.picDate.min_qValue), 0, 0, false);
                            pointX = pointX - lowPassGrid.Width * 0.5;
                            pointY = pointY - lowPassGrid.Height * 0.5;
                            Canvas.SetLeft(lowPassGrid, pointX - picDate.Distance_LeftToLeft);
                            Canvas.SetTop(lowPassGrid, pointY - picDate.Distance_TopToTop);
                        }
                        #endregion lowpass
                    }

                    // Redraws after every drag step, including steps where no branch matched.
                    InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// 鼠标抬起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Canvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Capture is released and the arrow cursor restored on any button release, not only
            // the left one.
            Canvas canvas = (Canvas)sender;
            canvas.ReleaseMouseCapture();
            this.Cursor = Cursors.Arrow;

            // Only the active set's flags are cleared, and the other set's flags are left as they
            // were.
            if (curCurveType == 1)
            {
                for (int i = 0; i < EqNum; i++)
                {
                    eq_MouseDown[i] = false;
                    left_MouseDown[i] = false;
                    right_MouseDown[i] = false;
                }

                // The final value is sent once more on release, but only if a press had hit
                // something. `mouseDownNum` here is the index or the 100/200 code.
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

        /// <summary>
        /// LeftAndRightEQDrawing(pointX, pointY, true) LeftAndRightEQDrawing(pointStandardX, pointStandardY, true) LeftAndRightEQDrawing(0, 0, false)
        ///  分类讨论 drawFlag == true / else
        /// </summary>
        /// <param name="x_freq"></param>
        /// <param name="y_gain"></param>
        /// <param name="drawFlag"></param>
        private void LeftAndRightEQDrawing(double x_freq, double y_gain, bool drawFlag)
        {
            // With `drawFlag` true, `mouseDownNum` must index the active array, because it selects
            // both the Q value and the handle colour.
            if (drawFlag)
            {

                // `x_freq` and `y_gain` are a centre in control coordinates. Every placement below
                // subtracts the board offsets.
                if (curCurveType == 1)
                {
                    Point qValuePointLeft = MyMethod.GetLeftQPoint(new Point(x_freq, y_gain), (float)eqValue[mouseDownNum].QValue);
                    Point qValuePointRight = MyMethod.GetRightQPoint(new Point(x_freq, y_gain), (float)eqValue[mouseDownNum].QValue);

                    // The Q handles, dotted lines and labels all take the pressed point's palette
                    // colour.
                    leftEQ.Fill = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    Canvas.SetLeft(leftEQ, qValuePointLeft.X - leftEQ.Width * 0.5 - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(leftEQ, qValuePointLeft.Y - leftEQ.Height * 0.5 - picDate.Distance_TopToTop);
                    leftEQ.Visibility = System.Windows.Visibility.Visible;

                    rightEQ.Fill = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    Canvas.SetLeft(rightEQ, qValuePointRight.X - rightEQ.Width * 0.5 - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(rightEQ, qValuePointRight.Y - rightEQ.Height * 0.5 - picDate.Distance_TopToTop);
                    rightEQ.Visibility = System.Windows.Visibility.Visible;

                    //添加左右EQ间和当前EQ的联系
                    if (picEqBoard.Children.Contains(leftDottedLine)) picEqBoard.Children.Remove(leftDottedLine);

                    leftDottedLine = new System.Windows.Shapes.Line();
                    // The left line starts at the right rim of the left Q handle.
                    leftDottedLine.X1 = qValuePointLeft.X + leftEQ.Width * 0.5 - picDate.Distance_LeftToLeft;
                    // The line stops half an EQ radius short of the centre, so it meets the
                    // handle's edge rather than its middle.
                    leftDottedLine.X2 = x_freq - EqRadius * 0.5 - picDate.Distance_LeftToLeft;
                    leftDottedLine.Y1 = qValuePointLeft.Y - picDate.Distance_TopToTop;
                    leftDottedLine.Y2 = qValuePointLeft.Y - picDate.Distance_TopToTop;
                    leftDottedLine.Stroke = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    leftDottedLine.StrokeThickness = 1.4;
                    leftDottedLine.StrokeDashArray = new DoubleCollection() { 1.5, 2 };
                    leftDottedLine.StrokeDashCap = PenLineCap.Round;
                    leftDottedLine.StrokeEndLineCap = PenLineCap.Round;
                    leftDottedLine.StrokeStartLineCap = PenLineCap.Round;
                    picEqBoard.Children.Add(leftDottedLine);

                    if (picEqBoard.Children.Contains(rightDottedLine)) picEqBoard.Children.Remove(rightDottedLine);
                    rightDottedLine = new System.Windows.Shapes.Line();
                    // The right line runs from the point handle's right edge to the left rim of
                    // the right Q handle.
                    rightDottedLine.X1 = x_freq + EqRadius * 0.5 - picDate.Distance_LeftToLeft;
                    rightDottedLine.X2 = qValuePointRight.X - rightEQ.Width * 0.5 - picDate.Distance_LeftToLeft;
                    // Both dotted lines use the left handle's Y, so they stay horizontal at the
                    // handle height.
                    rightDottedLine.Y1 = qValuePointLeft.Y - picDate.Distance_TopToTop;
                    rightDottedLine.Y2 = qValuePointLeft.Y - picDate.Distance_TopToTop;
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
                    // Same drawing for the design set, with Q read from `designEQ_Value`.
                    Point qValuePointLeft = MyMethod.GetLeftQPoint(new Point(x_freq, y_gain), (float)designEQ_Value[mouseDownNum].QValue);
                    Point qValuePointRight = MyMethod.GetRightQPoint(new Point(x_freq, y_gain), (float)designEQ_Value[mouseDownNum].QValue);

                    leftEQ.Fill = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    Canvas.SetLeft(leftEQ, qValuePointLeft.X - leftEQ.Width * 0.5 - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(leftEQ, qValuePointLeft.Y - leftEQ.Height * 0.5 - picDate.Distance_TopToTop);
                    leftEQ.Visibility = System.Windows.Visibility.Visible;

                    rightEQ.Fill = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    Canvas.SetLeft(rightEQ, qValuePointRight.X - rightEQ.Width * 0.5 - picDate.Distance_LeftToLeft);
                    Canvas.SetTop(rightEQ, qValuePointRight.Y - rightEQ.Height * 0.5 - picDate.Distance_TopToTop);
                    rightEQ.Visibility = System.Windows.Visibility.Visible;

                    //添加左右EQ间和当前EQ的联系
                    if (picEqBoard.Children.Contains(leftDottedLine)) picEqBoard.Children.Remove(leftDottedLine);
                    leftDottedLine = new System.Windows.Shapes.Line();
                    leftDottedLine.X1 = qValuePointLeft.X + leftEQ.Width * 0.5 - picDate.Distance_LeftToLeft;
                    leftDottedLine.X2 = x_freq - EqRadius * 0.5 - picDate.Distance_LeftToLeft;
                    leftDottedLine.Y1 = qValuePointLeft.Y - picDate.Distance_TopToTop;
                    leftDottedLine.Y2 = qValuePointLeft.Y - picDate.Distance_TopToTop;
                    leftDottedLine.Stroke = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    leftDottedLine.StrokeThickness = 1.4;
                    leftDottedLine.StrokeDashArray = new DoubleCollection() { 1.5, 2 };
                    leftDottedLine.StrokeDashCap = PenLineCap.Round;
                    leftDottedLine.StrokeEndLineCap = PenLineCap.Round;
                    leftDottedLine.StrokeStartLineCap = PenLineCap.Round;
                    picEqBoard.Children.Add(leftDottedLine);

                    if (picEqBoard.Children.Contains(rightDottedLine)) picEqBoard.Children.Remove(rightDottedLine);
                    rightDottedLine = new System.Windows.Shapes.Line();
                    rightDottedLine.X1 = x_freq + EqRadius * 0.5 - picDate.Distance_LeftToLeft;
                    rightDottedLine.X2 = qValuePointRight.X - rightEQ.Width * 0.5 - picDate.Distance_LeftToLeft;
                    rightDottedLine.Y1 = qValuePointLeft.Y - picDate.Distance_TopToTop;
                    rightDottedLine.Y2 = qValuePointLeft.Y - picDate.Distance_TopToTop;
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
                // The reset only runs after `InitLeft_RightEQAndText` has created the handles on
                // load. Before that, both fields are null.
                if (leftEQ != null && rightEQ != null)
                {
                    // Parks both handles at the board origin and hides them. The dotted lines are
                    // removed from the board entirely.
                    Canvas.SetLeft(leftEQ, 0);
                    Canvas.SetTop(leftEQ, 0);
                    leftEQ.Visibility = System.Windows.Visibility.Hidden;

                    Canvas.SetLeft(rightEQ, 0);
                    Canvas.SetTop(rightEQ, 0);
                    rightEQ.Visibility = System.Windows.Visibility.Hidden;

                    if (picEqBoard.Children.Contains(leftDottedLine)) picEqBoard.Children.Remove(leftDottedLine);
                    if (picEqBoard.Children.Contains(rightDottedLine)) picEqBoard.Children.Remove(rightDottedLine);
                }
            }
        }

        /// <summary>
        /// TextDrawing(eqValue[mouseDownNum], pointX, pointY, true); TextDrawing(eqValue[mouseDownNum], pointStandardX, pointStandardY, true); TextDrawing(new EqDataStruct())
        /// </summary>
        /// <param name="eq"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="drawFlag"></param>
        private void TextDrawing(EQDataClass eq, double x, double y, bool drawFlag)
        {
            // With `drawFlag` true, `eq` must be non-null and `mouseDownNum` must be a valid
            // index, because both are used to pick the label colour. With false, `eq` may be null.
            if (drawFlag)
            {
                // Peak and first-order all-pass show frequency, gain and Q. Shelves show a slope
                // in place of Q. The remaining types use their own blocks with the same labels.
                // Type codes above 7 draw nothing.
                if (eq.Type == 0 || eq.Type == 5)
                {
                    #region 对应EQ点情况
                    // `F0` shows the frequency as a whole number, so 1000.4 Hz reads F:1000.
                    eqFreqTextBlock.Text = "F:" + eq.Freq.ToString("F0");
                    eqFreqTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqFreqTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqFreqTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    // Labels stack 55, 40 and 25 px above the point.
                    Canvas.SetTop(eqFreqTextBlock, y - picDate.Distance_TopToTop - 55);
                    eqFreqTextBlock.Visibility = Visibility.Visible;

                    // `F1` shows one decimal, so −3.27 reads G:-3.3.
                    eqGainTextBlock.Text = "G:" + eq.Gain.ToString("F1");
                    eqGainTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqGainTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqGainTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    Canvas.SetTop(eqGainTextBlock, y - picDate.Distance_TopToTop - 40);
                    eqGainTextBlock.Visibility = Visibility.Visible;

                    // `F3` shows Q to three decimals, for example Q:0.707.
                    eqQValueTextBlock.Text = "Q:" + eq.QValue.ToString("F3");
                    eqQValueTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqQValueTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqQValueTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    Canvas.SetTop(eqQValueTextBlock, y - picDate.Distance_TopToTop - 25);
                    eqQValueTextBlock.Visibility = Visibility.Visible;

                    // If the top label would cross the board top, all three labels move below the
                    // point instead.
                    if (y - 55 <= picDate.Distance_TopToTop)
                    {
                        // Below the point, the labels sit 10, 25 and 40 px under it.
                        Canvas.SetLeft(eqFreqTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqFreqTextBlock, y - picDate.Distance_TopToTop + 10);

                        Canvas.SetLeft(eqGainTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqGainTextBlock, y - picDate.Distance_TopToTop + 25);


                        Canvas.SetLeft(eqQValueTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqQValueTextBlock, y - picDate.Distance_TopToTop + 40);

                    }
                    #endregion 对应EQ点情况
                }
                else if (eq.Type == 1 || eq.Type == 2)
                {
                    #region 对应EQ点情况
                    int qValue = 0;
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
                    // For shelves, the Q label shows the slope in dB (6 or 12) instead of a Q
                    // value. Any other slope code keeps the previous text.
                    if (eq.Slope == 0)
                    {
                        qValue = 6;
                        eqQValueTextBlock.Text = "Q:" + qValue.ToString("F0");
                    }
                    else if (eq.Slope == 1)
                    {
                        qValue = 12;
                        eqQValueTextBlock.Text = "Q:" + qValue.ToString("F0");
                    }
                    eqQValueTextBlock.Foreground = new SolidColorBrush(colorStrokeList[mouseDownNum % colorStrokeList.Count]);
                    eqQValueTextBlock.FontSize = 12;
                    Canvas.SetLeft(eqQValueTextBlock, x - picDate.Distance_LeftToLeft - 20);
                    Canvas.SetTop(eqQValueTextBlock, y - picDate.Distance_TopToTop - 25);
                    eqQValueTextBlock.Visibility = Visibility.Visible;

                    // When moved below, shelf labels sit 25, 40 and 55 px under the point, 15 px
                    // lower than the peak labels.
                    if (y - 55 <= picDate.Distance_TopToTop)
                    {
                        Canvas.SetLeft(eqFreqTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqFreqTextBlock, y - picDate.Distance_TopToTop + 25);

                        Canvas.SetLeft(eqGainTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqGainTextBlock, y - picDate.Distance_TopToTop + 40);

                        Canvas.SetLeft(eqQValueTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqQValueTextBlock, y - picDate.Distance_TopToTop + 55);
                    }
                    #endregion 对应EQ点情况
                }
                else if (eq.Type == 3 || eq.Type == 4)
                {
                    #region 对应EQ点情况
                    // Band-pass and band-stop show the same three values as a peak, including a
                    // gain that the drag code holds at 0 dB.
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

                    if (y - 55 <= picDate.Distance_TopToTop)
                    {
                        Canvas.SetLeft(eqFreqTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqFreqTextBlock, y - picDate.Distance_TopToTop + 25);

                        Canvas.SetLeft(eqGainTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqGainTextBlock, y - picDate.Distance_TopToTop + 40);

                        Canvas.SetLeft(eqQValueTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqQValueTextBlock, y - picDate.Distance_TopToTop + 55);
                    }
                    #endregion 对应EQ点情况
                }
                else if (eq.Type == 6 || eq.Type == 7)
                {
                    #region 对应EQ点情况
                    // Second-order all-pass and notch use the same layout as band-pass.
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

                    if (y - 55 <= picDate.Distance_TopToTop)
                    {
                        Canvas.SetLeft(eqFreqTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqFreqTextBlock, y - picDate.Distance_TopToTop + 25);

                        Canvas.SetLeft(eqGainTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqGainTextBlock, y - picDate.Distance_TopToTop + 40);

                        Canvas.SetLeft(eqQValueTextBlock, x - picDate.Distance_LeftToLeft - 20);
                        Canvas.SetTop(eqQValueTextBlock, y - picDate.Distance_TopToTop + 55);
                    }
                    #endregion 对应EQ点情况
                }
            }
            else
            {
                // The labels are null before load creates them, and in that case nothing is
                // hidden.
                if (eqFreqTextBlock != null)
                {
                    #region 对应EQ点情况
                    // The text is cleared and the label parked at the origin, then hidden.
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
                    #endregion 对应EQ点情况
                }
            }
        }
        #endregion Freq Gain

        #endregion 事件处理


        #region 自定义结构体
        /// <summary>
        /// Layout and value ranges shared by every drawing and hit-test routine. Because this is a
        /// struct held in a field, the `this.picDate.x = ...` assignments change the field itself
        /// rather than a copy. Anything that copies `picDate` into a local and edits the copy would
        /// leave the control unchanged.
        /// </summary>
        public struct PicDate
        {
            /// <summary>
            /// Frequency in Hz for each pixel column. After layout its length equals `lineWidth`.
            /// </summary>
            public double[] wholeFreq;
            /// <summary>
            /// Phase axis limits in radians, ±π by default.
            /// </summary>
            public double phase_Max;
            public double phase_Min;
            /// <summary>
            /// Editable frequency range in Hz, which drags clamp to.
            /// </summary>
            public double max_freq;
            public double min_freq;
            /// <summary>
            /// Editable gain range in dB.
            /// </summary>
            public double max_gain;
            public double min_gain;
            /// <summary>
            /// Editable Q range.
            /// </summary>
            public double min_qValue;
            public double max_qValue;
            /// <summary>
            /// Alpha range passed to new pass-marker values.
            /// </summary>
            public double min_alpha;
            public double max_alpha;
            /// <summary>
            /// Board offset from the control's left edge, in whole pixels.
            /// </summary>
            public int Distance_LeftToLeft;
            public int Distance_TopToTop;
            /// <summary>
            /// Board bottom edge in control coordinates: the top offset plus the board height.
            /// </summary>
            public int Distance_BottomToTop;
            /// <summary>
            /// Board width in whole pixels. Every per-column array uses this length.
            /// </summary>
            public int lineWidth;
            //各项位置确定
            public double min_freqToX;
            /// <summary>
            /// Pixel limits for dragged handles, in control coordinates.
            /// </summary>
            public double max_freqToX;
            public double min_gainToY;
            public double max_gainToY;

            /// <summary>
            /// Sampling rate in Hz passed to every filter drawer.
            /// </summary>
            public int Hz;
        }
        #endregion
    }
}
