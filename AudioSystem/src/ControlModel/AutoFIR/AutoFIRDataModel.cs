namespace AudioSystem.ControlModel.AutoFIR
{
    using ProjectHelpFiles.MVVMHelper;

    /// <summary>   Automatic fir data model. </summary>
    public class AutoFIRDataModel : NotificationObject
    {
        /// <summary>
        /// Changing a range bound only stores it; MaxFreq and MinFreq keep their old values until
        /// they are next set.
        /// </summary>
        private double _maxRangeFreqValue = 20000;
        
        ///
        /// <summary>   Gets or sets the maximum range freq value. </summary>
        ///
        /// <value> The maximum range freq value. </value>
        ///
        public double MaxRangeFreqValue
        {
            get
            {
                return _maxRangeFreqValue;
            }
            set
            {
                _maxRangeFreqValue = value;
                // The string passed to RaisePropertyChange must match the property name exactly,
                // since bindings listen by name.
                RaisePropertyChange("MaxRangeFreqValue");
            }
        }

        private double _minRangeFreqValue = 20;
        
        ///
        /// <summary>   Gets or sets the minimum range freq value. </summary>
        ///
        /// <value> The minimum range freq value. </value>
        ///
        public double MinRangeFreqValue
        {
            get
            {
                return _minRangeFreqValue;
            }
            set
            {
                _minRangeFreqValue = value;
                RaisePropertyChange("MinRangeFreqValue");
            }
        }

        private double _maxFreq = 20000;
        
        ///
        /// <summary>   Gets or sets the maximum frequency. </summary>
        ///
        /// <value> The maximum frequency. </value>
        ///
        public double MaxFreq
        {
            get
            {
                return _maxFreq;
            }
            set
            {
                // Clamps into [MinRangeFreqValue, MaxRangeFreqValue]; with the defaults, 25000
                // becomes 20000 and 10 becomes 20. Whether MaxFreq stays above MinFreq is not
                // checked here.
                if (value > MaxRangeFreqValue)
                    value = MaxRangeFreqValue;
                else if (value < MinRangeFreqValue)
                    value = MinRangeFreqValue;
                _maxFreq = value;
                RaisePropertyChange("MaxFreq");
            }
        }

        /// <summary>
        /// Starts at 0, below the default lower bound of 20, because the field skips the setter's
        /// clamp; MinFreq reads 0 until first assigned.
        /// </summary>
        private double _minFreq;
        public double MinFreq
        {
            get
            {
                return _minFreq;
            }
            set
            {
                // Same clamp as MaxFreq; with the defaults, 5 becomes 20.
                if (value > MaxRangeFreqValue)
                    value = MaxRangeFreqValue;
                else if (value < MinRangeFreqValue)
                    value = MinRangeFreqValue;
                _minFreq = value;
                RaisePropertyChange("MinFreq");
            }
        }

        /// <summary>
        /// The gain range values limit nothing in this class; MaxGain and MinGain store whatever
        /// they are given.
        /// </summary>
        private double _maxRangeGainValue = 30;
        
        ///
        /// <summary>   Gets or sets the maximum range gain value. </summary>
        ///
        /// <value> The maximum range gain value. </value>
        ///
        public double MaxRangeGainValue
        {
            get
            {
                return _maxRangeGainValue;
            }
            set
            {
                _maxRangeGainValue = value;
                RaisePropertyChange("MaxRangeGainValue");
            }
        }

        /// <summary>
        /// Unlike the frequency pair, there is no clamp here. Keeping MinGain at or below MaxGain
        /// is left to the caller.
        /// </summary>
        private double _maxGain = 20;
        
        ///
        /// <summary>   Gets or sets the maximum gain. </summary>
        ///
        /// <value> The maximum gain. </value>
        ///
        public double MaxGain
        {
            get
            {
                return _maxGain;
            }
            set
            {
                _maxGain = value;
                RaisePropertyChange("MaxGain");
            }
        }

        private double _minRangeGainValue = -60;
        
        ///
        /// <summary>   Gets or sets the minimum range gain value. </summary>
        ///
        /// <value> The minimum range gain value. </value>
        ///
        public double MinRangeGainValue
        {
            get
            {
                return _minRangeGainValue;
            }
            set
            {
                _minRangeGainValue = value;
                RaisePropertyChange("MinRangeGainValue");
            }
        }

        private double _minGain = -30;
        
        ///
        /// <summary>   Gets or sets the minimum gain. </summary>
        ///
        /// <value> The minimum gain. </value>
        ///
        public double MinGain
        {
            get
            {
                return _minGain;
            }
            set
            {
                _minGain = value;
                RaisePropertyChange("MinGain");
            }
        }

        /// <summary>
        /// Not checked against NumEqBands or MaxEqBands.
        /// </summary>
        private int _startEqIndex;
        
        ///
        /// <summary>   Gets or sets the index of the start eq. </summary>
        ///
        /// <value> The index of the start eq. </value>
        ///
        public int StartEqIndex
        {
            get
            {
                return _startEqIndex;
            }
            set
            {
                _startEqIndex = value;
                RaisePropertyChange("StartEqIndex");
            }
        }

        /// <summary>
        /// The setter does not trim NumEqBands to this limit.
        /// </summary>
        private int _maxEqBands = 31;
        
        ///
        /// <summary>   Gets or sets the maximum eq bands. </summary>
        ///
        /// <value> The maximum eq bands. </value>
        ///
        public int MaxEqBands
        {
            get
            {
                return _maxEqBands;
            }
            set
            {
                _maxEqBands = value;
                RaisePropertyChange("MaxEqBands");
            }
        }

        private int _numEqBands;
        
        ///
        /// <summary>   Gets or sets the number eq bands. </summary>
        ///
        /// <value> The number eq bands. </value>
        ///
        public int NumEqBands
        {
            get
            {
                return _numEqBands;
            }
            set
            {
                _numEqBands = value;
                RaisePropertyChange("NumEqBands");
            }
        }

        private int _nFIR_Mode=1;
        
        ///
        /// <summary>   Gets or sets the fir mode. </summary>
        ///
        /// <value> The fir mode. </value>
        ///
        public int nFirMode
        {
            get
            {
                return _nFIR_Mode;
            }
            set
            {
                _nFIR_Mode = value;
                // The property name is lowercase nFirMode, and the notified string must keep that
                // exact spelling.
                RaisePropertyChange("nFirMode");
            }
        }

        /// <summary>
        /// Defaults to 512. Any value is stored, with no range check.
        /// </summary>
        private int _nFIR_TAPS= 512;
        
        ///
        /// <summary>   Gets or sets the number fir taps. </summary>
        ///
        /// <value> The number fir taps. </value>
        ///
        public int nFirTaps
        {
            get
            {
                return _nFIR_TAPS;
            }
            set
            {
                _nFIR_TAPS = value;
                RaisePropertyChange("nFirTaps");
            }
        }

        private double _offsetGain = 0;
        
        ///
        /// <summary>   Gets or sets the offset gain. </summary>
        ///
        /// <value> The offset gain. </value>
        ///
        public double OffsetGain
        {
            get
            {
                return _offsetGain;
            }
            set
            {
                _offsetGain = value;
                RaisePropertyChange("OffsetGain");
            }
        }

        ///
        /// <summary>   Gets or sets a value indicating whether the enable switch is. </summary>
        ///
        /// <value> True if enable switch, false if not. </value>
        ///
        public bool EnableSwitch { get; set; }
    }
}
