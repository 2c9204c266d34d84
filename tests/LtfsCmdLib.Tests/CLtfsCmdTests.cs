/*
 * Tests CLtfsCmd through a small subclass, run with Console and Trace output captured. The cases
 * cover the /D option reaching ExecuteCmd, bad arguments printing help and LTFS messages with exit
 * code 1, and the help option. They also cover exceptions from ExecuteCmd being printed and
 * logged, exit-code mapping, and CLtfsCmdLogger taking its level from a registry DWORD.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using LtfsMgmtLib.Base;
using LtfsMgmtLib.Exceptions;
using Microsoft.Win32;
using Xunit;

namespace LtfsCmdLib.Tests
{
    public class CLtfsCmdTests
    {
        /// <summary>
        /// A command as a program writes one: bare values refused, /D takes letter and address.
        /// </summary>
        private class CTestCmd : CLtfsCmd
        {
            /// <summary>
            /// Each test sets its own result or exception here, and IsExecuted shows whether Run
            /// got as far as ExecuteCmd.
            /// </summary>
            public Func<int> Execute = () => 0;
            public bool IsExecuted = false;
            public string DriveLetter { get { return m_strDriveLetter; } }
            public string DriveAddress { get { return m_strDriveAddress; } }

            /// <summary>
            /// The bare message id is expected to come out as that message's resource text,
            /// unformatted, when help is shown.
            /// </summary>
            public override IEnumerable<string> HelpText { get { return new[] { "Usage: test /D:letter,address", "LTFS60240E" }; } }

            public override void SetupArgParser()
            {
                ArgParser.SetArgHandler("", HandleArg_NoArg);
                ArgParser.SetArgHandler("D", HandleArg_DriveLetterAndDriveAddress);
            }

            protected override int ExecuteCmd()
            {
                IsExecuted = true;
                return Execute();
            }
        }

        private string m_strOut;
        private string m_strErr;
        private string m_strTrace;

        /// <summary>
        /// Runs the command with Console and Trace output captured into m_strOut, m_strErr and
        /// m_strTrace.
        /// </summary>
        private int RunCaptured(CLtfsCmd roCmd, params string[] astrArgs)
        {
            TextWriter roOldOut = Console.Out;
            TextWriter roOldErr = Console.Error;
            StringWriter roOut = new StringWriter();
            StringWriter roErr = new StringWriter();
            StringWriter roTrace = new StringWriter();
            // Trace listeners are process-wide, so the command's log lines reach this writer as
            // well as any other listeners.
            TextWriterTraceListener roListener = new TextWriterTraceListener(roTrace);
            Console.SetOut(roOut);
            Console.SetError(roErr);
            Trace.Listeners.Add(roListener);
            try
            {
                return roCmd.Run(astrArgs);
            }
            finally
            {
                // Restoring in finally means a throwing Run still leaves Console and the listener
                // list as they were for the next test. The captured text is read only afterwards,
                // so it holds everything written.
                Trace.Listeners.Remove(roListener);
                Console.SetOut(roOldOut);
                Console.SetError(roOldErr);
                m_strOut = roOut.ToString();
                m_strErr = roErr.ToString();
                m_strTrace = roTrace.ToString();
            }
        }

        [Fact]
        public void Run_PassesDriveOptionToExecuteCmdAndReturnsItsResult()
        {
            CTestCmd roCmd = new CTestCmd { Execute = () => 7 };

            // The lower-case e is expected back as "E", with the address unchanged.
            Assert.Equal(7, RunCaptured(roCmd, "/D:e,0.0.1.0"));
            Assert.Equal("E", roCmd.DriveLetter);
            Assert.Equal("0.0.1.0", roCmd.DriveAddress);
        }

        /// <summary>
        /// Each row either breaks /D or adds an unknown option. A missing address is reported as
        /// '', and an unknown option by its raw text.
        /// </summary>
        [Theory]
        [InlineData("/D:1,0.0.1.0", "LTFS60238E The drive letter 1 is not valid.")]
        [InlineData("/D:E,0.0.1", "LTFS60239E The drive address 0.0.1 is not valid.")]
        [InlineData("/D:E", "LTFS60239E The drive address '' is not valid.")]
        [InlineData("/D:E,0.0.1.0,9", "LTFS60240E The argument 9 is not needed.")]
        [InlineData("/X:1", "LTFS60240E The argument /X:1 is not needed.")]
        public void Run_WithBadArgument_PrintsHelpAndMessageAndReturnsOne(string strArg, string strMsg)
        {
            CTestCmd roCmd = new CTestCmd();

            // The leading bare value adds its own LTFS60240E line, so each row expects two
            // argument messages plus the syntax error.
            Assert.Equal(1, RunCaptured(roCmd, "bare", strArg));
            Assert.False(roCmd.IsExecuted);
            Assert.Contains("Usage: test", m_strOut);
            Assert.Contains(strMsg, m_strErr);
            Assert.Contains("LTFS60240E The argument bare is not needed.", m_strErr);
            Assert.Contains("The command syntax is not correct.", m_strErr);
        }

        [Fact]
        public void Run_WithoutRequiredDriveLetter_DoesNotExecute()
        {
            CTestCmd roCmd = new CTestCmd();

            // With no /D at all nothing executes, and the syntax error is still reported.
            Assert.Equal(1, RunCaptured(roCmd));
            Assert.False(roCmd.IsExecuted);
            Assert.Contains("The command syntax is not correct.", m_strErr);
        }

        [Fact]
        public void Run_WithHelpOption_ShowsHelpLinesOnlyAndReturnsOne()
        {
            CTestCmd roCmd = new CTestCmd();

            // Help wins: /X is not reported, stdout holds only the help lines and stderr stays
            // empty.
            Assert.Equal(1, RunCaptured(roCmd, "/?", "/X"));
            Assert.False(roCmd.IsExecuted);
            Assert.Equal("Usage: test /D:letter,address" + Environment.NewLine
                + "LTFS60240E The argument {0} is not needed." + Environment.NewLine, m_strOut);
            Assert.Equal("", m_strErr);

            // The help option name can be changed and is matched without regard to case.
            roCmd = new CTestCmd { OptHelp = "h" };
            Assert.Equal(1, RunCaptured(roCmd, "/H"));
            Assert.True(roCmd.IsOptHelpSet);
        }

        [Fact]
        public void Run_WhenExecuteCmdThrows_PrintsMessageAndLogsItUnderRun()
        {
            CTestCmd roCmd = new CTestCmd { Execute = () => { throw new InvalidOperationException("tape jammed"); } };
            // Error level lets the entry through. CLogger writes the time and level, then
            // HandleException's method name and message, giving "Error Run: tape jammed", while
            // stderr gets only the bare message.
            roCmd.Logger = new CLogger(EMessageLevel.Error);

            Assert.Equal(1, RunCaptured(roCmd, "/D:E,0.0.1.0"));
            Assert.Equal("tape jammed" + Environment.NewLine, m_strErr);
            Assert.Contains("Error Run: tape jammed", m_strTrace);
        }

        [Fact]
        public void GetLtfsExitCode_TakesTheSyntaxExceptionsCode()
        {
            CTestCmd roCmd = new CTestCmd();

            Assert.Equal(3, roCmd.GetLtfsExitCode(CCmdSyntaxException.Create(3)));
            // A syntax exception supplies its own code, 3 here, and any other exception maps to 1.
            Assert.Equal(1, roCmd.GetLtfsExitCode(new IOException()));
        }

        [Fact]
        public void CLtfsCmdLogger_TakesItsLevelFromTheRegistry()
        {
            const string strKeyName = @"SYSTEM\CurrentControlSet\services\LtfsMgr\Log";
            CTestCmd roCmd = new CTestCmd { Execute = () => { throw new InvalidOperationException("tape jammed"); } };

            roCmd.Logger = new CLtfsCmdLogger();
            RunCaptured(roCmd, "/D:E,0.0.1.0");
            // Without the registry value the logger writes nothing, even for an error.
            Assert.Equal("", m_strTrace);

            using (RegistryKey roKey = Registry.LocalMachine.CreateSubKey(strKeyName))
            {
                // Warning is 2 and Error is 1, so at this level an Error entry passes the
                // eMsgLevel <= m_eLogLevel check in Write.
                roKey.SetValue("LogAtMntSvc", (int)EMessageLevel.Warning, RegistryValueKind.DWord);
            }
            try
            {
                // A fresh logger is made after the value exists, since a CLogger's level changes
                // only in ReadSettings.
                roCmd.Logger = new CLtfsCmdLogger();
                RunCaptured(roCmd, "/D:E,0.0.1.0");
                Assert.Contains("Error Run: tape jammed", m_strTrace);
            }
            finally
            {
                // The value is deleted even if the assertion fails, so later runs start without
                // it; the key itself stays.
                using (RegistryKey roKey = Registry.LocalMachine.OpenSubKey(strKeyName, true))
                {
                    roKey.DeleteValue("LogAtMntSvc");
                }
            }
        }
    }
}
