/*
 * Holds the settings of one FIR filter: the enable switch, the type, the length and window as list
 * indexes, two edge frequencies and an attenuation. Each setter limits its value before raising
 * the change, against limits and lists fixed in the constructor. Taps turns the chosen length
 * entry into a number.
 */
using System;
using System.Collections.Generic;
using ProjectHelpFiles.MVVMHelper;

namespace AudioSystem.ControlModel.FIR
{
    /// <summary>
    /// FIR 滤波器数据。FirType：0 低通，1 高通，2 带通，5 自定义系数。OrderSelectedIndex 和
    /// WindowTypeSelectedIndex 是长度列表和窗函数列表中的序号。
    /// </summary>
    public class FIRDataModel : NotificationObject
    {
        private bool _enableSwitch;
        private int _firType;
        private int _orderSelectedIndex;
        private int _windowTypeSelectedIndex;
        private double _hpFreq;
        private double _lpFreq;
        private double _attenuationValue;

        /// <summary>
        /// Limits and lists are stored before any value is written, because the HPFreq, LPFreq and
        /// AttenuationValue setters clamp against them; a null list becomes empty. The pass band
        /// starts at its widest and attenuation at its minimum, while EnableSwitch, FirType and
        /// both indexes keep their defaults without a change being raised.
        /// </summary>
        public FIRDataModel(double maxFreq, double minFreq, List<string> firLengths, List<string> windowNames, double maxAtten, double minAtten)
        {
            MaxFreq = maxFreq;
            MinFreq = minFreq;
            FirLengths = firLengths ?? new List<string>();
            WindowNames = windowNames ?? new List<string>();
            MaxAttenuation = maxAtten;
            MinAttenuation = minAtten;
            HPFreq = minFreq;
            LPFreq = maxFreq;
            AttenuationValue = minAtten;
        }

        public double MaxFreq { get; private set; }
        public double MinFreq { get; private set; }
        public double MaxAttenuation { get; private set; }
        public double MinAttenuation { get; private set; }
        /// <summary>
        /// 长度（阶数）列表，如 "256"、"512"
        /// </summary>
        public List<string> FirLengths { get; private set; }
        public List<string> WindowNames { get; private set; }

        public bool EnableSwitch
        {
            get { return _enableSwitch; }
            set
            {
                _enableSwitch = value;
                RaisePropertyChange("EnableSwitch");
            }
        }

        public int FirType
        {
            get { return _firType; }
            set
            {
                // Values are held to 0..5, so 3 and 4 pass too; 7 becomes 5 and -1 becomes 0.
                _firType = Math.Max(0, Math.Min(5, value));
                RaisePropertyChange("FirType");
            }
        }

        public int OrderSelectedIndex
        {
            get { return _orderSelectedIndex; }
            set
            {
                // With an empty list the upper bound is -1 and Math.Max lifts the result to 0, so
                // the index is 0 though no entry exists; with three lengths, 5 becomes 2.
                _orderSelectedIndex = Math.Max(0, Math.Min(FirLengths.Count - 1, value));
                RaisePropertyChange("OrderSelectedIndex");
            }
        }

        public int WindowTypeSelectedIndex
        {
            get { return _windowTypeSelectedIndex; }
            set
            {
                _windowTypeSelectedIndex = Math.Max(0, Math.Min(WindowNames.Count - 1, value));
                RaisePropertyChange("WindowTypeSelectedIndex");
            }
        }

        public double HPFreq
        {
            get { return _hpFreq; }
            set
            {
                // HPFreq and LPFreq are limited separately, so nothing here orders one below the
                // other.
                _hpFreq = Clamp(value, MinFreq, MaxFreq);
                RaisePropertyChange("HPFreq");
            }
        }

        public double LPFreq
        {
            get { return _lpFreq; }
            set
            {
                _lpFreq = Clamp(value, MinFreq, MaxFreq);
                RaisePropertyChange("LPFreq");
            }
        }

        public double AttenuationValue
        {
            get { return _attenuationValue; }
            set
            {
                _attenuationValue = Clamp(value, MinAttenuation, MaxAttenuation);
                RaisePropertyChange("AttenuationValue");
            }
        }

        /// <summary>
        /// 当前长度的抽头数，列表为空或不是数字时为 0
        /// </summary>
        public int Taps
        {
            get
            {
                int taps = 0;
                // Guards against an empty list, where index 0 is out of range; TryParse leaves
                // taps at 0 for a non-numeric entry. With lengths "256", "512", "1024" and index 1
                // the result is 512.
                if (OrderSelectedIndex < FirLengths.Count)
                {
                    int.TryParse(FirLengths[OrderSelectedIndex], out taps);
                }
                return taps;
            }
        }

        private static double Clamp(double value, double min, double max)
        {
            return value > max ? max : value < min ? min : value;
        }
    }
}
