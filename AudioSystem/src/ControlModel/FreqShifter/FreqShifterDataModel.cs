/*
 * Holds the frequency shifter's enable switch and level, raising a change on every write, even of
 * an unchanged value.
 */
using System;
using ProjectHelpFiles.MVVMHelper;

namespace AudioSystem.ControlModel.FreqShifter
{
    /// <summary>
    /// 频移器：启用开关，频移档位 0-3（界面上的 lev1-lev4）
    /// </summary>
    public class FreqShifterDataModel : NotificationObject
    {
        private bool _enableSwitch;
        private int _freqLevel;

        public bool EnableSwitch
        {
            get { return _enableSwitch; }
            set
            {
                _enableSwitch = value;
                RaisePropertyChange("EnableSwitch");
            }
        }

        public int FreqLevel
        {
            get { return _freqLevel; }
            set
            {
                // Levels are held to 0..3: 5 becomes 3 and -1 becomes 0.
                _freqLevel = Math.Max(0, Math.Min(3, value));
                RaisePropertyChange("FreqLevel");
            }
        }
    }
}
