/*
 * Holds the startup and shutdown state of a mixed managed/native module, together with P/Invoke
 * entry points into an I/O-board driver DLL, a native node/packet/configuration library, the C
 * runtime and Windows APIs. Initialize stores a stage message in a GCHandle kept in the first four
 * bytes of a LanguageSupport block, raises the shared counter bk inside a constrained finally, and
 * then runs gr. If that fails, Cleanup undoes the count and the saved message becomes the text of
 * the load exception. ConstructLanguageSupport must run before Initialize so that the handle
 * exists. DomainUnload does its unload work at most once until Uninitialized is reset, and calls
 * gu when bk drops to zero. The remaining methods act on native objects through raw pointers,
 * reading and writing fields at fixed byte offsets.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Diagnostics;
using System.Security;
using System.Threading;

using K8055.CGen;
using MalCore;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Claimed by DomainUnload through Interlocked.Exchange, so only the first caller that sees 0
    /// does the unload work. It stays 1 until ResetUninitialized puts it back to 0.
    /// FixedAddressValueType keeps each of these statics at one stable address, so native code can
    /// hold a pointer to it.
    /// </summary>
    [FixedAddressValueType]
    internal static int Uninitialized;

    /// <summary>
    /// Only ResetVtablesState writes this field here, returning it to Progress.State.None.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress.State VtablesState;

    [FixedAddressValueType]
    internal static bool IsDefaultDomain;

    [FixedAddressValueType]
    internal static Progress.State NativeState;

    /// <summary>
    /// DomainUnload does nothing while this is 0, so an unload arriving before initialization is
    /// marked complete skips the exit callbacks and the bk decrement.
    /// </summary>
    [FixedAddressValueType]
    internal static int Initialized;

    [FixedAddressValueType]
    internal static Progress.State PerProcessState;

    [FixedAddressValueType]
    internal static Progress.State PerAppDomainState;

    /// <summary>
    /// Capacity, in entries, of the per-appdomain exit list. _initatexit_app_domain sets it to 0x20
    /// when it allocates the buffer.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    [FixedAddressValueType]
    internal static g GlobalLock;

    /// <summary>
    /// Start of the per-appdomain exit list buffer. _initatexit_app_domain points both this and the
    /// end pointer below at the same new block, which marks the list as empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* __onexitbegin_app_domain;

    [FixedAddressValueType]
    internal static unsafe void* __onexitend_app_domain;

    /// <summary>
    /// Calls into the board driver DLL take plain int channel and counter numbers, so the ANSI
    /// character set has no effect on marshalling. StartCounterIn selects a card with
    /// SetCurrentDevice before it issues any counter call.
    /// </summary>
    [DllImport("k8055d.dll", CharSet = CharSet.Ansi)]
    public static extern int SearchDevices();

    [DllImport("k8055d.dll", CharSet = CharSet.Ansi)]
    public static extern void SetCounterDebounceTime(int CounterNr, int DebounceTime);

    [DllImport("k8055d.dll", CharSet = CharSet.Ansi)]
    public static extern int ReadCounter(int CounterNr);

    [DllImport("k8055d.dll", CharSet = CharSet.Ansi)]
    public static extern void ResetCounter(int CounterNr);

    [DllImport("k8055d.dll", CharSet = CharSet.Ansi)]
    public static extern bool ReadDigitalChannel(int Channel);

    [DllImport("k8055d.dll", CharSet = CharSet.Ansi)]
    public static extern void ClearDigitalChannel(int Channel);

    /// <summary>
    /// Selects the card that later driver calls act on. StartCounterIn ignores the int it returns.
    /// </summary>
    [DllImport("k8055d.dll", CharSet = CharSet.Ansi)]
    public static extern int SetCurrentDevice(int lngCardAddress);

    [DllImport("k8055d.dll", CharSet = CharSet.Ansi)]
    public static extern void OutputAnalogChannel(int Channel, int Data);

    [DllImport("k8055d.dll", CharSet = CharSet.Ansi)]
    public static extern int ReadAnalogChannel(int Channel);

    [DllImport("k8055d.dll", CharSet = CharSet.Ansi)]
    public static extern void SetDigitalChannel(int Channel);

    /// <summary>
    /// This declaration has MethodImplOptions.Unmanaged and no DllImport, so the runtime binds it
    /// to native code inside this module rather than to a named DLL. The same applies to
    /// __security_init_cookie below.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    /// <summary>
    /// Win32 Sleep, which blocks the calling thread for the given number of milliseconds.
    /// </summary>
    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    /// <summary>
    /// Initialize calls this overload with the saved stage message and the caught exception. It
    /// passes null as the exception when the thrown object is not an Exception.
    /// </summary>
    [DebuggerStepThrough]
    public static partial void ThrowModuleLoadException(string p0, Exception p1);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void ValidateLanguageSupport();

    /// <summary>
    /// Cleanup calls this with the original load failure and the exception raised while cleaning
    /// up, or null when the cleanup failure is not an Exception.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void ThrowNestedModuleLoadException(Exception p0, Exception p1);

    /// <summary>
    /// InitializeUninitializer passes DomainUnload here so that domain unload triggers the exit
    /// callbacks.
    /// </summary>
    [DebuggerStepThrough]
    public static partial void RegisterModuleUninitializer(EventHandler p0);

    /// <summary>
    /// UninitializeDefaultDomain calls the C runtime's _cexit only while bn is set.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Win32 LocalFree returns null on success and returns the handle it was given on failure.
    /// </summary>
    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* LocalFree(void* p0);

    /// <summary>
    /// The kernel32 critical-section functions all take the same _RTL_CRITICAL_SECTION pointer.
    /// InitializeCriticalSection must come first, Enter and Leave calls must pair up, and
    /// DeleteCriticalSection comes last.
    /// </summary>
    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// timeGetDevCaps fills the caps struct, whose byte size is passed as the second argument.
    /// timeBeginPeriod and timeEndPeriod must be called with matching resolution values, and
    /// timeKillEvent cancels a multimedia timer event by its id.
    /// </summary>
    [DllImport("winmm.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint timeGetDevCaps(timecaps_tag* p0, uint p1);

    [DllImport("winmm.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint timeBeginPeriod(uint p0);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "free", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [DllImport("winmm.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint timeKillEvent(uint p0);

    [DllImport("winmm.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint timeEndPeriod(uint p0);

    [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// ThisCall imports pass their first pointer as the C++ object the native member function runs
    /// on. Every following ThisCall import follows this convention.
    /// </summary>
    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NodeInitialize(CNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort MalNodeGetChildCount(CMalNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CMalNode* MalNodeCreateChild(CMalNode* p0, ushort p1, ushort p2);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MalNodeSetValue(CMalNode* p0, double p1, int p2);

    /// <summary>
    /// char in these signatures is a 16-bit UTF-16 code unit, so char* parameters point to wide
    /// strings.
    /// </summary>
    [DllImport("MalCore.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ParseInteger(char* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int GetErrorNumber();

    /// <summary>
    /// Writes the current timestamp into the long the caller supplies.
    /// </summary>
    [DllImport("MalCore.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void GetTimeStamp(long* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort SystemGetPacketCount(CSystem* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CPacket* SystemGetPacket(CSystem* p0, ushort p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PacketSetData(CPacket* p0, ET_DATA_TYPE p1, byte* p2, ushort p3, ET_SENSOR_MODE p4, double p5, double p6, char* p7);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PacketSetRange(CPacket* p0, char* p1, double p2, double p3);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PacketSetSize(CPacket* p0, ushort p1);

    /// <summary>
    /// Win32 LoadStringW copies the string resource with the given id into a buffer of the given
    /// length in characters. It returns the number of characters copied, or 0 if the resource is
    /// not found.
    /// </summary>
    [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LoadStringW(HINSTANCE__* p0, uint p1, char* p2, int p3);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ConfigurationBaseLoadXml(CMalConfigurationBase* p0, IXMLDOMNode* p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort ConfigurationBaseGetNodeCount(CMalConfigurationBase* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CNode* ConfigurationBaseGetNode(CMalConfigurationBase* p0, ushort p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CSystem* ConfigurationBaseGetSystem(CMalConfigurationBase* p0, ushort p1, ushort p2);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConfigurationBaseDestruct(CMalConfigurationBase* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ConfigurationBaseSaveXml(CMalConfigurationBase* p0, IXMLDOMNode* p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NodeSetName(CNode* p0, char* p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NodeSetState(CNode* p0, int p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NodeStart(CNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NodeGetText(CNode* p0, ushort p1, char* p2);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint NodeGetHandle(CNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NodeStop(CNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint NodeGetType(CNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NodeOpen(CNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NodeClose(CNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NodeReset(CNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void NodeDestruct(CNode* p0);

    /// <summary>
    /// Runs the native constructor on memory the caller provides and returns that same object.
    /// ConfigurationDestruct must be called on it before the memory is released; the other
    /// Construct/Destruct pairs work the same way.
    /// </summary>
    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CMalConfiguration* ConfigurationConstruct(CMalConfiguration* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConfigurationDestruct(CMalConfiguration* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ConfigurationLoad(CMalConfiguration* p0, char* p1, char* p2);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ConfigurationSave(CMalConfiguration* p0, char* p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CopyString(char* p0, char* p1);

    /// <summary>
    /// Binds to the C runtime malloc, so it returns null when allocation fails rather than
    /// throwing. CreateNode checks for that null.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "malloc", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MalNodeLoadXml(CMalNode* p0, IXMLDOMNode* p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MalNodeInitialize(CMalNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint PacketGetHandle(CPacket* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MalPacketInitialize(CMalPacket* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CMalNode* MalNodeCreateNode(CMalNode* p0, ushort p1, ushort p2);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort MalNodeGetNodeCount(CMalNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CNode* MalNodeGetNode(CMalNode* p0, ushort p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MalNodeSetProperty(CMalNode* p0, char* p1, tagVARIANT p2);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MalNodeGetProperty(CMalNode* p0, char* p1, tagVARIANT* p2);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CMalNode* MalNodeGetParent(CMalNode* p0);

    /// <summary>
    /// StartCounterIn divides GetTimerFrequency by this value, after first rejecting any value that
    /// is not positive.
    /// </summary>
    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe double MalNodeGetSampleRate(CMalNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void MalNodeDestruct(CMalNode* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern double GetTimerFrequency();

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MalNodeSaveXml(CMalNode* p0, IXMLDOMNode* p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CMalPacket* MalPacketConstruct(CMalPacket* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void MalPacketDestruct(CMalPacket* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PacketLoadXml(CPacket* p0, IXMLDOMNode* p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* PacketGetName(CPacket* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PacketGetState(CPacket* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MalSystemInitialize(CMalSystem* p0);

    /// <summary>
    /// NodeArrayAdd, GetAt, RemoveAt and GetCount all use ushort indices and counts, so an array
    /// can be addressed up to 65535 entries.
    /// </summary>
    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CNodeArray* NodeArrayConstruct(CNodeArray* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void NodeArrayDestruct(CNodeArray* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NodeArrayRemoveAt(CNodeArray* p0, ushort p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort NodeArrayGetCount(CNodeArray* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NodeArrayAdd(CNodeArray* p0, CNode* p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CNode* NodeArrayGetAt(CNodeArray* p0, ushort p1);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CMalSystem* MalSystemConstruct(CMalSystem* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void MalSystemDestruct(CMalSystem* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint SystemGetHandle(CSystem* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* SystemGetName(CSystem* p0);

    [DllImport("MalCore.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SystemLoadXml(CSystem* p0, IXMLDOMNode* p1);

    /// <summary>
    /// Returns true when __native_dllmain_reason is uint.MaxValue, meaning no DllMain reason has
    /// been recorded, or when __native_vcclrit_reason has been set to anything else. Otherwise it
    /// returns false only when the DllMain reason is 0 or 1 (process detach or attach). For
    /// example, reason 1 with vcclrit still at uint.MaxValue gives false, while reason 2 gives
    /// true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode()
    {
        byte num2;
        if (__native_dllmain_reason == uint.MaxValue)
        {
            num2 = 0;
        }
        else
        {
            num2 = 1;
        }
        if (num2 == 0)
        {
            return true;
        }
        byte num;
        if (__native_vcclrit_reason == uint.MaxValue)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        if (num != 0)
        {
            return true;
        }
        int num3;
        if (__native_dllmain_reason != 1 && __native_dllmain_reason != 0)
        {
            num3 = 1;
        }
        else
        {
            num3 = 0;
        }
        if (num3 == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Ignores cookie and returns 0, with the same void*-to-int shape as UninitializeDefaultDomain.
    /// GC.KeepAlive only boxes a constant and changes no state.
    /// </summary>
    internal static unsafe int DoNothing(void* cookie)
    {
        GC.KeepAlive(0x7fffffff);
        return 0;
    }

    /// <summary>
    /// True when ga() holds and bh is clear, or when gb() holds, bj is clear and
    /// __native_startup_state is still uninitialized. UninitializeDefaultDomain clears bh and bj
    /// and resets that state, which can make this method true again.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        int num;
        if ((ga() && !bh) || ((gb() && !bj) && (__native_startup_state == __enative_startup_state.uninitialized)))
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        if (num == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Setting this to 0 makes DomainUnload skip its work until Initialized is set nonzero again.
    /// </summary>
    internal static void ResetInitialized()
    {
        Initialized = 0;
    }

    /// <summary>
    /// Setting this to 0 lets the next DomainUnload win the Interlocked.Exchange and run the exit
    /// callbacks again.
    /// </summary>
    internal static void ResetUninitialized()
    {
        Uninitialized = 0;
    }

    internal static void ResetIsDefaultDomain()
    {
        IsDefaultDomain = false;
    }

    internal static void ResetPerProcessState()
    {
        PerProcessState = Progress.State.None;
    }

    internal static void ResetNativeState()
    {
        NativeState = Progress.State.None;
    }

    internal static void ResetPerAppDomainState()
    {
        PerAppDomainState = Progress.State.None;
    }

    internal static void ResetVtablesState()
    {
        VtablesState = Progress.State.None;
    }

    /// <summary>
    /// Stores this stage's message in the handle held in t before calling gd(). A later
    /// GetRootText(t) after a failure in gd therefore reports this stage.
    /// </summary>
    internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* t)
    {
        SetRootText((c*) t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        gd();
    }

    /// <summary>
    /// Stores the stage message first, then registers DomainUnload as the handler for unload
    /// events.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(LanguageSupport* t)
    {
        SetRootText((c*) t, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(DomainUnload));
    }

    internal static void UninitializeAppDomain()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// cookie is unused and the result is always 0. The order is: _exit_callback runs first, then
    /// bh is cleared. While bn is set, _cexit runs, the startup state goes back to uninitialized
    /// and bn is cleared. bj is cleared last.
    /// </summary>
    internal static unsafe int UninitializeDefaultDomain(void* cookie)
    {
        _exit_callback();
        bh = false;
        if (bn)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.uninitialized;
            bn = false;
        }
        bj = false;
        return 0;
    }

    /// <summary>
    /// PrePrepareMethod and the reliability contract let this handler run during unload without
    /// failing to prepare. Example: if two domains have initialized, bk is 2. The first unload
    /// takes it to 1 and skips gu; the second takes it to 0 and calls gu after _app_exit_callback.
    /// </summary>
    [PrePrepareMethod, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        if (Initialized != 0 && Interlocked.Exchange(ref Uninitialized, 1) == 0)
        {
            bool flag = Interlocked.Decrement(ref bk) == 0;
            _app_exit_callback();
            if (flag)
            {
                gu();
            }
        }
    }

    /// <summary>
    /// Does the same decrement, app-exit and gu steps as DomainUnload, but without checking
    /// Initialized or Uninitialized, because Initialize only calls it after its own increment. A
    /// failure during cleanup is thrown together with the original one, so neither is lost.
    /// </summary>
    [DebuggerStepThrough, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Cleanup(LanguageSupport* t, Exception innerException)
    {
        try
        {
            bool flag = Interlocked.Decrement(ref bk) == 0;
            UninitializeAppDomain();
            if (flag)
            {
                gu();
            }
        }
        catch (Exception exception)
        {
            ThrowNestedModuleLoadException(innerException, exception);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// The sequence is: set a generic message, count this load in bk, then run gr. Any failure is
    /// turned into a module-load exception carrying whatever message the last stage stored.
    /// </summary>
    [DebuggerStepThrough, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Initialize(LanguageSupport* t)
    {
        bool flag = false;
        // The increment sits in a finally inside a prepared constrained region. A finally block
        // cannot be cut short by a thread abort, so bk is never raised without flag also being
        // set. As a result, Cleanup decrements only when this call has incremented.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetRootText((c*) t, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref bk);
                flag = true;
            }
            gr(t);
        }
        catch (Exception exception)
        {
            // When flag is still false, bk was never incremented, so Cleanup is skipped to avoid
            // an unmatched decrement.
            if (flag)
            {
                Cleanup(t, exception);
            }
            // The message comes from the last SetRootText call on t, so it names the stage that
            // was running when the failure occurred.
            ThrowModuleLoadException(GetRootText((c*) t), exception);
        }
        catch
        {
            if (flag)
            {
                Cleanup(t, null);
            }
            ThrowModuleLoadException(GetRootText((c*) t), null);
        }
    }

    /// <summary>
    /// Must run before Initialize, because SetRootText and GetRootText read a GCHandle from the
    /// first four bytes of t.
    /// </summary>
    internal static unsafe LanguageSupport* ConstructLanguageSupport(LanguageSupport* t)
    {
        AllocateRoot((c*) t);
        return t;
    }

    internal static unsafe void DestructLanguageSupport(LanguageSupport* t)
    {
        FreeRoot((c*) t);
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target and stores its IntPtr value as a 32-bit int in
    /// the first four bytes of t. The returned pointer is the same t.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe c* AllocateRoot(c* t)
    {
        IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
        *((int*) t) = ptr.ToInt32();
        return t;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, so GetRootHandle on the same four bytes returns null
    /// afterwards. A second FreeRoot would convert zero to a GCHandle, which that conversion
    /// rejects with InvalidOperationException.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeRoot(c* t)
    {
        IntPtr ptr = new IntPtr(*((int*) t));
        GCHandle handle = (GCHandle) ptr;
        handle.Free();
        *((int*) t) = 0;
    }

    /// <summary>
    /// Replaces the handle's target with text. The handle owns no copy beyond that reference, and t
    /// is returned so calls can be chained.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe c* SetRootText(c* t, string text)
    {
        IntPtr ptr = new IntPtr(*((int*) t));
        GCHandle handle = (GCHandle) ptr;
        handle.Target = text;
        return t;
    }

    /// <summary>
    /// Returns null if no text was ever set, because AllocateRoot creates the handle with a null
    /// target.
    /// </summary>
    internal static unsafe string GetRootText(c* t)
    {
        IntPtr ptr = new IntPtr(*((int*) t));
        GCHandle handle = (GCHandle) ptr;
        return (string) handle.Target;
    }

    internal static unsafe void RegisterAppDomainExit()
    {
        _atexit_m_appdomain(&hi);
    }

    /// <summary>
    /// Calls hf only when hg() reports false, then checks hg() again, so the result tells whether
    /// the state is present after the attempt.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AllocGlobalLock()
    {
        if (!hg())
        {
            hf();
        }
        return hg();
    }

    /// <summary>
    /// Allocates 0x80 bytes of unmanaged memory and records room for 0x20 entries (0x80 / 4 bytes
    /// per 32-bit function pointer = 32). bv and bu start equal, so the list begins empty. Returns
    /// 1 only if the lock exists; otherwise it returns 0 and allocates nothing.
    /// Marshal.AllocHGlobal throws OutOfMemoryException instead of returning zero.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        bool flag = true;
        int num = 0;
        if (AllocGlobalLock() == flag)
        {
            IntPtr ptr = Marshal.AllocHGlobal(0x80);
            bv = (delegate*<void>*) ptr.ToPointer();
            bu = bv;
            bt = 0x20;
            num = 1;
        }
        return num;
    }

    /// <summary>
    /// Sets up the per-appdomain list the same way: 0x80 bytes and 0x20 entries, with begin equal
    /// to end. It returns 1 whether or not AllocGlobalLock succeeded; the buffer is set up only on
    /// success.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        bool flag = true;
        if (AllocGlobalLock() == flag)
        {
            IntPtr ptr = Marshal.AllocHGlobal(0x80);
            __onexitbegin_app_domain = (delegate*<void>*) ptr.ToPointer();
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 0x20;
        }
        return 1;
    }

    /// <summary>
    /// Reads the first four bytes of t as an unsigned handle value. Zero means no handle and gives
    /// null; any other value is turned back into a GCHandle and returned boxed as a ValueType.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ValueType GetRootHandle(g* t)
    {
        uint num = (uint) *((int*) t);
        if (num != 0)
        {
            IntPtr ptr = new IntPtr(num);
            GCHandle handle = GCHandle.FromIntPtr(ptr);
            return (ValueType) handle;
        }
        return null;
    }

    /// <summary>
    /// The handle of the module that defines ThisModule, which ResolveMethod uses to look up method
    /// tokens.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the pointer value as a metadata method token, resolves it within this module, and
    /// returns the JIT-ready entry point of that method as a native function pointer.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
    {
        IntPtr ptr;
        RuntimeMethodHandle handle;
        ModuleHandle handle2 = GetThisModuleHandle();
        handle = handle2.ResolveMethodHandle((int) methodToken);
        ptr = handle.GetFunctionPointer();
        return (delegate*<void*>) ptr.ToPointer();
    }

    /// <summary>
    /// Returns the COM generic failure HRESULT E_FAIL without writing to any output pointer, so
    /// callers must not read those outputs. ExecuteCommand below behaves the same way.
    /// </summary>
    internal static unsafe int GetPacketValue(uint ulPacketHandle, long* pllActualTimeStamp, ushort* pusDataSize, byte* pucData)
    {
        return unchecked((int) 0x80004005);
    }

    internal static unsafe int ExecuteCommand(uint ulNodeHandle, uint ulCommandId, ushort usDataSize, byte* pucData)
    {
        return unchecked((int) 0x80004005);
    }

    /// <summary>
    /// Exponentiation by squaring on the absolute value of _Y, inverted at the end when _Y is
    /// negative. Example X=3, Y=5 (binary 101): bit set, d=3, X becomes 9; bit clear, X becomes 81;
    /// bit set, d=243, loop ends. Y=0 returns 1.
    /// </summary>
    internal static double PowerInt(double _X, int _Y)
    {
        uint num;
        if (_Y >= 0)
        {
            num = (uint) _Y;
        }
        else
        {
            // For _Y = int.MinValue, the negation wraps back to int.MinValue in an unchecked
            // context, and the cast to uint gives 2147483648, the correct magnitude.
            num = (uint) -_Y;
        }
        double d = 1;
        while (true)
        {
            if ((num & 1) != 0)
            {
                d *= _X;
            }
            num = num >> 1;
            // The loop exits before squaring on the last bit, which saves one multiplication and
            // keeps _X from overflowing to infinity when that square is not needed.
            if (num == 0)
            {
                break;
            }
            _X = _X * _X;
        }
        double num2;
        if (_Y < 0)
        {
            // If d underflowed to 0, this gives positive infinity.
            num2 = 1 / d;
        }
        else
        {
            num2 = d;
        }
        return num2;
    }

    /// <summary>
    /// Creates a node only for usUserType 1; any other value returns null. usClassType and t play
    /// no part in the result. 0x2a8 bytes come from malloc and are passed to je.
    /// </summary>
    internal static unsafe CMalNode* CreateNode(CK8055Configuration* t, ushort usClassType, ushort usUserType)
    {
        if (usUserType != 1)
        {
            return null;
        }
        CK8055System* pObject = (CK8055System*) @new(0x2a8);
        bool flag = false;
        CK8055System* system;
        try
        {
            if (pObject != null)
            {
                system = je(pObject);
                flag = true;
            }
            else
            {
                system = null;
                flag = true;
            }
        }
        finally
        {
            // flag is still false only when je threw, so the raw block is released here in that
            // case and nothing leaks. A null allocation is returned as null, with nothing to free.
            if (!flag)
            {
                delete((void*) pObject);
            }
        }
        return (CMalNode*) system;
    }

    /// <summary>
    /// Any non-negative result from MalNodeLoadXml, including positive success codes, is reported
    /// as 0, and negative HRESULTs pass through unchanged. Example: 1 becomes 0, and E_FAIL stays
    /// E_FAIL.
    /// </summary>
    internal static unsafe int LoadAnalogInXml(CK8055PacketAnalogIn* t, IXMLDOMNode* pXmlNode)
    {
        int num = MalNodeLoadXml((CMalNode*) t, pXmlNode);
        if (num >= 0)
        {
            return 0;
        }
        else
        {
            return num;
        }
    }

    /// <summary>
    /// A sample rate that is not positive is rejected before the division. The packet's fields are
    /// then set: the start time at 0x4a8, the timer ticks per sample at 0x4a0 (a frequency of
    /// 1000000 at rate 100 gives 10000, and the cast truncates 1000/3 to 333), and two doubles at
    /// 0x490 and 0x498 cleared to 0.
    /// </summary>
    internal static unsafe int StartCounterIn(CK8055PacketCounterIn* t, long llTimeStamp)
    {
        if (MalNodeGetSampleRate((CMalNode*) t) <= 0)
        {
            return unchecked((int) 0x80004005);
        }
        *((long*) ((byte*) t + 0x4a8)) = llTimeStamp;
        *((long*) ((byte*) t + 0x4a0)) = (long) (GetTimerFrequency() / MalNodeGetSampleRate((CMalNode*) t));
        *((double*) ((byte*) t + 0x490)) = 0;
        *((double*) ((byte*) t + 0x498)) = 0;
        // The card is selected first, so the debounce and reset calls reach the card whose number
        // is held in the byte at 0x24c of the parent node (0 to 255). The counter number comes
        // from 0x4b0 and the debounce time from the ushort at 0x488. The driver's return values
        // are not checked.
        SetCurrentDevice(*((byte*) MalNodeGetParent((CMalNode*) t) + 0x24c));
        SetCounterDebounceTime(*((int*) ((byte*) t + 0x4b0)), (int) *((ushort*) ((byte*) t + 0x488)));
        ResetCounter(*((int*) ((byte*) t + 0x4b0)));
        return 0;
    }

    /// <summary>
    /// Uses the same result mapping as LoadAnalogInXml: non-negative results from MalNodeLoadXml
    /// become 0, and negative HRESULTs are returned as is.
    /// </summary>
    internal static unsafe int LoadDigitalInXml(CK8055PacketDigitalIn* t, IXMLDOMNode* pXmlNode)
    {
        int num = MalNodeLoadXml((CMalNode*) t, pXmlNode);
        if (num >= 0)
        {
            return 0;
        }
        else
        {
            return num;
        }
    }

    /// <summary>
    /// Treats the untyped pointer as a CK8055System and hands it to jk. Callers must pass an object
    /// of that type.
    /// </summary>
    internal static unsafe void DeleteSystem(void* pObject)
    {
        jk((CK8055System*) pObject);
    }
}
