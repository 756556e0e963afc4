using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CrtImplementationDetails;

namespace RenveRen;

/// <summary>
/// The start-up state and the steps that Module1's C++/CLI start-up code calls: the lock object,
/// the exit lists and the default domain's set-up and tear-down. Only a mixed-mode loader starts
/// this code.
/// </summary>
internal partial class Module1
{
    // uint.MaxValue until a DllMain reason is recorded.
    [FixedAddressValueType]
    internal static uint __native_dllmain_reason = uint.MaxValue;

    [FixedAddressValueType]
    internal static uint __native_vcclrit_reason = uint.MaxValue;

    [FixedAddressValueType]
    internal static __enative_startup_state __native_startup_state;

    [FixedAddressValueType]
    internal static int AllDomainsCount;

    [FixedAddressValueType]
    internal static bool DefaultDomainInitializedPerProcess;

    [FixedAddressValueType]
    internal static bool DefaultDomainInitializedNative;

    [FixedAddressValueType]
    internal static bool InitializedNativeFromCctor;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* OnExitBegin;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* OnExitEnd;

    [FixedAddressValueType]
    internal static uint ExitListSize;

    /// <summary>
    /// The object that the GCHandle in LockHandle holds, or null while there is no lock.
    /// </summary>
    internal static object? GetLockObject()
    {
        var handle = GetLockHandle();
        return handle != null ? ((GCHandle)handle).Target : null;
    }

    internal static unsafe void SetLockObject(object obj)
    {
        LockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(obj)).ToPointer();
    }

    internal static unsafe void CloseLock()
    {
        var handle = GetLockHandle();
        if (handle != null)
        {
            ((GCHandle)handle).Free();
        }

        LockHandle = null;
    }

    /// <summary>
    /// Adds func to the process exit list that _initatexit_m set up. Returns 0, or -1 when the
    /// list is missing or holds ExitListSize entries already.
    /// </summary>
    internal static unsafe int _atexit_m(delegate*<void> func)
    {
        var result = -1;
        if (OnExitBegin != null && GlobalLock())
        {
            var begin = (delegate*<void>*)_decode_pointer(OnExitBegin);
            var end = (delegate*<void>*)_decode_pointer(OnExitEnd);
            if (end - begin < ExitListSize)
            {
                *end = func;
                OnExitEnd = (delegate*<void>*)_encode_pointer(end + 1);
                result = 0;
            }

            GlobalUnlock();
        }

        return result;
    }

    internal static unsafe void _exit_callback()
    {
        RunExitList(ref OnExitBegin, ref OnExitEnd);
    }

    internal static unsafe void _app_exit_callback()
    {
        RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);
    }

    /// <summary>
    /// Runs the entries last added first, then frees the list and releases its lock reference.
    /// </summary>
    private static unsafe void RunExitList(ref delegate*<void>* listBegin, ref delegate*<void>* listEnd)
    {
        if (listBegin == null)
        {
            return;
        }

        var begin = (delegate*<void>*)_decode_pointer(listBegin);
        var end = (delegate*<void>*)_decode_pointer(listEnd);
        while (end > begin)
        {
            end--;
            (*end)();
        }

        Marshal.FreeHGlobal((IntPtr)begin);
        listBegin = null;
        listEnd = null;
        DeallocGlobalLock();
    }

    /// <summary>
    /// The module has process-wide set-up: its exit list.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasPerProcess()
    {
        return true;
    }

    /// <summary>
    /// The module has native set-up: RawDllMain.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasNative()
    {
        return true;
    }

    /// <summary>
    /// The stages after the domain count is raised: the default domain's set-up while it is still
    /// needed, this domain's exit list, then the registration for the unload events.
    /// </summary>
    internal static unsafe void InitializeCore(LanguageSupport* p)
    {
        IsDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();
        if (NeedsInitialization())
        {
            InitializeDefaultAppDomain(p);
        }

        _initatexit_app_domain();
        InitializeUninitializer(p);
        Initialized = 1;
    }

    /// <summary>
    /// Sets up the process exit list and, when native start-up has not begun, starts the native
    /// part, which UninitializeDefaultDomainCallback later shuts down.
    /// </summary>
    internal static void InitializeDefaultAppDomainCore()
    {
        _initatexit_m();
        DefaultDomainInitializedPerProcess = true;
        if (__native_startup_state == __enative_startup_state.__uninitialized)
        {
            InitializeRawDllMain();
            __native_startup_state = __enative_startup_state.__initialized;
            InitializedNativeFromCctor = true;
        }

        DefaultDomainInitializedNative = true;
    }

    internal static unsafe void UninitializeDefaultDomain()
    {
        UninitializeDefaultDomainCallback(null);
    }
}
