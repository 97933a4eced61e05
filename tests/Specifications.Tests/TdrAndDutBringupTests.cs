/*
 * Tests TDR offset files and DUT bring-up files: loading them with values converted to base units,
 * writing them to a stream and loading that stream again, and refusing bad numbers, mixed site
 * lists, wrong units and a second load. The bring-up values refer to the shared specifications, so
 * ApertureTime and VoltageLimit are evaluated through the combined loader. A further test covers
 * parsing and printing unit-aware numbers with SI prefixes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace NationalInstruments.Semiconductor.Specifications.Tests
{
    public class TdrAndDutBringupTests
    {
        /// <summary>
        /// Two offsets on Digital1: channel 0 at 1.5 ns with apply true, and channel 3 at 250 ps
        /// with apply false.
        /// </summary>
        private const string TdrText = @"<TdrFile xmlns=""http://www.ni.com/Semiconductor/Tdr"" schemaVersion=""1.0"">
  <Comment>Measured offsets</Comment>
  <TdrValue apply=""true"" instrument=""Digital1"" channel=""0"">1.5 ns</TdrValue>
  <TdrValue apply=""false"" instrument=""Digital1"" channel=""3"">250 ps</TdrValue>
</TdrFile>";

        /// <summary>
        /// Site "0,1" lists two DUT sites while "System" names the system site; ApertureTime is
        /// Clock.Period * 100 = 1 µs with the shared specifications.
        /// </summary>
        internal const string DutBringupText = @"<DutBringupFile xmlns=""http://www.ni.com/Semiconductor/DutBringup"" schemaVersion=""1.0"">
  <RelayConfiguration><RelayConfigurationName>Connect</RelayConfigurationName><PostDelaySeconds>5 ms</PostDelaySeconds></RelayConfiguration>
  <ContinuityTest>
    <ApertureTime>Clock.Period * 100</ApertureTime>
    <SettlingTime>1 ms</SettlingTime>
    <ContinuityTestItems>
      <ContinuityTestItem pin=""A"" site=""0,1""><CurrentLevel>-100 uA</CurrentLevel><VoltageLimit>2 V</VoltageLimit><MaxVoltageDrop>-0.2 V</MaxVoltageDrop><MinVoltageDrop>-0.9 V</MinVoltageDrop></ContinuityTestItem>
      <ContinuityTestItem pin=""Vcc"" site=""System""><CurrentLevel>100 uA</CurrentLevel><VoltageLimit>Power.Vdd</VoltageLimit><MaxVoltageDrop>0.9 V</MaxVoltageDrop><MinVoltageDrop>0.2 V</MinVoltageDrop></ContinuityTestItem>
    </ContinuityTestItems>
  </ContinuityTest>
  <PowerSequence>
    <PowerSequenceItem pin=""Vcc""><PostSourceDelay>10 ms</PostSourceDelay><Comment>Core first</Comment></PowerSequenceItem>
  </PowerSequence>
  <DutBringupPattern><PatternName>Bringup</PatternName></DutBringupPattern>
</DutBringupFile>";

        [Fact]
        public void LoadTdr_GivesValuesInSecondsAndSavesAgain()
        {
            var tdr = new PinLevelsAndTimingLoader().LoadTdr(TestFiles.Write("offsets.tdr", TdrText));

            Assert.Equal("Measured offsets", tdr.Comment);
            // Offsets are looked up by instrument name and channel text, here "3".
            Assert.True(tdr.TryGetTdrPinInfo("Digital1", "3", out var info));
            // 250 ps is 250e-12 s, checked with a tolerance of 1e-21.
            Assert.Equal(250e-12, info.TdrValue.NumericValueInBaseUnits, 1e-21);
            Assert.False(info.Enabled);
            Assert.Equal(1.5e-9, tdr.TdrPinInfos[0].TdrValue.NumericValueInBaseUnits, 1e-21);

            var stream = new MemoryStream();
            new TdrFileWriter().WriteTdr(tdr, stream);
            stream.Position = 0;
            var reloaded = new TdrFileLoader().LoadTdrFile(stream);

            // After writing and reloading, values print with their original prefix, "1.5 ns" and
            // "250 ps", and not as plain seconds.
            Assert.Equal(new[] { "1.5 ns", "250 ps" }, reloaded.TdrPinInfos.Select(pinInfo => pinInfo.TdrValue.ToString(CultureInfo.InvariantCulture)));
            Assert.Equal(new[] { true, false }, reloaded.TdrPinInfos.Select(pinInfo => pinInfo.Enabled));
        }

        [Fact]
        public void LoadDutBringup_EvaluatesSettingsAgainstSpecifications()
        {
            var loader = new PinLevelsAndTimingLoader();
            loader.LoadSpecificationsFile(TestFiles.Write("specs.specs", SpecificationsTests.SpecificationsText));
            loader.LoadDutBringup(TestFiles.Write("bringup.dutbringup", DutBringupText));

            // The configuration is stored under the file name without its extension, "bringup".
            var configuration = new DutBringupConfiguration(loader.GetDutBringupConfiguration("bringup"));

            Assert.Equal("Connect", configuration.RelayConfiguration.RelayConfigurationName);
            Assert.Equal(0.005, configuration.RelayConfiguration.PostDelay.NumericValueInBaseUnits, 12);
            // Clock.Period * 100 = 10 ns * 100 = 1e-6 s.
            Assert.Equal(1e-6, configuration.ContinuityTest.ApertureTime, 15);
            Assert.Equal(0.001, configuration.ContinuityTest.SettlingTime, 15);
            var items = configuration.ContinuityTest.ContinuityTestItems;
            // "0,1" becomes the sites 0 and 1, while "System" below becomes -1.
            Assert.Equal(new[] { 0, 1 }, items[0].SiteAsIntegers);
            Assert.Equal(-100e-6, items[0].CurrentLevel, 15);
            Assert.Equal(-0.9, items[0].MinVoltageDrop, 12);
            Assert.Equal(new[] { -1 }, items[1].SiteAsIntegers);
            // VoltageLimit refers to Power.Vdd, which evaluates to 1.8 V.
            Assert.Equal(1.8, items[1].VoltageLimit, 12);
            var power = configuration.PowerSequence.PowerSequenceItems.Single();
            Assert.Equal("Vcc", power.Pin);
            Assert.Equal(0.01, power.PostSourceDelay, 12);
            Assert.Equal("Bringup", configuration.DutBringupPatternName);

            loader.UnloadDutBringup("bringup");
            // After UnloadDutBringup, looking up the same name fails with an IOException.
            Assert.ThrowsAny<IOException>(() => loader.GetDutBringupConfiguration("bringup"));
        }

        [Fact]
        public void WriteDutBringup_LoadsAgain()
        {
            // This loader has no specifications, so formula text such as "Clock.Period * 100" is
            // only kept as its Definition.
            var configuration = new DutBringupFileLoader().LoadDutBringupFile(TestFiles.Write("bringup.dutbringup", DutBringupText));
            var stream = new MemoryStream();

            new DutBringupFileWriter().WriteDutBringup(configuration, stream);
            stream.Position = 0;
            var reloaded = new DutBringupFileLoader().LoadDutBringupFile(stream);

            // The writer does not close the caller's stream, so it can still be read.
            Assert.True(stream.CanRead, "the caller's stream stays open");
            Assert.Equal("Connect", reloaded.RelayConfiguration.RelayConfigurationName);
            Assert.Equal(0.005, reloaded.RelayConfiguration.PostDelay.NumericValueInBaseUnits, 12);
            Assert.Equal("Clock.Period * 100", reloaded.ContinuityTest.ApertureTime.Definition);
            // Site lists are written back as "0, 1", and the system site as "-1".
            Assert.Equal(new[] { "0, 1", "-1" }, reloaded.ContinuityTest.ContinuityTestItems.Select(item => item.Site));
            Assert.Equal("Power.Vdd", reloaded.ContinuityTest.ContinuityTestItems[1].VoltageLimit.Definition);
            Assert.Equal("Core first", reloaded.PowerSequence.PowerSequenceItems.Single().Comment);
            Assert.Equal("Bringup", reloaded.DutBringupPatternName);
        }

        [Fact]
        public void UnitAwareNumericValue_ParsesAndPrintsPrefixesAndUnits()
        {
            // "2.5 mA" splits into prefix "m" and base unit "A", gives 0.0025 in base units, and
            // prints back unchanged.
            var current = UnitAwareNumericValue.Parse("2.5 mA", CultureInfo.InvariantCulture);
            Assert.Equal(0.0025, current.NumericValueInBaseUnits, 15);
            Assert.Equal("A", current.BaseUnit);
            Assert.Equal("m", current.SIPrefix);
            Assert.Equal("2.5 mA", current.ToString(CultureInfo.InvariantCulture));

            Assert.True(UnitAwareNumericValue.TryParse("10 ns", CultureInfo.InvariantCulture, out var time));
            Assert.Equal(10e-9, time.NumericValueInBaseUnits, 1e-21);
            // Text without a number and unit makes TryParse return false instead of throwing.
            Assert.False(UnitAwareNumericValue.TryParse("ten volts", CultureInfo.InvariantCulture, out _));
        }

        [Fact]
        public void BadValues_AreRefused()
        {
            // A TDR value that is not a number is refused, and the message names the channel and
            // instrument.
            var tdr = Assert.Throws<InvalidOperationException>(() => new TdrFileLoader().LoadTdrFile(TestFiles.Write("bad.tdr", TdrText.Replace("250 ps", "fast"))));
            Assert.Equal("The TDR value of channel 3 of instrument 'Digital1' is not a valid number.", tdr.Message);

            // A site list may not combine the system site with DUT sites.
            var mixed = Assert.Throws<FormatException>(() => new DutBringupFileLoader().LoadDutBringupFile(TestFiles.Write("mixed.dutbringup", DutBringupText.Replace(@"site=""0,1""", @"site=""0,System"""))));
            Assert.Equal("The site list '0,System' mixes the system site with DUT sites.", mixed.Message);

            // A post delay in amperes is refused both when loading a file and when it is set on
            // the property directly, since it must be in seconds.
            Assert.Throws<FormatException>(() => new DutBringupFileLoader().LoadDutBringupFile(TestFiles.Write("delay.dutbringup", DutBringupText.Replace("5 ms</PostDelaySeconds>", "5 mA</PostDelaySeconds>"))));
            var delay = Assert.Throws<FormatException>(() => new DutBringupRelayConfiguration().PostDelay = UnitAwareNumericValue.Parse("5 mA", CultureInfo.InvariantCulture));
            Assert.Equal("The value '5 mA' is not in seconds.", delay.Message);
        }

        [Fact]
        public void LoadDutBringup_Twice_Fails()
        {
            var loader = new PinLevelsAndTimingLoader();
            var path = TestFiles.Write("bringup.dutbringup", DutBringupText);
            loader.LoadDutBringup(path);

            // Loading the same bring-up file twice is refused because its name is already
            // registered.
            Assert.Contains("It was already loaded.", Assert.ThrowsAny<IOException>(() => loader.LoadDutBringup(path)).Message);
        }
    }
}
