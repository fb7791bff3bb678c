/*
 * Checks the delay model's conversions between milliseconds, steps and distance. It also checks
 * that loading compressor data into a model fires no edit command, even though a handler would run
 * it on every property change. DataCollection.Project_Version is a static setting, so the theory
 * sets it back to 1 at the end.
 */
using AudioSystem.ControlModel;
using AudioSystem.ControlModel.Compressor;
using AudioSystem.ControlModel.Delayed;
using AudioSystem.Data;
using AudioSystem.Pages;
using MyCommonFiles.MyModelClass.MyEnumClass;
using ProjectHelpFiles.MVVMHelper;
using Xunit;

namespace AudioSystem.Tests
{
    public class ControlModelTests
    {
        /// <summary>
        /// In every row the step is the milliseconds times 100, for version 1 and version 6 alike:
        /// 0.29 ms gives 29 and 9.99 ms gives 999.
        /// </summary>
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
            // Compared to 6 places because turning steps back into milliseconds goes through
            // floating-point division.
            Assert.Equal(ms, model.ScaleValueToDisplayValue_Ms(step), 6);
            DataCollection.Project_Version = 1;
        }

        [Fact]
        public void DelayUnitsFollowTheSoundSpeed()
        {
            DelayedDataModel model = new DelayedDataModel { MaxDelayValueMs = 100, MinDelayValueMs = 0 };
            // 10 ms gives 3.4365 m, so sound travels 343.65 m/s. Divided by 0.3048 m per foot,
            // that is 11.2746 ft.
            Assert.Equal(3.4365, model.DisplayValueMsToM(10), 6);
            Assert.Equal(11.2746, model.DisplayValueMsToFt(10), 4);
            Assert.Equal(10, model.DisplayValueFtToMS(model.DisplayValueMsToFt(10)), 6);
        }

        [Fact]
        public void DynamicsLoadRunsNoEditCommand()
        {
            int edits = 0;
            CommandBase edit = new CommandBase { CanExecuteFunc = o => true, ExecuteAction = o => edits++ };
            CompressorDataModel model = new CompressorDataModel();
            // A bound number box runs its command on each change of its value, when allowed.
            model.PropertyChanged += (s, e) => { if (edit.CanExecute(null)) edit.Execute(null); };
            // Loading must neither trigger the command nor leave it disabled, which the CanExecute
            // check below confirms.
            ChannelPageData.LoadDynamics(model, Channel_Type.CHANNEL_OUT, Module_Type.CMPS_PARAM_COEFS, edit);
            Assert.Equal(0, edits);
            Assert.True(edit.CanExecute(null));
        }
    }
}
