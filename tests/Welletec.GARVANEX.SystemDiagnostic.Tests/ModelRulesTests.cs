/*
 * Checks rules of the model types that need no machine data: the filtered text of a registry key
 * tree, the text form of a period and of a byte size, where a file item with stored content opens
 * from, and where log messages are written. These tests do not change the environment, so the
 * class is outside the serial collection.
 */
using System;
using System.IO;
using System.Linq;
using NLog;
using NLog.Targets;
using Welletec.GARVANEX.SystemDiagnostic;
using Xunit;

namespace Welletec.GARVANEX.SystemDiagnostic.Tests
{
    public class ModelRulesTests
    {
        [Fact]
        public void RegistryTextIsFilteredByProductOnlyWhenFilterIsGiven()
        {
            // A root with one value and two subkeys; only the Alpha branch has a nested key.
            RegistryKeyInfo root = new RegistryKeyInfo
            {
                Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\WELLETEC",
                RegistryValues = { new RegistryItemInfo { Name = "Root", Value = "1" } },
                RegistrySubKeys =
                {
                    new RegistryKeyInfo { Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\WELLETEC\Alpha", RegistrySubKeys = { new RegistryKeyInfo { Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\WELLETEC\Alpha\1.0", RegistryValues = { new RegistryItemInfo { Name = "Path", Value = "C:\\A" } } } } },
                    new RegistryKeyInfo { Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\WELLETEC\Beta", RegistryValues = { new RegistryItemInfo { Name = "Path", Value = "C:\\B" } } }
                }
            };

            string all = root.ToString();
            // The lowercase filter still selects the Alpha branch, so product matching ignores
            // case.
            string alpha = root.ToString("alpha");

            Assert.Equal(all, root.ToString(null));
            Assert.Equal(all, root.ToString(""));
            Assert.Contains("\"Root\"=\"1\"", all);
            Assert.Contains(@"[HKEY_LOCAL_MACHINE\SOFTWARE\WELLETEC\Beta]", all);
            Assert.Contains(@"[HKEY_LOCAL_MACHINE\SOFTWARE\WELLETEC\Alpha\1.0]", alpha);
            Assert.Contains("\"Path\"=\"C:\\A\"", alpha);
            // With a filter, the sibling branch and the root's own values are left out.
            Assert.DoesNotContain("Beta", alpha);
            Assert.DoesNotContain("Root", alpha);
        }

        [Fact]
        public void PeriodAndSizeAreShownAsText()
        {
            // Periods are in milliseconds: 86400000 is exactly one day, and 9000000 is two and a
            // half hours, shown as hours and minutes.
            Assert.Equal("1 сут.", Translation.GetSystemTime(86400000));
            Assert.Equal("2 ч 30 мин", Translation.GetSystemTime(9000000));
            Assert.Equal("0 с", Translation.GetSystemTime(0));
            // 2048 × 1024 bytes is 2048 KB, grouped with the current culture's separator.
            Assert.Equal(string.Format("{0:N0} КБ", 2048), Translation.ByteToKB(2048 * 1024));
        }

        [Fact]
        public void LoadedFileWithContentOpensFromLocalCopy()
        {
            FileItemInfo missing = new FileItemInfo { Name = "app.ini", Path = @"C:\WELLETEC\absent\app.ini", Content = "[app]" };
            FileItemInfo local = new FileItemInfo { Name = "here.txt", Path = Path.GetTempFileName(), Content = "other" };

            // The stored path does not exist here, so LocalPath points to a file holding the
            // stored Content.
            Assert.Equal("[app]", File.ReadAllText(missing.LocalPath));
            // An existing file opens from its own path even when Content differs.
            Assert.Equal(local.Path, local.LocalPath);
        }

        [Fact]
        public void LogMessagesGoToFileTargetNamedSystemDiagnostic()
        {
            string message = "проверка журнала " + Guid.NewGuid();

            ReportLogger.SendLogMessage(message, MessageTypes.Error);
            // Flush makes the file target write its buffer before the file is read.
            LogManager.Flush();

            FileTarget target = LogManager.Configuration.AllTargets.OfType<FileTarget>().First(c => c.Name.Contains("SystemDiagnostic"));
            // FileName is a layout, and rendering it with an Info event gives the file path for
            // that event.
            string file = target.FileName.Render(new LogEventInfo { Level = LogLevel.Info });
            Assert.Contains(message, File.ReadAllText(file));
        }
    }
}
