/*
 * Tests the DA0408 data layer reached through the HandleData handlers of the DataCollection
 * singleton. A written value must read back with the same type and only on its own channel. An
 * equalizer reset must restore one channel. The dynamic EQ band bytes must be as sent, and FIR
 * import must work only on models that have a coefficient slot. Before each test the constructor
 * runs InitData, then sets the project version, then ChangeUserData, in that order.
 */
using AudioSystem.Data;
using AudioSystem.Data.StructData;
using AudioSystem.Data.UserData;
using MyCommonFiles.MyMethods;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System;
using Xunit;

namespace AudioSystem.Tests
{
    public class DataLayerTests
    {
        public DataLayerTests()
        {
            DataCollection.GetInstance().InitData();
            DataCollection.Project_Version = (int)DataCollection.ProjectVersion.DA0408;
            StructUserData.ChangeUserData();
        }

        /// <summary>
        /// Fills only the routing fields of a request; every other User_State field keeps its
        /// default.
        /// </summary>
        private static User_State State(Channel_Type type, byte channel, byte module, byte data, ReadAndWrite_Type rw)
        {
            return new User_State { channel_Type = type, channel_ID = channel, module_ID = module, data_ID = data, readAndWrite_Type = rw };
        }

        /// <summary>
        /// Rows cover a double (-6.5), a bool (true), an int (3) and a double (800.0), so each
        /// handler is checked for keeping the type it was given.
        /// </summary>
        [Theory]
        [InlineData("base", 1, 1, -6.5)]
        [InlineData("base", 0, 0, true)]
        [InlineData("eq", 9, 51, 3)]
        [InlineData("dyneq", 36, 62, 800.0)]
        public void WrittenValueReadsBackAsItsTypeOnItsChannelOnly(string handlerName, int module, int data, object value)
        {
            DataCollection dc = DataCollection.GetInstance();
            // Any name other than "base" or "eq" selects the dynamic EQ handler.
            HandleData handler = handlerName == "base" ? dc.handleBaseData : handlerName == "eq" ? dc.handleEqualizerData : dc.handleDynamicEQData;
            object before = handler.Data_handle(State(Channel_Type.CHANNEL_IN, 1, (byte)module, (byte)data, ReadAndWrite_Type.READ), null);

            handler.Data_handle(State(Channel_Type.CHANNEL_IN, 1, (byte)module, (byte)data, ReadAndWrite_Type.WRITE), value);

            object read = handler.Data_handle(State(Channel_Type.CHANNEL_IN, 1, (byte)module, (byte)data, ReadAndWrite_Type.READ), null);
            // Checking the type first catches a value that compares unequal only by type, such as
            // int 3 coming back as a boxed double 3.0.
            Assert.Equal(value.GetType(), read.GetType());
            Assert.Equal(value, read);
            // Channel 2 is compared with channel 1's value from before the write, which relies on
            // both channels starting out equal.
            Assert.Equal(before, handler.Data_handle(State(Channel_Type.CHANNEL_IN, 2, (byte)module, (byte)data, ReadAndWrite_Type.READ), null));
        }

        [Fact]
        public void EqualizerResetRestoresOnlyThatChannel()
        {
            HandleData eq = DataCollection.GetInstance().handleEqualizerData;
            eq.Data_handle(State(Channel_Type.CHANNEL_IN, 0, 5, 54, ReadAndWrite_Type.WRITE), 4.5);
            eq.Data_handle(State(Channel_Type.CHANNEL_IN, 1, 5, 54, ReadAndWrite_Type.WRITE), 4.5);
            // Re-initializes the input equalizer of channel 0 only, so channel 0 reads 0.0 while
            // channel 1 keeps 4.5.
            StructUserData.stuDA0408Data.InitInputEqualizerData(0);
            Assert.Equal(0.0, eq.Data_handle(State(Channel_Type.CHANNEL_IN, 0, 5, 54, ReadAndWrite_Type.READ), null));
            Assert.Equal(4.5, eq.Data_handle(State(Channel_Type.CHANNEL_IN, 1, 5, 54, ReadAndWrite_Type.READ), null));
        }

        [Fact]
        public void DynamicEQBandWrittenIsTheStructureThatIsSent()
        {
            HandleData dyn = DataCollection.GetInstance().handleDynamicEQData;
            // Module DYN_EQ_0 + 1 addresses band 1 of input channel 2, the element read back from
            // stDynamicEQ below.
            dyn.Data_handle(State(Channel_Type.CHANNEL_IN, 2, (byte)Input_Control.DYN_EQ_0 + 1, (byte)Dynamic_EQ_Data_ID.EN, ReadAndWrite_Type.WRITE), true);
            dyn.Data_handle(State(Channel_Type.CHANNEL_IN, 2, (byte)Input_Control.DYN_EQ_0 + 1, (byte)Dynamic_EQ_Data_ID.GAIN, ReadAndWrite_Type.WRITE), -3.0);

            StructDynamicEQ band = StructUserData.stuDA0408Data.structUserData.stInChParam[2].stDynamicEQ[1];
            // The band is serialized as sent: 60 bytes, with the enable flag true as 1 in byte 0
            // and the gain -3.0 as a double at byte 12.
            byte[] sent = SerializationTool.StructToBytes(band);
            Assert.Equal(60, sent.Length);
            Assert.Equal(1, sent[0]);
            Assert.Equal(-3.0, BitConverter.ToDouble(sent, 12));
        }

        [Fact]
        public void ImportedFIRCoefficientsFillTheChannelSlotOnlyWhereTheModelHasOne()
        {
            // The DA0408C model has an input FIR slot. The two doubles become floats 0.5 and -0.25
            // in its first two entries, and the remaining entries stay 0.
            StuDAModel.StructFIRCoefs? slot = StructUserData.stuDA0408CData.SetFIRCoefs(Channel_Type.CHANNEL_IN, 2, new[] { 0.5, -0.25 });
            Assert.Equal(0.5f, slot.Value.firCoefs[0]);
            Assert.Equal(-0.25f, slot.Value.firCoefs[1]);
            Assert.Equal(0f, slot.Value.firCoefs[2]);
            // The returned struct shares its coefficient array with the stored model data, so the
            // import is seen by whatever later reads that data.
            Assert.Same(slot.Value.firCoefs, StructUserData.stuDA0408CData.structFIRCoefsData.stInFIRCoefs[2].firCoefs);
            // Plain DA0408 has no FIR slot and returns null, while DA0206 has one for output
            // channel 5.
            Assert.Null(StructUserData.stuDA0408Data.SetFIRCoefs(Channel_Type.CHANNEL_IN, 2, new[] { 0.5 }));
            Assert.NotNull(StructUserData.stuDA0206Data.SetFIRCoefs(Channel_Type.CHANNEL_OUT, 5, new[] { 0.5 }));
        }
    }
}
