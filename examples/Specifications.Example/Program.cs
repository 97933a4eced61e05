/*
 * Loads a pin map, specifications, pin levels, timing, TDR offsets and a DUT bring-up file from
 * one folder into one shared PinLevelsAndTimingLoader, then prints the evaluated results to the
 * console. The specifications file is loaded before the levels, timing and bring-up files, and
 * values there such as Power.Vdd are evaluated against it. The sheets are then read back by the
 * names the load calls returned. Any exception stops the run: its message goes to standard error
 * and the process returns 1, while a complete run returns 0.
 */
using System;
using System.IO;
using System.Linq;
using NationalInstruments.Semiconductor.Specifications;

/// <summary>
/// Loads the files of one folder through one PinLevelsAndTimingLoader and prints what they
/// evaluate to.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        // The folder is the first argument, or "data" relative to the current directory when no
        // argument is given; any further arguments are ignored.
        var folder = args.Length > 0 ? args[0] : "data";
        var loader = new PinLevelsAndTimingLoader();
        try
        {
            loader.LoadPinMap(Path.Combine(folder, "PinMap.pinmap"));
            loader.LoadSpecificationsFile(Path.Combine(folder, "Specifications.specs"));
            // Single throws unless the file yields exactly one sheet name, so a levels file with
            // zero or several sheets ends in the catch below; the returned name is the key for
            // GetPinLevelsSheet.
            var levelsSheetName = loader.LoadPinLevelsFile(Path.Combine(folder, "PinLevels.pinlevels")).Single();
            // The same exactly-one rule applies to the timing file; the name keys GetTimingSheet
            // further down.
            var timingSheetName = loader.LoadTimingFile(Path.Combine(folder, "Timing.timing")).Single();
            // LoadTdr hands back the TDR data directly instead of a name to look up later.
            var tdr = loader.LoadTdr(Path.Combine(folder, "Offsets.tdr"));
            // The bring-up file is registered under a name; the lookup below uses "Bringup", the
            // file name without its extension, and the tests use the same naming.
            loader.LoadDutBringup(Path.Combine(folder, "Bringup.dutbringup"));

            var pinMap = loader.GetPinMap();
            Console.WriteLine("Pins: " + string.Join(", ", pinMap.GetPins.Select(pin => pin.Name)));
            Console.WriteLine("Sites: " + string.Join(", ", pinMap.GetSites));
            Console.WriteLine("Instruments: " + string.Join(", ", pinMap.GetInstruments.Select(instrument => $"{instrument.Name} ({instrument.InstrumentType})")));

            var levels = loader.GetPinLevelsSheet(levelsSheetName);
            foreach (var set in levels.DigitalPinLevelSets)
                Console.WriteLine($"Digital levels {set.Pin}: Vil {set.Vil} V, Vih {set.Vih} V, Vol {set.Vol} V, Voh {set.Voh} V");
            foreach (var set in levels.PpmuPinLevelSets)
                Console.WriteLine($"PPMU levels {set.Pin}: Vf {set.Vf} V, IRange {set.IRange} A");
            foreach (var set in levels.PowerPinLevelSets)
                Console.WriteLine($"Power levels {set.Pin}: Vf {set.Vf} V, Ic {set.Ic} A, sense {set.Sense}");

            foreach (var timeSet in loader.GetTimingSheet(timingSheetName).TimeSets)
                foreach (var edge in timeSet.PinEdgeReferences)
                    Console.WriteLine($"Time set {timeSet.Name}, period {timeSet.Period} s, pin {edge.Pin}: {edge.DriveFormat}, on {edge.DriveOn} s, data {edge.DriveData} s, off {edge.DriveOff} s, strobe {edge.CompareStrobe} s");

            // TdrValue keeps its unit, so NumericValueInBaseUnits gives seconds, for example 1.5
            // ns prints as 1.5E-09.
            foreach (var value in tdr.TdrPinInfos)
                Console.WriteLine($"TDR {value.Instrument} channel {value.Channel}: {value.TdrValue.NumericValueInBaseUnits} s, apply {value.Enabled}");

            // The raw configuration from the loader is wrapped in DutBringupConfiguration, which
            // exposes the evaluated times, currents and voltages printed below.
            var bringup = new DutBringupConfiguration(loader.GetDutBringupConfiguration("Bringup"));
            Console.WriteLine($"Bring-up relay configuration {bringup.RelayConfiguration.RelayConfigurationName}, post delay {bringup.RelayConfiguration.PostDelay.NumericValueInBaseUnits} s");
            Console.WriteLine($"Continuity aperture {bringup.ContinuityTest.ApertureTime} s, settling {bringup.ContinuityTest.SettlingTime} s");
            foreach (var item in bringup.ContinuityTest.ContinuityTestItems)
                Console.WriteLine($"Continuity {item.Pin}, sites {item.Site}: current {item.CurrentLevel} A, limit {item.VoltageLimit} V, drop {item.MinVoltageDrop} V to {item.MaxVoltageDrop} V");
            foreach (var item in bringup.PowerSequence.PowerSequenceItems)
                Console.WriteLine($"Power sequence {item.Pin}: post source delay {item.PostSourceDelay} s");
            Console.WriteLine($"Bring-up pattern {bringup.DutBringupPatternName}");
            return 0;
        }
        catch (Exception exception)
        {
            // Only the message is printed; the exception type and stack trace are dropped.
            Console.Error.WriteLine(exception.Message);
            return 1;
        }
    }
}
