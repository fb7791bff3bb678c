using System;

namespace MyCommonFiles.MyMethods
{
    /// <summary>
    /// Converts between 16-bit register values and displayed units; the ToScale direction rounds to
    /// the nearest step by adding 0.5 before truncating.
    /// </summary>
    public class DataTransform
    {
        /// <summary>
        /// 将存储值转换为频率
        /// </summary>
        /// <param name="scale"></param>
        /// <returns></returns>
        public static double FreqScaleToValue(UInt16 scale)
        {
            // Frequency is logarithmic, with 36 steps per octave; for example, scale 36 gives 39.4
            // Hz.
            double freqValue = 19.7 * Math.Pow(2, scale / 36.0);
            return freqValue;
        }

        /// <summary>
        /// 将频率转换为存储值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static UInt16 FreqValueToScale(double value)
        {
            // Inverse of the mapping above, on the same 19.7 Hz base. Values below the base go
            // negative and wrap when cast to UInt16.
            return (UInt16)(Math.Log(value / 19.7, 2) * 36 + 0.5);
        }

        /// <summary>
        /// 增益——将存储值转换为显示值
        /// </summary>
        /// <param name="scale"></param>
        /// <returns></returns>
        public static double GainScaleToValue(UInt16 scale)
        {
            // Steps of 0.1 dB with an offset of -20; for example, scale 200 gives 0 dB and scale
            // 400 gives +20 dB.
            double gainValue = 0.1 * scale - 20;
            return gainValue;
        }
        /// <summary>
        /// 增益——将显示值转换为存储值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static UInt16 GainValueToScale(double value)
        {
            // Inverse of the gain mapping: +3.5 dB gives (23.5 * 10) + 0.5, which is 235.
            UInt16 scale = (UInt16)((20 + value) * 10 + 0.5);
            return scale;
        }

        /// <summary>
        /// Q-Value 变化 range[0.058,28.852]
        /// </summary>
        public static double QValueScaleToValue(UInt16 scale)
        {
            // The scale is a bandwidth in octaves: bw = 0.01 * scale + 0.05, and Q = 2^(bw/2) /
            // (2^bw - 1). Scale 0 gives bw 0.05, which is about 28.85.
            double bandwidth = scale * 0.01 + 0.05;
            double result = Math.Pow(2, bandwidth / 2) / (Math.Pow(2, bandwidth) - 1);
            return result;
        }

        public static UInt16 QValueValueToScale(double value)
        {
            // Solves the Q formula above for bw, since 2^(bw/2) = (1 + sqrt(1 + 4Q^2)) / (2Q).
            double numerator = 1 + Math.Sqrt(1 + 4 * value * value);
            double halfBandwidthPower = numerator / (2 * value);
            double ln2 = Math.Log(2.0);
            double bandwidth = 2 * Math.Log(halfBandwidthPower) / ln2;
            double result = 100 * (bandwidth - 0.05);
            return (UInt16)(result + 0.5);
        }

        /// <summary>
        /// Slope--- 将存储值转换为显示值
        /// </summary>
        /// <param name="scale"></param>
        /// <returns></returns>
        public static double SlopeScaleToValue(UInt16 scale)
        {
            // Linear mapping in steps of 0.01 with an offset of 0.05, the same bandwidth encoding
            // used for Q.
            return (scale * 0.01 + 0.05);
        }

        public static UInt16 SlopeValueToScale(double value)
        {
            double result = 100 * (value - 0.05);
            return (UInt16)(result + 0.5);
        }
    }
}
