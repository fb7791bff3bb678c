/*
 * Static helpers for plotting filter responses. P/Invoke declarations call the native library
 * calc_v1_96K.dll, which fills caller-supplied arrays with curve or design data. Structs that
 * those calls take by reference are declared alongside them. Managed helpers split and join 16-bit
 * values as bytes and map frequency to X on a log10 axis and back. They also map gain or phase to
 * Y linearly and back, test pointer distance, place Q handles around a centre using qValueMax, and
 * rescale values linearly or along a slope. The only shared state is the two public static Q
 * bounds.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace MyCommonFiles.MyMethods
{
    public class MyMethod
    {
        /// <summary>
        /// Public and mutable, so any caller can change them at run time; qValueMax feeds every Q
        /// handle offset below, so raising it from 28 to 30 moves each handle 2 units further out.
        /// </summary>
        public static double qValueMin = 0.4;
        public static double qValueMax = 28;

        /// <summary>
        /// Sequential with Pack=1 keeps the four doubles in declaration order with no padding, 32
        /// bytes, as read through AutoEqDesign's ref parameter; reordering the fields changes what
        /// the native side receives.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct stAutoEqConfig
        {
            public double maxFreq;
            public double minFreq;
            public double maxGain;
            public double minGain;
        };

        /// <summary>
        /// No EntryPoint is set, so the C# method name is the export looked up; renaming it gives
        /// EntryPointNotFoundException, and a missing DLL shows up as DllNotFoundException on the
        /// first call rather than at startup. Blittable double[] arguments are pinned and passed as
        /// pointers, so native writes land directly in the caller's arrays. Unlike the other
        /// response calls, this one takes freq, boost, q and fs as double.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void PEQ_Peak_Filter_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             double freq,
             double boost,
             double q,
             double fs);


        /// <summary>
        /// stMaxMin goes by ref, so the native call can fill its fields in place; its packed layout
        /// must match the native struct field for field.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void find_max_min_frequency(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */freqAxis,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */specAxis,
             int len,
            ref  stMaxMin sMaxmin,
        double maxdB,
        double mindB);

        /// <summary>
        /// Takes one pair of axis arrays counted by len and a grid pair counted by gridlen; eqPoint
        /// and sEqCfg go by ref, so their marshalled layouts must match the native structs.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void AutoEqDesign(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */freqAxis,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */specAxis,
             int len,

             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */gridFreq,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */designSpec,

             int gridlen,
             double fs,
            ref stEQParam eqPoint,

            int eqNum,
            ref stAutoEqConfig sEqCfg
            );




        /// <summary>
        /// Shares its first six parameters with AutoEqDesign, without the sample rate and design
        /// settings.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void spec_interpolation(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */freqAxis,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */specAxis,
             int len,

             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */gridFreq,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */designSpec,

             int gridlen);

        /// <summary>
        /// fs is float here, so a double sample rate needs an explicit cast at the call site; only
        /// a pointer to firCoefs crosses the boundary, so the caller keeps its length in step with
        /// firtaps.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void AutoFirDesign(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */freqAxis,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */specAxis,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */phaseAxis,
             int len,
             int firtaps,
            float fs,
            int mode,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */firCoefs);

        /// <summary>
        /// Arrays cross as bare pointers, so phi and w carry no length of their own; len travels
        /// beside them as their count.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void get_pure_phase(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */phi,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */w,
             int len,
             int Nfir,
            double poscen);


        /// <summary>
        /// InitFirWeight and InitiirWeight both write through one linefreq array; the FIR variant
        /// also takes a tap count, and both take the sample rate as float.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void InitFirWeight(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int taps,
             float mfs);


        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void InitiirWeight(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             float mfs);


        /// <summary>
        /// This call, PEQ_Filter_Draw, Notch_Phase_Draw, PEQ_Phase_Draw and both all-pass phase
        /// calls share one signature: two arrays, linewidth, an int type and four floats.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void Notch_Filter_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             float freq,
             float boost,
             float bw,
             float fs);


        /// <summary>
        /// Takes bandwidth as a float bw where PEQ_Peak_Filter_Draw takes a double q, so the two
        /// are not interchangeable at the call site.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void PEQ_Filter_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             float freq,
             float boost,
             float bw,
             float fs);


        /// <summary>
        /// The four crossover calls share this shape: an int slope, no boost, and freq and fs as
        /// float.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void Xover_HighPass_Filter_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             int slope,
             float freq,
             float fs);

        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void Xover_LowPass_Filter_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             int slope,
             float freq,
             float fs);

        /// <summary>
        /// Adds a float boost to the crossover shape, keeping slope as an int; HL_Shelf_Phase_Draw
        /// has the same signature.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void HL_Shelf_Filter_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             int slope,
             float freq,
             float boost,
             float fs);


        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void Notch_Phase_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             float freq,
             float boost,
             float bw,
             float fs);


        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void PEQ_Phase_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             float freq,
             float boost,
             float bw,
             float fs);

        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void HL_Shelf_Phase_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             int slope,
             float freq,
             float boost,
             float fs);


        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void ALLPASS_FirstOrder_Phase_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             float freq,
             float boost,
             float bw,
             float fs);


        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void ALLPASS_SecondOrder_Phase_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             float freq,
             float boost,
             float bw,
             float fs);



        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void Xover_HighPass_Phase_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             int slope,
             float freq,
             float fs);

        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void Xover_LowPass_Phase_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int type,
             int slope,
             float freq,
             float fs);


        /// <summary>
        /// The four biquad band calls take no type code and pass Q as float, unlike the double q of
        /// PEQ_Peak_Filter_Draw.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void BiqaudBandPass_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             float freq,
             float Q,
             float fs);


        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void BiqaudBandStop_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             float freq,
             float Q,
             float fs);



        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void BiqaudBandPass_Phase_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             float freq,
             float Q,
             float fs);


        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void BiqaudBandStop_Phase_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             float freq,
             float Q,
             float fs);

        /// <summary>
        /// In all four FIR drawing calls linegain is float[], while linefreq and FirCoefs stay
        /// double[], so a double[] gain buffer will not compile here and callers need a separate
        /// float buffer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void FIR_Spec_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        float[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int taps,
             int firtype,
             float freq1,
             float freq2,
             int wintype,
             float beta);

        /// <summary>
        /// Same parameters as FIR_Spec_Draw, so one set of FIR settings (taps, type, two edge
        /// frequencies, window type and beta) can drive both.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void FIR_Phase_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        float[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             int linewidth,
             int taps,
             int firtype,
             float freq1,
             float freq2,
             int wintype,
             float beta);


        /// <summary>
        /// Takes coefficients instead of design settings and no frequency array, whereas
        /// FIRCoefs_Phase_Draw takes both linefreq and FirCoefs.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void FIRCoefs_Spec_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        float[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */FirCoefs,
             int linewidth,
             int taps);


        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void FIRCoefs_Phase_Draw(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        float[] /* __ptr64 */linegain,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */linefreq,
             [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */FirCoefs,
             int linewidth,
             int taps);


        /// <summary>
        /// Same design arguments as FIR_Spec_Draw but writes a double[] of coefficients, the array
        /// type FIRCoefs_Spec_Draw and FIRCoefs_Phase_Draw accept.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("calc_v1_96K.dll")]
        public static extern void FIR_Calc_Coefs(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
        double[] /* __ptr64 */fircoefs,
             int linewidth, int taps,
             int firtype,
             float freq1,
             float freq2,
             int wintype,
             float beta);





        /// <summary>
        /// 将2字节高低位转成整型
        /// </summary>
        /// <param name="numberHigh"></param>
        /// <param name="numberLow"></param>
        /// <returns></returns>
        public static UInt16 GetFullNumber(byte numberHigh, byte numberLow)
        {
            // Bytes promote to int before the shift, so nothing is lost before the cast: 0x12 and
            // 0x34 give 0x1234, which is 4660.
            return (UInt16)((numberHigh << 8) + numberLow);
        }

        /// <summary>
        /// 获取高位数
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static byte GetNumberHigh(UInt16 number)
        {
            // Drops the low byte: 4660 >> 8 is 18 (0x12); with GetNumberLow this inverts
            // GetFullNumber.
            return (byte)(number >> 8);
        }

        /// <summary>
        /// 获取低位数
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static byte GetNumberLow(UInt16 number)
        {
            // Keeps the low byte: 4660 & 0xFF is 52 (0x34).
            return (byte)(number & 0xFF);
        }

        /// <summary>
        /// 已知两个频率变换的边界值
        /// 坐标上两点坐标
        /// 求方程
        /// 返回当前频率对应的x轴坐标
        /// </summary>
        /// <param name="freq_s"></param>
        /// <param name="freq_t"></param>
        /// <param name="freq_e"></param>
        /// <param name="x_s"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public static int GetDrawFreqToX(double freq_s, double freq_t, double freq_e, int x_s, int width)
        {
            // Places freq_t on a log10 axis spanning freq_s..freq_e over width pixels from x_s;
            // 20..20000 Hz over 600 px puts 200 Hz at x_s + 200, one decade of three. The cast
            // truncates toward zero, and non-positive frequencies make Log10 return NaN or
            // -Infinity.
            int x_t = x_s + (int)((Math.Log10(freq_t) - Math.Log10(freq_s)) * width / (Math.Log10(freq_e) - Math.Log10(freq_s)));
            return x_t;
        }

        /// <summary>
        /// 已知两个边界点的值，求出区间内的任意一点的频率值
        /// </summary>
        /// <param name="freq_s"></param>
        /// <param name="freq_e"></param>
        /// <param name="x_s"></param>
        /// <param name="x_t"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public static double GetDrawXToFreq(double freq_s, double freq_e, int x_s, int x_t, int width)
        {
            // Inverse of GetDrawFreqToX: the pixel offset gives a fraction of the log span, added
            // to log10(freq_s) and raised back with Pow(10), so x_t = x_s + 200 on that axis
            // returns 200 Hz. The int difference is multiplied by a double first, so no integer
            // division occurs.
            double logFreq = (x_t - x_s) * (Math.Log10(freq_e) - Math.Log10(freq_s)) / width + Math.Log10(freq_s);
            double freq_t = Math.Pow(10, logFreq);
            return freq_t;
        }

        /// <summary>
        /// 已知两个增益变换的边界值
        ///     谱线上两点坐标
        ///     求方程
        ///     返回当前gain对应的y轴坐标
        /// </summary>
        /// <param name="gain_s"></param>
        /// <param name="gain_e"></param>
        /// <param name="gain_t"></param>
        /// <param name="y_s"></param>
        /// <param name="y_e"></param>
        /// <returns></returns>
        public static int GetDrawGainToY(double gain_s, double gain_e, double gain_t, int y_s, int y_e)
        {
            // Linear map of gain onto screen Y, where y_e may be below y_s for an upward axis:
            // -20..20 dB onto 400..0 puts 10 dB at (30/40)*(-400)+400 = 100.
            int y_t = (int)((gain_t - gain_s) / (gain_e - gain_s) * (y_e - y_s) + y_s);
            return y_t;
        }

        /// <summary>
        /// 点的值在两个边界值构成的谱线上的比例求出
        /// 返回该点所对应的增益值
        /// </summary>
        /// <param name="gain_s"></param>
        /// <param name="gain_e"></param>
        /// <param name="y_s"></param>
        /// <param name="y_t"></param>
        /// <param name="y_e"></param>
        /// <returns></returns>
        public static double GetDrawYToGain(double gain_s, double gain_e, int y_s, int y_t, int y_e)
        {
            // Inverse of GetDrawGainToY; (gain_e - gain_s) * (y_t - y_s) is already a double
            // before dividing by the int span, so y_t = 100 on that axis gives -20 +
            // 40*(-300)/(-400) = 10.
            double gain_t = gain_s + (gain_e - gain_s) * (y_t - y_s) / (y_e - y_s);
            return gain_t;
        }

        /// <summary>
        /// 已知两个相位变换的边界值
        ///     谱线上两点坐标
        ///     求方程
        ///     返回当前phase对应的y轴坐标
        /// </summary>
        /// <param name="phase_s"></param>
        /// <param name="phase_e"></param>
        /// <param name="phase_t"></param>
        /// <param name="y_s"></param>
        /// <param name="y_e"></param>
        /// <returns></returns>
        public static int GetDrawPhaseToY(double phase_s, double phase_e, double phase_t, int y_s, int y_e)
        {
            // Same linear mapping as GetDrawGainToY, applied to phase bounds: -180..180 onto
            // 300..0 puts 90 at 75.
            int y_t = (int)((phase_t - phase_s) / (phase_e - phase_s) * (y_e - y_s) + y_s);
            return y_t;
        }

        /// <summary>
        /// 点的值在两个边界值构成的谱线上的比例求出
        /// 返回该点所对应的相位值
        /// </summary>
        /// <param name="phase_s"></param>
        /// <param name="phase_e"></param>
        /// <param name="y_s"></param>
        /// <param name="y_t"></param>
        /// <param name="y_e"></param>
        /// <returns></returns>
        public static double GetDrawYToPhase(double phase_s, double phase_e, int y_s, int y_t, int y_e)
        {
            // Inverse of GetDrawPhaseToY: y_t = 75 on that axis gives -180 + 360*(-225)/(-300) =
            // 90.
            double phase_t = phase_s + (phase_e - phase_s) * (y_t - y_s) / (y_e - y_s);
            return phase_t;
        }

        /// <summary>
        /// 判断两点之间的距离
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static bool IsWithinRadius(Point p1, Point p2, double radius)
        {
            // Strict less-than, so a point exactly radius away counts as outside: (0,0) and (3,4)
            // are 5 apart, false for radius 5 and true for 5.01.
            return (Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y)) < radius);
        }

        /// <summary>
        /// 为了求出和公式对的上的参数，q值的范围是0.404~28
        /// 而 UI可用的范围是15.5~271.5。
        /// 添加两点坐标，让UI可用的q值对应的最大点为271.5-15.5
        /// 得到两点的坐标 分别为 ：（pt.X-(257-qvalue)-15.5,pt.Y）
        ///                       (pt.X+（257-qvalue）+15.5，pt.Y)
        /// 257——max 28
        /// 15.5 ——min 0.404
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="qvalue"></param>
        /// <returns></returns>
        public static Point GetLeftQPoint(Point pt, float qvalue)
        { 
          // The handle sits (qValueMax - qvalue) + 15.5 units left of pt, so a higher Q pulls it
          // closer: with qValueMax 28, q = 8 gives an offset of 35.5 and q = 28 gives 15.5. A Q
          // above qValueMax gives less than 15.5.
          float leftX = Convert.ToSingle(pt.X - (qValueMax - qvalue) - 15.5);
            return new Point(leftX, pt.Y);
        }

        public static Point GetRightQPoint(Point pt, float qvalue)
        {
            // Mirror of GetLeftQPoint, so the two handles are symmetric about pt: q = 8 puts them
            // at pt.X - 35.5 and pt.X + 35.5.
            float rightX = Convert.ToSingle(pt.X + (qValueMax - qvalue) + 15.5);
            return new Point(rightX, pt.Y);
        }

        public static float GetPointToQValue(Point pt_s, Point pt_e)
        {
            // Inverts the handle offset when one point is the centre and the other a handle: a
            // distance of 35.5 gives 28 - (35.5 - 15.5) = 8. Abs makes left and right handles
            // yield the same Q.
            float distance = Convert.ToSingle(Math.Abs(pt_s.X - pt_e.X));
            return Convert.ToSingle(qValueMax - (distance - 15.5));
        }

        public static double GetLeftQValue(double center, float qvalue)
        {
            // Same offset as GetLeftQPoint on a bare coordinate; the value is computed as float,
            // so it keeps single precision even though the return type is double.
            float leftX = Convert.ToSingle(center - (qValueMax - qvalue) - 15.5);
            return leftX;
        }

        public static double GetRightQValue(double center, float qvalue)
        {
            // Right-hand counterpart of GetLeftQValue, also rounded through float.
            float rightX = Convert.ToSingle(center + (qValueMax - qvalue) + 15.5);
            return rightX;
        }
        /// <summary>
        /// 按比例对转化角度和数值
        /// </summary>
        /// <param name="value">旋钮的角度</param>
        /// <param name="maxSource">控件最大角度</param>
        /// <param name="minSource">控件最小角度</param>
        /// <param name="maxTarget">目标最大值</param>
        /// <param name="minTarget">目标最小值</param>
        public static double ConversionBetweenAngleAndValue(double value, double maxSource, double minSource, double maxTarget, double minTarget)
        {
            double endValue = 0;// 结果值
            // Linear rescale from the source range to the target range: angles -135..135 onto
            // 0..100 give a proportion of 100/270, so 0 degrees maps to 135*100/270 = 50. Nothing
            // clamps, so inputs outside the source range land outside the target range.
            double proportion = (maxTarget - minTarget) / (maxSource - minSource);// 关系比例
            endValue = (value - minSource) * proportion + minTarget;//角度转数值
            return endValue;
        }

        /// <summary>
        /// 依据比值关系 自变量的数值求未知数值
        /// </summary>
        /// <param name="currentValue">已知值</param>
        /// <param name="rangeT">目标范围</param>
        /// <param name="rangeS">已知范围</param>
        /// <param name="startValueT">目标起始值</param>
        /// <param name="startValueS">已知起始值</param>
        /// <returns></returns>
        public static double LinearTransform(double currentValue, double rangeT, double rangeS, double startValueT, double startValueS)
        {
            double results = 0;
            // The ratio is rounded to two decimals, so results are approximate; ranges of 3 and 1
            // use 3.0, but 1 and 3 use 1/3.00. Equal ranges use a ratio of 1.
            if (rangeT >= rangeS)
            {
                // For example, rangeT 100 over rangeS 40 gives a ratio of 2.5, so currentValue 10
                // with both starts at 0 maps to 25.
                double beforeTOS = Math.Round((rangeT / rangeS), 2);//已知推目标比值
                results = (currentValue - startValueS) * beforeTOS + startValueT;//已知值推目标值
            }
            else if (rangeT < rangeS)
            {
                // For example, rangeT 3 over rangeS 7 rounds 7/3 to 2.33, so currentValue 7 from
                // start 0 gives about 3.004 rather than 3.
                double beforeSOT = Math.Round((rangeS / rangeT), 2);//目标推已知比值
                results = (currentValue - startValueS) / beforeSOT + startValueT;//已知值推目标值
            }
            // If either range is NaN, both comparisons fail and 0 is returned.
            return results;
        }

        /// <summary>
        /// 计算两点的斜率
        /// </summary>
        /// <param name="selfX"></param>
        /// <param name="selfY"></param>
        /// <param name="otherX"></param>
        /// <param name="otherY"></param>
        public static double DrawPointToRatio(double selfX, double selfY, double otherX, double otherY)
        {
            double Ratio = 0f;
            // Equal X values would divide by zero, so a vertical pair returns 0 instead. The Abs
            // calls make the slope non-negative in either point order: (0,0) and (4,2) give 0.5
            // both ways.
            if (otherX != selfX)
            {
                Ratio = Math.Abs(otherY - selfY) / Math.Abs(otherX - selfX);
            }
            return Ratio;
        }

        /// <summary>
        /// 按斜率求另一个点的X 只能求单x不能约束，与斜率方向有关
        /// </summary>
        /// <param name="selfY"></param>
        /// <param name="otherX"></param>
        /// <param name="otherY"></param>
        /// <param name="ratio"></param>
        /// <returns></returns>
        public static double GetRatioPositionX(double selfY, double otherX, double otherY, double ratio)
        {
            double endValue = 0;
            // Solves the line through (otherX, otherY) with slope ratio for height selfY: other
            // (4,2), ratio 0.5 and selfY 0 give 4 - 2/0.5 = 0. A zero ratio divides by zero,
            // giving Infinity or NaN rather than an exception.
            endValue = otherX - (otherY - selfY) / ratio;
            return endValue;
        }

        /// <summary>
        /// 按斜率求另一个点的Y 只能求单x不能约束，与斜率方向有关
        /// </summary>
        /// <param name="selfX"></param>
        /// <param name="otherX"></param>
        /// <param name="otherY"></param>
        /// <param name="ratio"></param>
        /// <returns></returns>
        public static double GetRatioPositionY(double selfX, double otherX, double otherY, double ratio)
        {
            double endValue = 0;
            // Counterpart for a given X: other (4,2), ratio 0.5 and selfX 0 give 2 - 4*0.5 = 0.
            // With the non-negative ratio from DrawPointToRatio, both helpers place points on a
            // line whose Y rises as X grows.
            endValue = otherY - (otherX - selfX) * ratio;
            return endValue;
        }

        /// <summary>
        /// No StructLayout attribute, but C# structs default to sequential layout, so the three
        /// doubles and the int marshal in declaration order for AutoEqDesign's ref parameter,
        /// padded to 32 bytes under default packing.
        /// </summary>
        public struct stEQParam
        {
            public double freq;
            public double gain;
            public double qval;
            /// <summary>
            /// An int rather than a bool, so it marshals as a plain 4-byte integer.
            /// </summary>
            public int enable;
        };


        /// <summary>
        /// Ten doubles with Pack=1 and no padding, 80 bytes, filled through
        /// find_max_min_frequency's ref parameter; after the first two, the fields come in
        /// frequency and gain pairs.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct stMaxMin
        {
            public double MaxFreq;
            public double MinFreq;

            public double peakMax_Pval_freq;
            public double peakMax_Pval_gain;

            public double peakMin_Pval_freq;
            public double peakMin_Pval_gain;

            public double peakMax_Nval_freq;
            public double peakMax_Nval_gain;

            public double peakMin_Nval_freq;
            public double peakMin_Nval_gain;
        };
    }
}
