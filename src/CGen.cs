using System.Runtime.InteropServices;

namespace K8055.CGen
{
    /// <summary>
    /// The plug-in's configuration, whose node factory is Module1.CreateNode.
    /// </summary>
    internal struct CK8055Configuration
    {
    }

    /// <summary>
    /// A board system node: the host's part, then the card address of its board.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 0x2a8)]
    internal struct CK8055System
    {
        [FieldOffset(0x24c)]
        internal byte CardAddress;
    }

    /// <summary>
    /// An analog-in packet: the host's part alone.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 0x488)]
    internal struct CK8055PacketAnalogIn
    {
    }

    /// <summary>
    /// A digital-in packet: the host's part alone.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 0x488)]
    internal struct CK8055PacketDigitalIn
    {
    }

    /// <summary>
    /// A counter-in packet: the host's part, then the counter's own fields, which StartCounterIn
    /// reads and sets. The two doubles at 0x490 and 0x498 are zeroed at the start.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 0x4b8)]
    internal struct CK8055PacketCounterIn
    {
        [FieldOffset(0x488)]
        internal ushort DebounceTime;

        /// <summary>The sampling interval in timer ticks.</summary>
        [FieldOffset(0x4a0)]
        internal long Interval;

        [FieldOffset(0x4a8)]
        internal long StartTime;

        [FieldOffset(0x4b0)]
        internal int CounterNumber;
    }
}
