using System;
using MyCommonFiles.MyMethods;
using Xunit;

namespace AudioSystem.Tests
{
    /// <summary>
    /// Calls the stand-in native library (stubs/calc_v1_96K) through MyMethod's own declarations.
    /// Grid: 10 Hz to 10 kHz, 100 points per decade, so index 200 is exactly 1 kHz.
    /// </summary>
    public class NativeCalcTests
    {
        private const int N = 301;
        private const float Fs = 96000f;

        private static double[] Grid()
        {
            var f = new double[N];
            for (int i = 0; i < N; i++)
            {
                f[i] = 10 * Math.Pow(10, i / 100.0);
            }
            return f;
        }

        [Fact]
        public void PeakingEqReadsItsGainAtCentreFlatTwoDecadesAwayAndPhaseCrossesZero()
        {
            double[] f = Grid(), gain = new double[N], phase = new double[N];
            MyMethod.PEQ_Filter_Draw(gain, f, N, 0, 1000f, 6f, 1f, Fs);
            MyMethod.PEQ_Phase_Draw(phase, f, N, 0, 1000f, 6f, 1f, Fs);
            Assert.Equal(6.0, gain[200], 2);
            Assert.Equal(0.0, gain[0], 2);
            Assert.True(phase[190] > 0 && phase[210] < 0);
            Assert.Equal(0.0, phase[200], 3);
        }

        [Fact]
        public void LowPassFirPassesBelowAndStopsAboveItsCutoff()
        {
            double[] f = Grid(), h = new double[512];
            var gain = new float[N];
            MyMethod.InitFirWeight(f, N, 512, Fs);
            MyMethod.FIR_Calc_Coefs(h, N, 512, 0, 1000f, 0f, 0, 80f - 21f);
            MyMethod.FIRCoefs_Spec_Draw(gain, h, N, 512);
            for (int i = 0; i < N; i++)
            {
                if (f[i] < 500)
                {
                    Assert.InRange(gain[i], -0.1f, 0.1f);
                }
                if (f[i] > 2000)
                {
                    Assert.True(gain[i] < -60f, f[i] + " Hz: " + gain[i] + " dB");
                }
            }
        }

        [Fact]
        public void SpecInterpolationPlacesMeasuredValuesOnTheGridInLogFrequency()
        {
            double[] freq = { 100, 1000, 10000 }, spec = { 0, 10, -10 }, f = Grid(), outv = new double[N];
            MyMethod.spec_interpolation(freq, spec, 3, f, outv, N);
            Assert.Equal(0.0, outv[0], 6);
            Assert.Equal(0.0, outv[100], 6);
            Assert.Equal(5.0, outv[150], 6);
            Assert.Equal(10.0, outv[200], 6);
            Assert.Equal(0.0, outv[250], 6);
            Assert.Equal(-10.0, outv[300], 6);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void AutoFirDesignReproducesTheTargetMagnitudeWithinAQuarterDecibel(int mode)
        {
            double[] f = Grid(), target = new double[N], phase = new double[N], h = new double[512];
            var gain = new float[N];
            MyMethod.PEQ_Filter_Draw(target, f, N, 0, 2000f, 6f, 2f, Fs);
            MyMethod.AutoFirDesign(f, target, phase, N, 512, Fs, mode, h);
            MyMethod.InitFirWeight(f, N, 512, Fs);
            MyMethod.FIRCoefs_Spec_Draw(gain, h, N, 512);
            for (int i = 100; i < N; i++)
            {
                Assert.InRange(gain[i] - target[i], -0.25, 0.25);
            }
        }
    }
}
