// Stand-in for LtfsApi10, the LTFS tape API that drives the tape hardware. This machine has
// neither the API nor a drive, and nothing in LtfsCmdLib calls it: this file only makes the
// namespace that CLtfsCmd.cs names exist.
namespace LtfsApi10
{
    /// <summary>
    /// Empty placeholder; the real API's members are not rebuilt.
    /// </summary>
    public static class CLtfsApiStandIn
    {
    }
}
