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
            case "check" when args.Length == 5:
                {
                    var caps = (Module1.GLMUTMailCAPS*)Marshal.AllocHGlobal(sizeof(Module1.GLMUTMailCAPS));
                    caps->mailserver = Ansi(args[1]);
                    caps->smtp_port = int.Parse(args[2]);
                    caps->smtp_acct = Ansi(args[3]);
                    caps->smtp_pass = Ansi(args[4]);
                    caps->errStringMaxLen = ErrStringMaxLen;
                    caps->errString = ErrString();
                    Console.WriteLine("return " + Module1.UtilityProc(0, caps, null));
                    Console.WriteLine("mailserver_ok " + caps->mailserver_ok);
                    Console.WriteLine("errString " + new string(caps->errString));
                    return 0;
                }
            case "send" when args.Length == 9 || args.Length == 11:
                {
                    var mail = (Module1.GLMUTSendMail*)Marshal.AllocHGlobal(sizeof(Module1.GLMUTSendMail));
                    *mail = default;
                    mail->cmdcode = 1;
                    mail->mailserver = Ansi(args[1]);
                    mail->smtp_port = int.Parse(args[2]);
                    mail->smtp_acct = Ansi(args[3]);
                    mail->smtp_pass = Ansi(args[4]);
                    mail->from_address = Ansi(args[5]);
                    mail->to_address = Ansi(args[6]);
                    mail->subject = Ansi(args[7]);
                    mail->body = Ansi(args[8]);
                    mail->attachment = args.Length == 11 ? Ansi(args[9]) : null;
                    mail->attachmentname = args.Length == 11 ? Ansi(args[10]) : null;
                    mail->errStringMaxLen = ErrStringMaxLen;
                    mail->errString = ErrString();
                    Console.WriteLine("return " + Module1.UtilityProc(1, mail, null));
                    Console.WriteLine("mailsent_ok " + mail->mailsent_ok);
                    Console.WriteLine("errString " + new string(mail->errString));
                    return 0;
                }
            default:
                Console.Error.WriteLine("usage: RenveRenExample nads | muid ID_MONTH QUERY_CNT | check HOST PORT USER PASSWORD"
                    + " | send HOST PORT USER PASSWORD FROM TO SUBJECT BODY [ATTACHMENT ATTACHMENTNAME]");
                return 2;
        }
    }

    // The strings and the error buffer live as long as the process, as a host's would for the call.
    private static sbyte* Ansi(string text)
    {
        return (sbyte*)Marshal.StringToHGlobalAnsi(text);
    }

    private static sbyte* ErrString()
    {
        var buffer = (sbyte*)Marshal.AllocHGlobal(ErrStringMaxLen);
        *buffer = 0;
        return buffer;
    }
}
