/*
 * Runs PreProcessor.CreateOrUpdateFiles on small source files in a fresh temporary folder. The
 * tests check the generated command and entity properties, and that a rerun rewrites only outputs
 * whose sources changed. Log formats each message into Lines so a test can compare them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Melmedex.Core.CodeGeneration.PreProcessTask;
using Xunit;

namespace PreProcessorTask.Tests
{
    public class Log
    {
        public List<string> Lines = new List<string>();

        public void LogInfo(string message, params object[] args)
        {
            Lines.Add(string.Format(message, args));
        }

        public void LogDebug(string message, params object[] args)
        {
            LogInfo(message, args);
        }
    }

    // One class, so the tests that change the current folder run one at a time
    public class PreProcessorTests
    {
        /// <summary>
        /// Each test gets its own temporary current folder, so the relative names out and Ward.cs
        /// resolve there. Ward.cs holds two marked methods and an unmarked Close; Patient.cs holds
        /// an entity with a method and a second, unmarked class.
        /// </summary>
        public PreProcessorTests()
        {
            Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory("out");
            File.WriteAllText("Ward.cs", "namespace N { partial class W {\n[Command]\nvoid Admit(Patient p) { }\n[Command] public void Refresh() { }\nvoid Close() { } } }");
            File.WriteAllText("Patient.cs", "namespace N { [Entity]\nclass P { string name; private int age;\nint Twice() { int twice = age; if (age > 0) { } return twice; } }\nclass Bed { int number; } }");
        }

        private static List<string> Run(Log log, params string[] sources)
        {
            return new PreProcessor().CreateOrUpdateFiles("Clinic", new List<string>(sources), "out", log);
        }

        [Fact]
        public void WritesACommandPropertyForEachMarkedMethod()
        {
            string code = File.ReadAllText(Assert.Single(Run(new Log(), "Ward.cs")));
            Assert.Contains("AdmitCommand { get { return new MethodCommand(p => Admit((Patient)p)); } }", code);
            Assert.Contains("RefreshCommand { get { return new MethodCommand(p => Refresh()); } }", code);
            Assert.DoesNotContain("Close", code);
        }

        [Fact]
        public void WritesAPropertyForEachFieldOfAnEntity()
        {
            string code = File.ReadAllText(Assert.Single(Run(new Log(), "Patient.cs")));
            Assert.Contains("public string Name { get { return name; } set { name = value; } }", code);
            Assert.Contains("public int Age { get { return age; } set { age = value; } }", code);
            // Twice and its local sit inside a method body that the reader folds away, and
            // Bed.number lies outside the entity, so neither appears.
            Assert.DoesNotContain("wice", code);
            Assert.DoesNotContain("umber", code);
        }

        [Fact]
        public void RewritesOnlyWhatIsOutOfDate()
        {
            File.WriteAllText("Plain.cs", "class Plain { int x; }");
            string[] sources = { "Ward.cs", "Patient.cs", "Plain.cs", "Missing.cs" };
            Run(new Log(), sources);
            // Plain.cs has no markers and Missing.cs does not exist, so only two outputs are
            // expected.
            Assert.Equal(2, Directory.GetFiles("out").Length);
            Log log = new Log();
            Run(log, sources);
            // Nothing changed since the first run, so the second run logs zero of two rewritten.
            Assert.Equal(new[] { "Updated 0/2 command and data model files" }, log.Lines);

            // Moving the write time of Ward.cs a minute ahead makes its output older than its
            // source, so one file is rewritten.
            File.SetLastWriteTimeUtc("Ward.cs", DateTime.UtcNow.AddMinutes(1));
            log = new Log();
            Run(log, sources);
            Assert.Contains("Updated 1/2 command and data model files", log.Lines);
        }
    }
}
