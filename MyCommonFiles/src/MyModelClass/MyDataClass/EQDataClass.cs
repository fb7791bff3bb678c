/*
 * Holds one equalizer band's frequency, gain, Q value, slope, type and on/off flag, clamping the
 * three numeric settings into limits fixed by the constructor. Callers construct with the limits,
 * then assign through the properties, and out-of-range values are pinned to the nearest limit
 * rather than rejected.
 */
using System;
using MyCommonFiles.MyModelClass.MyDataClass;

namespace MyCommonFiles.MyModelClass.MyDataClass
{
    public class EQDataClass
    {
        /// <summary>
        /// These start at 0 and stay so until a setter runs, because the constructor sets only the
        /// limits.
        /// </summary>
        double freq;
        double gain;
        double qValue;
        byte slope;
        byte type;
        bool enable;

        /// <summary>
        /// Inclusive limits, set once in the constructor and never changed afterwards.
        /// </summary>
        double max_freq;
        double min_freq;
        double max_gain;
        double min_gain;
        double max_qValue;
        double min_qValue;

        // 透過建構子設置EQ的最大、最小參數;
        public EQDataClass(double maxFreq, double minFreq, double maxGain, double minGain, double maxQValue, double minQValue)
        {
            this.max_freq = maxFreq;
            this.min_freq = minFreq;
            this.max_gain = maxGain;
            this.min_gain = minGain;
            this.max_qValue = maxQValue;
            this.min_qValue = minQValue;
        }

        public double Freq { 
            get { return freq; }
            set {
                // With min 20 and max 20000, assigning 25000 stores 20000 and assigning 10 stores
                // 20. NaN fails both comparisons and is stored unchanged.
                if (value > max_freq) {
                    value = max_freq;
                }
                else if(value < min_freq) {
                    value = min_freq;
                }
                freq = value;
            }
        }

        public double Gain {
            get { return gain; }
            set {
                // Gain clamps against its own limits in the same way as Freq.
                if (value > max_gain) {
                    value = max_gain;
                }
                else if (value < min_gain) {
                    value = min_gain;
                }
                gain = value;
            }
        }

        public double QValue {
            get { return qValue; }
            set {
                if (value > max_qValue) {
                    value = max_qValue;
                }
                else if (value < min_qValue) {
                    value = min_qValue;
                }
                qValue = value;
            }
        }

        /// <summary>
        /// Slope, Type and Enable are stored as given, with no range check.
        /// </summary>
        public byte Slope { 
            get { return slope; }
            set { slope = value; }
        }

        public byte Type {
            get { return type; }
            set { type = value; }
        }

        public bool Enable { 
            get { return enable; }
            set { enable = value; }
        }
    }
}
