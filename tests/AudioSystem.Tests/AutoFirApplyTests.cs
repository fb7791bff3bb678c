/*
 * Checks that the static WirteFIRCoefs.waitEvent is released only by a Set207 reply fed through
 * TestFrameSet, not by a handshake frame. The constructor starts TestFrameSet before each test.
 */
using AudioSystem.FrameAction.Action;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using Xunit;

namespace AudioSystem.Tests
{
    public class AutoFirApplyTests
    {
        public AutoFirApplyTests()
        {
            TestFrameSet.Start();
        }

        [Fact]
        public void OnlyASet207ReplyEndsTheWait()
        {
            // The event is static, so it is reset first in case an earlier run left it set.
            WirteFIRCoefs.waitEvent.Reset();
            TestFrameSet.Feed(SendQueue.GetDataFrame(null, new User_State { dataFrame_Type = DataFrame_Type.HANDSHAKE_TYPE }));
            TestFrameSet.WaitFor(1);
            // A short 100 ms wait suffices to show the handshake did not set it; the Set207 reply
            // below gets 2000 ms to be handled.
            Assert.False(WirteFIRCoefs.waitEvent.WaitOne(100));
            User_State reply = new User_State { channel_ID = 1, dataFrame_Type = DataFrame_Type.Set207 };
            TestFrameSet.Feed(SendQueue.GetDataFrame(null, reply));
            Assert.True(WirteFIRCoefs.waitEvent.WaitOne(2000));
        }
    }
}
