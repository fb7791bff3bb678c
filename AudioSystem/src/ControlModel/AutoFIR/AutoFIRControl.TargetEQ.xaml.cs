/*
 * Keeps the target-EQ bands of the currently selected channel in step across three places: the
 * stored parameters in StructUserData.stAutoFirData, the draw board's eqValue array, and the
 * per-band panels in eqAssemblyList. The stored set is picked from stInAutoFIRParam or
 * stOutAutoFIRParam by channel type and indexed by channel_ID, and each method reads that channel
 * state again from DataCollection. Resetting writes defaults to the stored set and pushes them to
 * the board and panels. Redrawing copies stored values to the board, while a mouse-down on the
 * board copies one band back into storage and its panel. The spectrum calculation sums every
 * band's filter response, taken from the board values, into the channel's design_target_data.
 */
using AudioSystem.ControlModel.AutoEQAssembly;
using AudioSystem.Data.StructData;
using MyCommonFiles.MyModelClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using MyCommonFiles.MyUserControl.UserAFIRDrawBoard;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using MyCommonFiles.MyModelClass.MyEnumClass;

namespace AudioSystem.ControlModel.AutoFIR
{
    public partial class AutoFIRControl : System.Windows.Controls.UserControl
    {
        #region target eq
        #region clear_target_eq_curve()
        /// <summary>
        /// Restores every target band of the current channel to its defaults: a spread frequency, 0
        /// gain, Q of 2 and disabled. The defaults go into storage, the draw board and the band
        /// panels, and the method ends by refreshing the target curve and repainting.
        /// </summary>
        public void clear_target_eq_curve()
        {
            // The channel type decides which stored array is used, and channel_ID indexes into it;
            // both come from a fresh User_State built from the shared system state.
            User_State user_State = new User_State(Data.DataCollection.GetInstance().systemSate);
            if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
            {
                // Input-channel branch; the output branch below runs the same steps against
                // stOutAutoFIRParam.
                for (int i = 0; i < FirAmpDrawBoardControl.EqNum; i++)
                {
                    // The stored band array is reached through this local, and the band values are
                    // written through it each pass.
                    Data.StructData.StructAutoFIRParam user = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID];
                    // Default frequencies are spaced evenly in log2 steps of 9.98758865/(EqNum+1)
                    // above 19.7 Hz. For example, with EqNum of 9 the step is about 0.9988, so
                    // band 0 gets 19.7·2^0.9988, about 39.4 Hz. The last band stays one step below
                    // 19.7·2^9.98758865.
                    user.eqTargetParam[i].freq = 19.7 * Math.Pow(2, ((i + 1) * (9.98758865 / (FirAmpDrawBoardControl.EqNum + 1))));
                    user.eqTargetParam[i].gain = 0;
                    user.eqTargetParam[i].qval = 2;
                    user.eqTargetParam[i].enable = 0;
                    // The board takes the stored values so the drawn points match storage; enable
                    // is stored as an int and shown as a bool.
                    FirAmpDrawBoardControl.eqValue[i].Enable = Convert.ToBoolean(user.eqTargetParam[i].enable);
                    FirAmpDrawBoardControl.eqValue[i].Freq = user.eqTargetParam[i].freq;
                    FirAmpDrawBoardControl.eqValue[i].Gain = user.eqTargetParam[i].gain;
                    FirAmpDrawBoardControl.eqValue[i].QValue = user.eqTargetParam[i].qval;
                    // The panel gets the same values as the board, so both views agree after the
                    // reset.
                    this.eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.EnabledSwitch = Convert.ToBoolean(user.eqTargetParam[i].enable);
                    // Each value is written while its change command's CanExecuteFunc returns
                    // false, and the command is switched back to true straight after. The freq,
                    // gain and Q writes all follow this pattern.
                    this.eqAssemblyList[i].aeqAssemblyViewModel.FreqValueChange.CanExecuteFunc = o => { return false; };
                    this.eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.FreqValue = user.eqTargetParam[i].freq;
                    this.eqAssemblyList[i].aeqAssemblyViewModel.FreqValueChange.CanExecuteFunc = o => { return true; };
                    this.eqAssemblyList[i].aeqAssemblyViewModel.GainValueChange.CanExecuteFunc = o => { return false; };
                    this.eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.GainValue = user.eqTargetParam[i].gain;
                    this.eqAssemblyList[i].aeqAssemblyViewModel.GainValueChange.CanExecuteFunc = o => { return true; };
                    this.eqAssemblyList[i].aeqAssemblyViewModel.QValueChange.CanExecuteFunc = o => { return false; };
                    this.eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.QValue = user.eqTargetParam[i].qval;
                    this.eqAssemblyList[i].aeqAssemblyViewModel.QValueChange.CanExecuteFunc = o => { return true; };
                    // Called after the enable switch and all three values are set on the panel.
                    this.eqAssemblyList[i].ChangeEnableEvent();
                }
            }
            else
            {
                // Same reset as the input branch, applied to the output channel's stored
                // parameters.
                for (int i = 0; i < FirAmpDrawBoardControl.EqNum; i++)
                {
                    Data.StructData.StructAutoFIRParam user = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID];
                    user.eqTargetParam[i].freq = 19.7 * Math.Pow(2, ((i + 1) * (9.98758865 / (FirAmpDrawBoardControl.EqNum + 1))));
                    user.eqTargetParam[i].gain = 0;
                    user.eqTargetParam[i].qval = 2;
                    user.eqTargetParam[i].enable = 0;
                    FirAmpDrawBoardControl.eqValue[i].Enable = Convert.ToBoolean(user.eqTargetParam[i].enable);
                    FirAmpDrawBoardControl.eqValue[i].Freq = user.eqTargetParam[i].freq;
                    FirAmpDrawBoardControl.eqValue[i].Gain = user.eqTargetParam[i].gain;
                    FirAmpDrawBoardControl.eqValue[i].QValue = user.eqTargetParam[i].qval;
                    this.eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.EnabledSwitch = Convert.ToBoolean(user.eqTargetParam[i].enable);
                    this.eqAssemblyList[i].aeqAssemblyViewModel.FreqValueChange.CanExecuteFunc = o => { return false; };
                    this.eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.FreqValue = user.eqTargetParam[i].freq;
                    this.eqAssemblyList[i].aeqAssemblyViewModel.FreqValueChange.CanExecuteFunc = o => { return true; };
                    this.eqAssemblyList[i].aeqAssemblyViewModel.GainValueChange.CanExecuteFunc = o => { return false; };
                    this.eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.GainValue = user.eqTargetParam[i].gain;
                    this.eqAssemblyList[i].aeqAssemblyViewModel.GainValueChange.CanExecuteFunc = o => { return true; };
                    this.eqAssemblyList[i].aeqAssemblyViewModel.QValueChange.CanExecuteFunc = o => { return false; };
                    this.eqAssemblyList[i].aeqAssemblyViewModel.AutoEQAssemblyDataModel.QValue = user.eqTargetParam[i].qval;
                    this.eqAssemblyList[i].aeqAssemblyViewModel.QValueChange.CanExecuteFunc = o => { return true; };
                    this.eqAssemblyList[i].ChangeEnableEvent();
                }
            }
            // The curve is refreshed only after every band in storage, on the board and on the
            // panels holds the new defaults; the repaint comes last.
            update_target_curve();
            FirAmpDrawBoardControl.InvalidateVisual();
        }
        #endregion
        #region autoEQ_draw_all_Targeteq_point
        /// <summary>
        /// Reloads the board's target points from the current channel's stored parameters and
        /// repaints. With a nonzero mode, every band's enable and gain are first cleared in
        /// storage, while freq and Q are kept. The band panels in eqAssemblyList are not touched
        /// here, unlike in clear_target_eq_curve.
        /// </summary>
        public void autoEQ_draw_all_Targeteq_point(byte mode)
        {
            User_State user_State = new MyCommonFiles.MyModelClass.SystemAndUserState.User_State(Data.DataCollection.GetInstance().systemSate);
            // A mode of 0 skips the clearing, so the board simply reflects what is already stored.
            if (mode != 0)
            {
                
                if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
                {
                    for (int i = 0; i < FirAmpDrawBoardControl.EqNum; i++)
                    {
                        Data.StructData.StructAutoFIRParam user = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID];
                        // Only enable and gain are reset; a band keeps its frequency and Q, so it
                        // reappears at the same spot with 0 gain.
                        user.eqTargetParam[i].enable = 0;
                        user.eqTargetParam[i].gain = 0;
                    }
                }
                else
                {
                    for (int i = 0; i < FirAmpDrawBoardControl.EqNum; i++)
                    {
                        Data.StructData.StructAutoFIRParam user = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID];
                        user.eqTargetParam[i].enable = 0;
                        user.eqTargetParam[i].gain = 0;
                    }
                }
            }
            // This copy runs in both modes, after any clearing, so the board always ends up equal
            // to storage.
            if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
            {
                for (int i = 0; i < FirAmpDrawBoardControl.EqNum; i++)
                {
                    Data.StructData.StructAutoFIRParam user = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID];
                    FirAmpDrawBoardControl.eqValue[i].Enable = Convert.ToBoolean(user.eqTargetParam[i].enable);
                    FirAmpDrawBoardControl.eqValue[i].Freq = user.eqTargetParam[i].freq;
                    FirAmpDrawBoardControl.eqValue[i].Gain = user.eqTargetParam[i].gain;
                    FirAmpDrawBoardControl.eqValue[i].QValue = user.eqTargetParam[i].qval;
                }
            }
            else
            {
                for (int i = 0; i < FirAmpDrawBoardControl.EqNum; i++)
                {
                    Data.StructData.StructAutoFIRParam user = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID];
                    FirAmpDrawBoardControl.eqValue[i].Enable = Convert.ToBoolean(user.eqTargetParam[i].enable);
                    FirAmpDrawBoardControl.eqValue[i].Freq = user.eqTargetParam[i].freq;
                    FirAmpDrawBoardControl.eqValue[i].Gain = user.eqTargetParam[i].gain;
                    FirAmpDrawBoardControl.eqValue[i].QValue = user.eqTargetParam[i].qval;
                }
            }
            // The curve is refreshed, then curTargetEqNum is set to 0xFF, and only then is the
            // board invalidated, so the repaint sees both.
            update_target_curve();
            FirAmpDrawBoardControl.curTargetEqNum = 0xFF;
            FirAmpDrawBoardControl.InvalidateVisual();
        }
        #endregion
        #region NotifyChangeMouseDownTargetEQEvent(int eq_num)
        /// <summary>
        /// Handles a mouse-down on target band eq_Num on the board. All panel titles are reset and
        /// this band's title is highlighted. The band's enable, freq, gain and Q are copied from
        /// the board into storage and then into its panel. The target curve is then refreshed;
        /// unlike the other methods, this one does not invalidate the board.
        /// </summary>
        public void NotifyChangeMouseDownTargetEQEvent(int eq_Num)
        {
            // User_State is built before the range check, so it is created even when the call then
            // returns.
            User_State user_State = new MyCommonFiles.MyModelClass.SystemAndUserState.User_State(Data.DataCollection.GetInstance().systemSate);
            // A band number at or above EqNum returns before any title colour or stored value
            // changes.
            if (eq_Num >= FirAmpDrawBoardControl.EqNum) return;
            // Every title goes back to the plain grey first, so only the band set below is left
            // highlighted.
            for (int i = 0; i < FirAmpDrawBoardControl.EqNum; i++)
                this.eqAssemblyList[i].titleBorder.Background = new SolidColorBrush(Color.FromRgb(122, 124, 133));
            if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
            {
                Data.StructData.StructAutoFIRParam user = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID];
                // The data flows from board to storage here, the opposite of
                // autoEQ_draw_all_Targeteq_point; the board's bool Enable becomes 0 or 1.
                user.eqTargetParam[eq_Num].enable = Convert.ToInt32(FirAmpDrawBoardControl.eqValue[eq_Num].Enable);
                user.eqTargetParam[eq_Num].freq = FirAmpDrawBoardControl.eqValue[eq_Num].Freq;
                user.eqTargetParam[eq_Num].gain = FirAmpDrawBoardControl.eqValue[eq_Num].Gain;
                user.eqTargetParam[eq_Num].qval = FirAmpDrawBoardControl.eqValue[eq_Num].QValue;
                // Highlight colour for the band just pressed.
                this.eqAssemblyList[eq_Num].titleBorder.Background = new SolidColorBrush(Color.FromRgb(25, 225, 255));
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.EnabledSwitch = Convert.ToBoolean(user.eqTargetParam[eq_Num].enable);
                // The same CanExecuteFunc false/true bracket as in clear_target_eq_curve wraps
                // each value written into the panel.
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.FreqValueChange.CanExecuteFunc = o => { return false; };
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.FreqValue = user.eqTargetParam[eq_Num].freq;
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.FreqValueChange.CanExecuteFunc = o => { return true; };
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.GainValueChange.CanExecuteFunc = o => { return false; };
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.GainValue = user.eqTargetParam[eq_Num].gain;
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.GainValueChange.CanExecuteFunc = o => { return true; };
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.QValueChange.CanExecuteFunc = o => { return false; };
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.QValue = user.eqTargetParam[eq_Num].qval;
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.QValueChange.CanExecuteFunc = o => { return true; };
                this.eqAssemblyList[eq_Num].ChangeEnableEvent();
            }
            else
            {
                // Output-channel branch; it applies the same steps to stOutAutoFIRParam.
                Data.StructData.StructAutoFIRParam user = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID];
                user.eqTargetParam[eq_Num].enable = Convert.ToInt32(FirAmpDrawBoardControl.eqValue[eq_Num].Enable);
                user.eqTargetParam[eq_Num].freq = FirAmpDrawBoardControl.eqValue[eq_Num].Freq;
                user.eqTargetParam[eq_Num].gain = FirAmpDrawBoardControl.eqValue[eq_Num].Gain;
                user.eqTargetParam[eq_Num].qval = FirAmpDrawBoardControl.eqValue[eq_Num].QValue;
                this.eqAssemblyList[eq_Num].titleBorder.Background = new SolidColorBrush(Color.FromRgb(25, 225, 255));
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.EnabledSwitch = Convert.ToBoolean(user.eqTargetParam[eq_Num].enable);
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.FreqValueChange.CanExecuteFunc = o => { return false; };
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.FreqValue = user.eqTargetParam[eq_Num].freq;
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.FreqValueChange.CanExecuteFunc = o => { return true; };
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.GainValueChange.CanExecuteFunc = o => { return false; };
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.GainValue = user.eqTargetParam[eq_Num].gain;
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.GainValueChange.CanExecuteFunc = o => { return true; };
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.QValueChange.CanExecuteFunc = o => { return false; };
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.AutoEQAssemblyDataModel.QValue = user.eqTargetParam[eq_Num].qval;
                this.eqAssemblyList[eq_Num].aeqAssemblyViewModel.QValueChange.CanExecuteFunc = o => { return true; };
                this.eqAssemblyList[eq_Num].ChangeEnableEvent();
            }
            update_target_curve();
        }
        #endregion
        #region calc_TargetEQ_spec
        /// <summary>
        /// Builds the summed target response for the current channel into its design_target_data.
        /// The buffer is zeroed, each band's peaking response is computed into a scratch buffer,
        /// and that buffer is added point by point. Band values come from the board's eqValue, not
        /// from storage, and every band is summed whatever its Enable flag.
        /// </summary>
        public void calc_TargetEQ_spec()
        {
            User_State user_State = new MyCommonFiles.MyModelClass.SystemAndUserState.User_State(Data.DataCollection.GetInstance().systemSate);
            if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
            {
                // When the channel has no buffer yet, init_spec_data_space is called with the
                // board's lineWidth before the length is read.
                if (Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].design_target_data == null)
                {
                    Data.StructData.StructUserData.stAutoFirData.init_spec_data_space(FirAmpDrawBoardControl.picDate.lineWidth);
                }
                // The loop bounds come from this buffer's length, and the scratch buffer below is
                // sized to match.
                int Length = Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].design_target_data.Length;
                // Zeroing first matters because the bands are added with +=; without it, results
                // from an earlier call would build up.
                for (int j = 0; j < Length; j++) Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].design_target_data[j] = 0;
                // One scratch buffer is allocated per call and reused for every band.
                double[] temp_spec_data = new double[Length];
                for (int i = 0; i < FirAmpDrawBoardControl.EqNum; i++)
                {
                    // Bandwidth is the band's Q mapped through QValueValueToScale, times 0.01,
                    // plus 0.05. For example, a scale value of 100 gives 100·0.01 + 0.05 = 1.05.
                    float bw = MyCommonFiles.MyMethods.DataTransform.QValueValueToScale(FirAmpDrawBoardControl.eqValue[i].QValue) * 0.01f + 0.05f;
                    int filterType = 0;
                    // filterType 0 is passed for every band. The board's frequency axis, lineWidth
                    // and Hz are passed with the band's freq, gain and bandwidth, narrowed from
                    // double to float.
                    MyCommonFiles.MyMethods.MyMethod.PEQ_Filter_Draw(temp_spec_data, FirAmpDrawBoardControl.picDate.wholeFreq, FirAmpDrawBoardControl.picDate.lineWidth, filterType, (float)FirAmpDrawBoardControl.eqValue[i].Freq, (float)FirAmpDrawBoardControl.eqValue[i].Gain, bw, FirAmpDrawBoardControl.picDate.Hz);
                    //加和
                    for (int x = 0; x < Length; x++) Data.StructData.StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].design_target_data[x] += temp_spec_data[x];
                }
            }
            else
            {
                // Output-channel branch, with the same allocate-if-null, zero and sum steps on
                // stOutAutoFIRParam.
                if (Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].design_target_data == null)
                {
                    Data.StructData.StructUserData.stAutoFirData.init_spec_data_space(FirAmpDrawBoardControl.picDate.lineWidth);
                }
                // The output buffer's own length bounds the zeroing, the scratch buffer and the
                // summing loop.
                int Length = Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].design_target_data.Length;
                for (int j = 0; j < Length; j++) Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].design_target_data[j] = 0;
                double[] temp_spec_data = new double[Length];
                for (int i = 0; i < FirAmpDrawBoardControl.EqNum; i++)
                {
                    float bw = MyCommonFiles.MyMethods.DataTransform.QValueValueToScale(FirAmpDrawBoardControl.eqValue[i].QValue) * 0.01f + 0.05f;
                    int filterType = 0;
                    MyCommonFiles.MyMethods.MyMethod.PEQ_Filter_Draw(temp_spec_data, FirAmpDrawBoardControl.picDate.wholeFreq, FirAmpDrawBoardControl.picDate.lineWidth, filterType, (float)FirAmpDrawBoardControl.eqValue[i].Freq, (float)FirAmpDrawBoardControl.eqValue[i].Gain, bw, FirAmpDrawBoardControl.picDate.Hz);
                    //加和
                    for (int x = 0; x < Length; x++) Data.StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].design_target_data[x] += temp_spec_data[x];
                }
            }
        }
        #endregion
        #endregion
    }
}
