/*
 * Stores the threshold, attack, release and on/off switch that a dynamics view edits. The
 * constructor fixes the limits, and each setter clamps into them and raises a change notice. The
 * string indexer and DataId let a caller read, write and tag a value by the name its view model
 * sends. ValueNames lists the names this class handles, and subclasses can override it and the
 * indexer to handle more.
 */
using MyCommonFiles.MyModelClass.MyEnumClass;
using ProjectHelpFiles.MVVMHelper;
using System;

namespace AudioSystem.ControlModel
{
    /// <summary>
    /// Threshold (dB), attack (StartTime, ms), release (ms) and the on/off switch shared by the
    /// compressor, expander and limiter. Each value is clamped to its limits when set.
    /// </summary>
    public class DynamicsDataModel : NotificationObject
    {
        private double _thresholdValue;
        private double _startTimeValue;
        private double _releaseTimeValue;
        private bool _enabledSwitch;

        public DynamicsDataModel(double maxThreshold, double minThreshold, double thresholdValue)
        {
            // The limits must be set before the values below. The setters clamp against them, and
            // with both limits still 0 every value would clamp to 0.
            MaxThreshold = maxThreshold;
            MinThreshold = minThreshold;
            MaxStartTime = 200;
            MinStartTime = 0.1;
            MaxReleaseTime = 3000;
            MinReleaseTime = 10;
            // An out-of-range start value is clamped here too. For example, a thresholdValue of 5
            // with limits -40..0 is stored as 0.
            ThresholdValue = thresholdValue;
            // Attack starts at 10 ms, inside 0.1..200, so it is stored unchanged. EnabledSwitch is
            // never set here and stays false.
            StartTimeValue = 10;
            ReleaseTimeValue = 100;
        }

        public double MaxThreshold { get; private set; }
        public double MinThreshold { get; private set; }
        public double MaxStartTime { get; private set; }
        public double MinStartTime { get; private set; }
        public double MaxReleaseTime { get; private set; }
        public double MinReleaseTime { get; private set; }

        public double ThresholdValue
        {
            get { return _thresholdValue; }
            set
            {
                _thresholdValue = Clamp(value, MinThreshold, MaxThreshold);
                RaisePropertyChange("ThresholdValue");
            }
        }

        public double StartTimeValue
        {
            get { return _startTimeValue; }
            set
            {
                // Clamp example: 0.05 becomes 0.1, 250 becomes 200, and 15 stays 15.
                _startTimeValue = Clamp(value, MinStartTime, MaxStartTime);
                RaisePropertyChange("StartTimeValue");
            }
        }

        public double ReleaseTimeValue
        {
            get { return _releaseTimeValue; }
            set
            {
                _releaseTimeValue = Clamp(value, MinReleaseTime, MaxReleaseTime);
                RaisePropertyChange("ReleaseTimeValue");
            }
        }

        public bool EnabledSwitch
        {
            get { return _enabledSwitch; }
            set
            {
                _enabledSwitch = value;
                RaisePropertyChange("EnabledSwitch");
            }
        }

        /// <summary>
        /// The names the view models send under, each with the data id it is stored and sent
        /// under.
        /// </summary>
        public virtual string[] ValueNames
        {
            get { return new[] { "Threshold", "StartTime", "ReleaseTime", "Enable" }; }
        }

        public static byte DataId(string name)
        {
            // DataId also maps "Ratio" and "DetectionType", which this class's ValueNames does not
            // list. Any other name, including "Enable", falls through to EN.
            return (byte)(name == "Threshold" ? Dynamics_Data_ID.THRESHOLD : name == "Ratio" ? Dynamics_Data_ID.RATIO
                : name == "StartTime" ? Dynamics_Data_ID.START_TIME : name == "ReleaseTime" ? Dynamics_Data_ID.RELEASE_TIME
                : name == "DetectionType" ? Dynamics_Data_ID.DETECTION_TYPE : Dynamics_Data_ID.EN);
        }

        /// <summary>
        /// A value by the name the view model sends it under.
        /// </summary>
        public virtual object this[string name]
        {
            get
            {
                switch (name)
                {
                    case "Threshold": return ThresholdValue;
                    case "StartTime": return StartTimeValue;
                    case "ReleaseTime": return ReleaseTimeValue;
                    // Any name other than the three numeric ones, not only "Enable", reads the
                    // switch.
                    default: return EnabledSwitch;
                }
            }
            set
            {
                switch (name)
                {
                    case "Threshold": ThresholdValue = Convert.ToDouble(value); break;
                    case "StartTime": StartTimeValue = Convert.ToDouble(value); break;
                    case "ReleaseTime": ReleaseTimeValue = Convert.ToDouble(value); break;
                    // Any unmatched name writes the switch, so a misspelled numeric name changes
                    // on/off instead.
                    default: EnabledSwitch = Convert.ToBoolean(value); break;
                }
            }
        }

        protected static double Clamp(double value, double min, double max)
        {
            // Returns max when the value is above it, min when below, and the value itself
            // otherwise.
            return value > max ? max : value < min ? min : value;
        }
    }
}
