/*
 * Tests the plug-in's node functions on packets built the way the host builds them: CreateNode's
 * user types, loading analog-in and digital-in sample rates from XML text, and starting a
 * counter-in. Results are compared with the codes in E_FAIL, E_POINTER and E_INVALIDARG. The
 * packet fields are checked for what a successful call sets and what a failed call leaves alone.
 */
using K8055.CGen;
using MalCore;
using Xunit;

public unsafe class NodeTests
{
    private const int E_FAIL = unchecked((int) 0x80004005);
    private const int E_POINTER = unchecked((int) 0x80004003);
    private const int E_INVALIDARG = unchecked((int) 0x80070057);

    /// <summary>
    /// A packet as the host makes one: the plug-in's allocation, the host's part constructed, and
    /// a board system as its parent.
    /// </summary>
    private static CMalNode* NewPacket(int size)
    {
        CMalNode* packet = (CMalNode*) Module1.MalPacketConstruct((CMalPacket*) Module1.@new((uint) size));
        // Each packet gets a new board system as its parent, so no two tests share a system.
        packet->Parent = Module1.CreateNode(null, 0, 1);
        return packet;
    }

    [Fact]
    public void OnlyUserTypeOneCreatesABoardSystem()
    {
        // The second argument, 7 here, does not stop user type 1 from creating a system.
        CMalNode* system = Module1.CreateNode(null, 7, 1);
        Assert.True(system != null);
        Assert.Equal(0, ((CK8055System*) system)->CardAddress);
        Assert.Equal(0, system->SampleRate);
        Module1.DeleteSystem(system);
        Assert.True(Module1.CreateNode(null, 1, 2) == null);
        Assert.True(Module1.CreateNode(null, 1, 0) == null);
    }

    [Fact]
    public void AnalogInLoadsItsRateAndPassesErrorsOn()
    {
        CMalNode* packet = NewPacket(sizeof(CK8055PacketAnalogIn));
        // Single-quoted attributes and attributes other than SampleRate do not stop the rate from
        // loading.
        fixed (char* xml = "<AnalogIn Name='a' SampleRate='25.5'/>")
        {
            Assert.Equal(0, Module1.LoadAnalogInXml((CK8055PacketAnalogIn*) packet, (IXMLDOMNode*) xml));
        }
        Assert.Equal(25.5, packet->SampleRate);
        fixed (char* xml = "<AnalogIn SampleRate=\"25 Hz\"/>")
        {
            // A rate with trailing text fails as a whole: the call returns E_INVALIDARG and the
            // 25.5 loaded earlier stays.
            Assert.Equal(E_INVALIDARG, Module1.LoadAnalogInXml((CK8055PacketAnalogIn*) packet, (IXMLDOMNode*) xml));
        }
        Assert.Equal(25.5, packet->SampleRate);
    }

    [Fact]
    public void DigitalInWithoutARateSucceedsAndPassesErrorsOn()
    {
        CMalNode* packet = NewPacket(sizeof(CK8055PacketDigitalIn));
        // Rate is not SampleRate, so no rate is loaded. The call still returns 0, and the rate
        // keeps the 0 that the newly built packet holds.
        fixed (char* xml = "<DigitalIn Rate=\"5\"></DigitalIn>")
        {
            Assert.Equal(0, Module1.LoadDigitalInXml((CK8055PacketDigitalIn*) packet, (IXMLDOMNode*) xml));
        }
        Assert.Equal(0, packet->SampleRate);
        // A null node pointer gives E_POINTER.
        Assert.Equal(E_POINTER, Module1.LoadDigitalInXml((CK8055PacketDigitalIn*) packet, null));
    }

    [Fact]
    public void CounterInStartsOnlyWithARate()
    {
        CK8055PacketCounterIn* packet = (CK8055PacketCounterIn*) NewPacket(sizeof(CK8055PacketCounterIn));
        packet->CounterNumber = 2;
        packet->DebounceTime = 10;
        // The -1 values and the doubles 3 and 4 are markers that show which fields a failed start
        // leaves alone and a successful one overwrites.
        packet->StartTime = -1;
        packet->Interval = -1;
        *((double*) ((byte*) packet + 0x490)) = 3;
        *((double*) ((byte*) packet + 0x498)) = 4;

        // With the sample rate still 0, the start returns E_FAIL and leaves every marker in place.
        Assert.Equal(E_FAIL, Module1.StartCounterIn(packet, 1000));
        Assert.Equal(-1, packet->StartTime);
        Assert.Equal(-1, packet->Interval);
        Assert.Equal(3, *((double*) ((byte*) packet + 0x490)));

        ((CMalNode*) packet)->SampleRate = 400;
        // At a rate of 400, the start stores the given time and sets Interval to the timer
        // frequency divided by 400, truncated, so a 1,000,000 Hz timer gives 2,500 ticks. It also
        // zeroes both doubles.
        Assert.Equal(0, Module1.StartCounterIn(packet, 1000));
        Assert.Equal(1000, packet->StartTime);
        Assert.Equal((long) (Module1.GetTimerFrequency() / 400), packet->Interval);
        Assert.Equal(0, *((double*) ((byte*) packet + 0x490)));
        Assert.Equal(0, *((double*) ((byte*) packet + 0x498)));
    }
}
