using System;

namespace ProcDCP
{
    /// <summary>
    /// The IEC types with a fixed layout in data memory; OTHER stands for every other type
    /// (STRING, an array, a structure), which travels as a block of bytes.
    /// </summary>
    public enum CPTypes
    {
        OTHER, BOOL, BYTE, USINT, SINT, INT, UINT, WORD, UDINT, DWORD, TIME, TIME_OF_DAY, TOD,
        DINT, DATE_AND_TIME, ULINT, LWORD, UINT64, LINT, REAL, LREAL
    }

    public static class CPType
    {
        /// <summary>
        /// Maps a type name, in any case, to its CPTypes member; a name that is not listed gives
        /// OTHER.
        /// </summary>
        public static CPTypes Parse(string name)
        {
            foreach (CPTypes t in Enum.GetValues(typeof(CPTypes)))
                if (string.Equals(t.ToString(), name, StringComparison.OrdinalIgnoreCase))
                    return t;
            return CPTypes.OTHER;
        }
    }
}
