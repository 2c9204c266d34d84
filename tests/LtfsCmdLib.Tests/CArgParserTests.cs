/*
 * Unit tests for CArgParser. They check how ParseArgs splits raw arguments into option names and
 * value lists, and how the option prefix and delimiters can be changed. They also check how
 * HandleArgs hands each option's values to its registered handler and collects options that have
 * no handler in InvalidArgs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LtfsCmdLib;
using Xunit;

// Console and Trace are redirected by the command tests; they must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LtfsCmdLib.Tests
{
    public class CArgParserTests
    {
        [Fact]
        public void ParseArgs_SplitsOptionsValuesAndBareValues()
        {
            CArgParser roParser = new CArgParser();
            // Expected split: "/A:1,2" gives A = 1, 2, and "/B" gives B with no values. "/C:x:y"
            // splits only at the first colon, so C = x:y. The trailing comma in "/E:E," leaves an
            // empty second value. Bare values gather under the empty name in argument order.
            string[] astrArgs = { "bare", "/A:1,2", "/B", "/C:x:y", "/E:E,", "more" };
            roParser.ParseArgs(astrArgs);

            IDictionary<string, IEnumerable<string>> roArgs = roParser.ParsedArgs;
            Assert.Equal(new[] { "bare", "more" }, roArgs[""]);
            Assert.Equal(new[] { "1", "2" }, roArgs["A"]);
            Assert.Empty(roArgs["B"]);
            Assert.Equal(new[] { "x:y" }, roArgs["C"]);
            Assert.Equal(new[] { "E", "" }, roArgs["E"]);
            Assert.Equal(astrArgs, roParser.RawArgs);

            // With prefix -, delimiter = and value separator ;, the default-style "/B" no longer
            // counts as an option and becomes a bare value.
            roParser = new CArgParser { OptPrefix = "-", OptDelimiter = "=", ValDelimiter = ";" };
            roParser.ParseArgs(new[] { "-A=1;2", "/B" });
            Assert.Equal(new[] { "1", "2" }, roParser.ParsedArgs["A"]);
            Assert.Equal(new[] { "/B" }, roParser.ParsedArgs[""]);
        }

        [Fact]
        public void OptPrefixAndOptDelimiter_MustDiffer()
        {
            CArgParser roParser = new CArgParser();
            // Setting either one to the other's current value is refused.
            Assert.Throws<ArgumentException>(() => roParser.OptDelimiter = "/");
            Assert.Throws<ArgumentException>(() => roParser.OptPrefix = ":");
        }

        [Fact]
        public void HandleArgs_GivesValuesToHandlerAndUnregisteredOptionsToDefault()
        {
            CArgParser roParser = new CArgParser();
            List<string> astrGot = null;
            roParser.SetArgHandler("", (strOpt, astrVal) => true);
            roParser.SetArgHandler("A", (strOpt, astrVal) => { astrGot = astrVal.ToList(); return true; });
            roParser.ParseArgs(new[] { "/A:1,2", "/Z:3" });

            // Z has no handler, so it lands in InvalidArgs and the whole call returns false, yet
            // A's handler has still received its values.
            Assert.False(roParser.HandleArgs());
            Assert.Equal(new[] { "1", "2" }, astrGot);
            Assert.Equal(new[] { "Z" }, roParser.InvalidArgs);
        }

        [Fact]
        public void OptionNames_AreCaseInsensitiveUnlessSetOtherwise()
        {
            CArgParser roParser = new CArgParser();
            List<string> astrGot = new List<string>();
            roParser.SetArgHandler("", (strOpt, astrVal) => true);
            roParser.SetArgHandler("D", (strOpt, astrVal) => { astrGot.AddRange(astrVal); return true; });
            roParser.ParseArgs(new[] { "/d:E", "/D:F" });

            Assert.True(roParser.HandleArgs());
            // Both spellings reach the D handler, with values in argument order.
            Assert.Equal(new[] { "E", "F" }, astrGot);

            roParser = new CArgParser();
            roParser.SetArgHandler("", (strOpt, astrVal) => true);
            roParser.SetArgHandler("d", (strOpt, astrVal) => true);
            roParser.ParseArgs(new[] { "/D:E" });
            Assert.True(roParser.HandleArgs());

            roParser = new CArgParser { OptNameIsCaseSensitive = true };
            roParser.ParseArgs(new[] { "/d:E", "/D:F" });
            // Case-sensitive names stay apart, and the empty name is listed first even with no
            // bare values.
            Assert.Equal(new[] { "", "d", "D" }, roParser.GetOptNames());
        }
    }
}
