namespace RenveRen
{
    // The native types of the mixed-mode image (MFC, MAPI, Win32, COM and the C++ start-up objects).
    // The managed code only handles them through pointers, so each stays opaque here.
    internal struct CWinApp { }
    internal struct CWinThread { }
    internal struct CWnd { }
    internal struct CDocument { }
    internal struct CCmdTarget { }
    internal struct CObject { }
    internal struct CException { }
    internal struct CFile { }
    internal struct CFileException { }
    internal struct CRuntimeClass { }
    internal struct CPtrArray { }
    internal struct CTypeLibCache { }
    internal struct CDumpContext { }
    internal struct CArchive { }
    internal struct CWaitCursor { }
    internal struct CRenveRenApp { }
    internal struct AFX_MODULE_STATE { }
    internal struct AFX_MSGMAP { }
    internal struct AFX_CMDHANDLERINFO { }
    internal struct AFX_EVENTSINKMAP { }
    internal struct AFX_INTERFACEMAP { }
    internal struct AFX_CONNECTIONMAP { }
    internal struct AFX_DISPMAP { }
    internal struct AFX_OLECMDMAP { }
    internal struct HINSTANCE__ { }
    internal struct HWND__ { }
    internal struct tagMSG { }
    internal struct _GUID { }
    internal struct _SYSTEMTIME { }
    internal struct _FILETIME { }
    internal struct _EXCEPTION_POINTERS { }
    internal struct IUnknown { }
    internal struct IStream { }
    internal struct ITypeLib { }
    internal struct IConnectionPoint { }
    internal struct IMAPISession { }
    internal struct IMAPIFolder { }
    internal struct IMsgStore { }
    internal struct IMAPIAdviseSink { }
    internal struct _SPropValue { }
    internal struct _SBinary { }
    internal struct _ADRLIST { }
    internal struct _SRowSet { }
    internal struct CMAPIEx { }
    internal struct CMAPIContact { }
    internal struct CMAPIMessage { }
    internal struct CMAPISink { }
    internal struct CIMapi { }
    internal struct PostDllMain { }
    internal struct PostRawDllMain { }

    internal struct CContactAddress
    {
        internal enum AddressType { }
    }

    namespace ATL
    {
        internal struct CSimpleStringT { }
        internal struct CStringT { }
    }
}
