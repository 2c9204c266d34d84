/*
 * Sample LTFS command. Main builds the command, gives it a CLtfsCmdLogger and hands the arguments
 * to Run, whose result becomes the process exit code. The handlers registered in SetupArgParser
 * fill m_strDriveLetter and m_strDriveAddress, which ExecuteCmd prints before returning 0.
 */
using System;
using System.Collections.Generic;
using LtfsCmdLib;

namespace LtfsCmdSample
{
    /// <summary>
    /// Sample command: takes a drive letter and a drive address with /D and prints them.
    /// </summary>
    public class CSampleCmd : CLtfsCmd
    {
        public override IEnumerable<string> HelpText
        {
            get
            {
                return new string[]
                {
                    String.Format("Usage: {0} /D:<drive letter>,<drive address>", CmdName),
                    "  Prints the drive letter and drive address it is given."
                };
            }
        }

        public override void SetupArgParser()
        {
            // The empty name receives bare values, and HandleArg_NoArg refuses them as not needed.
            ArgParser.SetArgHandler("", HandleArg_NoArg);
            ArgParser.SetArgHandler("D", HandleArg_DriveLetterAndDriveAddress);
        }

        protected override int ExecuteCmd()
        {
            Console.WriteLine("Drive letter: {0}, drive address: {1}", m_strDriveLetter, m_strDriveAddress);
            return 0;
        }

        static int Main(string[] astrArgs)
        {
            CSampleCmd roCmd = new CSampleCmd();
            roCmd.Logger = new CLtfsCmdLogger();
            return roCmd.Run(astrArgs);
        }
    }
}
