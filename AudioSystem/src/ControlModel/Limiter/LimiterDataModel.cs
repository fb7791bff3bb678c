/*
 * Limiter settings built on DynamicsDataModel, which add DetectionType to the name-based access.
 * The string indexer handles "DetectionType" itself and passes every other name to the base
 * indexer.
 */
using System;

namespace AudioSystem.ControlModel.Limiter
{
    /// <summary>
    /// 限幅器：阈值 -30~0 dB，检测方式 1 峰值、0 RMS
    /// </summary>
    public class LimiterDataModel : DynamicsDataModel
    {
        /// <summary>
        /// Starts at 1, which is peak detection.
        /// </summary>
        private int _detectionType = 1;

        public LimiterDataModel() : base(0, -30, 0)
        {
        }

        public override string[] ValueNames
        {
            // A new array is built on every read.
            get { return new[] { "Threshold", "StartTime", "ReleaseTime", "DetectionType", "Enable" }; }
        }

        public override object this[string name]
        {
            get { return name == "DetectionType" ? DetectionType : base[name]; }
            set
            {
                if (name == "DetectionType")
                {
                    // Convert.ToInt32 accepts a boxed number or numeric text; the result is stored
                    // without a range check.
                    DetectionType = Convert.ToInt32(value);
                }
                else
                {
                    base[name] = value;
                }
            }
        }

        public int DetectionType
        {
            get { return _detectionType; }
            set
            {
                _detectionType = value;
                RaisePropertyChange("DetectionType");
            }
        }
    }
}
