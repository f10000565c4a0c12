/*
 * Tests the start-up state that Module1's static constructor builds: the domain count bk, the
 * process and app-domain exit lists, and the global lock. DomainUnload tears this state down, and
 * Start builds it again by rerunning the constructor through reflection. This keeps the shared
 * static state in its started shape at the end of each test.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>
/// The module's start-up and unload. Each test leaves the module started again, through its own
/// start (Module1's static constructor).
/// </summary>
public unsafe class ModuleStartTests
{
    private static void Start()
    {
        // Invoking the type initializer through reflection runs it again even though the runtime
        // has already run it. Anything it throws arrives wrapped in a TargetInvocationException.
        typeof(Module1).TypeInitializer.Invoke(null, null);
    }

    [Fact]
    public void StartUpHasRunByTheFirstCall()
    {
        Assert.Equal(1, Module1.Initialized);
        Assert.True(Module1.IsDefaultDomain);
        Assert.Equal(1, Module1.bk);
        Assert.True(Module1.bv != null);
        Assert.True(Module1.__onexitbegin_app_domain != null);
        // After start-up the app-domain exit list holds one entry, so its end is one pointer past
        // its start.
        Assert.True(Module1.__onexitend_app_domain == (void**) Module1.__onexitbegin_app_domain + 1);
        Assert.True(Module1.hg());
    }

    [Fact]
    public void DomainUnloadTearsDownOnce()
    {
        Module1.DomainUnload(null, EventArgs.Empty);
        Assert.Equal(0, Module1.bk);
        Assert.True(Module1.__onexitbegin_app_domain == null && Module1.__onexitend_app_domain == null);
        Assert.True(Module1.bv == null && Module1.bu == null);
        Assert.False(Module1.hg());
        Assert.False(Module1.bh);

        // A second unload has nothing left to undo and leaves the count at 0.
        Module1.DomainUnload(null, EventArgs.Empty);
        Assert.Equal(0, Module1.bk);
        Start();
        Assert.Equal(1, Module1.bk);
    }

    [Fact]
    public void AFailedStartSaysWhereAndUndoesTheDomainCount()
    {
        Module1.DomainUnload(null, EventArgs.Empty);
        // A lock that holds no object: registering for the app-domain exit fails.
        fixed (g* t = &Module1.GlobalLock)
        {
            *((int*) t) = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        }

        // GCHandle.Alloc(null) made a handle whose Target is null, so the lock in
        // _atexit_m_appdomain throws ArgumentNullException. That happens after the root text has
        // reached the app-domain stage, and the failed start then resets bk and frees both exit
        // lists.
        TargetInvocationException error = Assert.Throws<TargetInvocationException>(Start);
        ModuleLoadException exception = Assert.IsType<ModuleLoadException>(error.InnerException);
        Assert.Equal("The C++ module failed to load during appdomain initialization.\n", exception.Message);
        Assert.IsType<ArgumentNullException>(exception.InnerException);
        Assert.Equal(0, Module1.bk);
        Assert.True(Module1.__onexitbegin_app_domain == null && Module1.bv == null);

        // hi frees the handle that holds no object and writes 0 into the lock, the value that
        // means no lock is allocated.
        Module1.hi();
        Start();
        Assert.Equal(1, Module1.bk);
    }
}
