// The host's part, and no more: creates a board system, loads packets' settings from XML, starts a
// counter input and deletes the system through the plug-in, printing each result.
using System;
using System.Diagnostics;

using K8055.CGen;
using MalCore;

internal static unsafe class Program
{
    private static void Main()
    {
        // User type 1 makes a board system. The cast reads CardAddress at offset 0x24c, which the
        // system constructor sets to 0, so this line prints 0.
        CMalNode* system = Module1.CreateNode(null, 0, 1);
        Console.WriteLine("CreateNode, user type 1: a system, card address {0}", ((CK8055System*) system)->CardAddress);
        // Any user type other than 1 gives null, so this line prints "no node".
        Console.WriteLine("CreateNode, user type 2: {0}", Module1.CreateNode(null, 0, 2) == null ? "no node" : "a node");

        // The size is the plug-in's struct size, so the allocation has room for the plug-in's
        // fields after the host's part.
        CMalNode* analogIn = NewPacket(sizeof(CK8055PacketAnalogIn), system);
        fixed (char* xml = "<AnalogIn SampleRate=\"50\"/>")
        {
            // The node pointer is the pinned UTF-16 text of the element. It stays valid only
            // inside the fixed block, and a SampleRate of 50 is parsed into the host part's
            // SampleRate.
            Show("LoadAnalogInXml, SampleRate 50", Module1.LoadAnalogInXml((CK8055PacketAnalogIn*) analogIn, (IXMLDOMNode*) xml), analogIn);
        }
        CMalNode* digitalIn = NewPacket(sizeof(CK8055PacketDigitalIn), system);
        fixed (char* xml = "<DigitalIn/>")
        {
            // With no SampleRate attribute the load still succeeds, and the rate keeps the 0 the
            // packet was built with.
            Show("LoadDigitalInXml, no SampleRate", Module1.LoadDigitalInXml((CK8055PacketDigitalIn*) digitalIn, (IXMLDOMNode*) xml), digitalIn);
        }
        fixed (char* xml = "<DigitalIn SampleRate=\"fast\"/>")
        {
            Show("LoadDigitalInXml, SampleRate fast", Module1.LoadDigitalInXml((CK8055PacketDigitalIn*) digitalIn, (IXMLDOMNode*) xml), digitalIn);
        }

        CK8055PacketCounterIn* counterIn = (CK8055PacketCounterIn*) NewPacket(sizeof(CK8055PacketCounterIn), system);
        counterIn->CounterNumber = 2;
        counterIn->DebounceTime = 10;
        // Converts the Stopwatch timestamp into plug-in timer ticks. For example, a timer running
        // at twice Stopwatch.Frequency counts each Stopwatch tick as two timer ticks.
        long now = (long) (Stopwatch.GetTimestamp() * (Module1.GetTimerFrequency() / Stopwatch.Frequency));
        // The rate is still 0 here, so the start fails and leaves StartTime and Interval
        // untouched.
        Console.WriteLine("StartCounterIn, no rate: 0x{0:X8}", Module1.StartCounterIn(counterIn, now));
        fixed (char* xml = "<CounterIn SampleRate=\"100\"/>")
        {
            Module1.MalNodeLoadXml((CMalNode*) counterIn, (IXMLDOMNode*) xml);
        }
        // With a rate of 100, the start sets StartTime to now and Interval to the timer frequency
        // over 100. For example, a 1,000,000 Hz timer gives 10,000 ticks.
        int result = Module1.StartCounterIn(counterIn, now);
        Console.WriteLine("StartCounterIn, rate 100: 0x{0:X8}, start time {1}, interval {2} timer ticks", result, counterIn->StartTime, counterIn->Interval);

        Console.WriteLine("GetPacketValue: 0x{0:X8}", Module1.GetPacketValue(0, null, null, null));
        Console.WriteLine("ExecuteCommand: 0x{0:X8}", Module1.ExecuteCommand(0, 0, 0, null));
        Module1.DeleteSystem(system);
        Console.WriteLine("DeleteSystem: done");
    }

    /// <summary>
    /// A packet as the host makes one: the plug-in's allocation at the packet's size, the host's
    /// part constructed, and the system as its parent.
    /// </summary>
    private static CMalNode* NewPacket(int size, CMalNode* system)
    {
        CMalNode* packet = (CMalNode*) Module1.MalPacketConstruct((CMalPacket*) Module1.@new((uint) size));
        // The parent is set here by hand because the host would normally set it when it links a
        // child to its parent.
        packet->Parent = system;
        return packet;
    }

    private static void Show(string what, int result, CMalNode* packet)
    {
        Console.WriteLine("{0}: 0x{1:X8}, sample rate {2}", what, result, packet->SampleRate);
    }
}
