using System;
using System.Diagnostics;
using LtfsMgmtLib.Exceptions;

namespace LtfsMgmtLib.Base
{
    /// <summary>
    /// Base of the LTFS management objects: holds the logger, logs handled exceptions and maps
    /// them to exit codes.
    /// </summary>
    public class CLtfsObject
    {
        #region - MEMBER PROPERTY -
        private CLogger         m_roLogger = new CLogger();
        #endregion - MEMBER PROPERTY -

        #region - PUBLIC PROPERTY -
        public CLogger Logger
        {
            get { return m_roLogger; }
            set { m_roLogger = value; }
        }
        #endregion - PUBLIC PROPERTY -

        #region - PUBLIC METHOD -
        public void Init()
        {
            Logger.ReadSettings();
        }

        public void Terminate()
        {
            Logger.Flush();
        }

        /// <summary>
        /// Logs the message with the name of the method that handled it: the frame
        /// nSkipStackFrame above the caller of this method.
        /// </summary>
        public virtual void HandleException(Exception roExc, int nSkipStackFrame = 0)
        {
            StackFrame roFrame = new StackFrame(nSkipStackFrame + 1);
            Logger.Write(EMessageLevel.Error, String.Format("{0}: {1}", roFrame.GetMethod().Name, roExc.Message));
        }

        public int GetLtfsExitCode(Exception roExc)
        {
            CCmdSyntaxException roSyntaxExc = roExc as CCmdSyntaxException;
            return ReferenceEquals(roSyntaxExc, null) ? 1 : roSyntaxExc.ExitCode;
        }
        #endregion - PUBLIC METHOD -
    }
}
