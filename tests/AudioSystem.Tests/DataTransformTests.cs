/*
 * Checks the DataTransform conversions between integer scale steps and physical values for
 * frequency, gain, Q and slope, and the shared LinearTransform helper, each against fixed expected
 * numbers.
 */
using MyCommonFiles.MyMethods;
using Xunit;

namespace AudioSystem.Tests
{
    public class DataTransformTests
    {
        [Fact]
        public void FrequencyRoundTripsOnTheSameBase()
        {
            Assert.Equal(39.4, DataTransform.FreqScaleToValue(36), 6);
            Assert.Equal(36, DataTransform.FreqValueToScale(39.4));
            // Scale to value and back returns step 360 unchanged.
            Assert.Equal(360, DataTransform.FreqValueToScale(DataTransform.FreqScaleToValue(360)));
        }

        [Fact]
        public void GainUsesTenthsOfADecibelFromMinusTwenty()
        {
            Assert.Equal(0, DataTransform.GainScaleToValue(200), 6);
            // Gain 3.5 dB lands on step 235, since step 200 is 0 dB and each step is a tenth of a
            // decibel.
            Assert.Equal(235, DataTransform.GainValueToScale(3.5));
        }

        [Fact]
        public void QAndSlopeRoundToTheNearestStep()
        {
            Assert.Equal(28.85, DataTransform.QValueScaleToValue(0), 2);
            Assert.Equal(134, DataTransform.QValueValueToScale(1.0));
            Assert.Equal(95, DataTransform.SlopeValueToScale(0.999));
        }

        [Fact]
        public void LinearTransformWithEqualRangesShiftsTheValue()
        {
            Assert.Equal(7, MyMethod.LinearTransform(5, 10, 10, 2, 0), 6);
        }
    }
}
