namespace CrtImplementationDetails;

// The C++/CLI start-up types that Module1's start-up code names.
internal class Progress
{
    internal enum State { }
}

// Native objects that the start-up code reaches only through pointers.
internal struct LanguageSupport { }
internal struct StringGcRoot { }

// Names this module, for GetThisModuleHandle.
internal class ThisModule { }

internal enum __enative_startup_state
{
    __uninitialized,
    __initialized,
}
