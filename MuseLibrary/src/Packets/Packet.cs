/*
 * Builds a packet byte by byte: ReadByte stores each byte, and when the count reaches Length the
 * packet marks itself initialised. Marking it initialised runs the subclass's DoInitialisation to
 * decode the fields. The first byte's low nibble decides HasFlags, which subclasses may use to
 * lengthen the packet. A reader then checks HasPostInitialisation and calls PostInitialisation
 * with the shared channel totals.
 */
using System.Collections.Generic;

namespace MuseLibrary.Packets
{
    public abstract class Packet : IPacket
    {
        private bool _isFirstByte = true;
        protected int _length = 0;
        protected bool _isInitialised = false;
        protected List<int> _rawData = new List<int>();
        protected bool _canHaveFlags = true;
        private bool _hasFlags = false;
        protected bool _hasPostInitialisation = false;

        public abstract PacketType Type { get; }

        public void ReadByte(int b)
        {
            _rawData.Add(b);

            if (_isFirstByte)
            {
                _isFirstByte = false;

                // For a type that allows flags, a header such as 0xE3 has non-zero low bits and
                // sets HasFlags.
                if (_canHaveFlags && b.DropLeadingBits(4) != 0)
                    _hasFlags = true;
            }

            // Equality is tested after every byte, so a Length that depends on HasFlags or on
            // earlier bytes is read with the bytes gathered so far.
            if (_rawData.Count == Length)
                IsInitialised = true;
        }

        public virtual int Length
        {
            get
            { 
                // A subclass that neither overrides Length nor sets _length makes this throw,
                // including from inside ReadByte.
                if (_length == 0)
                    throw new System.Exception("Packet's length is not initialised");

                return _length; 
            }
            private set { _length = value; }
        }

        protected virtual void DoInitialisation() { }

        public bool IsInitialised
        {
            get { return _isInitialised; }
            private set
            {
                _isInitialised = value;
                if (_isInitialised) DoInitialisation();
            }
        }

        public List<int> RawData { get { return _rawData; } }

        public bool HasFlags { get { return _hasFlags; } }

        public virtual void PostInitialisation(int[] values) { }
        public bool HasPostInitialisation { get { return _hasPostInitialisation; } }
        public override string ToString()
        {
            return Type.ToString();
        }
    }
}
