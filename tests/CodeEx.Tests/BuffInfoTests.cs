/*
 * Checks that BuffInfo takes a 64-byte receive buffer with length 5, decodes those five bytes as
 * UTF-8, and clones into a separate array with equal bytes and the reply flag kept.
 */
using System.Text;
using CodeEx.CB;
using Xunit;

namespace CodeEx.Tests
{
    public class BuffInfoTests
    {
        [Fact]
        public void ReceivedBufferIsCutReadAndCloned()
        {
            byte[] received = new byte[64];
            Encoding.UTF8.GetBytes("hello").CopyTo(received, 0);

            BuffInfo bi = new BuffInfo(received, 5) { ReplyRequired = true };
            Assert.Equal(5, bi.Buflen);
            Assert.Equal("hello", bi.ReceiveString);

            BuffInfo reply = bi.Clone();
            Assert.True(reply.ReplyRequired);
            Assert.NotSame(bi.Buffer, reply.Buffer);
            Assert.Equal(bi.Buffer, reply.Buffer);
        }
    }
}
