/*
 * Exercises the collectors against the live machine. Identification fields are compared with the
 * running process's own environment, and a full GetReport run is checked for every section and for
 * equality after an .sd3 round trip through XmlReport. On hosts other than Windows, the
 * Windows-specific collectors are checked to leave empty sections that Validate flags. The class
 * shares the "Process environment" collection with tests that change environment variables and
 * Report.GetMD5, so xUnit runs them one after another rather than in parallel.
 */
using System;
using System.Globalization;
using System.IO;
using Welletec.GARVANEX.SystemDiagnostic;
using Xunit;

namespace Welletec.GARVANEX.SystemDiagnostic.Tests
{
    [Collection("Process environment")]
    public class CollectorTests
    {
        [Fact]
        public void IdentificationGetsThisMachineUserAndTimeZone()
        {
            Report report = new Report();

            report.GetIdentificationInfo(out int progress, out string message);

            IdentificationCommonInformation info = report.Identification.IdentificationCommonInformation;
            Assert.Equal(System.Environment.MachineName, info.MachineName);
            Assert.Equal(System.Environment.UserName, info.UserName);
            Assert.Equal(TimeZoneInfo.Local.DisplayName, info.TimeZone);
            DateTime created = DateTime.ParseExact(info.DateTime, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            // The stored time has only second precision, so the parsed value can trail
            // DateTime.Now by up to a second but cannot pass it. The one-minute lower bound leaves
            // room for a slow run.
            Assert.InRange(created, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.NotNull(report.Identification.QUsers);
            Assert.Empty(report.Identification.Validate().Errors);
        }

        [Fact]
        public void FullReportHasEverySectionAndOpensEqualAfterSaving()
        {
            // GetReport runs the collectors and returns the report it was called on, so Ready, the
            // start and end times and the sections are all set afterwards.
            Report report = new Report().GetReport();

            Assert.True(report.Ready);
            // A report that has not been saved or opened keeps an empty FilePath.
            Assert.Equal("", report.FilePath);
            Assert.True(report.EndTime >= report.StartTime && report.Hardware.EndTime >= report.Hardware.StartTime);
            Assert.All(new object[]
            {
                report.Identification.QUsers, report.User, report.OperatingSystem.CommonInformation, report.OperatingSystem.MicrosoftNet,
                report.OperatingSystem.WindowsUpdates, report.OperatingSystem.ServerComponents, report.OperatingSystem.FireWallInfoProfiles,
                report.Environment.Variables, report.Environment.Processes, report.Environment.Services, report.Environment.Networks,
                report.Environment.InstalledProducts, report.Environment.Registry, report.Environment.LicenseSystem,
                report.Hardware.BaseBoard, report.Hardware.BIOS, report.Hardware.Processors, report.Hardware.Memory, report.Hardware.VideoControllers,
                report.Hardware.Monitors, report.Hardware.Printers, report.Hardware.HardDrives, report.Hardware.DxDiag,
                report.FileSystem, report.FileSystemSystemLogs
            }, Assert.NotNull);
            Assert.NotEmpty(report.Environment.Variables);

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sd3");
            XmlReport.CreateReport(report, path);
            Report loaded = XmlReport.GetReportFromFile(path);
            // The file is removed before the comparison, so a failing equality check does not
            // leave it in the temp folder.
            File.Delete(path);

            // The overloaded == compares values, not references, so the freshly loaded report can
            // match the collected one.
            Assert.True(loaded == report);
        }

        [Fact]
        public void WindowsOnlyCollectorsLeaveEmptySectionsThatValidateReports()
        {
            // On Windows the collectors find real data, so these empty-section checks run only on
            // other systems.
            if (OperatingSystem.IsWindows()) return;
            HardwareInfo hardware = new HardwareInfo();
            EnvironmentInfo environment = new EnvironmentInfo();
            Report report = new Report();

            hardware.GetBIOS();
            hardware.GetProcessors();
            environment.GetRegistry();
            environment.GetKOMPAS3DX64();
            environment.GetInstalledProducts();
            environment.GetServices();
            report.GetFileSystemLogs();

            // BIOS stays a default-constructed BIOSInfo, which equals a fresh one and fails its
            // own validation.
            Assert.Equal(new BIOSInfo(), hardware.BIOS);
            Assert.NotEmpty(hardware.BIOS.Validate().Errors);
            Assert.Empty(hardware.Processors);
            Assert.Empty(environment.Registry.WelletecAppRegistrySections);
            Assert.Empty(environment.Registry.RegistryKeys);
            Assert.NotEmpty(environment.Registry.Validate().Errors);
            Assert.Empty(environment.KOMPAS3DX64.RegistrySubKeys);
            Assert.NotEmpty(environment.KOMPAS3DX64.Validate().Errors);
            Assert.Empty(environment.InstalledProducts.Items);
            Assert.NotEmpty(environment.InstalledProducts.Validate().Errors);
            Assert.Empty(environment.Services);
            Assert.Empty(report.FileSystemSystemLogs.EventLogs);
            // Even without event logs, the log section copies the static Report.SystemTime.
            Assert.Equal(Report.SystemTime, report.FileSystemSystemLogs.SystemTime);
            Assert.NotEmpty(report.FileSystemSystemLogs.Validate().Errors);
        }
    }
}
