/*
 * Converts between the text form of a Variable's value and the typed memory of a simulated target.
 * SetData parses v.Value according to the type named by v.Type and writes it at v.Address; GetData
 * reads from that address and stores the text back into v.Value. Both choose the access width from
 * the type, move signed values through the same-width unsigned accessor, and handle any other type
 * as a raw byte block carried as Base64. Parse, decode and target errors are caught and reported
 * as a false result.
 */
using ProcDCP;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace TargetExtensions
{
    public static class ICPSim_TargetExtension
    {
        public static bool SetData(this CPDev.Public.ICPSim_Target vmtarget, Variable v)
        {
            try
            {
                switch (CPType.Parse(v.Type))
                {
                    case CPTypes.BOOL:
                    case CPTypes.BYTE:
                    case CPTypes.USINT:  vmtarget.SetDataByte(v.Address, byte.Parse(v.Value)); break;
                    case CPTypes.SINT: vmtarget.SetDataByte(v.Address, (byte)sbyte.Parse(v.Value)); break;
                    // Signed values are parsed at their own width and then bit-cast, so "-1"
                    // becomes 65535 before it is written as a word.
                    case CPTypes.INT: vmtarget.SetDataWord(v.Address, (UInt16)Int16.Parse(v.Value)); break;
                    case CPTypes.UINT: case CPTypes.WORD: vmtarget.SetDataWord(v.Address, UInt16.Parse(v.Value)); break;
                    case CPTypes.UDINT: case CPTypes.DWORD: case CPTypes.TIME: case CPTypes.TIME_OF_DAY: case CPTypes.TOD: vmtarget.SetDataDWord(v.Address, UInt32.Parse(v.Value)); break;
                    case CPTypes.DINT: case CPTypes.DATE_AND_TIME: vmtarget.SetDataDWord(v.Address, (UInt32)Int32.Parse(v.Value)); break;
                    case CPTypes.ULINT: case CPTypes.LWORD: case CPTypes.UINT64: vmtarget.SetDataLWord(v.Address, UInt64.Parse(v.Value)); break;
                    case CPTypes.LINT: vmtarget.SetDataLWord(v.Address, (UInt64)Int64.Parse(v.Value)); break;
                    // The invariant format makes "1.5" parse the same way under any current
                    // culture.
                    case CPTypes.REAL: vmtarget.SetDataReal(v.Address, float.Parse(v.Value, NumberFormatInfo.InvariantInfo)); break;
                    case CPTypes.LREAL: vmtarget.SetDataLReal(v.Address, double.Parse(v.Value, NumberFormatInfo.InvariantInfo)); break;
                    default:
                        // Any unlisted type is treated as a byte block; malformed Base64 throws
                        // here and ends up as false.
                        Byte[] b = Convert.FromBase64String(v.Value);
                        // The method is looked up by name on the runtime type; if that name is
                        // overloaded, GetMethod throws and the result is false.
                        var blockSetData = vmtarget.GetType().GetMethod("SetData");
                        int siz;
                        if (blockSetData != null)
                        {
                            // The arguments are the buffer, the address, offset 0 and a count
                            // capped at v.Size. The result is true only when the whole decoded
                            // buffer was written: 10 decoded bytes with v.Size 8 writes 8 bytes
                            // and returns false.
                            siz = (int)blockSetData.Invoke(vmtarget, new object[] { b, v.Address, 0u, (UInt32)Math.Min(b.Length, v.Size) });
                            return b.Length == siz;
                        }
                        else
                        {
                            // Without a block SetData, each decoded byte is written one at a time,
                            // capped at v.Size like the block branch.
                            for (siz = 0; siz < Math.Min(b.Length, v.Size); siz++)
                                vmtarget.SetDataByte((UInt32)(v.Address + siz), b[siz]);
                            return b.Length == siz;
                        }
                }
                // Only the scalar cases reach this point.
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool GetData(this CPDev.Public.ICPSim_Target vmtarget, Variable v)
        {
            // A new NumberFormatInfo is culture-independent, so REAL text uses '.' and matches the
            // invariant parse in SetData.
            NumberFormatInfo realFormat = new NumberFormatInfo();
            realFormat.NumberDecimalDigits = 6;
            try
            {
                switch (CPType.Parse(v.Type))
                {
                    case CPTypes.BOOL:
                    case CPTypes.BYTE:
                    case CPTypes.USINT: v.Value = vmtarget.GetDataByte(v.Address).ToString(); break;
                    // The byte is reinterpreted as signed, so a stored 255 reads back as "-1".
                    case CPTypes.SINT: v.Value = ((sbyte)vmtarget.GetDataByte(v.Address)).ToString(); break;
                    case CPTypes.INT: v.Value = ((Int16)vmtarget.GetDataWord(v.Address)).ToString(); break;
                    case CPTypes.UINT: 
                    case CPTypes.WORD: v.Value = vmtarget.GetDataWord(v.Address).ToString(); break;
                    case CPTypes.UDINT:
                    case CPTypes.DWORD:
                    case CPTypes.TIME:
                    case CPTypes.TIME_OF_DAY:
                    case CPTypes.TOD: v.Value = vmtarget.GetDataDWord(v.Address).ToString(); break;
                    case CPTypes.DINT:
                    case CPTypes.DATE_AND_TIME: v.Value = ((int)vmtarget.GetDataDWord(v.Address)).ToString(); break;
                    case CPTypes.ULINT:
                    case CPTypes.LWORD:
                    case CPTypes.UINT64: v.Value = vmtarget.GetDataLWord(v.Address).ToString(); break;
                    case CPTypes.LINT: v.Value = ((long)vmtarget.GetDataLWord(v.Address)).ToString(); break;
                    case CPTypes.REAL: v.Value = vmtarget.GetDataReal(v.Address).ToString(realFormat); break;
                    case CPTypes.LREAL: v.Value = vmtarget.GetDataLReal(v.Address).ToString(NumberFormatInfo.InvariantInfo); break;
                    default:
                        // The buffer length is v.Size, so a zero size yields an empty Base64
                        // string and a true result.
                        Byte[] b = new Byte[v.Size];
                        var blockGetData = vmtarget.GetType().GetMethod("GetData");
                        int siz;
                        if (blockGetData != null)
                        {
                            // The block read is asked for v.Size bytes, and its returned count
                            // decides success.
                            siz = (int)blockGetData.Invoke(vmtarget, new object[] { b, v.Address, (UInt32)v.Size });
                            v.Value = Convert.ToBase64String(b);
                            return b.Length == siz;
                        }
                        else
                        {
                            // The byte loop always runs to v.Size, so the length check below fails
                            // only if an exception is thrown first, which is caught.
                            for (siz = 0; siz < v.Size; siz++)
                                b[siz] = vmtarget.GetDataByte((UInt32)(v.Address + siz));
                            v.Value = Convert.ToBase64String(b);
                            return b.Length == siz;
                        }
                }
                return true;
            }
            catch
            {
                // Every exception inside the switch, including a failed CPType.Parse, is reported
                // as false, and v.Value is left unchanged.
                return false;
            }
        }
    }
}
