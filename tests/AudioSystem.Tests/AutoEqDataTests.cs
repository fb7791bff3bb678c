/*
 * Checks that StuAutoEQData keeps its data per channel. Reserving spectrum read space must land in
 * the output or input slot picked by the system state held in the DataCollection singleton.
 * Clearing design parameters must touch only the named channel. Because the selection is shared
 * process-wide, the test that changes it restores input channel 0 in its finally block.
 */
using AudioSystem.Data;
using AudioSystem.Data.StructData;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using Xunit;

namespace AudioSystem.Tests
{
    public class AutoEqDataTests
    {
        /// <summary>
        /// Replaces the whole systemSate object with a fresh one rather than editing fields, with
        /// version fixed at 1, so earlier leftovers in it cannot leak into a test.
        /// </summary>
        private static void Select(Channel_Type type, byte ch)
        {
            DataCollection.GetInstance().systemSate = new System_State { version = 1, channel_Type = type, channel_ID = ch };
        }

        [Fact]
        public void ReadSpaceGoesToTheSelectedChannelAndSlot()
        {
            StuAutoEQData data = new StuAutoEQData();
            Select(Channel_Type.CHANNEL_OUT, 5);
            try
            {
                // len is preset to 9 so that the later check for 0 proves the call resets it
                // rather than leaving it as found.
                data.stOutAutoEQParam[5].readTargetSpecData.len = 9;
                // With output channel 5 selected, the test expects this call to give output slot 5
                // a 40-entry target Spec and len 0. The source spectrum of that slot and the
                // target spectrum of input slot 0 must stay unallocated, with freq still null.
                data.init_read_spectxt_space(1, 40);
                Assert.Equal(40, data.stOutAutoEQParam[5].readTargetSpecData.Spec.Length);
                Assert.Equal(0, data.stOutAutoEQParam[5].readTargetSpecData.len);
                Assert.Null(data.stOutAutoEQParam[5].readSourceSpecData.freq);
                Assert.Null(data.stInAutoEQParam[0].readTargetSpecData.freq);
            }
            finally
            {
                // Put back in finally so a failed assert still leaves the shared selection as
                // other tests expect.
                Select(Channel_Type.CHANNEL_IN, 0);
            }
        }

        [Fact]
        public void ClearDesignParamResetsOnlyThatChannel()
        {
            StuAutoEQData data = new StuAutoEQData();
            // The same gain is set on input and output slot 1 so the clear can be seen to stop at
            // the channel type it is given.
            data.stInAutoEQParam[1].eqDesignParam[0].gain = 5;
            data.stOutAutoEQParam[1].eqDesignParam[0].gain = 5;
            data.clear_designeq_param((int)Channel_Type.CHANNEL_IN, 1);
            Assert.Equal(0, data.stInAutoEQParam[1].eqDesignParam[0].gain);
            // After the clear, qval reads 2 rather than 0.
            Assert.Equal(2, data.stInAutoEQParam[1].eqDesignParam[0].qval);
            Assert.Equal(5, data.stOutAutoEQParam[1].eqDesignParam[0].gain);
        }
    }
}
