/*
 * Tests that the combined loader evaluates pin levels and timing sheets against loaded
 * specifications, that the file writers produce streams the loaders read back with the formula
 * text intact, and that bad pins, unknown elements, mismatched second edges and edge-less time
 * sets are refused. They also check that a sheet name can be loaded only once until it is
 * unloaded. Several failure tests build bad input by running string Replace over the two sample
 * texts, so those texts must keep the exact substrings the tests replace.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace NationalInstruments.Semiconductor.Specifications.Tests
{
    public class PinLevelsAndTimingTests
    {
        /// <summary>
        /// One sheet named "Levels" with one digital, one PPMU and one power set; with the shared
        /// specifications Vih reads Power.Vhigh = 1.8 V * 0.9 = 1.62 V and Voh reads Power.Vdd / 2
        /// = 0.9 V, while Vol is left out on purpose.
        /// </summary>
        internal const string PinLevelsText = @"<PinLevelsFile xmlns=""http://www.ni.com/Semiconductor/PinLevels"" schemaVersion=""1.0"">
  <PinLevelsSheet name=""Levels"">
    <DigitalPinLevelSets>
      <DigitalPinLevelSet pin=""A""><Vil>0 V</Vil><Vih>Power.Vhigh</Vih><Voh>Power.Vdd / 2</Voh><Vterm>1 V</Vterm><TerminationMode>Vterm</TerminationMode></DigitalPinLevelSet>
    </DigitalPinLevelSets>
    <PpmuPinLevelSets>
      <PpmuPinLevelSet pin=""B""><Vf>Power.Vdd</Vf><IRange>2 mA</IRange></PpmuPinLevelSet>
    </PpmuPinLevelSets>
    <PowerPinLevelSets>
      <PowerPinLevelSet pin=""Vcc""><Vf>Power.Vdd</Vf><Ic>100 mA</Ic><Sense>Remote</Sense></PowerPinLevelSet>
    </PowerPinLevelSets>
  </PinLevelsSheet>
</PinLevelsFile>";

        /// <summary>
        /// Time set "Fast" uses a non-return drive whose Off edge is Clock.Period (10 ns); "Slow"
        /// doubles the period and carries a 2x edge multiplier, so it needs the second edges Data2,
        /// Return2 and Strobe2.
        /// </summary>
        internal const string TimingText = @"<TimingFile xmlns=""http://www.ni.com/Semiconductor/Timing"" schemaVersion=""1.0"">
  <TimingSheet name=""Timing"">
    <TimeSets>
      <TimeSet name=""Fast"">
        <Period>Clock.Period</Period>
        <PinEdges>
          <PinEdge pin=""A"">
            <DriveNonReturn><On>0 ns</On><Data>1 ns</Data><Off>Clock.Period</Off></DriveNonReturn>
            <CompareStrobe><Strobe>5 ns</Strobe></CompareStrobe>
            <DataSource>Pattern</DataSource>
          </PinEdge>
        </PinEdges>
      </TimeSet>
      <TimeSet name=""Slow"">
        <Period>Clock.Period * 2</Period>
        <PinEdges>
          <PinEdge pin=""A"" edgeMultiplier=""2x"">
            <ReturnToLow><On>0 ns</On><Data>1 ns</Data><Return>4 ns</Return><Data2>11 ns</Data2><Return2>14 ns</Return2><Off>20 ns</Off></ReturnToLow>
            <CompareStrobe><Strobe>5 ns</Strobe><Strobe2>15 ns</Strobe2></CompareStrobe>
            <DataSource>Pattern</DataSource>
          </PinEdge>
        </PinEdges>
      </TimeSet>
    </TimeSets>
  </TimingSheet>
</TimingFile>";

        /// <summary>
        /// Gives each test a fresh loader with the shared specifications loaded, so Power.Vdd is
        /// 1.8 V, Power.Vhigh is 1.62 V and Clock.Period is 10 ns.
        /// </summary>
        private static PinLevelsAndTimingLoader LoaderWithSpecifications()
        {
            var loader = new PinLevelsAndTimingLoader();
            loader.LoadSpecificationsFile(TestFiles.Write("specs.specs", SpecificationsTests.SpecificationsText));
            return loader;
        }

        [Fact]
        public void LoadPinLevelsFile_EvaluatesLevelsAgainstSpecifications()
        {
            var loader = LoaderWithSpecifications();

            // LoadPinLevelsFile returns the names of the sheets it added, and that name is the key
            // for GetPinLevelsSheet.
            Assert.Equal(new[] { "Levels" }, loader.LoadPinLevelsFile(TestFiles.Write("levels.pinlevels", PinLevelsText)));
            var sheet = loader.GetPinLevelsSheet("Levels");

            var digital = sheet.DigitalPinLevelSets.Single();
            Assert.Equal("A", digital.Pin);
            Assert.Equal(1.62, digital.Vih, 12);
            Assert.Equal(0.9, digital.Voh, 12);
            // HasVol is false because the digital set has no Vol element.
            Assert.False(digital.HasVol);
            var ppmu = sheet.PpmuPinLevelSets.Single();
            Assert.Equal(1.8, ppmu.Vf, 12);
            // "2 mA" comes back in base units: 0.002 A.
            Assert.Equal(0.002, ppmu.IRange, 12);
            Assert.False(ppmu.HasIf);
            var power = sheet.PowerPinLevelSets.Single();
            Assert.Equal(0.1, power.Ic, 12);
            Assert.Equal(DCPowerMeasurementSense.Remote, power.Sense);
        }

        [Fact]
        public void LoadTimingFile_EvaluatesEdgesAgainstSpecifications()
        {
            var loader = LoaderWithSpecifications();

            Assert.Equal(new[] { "Timing" }, loader.LoadTimingFile(TestFiles.Write("timing.timing", TimingText)));
            var sheet = loader.GetTimingSheet("Timing");

            var fast = sheet.TimeSets.Single(timeSet => timeSet.Name == "Fast");
            // Clock.Period of 10 ns is 10e-9 s, compared to 15 decimal places; DriveOff uses the
            // same formula.
            Assert.Equal(10e-9, fast.Period, 15);
            Assert.Equal(10e-9, fast.PinEdgeReferences.Single().DriveOff, 15);
            var slow = sheet.TimeSets.Single(timeSet => timeSet.Name == "Slow").PinEdgeReferences.Single();
            Assert.Equal(DriveFormat.ReturnToLow, slow.DriveFormat);
            Assert.Equal(EdgeMultiplier._2X, slow.EdgeMultiplier);
            // Return2 of 14 ns and Strobe2 of 15 ns are read as seconds: 14e-9 and 15e-9.
            Assert.Equal(14e-9, slow.DriveReturn2, 15);
            Assert.Equal(15e-9, slow.CompareStrobe2, 15);
            // The test expects two entries in the sheet's PinEdges, one for each time set's edge
            // on pin A.
            Assert.Equal(2, sheet.PinEdges.Length);
        }

        [Fact]
        public void WritePinLevels_LoadsAgain()
        {
            // This loader has no specifications, so the round trip checks the kept formula text
            // (Definition) rather than evaluated numbers.
            var sheet = new PinLevelsFileLoader().LoadPinLevelsFile(TestFiles.Write("levels.pinlevels", PinLevelsText)).Single();
            var stream = new MemoryStream();

            new PinLevelsFileWriter().WritePinLevels(sheet, stream);
            // The writer leaves the stream positioned at its end, so it has to be rewound before
            // the loader can read it.
            stream.Position = 0;
            var reloaded = new PinLevelsFileLoader().LoadPinLevelsFile(stream).Single();

            Assert.Equal("Levels", reloaded.Name);
            // Vih keeps "Power.Vhigh" as text after writing and reloading, not the number 1.62.
            Assert.Equal("Power.Vhigh", reloaded.DigitalPinLevelSets.Single().Vih.Definition);
            Assert.Equal(TerminationMode.Vterm, reloaded.DigitalPinLevelSets.Single().TerminationMode);
            Assert.Equal("2 mA", reloaded.PpmuPinLevelSets.Single().IRange.Definition);
            Assert.Equal(DCPowerMeasurementSense.Remote, reloaded.PowerPinLevelSets.Single().Sense);
        }

        [Fact]
        public void WriteTiming_LoadsAgain()
        {
            var sheet = new TimingFileLoader().LoadTimingFile(TestFiles.Write("timing.timing", TimingText)).Single();
            var stream = new MemoryStream();

            new TimingFileWriter().WriteTiming(sheet, stream);
            stream.Position = 0;
            var reloaded = new TimingFileLoader().LoadTimingFile(stream).Single();

            // The writer keeps the time sets in file order, Fast before Slow.
            Assert.Equal(new[] { "Fast", "Slow" }, reloaded.TimeSets.Select(timeSet => timeSet.Name));
            var slow = reloaded.TimeSets.Last().PinEdgeReferences.Single();
            Assert.Equal(EdgeMultiplier._2X, slow.EdgeMultiplier);
            Assert.Equal(DriveFormat.ReturnToLow, slow.DriveFormat);
            Assert.Equal("14 ns", slow.DriveReturn2.Definition);
        }

        [Fact]
        public void LoadPinLevelsFile_PinThatIsNoIdentifierOrUnknownElement_Fails()
        {
            var loader = new PinLevelsFileLoader();

            // "2B" starts with a digit, so it is refused as an identifier with a FormatException.
            var badPin = Assert.Throws<FormatException>(() => loader.LoadPinLevelsFile(TestFiles.Write("pin.pinlevels", PinLevelsText.Replace("pin=\"B\"", "pin=\"2B\""))));
            Assert.Equal("'2B' is not a valid identifier.", badPin.Message);

            var unknown = Assert.ThrowsAny<IOException>(() => loader.LoadPinLevelsFile(TestFiles.Write("unknown.pinlevels", PinLevelsText.Replace("<Ic>", "<Unknown>1</Unknown><Ic>"))));
            Assert.StartsWith("Error (line 10):", unknown.Message);
            Assert.Contains("Unknown", unknown.Message);
        }

        [Fact]
        public void LoadTimingFile_SecondEdgesMustMatchTheMultiplier()
        {
            var loader = new TimingFileLoader();

            // Removing Data2 from the 2x edge in Slow makes the required second edge missing.
            var missing = Assert.Throws<FormatException>(() => loader.LoadTimingFile(TestFiles.Write("missing.timing", TimingText.Replace("<Data2>11 ns</Data2>", ""))));
            Assert.Equal("The Data2 edge of pin 'A' is missing; a 2x edge multiplier requires it.", missing.Message);

            // This replacement matches only the Fast edge, where Data is followed by Off, so Data2
            // appears on an edge without a 2x multiplier.
            var unexpected = Assert.Throws<FormatException>(() => loader.LoadTimingFile(TestFiles.Write("unexpected.timing", TimingText.Replace("<Data>1 ns</Data><Off>", "<Data>1 ns</Data><Data2>6 ns</Data2><Off>"))));
            Assert.Equal("The Data2 edge of pin 'A' is only allowed with a 2x edge multiplier.", unexpected.Message);
        }

        [Fact]
        public void WriteTiming_TimeSetWithoutEdges_Fails()
        {
            // The sheet is built in code with a time set that has no pin edges, so the file text
            // is not involved.
            var sheet = new FormulaBasedTimingSheet("Timing", string.Empty);
            sheet.AddTimeSet(new FormulaBasedTimeSet("Empty", "10 ns", string.Empty));

            // The writer refuses the sheet with an ArgumentException instead of writing an empty
            // time set.
            var error = Assert.Throws<ArgumentException>(() => new TimingFileWriter().WriteTiming(sheet, new MemoryStream()));

            Assert.Equal("Each time set must have at least one pin edge.", error.Message);
        }

        [Fact]
        public void Loader_SheetLoadedTwiceOrUnloaded_Fails()
        {
            // No specifications are loaded here, and loading the two files still succeeds.
            var loader = new PinLevelsAndTimingLoader();
            var levelsPath = TestFiles.Write("levels.pinlevels", PinLevelsText);
            var timingPath = TestFiles.Write("timing.timing", TimingText);
            loader.LoadPinLevelsFile(levelsPath);
            loader.LoadTimingFile(timingPath);

            // Loading the same file again is refused because the sheet names are already taken,
            // and the messages name "Levels" and "Timing".
            Assert.Contains("'Levels' was already loaded", Assert.ThrowsAny<IOException>(() => loader.LoadPinLevelsFile(levelsPath)).Message);
            Assert.Contains("'Timing' was already loaded", Assert.ThrowsAny<IOException>(() => loader.LoadTimingFile(timingPath)).Message);

            // Unloading is by sheet name, and afterwards a lookup of that name fails.
            loader.UnloadPinLevelsSheet("Levels");
            loader.UnloadTimingSheet("Timing");

            Assert.Contains("has not been loaded", Assert.ThrowsAny<IOException>(() => loader.GetPinLevelsSheet("Levels")).Message);
            Assert.Contains("has not been loaded", Assert.ThrowsAny<IOException>(() => loader.GetTimingSheet("Timing")).Message);
        }
    }
}
