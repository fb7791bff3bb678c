/*
 * Builds the AutoFIR control's element tree in code. InitializeComponent creates each named
 * element, gives it a resource-keyed caption, attaches its handlers and stacks the parts into a
 * root panel inside a horizontally scrolling ScrollViewer. Row places elements side by side for
 * that layout. BindAFirControls ties the AFir parameter boxes to the view model's AutoFIRDataModel
 * through BindNumericUpDown, then gives each box a command. Every field stays null until
 * InitializeComponent has run, so that call must come before BindAFirControls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using WPFUserControls.WPFUserControl.UserButton;
using WPFUserControls.WPFUserControl.UserNumericUpDown;

namespace AudioSystem.ControlModel.AutoFIR
{
    public partial class AutoFIRControl : UserControl
    {
        /// <summary>
        /// Root stack order is amplitude board, phase board, curve buttons, curve check boxes, then
        /// the five parameter panels in one place, one shown at a time.
        /// </summary>
        internal Border AutoFirAmpSpecDrawBoard;
        internal Border AutoFirPhaseDrawBoard;
        /// <summary>
        /// btnSource, btnTarget, btnDesign and btnFinal all share one Click handler,
        /// CurveButtonClick.
        /// </summary>
        internal ScreenButton btnSource;
        internal ScreenButton btnTarget;
        internal ScreenButton btnDesign;
        internal ScreenButton btnFinal;
        /// <summary>
        /// These seven are CheckBoxes, not RadioButtons, so each toggles on its own and any number
        /// can be checked at once. All of them share CurveCheckBox_Click.
        /// </summary>
        internal CheckBox radioSource;
        internal CheckBox radioImportTarget;
        internal CheckBox radioDesignTarget;
        internal CheckBox radioTarget;
        internal CheckBox radioAutoEQTarget;
        internal CheckBox radioAutoEQCurve;
        internal CheckBox radioFinalCurve;
        internal StackPanel SourceCurvePanel;
        internal TextBox SourcefileText;
        internal ScreenButton btnSourceOpenFile;
        internal Label sourcelabel;
        internal ScreenButton btnSourceClear;
        internal StackPanel TargetCurvePanel;
        internal StackPanel TargetInportPanel;
        internal TextBox targetFileText;
        internal ScreenButton btnTargetOpenFile;
        internal ScreenButton btnInTargetClear;
        internal ScreenButton btnExportTarget;
        internal Label targetlabel;
        internal StackPanel TargetDesignPanel;
        internal Label Tonelabel;
        internal ScreenButton btnTargetReset;
        /// <summary>
        /// The ScrollChanged events of scrollViewer and scrollViewer_out both go to the same
        /// handler, scrollViewer_ScrollChanged.
        /// </summary>
        internal ScrollViewer scrollViewer;
        internal StackPanel autoEQTargetStackPanel;
        internal Label serialLbl;
        internal Label freqLbl;
        internal Label gainLbl;
        internal Label qvalLbl;
        internal Label enableLbl;
        internal Grid DesignCurvePanel;
        internal Grid DesignParamPanel;
        internal Label MinFreqLable;
        internal UserNumericUpDownControl aeqMinFreq;
        internal Label MaxFreqLable;
        internal UserNumericUpDownControl aeqMaxFreq;
        internal Label MinGainLable;
        internal UserNumericUpDownControl aeqMinGain;
        internal Label MaxGainLable;
        internal UserNumericUpDownControl aeqMaxGain;
        internal Label StartEQLable;
        internal UserNumericUpDownControl aeqStartPoint;
        internal Label EqNumLable;
        internal UserNumericUpDownControl aeqNumBand;
        internal ScreenButton btnFindFreq;
        internal ScreenButton btnDefaultFreq;
        internal ScreenButton btnAutoCalc;
        internal UserNumericUpDownControl aeqOffsetGain;
        internal Label AccurateGainLable;
        internal Grid DesignEQPanel;
        internal Label GenerateEQlabel;
        internal ScrollViewer scrollViewer_out;
        internal StackPanel autoEQDesignStackPanel;
        internal Label EQnumlable;
        internal Label freqlable;
        internal Label gainlable;
        internal Label qvallable;
        internal Label enablelable;
        internal StackPanel FinalCurvePanel;
        internal ScreenButton btnFinalApply;
        internal Label Finallabel;
        internal Grid AFIRCurvePanel;
        /// <summary>
        /// Placement depends only on the order in which children are added. The 16 children fill 8
        /// rows of 2, each label followed by its box. The last four land as radioMinPhase beside
        /// radioLinearPhase, then radioAutoPhase beside btnAutoFirCalc. Inserting one child moves
        /// every later child to the other column.
        /// </summary>
        internal UniformGrid AFIRParamPanel;
        internal Label AFirMinFreqLable;
        internal UserNumericUpDownControl AFirMinFreq;
        internal Label AFirMaxFreqLable;
        internal UserNumericUpDownControl AFirMaxFreq;
        internal Label AFirMinGainLable;
        internal UserNumericUpDownControl AFirMinGain;
        internal Label AFirMaxGainLable;
        internal UserNumericUpDownControl AFirMaxGain;
        internal Label AFirOrderLbl;
        internal UserNumericUpDownControl AFirOrder;
        internal ScreenButton btnAutoFirCalc;
        internal UserNumericUpDownControl AFirOffsetGain;
        internal Label AFirAccurateGainLable;
        /// <summary>
        /// No GroupName is set, so WPF groups the three radio buttons by their shared parent
        /// AFIRParamPanel. Checking one clears the other two.
        /// </summary>
        internal RadioButton radioMinPhase;
        internal RadioButton radioLinearPhase;
        internal RadioButton radioAutoPhase;

        /// <summary>   Builds the named elements of the control and wires their events. </summary>
        public void InitializeComponent()
        {
            AutoFirAmpSpecDrawBoard = new Border { Name = "AutoFirAmpSpecDrawBoard" };
            AutoFirPhaseDrawBoard = new Border { Name = "AutoFirPhaseDrawBoard" };

            btnSource = new ScreenButton { Name = "btnSource" };
            btnSource.Click += CurveButtonClick;
            btnSource.SetResourceReference(ContentProperty, "lblAeqSource");
            btnTarget = new ScreenButton { Name = "btnTarget" };
            btnTarget.Click += CurveButtonClick;
            btnTarget.SetResourceReference(ContentProperty, "lblAeqTarget");
            btnDesign = new ScreenButton { Name = "btnDesign" };
            btnDesign.Click += CurveButtonClick;
            btnDesign.SetResourceReference(ContentProperty, "lblAfirDesign");
            btnFinal = new ScreenButton { Name = "btnFinal" };
            btnFinal.Click += CurveButtonClick;
            btnFinal.SetResourceReference(ContentProperty, "lblAfirFinal");

            radioSource = new CheckBox { Name = "radioSource" };
            radioSource.Click += CurveCheckBox_Click;
            radioSource.SetResourceReference(ContentProperty, "lblAeqSource");
            radioImportTarget = new CheckBox { Name = "radioImportTarget" };
            radioImportTarget.Click += CurveCheckBox_Click;
            radioImportTarget.SetResourceReference(ContentProperty, "lblAfirImportTarget");
            radioDesignTarget = new CheckBox { Name = "radioDesignTarget" };
            radioDesignTarget.Click += CurveCheckBox_Click;
            radioDesignTarget.SetResourceReference(ContentProperty, "lblAfirTargetEQ");
            radioTarget = new CheckBox { Name = "radioTarget" };
            radioTarget.Click += CurveCheckBox_Click;
            radioTarget.SetResourceReference(ContentProperty, "lblAeqTarget");
            radioAutoEQTarget = new CheckBox { Name = "radioAutoEQTarget" };
            radioAutoEQTarget.Click += CurveCheckBox_Click;
            radioAutoEQTarget.SetResourceReference(ContentProperty, "lblAfirCorrection");
            radioAutoEQCurve = new CheckBox { Name = "radioAutoEQCurve" };
            radioAutoEQCurve.Click += CurveCheckBox_Click;
            radioAutoEQCurve.SetResourceReference(ContentProperty, "lblAfirResponse");
            radioFinalCurve = new CheckBox { Name = "radioFinalCurve" };
            radioFinalCurve.Click += CurveCheckBox_Click;
            radioFinalCurve.SetResourceReference(ContentProperty, "lblAfirFinal");

            SourceCurvePanel = new StackPanel { Name = "SourceCurvePanel", Orientation = Orientation.Horizontal };
            SourcefileText = new TextBox { Name = "SourcefileText", Width = 360 };
            btnSourceOpenFile = new ScreenButton { Name = "btnSourceOpenFile" };
            btnSourceOpenFile.Click += btnImportCurve_Click;
            btnSourceOpenFile.SetResourceReference(ContentProperty, "btnImport");
            sourcelabel = new Label { Name = "sourcelabel" };
            sourcelabel.SetResourceReference(ContentProperty, "lblAeqSource");
            btnSourceClear = new ScreenButton { Name = "btnSourceClear" };
            btnSourceClear.Click += btnClearCurve_Click;
            btnSourceClear.SetResourceReference(ContentProperty, "btnClear");
            SourceCurvePanel.Children.Add(sourcelabel);
            SourceCurvePanel.Children.Add(SourcefileText);
            SourceCurvePanel.Children.Add(btnSourceOpenFile);
            SourceCurvePanel.Children.Add(btnSourceClear);

            TargetCurvePanel = new StackPanel { Name = "TargetCurvePanel" };
            TargetInportPanel = new StackPanel { Name = "TargetInportPanel", Orientation = Orientation.Horizontal };
            targetFileText = new TextBox { Name = "targetFileText", Width = 360 };
            btnTargetOpenFile = new ScreenButton { Name = "btnTargetOpenFile" };
            btnTargetOpenFile.Click += btnImportCurve_Click;
            btnTargetOpenFile.SetResourceReference(ContentProperty, "btnImport");
            btnInTargetClear = new ScreenButton { Name = "btnInTargetClear" };
            btnInTargetClear.Click += btnClearCurve_Click;
            btnInTargetClear.SetResourceReference(ContentProperty, "btnClear");
            btnExportTarget = new ScreenButton { Name = "btnExportTarget" };
            btnExportTarget.Click += btnImportCurve_Click;
            btnExportTarget.SetResourceReference(ContentProperty, "btnExport");
            targetlabel = new Label { Name = "targetlabel" };
            targetlabel.SetResourceReference(ContentProperty, "lblAeqTarget");
            TargetInportPanel.Children.Add(targetlabel);
            TargetInportPanel.Children.Add(targetFileText);
            TargetInportPanel.Children.Add(btnTargetOpenFile);
            TargetInportPanel.Children.Add(btnInTargetClear);
            TargetInportPanel.Children.Add(btnExportTarget);

            TargetDesignPanel = new StackPanel { Name = "TargetDesignPanel" };
            Tonelabel = new Label { Name = "Tonelabel" };
            Tonelabel.SetResourceReference(ContentProperty, "lblAfirTargetEQ");
            btnTargetReset = new ScreenButton { Name = "btnTargetReset" };
            btnTargetReset.Click += btnClearCurve_Click;
            btnTargetReset.SetResourceReference(ContentProperty, "btnReset");
            scrollViewer = new ScrollViewer { Name = "scrollViewer", Height = 240 };
            scrollViewer.ScrollChanged += scrollViewer_ScrollChanged;
            autoEQTargetStackPanel = new StackPanel { Name = "autoEQTargetStackPanel" };
            scrollViewer.Content = autoEQTargetStackPanel;
            // The captions take the widths of the band editors' columns.
            serialLbl = new Label { Name = "serialLbl", Width = 47, Padding = new Thickness(1) };
            serialLbl.SetResourceReference(ContentProperty, "lblAfirBand");
            freqLbl = new Label { Name = "freqLbl", Width = 82, Padding = new Thickness(1) };
            freqLbl.SetResourceReference(ContentProperty, "lblFreq");
            gainLbl = new Label { Name = "gainLbl", Width = 72, Padding = new Thickness(1) };
            gainLbl.SetResourceReference(ContentProperty, "lblGain");
            qvalLbl = new Label { Name = "qvalLbl", Width = 72, Padding = new Thickness(1) };
            qvalLbl.SetResourceReference(ContentProperty, "lblQValue");
            enableLbl = new Label { Name = "enableLbl", Width = 62, Padding = new Thickness(1) };
            enableLbl.SetResourceReference(ContentProperty, "btnEnable");
            TargetDesignPanel.Children.Add(Row(Tonelabel, btnTargetReset));
            TargetDesignPanel.Children.Add(Row(serialLbl, freqLbl, gainLbl, qvalLbl, enableLbl));
            TargetDesignPanel.Children.Add(scrollViewer);
            TargetCurvePanel.Children.Add(TargetInportPanel);
            TargetCurvePanel.Children.Add(TargetDesignPanel);

            DesignCurvePanel = new Grid { Name = "DesignCurvePanel" };
            DesignParamPanel = new Grid { Name = "DesignParamPanel" };
            MinFreqLable = new Label { Name = "MinFreqLable" };
            aeqMinFreq = new UserNumericUpDownControl { Name = "aeqMinFreq" };
            aeqMinFreq.Loaded += UserNumericUpDownControl_Loaded;
            MaxFreqLable = new Label { Name = "MaxFreqLable" };
            aeqMaxFreq = new UserNumericUpDownControl { Name = "aeqMaxFreq" };
            aeqMaxFreq.Loaded += UserNumericUpDownControl_Loaded;
            MinGainLable = new Label { Name = "MinGainLable" };
            aeqMinGain = new UserNumericUpDownControl { Name = "aeqMinGain" };
            aeqMinGain.Loaded += UserNumericUpDownControl_Loaded;
            MaxGainLable = new Label { Name = "MaxGainLable" };
            aeqMaxGain = new UserNumericUpDownControl { Name = "aeqMaxGain" };
            aeqMaxGain.Loaded += UserNumericUpDownControl_Loaded;
            StartEQLable = new Label { Name = "StartEQLable" };
            aeqStartPoint = new UserNumericUpDownControl { Name = "aeqStartPoint" };
            aeqStartPoint.Loaded += UserNumericUpDownControl_Loaded;
            EqNumLable = new Label { Name = "EqNumLable" };
            aeqNumBand = new UserNumericUpDownControl { Name = "aeqNumBand" };
            aeqNumBand.Loaded += UserNumericUpDownControl_Loaded;
            btnFindFreq = new ScreenButton { Name = "btnFindFreq" };
            btnFindFreq.Click += btnOperation_Click;
            btnDefaultFreq = new ScreenButton { Name = "btnDefaultFreq" };
            btnDefaultFreq.Click += btnOperation_Click;
            btnAutoCalc = new ScreenButton { Name = "btnAutoCalc" };
            btnAutoCalc.Click += btnOperation_Click;
            aeqOffsetGain = new UserNumericUpDownControl { Name = "aeqOffsetGain" };
            aeqOffsetGain.Loaded += UserNumericUpDownControl_Loaded;
            AccurateGainLable = new Label { Name = "AccurateGainLable" };
            DesignParamPanel.Children.Add(MinFreqLable);
            DesignParamPanel.Children.Add(aeqMinFreq);
            DesignParamPanel.Children.Add(MaxFreqLable);
            DesignParamPanel.Children.Add(aeqMaxFreq);
            DesignParamPanel.Children.Add(MinGainLable);
            DesignParamPanel.Children.Add(aeqMinGain);
            DesignParamPanel.Children.Add(MaxGainLable);
            DesignParamPanel.Children.Add(aeqMaxGain);
            DesignParamPanel.Children.Add(StartEQLable);
            DesignParamPanel.Children.Add(aeqStartPoint);
            DesignParamPanel.Children.Add(EqNumLable);
            DesignParamPanel.Children.Add(aeqNumBand);
            DesignParamPanel.Children.Add(btnFindFreq);
            DesignParamPanel.Children.Add(btnDefaultFreq);
            DesignParamPanel.Children.Add(btnAutoCalc);
            DesignParamPanel.Children.Add(aeqOffsetGain);
            DesignParamPanel.Children.Add(AccurateGainLable);

            DesignEQPanel = new Grid { Name = "DesignEQPanel" };
            GenerateEQlabel = new Label { Name = "GenerateEQlabel" };
            scrollViewer_out = new ScrollViewer { Name = "scrollViewer_out" };
            scrollViewer_out.ScrollChanged += scrollViewer_ScrollChanged;
            autoEQDesignStackPanel = new StackPanel { Name = "autoEQDesignStackPanel" };
            scrollViewer_out.Content = autoEQDesignStackPanel;
            EQnumlable = new Label { Name = "EQnumlable" };
            freqlable = new Label { Name = "freqlable" };
            gainlable = new Label { Name = "gainlable" };
            qvallable = new Label { Name = "qvallable" };
            enablelable = new Label { Name = "enablelable" };
            DesignEQPanel.Children.Add(GenerateEQlabel);
            DesignEQPanel.Children.Add(scrollViewer_out);
            DesignEQPanel.Children.Add(EQnumlable);
            DesignEQPanel.Children.Add(freqlable);
            DesignEQPanel.Children.Add(gainlable);
            DesignEQPanel.Children.Add(qvallable);
            DesignEQPanel.Children.Add(enablelable);
            DesignCurvePanel.Children.Add(DesignParamPanel);
            DesignCurvePanel.Children.Add(DesignEQPanel);

            FinalCurvePanel = new StackPanel { Name = "FinalCurvePanel", Orientation = Orientation.Horizontal };
            btnFinalApply = new ScreenButton { Name = "btnFinalApply" };
            btnFinalApply.Click += btnOperation_Click;
            btnFinalApply.SetResourceReference(ContentProperty, "btnAfirApply");
            Finallabel = new Label { Name = "Finallabel" };
            Finallabel.SetResourceReference(ContentProperty, "lblAfirFinal");
            FinalCurvePanel.Children.Add(Finallabel);
            FinalCurvePanel.Children.Add(btnFinalApply);

            AFIRCurvePanel = new Grid { Name = "AFIRCurvePanel" };
            // Two columns: each label beside its box, then the phase radios and the button.
            AFIRParamPanel = new UniformGrid { Name = "AFIRParamPanel", Columns = 2 };
            AFirMinFreqLable = new Label { Name = "AFirMinFreqLable" };
            AFirMinFreqLable.SetResourceReference(ContentProperty, "lblAfirMinFreq");
            AFirMinFreq = new UserNumericUpDownControl { Name = "AFirMinFreq" };
            AFirMinFreq.Loaded += UserNumericUpDownControl_Loaded;
            AFirMaxFreqLable = new Label { Name = "AFirMaxFreqLable" };
            AFirMaxFreqLable.SetResourceReference(ContentProperty, "lblAfirMaxFreq");
            AFirMaxFreq = new UserNumericUpDownControl { Name = "AFirMaxFreq" };
            AFirMaxFreq.Loaded += UserNumericUpDownControl_Loaded;
            AFirMinGainLable = new Label { Name = "AFirMinGainLable" };
            AFirMinGainLable.SetResourceReference(ContentProperty, "lblAfirMinGain");
            AFirMinGain = new UserNumericUpDownControl { Name = "AFirMinGain" };
            AFirMinGain.Loaded += UserNumericUpDownControl_Loaded;
            AFirMaxGainLable = new Label { Name = "AFirMaxGainLable" };
            AFirMaxGainLable.SetResourceReference(ContentProperty, "lblAfirMaxGain");
            AFirMaxGain = new UserNumericUpDownControl { Name = "AFirMaxGain" };
            AFirMaxGain.Loaded += UserNumericUpDownControl_Loaded;
            AFirOrderLbl = new Label { Name = "AFirOrderLbl" };
            AFirOrderLbl.SetResourceReference(ContentProperty, "lblFirLength");
            AFirOrder = new UserNumericUpDownControl { Name = "AFirOrder" };
            AFirOrder.Loaded += UserNumericUpDownControl_Loaded;
            btnAutoFirCalc = new ScreenButton { Name = "btnAutoFirCalc" };
            btnAutoFirCalc.Click += btnOperation_Click;
            btnAutoFirCalc.SetResourceReference(ContentProperty, "btnAfirCalc");
            AFirOffsetGain = new UserNumericUpDownControl { Name = "AFirOffsetGain" };
            AFirOffsetGain.Loaded += UserNumericUpDownControl_Loaded;
            AFirAccurateGainLable = new Label { Name = "AFirAccurateGainLable" };
            AFirAccurateGainLable.SetResourceReference(ContentProperty, "lblOffsetGain");
            radioMinPhase = new RadioButton { Name = "radioMinPhase" };
            radioMinPhase.Click += RadioButton_Click;
            radioMinPhase.SetResourceReference(ContentProperty, "rbtAfirMinPhase");
            radioLinearPhase = new RadioButton { Name = "radioLinearPhase" };
            radioLinearPhase.Click += RadioButton_Click;
            radioLinearPhase.SetResourceReference(ContentProperty, "rbtAfirLinearPhase");
            radioAutoPhase = new RadioButton { Name = "radioAutoPhase" };
            radioAutoPhase.Click += RadioButton_Click;
            radioAutoPhase.SetResourceReference(ContentProperty, "rbtAfirAutoPhase");
            AFIRParamPanel.Children.Add(AFirMinFreqLable);
            AFIRParamPanel.Children.Add(AFirMinFreq);
            AFIRParamPanel.Children.Add(AFirMaxFreqLable);
            AFIRParamPanel.Children.Add(AFirMaxFreq);
            AFIRParamPanel.Children.Add(AFirMinGainLable);
            AFIRParamPanel.Children.Add(AFirMinGain);
            AFIRParamPanel.Children.Add(AFirMaxGainLable);
            AFIRParamPanel.Children.Add(AFirMaxGain);
            AFIRParamPanel.Children.Add(AFirOrderLbl);
            AFIRParamPanel.Children.Add(AFirOrder);
            AFIRParamPanel.Children.Add(AFirAccurateGainLable);
            AFIRParamPanel.Children.Add(AFirOffsetGain);
            AFIRParamPanel.Children.Add(radioMinPhase);
            AFIRParamPanel.Children.Add(radioLinearPhase);
            AFIRParamPanel.Children.Add(radioAutoPhase);
            AFIRParamPanel.Children.Add(btnAutoFirCalc);
            AFIRCurvePanel.Children.Add(AFIRParamPanel);

            StackPanel curveButtons = new StackPanel { Orientation = Orientation.Horizontal };
            curveButtons.Children.Add(btnSource);
            curveButtons.Children.Add(btnTarget);
            curveButtons.Children.Add(btnDesign);
            curveButtons.Children.Add(btnFinal);

            StackPanel curveChecks = new StackPanel { Orientation = Orientation.Horizontal };
            curveChecks.Children.Add(radioSource);
            curveChecks.Children.Add(radioImportTarget);
            curveChecks.Children.Add(radioDesignTarget);
            curveChecks.Children.Add(radioTarget);
            curveChecks.Children.Add(radioAutoEQTarget);
            curveChecks.Children.Add(radioAutoEQCurve);
            curveChecks.Children.Add(radioFinalCurve);

            StackPanel root = new StackPanel();
            root.Children.Add(AutoFirAmpSpecDrawBoard);
            root.Children.Add(AutoFirPhaseDrawBoard);
            root.Children.Add(curveButtons);
            root.Children.Add(curveChecks);
            // The five panels share one place; each view shows one of them.
            Grid panels = new Grid();
            panels.Children.Add(SourceCurvePanel);
            panels.Children.Add(TargetCurvePanel);
            panels.Children.Add(DesignCurvePanel);
            panels.Children.Add(FinalCurvePanel);
            panels.Children.Add(AFIRCurvePanel);
            root.Children.Add(panels);
            // The theme styles of Label, CheckBox and RadioButton set their own text colour over
            // the page's; here they take white, as the project's XAML gives them.
            foreach (Type type in new[] { typeof(Label), typeof(CheckBox), typeof(RadioButton) })
            {
                Resources.Add(type, new Style(type) { Setters = { new Setter(ForegroundProperty, Brushes.White) } });
            }
            Content = new ScrollViewer { Content = root, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        /// <summary>   A row of elements side by side. </summary>
        private static StackPanel Row(params UIElement[] children)
        {
            // A child that already has a parent panel makes Children.Add throw, so each element
            // passed in must still be unattached.
            StackPanel row = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (UIElement child in children)
            {
                row.Children.Add(child);
            }
            return row;
        }

        /// <summary>
        /// Binds the AFir boxes to the view model as the XAML would: the value two-way, the range,
        /// and the command, which gets the box itself. The commands are set after the values have
        /// been transferred, so that transfer runs none of them. The order box only shows the
        /// taps the design uses, which come from the channel.
        /// </summary>
        private void BindAFirControls()
        {
            // Each Binding takes this instance as its fixed Source. If AutoFirDataModel is
            // replaced later, the boxes stay bound to the old object.
            AutoFIRDataModel model = AutoFirViewModel.AutoFirDataModel;
            // The model's MinFreq and MaxFreq setters also clamp to the 20 to 20000 range, so a
            // value of 5 is stored as 20.
            BindNumericUpDown(AFirMinFreq, model, "MinFreq", "MinRangeFreqValue", "MaxRangeFreqValue");
            BindNumericUpDown(AFirMaxFreq, model, "MaxFreq", "MinRangeFreqValue", "MaxRangeFreqValue");
            // Unlike the frequency setters, the model's MinGain, MaxGain and OffsetGain setters
            // store any value without clamping.
            BindNumericUpDown(AFirMinGain, model, "MinGain", "MinRangeGainValue", "MaxRangeGainValue");
            BindNumericUpDown(AFirMaxGain, model, "MaxGain", "MinRangeGainValue", "MaxRangeGainValue");
            BindNumericUpDown(AFirOffsetGain, model, "OffsetGain", "MinRangeGainValue", "MaxRangeGainValue");
            AFirOrder.SetBinding(UserNumericUpDownControl.CurrentValueProperty, new Binding("nFirTaps") { Source = model, Mode = BindingMode.OneWay });
            AFirOrder.IsEnabled = false;

            // Both frequency boxes share one command. The view model picks its case by the box's
            // Name, so the names given in InitializeComponent must match its case labels. For
            // example, with MaxFreq at 1000, entering 1500 in AFirMinFreq sets the box back to
            // 1000.
            AFirMinFreq.Command = AutoFirViewModel.MaxMinFreqValueChange;
            AFirMaxFreq.Command = AutoFirViewModel.MaxMinFreqValueChange;
            AFirMinGain.Command = AutoFirViewModel.MaxMinGainValueChange;
            AFirMaxGain.Command = AutoFirViewModel.MaxMinGainValueChange;
            AFirOffsetGain.Command = AutoFirViewModel.offsetGainValueChange;
            AFirOrder.Command = AutoFirViewModel.FirOrderValueChange;
        }

        /// <summary>
        /// Property names are passed as strings. A misspelt name fails at run time with only a
        /// binding trace and no exception.
        /// </summary>
        private static void BindNumericUpDown(UserNumericUpDownControl box, object model, string value, string min, string max)
        {
            // The range first, so the value is held to it.
            box.SetBinding(UserNumericUpDownControl.MinValueProperty, new Binding(min) { Source = model });
            box.SetBinding(UserNumericUpDownControl.MaxValueProperty, new Binding(max) { Source = model });
            // With a TwoWay binding, an edit in the box goes through the model's setter, and the
            // model's change notification then flows back to the box.
            box.SetBinding(UserNumericUpDownControl.CurrentValueProperty, new Binding(value) { Source = model, Mode = BindingMode.TwoWay });
        }
    }
}
