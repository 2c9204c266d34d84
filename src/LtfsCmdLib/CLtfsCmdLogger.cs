/*
 * Logger whose GetComponentUniqueRegistryName override always succeeds and returns a fixed
 * HKEY_LOCAL_MACHINE services key and value name.
 */
using LtfsMgmtLib.Base;

namespace LtfsCmdLib
{
    public class CLtfsCmdLogger : CLogger
    {
        public CLtfsCmdLogger() { }
        public CLtfsCmdLogger(EMessageLevel eLogLevel) : base(eLogLevel) { }

        public override bool GetComponentUniqueRegistryName(out string strKeyName, out string strValueName)
        {
            bool fRet = true;
            strKeyName = "HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\services\\LtfsMgr\\Log";
            strValueName = "LogAtMntSvc";
            return fRet;
        }
    }  
}
