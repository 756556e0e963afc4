/*
 * Moves a throwaway thread into a fresh network namespace, runs the setup command and then body
 * there, and passes back body's result or exception.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace RenveRen.Tests;

// Runs code on a thread of its own inside a new network namespace (needs root), after a shell
// command has set up that namespace's adapters.
internal static class NetworkNamespace
{
    /// <summary>
    /// Setup command that creates a linked virtual Ethernet pair, v0 and v1.
    /// </summary>
    public const string VethPair = "ip link add v0 address 00:11:22:33:44:55 type veth peer name v1 address 66:77:88:99:aa:bb";

    [DllImport("libc", SetLastError = true)]
    private static extern int unshare(int flags);

    public static T Run<T>(string setup, Func<T> body)
    {
        T result = default!;
        Exception? error = null;
        var thread = new Thread(() =>
        {
            try
            {
                // unshare affects only the calling thread, which is why the work runs on a
                // throwaway thread.
                if (unshare(0x40000000) != 0) // CLONE_NEWNET
                {
                    throw new InvalidOperationException("unshare failed: " + Marshal.GetLastPInvokeError());
                }

                // The shell inherits this thread's namespace, so the adapters it sets up are the
                // ones body sees.
                using (var shell = Process.Start("sh", new[] { "-c", setup })!)
                {
                    shell.WaitForExit();
                    Assert.Equal(0, shell.ExitCode);
                }

                result = body();
            }
            catch (Exception e)
            {
                // Failures, including a nonzero setup exit, are rethrown on the caller after Join.
                error = e;
            }
        });
        thread.Start();
        thread.Join();
        if (error != null)
        {
            throw error;
        }

        return result;
    }
}
