// Stand-in for UnityEngine.Networking's legacy UNet: NetworkBehaviour and a MemoryStream-backed NetworkWriter/NetworkReader.
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        private uint m_DirtyBits;

        // No session runs here: the object is neither server, client nor local player.
        public bool isServer { get { return false; } }
        public bool isClient { get { return false; } }
        public bool isLocalPlayer { get { return false; } }
        public bool hasAuthority { get { return false; } }

        public uint syncVarDirtyBits { get { return m_DirtyBits; } }

        public void SetDirtyBit(uint dirtyBit)
        {
            m_DirtyBits |= dirtyBit;
        }

        public void ClearAllDirtyBits()
        {
            m_DirtyBits = 0;
        }

        // This base has no synchronised variables: it writes nothing and says so.
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            return false;
        }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }
    }

    public class NetworkWriter
    {
        private readonly MemoryStream m_Stream = new MemoryStream();
        private readonly BinaryWriter m_Writer;

        public NetworkWriter()
        {
            m_Writer = new BinaryWriter(m_Stream, Encoding.UTF8, true);
        }

        public short Position { get { return (short)m_Stream.Position; } }

        public void SeekZero()
        {
            m_Stream.SetLength(0);
        }

        public byte[] ToArray()
        {
            return m_Stream.ToArray();
        }

        public byte[] AsArray()
        {
            return m_Stream.ToArray();
        }

        public void Write(bool value) { m_Writer.Write(value); }
        public void Write(byte value) { m_Writer.Write(value); }
        public void Write(sbyte value) { m_Writer.Write(value); }
        public void Write(char value) { m_Writer.Write(value); }
        public void Write(short value) { m_Writer.Write(value); }
        public void Write(ushort value) { m_Writer.Write(value); }
        public void Write(int value) { m_Writer.Write(value); }
        public void Write(uint value) { m_Writer.Write(value); }
        public void Write(long value) { m_Writer.Write(value); }
        public void Write(ulong value) { m_Writer.Write(value); }
        public void Write(float value) { m_Writer.Write(value); }
        public void Write(double value) { m_Writer.Write(value); }
        public void Write(string value) { m_Writer.Write(value ?? string.Empty); }
        public void Write(Vector2 value) { Write(value.x); Write(value.y); }
        public void Write(Vector3 value) { Write(value.x); Write(value.y); Write(value.z); }
        public void Write(Vector4 value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
        public void Write(Quaternion value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
        public void Write(Color value) { Write(value.r); Write(value.g); Write(value.b); Write(value.a); }
    }

    public class NetworkReader
    {
        private readonly BinaryReader m_Reader;

        public NetworkReader() : this(new byte[0])
        {
        }

        public NetworkReader(byte[] buffer)
        {
            m_Reader = new BinaryReader(new MemoryStream(buffer ?? new byte[0], false), Encoding.UTF8);
        }

        public NetworkReader(NetworkWriter writer) : this(writer.ToArray())
        {
        }

        public uint Position { get { return (uint)m_Reader.BaseStream.Position; } }
        public int Length { get { return (int)m_Reader.BaseStream.Length; } }

        public void SeekZero()
        {
            m_Reader.BaseStream.Position = 0;
        }

        public bool ReadBoolean() { return m_Reader.ReadBoolean(); }
        public byte ReadByte() { return m_Reader.ReadByte(); }
        public sbyte ReadSByte() { return m_Reader.ReadSByte(); }
        public char ReadChar() { return m_Reader.ReadChar(); }
        public short ReadInt16() { return m_Reader.ReadInt16(); }
        public ushort ReadUInt16() { return m_Reader.ReadUInt16(); }
        public int ReadInt32() { return m_Reader.ReadInt32(); }
        public uint ReadUInt32() { return m_Reader.ReadUInt32(); }
        public long ReadInt64() { return m_Reader.ReadInt64(); }
        public ulong ReadUInt64() { return m_Reader.ReadUInt64(); }
        public float ReadSingle() { return m_Reader.ReadSingle(); }
        public double ReadDouble() { return m_Reader.ReadDouble(); }
        public string ReadString() { return m_Reader.ReadString(); }
        public Vector2 ReadVector2() { return new Vector2(ReadSingle(), ReadSingle()); }
        public Vector3 ReadVector3() { return new Vector3(ReadSingle(), ReadSingle(), ReadSingle()); }
        public Vector4 ReadVector4() { return new Vector4(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }
        public Quaternion ReadQuaternion() { return new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }
        public Color ReadColor() { return new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }
    }
}
