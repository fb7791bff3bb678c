/*
 * Holds the settings for one FIR filter. The two cutoff frequencies are clamped into a shared
 * MinFreq to MaxFreq range, and the attenuation is clamped into its own range. The order and
 * window choices are kept as plain indexes, next to a type number and an enable flag. Clamping
 * happens only when a value is set, using the bounds in place at that moment, so the bounds must
 * be set before the values.
 */
namespace MyCommonFiles
{
    namespace MyUserControl
    {
        namespace UserFIRDrawBoard
        {
            public class FIRData
            {
                // ================================================================
                // 成员变量
                // ================================================================
                private double _hPFreqValue;                
                private double _lPFreqValue;                
                private double _maxFreq;
                private double _minFreq;
                private int _orderSelectedIndex;                
                private double _attenuationValue;              
                private double _maxAttenuation;
                private double _minAttenuation;
                private int _windowTypeSelectedIndex;               
                
                // ================================================================
                // 属性
                // ================================================================
                public int FirType { get; set; }

                public double HPFreqValue
                {
                    set
                    {
                        // The upper bound is checked first. With MinFreq 20 and MaxFreq 20000,
                        // setting 25000 stores 20000 and setting 5 stores 20. If both bounds are
                        // still zero, every value is stored as 0.
                        if (value > MaxFreq) value = MaxFreq; else if(value < MinFreq) value = MinFreq;
                        _hPFreqValue = value;
                    }
                    get { return _hPFreqValue; }
                }

                public double LPFreqValue
                {
                    set
                    {
                        // This uses the same range as HPFreqValue. Nothing here keeps the low-pass
                        // value above or below the high-pass value.
                        if (value > MaxFreq) value = MaxFreq; else if (value < MinFreq) value = MinFreq;
                        _lPFreqValue = value;
                    }
                    get { return _lPFreqValue; }
                }

                /// <summary>
                /// Changing a bound does not re-clamp values that are already stored. They can end
                /// up outside the new range.
                /// </summary>
                public double MaxFreq
                {
                    set { _maxFreq = value; }
                    get { return _maxFreq; }
                }

                public double MinFreq
                {
                    set { _minFreq = value; }
                    get { return _minFreq; }
                }

                /// <summary>
                /// The index is stored unchecked, with no range test.
                /// </summary>
                public int OrderSelectedIndex
                {
                    set { _orderSelectedIndex = value; }
                    get { return _orderSelectedIndex; }
                }


                public double AttenuationValue
                {
                    set
                    {
                        // This follows the same clamp order as the frequencies. With
                        // MinAttenuation 0 and MaxAttenuation 100, setting 120 stores 100.
                        if (value > MaxAttenuation) value = MaxAttenuation; else if (value < MinAttenuation) value = MinAttenuation;
                        _attenuationValue = value;
                    }
                    get { return _attenuationValue; }
                }

                public double MaxAttenuation
                {
                    set { _maxAttenuation = value; }
                    get { return _maxAttenuation; }
                }

                public double MinAttenuation
                {
                    set { _minAttenuation = value; }
                    get { return _minAttenuation; }
                }

                /// <summary>
                /// The index is stored unchecked, like OrderSelectedIndex.
                /// </summary>
                public int WindowTypeSelectedIndex
                {
                    set { _windowTypeSelectedIndex = value; }
                    get { return _windowTypeSelectedIndex; }
                }

                public bool EnableSwitch { set; get; }

            }

        }
    }
}
