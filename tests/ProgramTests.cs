/*
 * Runs the built program through the dotnet host as a child process and checks its exit code, its
 * standard output and error, and the files it leaves behind. Each test gets a fresh temporary
 * folder: the constructor fills it with copies of the example files, the test may edit those
 * copies with Replace, RunIn or Run starts the program with that folder as its working directory,
 * Project and Attribute read the resulting .iax XML back, and Dispose deletes the folder.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml.Linq;
using Xunit;

namespace IANETExport
{
    /// <summary>
    /// Runs the program as a user does, in a process of its own, in a folder holding a copy of
    /// the example and of the stand-in's template.
    /// </summary>
    public sealed class ProgramTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance; xUnit creates the class anew for each test, so no test sees the
        /// files another test wrote.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "IANETExport.Tests." + Guid.NewGuid().ToString("N"));

        public ProgramTests()
        {
            string example = Path.Combine(AppContext.BaseDirectory, "example");
            // Copying recursively with relative paths keeps subfolders such as files, so the
            // relative Source paths in the example still resolve against the copy.
            foreach(string file in Directory.GetFiles(example, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(folder, Path.GetRelativePath(example, file));
                // CreateDirectory also creates the temporary root on the first file and does
                // nothing when the folder already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
        }

        public void Dispose()
        {
            // Recursive, so outputs such as out.iax and out.msi go with the copies.
            Directory.Delete(folder, true);
        }

        (int Code, string Out, string Error) RunIn(string language, params string[] args)
        {
            // With the working directory set to the temporary folder, relative arguments like
            // example.veldevo and out.iax resolve to the copies.
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = folder, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(typeof(IANETExport).Assembly.Location);
            foreach(string arg in args)
                start.ArgumentList.Add(arg);
            // Removing these leaves LANG to pick the child's language, so de_DE.UTF-8 yields the
            // German messages.
            start.Environment.Remove("LC_ALL");
            start.Environment.Remove("LC_MESSAGES");
            start.Environment["LANG"] = language;
            using Process process = Process.Start(start);
            // Both streams are read asynchronously before waiting, so a child that fills one pipe
            // cannot block while the test waits on the other.
            var output = process.StandardOutput.ReadToEndAsync();
            var error = process.StandardError.ReadToEndAsync();
            process.WaitForExit();
            return (process.ExitCode, output.Result, error.Result);
        }

        (int Code, string Out, string Error) Run(params string[] args)
        {
            // Pins English messages whatever the machine's own locale is.
            return RunIn("en_US.UTF-8", args);
        }

        XElement Project(string name)
        {
            // Loads from disk on each call, so it reflects what the last run wrote.
            return XDocument.Load(Path.Combine(folder, name)).Root;
        }

        /* The attribute of the one element that has the given ID. */
        static string Attribute(XElement project, string ID, string name)
        {
            // Searches every section at once; Single throws when no element or more than one
            // element has the ID, so a duplicate ID fails the test.
            return (string)project.Descendants().Single(e => (string)e.Attribute("ID") == ID).Attribute(name);
        }

        void Replace(string file, string text, string replacement)
        {
            string path = Path.Combine(folder, file);
            File.WriteAllText(path, File.ReadAllText(path).Replace(text, replacement));
        }

        [Fact]
        public void Usage_FewerThanThreeArgumentsPrintsTheUsageInTheCulturesLanguage()
        {
            // Two arguments are one short.
            var english = Run("example.veldevo", "template.iax");
            Assert.Equal(1, english.Code);
            Assert.Contains("error: Three arguments are required. Usage: IANETExport <veldevo file> <template .iax> <output .iax> [-b]", english.Error);

            // No arguments at all, under a German locale.
            var german = RunIn("de_DE.UTF-8");
            Assert.Equal(1, german.Code);
            Assert.Contains("Fehler: Drei Argumente sind erforderlich. Aufruf: IANETExport <veldevo file>", german.Error);
        }

        [Fact]
        public void Messages_EveryLanguageHoldsEveryKey()
        {
            // Sorting the keys makes the comparison independent of order, so the arrays are equal
            // only when a language has exactly the English keys.
            string[] Keys(string baseName) => new ResourceManager(baseName, typeof(IANETExport).Assembly)
                .GetResourceSet(CultureInfo.InvariantCulture, true, false)
                .Cast<DictionaryEntry>().Select(e => (string)e.Key).OrderBy(k => k).ToArray();

            string[] english = Keys("IANETExport.Messages");
            foreach(string language in new[] { "de", "fr", "ja" })
                Assert.Equal(english, Keys("IANETExport.Messages." + language));
        }

        [Fact]
        public void Errors_AreReportedWithTheStackTraceAndFail()
        {
            void AssertReported(string message, params string[] args)
            {
                var run = Run(args);
                Assert.Equal(1, run.Code);
                Assert.Contains("Exception stack trace:", run.Error);
                Assert.Contains(message, run.Error);
            }

            // The message is expected to name the missing input.
            AssertReported("missing.veldevo", "missing.veldevo", "template.iax", "out.iax");

            // Not XML, so OpenProject catches the XmlException and returns null.
            File.WriteAllText(Path.Combine(folder, "broken.iax"), "not a project");
            AssertReported("Unable to open the IANET project for reading and writing:", "example.veldevo", "broken.iax", "out.iax");

            // Points a directoryRef at an ID that no directory in the file defines.
            Replace("example.veldevo", "<directoryRef>_0000000000D1<", "<directoryRef>_0000000000D9<");
            AssertReported("The VELDEVO file refers to a directory that it does not define: _0000000000D9", "example.veldevo", "template.iax", "out.iax");
        }

        [Fact]
        public void Export_WritesTheExampleIntoACopyOfTheTemplate()
        {
            var run = Run("example.veldevo", "template.iax", "out.iax");
            // A skipped magic folder is a warning, not a failure.
            Assert.Equal(0, run.Code);
            // The folders under an unmapped magic folder are skipped with one warning.
            Assert.Single(run.Out.Split('\n'), line => line.Contains("warning: The folders under this unsupported magic folder are skipped: $UNIX_USR_SHARE$"));

            XElement project = Project("out.iax");
            Assert.Equal("Example Viewer", (string)project.Attribute("ProductName"));
            Assert.Equal("Example Software", (string)project.Attribute("Manufacturer"));
            Assert.Equal("Application", Attribute(project, "_0000000000A1", "Title"));
            Assert.Equal("The manual", Attribute(project, "_0000000000A2", "Description"));

            Assert.Equal("ProgramFilesFolder", Attribute(project, "_0000000000D1", "Parent"));
            Assert.Equal("_0000000000D1", Attribute(project, "_0000000000D2", "Parent"));
            Assert.Equal("bin", Attribute(project, "_0000000000D2", "FolderName"));
            // D3's folder is a simple path, so doFolderAsProperty added a top-level directory
            // whose ID, Name and FolderName are all that string.
            Assert.Equal("[CommonAppDataFolder]", Attribute(project, "_0000000000D3", "Parent"));
            Assert.Equal("[CommonAppDataFolder]", Attribute(project, "[CommonAppDataFolder]", "FolderName"));

            // GetSourcePath joins with Path.Combine, so the expected value uses it too and matches
            // the platform's separator.
            Assert.Equal(Path.Combine("files", "viewer.txt"), Attribute(project, "_0000000000F1", "Source"));
            Assert.Equal("viewer.txt", Attribute(project, "_0000000000F1", "FileName"));
            Assert.Equal("_0000000000D2", Attribute(project, "_0000000000F1", "Directory"));
            Assert.Equal("_0000000000A2", Attribute(project, "_0000000000F2", "Feature"));

            // The speed folder gets its parent, source folder, patterns and feature from
            // ExportSpeedFolder.
            Assert.Equal("_0000000000D1", Attribute(project, "_0000000000C1", "Parent"));
            Assert.Equal(Path.Combine("files", "samples"), Attribute(project, "_0000000000C1", "SourceFolder"));
            Assert.Equal("*.txt; *.xml", Attribute(project, "_0000000000C1", "IncludePattern"));
            Assert.Equal("*.bak", Attribute(project, "_0000000000C1", "ExcludePattern"));
            // Found by GetIANETFeature through a relationship whose source is feature A1.
            Assert.Equal("_0000000000A1", Attribute(project, "_0000000000C1", "Feature"));

            // The directory under the unmapped magic folder, and the file in it, are left out.
            Assert.DoesNotContain(project.Descendants(), e => (string)e.Attribute("ID") is "_0000000000D4" or "_0000000000F4");
        }

        [Fact]
        public void Export_AgainIntoTheSameProjectReplacesWhatTheLastExportAdded()
        {
            // Output and template are the same file, so the second export starts from the first
            // one's result.
            Assert.Equal(0, Run("example.veldevo", "template.iax", "template.iax").Code);
            string[] first = Project("template.iax").Descendants().Attributes("ID").Select(a => a.Value).ToArray();

            Assert.Equal(0, Run("example.veldevo", "template.iax", "template.iax").Code);
            string[] second = Project("template.iax").Descendants().Attributes("ID").Select(a => a.Value).ToArray();

            // No duplicate IDs: the elements added first are removed before the second export adds
            // them again, and doFolderAsProperty skips a folder directory that already exists.
            Assert.Equal(second.Distinct().Count(), second.Length);
            Assert.Equal(first.OrderBy(id => id), second.OrderBy(id => id));
        }

        [Fact]
        public void Export_ABlankProductNameKeepsTheTemplates()
        {
            // A product name of only a space.
            Replace("example.veldevo", "ProductName=\"Example Viewer\"", "ProductName=\" \"");
            Assert.Equal(0, Run("example.veldevo", "template.iax", "out.iax").Code);

            XElement project = Project("out.iax");
            // The template's product name stays, while the manufacturer is still set.
            Assert.Equal("Template Product", (string)project.Attribute("ProductName"));
            Assert.Equal("Example Software", (string)project.Attribute("Manufacturer"));
        }

        [Fact]
        public void Build_WritesTheMsiNextToTheOutputProject()
        {
            var run = Run("example.veldevo", "template.iax", "out.iax", "-b");
            Assert.Equal(0, run.Code);
            Assert.Contains("Building out.msi", run.Out);

            string listing = File.ReadAllText(Path.Combine(folder, "out.msi"));
            // Listing fields are tab-separated: kind, feature title, target path, absolute source.
            // TargetPath walks Parent links, so viewer.txt in bin, under Example Viewer, under the
            // program files directory becomes [ProgramFilesFolder]\Example Viewer\bin\viewer.txt.
            Assert.Contains("Application\t[ProgramFilesFolder]\\Example Viewer\\bin\\viewer.txt\t" + Path.Combine(folder, "files", "viewer.txt"), listing);
            // Speed folder line: target path, source folder, include and exclude patterns.
            Assert.Contains("[ProgramFilesFolder]\\Example Viewer\\Samples\t" + Path.Combine(folder, "files", "samples") + "\t*.txt; *.xml\t*.bak", listing);
        }

        [Fact]
        public void Build_FailsAtTheFirstErrorAndWritesNoMsi()
        {
            // Removing a source file makes Build report an error for manual.txt.
            File.Delete(Path.Combine(folder, "files", "manual.txt"));
            var run = Run("example.veldevo", "template.iax", "out.iax", "-b");
            Assert.Equal(1, run.Code);
            Assert.Contains("error: The build failed: The source of the file manual.txt does not exist", run.Error);
            // Build writes the listing only when no error came, so no msi file exists.
            Assert.False(File.Exists(Path.Combine(folder, "out.msi")));
        }
    }
}
