// Stand-in for the host program's simulator target: its data memory is a little-endian byte
// array, and an address outside it throws. SimByteTarget has only the interface's members;
// SimTarget adds the block SetData/GetData members that the extension finds by reflection.
using System;
using System.Buffers.Binary;
using CPDev.Public;

namespace Stubs
{
    public class SimByteTarget : ICPSim_Target
    {
        public readonly byte[] Memory;

        public SimByteTarget(int size) { Memory = new byte[size]; }

        Span<byte> At(UInt32 address, int length) { return Memory.AsSpan(checked((int)address), length); }

        public void SetDataByte(UInt32 address, byte value) { Memory[address] = value; }
        public void SetDataWord(UInt32 address, UInt16 value) { BinaryPrimitives.WriteUInt16LittleEndian(At(address, 2), value); }
        public void SetDataDWord(UInt32 address, UInt32 value) { BinaryPrimitives.WriteUInt32LittleEndian(At(address, 4), value); }
        public void SetDataLWord(UInt32 address, UInt64 value) { BinaryPrimitives.WriteUInt64LittleEndian(At(address, 8), value); }
        public void SetDataReal(UInt32 address, float value) { BinaryPrimitives.WriteSingleLittleEndian(At(address, 4), value); }
        public void SetDataLReal(UInt32 address, double value) { BinaryPrimitives.WriteDoubleLittleEndian(At(address, 8), value); }
        public byte GetDataByte(UInt32 address) { return Memory[address]; }
        public UInt16 GetDataWord(UInt32 address) { return BinaryPrimitives.ReadUInt16LittleEndian(At(address, 2)); }
        public UInt32 GetDataDWord(UInt32 address) { return BinaryPrimitives.ReadUInt32LittleEndian(At(address, 4)); }
        public UInt64 GetDataLWord(UInt32 address) { return BinaryPrimitives.ReadUInt64LittleEndian(At(address, 8)); }
        public float GetDataReal(UInt32 address) { return BinaryPrimitives.ReadSingleLittleEndian(At(address, 4)); }
        public double GetDataLReal(UInt32 address) { return BinaryPrimitives.ReadDoubleLittleEndian(At(address, 8)); }
    }

    public class SimTarget : SimByteTarget
    {
        public SimTarget(int size) : base(size) { }

        /// <summary>Copies length bytes from buffer[offset] to address; returns the count written.</summary>
        public int SetData(byte[] buffer, UInt32 address, UInt32 offset, UInt32 length)
        {
            Array.Copy(buffer, offset, Memory, address, length);
            return (int)length;
        }

        /// <summary>Fills buffer with length bytes from address; returns the count read.</summary>
        public int GetData(byte[] buffer, UInt32 address, UInt32 length)
        {
            Array.Copy(Memory, address, buffer, 0, length);
            return (int)length;
        }
    }
}
