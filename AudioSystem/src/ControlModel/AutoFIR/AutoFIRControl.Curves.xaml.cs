/*
 * Keeps the auto-FIR curves and the current channel's FIR section in step. Four update methods
 * fill the per-channel amplitude and phase arrays in StructUserData.stAutoFirData and pass them to
 * the amplitude and phase draw boards. sendAutoFirToMcu switches the channel's FIR block on with
 * type 5 and draws the given coefficients. Every method builds a fresh User_State from
 * DataCollection's systemSate, taking the input arrays when channel_Type is CHANNEL_IN and the
 * output arrays otherwise. Each curve feeds the next: import source is base plus OffsetGain,
 * target is import plus design target, and the auto-FIR target is target minus import source, so
 * later curves change only when their methods run again.
 */
using MyCommonFiles.MyModelClass;
using MyEnumClass = MyCommonFiles.MyModelClass.MyEnumClass;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using AudioSystem.Data;
using AudioSystem.ControlModel.InXover;
using AudioSystem.Pages;
using AudioSystem.Windows;
using AudioSystem.Data.StructData;
using AudioSystem.ControlModel.FIR;
using AudioSystem.ControlModel.OutXover;

namespace AudioSystem.ControlModel.AutoFIR
{
    /// <summary>
    /// AutoFIRControl.xaml 的交互逻辑
    /// </summary>
    public partial class AutoFIRControl : UserControl
    {

