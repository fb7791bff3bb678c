/*
 * Holds the settings of one high- or low-pass filter, with IIR and FIR parameters side by side
 * plus an enable flag. Both frequencies and alpha are clamped on assignment to bounds fixed at
 * construction. The type, mode, slope and window bytes are stored unchecked.
 */
namespace MyCommonFiles.MyModelClass.MyDataClass
{
    public class HighOrLowPassDataType
    {
        /// <summary>
        /// 滤波器类型
        /// </summary>
        private byte _filterType;
        /// <summary>
        /// IIR频率（目标频率）
        /// </summary>
        private double _iIRFreq;
        /// <summary>
        /// IIR 类型 （滤波器变化方式）
        /// </summary>
        private byte _iIRModeType;
        /// <summary>
        /// IIR 滤波器斜率变化
        /// </summary>
        private byte _iIRSlope;
        /// <summary>
        /// FIR 起始截止频率
        /// </summary>
        private double _fIRFreq;
        /// <summary>
        /// FIR 窗类型
        /// </summary>
        private byte _fIRWindowType;
        /// <summary>
        /// FIR 阿尔法
        /// </summary>
        private double _fIRalpha;
        /// <summary>
        /// FIR 是否启用
        /// </summary>
        private bool _enable;

        /// <summary>
        /// Bounds fixed by the constructor; IIRFreq and FIRFreq clamp to the same frequency range.
        /// </summary>
        private readonly double max_freq;
        private readonly double min_freq;
        private readonly double max_alpha;
        private readonly double min_alpha;

        /// <summary>
        /// Backing fields start at 0, and getters do not clamp, so IIRFreq reads 0 even when
        /// minFreq is higher until the first assignment.
        /// </summary>
        public HighOrLowPassDataType(double maxFreq, double minFreq, double maxAlpha, double minAlpha)
        {
            max_freq = maxFreq;
            min_freq = minFreq;

            max_alpha = maxAlpha;
            min_alpha = minAlpha;
        }

        public byte FilterType
        {
            get {
                return _filterType;
            }
            set {
                _filterType = value;
            }
        }

        public double IIRFreq
        {
            get {
                return _iIRFreq;
            }
            set {
                // Clamps instead of rejecting: with bounds 10..20000, 25000 stores 20000 and 5
                // stores 10. Max is tested first, so if minFreq exceeds maxFreq every value ends
                // up at one of the two bounds.
                if (value > max_freq)
                { value = max_freq; }
                else if (value < min_freq)
                { value = min_freq; }
                _iIRFreq = value;
            }
        }

        public byte IIRModeType
        {
            get {
                return _iIRModeType;
            }
            set {
                _iIRModeType = value;
            }
        }

        public byte IIRSlope
        {
            get {
                return _iIRSlope;
            }
            set {
                _iIRSlope = value;
            }
        }
      
        public double FIRFreq
        {
            get {
                return _fIRFreq;
            }
            set {
                if (value > max_freq)
                { value = max_freq; }
                else if (value < min_freq)
                { value = min_freq; }
                _fIRFreq = value;
            }
        }
        public byte FIRWindowType
        {
            get {
                return _fIRWindowType;
            }
            set {
                _fIRWindowType = value;
            }
        }

        /// <summary>
        /// Same clamping against the alpha bounds; a NaN fails both comparisons and is stored as
        /// is.
        /// </summary>
        public double FIRalpha
        {
            get {
                return _fIRalpha;
            }
            set {
                if (value > max_alpha)
                { value = max_alpha; }
                else if (value < min_alpha)
                { value = min_alpha; }
                _fIRalpha = value;
            }
        }

        public bool Enable
        {
            get {
                return _enable;
            }
            set {
                _enable = value;
            }
        }
    }
}
