using System;
using System.IO;

namespace NationalInstruments.Semiconductor.Specifications.Tests
{
    /// <summary>Writes the text of a test file into a fresh temporary folder.</summary>
    internal static class TestFiles
    {
        public static string Write(string fileName, string text)
        {
            var folder = Path.Combine(Path.GetTempPath(), "SpecificationsTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, fileName);
            File.WriteAllText(path, text);
            return path;
        }
    }
}
