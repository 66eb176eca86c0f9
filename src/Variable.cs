using System;

namespace ProcDCP
{
    /// <summary>
    /// A variable of the program: its IEC type name, its value as text, its address in the
    /// target's data memory and, for block types, its size in bytes.
    /// </summary>
    public class Variable
    {
        public string Type { get; set; }
        public string Value { get; set; }
        public UInt32 Address { get; set; }
        public int Size { get; set; }
    }
}
