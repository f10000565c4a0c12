using System;
using System.Runtime.InteropServices;

/// <summary>
/// The module's start-up state, held on the stack while Module1.Initialize runs. Its root, a c,
/// stands at offset 0.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct LanguageSupport
{
}

/// <summary>
/// A root: a GC handle kept in an int, whose target is the text of the start-up stage reached.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct c
{
}

/// <summary>
/// The global lock: a GC handle kept in an int, 0 while no lock is allocated.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct g
{
}

internal static class Progress
{
    internal enum State
    {
        None,
        Started,
        Completed
    }
}

internal enum __enative_startup_state
{
    uninitialized
}

/// <summary>
/// Names this module, for resolving its method tokens.
/// </summary>
internal static class ThisModule
{
}

/// <summary>
/// Thrown when the module fails to start; the message names the stage reached.
/// </summary>
internal class ModuleLoadException : Exception
{
    internal ModuleLoadException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
