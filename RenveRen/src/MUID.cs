using System.Threading;

namespace RenveRen;

/// <summary>
/// The machine's id for a month, built from the Ethernet adapters that GetNADs lists.
/// </summary>
internal class MUID
{
    /// <summary>
    /// Asks GetNADs again while it lists no adapter ("|"), query_cnt times at most. Returns id_month
    /// and the adapter list joined by "|", or null when no adapter was listed.
    /// </summary>
    internal string? Get(int id_month, int query_cnt)
    {
        var nads = "|";
        for (var i = 0; i < query_cnt && nads == "|"; i++)
        {
            if (i > 0)
            {
                Thread.Sleep(100);
            }

            nads = Module1.GetNADs();
        }

        return nads == "|" ? null : id_month + "|" + nads;
    }
}
