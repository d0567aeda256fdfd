/*
 * Checks collectors that read process-wide state: the environment variables, the process list, and
 * the file-system scan that finds vendor folders through HOME and the XDG base directories. Each
 * test sets that state, runs one collector and restores what it changed in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Welletec.GARVANEX.SystemDiagnostic;
using Xunit;

namespace Welletec.GARVANEX.SystemDiagnostic.Tests
{
    /// <summary>
    /// Тесты меняют переменные окружения процесса и Report.GetMD5: классы, которые их читают или меняют, входят в эту же коллекцию
    /// </summary>
    [Collection("Process environment")]
    public class EnvironmentCollectorTests
    {
        [Fact]
        public void VariableSetByTestAndOwnProcessAreCollected()
        {
            // A GUID suffix keeps the name unique, so the assertion cannot match a variable that
            // was already set.
            string name = "SD_TEST_" + Guid.NewGuid().ToString("N");
            // The non-ASCII value checks that the text is collected unchanged.
            System.Environment.SetEnvironmentVariable(name, "значение");
            try
            {
                EnvironmentInfo environment = new EnvironmentInfo();
                environment.GetVariables();
                environment.GetProcesses();

                Assert.Contains(environment.Variables, c => c.Name == name && c.Value == "значение");
                // ProcessId is kept as a string, so the current id is converted before comparing.
                // Single also fails if the list holds this process twice.
                ProcessInfo own = Assert.Single(environment.Processes, c => c.ProcessId == System.Environment.ProcessId.ToString());
                Assert.NotEqual("", own.Name);
                // WorkingSetSize is stored as text and is parsed here with the current culture.
                Assert.True(double.Parse(own.WorkingSetSize) > 0);
                Assert.Empty(own.Validate().Errors);
            }
            finally
            {
                // Setting null removes the variable so it does not carry into later tests.
                System.Environment.SetEnvironmentVariable(name, null);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FileSystemFindsVendorFoldersUnderHome(bool md5)
        {
            // A throwaway home under the temp folder holds a config folder and a data folder laid
            // out like the XDG defaults, each with a vendor subfolder.
            string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string config = Path.Combine(home, ".config", "WELLETEC", "SD_Info3");
            string data = Path.Combine(home, ".local", "share", "WELLETEC");
            Directory.CreateDirectory(config);
            Directory.CreateDirectory(data);
            File.WriteAllText(Path.Combine(config, "Settings.xml"), "<Settings><GetMD5>true</GetMD5></Settings>");
            File.WriteAllBytes(Path.Combine(data, "Tool.EXE"), new byte[] { 1, 2, 3 });
            string[] names = { "HOME", "XDG_CONFIG_HOME", "XDG_DATA_HOME" };
            // Saved values may be null; passing null back in the finally block removes a variable
            // that was not set before.
            string[] saved = names.Select(System.Environment.GetEnvironmentVariable).ToArray();
            bool savedMD5 = Report.GetMD5;
            try
            {
                System.Environment.SetEnvironmentVariable("HOME", home);
                System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
                System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(home, ".local", "share"));
                // Both values of md5 run, so the MD5 assertion covers the hash being filled and
                // being left null.
                Report.GetMD5 = md5;

                Report report = new Report();
                report.GetFileSystem(out int progress, out string message);

                // The scan reports its progress as 20.
                Assert.Equal(20, progress);
                Assert.NotEqual("", message);
                // Only the two vendor folders lie under the fake home: one reached through
                // XDG_CONFIG_HOME and one through XDG_DATA_HOME.
                Assert.Equal(2, report.FileSystem.Folders.Count(c => c.Name.StartsWith(home)));
                Assert.Empty(report.FileSystem.Validate().Errors);
                FileItemInfo settings = report.FileSystem.Files.Single(c => c.Name == "Settings.xml");
                FileItemInfo tool = report.FileSystem.Files.Single(c => c.Name == "Tool.EXE");
                // The .xml settings file is classed as configuration and its text is stored. The
                // .EXE is classed as executable, keeps its full path and gets no Content.
                Assert.Contains(settings.Extension, FileSystemInfo.ConfigExtensions);
                Assert.Equal("<Settings><GetMD5>true</GetMD5></Settings>", settings.Content);
                Assert.Contains(tool.Extension, FileSystemInfo.ExecExtensions);
                Assert.Equal(Path.Combine(data, "Tool.EXE"), tool.Path);
                Assert.Null(tool.Content);
                // Convert.ToHexString gives uppercase hex of the three written bytes, which the
                // stored MD5 must match when hashing is on.
                Assert.Equal(md5 ? Convert.ToHexString(MD5.HashData(new byte[] { 1, 2, 3 })) : null, tool.MD5);
                // The flat Files list and the folder's own list hold the same object, not a copy.
                Assert.Contains(report.FileSystem.Folders.SelectMany(c => c.Files), c => ReferenceEquals(c, tool));
            }
            finally
            {
                for (int i = 0; i < names.Length; i++)
                {
                    System.Environment.SetEnvironmentVariable(names[i], saved[i]);
                }
                Report.GetMD5 = savedMD5;
                Directory.Delete(home, true);
            }
        }
    }
}
