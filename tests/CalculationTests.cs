/*
 * Checks that PowerInt handles positive, zero, negative and int.MinValue exponents, and that
 * GetPacketValue and ExecuteCommand return 0x80004005 without writing through their pointers.
 */
using Xunit;

public unsafe class CalculationTests
{
    [Fact]
    public void PowerIntTakesEveryBitOfTheExponent()
    {
        Assert.Equal(243, Module1.PowerInt(3, 5));
        Assert.Equal(1, Module1.PowerInt(0, 0));
        // A negative exponent gives the reciprocal: 2^-3 is 1/8, which is 0.125.
        Assert.Equal(0.125, Module1.PowerInt(2, -3));
        // int.MinValue's magnitude is 2^31, an even power.
        Assert.Equal(1, Module1.PowerInt(-1, int.MinValue));
    }

    [Fact]
    public void PacketValuesAndCommandsAreNotSupported()
    {
        long timeStamp = 7;
        ushort dataSize = 9;
        byte data = 11;
        Assert.Equal(unchecked((int) 0x80004005), Module1.GetPacketValue(1, &timeStamp, &dataSize, &data));
        Assert.Equal(unchecked((int) 0x80004005), Module1.ExecuteCommand(1, 2, 1, &data));
        // The stored 7, 9 and 11 are still there, so a failing call leaves every output as it was.
        Assert.Equal(7, timeStamp);
        Assert.Equal(9, dataSize);
        Assert.Equal(11, data);
    }
}
