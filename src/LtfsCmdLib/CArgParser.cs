/*
 * Splits a command line into named options and their values, then passes each option to a handler
 * delegate. ParseArgs fills a map from option name (upper-cased unless OptNameIsCaseSensitive) to
 * a list of values, and bare arguments go under the empty name. HandleArgs then walks a copy of
 * that map, calls the handler set through SetArgHandler or else DefaultArgHandler, and records
 * failing names in InvalidArgs. Set the prefix, delimiters and case mode before ParseArgs, because
 * parsing and handler lookup read them when called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LtfsCmdLib
{
    /// <summary>
    /// A handler gets the stored option name and its values, which are empty when the option had
    /// none, and returns false to mark the option invalid.
    /// </summary>
    public delegate bool DArgHandler(string strOptName, IEnumerable<string> astrOptValue);

    public class CArgParser
    {
        #region - MEMBER PROPERTY -

        private string          m_strOptPrefix = "/";
        private string          m_strOptDelimiter = ":";
        private string          m_strValDelimiter = ",";

        /// <summary>
        /// Maps each option name to its values. A name given several times keeps all its values in
        /// order, so the arguments "/d:a" and "/d:b" give D -&gt; [a, b].
        /// </summary>
        private Dictionary<string,List<string>> 
                            m_roArgDict = new Dictionary<string,List<string>>();
        private IDictionary<string, DArgHandler> m_roArgHandlers = new Dictionary<string, DArgHandler>();
        /// <summary>
        /// HandleArgs adds to this list and nothing here clears it, so repeated HandleArgs calls
        /// add the same names again.
        /// </summary>
        private IList<string>   m_roInvalidArgs = new List<string>();

        private bool            m_isOptNameCaseSensitive = false;

        private DArgHandler     m_dlgDefaultArgHandler = null;

        private List<string>    m_roRawArgs;
        #endregion - MEMBER PROPERTY -

        #region - PUBLIC PROPERTY -
        public bool OptNameIsCaseSensitive
        {
            get { return m_isOptNameCaseSensitive; }
            set { m_isOptNameCaseSensitive = value; }
        }

        public string OptPrefix 
        { 
            get 
            { 
                return m_strOptPrefix; 
            }
            set
            {
                if (String.IsNullOrEmpty(value) || value.Equals(OptDelimiter))
                {   
                    throw new ArgumentException();
                }
                m_strOptPrefix = value.Trim();
            }
        }

        public string OptDelimiter 
        { 
            get 
            { 
                return m_strOptDelimiter; 
            }
            set
            {
                if (String.IsNullOrEmpty(value) || value.Equals(OptPrefix))
                {   
                    throw new ArgumentException();
                }                
                m_strOptDelimiter = value.Trim();
                // Input made only of whitespace trims to empty and is replaced by a single space,
                // so the delimiter becomes a space.
                if (String.IsNullOrEmpty(m_strOptDelimiter))
                {
                    m_strOptDelimiter = " ";
                }
            }
        }

        /// <summary>
        /// Each get builds a new dictionary holding array copies of every value list, so callers
        /// cannot change the parser's state through it.
        /// </summary>
        public IDictionary<string, IEnumerable<string>> ParsedArgs
        {
            get 
            {
                Dictionary<string , IEnumerable<string>> roArgDictCopy = new Dictionary<string,IEnumerable<string>>();

                foreach (KeyValuePair<string,List<string>> kvpArgDict in m_roArgDict)
                {

                    roArgDictCopy.Add(kvpArgDict.Key, kvpArgDict.Value.ToArray());
                }

                return roArgDictCopy;
            }
        }

        public string ValDelimiter
        {
            get
            {
                return m_strValDelimiter;
            }
            set
            {
                if (String.IsNullOrEmpty(value) || value.Equals(OptPrefix))
                {
                    throw new ArgumentException();
                }
                m_strValDelimiter = value.Trim();
                if (String.IsNullOrEmpty(m_strValDelimiter))
                {
                    m_strValDelimiter = " ";
                }
            } 
        }
        
        public IList<string> InvalidArgs
        {
            get { return m_roInvalidArgs; }
            set { m_roInvalidArgs = value; } 
        }

        /// <summary>
        /// Falls back lazily to DefaultArgHandler_UnkownOpt, which rejects every option. Assigning
        /// null brings that fallback back on the next get.
        /// </summary>
        public DArgHandler DefaultArgHandler
        {
            get
            {
                if (ReferenceEquals(m_dlgDefaultArgHandler, null))
                {
                    m_dlgDefaultArgHandler = DefaultArgHandler_UnkownOpt;
                }
                return m_dlgDefaultArgHandler;
            }
            set { m_dlgDefaultArgHandler = value; }
        }

        /// <summary>
        /// Returns a copy of the list from the last ParseArgs. Before any ParseArgs the field is
        /// null and the List constructor throws ArgumentNullException.
        /// </summary>
        public IEnumerable<string> RawArgs { get { return new List<string>(m_roRawArgs); } }
        #endregion - PUBLIC PROPERTY -

        #region - PUBLIC METHOD -
        /// <summary>
        /// Normalizes the name, creates its list the first time the name is seen, then appends the
        /// value split on ValDelimiter. A null value only registers the name. Empty pieces are
        /// kept, so "/d:" stores one empty string and "/d:E,,X" stores [E, "", X].
        /// </summary>
        protected void AddArg(string strOptName, string strOptValue)
        {
            if (!OptNameIsCaseSensitive)
            {
                strOptName = strOptName.ToUpper();
            }

            List<string> roOptValue;
            if (!m_roArgDict.TryGetValue(strOptName, out roOptValue))
            {
                roOptValue = new List<string>();
                m_roArgDict.Add(strOptName, roOptValue);
            }

            if (!ReferenceEquals(strOptValue, null))
            {
                string[] astrOptVal;
                string[] astrDelimiter = { ValDelimiter };
                astrOptVal = strOptValue.Split(astrDelimiter, StringSplitOptions.None);

                roOptValue.AddRange(astrOptVal);
            }
        }

        public void ParseArgs(IEnumerable<string> roArgList)
        {
            m_roRawArgs = new List<string>(roArgList);

            string strOptName = String.Empty;
            // Registers the empty name first, so it is always present and HandleArgs always
            // dispatches it, even when no bare values were given.
            AddArg(String.Empty, null);

            foreach (string strArg in roArgList)
            {
                string strOptVal = null;
                if (strArg.IndexOf(OptPrefix) == 0)
                {
                    int nOptIdx = strArg.IndexOf(OptDelimiter);
                    if (0 <= nOptIdx)
                    {
                        strOptName = strArg.Substring(OptPrefix.Length, nOptIdx - OptPrefix.Length);
                        strOptVal = strArg.Substring(nOptIdx + OptDelimiter.Length);
                    }
                    else
                    {
                        strOptName = strArg.Substring(OptPrefix.Length);
                        strOptVal = null;
                    }
                }
                else
                {
                    // The ValDelimiter setter never leaves it empty, so each bare value goes to
                    // the empty name rather than to the option before it.
                    if (!String.IsNullOrEmpty(ValDelimiter))
                    {
                        strOptName = String.Empty;
                    }
                    strOptVal = strArg;
                }

                AddArg(strOptName, strOptVal);
            }
        }

        public void ClearArgHandler()
        {
            m_roArgHandlers.Clear();
        }

        public void SetArgHandler(string strArgName, DArgHandler dlgChecker)
        {
            if (!OptNameIsCaseSensitive)
            {
                strArgName = strArgName.ToUpper();
            }
            m_roArgHandlers[strArgName] = dlgChecker;
        }

        public DArgHandler GetArgHandler(string strArgName)
        {
            DArgHandler dlgHandler;
            if (!OptNameIsCaseSensitive)
            {
                strArgName = strArgName.ToUpper();
            }
            if (!m_roArgHandlers.TryGetValue(strArgName, out dlgHandler))
            {
                dlgHandler = null;
            }
            return dlgHandler;
        }
     
        /// <summary>
        /// Calls every handler even after one fails, so all problems are reported together. The
        /// result is true only if every handler returned true.
        /// </summary>
        public bool HandleArgs()
        {
            bool fRet = true;

            IDictionary<string, IEnumerable<string>> roArgDict = ParsedArgs;

            foreach (KeyValuePair<string, IEnumerable<string>> kv in roArgDict)
            {
                DArgHandler dlgHandler = GetArgHandler(kv.Key);
                if ( ReferenceEquals(dlgHandler, null))
                {
                    dlgHandler = DefaultArgHandler;
                }

                bool fHandleRet = dlgHandler(kv.Key, kv.Value);
                if (!fHandleRet)
                {
                    InvalidArgs.Add(kv.Key);
                    fRet = false;
                }
            }

            return fRet;
        }

        public bool DefaultArgHandler_UnkownOpt(string strOpt, IEnumerable<string> astrVal)
        {
            return false;
        }
        
        public IEnumerable<string> GetOptNames()
        {
            return m_roArgDict.Keys;
        }

        /// <summary>
        /// Does not normalize case, so callers must pass the stored form, which is upper-cased
        /// unless names are case sensitive. The returned list is the parser's own, so changing it
        /// changes the parsed values.
        /// </summary>
        public bool GetOptValues(string strOptName, out IList<string> roValueList)
        {
            List<string> roValues = null;
            bool isOptNameExist = m_roArgDict.TryGetValue(strOptName, out roValues);
            roValueList = roValues;

            return isOptNameExist;
        }

        /// <summary>
        /// Prints one line per name as "NAME"="v1","v2". A name with no values prints "NAME"=
        /// alone.
        /// </summary>
        public void DumpArgs()
        {
            IList<string> roArgs;
            foreach (string strName in GetOptNames())
            {
                Console.Write(String.Format("\"{0}\"=", strName));
                bool isOptNameExist = GetOptValues(strName, out roArgs);
                if (isOptNameExist)
                {
                    if (0 < roArgs.Count)
                    {
                        Console.Write("\"");                        
                        Console.Write(String.Join("\",\"", roArgs.ToArray()));
                        Console.Write("\"");
                    }
                }
                Console.WriteLine();
            }
        }
        #endregion
    }
}
