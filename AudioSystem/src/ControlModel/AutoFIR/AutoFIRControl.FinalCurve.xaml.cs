/*
 * Rebuilds the auto-FIR curves and target EQ state for whichever channel the shared system state
 * currently selects. Each method builds a User_State from DataCollection's systemSate and branches
 * on input or output channel. It then works on the matching entry of stInAutoFIRParam or
 * stOutAutoFIRParam, indexed by channel_ID. Point-by-point sums and differences are written back
 * into that shared structure, handed to the amplitude and phase draw boards, and the boards are
 * told to refresh. EQ parameters move between the stored eqTargetParam entries, the eqAssemblyList
 * view models and the board's eqValue array, and update_all_autofir_data drives a full refresh in
 * a fixed order.
 */
using AudioSystem.ControlModel.AutoEQAssembly;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using MyCommonFiles.MyUserControl.UserAFIRDrawBoard;
using System;
using System.Windows;
using System.Windows.Controls;

namespace AudioSystem.ControlModel.AutoFIR
{
    /// <summary>
    /// AutoFIRControl.xaml 的交互逻辑
    /// </summary>
    public partial class AutoFIRControl : UserControl
    {
        /// <summary>
        /// Computes the final amplitude curve as the point-by-point sum of the design curve and the
        /// imported source curve, builds the final phase curve the same way from the two phase
        /// arrays, and passes both to their boards. For example, a design value of 3 and a source
        /// value of -1.5 give a final value of 1.5 at that point. The result overwrites the stored
        /// final arrays, so it reflects whatever design and source data are present when this is
        /// called.
        /// </summary>
        public void update_final_curve()
        {
            // A fresh User_State is built on every call, so the channel updated is the one
            // selected in the shared system state at that moment.
            User_State user_State = new User_State(Data.DataCollection.GetInstance().systemSate);

            if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
            {
                // Only the final amplitude array is tested for null, yet the code after this block
                // reads its Length and indexes the design, source and phase arrays directly. It
                // therefore relies on init_spec_data_space, sized from the amplitude board's line
                // width, leaving all of them allocated.
                if (Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].final_autoFIR_data == null)
                {
                    Data.StructData.StructUserData.stAutoFirData.init_spec_data_space(
                        FirAmpDrawBoardControl.picDate.lineWidth);
                }

                // The loop length comes from the final array, so the design, source and both phase
                // arrays must hold at least this many points, or indexing throws
                // IndexOutOfRangeException.
                int data_length = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].final_autoFIR_data.Length;

