/*
 * Concrete command with no members of its own, so it uses CLtfsCmd defaults throughout.
 */
using LtfsMgmtRes.Properties;

namespace LtfsCmdLib
{
    public class CLtfsLeCmd : CLtfsCmd
    {
    }
}
