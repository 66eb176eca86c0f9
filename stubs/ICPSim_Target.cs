// Stand-in for the host program's virtual-machine target interface, which the library's caller
// hands in: only the members that the extension calls.
using System;

namespace CPDev.Public
{
    public interface ICPSim_Target
    {
        void SetDataByte(UInt32 address, byte value);
        void SetDataWord(UInt32 address, UInt16 value);
        void SetDataDWord(UInt32 address, UInt32 value);
        void SetDataLWord(UInt32 address, UInt64 value);
        void SetDataReal(UInt32 address, float value);
        void SetDataLReal(UInt32 address, double value);
        byte GetDataByte(UInt32 address);
        UInt16 GetDataWord(UInt32 address);
        UInt32 GetDataDWord(UInt32 address);
        UInt64 GetDataLWord(UInt32 address);
        float GetDataReal(UInt32 address);
        double GetDataLReal(UInt32 address);
    }
}
