/*
 * Keeps a byte buffer in a ByteAppender along with a reply-required flag, a byte count that
 * callers set themselves and a link to a result BuffInfo. The constructors either build a new
 * appender from an array or a length, or take one that already exists; the properties expose the
 * appender, its array and its string form.
 */
using CR.Bytes;


namespace CodeEx.CB
{
    
    public class BuffInfo
    {
        protected ByteAppender _Ba;
        private bool _ReplyRequired;
        private int _ByteCount;
        public BuffInfo ResultBuffinfo;
        public BuffInfo(byte[] Buff, int len)
        {
            // The appender is built over the given array, then Resize is called with len.
            _Ba = new ByteAppender(Buff);
            _Ba.Resize(len);
        }
        public BuffInfo()
        {
            _Ba = new ByteAppender();
        }
        public BuffInfo(byte[] Buff)
        {
            _Ba = new ByteAppender(Buff);
        }

        public BuffInfo(int len)
        {
            _Ba = new ByteAppender(len);
        }

        /// <summary>
        /// The given appender is shared, not copied, so writes through this BuffInfo or the
        /// caller's reference act on the same object.
        /// </summary>
        public BuffInfo(ByteAppender ba)
        {
            _Ba = ba;
        }
        public byte[] Buffer
        {
            get
            {
                return _Ba.Buff;
            }
        }
        /// <summary>
        /// This is the length of the appender's current array. It is not tied to ByteCount, which
        /// only changes when a caller assigns it.
        /// </summary>
        public int Buflen
        {
            get
            {
                return _Ba.Buff.Length;
            }
        }

        public bool ReplyRequired
        {
            get
            {
                return _ReplyRequired;
            }

            set
            {
                _ReplyRequired = value;
            }
        }

        public int ByteCount
        {
            get
            {
                return _ByteCount;
            }

            set
            {
                _ByteCount = value;
            }
        }




        /// <summary>
        /// The copy gets a cloned appender and the ReplyRequired flag. ByteCount and ResultBuffinfo
        /// are not carried over, so they start at 0 and null.
        /// </summary>
        public BuffInfo Clone()
        {
            return new BuffInfo(_Ba.Clone()) { ReplyRequired = this.ReplyRequired };
        }
        public ByteAppender BA
        {
            get
            {
                return _Ba;
            }
        }
        public string ReceiveString
        {
            get
            {
                return _Ba.GetString;
            }
        }
    }
}
