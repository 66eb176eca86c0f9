using System;
using System.Globalization;
using ProcDCP;
using Stubs;
using TargetExtensions;
using Xunit;

public class ICPSim_TargetExtensionTests
{
    static Variable Var(string type, string value, UInt32 address = 0, int size = 0)
    {
        return new Variable { Type = type, Value = value, Address = address, Size = size };
    }

    /// <summary>
    /// Gives an 8-byte target; blockMembers picks SimTarget with its byte-block SetData/GetData, or
    /// SimByteTarget with only the per-width interface members.
    /// </summary>
    static SimByteTarget Target(bool blockMembers) { return blockMembers ? new SimTarget(8) : new SimByteTarget(8); }

    [Fact]
    public void SetDataWritesTheParsedValue()
    {
        var target = new SimTarget(8);
        Assert.True(target.SetData(Var("UINT", "4660", 2)));
        // 4660 is 0x1234, stored low byte first at address 2, so bytes 2 and 3 read 34 12 and the
        // neighbours stay zero.
        Assert.Equal(new byte[] { 0, 0, 0x34, 0x12, 0 }, target.Memory[..5]);
    }

    [Fact]
    public void GetDataReadsTheValueAsText()
    {
        var target = new SimTarget(8);
        target.SetDataDWord(4, 123456);
        var v = Var("udint", null, 4);
        Assert.True(target.GetData(v));
        Assert.Equal("123456", v.Value);
    }

    [Theory]
    [InlineData("SINT", "-1", "FF")]
    [InlineData("INT", "-2", "FEFF")]
    [InlineData("DINT", "-2", "FEFFFFFF")]
    [InlineData("LINT", "-2", "FEFFFFFFFFFFFFFF")]
    public void SignedTypesAreStoredAsTwosComplementAndReadBackSigned(string type, string text, string hex)
    {
        var target = new SimTarget(8);
        Assert.True(target.SetData(Var(type, text)));
        // hex.Length / 2 is the type's width in bytes; for example, INT -2 is 0xFFFE, stored
        // little-endian as FE FF.
        Assert.Equal(hex, Convert.ToHexString(target.Memory, 0, hex.Length / 2));
        var v = Var(type, null);
        Assert.True(target.GetData(v));
        Assert.Equal(text, v.Value);
    }

    [Theory]
    [InlineData("REAL")]
    [InlineData("LREAL")]
    public void RealTextUsesADotWhateverTheCulture(string type)
    {
        var saved = CultureInfo.CurrentCulture;
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        // With a comma separator, culture-dependent formatting would turn 1.5 into "1,5"; the
        // finally restores the culture for later tests.
        CultureInfo.CurrentCulture = comma;
        try
        {
            var target = new SimTarget(8);
            Assert.True(target.SetData(Var(type, "1.5")));
            var v = Var(type, null);
            Assert.True(target.GetData(v));
            Assert.Equal("1.5", v.Value);
        }
        finally { CultureInfo.CurrentCulture = saved; }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BlockTypesTravelAsBase64(bool blockMembers)
    {
        var target = Target(blockMembers);
        Assert.True(target.SetData(Var("STRING", "AQID", 1, 3)));
        Assert.Equal(new byte[] { 0, 1, 2, 3, 0 }, target.Memory[..5]);
        var v = Var("STRING", null, 1, 3);
        Assert.True(target.GetData(v));
        Assert.Equal("AQID", v.Value);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BlockLongerThanSizeWritesOnlySizeBytesAndFails(bool blockMembers)
    {
        var target = Target(blockMembers);
        // The Base64 text holds four bytes but Size is 2, so only the first two land in memory and
        // SetData reports false.
        Assert.False(target.SetData(Var("STRING", "AQIDBA==", 0, 2)));
        Assert.Equal(new byte[] { 1, 2, 0, 0 }, target.Memory[..4]);
    }

    [Fact]
    public void BadTextOrAddressOutsideMemoryFails()
    {
        var target = new SimTarget(4);
        Assert.False(target.SetData(Var("INT", "abc")));
        // Address 3 in a 4-byte memory leaves one of the two bytes an INT needs, so the write
        // returns false rather than throwing.
        Assert.False(target.SetData(Var("INT", "1", 3)));
        // Address 2 plus Size 4 runs past the end of the 4-byte memory.
        Assert.False(target.GetData(Var("STRING", null, 2, 4)));
    }
}
