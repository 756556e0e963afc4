/*
 * Checks GetNADs, UtilityProc code 2 and MUID.Get, running the calls through NetworkNamespace.Run
 * with a given set-up command and comparing their strings with fixed expected values.
 */
namespace RenveRen.Tests;

public unsafe class MachineIdentityTests
{
    [Fact]
    public void GetNADsListsTheEthernetAdaptersOnly()
    {
        Assert.Equal("v1|Ethernet|66778899AABB||v0|Ethernet|001122334455|||",
            NetworkNamespace.Run(NetworkNamespace.VethPair, Module1.GetNADs));
        // "|" is the value for an empty adapter list, which MUID.Get keeps retrying on.
        Assert.Equal("|", NetworkNamespace.Run("true", Module1.GetNADs));
    }

    [Fact]
    public void UtilityProc2MakesTheRequestOnlyForAMonthAndAPositiveCount()
    {
        // Passes a stack struct by address, so UtilityProc sees the fields directly with no copy
        // into unmanaged memory.
        var request = new Module1.GLMUTGetMUID { id_month = 202612, query_cnt = 3 };
        Assert.Equal(0, Module1.UtilityProc(2, &request, null));

        // A null request, a zero month and a zero count each give -1.
        Assert.Equal(-1, Module1.UtilityProc(2, null, null));
        request = new Module1.GLMUTGetMUID { id_month = 0, query_cnt = 3 };
        Assert.Equal(-1, Module1.UtilityProc(2, &request, null));
        request = new Module1.GLMUTGetMUID { id_month = 202612, query_cnt = 0 };
        Assert.Equal(-1, Module1.UtilityProc(2, &request, null));
    }

    [Fact]
    public void MUIDGetBuildsTheIdFromTheMonthAndTheAdapterList()
    {
        Assert.Equal("202612|v1|Ethernet|66778899AABB||v0|Ethernet|001122334455|||",
            NetworkNamespace.Run(NetworkNamespace.VethPair, () => new MUID().Get(202612, 1)));
    }

    [Fact]
    public void MUIDGetAsksAgainWhileNoAdapterIsListed()
    {
        // The adapter appears about 300 ms after the first ask.
        Assert.Equal("202612|v1|Ethernet|66778899AABB||v0|Ethernet|001122334455|||",
            NetworkNamespace.Run("(sleep 0.3; " + NetworkNamespace.VethPair + ") >/dev/null 2>&1 &",
                () => new MUID().Get(202612, 30)));
        // Both asks list no adapter, so Get returns null instead of an id.
        Assert.Null(NetworkNamespace.Run("true", () => new MUID().Get(202612, 2)));
    }
}
