/*
 * Handles the auto-FIR panel's buttons for the selected channel. The panel can design a FIR filter
 * from the stored target curves, or write the designed coefficients into the device model and send
 * them out. Each long operation runs on a background thread. Meanwhile the UI thread shows a
 * screen overlay and a modal progress window, and once the window closes it aborts the thread
 * unless its state is already Aborted. Design results go back into the channel's slot in
 * StructUserData.stAutoFirData and are then redrawn by update_autoFIR_curve. The apply step copies
 * DesignFIRCoefs into the model struct for the current Project_Version, sends a Set207 write
 * frame, waits briefly on WirteFIRCoefs.waitEvent, and finally hands the coefficients to
 * sendAutoFirToMcu.
 */
using System;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using WPFUserControls.WPFUserControl.UserButton;
using MyCommonFiles.MyModelClass;
using MyEnumClass = MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyCommunication;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyMessageQueue = MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyMethods;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using AudioSystem.FrameAction;
using AudioSystem.Data;
using AudioSystem.Data.StructData;
using AudioSystem.Windows;


namespace AudioSystem.ControlModel.AutoFIR
{
    /// <summary>
    /// AutoFIRControl.xaml 的交互逻辑
    /// </summary>
    public partial class AutoFIRControl : UserControl
    {
        /// <summary>
        /// Dispatches on the clicked button's Name. sender is expected to be a ScreenButton,
        /// because the as cast yields null for any other type and the switch then reads Name from
        /// that null. The design and apply cases follow the same sequence: start a worker thread,
        /// block on a modal progress dialog, then clean up and continue on the UI thread.
        /// </summary>
        private void btnOperation_Click(object sender, RoutedEventArgs e)
        {
            ScreenButton button = sender as ScreenButton;

            // Both worker delegates capture this object. They read channel_ID and channel_Type
            // from it, and the apply thread sets readAndWrite_Type and dataFrame_Type on it before
            // passing it to every SendFrame call.
            User_State userStateTemp = new User_State(DataCollection.GetInstance().systemSate);

            MyMethod.stMaxMin[] MaxMin = new MyMethod.stMaxMin[2];
            MyMethod.stEQParam[] m_curEQPara = new MyMethod.stEQParam[31];

            MyMethod.stAutoEqConfig autoEqOptionPara = new MyMethod.stAutoEqConfig();

            autoEqOptionPara.maxFreq = AutoFirViewModel.AutoFirDataModel.MaxFreq;
            autoEqOptionPara.minFreq = AutoFirViewModel.AutoFirDataModel.MinFreq;
            autoEqOptionPara.maxGain = AutoFirViewModel.AutoFirDataModel.MaxGain;
            autoEqOptionPara.minGain = AutoFirViewModel.AutoFirDataModel.MinGain;

            // The case labels must match the XAML element names exactly. A button whose Name
            // matches no label falls through to default and nothing runs.
            switch (button.Name)
            {
                case "btnFindFreq":
                    break;

                case "btnDefaultFreq":
                    // Redraws the curves from whatever the channel's slot already holds, without
                    // running a new design.
                    update_autoFIR_curve();
                    break;

                case "btnAutoFirCalc":
                    {
                        // The owner window is used for the dialog's owner, its position and the
                        // borderScreen overlay. The cast is not checked, so this case relies on
                        // the control being hosted inside a MainWindow.
                        MainWindow pWnd = Window.GetWindow(this) as MainWindow;
                        ProgressBarWindow loadingPBarWnd = new ProgressBarWindow("Wait");
                        // The design dialog gets DelayTime 15, and btnFinalApply sets 10 for its
                        // own dialog.
                        loadingPBarWnd.DelayTime = 15;
                        loadingPBarWnd.Owner = pWnd;
                        loadingPBarWnd.WindowStartupLocation = WindowStartupLocation.Manual;
                        // Centers the dialog on a point one fifth of the way across the main
                        // window. For example, Left 100, ActualWidth 1000 and a dialog Width of
                        // 300 give 100 + 200 - 150 = 150. The top edge sits 160 units below the
                        // main window's top.
                        loadingPBarWnd.Left = pWnd.Left + pWnd.ActualWidth / 5 - loadingPBarWnd.Width / 2;
                        loadingPBarWnd.Top = pWnd.Top + 160;

                        // Allocated on the UI thread and captured by the delegate. AutoFirDesign
                        // fills its nFirTaps entries, and the magnitude and phase plots are then
                        // computed from it.
                        double[] dFirCoefs = new double[AutoFirViewModel.AutoFirDataModel.nFirTaps];

                        // All of the numerical work runs on this thread, so the UI thread stays
                        // free to show and run the progress dialog. The delegate reads the view
                        // model and the draw-board grid while it runs, and writes only into the
                        // channel's slot in stAutoFirData.
                        Thread autoMethodThread = new Thread(delegate ()
                        {
                            #region AutoFilterSolvingThread
                            // Input channels read and write the stInAutoFIRParam arrays and every
                            // other channel type uses stOutAutoFIRParam. Both are indexed by
                            // userStateTemp.channel_ID, taken from the state object built when the
                            // button was pressed.
                            if (userStateTemp.channel_Type == MyEnumClass.Channel_Type.CHANNEL_IN)
                            {

                                {
                                    // The 96000 Hz rate passed here is repeated in InitFirWeight
                                    // and in omega below. All three must change together, or the
                                    // plotted phase and the weights are computed for a different
                                    // rate than the coefficients.
                                    MyMethod.AutoFirDesign(FirAmpDrawBoardControl.picDate.wholeFreq

                                                            , StructUserData.stAutoFirData.stInAutoFIRParam[userStateTemp.channel_ID].autoFIR_target_data

                                                            , StructUserData.stAutoFirData.stInAutoFIRParam[userStateTemp.channel_ID].autoFIR_phase_target_data

                                                            , FirAmpDrawBoardControl.picDate.lineWidth
                                                            , AutoFirViewModel.AutoFirDataModel.nFirTaps
                                                            , 96000
                                                            , AutoFirViewModel.AutoFirDataModel.nFirMode
                                                            , dFirCoefs);

                                    // Receives the same frequency grid, plot width, tap count and
                                    // rate as the design call, so the four must be kept in step.
                                    MyMethod.InitFirWeight(FirAmpDrawBoardControl.picDate.wholeFreq

                                                            , FirAmpDrawBoardControl.picDate.lineWidth
                                                            , AutoFirViewModel.AutoFirDataModel.nFirTaps
                                                            , 96000);

                                    // One value per plotted point: FIRCoefs_Spec_Draw fills the
                                    // magnitude array and FIRCoefs_Phase_Draw fills the phase
                                    // array, both from dFirCoefs. The loops below read
                                    // wholeFreq[i] for i up to lineWidth - 1, so the grid must
                                    // have at least lineWidth entries.
                                    float[] FirShow = new float[FirAmpDrawBoardControl.picDate.lineWidth];
                                    float[] FirShow_Phase = new float[FirAmpDrawBoardControl.picDate.lineWidth];
                                    MyMethod.FIRCoefs_Spec_Draw(FirShow, dFirCoefs,
                                                                FirAmpDrawBoardControl.picDate.lineWidth,
                                                                AutoFirViewModel.AutoFirDataModel.nFirTaps);
                                    MyMethod.FIRCoefs_Phase_Draw(FirShow_Phase, FirAmpDrawBoardControl.picDate.wholeFreq,
                                                                 dFirCoefs,
                                                                 FirAmpDrawBoardControl.picDate.lineWidth,
                                                                 AutoFirViewModel.AutoFirDataModel.nFirTaps);
                                    // Stores exactly nFirTaps coefficients in the slot. The apply
                                    // path later reads 512 entries from DesignFIRCoefs, so any
                                    // entries past nFirTaps keep their earlier values.
                                    for (int i = 0; i < AutoFirViewModel.AutoFirDataModel.nFirTaps; ++i)
                                    {
                                        StructUserData.stAutoFirData.stInAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i] = dFirCoefs[i];
                                    }

                                    // Normalized angular frequency in radians per sample. For
                                    // example, 1000 Hz gives 2π·1000/96000 ≈ 0.0654, and 48000 Hz
                                    // gives π.
                                    double[] omega = new double[FirAmpDrawBoardControl.picDate.lineWidth];
                                    double[] PartHilbertData_Phase = new double[FirAmpDrawBoardControl.picDate.lineWidth];
                                    for (int i = 0; i < FirAmpDrawBoardControl.picDate.lineWidth; ++i)
                                    {
                                        // autoFIR_design_data receives the designed magnitude
                                        // curve, one value per plotted point, alongside the target
                                        // curve in the same slot.
                                        StructUserData.stAutoFirData.stInAutoFIRParam[userStateTemp.channel_ID].autoFIR_design_data[i] = FirShow[i];

                                        omega[i] = 2.0 * Math.PI * FirAmpDrawBoardControl.picDate.wholeFreq[i] / 96000;
                                        PartHilbertData_Phase[i] = FirShow_Phase[i]; /*相位绘图*/
                                    }
                                    // centerPos holds the delay in taps that get_pure_phase is
                                    // given. nFirTaps / 2 is integer division done before the
                                    // result is stored as a double, so 511 taps give 255 rather
                                    // than 255.5 and 512 taps give 256.
                                    double centerPos = 0.0;
                                    if (AutoFirViewModel.AutoFirDataModel.nFirMode == 0)    //线性相位
                                    {
                                        centerPos = AutoFirViewModel.AutoFirDataModel.nFirTaps / 2;
                                    }
                                    else if (AutoFirViewModel.AutoFirDataModel.nFirMode == 1)   //最小相位
                                    {
                                        centerPos = 0;
                                    }
                                    else    //滞后线性相位
                                    {
                                        centerPos = AutoFirViewModel.AutoFirDataModel.nFirTaps / 2;
                                    }
                                    // The phase adjustment runs only for a nonzero centre. Mode 1
                                    // always skips it, and modes 0 and 2 also skip it when
                                    // nFirTaps is 0 or 1, because nFirTaps / 2 is then 0.
                                    if (centerPos != 0)
                                        MyMethod.get_pure_phase(PartHilbertData_Phase, omega, FirAmpDrawBoardControl.picDate.lineWidth, AutoFirViewModel.AutoFirDataModel.nFirTaps, centerPos);
                                    for (int i = 0; i < FirAmpDrawBoardControl.picDate.lineWidth; i++)
                                    {
                                        // Converts radians to degrees after subtracting π/2, which
                                        // shifts every point by -90°. A phase of π/2 gives 0°, 0
                                        // gives -90°, and -π gives -270°, which wraps to +90°.
                                        // Only one 360° step is applied, so a phase below -5π/2
                                        // still lands under -180° after the wrap.
                                        double degrees = 180 * (PartHilbertData_Phase[i] - Math.PI / 2) / Math.PI;
                                        if (degrees < -180) degrees += 360;
                                        if (degrees > +180) degrees -= 360;
                                        // The wrapped degrees go to autoFIR_phase_design_data,
                                        // which is the plotted phase for this channel.
                                        StructUserData.stAutoFirData.stInAutoFIRParam[userStateTemp.channel_ID].autoFIR_phase_design_data[i] = degrees;
                                    }
                                }
                            }
                            else
                            {

                                {
                                    // This branch is the output-side twin of the input branch above
                                    // and differs only in using stOutAutoFIRParam. Any change to
                                    // one branch has to be made in the other.
                                    MyMethod.AutoFirDesign(FirAmpDrawBoardControl.picDate.wholeFreq

                                                            , StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].autoFIR_target_data

                                                            , StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].autoFIR_phase_target_data

                                                            , FirAmpDrawBoardControl.picDate.lineWidth
                                                            , AutoFirViewModel.AutoFirDataModel.nFirTaps
                                                            , 96000
                                                            , AutoFirViewModel.AutoFirDataModel.nFirMode
                                                            , dFirCoefs);

                                    // As in the input branch, the weights call takes the same
                                    // grid, width, tap count and rate as the design call above it.
                                    MyMethod.InitFirWeight(FirAmpDrawBoardControl.picDate.wholeFreq

                                                            , FirAmpDrawBoardControl.picDate.lineWidth
                                                            , AutoFirViewModel.AutoFirDataModel.nFirTaps
                                                            , 96000);

                                    // Magnitude and phase plot arrays for the output channel, one
                                    // entry per plotted point.
                                    float[] FirShow = new float[FirAmpDrawBoardControl.picDate.lineWidth];
                                    float[] FirShow_Phase = new float[FirAmpDrawBoardControl.picDate.lineWidth];
                                    MyMethod.FIRCoefs_Spec_Draw(FirShow, dFirCoefs,
                                                                FirAmpDrawBoardControl.picDate.lineWidth,
                                                                AutoFirViewModel.AutoFirDataModel.nFirTaps);
                                    MyMethod.FIRCoefs_Phase_Draw(FirShow_Phase, FirAmpDrawBoardControl.picDate.wholeFreq,
                                                                 dFirCoefs,
                                                                 FirAmpDrawBoardControl.picDate.lineWidth,
                                                                 AutoFirViewModel.AutoFirDataModel.nFirTaps);
                                    for (int i = 0; i < AutoFirViewModel.AutoFirDataModel.nFirTaps; ++i)
                                    {
                                        // These coefficients are the ones btnFinalApply's output
                                        // branch later reads from stOutAutoFIRParam.
                                        StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i] = dFirCoefs[i];
                                    }

                                    double[] omega = new double[FirAmpDrawBoardControl.picDate.lineWidth];
                                    double[] PartHilbertData_Phase = new double[FirAmpDrawBoardControl.picDate.lineWidth];
                                    for (int i = 0; i < FirAmpDrawBoardControl.picDate.lineWidth; ++i)
                                    {
                                        StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].autoFIR_design_data[i] = FirShow[i];

                                        // Same normalization as the input branch. For example,
                                        // 24000 Hz gives 2π·24000/96000 = π/2.
                                        omega[i] = 2.0 * Math.PI * FirAmpDrawBoardControl.picDate.wholeFreq[i] / 96000;
                                        PartHilbertData_Phase[i] = FirShow_Phase[i]; /*相位绘图*/
                                    }
                                    double centerPos = 0.0;
                                    if (AutoFirViewModel.AutoFirDataModel.nFirMode == 0)    //线性相位
                                    {
                                        centerPos = AutoFirViewModel.AutoFirDataModel.nFirTaps / 2;
                                    }
                                    else if (AutoFirViewModel.AutoFirDataModel.nFirMode == 1)   //最小相位
                                    {
                                        centerPos = 0;
                                    }
                                    else    //滞后线性相位
                                    {
                                        centerPos = AutoFirViewModel.AutoFirDataModel.nFirTaps / 2;
                                    }
                                    // Skipped for mode 1 and for any tap count below 2, exactly as
                                    // in the input branch.
                                    if (centerPos != 0)
                                        MyMethod.get_pure_phase(PartHilbertData_Phase, omega, FirAmpDrawBoardControl.picDate.lineWidth, AutoFirViewModel.AutoFirDataModel.nFirTaps, centerPos);
                                    for (int i = 0; i < FirAmpDrawBoardControl.picDate.lineWidth; i++)
                                    {
                                        // Same -90° shift and single 360° wrap as in the input
                                        // branch. A phase of 3π/2 gives 180° and is left
                                        // unchanged, because the test is strictly greater than
                                        // +180.
                                        double degrees = 180 * (PartHilbertData_Phase[i] - Math.PI / 2) / Math.PI;
                                        if (degrees < -180) degrees += 360;
                                        if (degrees > +180) degrees -= 360;
                                        StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].autoFIR_phase_design_data[i] = degrees;
                                    }
                                }
                            }
                            #endregion
                        });
                        // A background thread does not keep the process alive, so an unfinished
                        // design cannot hold the application open at exit.
                        autoMethodThread.IsBackground = true;
                        autoMethodThread.Start();


                        // The overlay is raised before ShowDialog and lowered after it returns, so
                        // it covers the main window for exactly as long as the progress window is
                        // open.
                        pWnd.borderScreen.Visibility = Visibility.Visible;

                        // ShowDialog blocks this handler until the progress window closes. Nothing
                        // in the worker closes it, so the wait depends on the window alone, and
                        // the thread may still be running when the dialog returns.
                        loadingPBarWnd.ShowDialog();
                        pWnd.borderScreen.Visibility = Visibility.Hidden;

                        if (autoMethodThread != null)
                        {
                            // Abort is skipped only when the thread's state is already Aborted. If
                            // the thread stopped partway through, the slot can hold new values in
                            // some arrays and earlier values in others, for example new
                            // DesignFIRCoefs next to an older phase curve.
                            if (autoMethodThread.ThreadState != System.Threading.ThreadState.Aborted)
                            {
                                autoMethodThread.Abort();
                            }
                        }

                    }

                    // Runs after the design block whether or not the worker finished, and redraws
                    // from whatever the slot holds at that moment.
                    update_autoFIR_curve();

                    break;

                // Copies the channel's designed coefficients into the model for the current
                // Project_Version, sends them as a Set207 write frame, and then passes the sent
                // values to sendAutoFirToMcu.
                case "btnFinalApply":
                    {
                        MainWindow pWnd = Window.GetWindow(this) as MainWindow;
                        ProgressBarWindow loadingPBarWnd = new ProgressBarWindow("Wait");
                        // Set the same way as the design dialog, but with DelayTime 10.
                        loadingPBarWnd.DelayTime = 10;
                        loadingPBarWnd.Owner = pWnd;
                        loadingPBarWnd.WindowStartupLocation = WindowStartupLocation.Manual;
                        // Uses the same one-fifth placement as the design dialog. For example,
                        // Left 0, ActualWidth 1500 and Width 300 give 0 + 300 - 150 = 150.
                        loadingPBarWnd.Left = pWnd.Left + pWnd.ActualWidth / 5 - loadingPBarWnd.Width / 2;
                        loadingPBarWnd.Top = pWnd.Top + 160;
                        // Stays null unless one of the version branches below runs. It is captured
                        // by the worker and read on the UI thread after the dialog closes. A null
                        // value therefore means either that no branch matched or that the worker
                        // had not reached an assignment before the dialog returned.
                        double[] fircoefs = null;
                        Thread autoMethodThread = new Thread(delegate ()
                        {
                            #region WirteFircoefs
                            {
                                // Marks the frame as a write. Every SendFrame call below passes
                                // userStateTemp, so every frame this thread sends carries WRITE.
                                userStateTemp.readAndWrite_Type = MyEnumClass.ReadAndWrite_Type.WRITE;
                                if (userStateTemp.channel_Type == MyEnumClass.Channel_Type.CHANNEL_IN)
                                {
                                    // Input and output channels both use the Set207 frame type.
                                    userStateTemp.dataFrame_Type = MyEnumClass.DataFrame_Type.Set207;
                                    // Exactly one branch of this chain runs, chosen by
                                    // Project_Version. A version that matches none of the input
                                    // branches sends nothing and leaves fircoefs null.
                                    if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408A)
                                    {
                                        // Copies 512 entries regardless of nFirTaps, narrowing
                                        // each double to float with Convert.ToSingle. For example,
                                        // 0.1 becomes the float nearest 0.1, which is about
                                        // 0.100000001. DesignFIRCoefs must therefore hold at least
                                        // 512 entries.
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            // The model slot is chosen by the channel_ID read from
                                            // DataCollection.GetInstance().systemSate at this
                                            // moment. The source slot is chosen by
                                            // userStateTemp.channel_ID.
                                            StructUserData.stuDA0408AData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID].firCoefs[i]
                                                = System.Convert.ToSingle(StructUserData.stAutoFirData.stInAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i]);
                                        }
                                        // Reads the slot into a local struct, widens it to double
                                        // for fircoefs, then narrows it back. A
                                        // float-to-double-to-float round trip returns the same
                                        // values, so firCoefs is unchanged, and fircoefs is what
                                        // later reaches sendAutoFirToMcu.
                                        StuDA0408A.StructFIRCoefs structFircoefsA;
                                        structFircoefsA = StructUserData.stuDA0408AData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsA.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsA.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }

                                        // Writes the local struct back into the same model slot it
                                        // was read from, at the same live channel_ID.
                                        StructUserData.stuDA0408AData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsA;

                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408B)
                                    {
                                        // DA0408B input copies element by element like DA0408A,
                                        // and its frame is sent after the branch chain.
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            StructUserData.stuDA0408BData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID].firCoefs[i]
                                                = System.Convert.ToSingle(StructUserData.stAutoFirData.stInAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i]);
                                        }

                                        // Local copy of the slot, widened into fircoefs and then
                                        // narrowed back by the two loops that follow.
                                        StuDA0408B.StructFIRCoefs structFircoefsTemp = StructUserData.stuDA0408BData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsTemp.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsTemp.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }
                                        // The slot is written back here, and the frame for DA0408B
                                        // is sent after the chain.
                                        StructUserData.stuDA0408BData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsTemp;


                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408C)
                                    {
                                        // DA0408C input fills the slot the same way, but sends its
                                        // own frame inside this branch.
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            StructUserData.stuDA0408CData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID].firCoefs[i]
                                                = System.Convert.ToSingle(StructUserData.stAutoFirData.stInAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i]);
                                        }

                                        StuDA0408C.StructFIRCoefs structFircoefsTemp = StructUserData.stuDA0408CData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsTemp.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsTemp.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }
                                        StructUserData.stuDA0408CData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsTemp;
                                        // DA0408C, DA0408X, DA0408M and DA0408N send their frame
                                        // in their branch. Every other version only updates the
                                        // model in its branch, and its frame is sent after them.
                                        MyMessageQueue.SendQueue.SendFrame(structFircoefsTemp, userStateTemp);

                                        // The event is reset after SendFrame returns, and WaitOne
                                        // then blocks for up to 100 ms. Its result is ignored, so
                                        // the thread continues whether the event is signalled or
                                        // the wait times out. A signal set before the Reset is
                                        // cleared, and the wait then runs the full 100 ms.
                                        FrameAction.Action.WirteFIRCoefs.waitEvent.Reset();
                                        FrameAction.Action.WirteFIRCoefs.waitEvent.WaitOne(100);

                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408X)
                                    {
                                        // DA0408X input repeats the DA0408C steps against
                                        // stuDA0408XData.
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            StructUserData.stuDA0408XData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID].firCoefs[i]
                                                = System.Convert.ToSingle(StructUserData.stAutoFirData.stInAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i]);
                                        }

                                        StuDA0408X.StructFIRCoefs structFircoefsTemp = StructUserData.stuDA0408XData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsTemp.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsTemp.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }
                                        StructUserData.stuDA0408XData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsTemp;
                                        // Sends the written-back struct together with
                                        // userStateTemp, which carries WRITE and Set207.
                                        MyMessageQueue.SendQueue.SendFrame(structFircoefsTemp, userStateTemp);

                                        FrameAction.Action.WirteFIRCoefs.waitEvent.Reset();
                                        FrameAction.Action.WirteFIRCoefs.waitEvent.WaitOne(100);   //这里读写区需等DSP消息(对应C#DA0408X写INCoefs)

                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0404M)
                                    {
                                        // DA0404M hands the whole design array to SetFIRCoefs
                                        // instead of copying element by element. Its branch does
                                        // not send, so the shared send after the chain covers it.
                                        StructUserData.stuDA0404MData.SetFIRCoefs(MyEnumClass.Channel_Type.CHANNEL_IN, DataCollection.GetInstance().systemSate.channel_ID,
                                            StructUserData.stAutoFirData.stInAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs);
                                        // Reads back the slot SetFIRCoefs just filled at the same
                                        // live channel_ID, so fircoefs reflects the model's stored
                                        // floats.
                                        StuDA0404M.StructFIRCoefs structFircoefsTemp = StructUserData.stuDA0404MData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsTemp.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsTemp.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }

                                        // The DA0404M slot is written back here, and its frame
                                        // goes out after the chain.
                                        StructUserData.stuDA0404MData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsTemp;
                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408M)
                                    {
                                        // DA0408M also fills the slot through SetFIRCoefs, but it
                                        // sends its own frame in this branch.
                                        StructUserData.stuDA0408MData.SetFIRCoefs(MyEnumClass.Channel_Type.CHANNEL_IN, DataCollection.GetInstance().systemSate.channel_ID,
                                            StructUserData.stAutoFirData.stInAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs);
                                        StuDA0408M.StructFIRCoefs structFircoefsTemp = StructUserData.stuDA0408MData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsTemp.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsTemp.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }

                                        StructUserData.stuDA0408MData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsTemp;
                                        // Sent from inside the branch. The shared send after the
                                        // chain excludes DA0408M, so this is the only frame sent
                                        // for it.
                                        MyMessageQueue.SendQueue.SendFrame(structFircoefsTemp, userStateTemp);


                                        FrameAction.Action.WirteFIRCoefs.waitEvent.Reset();
                                        FrameAction.Action.WirteFIRCoefs.waitEvent.WaitOne(100);//这里读写区需等DSP消息(对应C#DA0408M写INCoefs)
                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408N)
                                    {
                                        // DA0408N follows the DA0408M steps: SetFIRCoefs, round
                                        // trip, write back, send and wait.
                                        StructUserData.stuDA0408NData.SetFIRCoefs(MyEnumClass.Channel_Type.CHANNEL_IN, DataCollection.GetInstance().systemSate.channel_ID,
                                            StructUserData.stAutoFirData.stInAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs);
                                        StuDA0408N.StructFIRCoefs structFircoefsTemp = StructUserData.stuDA0408NData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsTemp.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsTemp.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }
                                        StructUserData.stuDA0408NData.structFIRCoefsData.stInFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsTemp;
                                        // The only send for DA0408N, since the shared send
                                        // excludes this version.
                                        MyMessageQueue.SendQueue.SendFrame(structFircoefsTemp, userStateTemp);
                                        FrameAction.Action.WirteFIRCoefs.waitEvent.Reset();
                                        FrameAction.Action.WirteFIRCoefs.waitEvent.WaitOne(100);//这里读写区需等DSP消息(对应C#DA0408N写INCoefs)
                                    }
                                }
                                else
                                {
                                    // The output side uses the same frame type, and its branches
                                    // choose output arrays or single-array layouts.
                                    userStateTemp.dataFrame_Type = MyEnumClass.DataFrame_Type.Set207;

                                    if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408A)
                                    {
                                        // On the output side DA0408A fills the slot through
                                        // SetFIRCoefs, while its input branch copies element by
                                        // element.
                                        StructUserData.stuDA0408AData.SetFIRCoefs(MyEnumClass.Channel_Type.CHANNEL_OUT, DataCollection.GetInstance().systemSate.channel_ID,
                                            StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs);
                                        StuDA0408A.StructFIRCoefs structFircoefsA;
                                        // Reads back the output slot at the live channel_ID that
                                        // SetFIRCoefs was given.
                                        structFircoefsA = StructUserData.stuDA0408AData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsA.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsA.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }
                                        // Written back without a send. The frame for DA0408A goes
                                        // out after the chain.
                                        StructUserData.stuDA0408AData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsA;
                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408)
                                    {
                                        // DA0408 appears only in the output branch. An input
                                        // channel on this version matches no input branch and
                                        // leaves fircoefs null.
                                        StructUserData.stuDA0408Data.SetFIRCoefs(MyEnumClass.Channel_Type.CHANNEL_OUT, DataCollection.GetInstance().systemSate.channel_ID,
                                            StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs);
                                        // Local copy of the DA0408 output slot, round-tripped
                                        // through fircoefs like the other versions.
                                        StuDA0408.StructFIRCoefs structFircoefsOut = StructUserData.stuDA0408Data.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsOut.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsOut.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }
                                        // The DA0408 frame is sent after the chain.
                                        StructUserData.stuDA0408Data.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsOut;
                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0206)
                                    {
                                        // DA0206 keeps a single stFIRCoefs array rather than
                                        // separate in and out arrays.
                                        StructUserData.stuDA0206Data.SetFIRCoefs(MyEnumClass.Channel_Type.CHANNEL_OUT, DataCollection.GetInstance().systemSate.channel_ID,
                                            StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs);
                                        // Read from stFIRCoefs at the live channel_ID, the same
                                        // index SetFIRCoefs received.
                                        StuDA0206.StructFIRCoefs structFircoefsOut = StructUserData.stuDA0206Data.structFIRCoefsData.stFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsOut.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsOut.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }
                                        // Written back into stFIRCoefs, and the frame is sent
                                        // after the chain.
                                        StructUserData.stuDA0206Data.structFIRCoefsData.stFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsOut;
                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408F)
                                    {
                                        // DA0408F also uses a single stFIRCoefs array.
                                        StructUserData.stuDA0408FData.SetFIRCoefs(MyEnumClass.Channel_Type.CHANNEL_OUT, DataCollection.GetInstance().systemSate.channel_ID,
                                            StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs);
                                        // Single-array layout, indexed by the live channel_ID.
                                        StuDA0408F.StructFIRCoefs structFircoefsOut = StructUserData.stuDA0408FData.structFIRCoefsData.stFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsOut.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsOut.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }
                                        // No send here, so the shared send after the chain covers
                                        // DA0408F.
                                        StructUserData.stuDA0408FData.structFIRCoefsData.stFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsOut;
                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0206F)
                                    {
                                        // DA0206F copies the output design into its single
                                        // stFIRCoefs array before the round trip. Its frame is
                                        // sent after the branches.
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            // Narrows the 512 output design values to float, in
                                            // the same way as the input-side loops.
                                            StructUserData.stuDA0206FData.structFIRCoefsData.stFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID].firCoefs[i]
                                                = System.Convert.ToSingle(StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i]);
                                        }
                                        StuDA0206F.StructFIRCoefs structFircoefsOut = StructUserData.stuDA0206FData.structFIRCoefsData.stFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsOut.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsOut.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }
                                        // The DA0206F slot is written back, and the shared send
                                        // handles its frame.
                                        StructUserData.stuDA0206FData.structFIRCoefsData.stFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsOut;
                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408B)
                                    {
                                        // DA0408B output copies into stOutFIRCoefs element by
                                        // element, with the same 512-entry requirement on
                                        // DesignFIRCoefs.
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            StructUserData.stuDA0408BData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID].firCoefs[i]
                                                = System.Convert.ToSingle(StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i]);
                                        }
                                        StuDA0408B.StructFIRCoefs structFircoefsOut = StructUserData.stuDA0408BData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsOut.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsOut.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }
                                        // No send inside this branch, so DA0408B's output frame
                                        // comes from the shared send after the chain.
                                        StructUserData.stuDA0408BData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsOut;
                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408C)
                                    {
                                        // DA0408C output fills stOutFIRCoefs and sends its own
                                        // frame, as its input branch does.
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            StructUserData.stuDA0408CData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID].firCoefs[i]
                                                = System.Convert.ToSingle(StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i]);
                                        }

                                        StuDA0408C.StructFIRCoefs structFircoefsOut = StructUserData.stuDA0408CData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsOut.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsOut.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }

                                        StructUserData.stuDA0408CData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsOut;
                                        // The only frame sent for DA0408C, because the shared send
                                        // leaves this version out.
                                        MyMessageQueue.SendQueue.SendFrame(structFircoefsOut, userStateTemp);

                                        FrameAction.Action.WirteFIRCoefs.waitEvent.Reset();
                                        // Bounded 100 ms wait, reset first, whose result is not
                                        // checked.
                                        FrameAction.Action.WirteFIRCoefs.waitEvent.WaitOne(100);

                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408X)
                                    {
                                        // DA0408X output mirrors the DA0408C output steps.
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            StructUserData.stuDA0408XData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID].firCoefs[i]
                                                = System.Convert.ToSingle(StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i]);
                                        }

                                        StuDA0408X.StructFIRCoefs structFircoefsOut = StructUserData.stuDA0408XData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsOut.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsOut.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }

                                        StructUserData.stuDA0408XData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsOut;
                                        // Sent here, and DA0408X is excluded from the shared send.
                                        MyMessageQueue.SendQueue.SendFrame(structFircoefsOut, userStateTemp);

                                        FrameAction.Action.WirteFIRCoefs.waitEvent.Reset();
                                        FrameAction.Action.WirteFIRCoefs.waitEvent.WaitOne(100);
                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0404M)
                                    {
                                        // DA0404M output copies element by element, while its
                                        // input branch uses SetFIRCoefs.
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            StructUserData.stuDA0404MData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID].firCoefs[i]
                                                = System.Convert.ToSingle(StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i]);
                                        }
                                        StuDA0404M.StructFIRCoefs structFircoefsOut = StructUserData.stuDA0404MData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsOut.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsOut.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }

                                        // Written back without a send, so DA0404M relies on the
                                        // shared send after the chain.
                                        StructUserData.stuDA0404MData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsOut;
                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408M)
                                    {
                                        // DA0408M output copies element by element, while its
                                        // input branch uses SetFIRCoefs.
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            StructUserData.stuDA0408MData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID].firCoefs[i]
                                                = System.Convert.ToSingle(StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i]);
                                        }
                                        StuDA0408M.StructFIRCoefs structFircoefsOut = StructUserData.stuDA0408MData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsOut.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsOut.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }

                                        StructUserData.stuDA0408MData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsOut;
                                        // The only frame sent for DA0408M output.
                                        MyMessageQueue.SendQueue.SendFrame(structFircoefsOut, userStateTemp);


                                        FrameAction.Action.WirteFIRCoefs.waitEvent.Reset();
                                        FrameAction.Action.WirteFIRCoefs.waitEvent.WaitOne(100);
                                    }
                                    else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408N)
                                    {
                                        // DA0408N output copies element by element and then sends
                                        // in this branch.
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            StructUserData.stuDA0408NData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID].firCoefs[i]
                                                = System.Convert.ToSingle(StructUserData.stAutoFirData.stOutAutoFIRParam[userStateTemp.channel_ID].DesignFIRCoefs[i]);
                                        }
                                        StuDA0408N.StructFIRCoefs structFircoefsOut = StructUserData.stuDA0408NData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID];
                                        fircoefs = new double[512];
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            fircoefs[i] = structFircoefsOut.firCoefs[i];
                                        }
                                        for (int i = 0; i < 512; ++i)
                                        {
                                            structFircoefsOut.firCoefs[i] = System.Convert.ToSingle(fircoefs[i]);
                                        }

                                        StructUserData.stuDA0408NData.structFIRCoefsData.stOutFIRCoefs[DataCollection.GetInstance().systemSate.channel_ID] = structFircoefsOut;
                                        // Sent here, and the shared send skips DA0408N.
                                        MyMessageQueue.SendQueue.SendFrame(structFircoefsOut, userStateTemp);

                                        FrameAction.Action.WirteFIRCoefs.waitEvent.Reset();
                                        FrameAction.Action.WirteFIRCoefs.waitEvent.WaitOne(100);
                                    }
                                }
                                // The other versions' branches only fill the slot. Where one was
                                // filled, its block is sent here once and awaited as above.
                                DataCollection.ProjectVersion version = (DataCollection.ProjectVersion)DataCollection.Project_Version;
                                // Sends once for every version whose branch filled fircoefs
                                // without sending. For example, a DA0404M input channel is sent
                                // here, while a DA0408X channel is skipped because its branch
                                // already sent. A non-null fircoefs shows that a branch ran, so a
                                // version with no branch sends nothing.
                                if (fircoefs != null && version != DataCollection.ProjectVersion.DA0408C && version != DataCollection.ProjectVersion.DA0408X
                                    && version != DataCollection.ProjectVersion.DA0408M && version != DataCollection.ProjectVersion.DA0408N)
                                {
                                    // Sends the element at the live channel_ID of the slot array
                                    // that GetModelData(Project_Version).FIRSlots(channel_Type)
                                    // returns, with userStateTemp carrying WRITE and Set207.
                                    MyMessageQueue.SendQueue.SendFrame(StructUserData.GetModelData(DataCollection.Project_Version).FIRSlots(userStateTemp.channel_Type)[DataCollection.GetInstance().systemSate.channel_ID], userStateTemp);
                                    FrameAction.Action.WirteFIRCoefs.waitEvent.Reset();
                                    // Same bounded 100 ms wait as in the per-version sends, with
                                    // the result ignored.
                                    FrameAction.Action.WirteFIRCoefs.waitEvent.WaitOne(100);
                                }
                            }
                            #endregion
                        });
                        // Background thread, as in the design case, so a pending send cannot keep
                        // the process alive.
                        autoMethodThread.IsBackground = true;
                        autoMethodThread.Start();

                        // Overlay shown before the blocking dialog and hidden once it returns.
                        pWnd.borderScreen.Visibility = Visibility.Visible;

                        // Blocks until the progress window closes. The worker may still be sending
                        // or waiting when this returns.
                        loadingPBarWnd.ShowDialog();
                        pWnd.borderScreen.Visibility = Visibility.Hidden;

                        if (autoMethodThread != null)
                        {
                            // Aborts the apply thread unless its state is already Aborted. If it
                            // is stopped early, frames may have been sent for the model update
                            // while fircoefs is not yet set.
                            if (autoMethodThread.ThreadState != System.Threading.ThreadState.Aborted)
                            {
                                autoMethodThread.Abort();
                            }
                        }

                        // Runs on the UI thread after the dialog and the abort check. fircoefs
                        // holds the round-tripped floats as doubles, or null when no branch
                        // matched or the worker had not reached an assignment in time.
                        sendAutoFirToMcu(fircoefs);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
