using AudioSystem.ControlModel;
using AudioSystem.ControlModel.Compressor;
using AudioSystem.ControlModel.Delayed;
using AudioSystem.ControlModel.Expander;
using AudioSystem.ControlModel.Limiter;
using AudioSystem.Data;
using Xunit;

namespace AudioSystem.Tests
{
    public class ControlModelTests
    {
        [Theory]
        [InlineData(1, 0.29, 29)]
        [InlineData(1, 50, 5000)]
        [InlineData(6, 9.99, 999)]
        [InlineData(6, 10, 1000)]
        public void DelayStepsRoundTripPerModel(int version, double ms, double step)
        {
            DataCollection.Project_Version = version;
            DelayedDataModel model = new DelayedDataModel();
            Assert.Equal(step, model.DisplayValueToScaleValue_Ms(ms));
            Assert.Equal(ms, model.ScaleValueToDisplayValue_Ms(step), 6);
            DataCollection.Project_Version = 1;
        }

        [Fact]
        public void DelayUnitsFollowTheSoundSpeed()
        {
            DelayedDataModel model = new DelayedDataModel { MaxDelayValueMs = 100, MinDelayValueMs = 0 };
            Assert.Equal(3.4365, model.DisplayValueMsToM(10), 6);
            Assert.Equal(11.2746, model.DisplayValueMsToFt(10), 4);
            Assert.Equal(10, model.DisplayValueFtToMS(model.DisplayValueMsToFt(10)), 6);

            model.SoundSpeed = 331.45 + 0.61 * 0;
            Assert.Equal(33.145, model.GetMaxM(), 6);
            model.MaxDelayValueM = model.GetMaxM();
            model.DelayValueM = 50;
            Assert.Equal(33.145, model.DelayValueM, 6);
        }

        [Fact]
        public void DynamicsModelsClampToTheirRanges()
        {
            CompressorDataModel compressor = new CompressorDataModel();
            compressor.RatioValue = 50;
            Assert.Equal(20, compressor.RatioValue);

            ExpanderDataModel expander = new ExpanderDataModel();
            expander.RatioValue = 0.5;
            Assert.Equal(1, expander.RatioValue);

            LimiterDataModel limiter = new LimiterDataModel();
            limiter.ThresholdValue = 3;
            Assert.Equal(0, limiter.ThresholdValue);
        }
    }
}
