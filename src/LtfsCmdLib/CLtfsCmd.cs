/*
 * Base class for console commands: it parses the command line with CArgParser, checks it through
 * handler delegates, and then either shows help or runs the command. Run fixes the order: Init,
 * ParseArgs, HandleArgs, then ShowHelp or ExecuteCmd, and finally Terminate. Subclasses register
 * handlers in SetupArgParser. The stock handlers store the drive letter and address in protected
 * fields and queue messages in ArgErrMsgs, which HandleArgs and ShowArgErrMsgs read later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using LtfsApi10;
using LtfsMgmtLib.Base;
using LtfsMgmtRes.Properties;

namespace LtfsCmdLib
{
    public abstract class CLtfsCmd : CLtfsObject
    {                
        CArgParser m_roArgParser = null;
        public CArgParser ArgParser { get { return m_roArgParser; } }

        protected string m_strDriveAddress = null;
        protected string m_strDriveLetter = null;
        
        /// <summary>
        /// Handlers add to this list during HandleArgs and this class never clears it, so it keeps
        /// messages from every HandleArgs call on the instance.
        /// </summary>
        IList<string> m_roArgErrs = new List<string>();
        public IList<string> ArgErrMsgs { get { return m_roArgErrs; } }

        /// <summary>
        /// Compared against the parsed option name; unless OptNameIsCaseSensitive is set, both are
        /// upper-cased, so "/?" sets help.
        /// </summary>
        protected string m_strOptHelp = "?";
        public string OptHelp { get { return m_strOptHelp; } set { m_strOptHelp = value; } }

        protected bool m_isOptHelpSet = false;
		public bool IsOptHelpSet { get { return m_isOptHelpSet; } set { m_isOptHelpSet = value; } }

        public IDictionary<string, IEnumerable<string>> CmdArgs { get; set; }
        #region - VIRTUAL PROPERTY -
        /// <summary>
        /// The default is one empty line, so ShowHelp prints a blank line unless a subclass
        /// overrides this.
        /// </summary>
        public virtual IEnumerable<string> HelpText { get { return new string[] { "" }; } }
        /// <summary>
        /// Uses the simple name of the process's entry assembly, not the name of this library.
        /// </summary>
        public virtual string CmdName
        {
            get
            {
                /*
                 * How to Identify Assemblies
                 * http://msdn.microsoft.com/en-us/library/4b0taecw.aspx
                */
                System.Reflection.Assembly asmEntryAssembly = System.Reflection.Assembly.GetEntryAssembly();
                System.Reflection.AssemblyName asmName = asmEntryAssembly.GetName();
                return asmName.Name;
            }
        }
        /// <summary>
        /// True by default, so HandleArgs fails unless some handler sets m_strDriveLetter.
        /// </summary>
        public virtual bool IsDriveLetterRequired { get { return true; } }
        public virtual bool IsDriveAddressRequired { get { return false; } }
        #endregion - VIRTUAL PROPERTY -

        #region - VIRTUAL METHODS -
        #region - Exception Handling -
        /// <summary>
        /// Adds one to the skip count for this override's own frame before delegating, then writes
        /// the message to standard error.
        /// </summary>
        public override void HandleException(Exception roExc, int nSkipStackFrame = 0)
        {
            base.HandleException(roExc, nSkipStackFrame + 1);
            WriteException(roExc);
        }

        public virtual void WriteException(Exception roExc)
        {
            Console.Error.WriteLine(roExc.Message);
        }
        #endregion
        #region - Parse arguments, show help and error -
        /// <summary>
        /// Builds a new parser on each call and makes HandleArg_Default the fallback, so "/?" and
        /// unknown options reach it. SetupArgParser runs before parsing so handlers and delimiters
        /// are already in place.
        /// </summary>
        public virtual void ParseArgs(string[] astrArgs)
        {
            m_roArgParser = new CArgParser();
            m_roArgParser.DefaultArgHandler = HandleArg_Default;
            SetupArgParser();
            m_roArgParser.ParseArgs(astrArgs);
            CmdArgs = m_roArgParser.ParsedArgs;
        }
        public virtual void SetupArgParser() { }

        /// <summary>
        /// Checks in order and stops at the first failure: first the handler results, then whether
        /// the required drive letter and address fields are set.
        /// </summary>
        public virtual bool HandleArgs()
        {
            if (!ArgParser.HandleArgs())
            {
                return false;
            }

            if(IsDriveLetterRequired && String.IsNullOrEmpty(m_strDriveLetter))
            {
                return false;
            }

            if (IsDriveAddressRequired && String.IsNullOrEmpty(m_strDriveAddress))
            {
                return false;
            }
          
            return true;
        }

        /// <summary>
        /// Accepts only an empty value list and otherwise queues an error naming the rebuilt
        /// argument. Under the empty name, any bare word on the command line makes it fail.
        /// </summary>
        public bool HandleArg_NoArg(string strOpt, IEnumerable<string> astrVal)
        {
            bool fRet = false;

            if (0 < astrVal.Count())
            {
                string strArg = MakeArg(strOpt, astrVal);
                ArgErrMsgs.Add(String.Format(MessageResources.LTFS60240E, strArg.Trim()));
             }
             else
             {
                 fRet = true;
             }
            return fRet;
        }

        /// <summary>
        /// Expects one value, a single letter A to Z in either case, stored upper-cased: "/d:e"
        /// sets E. An empty list is reported as ''. "/d:" passes one empty string, which fails the
        /// pattern and is reported as empty text. Each extra value is reported. The letter is
        /// stored even when it fails the check; the false return is what stops the command.
        /// </summary>
        public bool HandleArg_DriveLetterOnly(string strOpt, IEnumerable<string> astrVal)
        {
            int nErrCnt = 0;
            string strErrMsg;
            if (astrVal.Count() < 1)
            {
                strErrMsg = String.Format(LtfsMgmtRes.Properties.MessageResources.LTFS60238E, "\'\'");
                ArgErrMsgs.Add(strErrMsg);
                nErrCnt++;
            }
            else
            { 
                // Parse drive letter and CHK syntax correctness
                if(!Regex.IsMatch(astrVal.ElementAt(0), @"^[A-Z]$", RegexOptions.IgnoreCase))
                {
                    strErrMsg = String.Format(LtfsMgmtRes.Properties.MessageResources.LTFS60238E, astrVal.ElementAt(0));
                    ArgErrMsgs.Add(strErrMsg);
                    nErrCnt++;
                }
                for (int i = 1; i < astrVal.Count(); i++)
                {
                    strErrMsg = String.Format(LtfsMgmtRes.Properties.MessageResources.LTFS60240E, astrVal.ElementAt(i));
                    ArgErrMsgs.Add(strErrMsg);
                    nErrCnt++;
                }
                // Set parsed results as members
                m_strDriveLetter = astrVal.ElementAt(0).ToUpper();
            }

            return (nErrCnt == 0);
        }

        public bool HandleArg_DriveLetterAndDriveAddress(string strOpt, IEnumerable<string> astrVal)
        {
            int nErrCnt = 0;
            string strErrMsg;
            if (astrVal.Count() < 1)
            {
                strErrMsg = String.Format(LtfsMgmtRes.Properties.MessageResources.LTFS60238E, "\'\'");
                ArgErrMsgs.Add(strErrMsg);
                nErrCnt++;
            }
            else
            {
                // Parse drive letter and CHK syntax correctness
                if (!Regex.IsMatch(astrVal.ElementAt(0), @"^[A-Z]$", RegexOptions.IgnoreCase))
                {
                    strErrMsg = String.Format(LtfsMgmtRes.Properties.MessageResources.LTFS60238E, astrVal.ElementAt(0));
                    ArgErrMsgs.Add(strErrMsg);
                    nErrCnt++;
                }
                // Set parsed results as members
                m_strDriveLetter = astrVal.ElementAt(0).ToUpper();

                // Parse drive address and CHK syntax correctness
                if (astrVal.Count() < 2)
                {
                    strErrMsg = String.Format(LtfsMgmtRes.Properties.MessageResources.LTFS60239E, "\'\'");
                    ArgErrMsgs.Add(strErrMsg);
                    nErrCnt++;
                }
                else
                {
                    if (!Regex.IsMatch(astrVal.ElementAt(1), @"^\d+\.\d+\.\d+\.\d+$"))
                    {
                        ArgErrMsgs.Add(String.Format(LtfsMgmtRes.Properties.MessageResources.LTFS60239E,
                            astrVal.ElementAt(1)));
                        nErrCnt++;
                    }
                    // Set parsed results as members
                    m_strDriveAddress = astrVal.ElementAt(1);

                    // Unneeded arg error
                    for (int i = 2; i < astrVal.Count(); i++)
                    {
                        strErrMsg = String.Format(LtfsMgmtRes.Properties.MessageResources.LTFS60240E, astrVal.ElementAt(i));
                        ArgErrMsgs.Add(strErrMsg);
                        nErrCnt++;
                    }
                }
            }

            return (nErrCnt == 0);
        }

        /// <summary>
        /// Uses the same acceptance rule as HandleArg_NoArg: true only for an empty value list.
        /// </summary>
        public bool HandleArg_OptNoVal(string strOpt, IEnumerable<string> astrVal)
        {
            bool fRet = false;
            if (astrVal.Count() == 0)
            {
                fRet = true;
            }

            if (!fRet)
            {
                string strArg = MakeArg(strOpt, astrVal);
                ArgErrMsgs.Add(String.Format(MessageResources.LTFS60240E, strArg.Trim()));
            }

            return fRet;
        }

        /// <summary>
        /// Stored names are upper-cased unless case sensitive, so OptHelp is upper-cased to match.
        /// The help option returns true, and Run shows help before it looks at the overall result.
        /// Every other name that reaches this fallback is reported and rejected.
        /// </summary>
        public bool HandleArg_Default(string strOpt, IEnumerable<string> astrVal)
        {
            if (strOpt.Equals(ArgParser.OptNameIsCaseSensitive ? OptHelp : OptHelp.ToUpper()))
            {
                IsOptHelpSet = true;
                return true;
            }
                     
            string strArg = MakeArg(strOpt, astrVal);
            ArgErrMsgs.Add(String.Format(LtfsMgmtRes.Properties.MessageResources.LTFS60240E, strArg.Trim()));

            return false;
        }

        /// <summary>
        /// Rebuilds argument text for error messages from the stored name, so "/d:e,x" comes back
        /// as "/D:e,x". A value-only entry joins its values with spaces.
        /// </summary>
        public virtual string MakeArg(string strOpt, IEnumerable<string> astrVal)
        {
            string strRet = "";

            if (String.IsNullOrEmpty(strOpt))
            {
                // Arg is value only
                if (0 < astrVal.Count())
                {
                    strRet += String.Join(" ", astrVal);
                }
            }
            else
            {
                strRet += ArgParser.OptPrefix;
                strRet += strOpt;
                if (0 < astrVal.Count())
                {
                    strRet += ArgParser.OptDelimiter;
                    strRet += String.Join(ArgParser.ValDelimiter, astrVal);
                }
            }

            return strRet.Trim();
        }

        /// <summary>
        /// A line shaped like a message ID (LTFS, five digits, then one of E, W, I, D or T) is
        /// looked up as a resource key for the set culture; any other line passes through
        /// unchanged. A missing key gives null from GetString.
        /// </summary>
        public virtual string GetHelpLine(string strLine)
        {
            string strMsg;

            if (Regex.IsMatch(strLine, @"^LTFS\d{5,5}[EWIDT]$", RegexOptions.IgnoreCase))
            {
                try
                {
                    strMsg = LtfsMgmtRes.Properties.MessageResources.ResourceManager.GetString(strLine,
                        LtfsMgmtRes.Properties.MessageResources.Culture);
                }
                catch (Exception)
                {
                    strMsg = "";
                }
            }
            else
            {
                strMsg = strLine;
            }
            return strMsg;
        }

        /// <summary>
        /// A null or malformed format string makes String.Format throw; the exception is caught and
        /// the result is an empty string.
        /// </summary>
        public virtual string GetHelpLine(string strLine, params object[] aroArgs)
        {
            string strMsg;
            try
            {
                strMsg = String.Format(GetHelpLine(strLine), aroArgs);
            }
            catch (Exception)
            {
                strMsg = "";
            }
            return strMsg;
        }

        /// <summary>
        /// Does the same lookup as GetHelpLine but without formatting. A line whose lookup fails or
        /// finds nothing prints as a blank line.
        /// </summary>
        public virtual void ShowHelp()
        {
            string strMsg;
            foreach (string strLine in HelpText)
            {
                if (Regex.IsMatch(strLine, @"^LTFS\d{5,5}[EWIDT]$", RegexOptions.IgnoreCase))
                {
                    try
                    {
                        strMsg = LtfsMgmtRes.Properties.MessageResources.ResourceManager.GetString(strLine, LtfsMgmtRes.Properties.MessageResources.Culture);
                    }
                    catch (Exception)
                    {
                        strMsg = "";
                    }
                }
                else
                {
                    strMsg = strLine;
                }
                Console.WriteLine(strMsg);
            }
        }

        /// <summary>
        /// Starts with a blank line to separate the errors from the help text that Run prints just
        /// before.
        /// </summary>
        public virtual void ShowArgErrMsgs()
        {
            Console.Error.WriteLine();
            foreach (string strMsg in ArgErrMsgs)
            {
                Console.Error.WriteLine(strMsg);
            }
        }
        #endregion - Parse arguments, show help and error -

        /// <summary>
        /// Returns 1 by default, so a subclass that does not override it reports exit code 1 even
        /// with valid arguments.
        /// </summary>
        protected virtual int ExecuteCmd() { return 1; }

        /// <summary>
        /// Help takes priority over argument errors: with "/?" the help prints and 1 is returned
        /// even if other arguments failed. A syntax failure is thrown and caught below, so it goes
        /// through HandleException and GetLtfsExitCode like any other error. Terminate runs in the
        /// finally block.
        /// </summary>
        public virtual int Run(string[] astrArgs)
        {
            int nExitCode = 0;
            try
            {
                base.Init();
                ParseArgs(astrArgs);
                bool fIsArgOk = HandleArgs();
                if(IsOptHelpSet)
                {
                    ShowHelp();
                    nExitCode = 1;
                }
                else
                {
                    if (!fIsArgOk)
                    {
                        ShowHelp();
                        ShowArgErrMsgs();
                        throw LtfsMgmtLib.Exceptions.CCmdSyntaxException.Create(1); 
                    }
                    nExitCode = ExecuteCmd();
                }
               
            }
            catch (Exception roExc)
            {
                HandleException(roExc);
                nExitCode = GetLtfsExitCode(roExc);
            }
            finally
            {
                base.Terminate();
            }
            return nExitCode;
        }
        #endregion - VIRTUAL METHODS -
    }
}
