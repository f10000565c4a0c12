using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using K8055.CGen;
using MalCore;

internal partial class Module1
{
    // uint.MaxValue marks a reason as unset: no DllMain runs here.
    [FixedAddressValueType]
    internal static uint __native_dllmain_reason = uint.MaxValue;

    [FixedAddressValueType]
    internal static uint __native_vcclrit_reason = uint.MaxValue;

    // No native start-up runs under Mono, so this stays uninitialized and bn false.
    [FixedAddressValueType]
    internal static __enative_startup_state __native_startup_state;

    // bh: the per-process start-up has run; bj: the native one has; bn: the C runtime was started.
    [FixedAddressValueType]
    internal static bool bh;

    [FixedAddressValueType]
    internal static bool bj;

    [FixedAddressValueType]
    internal static bool bn;

    // bk counts the domains that started.
    [FixedAddressValueType]
    internal static int bk;

    // The process exit list: bv its start, bu its end, bt its size.
    [FixedAddressValueType]
    internal static unsafe void* bv;

    [FixedAddressValueType]
    internal static unsafe void* bu;

    [FixedAddressValueType]
    internal static uint bt;

    /// <summary>
    /// The module's start: the host's first call into the module runs it.
    /// </summary>
    static unsafe Module1()
    {
        if (IsSafeForManagedCode())
        {
            LanguageSupport languageSupport;
            ConstructLanguageSupport(&languageSupport);
            try
            {
                Initialize(&languageSupport);
            }
            finally
            {
                DestructLanguageSupport(&languageSupport);
            }
        }
    }

    /// <summary>
    /// The start-up proper. Each stage first names itself in the root text, so that a failure's
    /// exception says where start-up stopped.
    /// </summary>
    internal static unsafe void gr(LanguageSupport* t)
    {
        SetRootText((c*) t, "The C++ module failed to load while resetting its state.\n");
        ResetInitialized();
        ResetUninitialized();
        ResetIsDefaultDomain();
        ResetPerProcessState();
        ResetNativeState();
        ResetPerAppDomainState();
        ResetVtablesState();
        SetRootText((c*) t, "The C++ module failed to load while checking for the default appdomain.\n");
        IsDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();
        if (IsDefaultDomain)
        {
            InitializeDefaultAppDomain(t);
        }
        SetRootText((c*) t, "The C++ module failed to load during appdomain initialization.\n");
        PerAppDomainState = Progress.State.Started;
        _initatexit_app_domain();
        RegisterAppDomainExit();
        PerAppDomainState = Progress.State.Completed;
        Initialized = 1;
        InitializeUninitializer(t);
    }

    /// <summary>
    /// The once-per-process work: the process exit list.
    /// </summary>
    internal static void gd()
    {
        if (NeedsInitialization())
        {
            _initatexit_m();
            bh = true;
        }
    }

    /// <summary>
    /// The module has per-process start-up work: its process exit list.
    /// </summary>
    internal static bool ga()
    {
        return true;
    }

    /// <summary>
    /// The module has no native start-up work: none runs under Mono.
    /// </summary>
    internal static bool gb()
    {
        return false;
    }

    internal static unsafe void gu()
    {
        if (bh || bj)
        {
            UninitializeDefaultDomain(null);
        }
    }

    internal static unsafe void hf()
    {
        fixed (g* t = &GlobalLock)
        {
            *((int*) t) = GCHandle.ToIntPtr(GCHandle.Alloc(new object())).ToInt32();
        }
    }

    internal static unsafe bool hg()
    {
        fixed (g* t = &GlobalLock)
        {
            return GetRootHandle(t) != null;
        }
    }

    internal static unsafe void hi()
    {
        fixed (g* t = &GlobalLock)
        {
            GCHandle.FromIntPtr(new IntPtr(*((int*) t))).Free();
            *((int*) t) = 0;
        }
    }

    /// <summary>
    /// Appends f to the app-domain exit list under the global lock. The list's size counts the
    /// 4-byte slots that _initatexit_app_domain reserves, and an entry takes a pointer's width,
    /// so the list doubles when the next entry would not fit.
    /// </summary>
    internal static unsafe void _atexit_m_appdomain(delegate*<void> f)
    {
        GCHandle handle;
        fixed (g* t = &GlobalLock)
        {
            handle = (GCHandle) GetRootHandle(t);
        }
        lock (handle.Target)
        {
            long used = (byte*) __onexitend_app_domain - (byte*) __onexitbegin_app_domain;
            if (used + sizeof(void*) > __exit_list_size_app_domain * 4L)
            {
                __exit_list_size_app_domain *= 2;
                IntPtr ptr = Marshal.ReAllocHGlobal((IntPtr) __onexitbegin_app_domain, (IntPtr) (__exit_list_size_app_domain * 4L));
                __onexitbegin_app_domain = ptr.ToPointer();
                __onexitend_app_domain = (byte*) __onexitbegin_app_domain + used;
            }
            *((void**) __onexitend_app_domain) = f;
            __onexitend_app_domain = (void**) __onexitend_app_domain + 1;
        }
    }

    internal static unsafe void _app_exit_callback()
    {
        RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);
    }

    internal static unsafe void _exit_callback()
    {
        RunExitList(ref bv, ref bu);
    }

    /// <summary>
    /// Calls an exit list's entries, the last registered first, then frees the list.
    /// </summary>
    private static unsafe void RunExitList(ref void* begin, ref void* end)
    {
        for (void** entry = (void**) end; entry > (void**) begin; )
        {
            entry--;
            ((delegate*<void>) *entry)();
        }
        Marshal.FreeHGlobal((IntPtr) begin);
        begin = null;
        end = null;
    }

    /// <summary>
    /// Joins the teardown to the domain's unload and the process's exit; DomainUnload's own guard
    /// lets the first of them alone tear down.
    /// </summary>
    public static partial void RegisterModuleUninitializer(EventHandler p0)
    {
        AppDomain.CurrentDomain.DomainUnload += p0;
        AppDomain.CurrentDomain.ProcessExit += p0;
    }

    public static partial void ThrowModuleLoadException(string p0, Exception p1)
    {
        throw new ModuleLoadException(p0, p1);
    }

    /// <summary>
    /// Constructs a board system in the block that CreateNode allocated: the host's part, then the
    /// card address, 0 at first.
    /// </summary>
    internal static unsafe CK8055System* je(CK8055System* t)
    {
        MalSystemConstruct((CMalSystem*) t);
        t->CardAddress = 0;
        return t;
    }

    internal static unsafe void jk(CK8055System* t)
    {
        MalSystemDestruct((CMalSystem*) t);
        delete(t);
    }
}
