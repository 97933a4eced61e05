/*
 * Tests loading a specifications file, evaluating its formulas with units, editing formulas so
 * that dependent formulas follow, and saving it to a stream that loads again. It also covers
 * refusal of another schemaVersion, of a symbol already loaded from a different file, and reports
 * on formulas that cannot be evaluated. Formulas are addressed as Section.Symbol, for example
 * "Power.Vdd".
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace NationalInstruments.Semiconductor.Specifications.Tests
{
    public class SpecificationsTests
    {
        /// <summary>
        /// Shared with the other test classes: Power.Vdd is 1.8 V, Power.Vhigh refers to Vdd within
        /// the same section, and Clock.Period is 10 ns.
        /// </summary>
        internal const string SpecificationsText = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Specifications xmlns=""http://schemas.vendor.example/Semiconductor/Specifications.xsd"" xmlns:f=""http://schemas.vendor.example/Semiconductor/Formula.xsd"" schemaVersion=""1.0"">
  <Comment>Sample specifications</Comment>
  <Section name=""Power"">
    <Formula symbol=""Vdd""><f:Comment>Core supply</f:Comment><f:Definition>1.8 V</f:Definition></Formula>
    <Formula symbol=""Vhigh""><f:Definition>Vdd * 0.9</f:Definition></Formula>
  </Section>
  <Section name=""Clock"">
    <Formula symbol=""Period""><f:Definition>10 ns</f:Definition></Formula>
  </Section>
</Specifications>";

        /// <summary>
        /// Loads the text from a temporary file and registers the result with a new
        /// FormulaResolver, after which the tests read evaluated values.
        /// </summary>
        private static Specifications LoadAndResolve(string text)
        {
            var specifications = new SpecificationsFileLoader().LoadSpecificationsFile(TestFiles.Write("specs.specs", text));
            new FormulaResolver().AddFormulaProvider(specifications, true);
            return specifications;
        }

        [Fact]
        public void LoadSpecificationsFile_EvaluatesFormulasWithUnits()
        {
            // An empty section is appended to show that a section without formulas is accepted.
            var specifications = LoadAndResolve(SpecificationsText.Replace("</Specifications>", @"<Section name=""Empty"" /></Specifications>"));

            Assert.Equal(1.8, specifications["Power.Vdd"].Value, 12);
            Assert.Equal(1.62, specifications["Power.Vhigh"].Value, 12);
            // Period is held in seconds, so 10 ns times 1e9 gives 10.
            Assert.Equal(10, specifications["Clock.Period"].Value * 1e9, 9);
            Assert.Equal("Sample specifications", specifications.Comment);
        }

        [Fact]
        public void EditAndSave_DependentFollowsAndFileLoadsAgain()
        {
            var specifications = LoadAndResolve(SpecificationsText);
            // The unqualified Period resolves inside the Clock section: 1 / 10 ns = 1e8.
            specifications.AddFormula("Clock.Frequency", "1 / Period");
            specifications["Power.Vdd"].Definition = "2 V";

            // Vhigh follows the edited Vdd: 2 V * 0.9 = 1.8 V.
            Assert.Equal(1.8, specifications["Power.Vhigh"].Value, 12);
            Assert.Equal(1e8, specifications["Clock.Frequency"].Value, 3);
            Assert.True(specifications.RemoveFormula("Power.Vhigh"));
            // Adding a symbol that already exists throws instead of replacing it.
            Assert.Throws<InvalidOperationException>(() => specifications.AddFormula("Power.Vdd", "3 V"));

            var stream = new MemoryStream();
            specifications.ToXml(stream);
            stream.Position = 0;
            var reloaded = new SpecificationsFileLoader().LoadSpecificationsFile(stream);

            // After the removal, the saved file keeps section order, with the new Frequency
            // formula after Period.
            Assert.Equal(new[] { "Power.Vdd", "Clock.Period", "Clock.Frequency" }, reloaded.Formulas.Select(formula => formula.NamespacedSymbol));
            Assert.Equal("2 V", reloaded["Power.Vdd"].Definition);
            Assert.Equal("Core supply", reloaded["Power.Vdd"].Comment);
            Assert.Equal("Sample specifications", reloaded.Comment);
        }

        [Fact]
        public void LoadSpecificationsFile_OtherSchemaVersion_Fails()
        {
            // Only schemaVersion 1.0 is expected here, so "2.0" is refused and named in the
            // message.
            var error = Assert.Throws<InvalidOperationException>(() => LoadAndResolve(SpecificationsText.Replace("schemaVersion=\"1.0\"", "schemaVersion=\"2.0\"")));

            Assert.Contains("Invalid schemaVersion '2.0'", error.Message);
        }

        [Fact]
        public void LoadSpecificationsFile_SymbolOfAnotherLoadedFile_FailsUntilThatFileIsUnloaded()
        {
            var loader = new PinLevelsAndTimingLoader();
            var first = TestFiles.Write("first.specs", SpecificationsText);
            var second = TestFiles.Write("second.specs", SpecificationsText);
            loader.LoadSpecificationsFile(first);

            // Both files define the same symbols, so the second load fails on the first duplicate,
            // Power.Vdd.
            var error = Assert.ThrowsAny<IOException>(() => loader.LoadSpecificationsFile(second));

            Assert.Contains("duplicate symbol 'Power.Vdd'", error.Message);
            loader.UnloadSpecificationsFile(first);
            // Once the first file is unloaded, its symbols are free again and the second file
            // loads.
            loader.LoadSpecificationsFile(second);
        }

        [Fact]
        public void Resolve_FormulaLuaCannotEvaluate_ReportsErrorOnItAndItsDependents()
        {
            // The trailing "*" leaves Vdd unparseable, Vhigh fails because it depends on Vdd, and
            // Clock.Period does not depend on either, so it has no error.
            var specifications = LoadAndResolve(SpecificationsText.Replace("1.8 V", "1.8 V *"));

            Assert.NotNull(specifications["Power.Vdd"].Formula.Error);
            Assert.Equal("Formula depends on a formula that could not be evaluated.", specifications["Power.Vhigh"].Formula.Error);
            Assert.Null(specifications["Clock.Period"].Formula.Error);
        }
    }
}
