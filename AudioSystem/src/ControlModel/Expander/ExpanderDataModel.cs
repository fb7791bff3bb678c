/*
 * Adds a ratio to the dynamics values kept by DynamicsDataModel and exposes it by name through
 * ValueNames and the indexer.
 */
using System;

namespace AudioSystem.ControlModel.Expander
{
    /// <summary>
    /// 扩展器：阈值 -90~0 dB，比率 1~8
    /// </summary>
    public class ExpanderDataModel : DynamicsDataModel
    {
        private double _ratioValue;

        public ExpanderDataModel() : base(0, -90, -60)
        {
            // Goes through the setter, so the starting value of 2 passes through Clamp and a
            // change is raised.
            RatioValue = 2;
        }

        public double MaxRatio { get { return 8; } }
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
