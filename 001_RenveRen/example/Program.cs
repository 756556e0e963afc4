using System;
using System.Runtime.InteropServices;
using RenveRen;

// Plays the native host's part: fills a GLMUT structure in unmanaged memory from the arguments,
// calls Module1.UtilityProc and prints the return and the structure's result fields.
internal static unsafe class Program
{
    private const int ErrStringMaxLen = 512;

    private static int Main(string[] args)
    {
        switch (args.Length > 0 ? args[0] : "")
        {
            case "nads":
                Console.WriteLine(Module1.GetNADs());
                return 0;
            case "muid" when args.Length == 3:
                {
                    var muid = (Module1.GLMUTGetMUID*)Marshal.AllocHGlobal(sizeof(Module1.GLMUTGetMUID));
                    muid->id_month = int.Parse(args[1]);
                    muid->query_cnt = int.Parse(args[2]);
                    Console.WriteLine("return " + Module1.UtilityProc(2, muid, null));
                    Marshal.FreeHGlobal((IntPtr)muid);
                    return 0;
                }
            default:
                Console.Error.WriteLine("usage: RenveRenExample nads | muid ID_MONTH QUERY_CNT");
                return 2;
        }
    }
}