        /// <summary>
        /// Sends FIR type 5 and enable for the current channel through handleFIRData, mirrors both
        /// settings in the crossover panel's FIRControl, and draws fircoefs on its draw board. Here
        /// the coefficients go only to ChangeDrawBoard, not to SendValue. A null fircoefs does
        /// nothing at all. If the input or output crossover panel is empty, or
        /// DataCollection.VersionChange is 1, a new panel with filter lengths chosen by
        /// Project_Version is built first.
        /// </summary>
        public void sendAutoFirToMcu(double[] fircoefs)
        {
            // The casts below assume this control sits inside a MainWindow whose InputContent and
            // OutputContent hold a Frame showing an InputPage or OutputPage.
            MainWindow auto_fir_mainForm = Window.GetWindow(this) as MainWindow;
            // This User_State supplies channel_Type for the branch and is then reused as the
            // header object for both writes.
            User_State userinfo = new User_State(DataCollection.GetInstance().systemSate);
            // Only CHANNEL_IN takes the input path; every other channel type goes to the output
            // panel in the else branch.
            if (userinfo.channel_Type == MyCommonFiles.MyModelClass.MyEnumClass.Channel_Type.CHANNEL_IN)
            {
                if (fircoefs != null)
                {
                    // A missing panel, or VersionChange set to 1, means the panel is rebuilt so
                    // its filter length list matches the current Project_Version.
                    if (((auto_fir_mainForm.InputContent.Content as Frame).Content as InputPage).XoverContent.Content == null || DataCollection.VersionChange == 1)
                    {
                        //临时写的固定阶数,结构体不同长度阶数不同的
                        List<string> firLengths = null;//阶数
                        // Every version gets the same twelve window names; only the filter lengths
                        // differ.
                        List<string> windowNames = new List<string>() { "KAISER", "HANNING", "HAMMING", "BLACKMAN", "FLATTOP", "BLACKMAN_HARRIS", "BLACKMAN_NUTTALL", "NUTTALL", "KAISER_BESSEL", "TRAPEZOID", "GAUSS", "SINE" };
                        // Each Project_Version maps to the filter lengths it offers. DA0408
                        // alone adds 1024, and DA0206, DA0408F and DA0206F offer only 512.
                        if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408A)//直接依据版本创建
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408)
                        {
                            firLengths = new List<string>() { "256", "512", "1024" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0206)
                        {
                            firLengths = new List<string>() { "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408F)
                        {
                            firLengths = new List<string>() { "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0206F)
                        {
                            firLengths = new List<string>() { "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408B)
                        {
                            firLengths = new List<string>() { "256", "512"};
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408C)
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408X)
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0404M)
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408M)
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408N)
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        // VersionChange is cleared before the null check, so even a version with
                        // no length list consumes the flag. A later call then rebuilds only if the
                        // panel is still empty or the flag is set again.
                        DataCollection.VersionChange = 0;
                        // A Project_Version outside 0..10 leaves firLengths null. In that case
                        // nothing is written to the device and the panel is not touched.
                        if (firLengths == null)return;
                        // The new panel replaces whatever XoverContent held. The UI updates below
                        // cast XoverContent to InXoverControl and its FIRContent to FIRControl,
                        // and if either cast gives null, the member access throws.
                        InXoverControl inXoverControl = new InXoverControl(20000, 10.0, 48, 6, firLengths, windowNames, 120, 21.0);
                        ((auto_fir_mainForm.InputContent.Content as Frame).Content as InputPage).XoverContent.Content = inXoverControl;
                    }
                    // readAndWrite_Type, module_ID and data_ID are set on userinfo before it is
                    // passed to SendValue for the FIR coefficient module.
                    userinfo.readAndWrite_Type = MyCommonFiles.MyModelClass.MyEnumClass.ReadAndWrite_Type.WRITE;
                    userinfo.module_ID = (byte)MyEnumClass.Module_Type.FIR_PARAM_COEFS;
                    userinfo.data_ID = (byte)MyEnumClass.FIR_Data_ID.TYPE;

                    // The type value 5 is the same value written to FirType on the panel below, so
                    // the device and the UI hold the same type.
                    DataCollection.GetInstance().handleFIRData.SendValue(userinfo, 5);
                    // userinfo is reused for both calls, so data_ID has to be set just before each
                    // SendValue call. The TYPE write goes out before the EN write.
                    userinfo.data_ID = (byte)MyEnumClass.FIR_Data_ID.EN;
                    // EN goes out as true, matching the EnableSwitch = true set on both the draw
                    // board data and the view model below.
                    DataCollection.GetInstance().handleFIRData.SendValue(userinfo, true);

                    //修改UI更新值
                    ((((auto_fir_mainForm.InputContent.Content as Frame).Content as
                        InputPage).XoverContent.Content as
                        InXoverControl).FIRContent.Content as
                        FIRControl).firDrawBoard.fIRData.EnableSwitch = true;
                    ((((auto_fir_mainForm.InputContent.Content as Frame).Content as
                        InputPage).XoverContent.Content as
                        InXoverControl).FIRContent.Content as
                        FIRControl).fIRViewModel.FIRDataModel.EnableSwitch = true;
                    ((((auto_fir_mainForm.InputContent.Content as Frame).Content as
                        InputPage).XoverContent.Content as
                        InXoverControl).FIRContent.Content as
                        FIRControl).fIRViewModel.FIRDataModel.FirType = 5;

                    ((((auto_fir_mainForm.InputContent.Content as Frame).Content as
                        InputPage).XoverContent.Content as
                        InXoverControl).FIRContent.Content as
                        FIRControl).ChangeEnableEvent();
                    ((((auto_fir_mainForm.InputContent.Content as Frame).Content as
                        InputPage).XoverContent.Content as
                        InXoverControl).FIRContent.Content as
                        FIRControl).ChangeFIRDrawEvent();
                    // Draws the response of the coefficients, which FirType 5 keeps on redraw.
                    ((((auto_fir_mainForm.InputContent.Content as Frame).Content as
                        InputPage).XoverContent.Content as
                        InXoverControl).FIRContent.Content as
                        FIRControl).firDrawBoard.ChangeDrawBoard(fircoefs);
                }
            }
            else
            { 
                // The output branch repeats the input branch step for step, using OutputContent,
                // OutputPage and OutXoverControl; a change to one branch needs the same change in
                // the other.
                if (fircoefs != null)
                {
                    // The rebuild rule matches the input side: an empty output panel or
                    // VersionChange equal to 1.
                    if (((auto_fir_mainForm.OutputContent.Content as Frame).Content as OutputPage).XoverContent.Content == null || DataCollection.VersionChange == 1)
                    {
                        //临时写的固定阶数,结构体不同长度阶数不同的
                        List<string> firLengths = null;//阶数
                        List<string> windowNames = new List<string>() { "KAISER", "HANNING", "HAMMING", "BLACKMAN", "FLATTOP", "BLACKMAN_HARRIS", "BLACKMAN_NUTTALL", "NUTTALL", "KAISER_BESSEL", "TRAPEZOID", "GAUSS", "SINE" };
                        // The window names and the version-to-length table are the same as on the
                        // input side, and the two tables have to stay alike.
                        if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408A)//直接依据版本创建
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408)
                        {
                            firLengths = new List<string>() { "256", "512", "1024" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0206)
                        {
                            firLengths = new List<string>() { "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408F)
                        {
                            firLengths = new List<string>() { "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0206F)
                        {
                            firLengths = new List<string>() { "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408B)
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408C)
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408X)
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0404M)
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408M)
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408N)
                        {
                            firLengths = new List<string>() { "256", "512" };
                        }
                        // VersionChange is one shared static flag, so whichever side runs first
                        // after a version change clears it. The other side then rebuilds only if
                        // its own panel is still empty.
                        DataCollection.VersionChange = 0;
                        // For a version with no length list, neither the device nor the output
                        // panel is touched.
                        if (firLengths == null) return;
                        // Takes the same constructor arguments as the input panel.
                        OutXoverControl outXoverControl = new OutXoverControl(20000, 10.0, 48, 6, firLengths, windowNames, 120, 21.0);
                        ((auto_fir_mainForm.OutputContent.Content as Frame).Content as OutputPage).XoverContent.Content = outXoverControl;
                    }
                    // The same two writes as on the input side: TYPE with 5 first, then EN.
                    userinfo.readAndWrite_Type = MyCommonFiles.MyModelClass.MyEnumClass.ReadAndWrite_Type.WRITE;
                    userinfo.module_ID = (byte)MyEnumClass.Module_Type.FIR_PARAM_COEFS;
                    userinfo.data_ID = (byte)MyEnumClass.FIR_Data_ID.TYPE;

                    DataCollection.GetInstance().handleFIRData.SendValue(userinfo, 5);
                    userinfo.data_ID = (byte)MyEnumClass.FIR_Data_ID.EN;
                    // EN true matches the EnableSwitch values set on the output FIRControl below.
                    DataCollection.GetInstance().handleFIRData.SendValue(userinfo, true);

                    //修改UI更新值
                    ((((auto_fir_mainForm.OutputContent.Content as Frame).Content as
                        OutputPage).XoverContent.Content as
                        OutXoverControl).FIRContent.Content as
                        FIRControl).firDrawBoard.fIRData.EnableSwitch = true;
                    ((((auto_fir_mainForm.OutputContent.Content as Frame).Content as
                        OutputPage).XoverContent.Content as
                        OutXoverControl).FIRContent.Content as
                        FIRControl).fIRViewModel.FIRDataModel.EnableSwitch = true;
                    ((((auto_fir_mainForm.OutputContent.Content as Frame).Content as
                        OutputPage).XoverContent.Content as
                        OutXoverControl).FIRContent.Content as
                        FIRControl).fIRViewModel.FIRDataModel.FirType = 5;

                    ((((auto_fir_mainForm.OutputContent.Content as Frame).Content as
                        OutputPage).XoverContent.Content as
                        OutXoverControl).FIRContent.Content as
                        FIRControl).ChangeEnableEvent();
                    ((((auto_fir_mainForm.OutputContent.Content as Frame).Content as
                        OutputPage).XoverContent.Content as
                        OutXoverControl).FIRContent.Content as
                        FIRControl).ChangeFIRDrawEvent();
                    // Draws the response of the coefficients, which FirType 5 keeps on redraw.
                    ((((auto_fir_mainForm.OutputContent.Content as Frame).Content as
                        OutputPage).XoverContent.Content as
                        OutXoverControl).FIRContent.Content as
                        FIRControl).firDrawBoard.ChangeDrawBoard(fircoefs);
                }
            }
        }

        /// <summary>
        /// Shows the current channel's stored base source curve, with no offset applied, on both
        /// draw boards. If base_source_data is null, the data space is set up first. Unlike
        /// update_source_curve, this method applies no OffsetGain and writes no array.
        /// </summary>
        public void update_basesource_curve()
        {

            // channel_ID indexes stInAutoFIRParam or stOutAutoFIRParam, depending on channel_Type.
            User_State my_userst = new User_State(DataCollection.GetInstance().systemSate);
            if (my_userst.channel_Type == MyEnumClass.Channel_Type.CHANNEL_IN)
            {
                if (StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].base_source_data == null)
                {
                    // init_spec_data_space gets the amplitude board's lineWidth, the same value
                    // every update method here passes to it.
                    StructUserData.stAutoFirData.init_spec_data_space(FirAmpDrawBoardControl.picDate.lineWidth);
                }
                /*base data赋值*/
                FirAmpDrawBoardControl.ChangeBoardSourceCurve(StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].base_source_data);
                // Amplitude and phase go to separate boards, and both curves are set before either
                // display update runs.
                FirPhaseDrawBoardControl.ChangeBoardSourceCurve(StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].base_phase_source_data);
            }
            else
            {
                if (StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].base_source_data == null)
                {
                    StructUserData.stAutoFirData.init_spec_data_space(FirAmpDrawBoardControl.picDate.lineWidth);
                }
                FirAmpDrawBoardControl.ChangeBoardSourceCurve(StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].base_source_data);
                FirPhaseDrawBoardControl.ChangeBoardSourceCurve(StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].base_phase_source_data);
            }
            // In this method and the other three update methods, each board's update_path_display
            // runs only after all curve changes for that call.
            FirAmpDrawBoardControl.update_path_display();
            FirPhaseDrawBoardControl.update_path_display();
        }
        /// <summary>
        /// Rebuilds the current channel's import source curve as the base curve plus the channel's
        /// OffsetGain and shows it on both boards. For example, a base point of -12 with OffsetGain
        /// 3 gives an import point of -9. The phase curve is copied unchanged, because OffsetGain
        /// shifts only amplitude.
        /// </summary>
        public void update_source_curve()
        {

            User_State my_userst = new User_State(DataCollection.GetInstance().systemSate);
            if (my_userst.channel_Type == MyEnumClass.Channel_Type.CHANNEL_IN)
            {
                // If import_source_data is still null, init_spec_data_space runs before the loop
                // writes into it.
                if (StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_source_data == null)
                {
                    StructUserData.stAutoFirData.init_spec_data_space(FirAmpDrawBoardControl.picDate.lineWidth);
                }
                /*import data赋值*/
                int data_length = StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].base_source_data.Length;
                // The loop length comes from base_source_data, so import_source_data and both
                // phase arrays must hold at least that many points.
                for (int i = 0; i < data_length; i++)
                {
                    // Each call rewrites the whole array from base, so repeated calls do not stack
                    // the offset.
                    StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_source_data[i] =
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].base_source_data[i] +
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].OffsetGain;
                    // Phase is copied straight from the base phase, with no offset.
                    StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_phase_source_data[i] =
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].base_phase_source_data[i];
                }
                FirAmpDrawBoardControl.ChangeBoardSourceCurve(StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_source_data);
                FirPhaseDrawBoardControl.ChangeBoardSourceCurve(StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_phase_source_data);
            }
            else
            {
                // The output branch takes the same steps on the output arrays.
                if (StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_source_data == null)
                {
                    StructUserData.stAutoFirData.init_spec_data_space(FirAmpDrawBoardControl.picDate.lineWidth);
                }
                // Here too the loop length comes from the output channel's base_source_data.
                int data_length = StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].base_source_data.Length;
                for (int i = 0; i < data_length; i++)
                {
                    // Base 0 with OffsetGain -6 gives -6, and calling again still gives -6 because
                    // base is read fresh each time.
                    StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_source_data[i] =
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].base_source_data[i] +
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].OffsetGain;
                    StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_phase_source_data[i] =
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].base_phase_source_data[i];
                }
                // After this, the boards show the import curves as the source, not the base
                // curves.
                FirAmpDrawBoardControl.ChangeBoardSourceCurve(StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_source_data);
                FirPhaseDrawBoardControl.ChangeBoardSourceCurve(StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_phase_source_data);
            }
            // Both boards refresh after the branch, whichever channel side was updated.
            FirAmpDrawBoardControl.update_path_display();
            FirPhaseDrawBoardControl.update_path_display();
        }
        /// <summary>
        /// Forms the current channel's target curve as import target plus design target, point by
        /// point, and gives the amplitude board both parts and their sum. Every phase target array
        /// is set to zero over the same length, so the phase board gets flat targets after each
        /// call. For example, import target 2 and design target -5 at one point give a target of
        /// -3.
        /// </summary>
        public void update_target_curve() {

            User_State my_userst = new User_State(DataCollection.GetInstance().systemSate);

            //计算import和design和的spec data
            calc_TargetEQ_spec();
            //import随design变化
            if (my_userst.channel_Type == MyEnumClass.Channel_Type.CHANNEL_IN)
            {
                // The bound is the length of target_curve_data. import_target_data,
                // design_target_data and the three phase arrays are indexed by the same i and must
                // be at least that long.
                for (int i = 0; i< StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].target_curve_data.Length; i++)
                {
                    
                    // The sum reads import_target_data and design_target_data after
                    // calc_TargetEQ_spec has run, so that call's effects on them are included.
                    StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].target_curve_data[i] = 
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_target_data[i] +
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].design_target_data[i];
                    // The phase targets are zeroed rather than summed, so any phase held in the
                    // import or design target arrays is discarded.
                    StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_phase_target_data[i] = 0;
                    StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].design_phase_target_data[i] = 0;
                    StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].target_phase_curve_data[i] = 0;
                }
                // The amplitude board receives the two parts along with their sum.
                FirAmpDrawBoardControl.ChangeBoardTargetCurve(StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_target_data, StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].design_target_data, StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].target_curve_data);
                FirPhaseDrawBoardControl.ChangeBoardTargetCurve(StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_phase_target_data, StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].design_phase_target_data, StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].target_phase_curve_data);
            }
            else
            {
                // The output side does the same sum and phase reset on the output arrays.
                for (int i = 0; i < StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].target_curve_data.Length; i++)
                {
                    StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].target_curve_data[i] =
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_target_data[i] +
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].design_target_data[i];
                    StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_phase_target_data[i] = 0;
                    StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].design_phase_target_data[i] = 0;
                    StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].target_phase_curve_data[i] = 0;
                }
                FirAmpDrawBoardControl.ChangeBoardTargetCurve(StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_target_data, StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].design_target_data, StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].target_curve_data);
                FirPhaseDrawBoardControl.ChangeBoardTargetCurve(StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_phase_target_data, StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].design_phase_target_data, StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].target_phase_curve_data);
            }
            FirAmpDrawBoardControl.update_path_display();
            FirPhaseDrawBoardControl.update_path_display();
        }
      
        /// <summary>
        /// Computes the current channel's auto-FIR target as the correction from the import source
        /// curve to the target curve, limited to a frequency band and a gain range. It then passes
        /// that target, with the stored design curves, to the auto-EQ layer of both boards. The
        /// result is built from the import_source_data and target_curve_data left by
        /// update_source_curve and update_target_curve.
        /// </summary>
        public void update_autoFIR_curve() {

            User_State my_userst = new User_State(DataCollection.GetInstance().systemSate);
            //检测基础数据是否为空
            

            if (my_userst.channel_Type == MyEnumClass.Channel_Type.CHANNEL_IN)
            {
                // If autoFIR_design_data is null, the data space is set up first. The loop then
                // writes autoFIR_target_data and reads import_source_data, target_curve_data and
                // wholeFreq.
                if (StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_design_data == null)
                {
                    StructUserData.stAutoFirData.init_spec_data_space(FirAmpDrawBoardControl.picDate.lineWidth);
                }
                /*设计频点数值为target数据减去背景数据*/
                int data_length = StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_target_data.Length;
                // data_length comes from autoFIR_target_data, and the amplitude board's wholeFreq
                // is indexed with the same i, so its points must line up with these arrays.
                for (int i = 0; i < data_length; i++)
                {
                    // The low cut applies only when MinFreq is above 20; with MinFreq exactly 20,
                    // no point is cut at the low end. Points below MinFreq get an amplitude and
                    // phase correction of 0.
                    if (AutoFirViewModel.AutoFirDataModel.MinFreq > 20 && FirAmpDrawBoardControl.picDate.wholeFreq[i] < AutoFirViewModel.AutoFirDataModel.MinFreq)
                    {
                        // Multiplying by 0 sets the point to 0 for any finite source value.
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] = StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_source_data[i] * 0;
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_phase_target_data[i] =  0;
                    }
                    else if (AutoFirViewModel.AutoFirDataModel.MaxFreq < 20000 && FirAmpDrawBoardControl.picDate.wholeFreq[i] > AutoFirViewModel.AutoFirDataModel.MaxFreq)
                    {
                        // The high cut likewise applies only when MaxFreq is below 20000. The low
                        // check runs first, so a point below MinFreq is zeroed whatever MaxFreq
                        // is.
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] = StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_source_data[i] * 0;
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_phase_target_data[i] = 0;
                    }
                    else
                    {
                        // Inside the band, the correction is target minus import source: target 0
                        // and import source -4 give +4.
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] = 
                            StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].target_curve_data[i] 
                            - StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_source_data[i];
                        // The phase correction is the negated import phase, which matches the zero
                        // phase target left by update_target_curve: a source phase of 30 gives
                        // -30.
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_phase_target_data[i] = 
                            0 - StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].import_phase_source_data[i];
                    }
                    

                    //设计频点数值限幅 设计增益
                    if (StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] >
                        AutoFirViewModel.AutoFirDataModel.MaxGain)
                    {
                        // Clipping runs on every point, including those zeroed outside the band,
                        // so when MinGain is above 0 those points become MinGain. With MaxGain 6
                        // and MinGain -12, +8 becomes 6, -15 becomes -12 and +4 stays.
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] =
                        AutoFirViewModel.AutoFirDataModel.MaxGain;
                    }
                    // MaxGain is checked before MinGain, so if MinGain exceeds MaxGain the point
                    // ends at MinGain. Only amplitude is clipped; the phase correction stays as
                    // computed.
                    if (StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] <
                        AutoFirViewModel.AutoFirDataModel.MinGain)
                    {
                        StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] =
                        AutoFirViewModel.AutoFirDataModel.MinGain;
                    }
                }
                // autoFIR_design_data is passed as stored; this method never writes it, only the
                // target array beside it.
                FirAmpDrawBoardControl.ChangeBoardAutoEQCurve(StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_design_data,
                    StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_target_data);
                FirPhaseDrawBoardControl.ChangeBoardAutoEQCurve(StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_phase_design_data,
                    StructUserData.stAutoFirData.stInAutoFIRParam[my_userst.channel_ID].autoFIR_phase_target_data);
            }
            else
            {
                // The output branch applies the same band cut, subtraction and clipping to the
                // output arrays.
                if (StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_design_data == null)
                {
                    StructUserData.stAutoFirData.init_spec_data_space(FirAmpDrawBoardControl.picDate.lineWidth);
                }
                int data_length = StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_target_data.Length;
                for (int i = 0; i < data_length; i++)
                {
                    // The same MinFreq and MaxFreq from AutoFirDataModel apply to both channel
                    // sides.
                    if (AutoFirViewModel.AutoFirDataModel.MinFreq > 20 && FirAmpDrawBoardControl.picDate.wholeFreq[i] < AutoFirViewModel.AutoFirDataModel.MinFreq)
                    {
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] = StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_source_data[i] * 0;
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_phase_target_data[i] = 0;
                    }
                    else if (AutoFirViewModel.AutoFirDataModel.MaxFreq < 20000 && FirAmpDrawBoardControl.picDate.wholeFreq[i] > AutoFirViewModel.AutoFirDataModel.MaxFreq)
                    {
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] = StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_source_data[i] * 0;
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_phase_target_data[i] = 0;
                    }
                    else
                    {
                        // Target -3 and import source -9 give +6 before clipping.
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] =
                            StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].target_curve_data[i]
                            - StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_source_data[i];
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_phase_target_data[i] =
                            0 - StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].import_phase_source_data[i];
                    }

                    //设计频点数值限幅 设计增益
                    if (StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] >
                        AutoFirViewModel.AutoFirDataModel.MaxGain)
                    {
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] =
                        AutoFirViewModel.AutoFirDataModel.MaxGain;
                    }
                    if (StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] <
                        AutoFirViewModel.AutoFirDataModel.MinGain)
                    {
                        // Clipping follows the same order as on the input side: MaxGain first,
                        // then MinGain.
                        StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_target_data[i] =
                        AutoFirViewModel.AutoFirDataModel.MinGain;
                    }
                }
                // autoFIR_phase_design_data is likewise passed on without being written here.
                FirAmpDrawBoardControl.ChangeBoardAutoEQCurve(StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_design_data,
                    StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_target_data);
                FirPhaseDrawBoardControl.ChangeBoardAutoEQCurve(StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_phase_design_data,
                    StructUserData.stAutoFirData.stOutAutoFIRParam[my_userst.channel_ID].autoFIR_phase_target_data);
            }
            
            // Both boards refresh once, after the whole array has been computed.
            FirAmpDrawBoardControl.update_path_display();
            FirPhaseDrawBoardControl.update_path_display();
        }

    }
}
