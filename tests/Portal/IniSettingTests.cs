/*
 * Checks IniSetting's reads and writes of the portal's app.ini and AppSetting's parsing of time
 * ranges, file sizes and booleans. Settings live in one shared file, so tests that shrink a limit
 * put back a normal value afterwards.
 */
using System;
using System.IO;
using Evritra.Portal.Settings;
using Xunit;

namespace Evritra.Tests.Portal
{
    public class IniSettingTests
    {
        public IniSettingTests()
        {
            // Touching PortalData.Folder makes sure the portal's test folder and its app.ini are
            // set up first.
            Assert.NotNull(PortalData.Folder);
        }

        [Fact]
        public void TimeValuesAndRangesAreMilliseconds()
        {
            int min, max;
            // Units convert to milliseconds: 10s gives 10000 and 2m gives 120000.
            IniSetting.WriteSetting("system", "AdUpdateIntervalRange", "10s-2m");
            AppSetting.AdUpdateIntervalRange(out min, out max);
            Assert.Equal(10000, min);
            Assert.Equal(120000, max);

            // A bare number counts as seconds, so 5 gives 5000. A minimum larger than the maximum
            // is kept as it is.
            IniSetting.WriteSetting("system", "AdUpdateIntervalRange", "1h-5");
            AppSetting.AdUpdateIntervalRange(out min, out max);
            Assert.Equal(3600000, min);
            Assert.Equal(5000, max);

            // A single value without a dash is not a range, so both ends come out as 0.
            IniSetting.WriteSetting("system", "AdUpdateIntervalRange", "90s");
            AppSetting.AdUpdateIntervalRange(out min, out max);
            Assert.Equal(0, min);
            Assert.Equal(0, max);
        }

        [Fact]
        public void FileLengthsAreBytesWithBareNumbersInKilobytes()
        {
            // kb multiplies by 1024 and m by 1024 squared. A bare number counts as kilobytes, so 5
            // gives 5120.
            IniSetting.WriteSetting("system", "LogLimitSize", "2kb");
            Assert.Equal(2048, AppSetting.LimitSize);
            IniSetting.WriteSetting("system", "LogLimitSize", "3m");
            Assert.Equal(3 * 1024 * 1024, AppSetting.LimitSize);
            IniSetting.WriteSetting("system", "LogLimitSize", "5");
            Assert.Equal(5120, AppSetting.LimitSize);
            // Puts back a large limit so that logging in other tests does not roll over.
            IniSetting.WriteSetting("system", "LogLimitSize", "1mb");
        }

        [Fact]
        public void WritesAddMissingSectionsAndBooleansAreStrict()
        {
            IniSetting.WriteSetting("newsection", "Key", "value");
            Assert.Equal("value", IniSetting.ReadSettingString("newsection", "Key"));
            // A missing section is appended as a header line with the key on the next line.
            Assert.Contains("[newsection]" + Environment.NewLine + "Key=value", File.ReadAllText(Path.Combine(PortalData.Folder, "app.ini")));

            // The section name matches regardless of case, so "SYSTEM" writes the key that
            // AppSetting reads. "yes" is not a boolean text, so reading throws.
            IniSetting.WriteSetting("SYSTEM", "ExitPrompt", "yes");
            Assert.Throws<FormatException>(() => AppSetting.ExitPrompt);
            AppSetting.ExitPrompt = true;
            Assert.True(AppSetting.ExitPrompt);
            Assert.Equal("fallback", IniSetting.ReadSettingString("system", "NoSuchKey", "fallback"));
        }
    }
}
