// Stand-in: the declarations of the host framework's (MalCore) types that the plug-in uses. The
// host's own headers are not on these machines; its functions stand in stubs/MalCore.c.
using System.Runtime.InteropServices;

namespace MalCore
{
    internal struct CNode
    {
    }

    /// <summary>
    /// The host's part of every node: its parent node and its sample rate, as stubs/MalCore.c
    /// lays them out. The host sets the parent when it links a child to its parent.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct CMalNode
    {
        internal CMalNode* Parent;
        internal double SampleRate;
    }

    internal struct CSystem
    {
    }

    internal struct CPacket
    {
    }

    internal struct CMalConfigurationBase
    {
    }

    internal struct CMalConfiguration
    {
    }

    internal struct CMalPacket
    {
    }

    internal struct CMalSystem
    {
    }

    internal struct CNodeArray
    {
    }

    internal enum ET_DATA_TYPE
    {
    }

    internal enum ET_SENSOR_MODE
    {
    }
}
