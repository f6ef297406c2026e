// Stand-in for the maker's CR library (CR.Bytes), which no registry serves: only the members CodeEx calls.
using System;
using System.Text;

namespace CR.Bytes
{
    public class ByteAppender
    {
        private byte[] _Buff;
        public ByteAppender() : this(0)
        {
        }
        public ByteAppender(byte[] buff)
        {
            _Buff = buff;
        }
        public ByteAppender(int len)
        {
            _Buff = new byte[len];
        }
        public byte[] Buff
        {
            get { return _Buff; }
        }
        /// <summary>
        /// Cuts or grows the array to len bytes.
        /// </summary>
        public void Resize(int len)
        {
            Array.Resize(ref _Buff, len);
        }
        public byte[] Clone()
        {
            return (byte[])_Buff.Clone();
        }
        public string GetString
        {
            get { return Encoding.UTF8.GetString(_Buff); }
        }
    }
}
