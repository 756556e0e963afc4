using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using CrtImplementationDetails;

namespace RenveRen;

internal partial class Module1
{
    [FixedAddressValueType]
    internal static int Uninitialized;

    [FixedAddressValueType]
    internal static Progress.State InitializedVtables;

    [FixedAddressValueType]
    internal static bool IsDefaultDomain;

    [FixedAddressValueType]
    internal static Progress.State InitializedNative;

    [FixedAddressValueType]
    internal static int Initialized;

    [FixedAddressValueType]
    internal static Progress.State InitializedPerProcess;

    [FixedAddressValueType]
    internal static Progress.State InitializedPerAppDomain;

    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    [FixedAddressValueType]
    internal static unsafe void* LockHandle;

    [FixedAddressValueType]
    internal static int LockRefCount;

    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InternalDllMain(HINSTANCE__* p0, uint p1, void* p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int AfxIsModuleDll();

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* AfxGetInstanceHandleHelper();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RawDllMain(HINSTANCE__* p0, uint p1, void* p2);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0, Exception p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void st();

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowNestedModuleLoadException(Exception p0, Exception p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void RegisterModuleUninitializer(EventHandler p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int sx(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* sy(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void sz(CWinApp* p0, uint p1, uint p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ta(CWinApp* p0, uint p1, uint p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void tb(CWinApp* p0, uint p1, uint p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int tc(CWinApp* p0, sbyte* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void td(CWinApp* p0, int p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int te(CWinApp* p0, sbyte* p1, uint p2, uint p3);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int tf(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int tg(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void th(CWinApp* p0, sbyte* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDocument* ti(CWinApp* p0, sbyte* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int tj(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int tk(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void tl(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void tn(CWinThread* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CWnd* to(CWinThread* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int tp(CWinThread* p0, int p1, tagMSG* p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int tq(CWinApp* p0, CException* p1, tagMSG* p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int tr(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ts(CWinThread* p0, tagMSG* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int tt(CWinApp* p0, int p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int tu(CWinThread* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int tv(CWinThread* p0, tagMSG* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int tw(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe IConnectionPoint* tx(CCmdTarget* p0, _GUID* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ty(CCmdTarget* p0, CPtrArray* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe IUnknown* tz(CCmdTarget* p0, void* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ua(CCmdTarget* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_EVENTSINKMAP* ub(CCmdTarget* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_INTERFACEMAP* uc(CCmdTarget* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_CONNECTIONMAP* ud(CCmdTarget* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_DISPMAP* ue(CCmdTarget* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_OLECMDMAP* uf(CCmdTarget* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_MSGMAP* ug(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int uh(CCmdTarget* p0, uint p1, ITypeLib** p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CTypeLibCache* ui(CCmdTarget* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint uj(CCmdTarget* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int uk(CCmdTarget* p0, _GUID* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ul(CCmdTarget* p0, int p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void um(CCmdTarget* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int un(CCmdTarget* p0, uint p1, int p2, void* p3, AFX_CMDHANDLERINFO* p4);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CRuntimeClass* uo(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinAppInitInstance(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void WinAppDestroy(CWinApp* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CWinApp* ur(CWinApp* p0, sbyte* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strcpy_s(sbyte* p0, uint p1, sbyte* p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strncpy_s(sbyte* p0, uint p1, sbyte* p2, uint p3);

    // strncpy_s's count that copies as much as fits.
    internal const uint _TRUNCATE = uint.MaxValue;

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteArray(void* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte ut(ATL.CSimpleStringT* p0, int p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringT* uu(ATL.CStringT* p0, ATL.CSimpleStringT* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringT* uu(ATL.CStringT* p0, sbyte* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringT* uv(ATL.CStringT* p0, ATL.CStringT* p1, int p2, int p3);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringT* uw(ATL.CStringT* p0, ATL.CStringT* p1, int p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int StringCompare(ATL.CStringT* p0, sbyte* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CRuntimeClass* uy(CObject* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SystemTimeToFileTime(_SYSTEMTIME* p0, _FILETIME* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringT* uu(ATL.CStringT* p0, sbyte p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetDateFormatA(uint p0, uint p1, _SYSTEMTIME* p2, sbyte* p3, sbyte* p4, int p5);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FileTimeToSystemTime(_FILETIME* p0, _SYSTEMTIME* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WrapCompressedRTFStream(IStream* p0, uint p1, IStream** p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringT* va(ATL.CStringT* p0, sbyte* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint MAPIFreeBuffer(void* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int vb(ATL.CSimpleStringT* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint strlen(sbyte* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringT* StringAssign(ATL.CStringT* p0, sbyte* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memcpy(void* p0, void* p1, uint p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* NewArray(uint p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ve(ATL.CStringT* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringT* va(ATL.CStringT* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* StringGet(ATL.CSimpleStringT* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int vg(ATL.CStringT* p0, sbyte* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int vh(ATL.CStringT* p0, sbyte* p1, int p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe _SPropValue* PpropFindProp(_SPropValue* p0, uint p1, uint p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FreePadrlist(_ADRLIST* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HWND__* GetDesktopWindow();

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memset(void* p0, int p1, uint p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int IsBadStringPtrA(sbyte* p0, uint p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FreeProws(_SRowSet* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MAPILogonEx(uint p0, sbyte* p1, sbyte* p2, uint p3, IMAPISession** p4);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void MAPIUninitialize();

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MAPIInitialize(void* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool StringIsEmpty(ATL.CSimpleStringT* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memcmp(void* p0, void* p1, uint p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint vj(CFile* p0, void* p1, uint p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint _mbslen(byte* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetLocaleInfoA(uint p0, uint p1, sbyte* p2, int p3);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MAPIAllocateBuffer(uint p0, void** p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void vk(CFile* p0, void* p1, uint p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void vl(CFile* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int vm(CFile* p0, sbyte* p1, uint p2, CFileException* p3);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void vn(CFile* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CFile* vo(CFile* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetTimeFormatA(uint p0, uint p1, _SYSTEMTIME* p2, sbyte* p3, sbyte* p4, int p5);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FileTimeToLocalFileTime(_FILETIME* p0, _FILETIME* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringT* StringAssign(ATL.CStringT* p0, ATL.CStringT* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _mbsncmp(byte* p0, byte* p1, uint p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringT* va(ATL.CStringT* p0, sbyte p1, int p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HWND__* SetActiveWindow(HWND__* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int EnableWindow(HWND__* p0, int p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ReleaseCapture();

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HWND__* SetFocus(HWND__* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HWND__* SetCapture(HWND__* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void vp(CCmdTarget* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int AfxMessageBox(sbyte* p0, uint p1, uint p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void BeginWaitCursor(CCmdTarget* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_MODULE_STATE* AfxGetModuleState();

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* realloc(void* p0, uint p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(uint p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strtok_s(sbyte* p0, sbyte* p1, sbyte** p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* calloc(uint p0, uint p1);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FreeLibrary(HINSTANCE__* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* LoadLibraryA(sbyte* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedDecrement(int* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedIncrement(int* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PathFileExistsA(sbyte* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SetContactProperty(CMAPIContact* p0, sbyte* p1, uint p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WriteAddress(CContactAddress* p0, CMAPIContact* p1, CContactAddress.AddressType p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ReadAddress(CContactAddress* p0, CMAPIContact* p1, CContactAddress.AddressType p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe IMAPIFolder* GetStoreFolder(CMAPIEx* p0, uint p1, int p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe IMAPIFolder* GetFolderFromRoot(CMAPIEx* p0, uint p1, int p2);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void LoadAttachmentName(CMAPIMessage* p0);

    [DllImport("*", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void Term(CMAPIEx* p0);

    internal static unsafe int SetContactProperty(CMAPIContact* p, ATL.CStringT* str, uint nProperty)
    {
        return SetContactProperty(p, StringGet((ATL.CSimpleStringT*)str), nProperty);
    }

    /// <summary>
    /// Slot 0 receives the AfxIsModuleDll result and slot 4 receives the instance handle, stored as
    /// a 4-byte int. InternalDllMain gets attach (1) only when slot 0 is non-zero.
    /// </summary>
    internal static unsafe PostDllMain* PostDllMainConstruct(PostDllMain* p)
    {
        *(int*)p = 0;
        *(int*)p = AfxIsModuleDll();
        var instance = AfxGetInstanceHandleHelper();
        *(int*)((nint)p + 4) = (int)instance;
        if (*(int*)p != 0)
        {
            InternalDllMain(instance, 1u, null);
        }

        return p;
    }

    /// <summary>
    /// Sends detach (0) with the handle saved at construction, and only when construction sent
    /// attach. Both calls must therefore see the same object.
    /// </summary>
    internal static unsafe void PostDllMainDestroy(PostDllMain* p)
    {
        if (*(int*)p != 0)
        {
            InternalDllMain((HINSTANCE__*)(void*)(*(int*)((nint)p + 4)), 0u, null);
        }
    }

    /// <summary>
    /// This path sends attach only. No detach is registered here.
    /// </summary>
    internal static unsafe PostRawDllMain* PostRawDllMainConstruct(PostRawDllMain* p)
    {
        RawDllMain(null, 1u, null);
        return p;
    }

    /// <summary>
    /// Sends attach now and registers RawDllMainDetach through _atexit_m, so the matching detach
    /// runs at exit.
    /// </summary>
    internal static unsafe void InitializeRawDllMain()
    {
        RawDllMain(null, 1u, null);
        _atexit_m((delegate*<void>)(&RawDllMainDetach));
    }

    internal static unsafe void RawDllMainDetach()
    {
        RawDllMain(null, 0u, null);
    }

    /// <summary>
    /// Reports false only while a DllMain call for process attach (1) or detach (0) is in progress.
    /// uint.MaxValue means no DllMain reason has been recorded, and any set __native_vcclrit_reason
    /// counts as outside the lock.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsOutsideLoaderLock()
    {
        var dllMainReasonRecorded = __native_dllmain_reason != uint.MaxValue;
        if (!dllMainReasonRecorded)
        {
            return true;
        }

        var vcclritReasonRecorded = __native_vcclrit_reason != uint.MaxValue;
        if (vcclritReasonRecorded)
        {
            return true;
        }

        var neitherAttachNorDetach = __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
        return neitherAttachNorDetach;
    }

    internal static unsafe int DoNothing(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        // True when per-process setup exists and the default domain has not done it yet. It is
        // also true when native setup exists, has not been done, and native startup has not begun.
        var flag = (HasPerProcess() && !DefaultDomainInitializedPerProcess) || (HasNative() && !DefaultDomainInitializedNative && __native_startup_state == __enative_startup_state.__uninitialized);
        return flag;
    }

    internal static void ResetInitialized()
    {
        Initialized = 0;
    }

    internal static void ResetUninitialized()
    {
        Uninitialized = 0;
    }

    internal static void ResetIsDefaultDomain()
    {
        IsDefaultDomain = false;
    }

    internal static void ResetInitializedPerProcess()
    {
        InitializedPerProcess = (Progress.State)0;
    }

    internal static void ResetInitializedNative()
    {
        InitializedNative = (Progress.State)0;
    }

    internal static void ResetInitializedPerAppDomain()
    {
        InitializedPerAppDomain = (Progress.State)0;
    }

    internal static void ResetInitializedVtables()
    {
        InitializedVtables = (Progress.State)0;
    }

    internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* p)
    {
        // The text is stored before the core step, so a throw from it is reported with this
        // message.
        StringRootAssign((StringGcRoot*)p, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultAppDomainCore();
    }

    [DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(LanguageSupport* p)
    {
        // Stored before the registration so that a failure in it is reported with this text.
        StringRootAssign((StringGcRoot*)p, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(DomainUnload));
    }

    internal static void UninitializeAppDomain()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Order matters here. Exit callbacks run before the flags are cleared. The CRT is shut down,
    /// and the native startup state reset, only if the native part was started from the static
    /// constructor, so a later load can start it again.
    /// </summary>
    internal static unsafe int UninitializeDefaultDomainCallback(void* cookie)
    {
        _exit_callback();
        DefaultDomainInitializedPerProcess = false;
        if (InitializedNativeFromCctor)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            InitializedNativeFromCctor = false;
        }

        DefaultDomainInitializedNative = false;
        return 0;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        // Initialized must be set first. The exchange ensures this body runs at most once even if
        // unload is signalled twice.
        if (Initialized != 0 && Interlocked.Exchange(ref Uninitialized, 1) == 0)
        {
            // Only the domain that brings the count to zero tears down the shared default-domain
            // state, and it does so after its own exit callbacks.
            var shutdown = Interlocked.Decrement(ref AllDomainsCount) == 0;
            _app_exit_callback();
            if (shutdown)
            {
                UninitializeDefaultDomain();
            }
        }
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Cleanup(LanguageSupport* p, Exception innerException)
    {
        try
        {
            var shutdown = Interlocked.Decrement(ref AllDomainsCount) == 0;
            UninitializeAppDomain();
            if (shutdown)
            {
                UninitializeDefaultDomain();
            }
        }
        catch (Exception ex)
        {
            // An exception from the cleanup is caught so the original failure is not lost. Both
            // exceptions go to ThrowNestedModuleLoadException.
            ThrowNestedModuleLoadException(innerException, ex);
        }
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Initialize(LanguageSupport* p)
    {
        var flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // This is the default failure text. Later stages replace it, so the text reported
            // below names the last stage that started.
            StringRootAssign((StringGcRoot*)p, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref AllDomainsCount);
                flag = true;
            }

            // The catch below undoes the count raised above before reporting.
            InitializeCore(p);
        }
        catch (Exception ex)
        {
            if (flag)
            {
                // This runs only if the count was raised, so a failure before the increment does
                // not lower AllDomainsCount.
                Cleanup(p, ex);
            }

            // The reported text is whatever was last stored in the root, and it is passed with the
            // exception to ThrowModuleLoadException.
            ThrowModuleLoadException(StringRootGet((StringGcRoot*)p), ex);
        }
    }

    internal static unsafe LanguageSupport* LanguageSupportConstruct(LanguageSupport* p)
    {
        StringRootConstruct((StringGcRoot*)p);
        return p;
    }

    internal static unsafe void LanguageSupportDestroy(LanguageSupport* p)
    {
        StringRootDestroy((StringGcRoot*)p);
    }

    /// <summary>
    /// Slot 0 of the native struct holds a GCHandle stored as a 4-byte int. It starts with no
    /// target so that native memory can keep a managed string alive.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe StringGcRoot* StringRootConstruct(StringGcRoot* p)
    {
        var intPtr = (IntPtr)GCHandle.Alloc(null);
        *(int*)p = (int)intPtr;
        return p;
    }

    /// <summary>
    /// Call this once per construct. The handle is freed and the slot zeroed, so any later use of
    /// this root is invalid.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void StringRootDestroy(StringGcRoot* p)
    {
        var value = new IntPtr(*(int*)p);
        var gcHandle = (GCHandle)value;
        gcHandle.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Replaces the target in place. The handle stays the same, so the earlier string becomes
    /// collectable.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe StringGcRoot* StringRootAssign(StringGcRoot* p, string target)
    {
        var value = new IntPtr(*(int*)p);
        var gcHandle = (GCHandle)value;
        gcHandle.Target = target;
        return p;
    }

    /// <summary>
    /// Returns null if nothing has been assigned since construction.
    /// </summary>
    internal static unsafe string StringRootGet(StringGcRoot* p)
    {
        var value = new IntPtr(*(int*)p);
        var gcHandle = (GCHandle)value;
        return (string)gcHandle.Target!;
    }

    /// <summary>
    /// Returns the boxed GCHandle, or null while no lock handle is stored.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ValueType? GetLockHandle()
    {
        if (LockHandle != null)
        {
            var value = new IntPtr(LockHandle);
            return GCHandle.FromIntPtr(value);
        }

        return null;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        var flag = GetLockObject() != null;
        return flag;
    }

    /// <summary>
    /// The first call, or any call after the lock was closed, creates a fresh lock object with the
    /// count reset to 0. Every call then adds one reference, and each must be matched by
    /// DeallocGlobalLock.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void AddLockRef()
    {
        if (!IsLockInitialized())
        {
            var obj = new object();
            LockHandle = null;
            SetLockObject(obj);
            LockRefCount = 0;
        }

        LockRefCount++;
    }

    /// <summary>
    /// Returns false and takes nothing if the lock does not exist. A true result must be followed
    /// by GlobalUnlock on the same thread, because Monitor.Exit from another thread throws.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GlobalLock()
    {
        var flag = false;
        if (IsLockInitialized())
        {
            Monitor.Enter(GetLockObject()!);
            flag = true;
        }

        return flag;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GlobalUnlock()
    {
        var flag = false;
        if (IsLockInitialized())
        {
            Monitor.Exit(GetLockObject()!);
            flag = true;
        }

        return flag;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AllocGlobalLock()
    {
        AddLockRef();
        return IsLockInitialized();
    }

    [DebuggerStepThrough]
    internal static void DeallocGlobalLock()
    {
        // The lock is closed when the last reference is released.
        LockRefCount--;
        if (LockRefCount == 0)
        {
            CloseLock();
        }
    }

    /// <summary>
    /// 128 bytes hold 32 entries of 4-byte function pointers, which is why ExitListSize is 32.
    /// Begin equal to end means the list is empty. The stored pointer is encoded, so readers must
    /// decode it. Returns 1 only when the lock could be allocated.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        var result = 0;
        if (AllocGlobalLock())
        {
            var intPtr = Marshal.AllocHGlobal(128);
            OnExitBegin = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
            OnExitEnd = OnExitBegin;
            ExitListSize = 32u;
            result = 1;
        }

        return result;
    }

    /// <summary>
    /// Uses the same 32-entry layout as _initatexit_m. It returns 1 even when the lock could not be
    /// allocated, and in that case the list is left unset.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        if (AllocGlobalLock())
        {
            var intPtr = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }

        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The value passed in is a method metadata token from this module, not a real pointer. It is
    /// resolved to the method's native entry point, and a token from another module will not
    /// resolve correctly.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
    {
        var module = GetThisModuleHandle();
        var methodHandle = module.ResolveMethodHandle((int)methodToken);
        var functionPointer = methodHandle.GetFunctionPointer();
        var result = (delegate*<void*>)functionPointer.ToPointer();
        return result;
    }

    /// <summary>
    /// Builds one string from the Ethernet adapters only, so wireless, loopback and tunnel adapters
    /// are left out. Each adapter adds "Description|Ethernet|MAC||", and one "|" closes the list.
    /// Two adapters give "A|Ethernet|001122334455||B|Ethernet|66778899AABB|||". With no Ethernet
    /// adapter the result is just "|".
    /// </summary>
    internal static string? GetNADs()
    {
        var text = "";
        var networkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        for (var i = 0; i < networkInterfaces.Length; i++)
        {
            var networkInterface = networkInterfaces[i];
            if (networkInterface.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet)
            {
                text = text + networkInterface.Description + "|";
                text = text + networkInterface.NetworkInterfaceType + "|";
                // PhysicalAddress prints as bare hex digits with no separators.
                text = text + networkInterface.GetPhysicalAddress() + "||";
            }
        }

        text += "|";
        return text;
    }

    /// <summary>
    /// Returns 1 whatever WinAppInitInstance returns.
    /// </summary>
    internal static unsafe int InitInstance(CRenveRenApp* p)
    {
        WinAppInitInstance((CWinApp*)p);
        return 1;
    }

    internal static unsafe void DestroyApp(CRenveRenApp* p)
    {
        WinAppDestroy((CWinApp*)p);
    }

    /// <summary>
    /// Shared with native callers, so the field order, the reserved ints and the 4-byte packing
    /// must stay exactly as they are. errString points to a caller-owned buffer of errStringMaxLen
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal unsafe struct GLMUTSendMail
    {
        public int cmdcode;

        public int smtp_port;

        public int mailsent_ok;

        public int errStringMaxLen;

        public sbyte* mailserver;

        public sbyte* smtp_acct;

        public sbyte* smtp_pass;

        public sbyte* from_address;

        public int reserved1;

        public sbyte* to_address;

        public int reserved2;

        public sbyte* subject;

        public sbyte* body;

        public sbyte* attachment;

        public sbyte* attachmentname;

        public sbyte* errString;
    }

    /// <summary>
    /// Same layout rules as GLMUTSendMail. mailserver_ok is set to 1 only when the login check
    /// succeeds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal unsafe struct GLMUTMailCAPS
    {
        public int smtp_port;

        public int mailserver_ok;

        public int errStringMaxLen;

        public sbyte* mailserver;

        public sbyte* smtp_acct;

        public sbyte* smtp_pass;

        public sbyte* errString;
    }

    /// <summary>
    /// Both fields must be non-zero, and query_cnt positive, for command 2 to do anything.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct GLMUTGetMUID
    {
        public int query_cnt;

        public int id_month;
    }

    /// <summary>
    /// Dispatches on cmd, and data1 must point to the structure for that command. 0 checks a
    /// mail-server login through GLMUTMailCAPS, 1 sends a message through GLMUTSendMail, and 2
    /// makes an MUID request through GLMUTGetMUID. The return is 0 when the command was carried out
    /// and -1 otherwise. data2 is not read.
    /// </summary>
    internal static unsafe int UtilityProc(int cmd, void* data1, void* data2)
    {
        var num = -1;
        switch (cmd)
        {
            case 0:
                {
                    var ptr = (GLMUTMailCAPS*)data1;
                    // Cleared before the attempt, so the caller sees 0 on every failure path.
                    ptr->mailserver_ok = 0;
                    // With every message pointer null, SMTPSendMessage takes its login-only path.
                    if (SMTPSendMessage(ptr->mailserver, ptr->smtp_port, ptr->smtp_acct, ptr->smtp_pass, ptr->errString, ptr->errStringMaxLen, null, null, null, null, null,
                            null) == 0)
                    {
                        ptr->mailserver_ok = 1;
                    }

                    // A return of 0 says the check ran, not that it passed. The outcome is in
                    // mailserver_ok.
                    num = 0;
                    break;
                }
            case 1:
                {
                    var ptr = (GLMUTSendMail*)data1;
                    // The structure must repeat the command number in cmdcode. Otherwise nothing
                    // is sent and -1 is returned.
                    if (ptr->cmdcode != 1)
                    {
                        break;
                    }

                    // This takes SMTPSendMessage's raw status, so 0 means sent and -2 or -4 means
                    // failure. That is the opposite sense of mailserver_ok in command 0, where 1
                    // means success.
                    ptr->mailsent_ok = SMTPSendMessage(ptr->mailserver, ptr->smtp_port, ptr->smtp_acct, ptr->smtp_pass, ptr->errString, ptr->errStringMaxLen, ptr->from_address,
                        ptr->to_address, ptr->subject, ptr->body, ptr->attachment, ptr->attachmentname);
                    num = 0;
                    break;
                }
            case 2:
                {
                    var ptr = (GLMUTGetMUID*)data1;
                    // A null pointer, an id_month of 0 or a query_cnt below 1 leaves the result at
                    // -1 without touching MUID.
                    if (ptr != null && ptr->id_month != 0 && ptr->query_cnt > 0)
                    {
                        var muid = new MUID();
                        // Nothing is written back into the structure here. The return value only
                        // reports that the request was made.
                        muid.Get(ptr->id_month, ptr->query_cnt);
                        num = 0;
                    }

                    break;
                }
        }

        return num;
    }

    internal static unsafe void Dump(CObject* p, CDumpContext* dc)
    {
    }

    internal static unsafe void AssertValid(CObject* p)
    {
    }

    internal static unsafe void Serialize(CObject* p, CArchive* ar)
    {
    }

    internal static unsafe void DeleteInstance(void* p)
    {
        delete(p);
    }

    internal static unsafe IMAPISession* GetSession(CMAPIEx* p)
    {
        var result = (IMAPISession*)(void*)(*(int*)p);
        return result;
    }

    /// <summary>
    /// The contact holds the entry id as a byte count at +12 and a data pointer at +16. The old
    /// buffer is released before the new one is taken. A null entry or a zero-length entry leaves
    /// count 0 and pointer 0.
    /// </summary>
    internal static unsafe void SetContactEntryId(CMAPIContact* p, _SBinary* pEntry)
    {
        if (*(int*)((nint)p + 12) != 0)
        {
            DeleteArray(*(void**)((nint)p + 16));
        }

        *(int*)((nint)p + 16) = 0;
        if (pEntry != null)
        {
            *(int*)((nint)p + 12) = *(int*)pEntry;
            if (*(int*)((nint)p + 12) != 0)
            {
                var ptr = (byte*)NewArray((uint)(*(int*)((nint)p + 12)));
                *(byte**)((nint)p + 16) = ptr;
                // The bytes are copied into a new buffer, so the caller may free pEntry
                // afterwards.
                memcpy(*(void**)((nint)p + 16), *(void**)((nint)pEntry + 4), (uint)(*(int*)((nint)p + 12)));
            }

            return;
        }

        *(int*)((nint)p + 12) = 0;
    }

    internal static unsafe int SetHomePage(CMAPIContact* p, ATL.CStringT* strHomePage)
    {
        var item = SetContactProperty(p, strHomePage, 978386974u);
        return item;
    }

    internal static unsafe int SetAddress(CMAPIContact* p, CContactAddress* address, CContactAddress.AddressType nType)
    {
        var item = WriteAddress(address, p, nType);
        return item;
    }

    internal static unsafe int SetPostalAddress(CMAPIContact* p, ATL.CStringT* strAddress)
    {
        var item = SetContactProperty(p, strAddress, 974454814u);
        return item;
    }

    internal static unsafe int SetTitle(CMAPIContact* p, ATL.CStringT* strTitle)
    {
        var item = SetContactProperty(p, strTitle, 974585886u);
        return item;
    }

    internal static unsafe int SetCompany(CMAPIContact* p, ATL.CStringT* strCompany)
    {
        var item = SetContactProperty(p, strCompany, 974520350u);
        return item;
    }

    internal static unsafe int SetNamePrefix(CMAPIContact* p, ATL.CStringT* strPrefix)
    {
        var item = SetContactProperty(p, strPrefix, 977600542u);
        return item;
    }

    internal static unsafe int SetGeneration(CMAPIContact* p, ATL.CStringT* strGeneration)
    {
        var item = SetContactProperty(p, strGeneration, 973406238u);
        return item;
    }

    internal static unsafe int SetDepartment(CMAPIContact* p, ATL.CStringT* strDepartment)
    {
        var item = SetContactProperty(p, strDepartment, 974651422u);
        return item;
    }

    internal static unsafe int SetOffice(CMAPIContact* p, ATL.CStringT* strOffice)
    {
        var item = SetContactProperty(p, strOffice, 974716958u);
        return item;
    }

    internal static unsafe int SetManagerName(CMAPIContact* p, ATL.CStringT* strManagerName)
    {
        var item = SetContactProperty(p, strManagerName, 978190366u);
        return item;
    }

    internal static unsafe int SetAssistantName(CMAPIContact* p, ATL.CStringT* strAssistantName)
    {
        var item = SetContactProperty(p, strAssistantName, 976224286u);
        return item;
    }

    internal static unsafe int SetNickname(CMAPIContact* p, ATL.CStringT* strNickName)
    {
        var item = SetContactProperty(p, strNickName, 978255902u);
        return item;
    }

    internal static unsafe int SetSpouseName(CMAPIContact* p, ATL.CStringT* strSpouseName)
    {
        var item = SetContactProperty(p, strSpouseName, 977797150u);
        return item;
    }

    /// <summary>
    /// Each sbyte* overload must pass the same property tag as its CStringT counterpart, or the two
    /// would write different properties.
    /// </summary>
    internal static unsafe int SetHomePage(CMAPIContact* p, sbyte* szHomePage)
    {
        var num = SetContactProperty(p, szHomePage, 978386974u);
        return num;
    }

    internal static unsafe int GetAddress(CMAPIContact* p, CContactAddress* address, CContactAddress.AddressType nType)
    {
        var num = ReadAddress(address, p, nType);
        return num;
    }

    internal static unsafe int SetTitle(CMAPIContact* p, sbyte* szTitle)
    {
        var num = SetContactProperty(p, szTitle, 974585886u);
        return num;
    }

    internal static unsafe int SetCompany(CMAPIContact* p, sbyte* szCompany)
    {
        var num = SetContactProperty(p, szCompany, 974520350u);
        return num;
    }

    internal static unsafe int SetNamePrefix(CMAPIContact* p, sbyte* szPrefix)
    {
        var num = SetContactProperty(p, szPrefix, 977600542u);
        return num;
    }

    internal static unsafe int SetGeneration(CMAPIContact* p, sbyte* szGeneration)
    {
        var num = SetContactProperty(p, szGeneration, 973406238u);
        return num;
    }

    internal static unsafe int SetDepartment(CMAPIContact* p, sbyte* szDepartment)
    {
        var num = SetContactProperty(p, szDepartment, 974651422u);
        return num;
    }

    internal static unsafe int SetOffice(CMAPIContact* p, sbyte* szOffice)
    {
        var num = SetContactProperty(p, szOffice, 974716958u);
        return num;
    }

    internal static unsafe int SetManagerName(CMAPIContact* p, sbyte* szManagerName)
    {
        var num = SetContactProperty(p, szManagerName, 978190366u);
        return num;
    }

    internal static unsafe int SetAssistantName(CMAPIContact* p, sbyte* szAssistantName)
    {
        var num = SetContactProperty(p, szAssistantName, 976224286u);
        return num;
    }

    internal static unsafe int SetNickname(CMAPIContact* p, sbyte* szNickName)
    {
        var num = SetContactProperty(p, szNickName, 978255902u);
        return num;
    }

    internal static unsafe int SetSpouseName(CMAPIContact* p, sbyte* szSpouseName)
    {
        var num = SetContactProperty(p, szSpouseName, 977797150u);
        return num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringEquals(ATL.CStringT* str1, sbyte* psz2)
    {
        var flag = StringCompare(str1, psz2) == 0;
        return flag;
    }

    internal static unsafe void ObjectConstruct(CObject* p)
    {
    }

    internal static unsafe CObject* ObjectDestroy(CObject* p)
    {
        return p;
    }

    /// <summary>
    /// Returns a pointer into the message, not a copy. It is valid only while the message lives and
    /// until the next SetEntryId.
    /// </summary>
    internal static unsafe _SBinary* GetEntryId(CMAPIMessage* p)
    {
        var result = (_SBinary*)((nint)p + 40);
        return result;
    }

    /// <summary>
    /// Slot 0 is the session, 4 the message store and 8 the current folder, as the getters read
    /// them. All slots start at 0, so Term sees nothing to release on an object that was never
    /// used.
    /// </summary>
    internal static unsafe CMAPIEx* MapiExConstruct(CMAPIEx* p)
    {
        *(int*)p = 0;
        *(int*)((nint)p + 4) = 0;
        *(int*)((nint)p + 8) = 0;
        *(int*)((nint)p + 16) = 0;
        *(int*)((nint)p + 12) = 0;
        *(int*)((nint)p + 20) = 0;
        return p;
    }

    internal static unsafe void MapiExDestroy(CMAPIEx* p)
    {
        Term(p);
    }

    internal static void UninitializeMapi()
    {
        MAPIUninitialize();
    }

    /// <summary>
    /// The session is written straight into slot 0 of CMAPIEx, which GetSession reads back. Returns
    /// 1 only when MAPILogonEx returns 0.
    /// </summary>
    internal static unsafe int Login(CMAPIEx* p, sbyte* szProfileName)
    {
        var result = MAPILogonEx(0u, szProfileName, null, 98u, (IMAPISession**)p) == 0;
        return result ? 1 : 0;
    }

    internal static unsafe IMAPIFolder* GetIpmSubtree(CMAPIEx* p, int bInternal)
    {
        var item = GetStoreFolder(p, 903872770u, bInternal);
        return item;
    }

    internal static unsafe IMAPIFolder* GetOutbox(CMAPIEx* p, int bInternal)
    {
        var item = GetStoreFolder(p, 904003842u, bInternal);
        return item;
    }

    internal static unsafe IMAPIFolder* GetDeletedItems(CMAPIEx* p, int bInternal)
    {
        var item = GetStoreFolder(p, 904134914u, bInternal);
        return item;
    }

    internal static unsafe IMAPIFolder* GetSentItems(CMAPIEx* p, int bInternal)
    {
        var item = GetStoreFolder(p, 904069378u, bInternal);
        return item;
    }

    /// <summary>
    /// Contacts and Drafts are found through GetFolderFromRoot, while the other folders go through
    /// GetStoreFolder. The tag passed selects the folder.
    /// </summary>
    internal static unsafe IMAPIFolder* GetContacts(CMAPIEx* p, int bInternal)
    {
        var item = GetFolderFromRoot(p, 919666946u, bInternal);
        return item;
    }

    internal static unsafe IMAPIFolder* GetDrafts(CMAPIEx* p, int bInternal)
    {
        var item = GetFolderFromRoot(p, 920060162u, bInternal);
        return item;
    }

    /// <summary>
    /// The value sits 8 bytes into the property, after the tag and the padding. A null pointer, or
    /// one whose string cannot be read up to its terminator, gives null instead of a pointer.
    /// </summary>
    internal static unsafe sbyte* GetStringProp(_SPropValue* prop)
    {
        var ptr = (sbyte*)(*(int*)((nint)prop + 8));
        var result = ptr != null && IsBadStringPtrA(ptr, uint.MaxValue) == 0 ? ptr : null;
        return result;
    }

    internal static unsafe void FreeAddressList(_ADRLIST* pAddressList)
    {
        FreePadrlist(pAddressList);
    }

    /// <summary>
    /// The offsets follow SYSTEMTIME: year 0, month 2, day of week 4, day 6, then hour, minute,
    /// second and millisecond. Day of week is left at 0, and each value is cut to 16 bits.
    /// </summary>
    internal static unsafe void SetDateTime(_SYSTEMTIME* tm, int wYear, int wMonth, int wDay, int wHour, int wMinute, int wSecond, int wMilliSeconds)
    {
        *(short*)tm = (short)wYear;
        *(short*)((nint)tm + 2) = (short)wMonth;
        *(short*)((nint)tm + 6) = (short)wDay;
        *(short*)((nint)tm + 8) = (short)wHour;
        *(short*)((nint)tm + 10) = (short)wMinute;
        *(short*)((nint)tm + 12) = (short)wSecond;
        *(short*)((nint)tm + 14) = (short)wMilliSeconds;
        *(short*)((nint)tm + 4) = 0;
    }

    internal static unsafe IMsgStore* GetMessageStore(CMAPIEx* p)
    {
        var result = (IMsgStore*)(void*)(*(int*)((nint)p + 4));
        return result;
    }

    internal static unsafe IMAPIFolder* GetCurrentFolder(CMAPIEx* p)
    {
        var result = (IMAPIFolder*)(void*)(*(int*)((nint)p + 8));
        return result;
    }

    /// <summary>
    /// Same scheme as SetContactEntryId, with the count at +40 and the data at +44. A null or empty
    /// id leaves both at 0. The data is copied, so the caller keeps ownership of pEntryID.
    /// </summary>
    internal static unsafe void SetEntryId(CMAPIMessage* p, _SBinary* pEntryID)
    {
        if (*(int*)((nint)p + 40) != 0)
        {
            DeleteArray(*(void**)((nint)p + 44));
        }

        *(int*)((nint)p + 44) = 0;
        if (pEntryID != null)
        {
            *(int*)((nint)p + 40) = *(int*)pEntryID;
            if (*(int*)((nint)p + 40) != 0)
            {
                var ptr = (byte*)NewArray((uint)(*(int*)((nint)p + 40)));
                *(byte**)((nint)p + 44) = ptr;
                memcpy(*(void**)((nint)p + 44), *(void**)((nint)pEntryID + 4), (uint)(*(int*)((nint)p + 40)));
            }

            return;
        }

        *(int*)((nint)p + 40) = 0;
    }

    internal static unsafe sbyte* GetAttachment(CMAPIMessage* p)
    {
        if (StringIsEmpty((ATL.CSimpleStringT*)((nint)p + 16)))
        {
            LoadAttachmentName(p);
        }

        var result = StringGet((ATL.CSimpleStringT*)((nint)p + 16));
        return result;
    }

    /// <summary>
    /// The five strings and the int at +36 are copied, and the entry id is copied into a new
    /// buffer, so the two messages do not share it afterwards.
    /// </summary>
    internal static unsafe CMAPIMessage* Assign(CMAPIMessage* p, CMAPIMessage* message)
    {
        StringAssign((ATL.CStringT*)((nint)p + 4), (ATL.CStringT*)((nint)message + 4));
        StringAssign((ATL.CStringT*)((nint)p + 8), (ATL.CStringT*)((nint)message + 8));
        StringAssign((ATL.CStringT*)((nint)p + 12), (ATL.CStringT*)((nint)message + 12));
        StringAssign((ATL.CStringT*)((nint)p + 16), (ATL.CStringT*)((nint)message + 16));
        StringAssign((ATL.CStringT*)((nint)p + 20), (ATL.CStringT*)((nint)message + 20));
        *(int*)((nint)p + 36) = *(int*)((nint)message + 36);
        SetEntryId(p, GetEntryId(message));
        return p;
    }

    /// <summary>
    /// Two messages match only when both have non-empty entry ids of the same length and bytes, and
    /// StringCompare returns 0 for their strings at +12. Two messages without entry ids never match.
    /// </summary>
    internal static unsafe int IsEqual(CMAPIMessage* p, CMAPIMessage* message)
    {
        int result;
        if (*(int*)((nint)p + 40) != 0 && *(int*)((nint)message + 40) != 0 && *(int*)((nint)p + 40) == *(int*)((nint)message + 40) &&
            memcmp(*(void**)((nint)p + 44), *(void**)((nint)message + 44), (uint)(*(int*)((nint)p + 40))) == 0)
        {
            result = StringCompare((ATL.CStringT*)((nint)p + 12), StringGet((ATL.CSimpleStringT*)((nint)message + 12))) == 0 ? 1 : 0;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    internal static unsafe int NoResult(CMAPIMessage* p)
    {
        return 0;
    }

    /// <summary>
    /// Counts multibyte characters, not bytes, so a double-byte character counts as 1.
    /// </summary>
    internal static unsafe uint _tcsclen(sbyte* _String)
    {
        var result = _mbslen((byte*)_String);
        return result;
    }

    /// <summary>
    /// _n is a count of characters, not bytes.
    /// </summary>
    internal static unsafe int _tcsnccmp(sbyte* _s1, sbyte* _s2, uint _n)
    {
        var result = _mbsncmp((byte*)_s1, (byte*)_s2, _n);
        return result;
    }

    /// <summary>
    /// Allocates strlen + 1 zeroed bytes, so the copy always has room for the terminator. For "Hi"
    /// that is 3 bytes.
    /// </summary>
    internal static unsafe void SetSubject(CIMapi* p, sbyte* subject)
    {
        *(int*)((nint)p + 4) = (int)calloc(strlen(subject) + 1u, 1u);
        strcpy_s((sbyte*)(*(int*)((nint)p + 4)), strlen(subject) + 1u, subject);
    }

    internal static unsafe void SetText(CIMapi* p, sbyte* text)
    {
        StringAssign((ATL.CStringT*)((nint)p + 76), text);
    }

    /// <summary>
    /// Returns the value at +72 and clears the slot, so the caller takes ownership and it cannot be
    /// released twice.
    /// </summary>
    internal static unsafe uint DetachValue(CIMapi* p)
    {
        var num = (uint)(*(int*)((nint)p + 72));
        *(int*)((nint)p + 72) = 0;
        return num;
    }

    /// <summary>
    /// Grows the array at +36 to count + 1 entries of 24 bytes and zeroes the new last entry. With
    /// count 2 it reallocates to 72 bytes and zeroes bytes 48 to 71. The count at +32 is not raised
    /// here. Returns 1 when the array pointer is non-null.
    /// </summary>
    internal static unsafe int AddEntry(CIMapi* p)
    {
        *(int*)((nint)p + 36) = (int)realloc(*(void**)((nint)p + 36), (uint)((*(int*)((nint)p + 32) + 1) * 24));
        memset((void*)(*(int*)((nint)p + 36) + *(int*)((nint)p + 32) * 24), 0, 24u);
        var result = *(int*)((nint)p + 36) != 0;
        return result ? 1 : 0;
    }

    /// <summary>
    /// The application object pointer is read from +4 of the module state.
    /// </summary>
    internal static unsafe CWinApp* AfxGetApp()
    {
        var result = (CWinApp*)(*(int*)((nint)AfxGetModuleState() + 4));
        return result;
    }

    internal static unsafe CWaitCursor* WaitCursorConstruct(CWaitCursor* p)
    {
        BeginWaitCursor((CCmdTarget*)AfxGetApp());
        return p;
    }

    internal static unsafe IMAPIAdviseSink* GetAdviseSink(IMAPIAdviseSink* p)
    {
        GetUnknown((IUnknown*)p);
        return p;
    }

    internal static unsafe IUnknown* GetUnknown(IUnknown* p)
    {
        return p;
    }

    /// <summary>
    /// The reference count at +12 is changed with interlocked operations, so AddRef and Release may
    /// run on different threads.
    /// </summary>
    internal static unsafe uint AddRef(CMAPISink* p)
    {
        var num = (uint)InterlockedIncrement((int*)((nint)p + 12));
        return num;
    }

    internal static unsafe uint Release(CMAPISink* p)
    {
        var num = (uint)InterlockedDecrement((int*)((nint)p + 12));
        // At zero the object is deleted. A caller that gets 0 back must not touch p again.
        if (num == 0)
        {
            delete(p);
        }

        return num;
    }

    /// <summary>
    /// Compares all 16 bytes. Returns 1 when they match and 0 otherwise.
    /// </summary>
    internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        var num = memcmp(rguid1, rguid2, 16u);
        var result = num == 0 ? 1 : 0;
        return result;
    }

    internal static unsafe int GuidEquals(_GUID* guidOne, _GUID* guidOther)
    {
        var result = IsEqualGUID(guidOne, guidOther);
        return result;
    }

    /// <summary>
    /// Returns 0 on success. It returns -2 when a body and an attachment path are given but the
    /// file is missing. It returns -4 when anything thrown during sending is caught, and the
    /// exception text is then copied into errString if that buffer is given. When body is null, no
    /// caller message is built and only the connection, TLS and login are exercised.
    /// </summary>
    internal static unsafe int SMTPSendMessage(sbyte* smtpHost, int smtpPort, sbyte* smtpUser, sbyte* smtpPassword, sbyte* errString, int errStringMaxLen, sbyte* fromEMail,
        sbyte* toEMail, sbyte* subject, sbyte* body, sbyte* attachment, sbyte* attachmentName)
    {
        System.Net.Mail.SmtpClient? smtpClient = null;
        System.Net.Mail.MailMessage? mailMessage = null;
        System.Net.Mail.MailAddress? fromAddress = null;
        System.Net.Mail.MailAddress? toAddress = null;
        System.Net.Mail.Attachment? mailAttachment = null;
        var result = 0;
        // The file check only applies when body is non-null, because the attachment is ignored on
        // the login-check path. -2 is returned before any client is created, so nothing needs
        // releasing.
        if (body != null && attachment != null && PathFileExistsA(attachment) == 0)
        {
            return -2;
        }

        smtpClient = new System.Net.Mail.SmtpClient(new string(smtpHost), smtpPort);
        // MaxIdleTime is in milliseconds. A value of 1 drops the pooled connection almost as soon
        // as it goes idle, so it is not kept open between calls.
        smtpClient.ServicePoint.MaxIdleTime = 1;
        // The server must accept TLS on this port. A server that cannot start TLS makes Send
        // throw, which is reported as -4 and not as a separate code.
        smtpClient.EnableSsl = true;
        smtpClient.UseDefaultCredentials = false;
        smtpClient.Credentials = new System.Net.NetworkCredential(new string(smtpUser), new string(smtpPassword));
        try
        {
            if (body != null)
            {
                // A malformed address makes MailAddress throw. The catch below turns that into -4
                // with the exception text, before any connection is attempted.
                fromAddress = new System.Net.Mail.MailAddress(new string(fromEMail));
                toAddress = new System.Net.Mail.MailAddress(new string(toEMail));
                mailMessage = new System.Net.Mail.MailMessage(fromAddress, toAddress);
                mailMessage.Body = new string(body);
                mailMessage.Subject = new string(subject);
                if (attachment != null)
                {
                    // The Attachment constructor opens the file at this path. attachmentName only
                    // sets the file name shown to the recipient.
                    mailAttachment = new System.Net.Mail.Attachment(new string(attachment));
                    mailAttachment.Name = new string(attachmentName);
                    mailMessage.Attachments.Add(mailAttachment);
                }

                smtpClient.Send(mailMessage);
            }
            else
            {
                // This branch runs only when body is null, which is how UtilityProc command 0
                // checks a login: it connects, starts TLS and logs in, and sends no mail. Any
                // failure here also comes back as -4.
                using (var loginClient = new MailKit.Net.Smtp.SmtpClient())
                {
                    loginClient.Connect(new string(smtpHost), smtpPort, MailKit.Security.SecureSocketOptions.StartTls);
                    loginClient.Authenticate(new string(smtpUser), new string(smtpPassword));
                    loginClient.Disconnect(true);
                }
            }
        }
        catch (System.Net.Mail.SmtpException ex)
        {
            // The message is converted to ANSI in unmanaged memory so that strncpy_s can copy it
            // into the caller's char buffer, cut to fit. errStringMaxLen is the whole buffer size,
            // terminator included. The temporary is freed whether or not errString is present.
            var ptr = Marshal.StringToHGlobalAnsi(ex.Message);
            if (errString != null)
            {
                strncpy_s(errString, (uint)errStringMaxLen, (sbyte*)ptr, _TRUNCATE);
            }

            Marshal.FreeHGlobal(ptr);
            result = -4;
        }
        catch (Exception ex)
        {
            var ptr = Marshal.StringToHGlobalAnsi(ex.Message);
            if (errString != null)
            {
                strncpy_s(errString, (uint)errStringMaxLen, (sbyte*)ptr, _TRUNCATE);
            }

            Marshal.FreeHGlobal(ptr);
            result = -4;
        }

        // Disposing the message also disposes its attachments, which releases the attachment file.
        // It runs after both the success and the failure paths.
        mailMessage?.Dispose();

        smtpClient.Dispose();
        // result stays 0 only when the send or the login check returned without throwing.
        return result;
    }

    internal static int _AfxInitManaged()
    {
        return 0;
    }
}
