/*
 * Extends the shared dynamics model with a ratio, clamped to 1..20 and starting at 2. It routes
 * "Ratio" through the name indexer, so the ratio is read and written by name like the base values.
 * All other names fall through to the base indexer.
 */
using System;

namespace AudioSystem.ControlModel.Compressor
{
    /// <summary>
    /// 压缩器：阈值 -60~0 dB，比率 1~20
    /// </summary>
    public class CompressorDataModel : DynamicsDataModel
    {
        private double _ratioValue;

        public CompressorDataModel() : base(0, -60, -20)
        {
            // Set through the property, so the start value is clamped and raises a change like any
            // later edit.
            RatioValue = 2;
        }

        public double MaxRatio { get { return 20; } }
        public double MinRatio { get { return 1; } }

        public override string[] ValueNames
        {
            get { return new[] { "Threshold", "Ratio", "StartTime", "ReleaseTime", "Enable" }; }
        }

        public override object this[string name]
        {
            get { return name == "Ratio" ? RatioValue : base[name]; }
            set
            {
                if (name == "Ratio")
                {
                    RatioValue = Convert.ToDouble(value);
                }
                else
                {
                    base[name] = value;
                }
            }
        }

        public double RatioValue
        {
            get { return _ratioValue; }
            set
            {
                _ratioValue = Clamp(value, MinRatio, MaxRatio);
                RaisePropertyChange("RatioValue");
            }
        }
    }
}
