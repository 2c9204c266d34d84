using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace LtfsMgmtLib.Base
{
    /// <summary>
    /// Writes messages up to its level through System.Diagnostics.Trace; a component names the
    /// registry value that its level is read from.
    /// </summary>
    public class CLogger
    {
        #region - MEMBER PROPERTY -
        private EMessageLevel   m_eLogLevel;
        #endregion - MEMBER PROPERTY -

        public CLogger() : this(EMessageLevel.None) { }
        public CLogger(EMessageLevel eLogLevel)
        {
            m_eLogLevel = eLogLevel;
        }

        #region - VIRTUAL METHODS -
        /// <summary>
        /// The base names no registry value, so its level is the one it was made with.
        /// </summary>
        public virtual bool GetComponentUniqueRegistryName(out string strKeyName, out string strValueName)
        {
            strKeyName = null;
            strValueName = null;
            return false;
        }
        #endregion - VIRTUAL METHODS -

        #region - PUBLIC METHOD -
        /// <summary>
        /// A DWORD found under the named key and value replaces the level; without one the level
        /// stays.
        /// </summary>
        public void ReadSettings()
        {
            string strKeyName;
            string strValueName;
            if (GetComponentUniqueRegistryName(out strKeyName, out strValueName))
            {
                object roValue = Registry.GetValue(strKeyName, strValueName, null);
                if (roValue is int)
                {
                    m_eLogLevel = (EMessageLevel)(int)roValue;
                }
            }
        }

        public void Write(EMessageLevel eMsgLevel, string strMsg)
        {
            if (eMsgLevel != EMessageLevel.None && eMsgLevel <= m_eLogLevel)
            {
                Trace.WriteLine(String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}", DateTime.Now, eMsgLevel, strMsg));
            }
        }

        public void Flush()
        {
            Trace.Flush();
        }
        #endregion - PUBLIC METHOD -
    }
}
