using System;

namespace LtfsMgmtLib.Exceptions
{
    /// <summary>
    /// Thrown when a command's arguments do not follow its syntax; carries the exit code.
    /// </summary>
    public class CCmdSyntaxException : Exception
    {
        private int             m_nExitCode;
        public int ExitCode { get { return m_nExitCode; } }

        private CCmdSyntaxException(int nExitCode) : base("The command syntax is not correct.")
        {
            m_nExitCode = nExitCode;
        }

        public static CCmdSyntaxException Create(int nExitCode)
        {
            return new CCmdSyntaxException(nExitCode);
        }
    }
}
