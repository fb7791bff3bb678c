using AudioSystem.ControlModel;
using AudioSystem.ControlModel.Compressor;
using AudioSystem.ControlModel.Delayed;
using AudioSystem.ControlModel.Expander;
using AudioSystem.ControlModel.Limiter;
using AudioSystem.Data;
using AudioSystem.Pages;
using MyCommonFiles.MyModelClass.MyEnumClass;
using ProjectHelpFiles.MVVMHelper;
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

        [Fact]
        public void DynamicsLoadRunsNoEditCommand()
        {
            int edits = 0;
            CommandBase edit = new CommandBase { CanExecuteFunc = o => true, ExecuteAction = o => edits++ };
            CompressorDataModel model = new CompressorDataModel();
            // A bound number box runs its command on each change of its value, when allowed.
            model.PropertyChanged += (s, e) => { if (edit.CanExecute(null)) edit.Execute(null); };
            ChannelPageData.LoadDynamics(model, Channel_Type.CHANNEL_OUT, Module_Type.CMPS_PARAM_COEFS, edit);
            Assert.Equal(0, edits);
            Assert.True(edit.CanExecute(null));
        }
    }
}