                for (int i = 0; i < data_length; i++)
                {
                    Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].final_autoFIR_data[i] =
                        Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].autoFIR_design_data[i] +
                        Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].import_source_data[i];
                }

                for (int i = 0; i < data_length; i++)
                {
                    // Phase reuses the amplitude length, so both curves share one point count.
                    Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].final_phase_autoFIR_data[i] =
                        Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].autoFIR_phase_design_data[i] +
                        Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].import_phase_source_data[i];
                }

                // The stored arrays are passed as they are; this method makes no copy of them.
                FirAmpDrawBoardControl.ChangeBoardFinalCurve(Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].final_autoFIR_data);
                FirPhaseDrawBoardControl.ChangeBoardFinalCurve(Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].final_phase_autoFIR_data);
            }
            else
            {
                // Output channels follow exactly the same steps, only against stOutAutoFIRParam.
                if (Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].final_autoFIR_data == null)
                {
                    Data.StructData.StructUserData.stAutoFirData.init_spec_data_space(
                        FirAmpDrawBoardControl.picDate.lineWidth);
                }

                int data_length = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].final_autoFIR_data.Length;

                for (int i = 0; i < data_length; i++)
                {
                    Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].final_autoFIR_data[i] =
                        Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].autoFIR_design_data[i] +
                        Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].import_source_data[i];
                }

                for (int i = 0; i < data_length; i++)
                {
                    Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].final_phase_autoFIR_data[i] =
                        Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].autoFIR_phase_design_data[i] +
                        Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].import_phase_source_data[i];
                }

                FirAmpDrawBoardControl.ChangeBoardFinalCurve(Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].final_autoFIR_data);
                FirPhaseDrawBoardControl.ChangeBoardFinalCurve(Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].final_phase_autoFIR_data);
            }
            // Both boards are refreshed after either branch, so the display updates whichever
            // channel type was handled.
            FirAmpDrawBoardControl.update_path_display();
            FirPhaseDrawBoardControl.update_path_display();
        }

        /// <summary>
        /// Shifts the imported source curve by a uniform gain and recomputes the design target from
        /// it: import_source = base_source + gain, then autoFIR_target = target_curve -
        /// import_source. For example, base -2, gain 1 and target 0 give a source of -1 and a
        /// target of 1. Because each shift starts from base_source_data, which is not modified
        /// here, repeated calls with the same gain give the same result instead of adding up. Only
        /// the amplitude board is redrawn; the phase arrays and the final curve are left as they
        /// were.
        /// </summary>
        private void AdjustSpecEvent(double gain)
        {
            User_State user_State = new User_State(Data.DataCollection.GetInstance().systemSate);
            if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
            {
                // The null test is on import_source_data while the loop length below comes from
                // autoFIR_target_data. After init_spec_data_space, both arrays, plus
                // base_source_data and target_curve_data, must exist with at least that many
                // points.
                if (Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].import_source_data == null)
                {
                    Data.StructData.StructUserData.stAutoFirData.init_spec_data_space(
                        FirAmpDrawBoardControl.picDate.lineWidth);
                }

                int data_length = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].autoFIR_target_data.Length;

                for (int i = 0; i < data_length; i++)
                {
                    Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].import_source_data[i] =
                        Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].base_source_data[i] + gain;
                    // The target reads the source value written on the previous line, so these two
                    // statements must stay in this order.
                    Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].autoFIR_target_data[i] =
                        Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].target_curve_data[i] -
                        Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].import_source_data[i];
                }
                // The shifted source curve goes to the board first, then the design and target
                // arrays together; the design array itself is not changed in this method.
                FirAmpDrawBoardControl.ChangeBoardSourceCurve(Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].import_source_data);
                FirAmpDrawBoardControl.ChangeBoardAutoEQCurve(
                    Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].autoFIR_design_data,
                    Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].autoFIR_target_data);
            }
            else
            {
                if (Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].import_source_data == null)
                {
                    Data.StructData.StructUserData.stAutoFirData.init_spec_data_space(
                        FirAmpDrawBoardControl.picDate.lineWidth);
                }

                int data_length = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].autoFIR_target_data.Length;

                for (int i = 0; i < data_length; i++)
                {
                    Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].import_source_data[i] =
                        Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].base_source_data[i] + gain;
                    Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].autoFIR_target_data[i] =
                        Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].target_curve_data[i] -
                        Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].import_source_data[i];
                }
                FirAmpDrawBoardControl.ChangeBoardSourceCurve(Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].import_source_data);
                FirAmpDrawBoardControl.ChangeBoardAutoEQCurve(
                    Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].autoFIR_design_data,
                    Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].autoFIR_target_data);
            }
            // Only the amplitude board is refreshed because nothing on the phase side was changed.
            FirAmpDrawBoardControl.update_path_display();
        }

        /// <summary>
        /// Runs a full refresh for the selected channel. copy_all_target_eq goes first, so that the
        /// board's EQ values, the UI controls and, for output channels, the stored FIR order are
        /// current before any curve is drawn. The source, design, final and target curves are then
        /// redrawn in that order, and the final curve uses the design and source arrays as they
        /// stand after the two updates before it. Last, the stored target and source file paths are
        /// shown in the two text boxes.
        /// </summary>
        public void update_all_autofir_data()
        {
            User_State user_State = new User_State(Data.DataCollection.GetInstance().systemSate);

            copy_all_target_eq();

            update_source_curve();
            update_autoFIR_curve();
            update_final_curve();
            update_target_curve();

            // 文件名同步更新
            if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
            {
                targetFileText.Text = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].target_path;
                SourcefileText.Text = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].source_path;
            }
            else
            {
                targetFileText.Text = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].target_path;
                SourcefileText.Text = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].source_path;
            }
        }

        // 滤波器窗口边框变色事件
        public void ChangeBorderTargetBackEvent(int eq_Num)
        {
            // Takes the values from EQ slot eq_Num's UI view model, stores them in eqTargetParam,
            // highlights that slot, then mirrors the stored values onto the board before redrawing
            // the target curve. Slot numbers at or above the board's EqNum return before anything
            // changes.
            User_State user_State = new User_State(Data.DataCollection.GetInstance().systemSate);

            if (!(eq_Num < FirAmpDrawBoardControl.EqNum))
            {
                return;
            }

            // 颜色初始化
            for (int m = 0; m < FirAmpDrawBoardControl.EqNum; m++)
            {
                // Every title border is reset to grey RGB 122,124,133 first, so after this method
                // only the chosen slot carries a highlight colour.
                eqAssemblyList[m].titleBorder.Background = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromRgb(122, 124, 133));
            }

            // EQ参数写结构体先于界面写结构体，所以微微报错
            // 频域部分设置
            if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
            {
                // Convert.ToInt32 turns the view model's switch into the int the structure holds,
                // with true stored as 1 and false as 0.
                Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].enable =
                    Convert.ToInt32(eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.EnabledSwitch);
                Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].freq =
                    eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.FreqValue;
                Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].gain =
                    eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.GainValue;
                Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].qval =
                    eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.QValue;
                // Input channels highlight the chosen slot with RGB 25,225,255, while the output
                // branch uses 90,239,174, so the colour shows which channel type is being edited.
                eqAssemblyList[eq_Num].titleBorder.Background = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromRgb(25, 225, 255));

                // The board is filled from the structure just written rather than straight from
                // the UI, so board and stored parameters match; Convert.ToBoolean turns any
                // non-zero enable value into true.
                FirAmpDrawBoardControl.eqValue[eq_Num].Enable =
                    Convert.ToBoolean(Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].enable);
                FirAmpDrawBoardControl.eqValue[eq_Num].Freq =
                    Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].freq;
                FirAmpDrawBoardControl.eqValue[eq_Num].Gain =
                    Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].gain;
                FirAmpDrawBoardControl.eqValue[eq_Num].QValue =
                    Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].qval;
            }
            else
            {
                Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].enable =
                    Convert.ToInt32(eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.EnabledSwitch);
                Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].freq =
                    eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.FreqValue;
                Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].gain =
                    eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.GainValue;
                Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].qval =
                    eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.QValue;
                eqAssemblyList[eq_Num].titleBorder.Background = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromRgb(90, 239, 174));

                FirAmpDrawBoardControl.eqValue[eq_Num].Enable =
                    Convert.ToBoolean(Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].enable);
                FirAmpDrawBoardControl.eqValue[eq_Num].Freq =
                    Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].freq;
                FirAmpDrawBoardControl.eqValue[eq_Num].Gain =
                    Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].gain;
                FirAmpDrawBoardControl.eqValue[eq_Num].QValue =
                    Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[eq_Num].qval;
            }

            // 更新曲线
            update_target_curve();
        }

        // 画板对应滤波器边框发生改变事件
        public void ChangeEQTargetDrawBoardEvent(int eq_Num)
        {
            // Copies slot eq_Num's UI values straight onto the board without writing
            // eqTargetParam, marks that slot as the board's current target and redraws. Slot
            // numbers at or above EqNum return before any change.
            if (!(eq_Num < FirAmpDrawBoardControl.EqNum))
            {
                return;
            }

            FirAmpDrawBoardControl.eqValue[eq_Num].Enable = eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.EnabledSwitch;
            FirAmpDrawBoardControl.eqValue[eq_Num].Freq = eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.FreqValue;
            FirAmpDrawBoardControl.eqValue[eq_Num].Gain = eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.GainValue;
            FirAmpDrawBoardControl.eqValue[eq_Num].QValue = eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.QValue;
            // curTargetEqNum is a byte, so the slot number goes through Convert.ToByte, which
            // throws OverflowException for values outside 0 to 255.
            FirAmpDrawBoardControl.curTargetEqNum = Convert.ToByte(eq_Num);

            // 颜色初始化写在updata_target_curve里面了
            // 更新曲线
            update_target_curve();

            // InvalidateVisual makes WPF schedule a new render of the board, so the changed EQ
            // values and the selection appear.
            FirAmpDrawBoardControl.InvalidateVisual();
        }

        // 从结构体中获取所有的Target滤波器参数到UI界面中
        public void copy_all_target_eq()
        {
            // Loads every EQ slot of the selected channel from eqTargetParam into both the board's
            // eqValue entries and the eqAssemblyList view models. It also copies the channel's
            // frequency range, gain range, offset gain and FIR order, then redraws the target
            // curve and invalidates the board. Those channel-wide fields are set inside the loop,
            // so if EqNum is zero they are not copied at all.
            User_State user_State = new User_State(Data.DataCollection.GetInstance().systemSate);

            // 当前通道是否为输入线路
            if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
            {
                // 拷贝Target滤波器参数
                for (int i = 0; i < FirAmpDrawBoardControl.EqNum; i++)
                {
                    // 拷贝画图波形
                    FirAmpDrawBoardControl.eqValue[i].Enable = Convert.ToBoolean(Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[i].enable);
                    FirAmpDrawBoardControl.eqValue[i].Freq = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[i].freq;
                    FirAmpDrawBoardControl.eqValue[i].Gain = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[i].gain;
                    FirAmpDrawBoardControl.eqValue[i].QValue = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[i].qval;

                    // 拷贝UI数据，防止重复发送
                    eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.EnabledSwitch = 
                        Convert.ToBoolean(Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[i].enable);

                    // Each value-change command is made to report that it cannot execute while its
                    // model value is set, then restored to true. Any command check raised by the
                    // assignment therefore sees false; the enable switch on the line above is set
                    // without this guard.
                    eqAssemblyList[i].aeqAssemblyViewModel.FreqValueChange.CanExecuteFunc = (o) => { return false; };
                    eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.FreqValue = 
                        Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[i].freq;
                    eqAssemblyList[i].aeqAssemblyViewModel.FreqValueChange.CanExecuteFunc = (o) => { return true; };

                    eqAssemblyList[i].aeqAssemblyViewModel.GainValueChange.CanExecuteFunc = (o) => { return false; };
                    eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.GainValue = 
                        Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[i].gain;
                    eqAssemblyList[i].aeqAssemblyViewModel.GainValueChange.CanExecuteFunc = (o) => { return true; };

                    eqAssemblyList[i].aeqAssemblyViewModel.QValueChange.CanExecuteFunc = (o) => { return false; };
                    eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.QValue = 
                        Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].eqTargetParam[i].qval;
                    eqAssemblyList[i].aeqAssemblyViewModel.QValueChange.CanExecuteFunc = (o) => { return true; };

                    // In the input branch ChangeEnableEvent runs after the slot's own values are
                    // set but before the channel-wide fields; the output branch calls it at the
                    // end of each pass.
                    eqAssemblyList[i].ChangeEnableEvent();

                    // These channel-wide fields do not depend on i, so they are written with the
                    // same values on every pass of the loop.
                    AutoFirViewModel.MaxMinFreqValueChange.CanExecuteFunc = (o) => { return false; };
                    AutoFirViewModel.AutoFirDataModel.MaxFreq = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].maxFreq;
                    AutoFirViewModel.AutoFirDataModel.MinFreq = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].minFreq;
                    AutoFirViewModel.MaxMinFreqValueChange.CanExecuteFunc = (o) => { return true; };

                    AutoFirViewModel.MaxMinGainValueChange.CanExecuteFunc = (o) => { return false; };
                    AutoFirViewModel.AutoFirDataModel.MaxGain = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].maxGain;
                    AutoFirViewModel.AutoFirDataModel.MinGain = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].minGain;
                    AutoFirViewModel.MaxMinGainValueChange.CanExecuteFunc = (o) => { return true; };

                    AutoFirViewModel.offsetGainValueChange.CanExecuteFunc = (o) => { return false; };
                    AutoFirViewModel.AutoFirDataModel.OffsetGain = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].OffsetGain;
                    AutoFirViewModel.offsetGainValueChange.CanExecuteFunc = (o) => { return true; };

                    AutoFirViewModel.FirOrderValueChange.CanExecuteFunc = (o) => { return false; };
                    // Input channels show the FirOrder already stored; only the output branch
                    // reads the order through the data handler before showing it.
                    AutoFirViewModel.AutoFirDataModel.nFirTaps = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].FirOrder;
                    AutoFirViewModel.FirOrderValueChange.CanExecuteFunc = (o) => { return true; };
                }
            }
            else
            {
                // Output channels first read the FIR order (FIR_PARAM_COEFS, ORDER) through the
                // FIR data handler. A result of 0 sets the stored order to 256 and any other value
                // sets it to 512. That order is then shown as nFirTaps further down.
                user_State.module_ID = (byte)Module_Type.FIR_PARAM_COEFS;
                // channel_ID is left as it was, so the indexing below still uses the selected
                // output channel after these request fields are set.
                user_State.readAndWrite_Type = ReadAndWrite_Type.READ;
                user_State.data_ID = (byte)FIR_Data_ID.ORDER;

                int value = (int)Data.DataCollection.GetInstance().handleFIRData.Data_handle(user_State, true);
                if (value == 0)
                    Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].FirOrder = 256;
                else
                    Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].FirOrder = 512;

                for (int i = 0; i < FirAmpDrawBoardControl.EqNum; i++)
                {
                    // 拷贝画图波形
                    FirAmpDrawBoardControl.eqValue[i].Enable = Convert.ToBoolean(Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[i].enable);
                    FirAmpDrawBoardControl.eqValue[i].Freq = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[i].freq;
                    FirAmpDrawBoardControl.eqValue[i].Gain = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[i].gain;
                    FirAmpDrawBoardControl.eqValue[i].QValue = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[i].qval;

                    // 拷贝UI数据，防止重复发送
                    eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.EnabledSwitch =
                        Convert.ToBoolean(Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[i].enable);

                    // Same guard pattern as the input branch: each command is disabled around its
                    // own assignment and re-enabled straight after it.
                    eqAssemblyList[i].aeqAssemblyViewModel.FreqValueChange.CanExecuteFunc = (o) => { return false; };
                    eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.FreqValue =
                        Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[i].freq;
                    eqAssemblyList[i].aeqAssemblyViewModel.FreqValueChange.CanExecuteFunc = (o) => { return true; };

                    eqAssemblyList[i].aeqAssemblyViewModel.GainValueChange.CanExecuteFunc = (o) => { return false; };
                    eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.GainValue =
                        Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[i].gain;
                    eqAssemblyList[i].aeqAssemblyViewModel.GainValueChange.CanExecuteFunc = (o) => { return true; };

                    eqAssemblyList[i].aeqAssemblyViewModel.QValueChange.CanExecuteFunc = (o) => { return false; };
                    eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.QValue =
                        Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].eqTargetParam[i].qval;
                    eqAssemblyList[i].aeqAssemblyViewModel.QValueChange.CanExecuteFunc = (o) => { return true; };

                    AutoFirViewModel.MaxMinFreqValueChange.CanExecuteFunc = (o) => { return false; };
                    AutoFirViewModel.AutoFirDataModel.MaxFreq = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].maxFreq;
                    AutoFirViewModel.AutoFirDataModel.MinFreq = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].minFreq;
                    AutoFirViewModel.MaxMinFreqValueChange.CanExecuteFunc = (o) => { return true; };

                    AutoFirViewModel.MaxMinGainValueChange.CanExecuteFunc = (o) => { return false; };
                    AutoFirViewModel.AutoFirDataModel.MaxGain = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].maxGain;
                    AutoFirViewModel.AutoFirDataModel.MinGain = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].minGain;
                    AutoFirViewModel.MaxMinGainValueChange.CanExecuteFunc = (o) => { return true; };

                    AutoFirViewModel.offsetGainValueChange.CanExecuteFunc = (o) => { return false; };
                    AutoFirViewModel.AutoFirDataModel.OffsetGain = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].OffsetGain;
                    AutoFirViewModel.offsetGainValueChange.CanExecuteFunc = (o) => { return true; };

                    AutoFirViewModel.FirOrderValueChange.CanExecuteFunc = (o) => { return false; };
                    AutoFirViewModel.AutoFirDataModel.nFirTaps = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].FirOrder;
                    AutoFirViewModel.FirOrderValueChange.CanExecuteFunc = (o) => { return true; };

                    eqAssemblyList[i].ChangeEnableEvent();
                }
            }

            // 更新曲线
            update_target_curve();
            // The board is invalidated after update_target_curve, so the redraw includes the newly
            // copied EQ values.
            FirAmpDrawBoardControl.InvalidateVisual();
        }
    }
}
