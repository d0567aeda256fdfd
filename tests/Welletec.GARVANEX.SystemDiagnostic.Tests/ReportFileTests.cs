/*
 * Round-trips reports through XmlReport files and checks the model rules around them. Sample
 * builds a report with one filled item in most sections. The tests save it as .sd3, .zip or .xml,
 * load it back with GetReportFromFile and compare the result with the overloaded == operator.
 * Other tests check that sections left out of a save come back null and that files which are not
 * reports raise InvalidDataException. The rest cover how equality and hash codes behave, what
 * ValidateAll reports per section, and how PropertyList turns an object's properties into caption
 * and value rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Welletec.GARVANEX.SystemDiagnostic;
using Xunit;

namespace Welletec.GARVANEX.SystemDiagnostic.Tests
{
    public class ReportFileTests
    {
        /// <summary>
        /// Each call builds fresh objects with the same values, so two calls give reports that are
        /// equal but are not the same instances.
        /// </summary>
        private static Report Sample()
        {
            Report report = new Report { Version = "3.1.0.0", StartTime = new DateTime(2026, 12, 1, 10, 0, 0), EndTime = new DateTime(2026, 12, 1, 10, 5, 0) };
            report.Identification.IdentificationCommonInformation = new IdentificationCommonInformation { DateTime = "01.12.2026 10:00:00", MachineName = "PC1", UserName = "ivan", TimeZone = "UTC" };
            report.Identification.QUsers = new List<QUserInfo> { new QUserInfo { UserName = "ivan", LoginTime = new DateTime(2026, 12, 1, 8, 0, 0) } };
            report.OperatingSystem.CommonInformation = new CommonInformationInfo { Name = "Windows", LastBootUpTime = new DateTime(2026, 11, 30) };
            report.OperatingSystem.MicrosoftNet = new List<NetFXInfo> { new NetFXInfo { Name = "v4", Version = "4.8.1" } };
            // The value ends in a control character that XML 1.0 text cannot hold as is, so the
            // equality after loading shows that it survives saving.
            report.Environment.Variables = new List<Variable> { new Variable { Name = "PATH", Value = "C:\\Windows\u0001" } };
            // ProductVersion is a Version, and after loading it is checked to come back as 1.2.3.
            report.Environment.InstalledProducts = new INSTALLED_PRODUCTS { Items = { new INSTALLED_PRODUCT { ProductName = "P", ProductVersion = new Version(1, 2, 3) } } };
            report.Hardware.BaseBoard = new BaseBoardInfo { Manufacturer = "ACME", Product = "B1" };
            report.Hardware.DxDiag = new DxDiagInfo { Xml = "<?xml version=\"1.0\"?><DxDiag><SystemInformation/></DxDiag>" };
            report.User = new UserInfo { SID = "S-1-5-21", UserIsAdmin = "True" };
            // The single file sits inside a folder; after loading, the flat FileSystem.Files list
            // is expected to share that object.
            report.FileSystem = new FileSystemInfo { Folders = { new FolderInfo { Name = "C:\\WELLETEC", Files = { new FileItemInfo { Name = "a.ini", Extension = ".ini", Path = "C:\\WELLETEC\\a.ini", Content = "[x]\r\na=1\r\n" } } } } };
            report.FileSystemSystemLogs = new EventLogSystemInfo { SystemTime = 3600000, EventLogs = { new EventLogInfo { EventLogName = "Application", Events = { new EventInfo { Id = "1000", TimeCreated = DateTime.Today } } } } };
            return report;
        }

        private static string TempFile(string extension) => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);

        [Theory]
        [InlineData(".sd3")]
        [InlineData(".zip")]
        [InlineData(".xml")]
        public void SavedReportOpensEqualWithVersionAndTimes(string extension)
        {
            Report report = Sample();
            string path = TempFile(extension);

            // Every section flag is on, so all sections are written.
            XmlReport.CreateReport(report, path, Identification: true, OperatingSystem: true, Environment: true, Hardware: true, User: true, FileSystem: true, SystemLogs: true);
            Report loaded = XmlReport.GetReportFromFile(path);

            // Files saved as .sd3 or .zip are ZIP archives and start with the two bytes PK, while
            // .xml is written as plain text.
            Assert.Equal(extension != ".xml", File.ReadAllBytes(path).Take(2).SequenceEqual("PK"u8.ToArray()));
            Assert.True(loaded == report);
            Assert.Equal("3.1.0.0", loaded.Version);
            Assert.Equal(report.StartTime, loaded.StartTime);
            Assert.Equal(report.EndTime, loaded.EndTime);
            Assert.True(loaded.Ready);
            Assert.Equal(new Version(1, 2, 3), loaded.Environment.InstalledProducts.Items[0].ProductVersion);
            // Loading fills the flat file list with the same instances as the folder lists.
            Assert.Same(loaded.FileSystem.Folders[0].Files[0], loaded.FileSystem.Files[0]);
        }

        [Fact]
        public void SectionsLeftOutComeBackNullAndPresentListsEmpty()
        {
            string path = TempFile(".sd3");

            // This overload names its flags differently. Here the operating system, hardware, user
            // and system log sections are left out.
            XmlReport.CreateReport(report: Sample(), xmlPath: path, GetIdentification: true, GetOS: false, GetEnvironment: true, GetHardware: false,
                                   GetUser: false, GetFileSystem: true, GetSysLog: false);
            Report loaded = XmlReport.GetReportFromFile(path);

            Assert.Null(loaded.OperatingSystem);
            Assert.Null(loaded.Hardware);
            Assert.Null(loaded.User);
            Assert.Null(loaded.FileSystemSystemLogs);
            Assert.NotNull(loaded.Identification.IdentificationCommonInformation);
            // Environment was saved, so its lists that Sample never filled come back empty rather
            // than null.
            Assert.Empty(loaded.Environment.Processes);
            Assert.Empty(loaded.Environment.Networks);
            Assert.Single(loaded.FileSystem.Files);
        }

        [Fact]
        public void FileThatIsNotReportIsRefused()
        {
            string text = TempFile(".xml");
            // Well-formed XML that is not a report is refused with a message saying it is not a
            // report.
            File.WriteAllText(text, "<Settings><GetID>true</GetID></Settings>");
            string garbage = TempFile(".sd3");
            // Text that is neither XML nor an archive is refused with the same exception type.
            File.WriteAllText(garbage, "not a report");

            Assert.Contains("не является отчетом", Assert.Throws<InvalidDataException>(() => XmlReport.GetReportFromFile(text)).Message);
            Assert.Throws<InvalidDataException>(() => XmlReport.GetReportFromFile(garbage));
        }

        [Fact]
        public void EqualityComparesValuesAndHandlesNull()
        {
            Report first = Sample();
            Report second = Sample();
            BIOSInfo none = null;

            Assert.True(first == second);
            Assert.Equal(first.GetHashCode(), second.GetHashCode());
            // Two empty reports are also equal.
            Assert.True(new Report() == new Report());
            // The operator handles a null on either side without throwing.
            Assert.True(none == null);
            Assert.True(first.Hardware.BaseBoard != none);

            // Changing one variable value is enough to make the reports unequal.
            second.Environment.Variables[0].Value = "other";
            Assert.True(first != second);
            Assert.False(first.Environment.Variables[0].Equals(second.Environment.Variables[0]));

            FileItemInfo file = new FileItemInfo { Name = "a" };
            // Two file items with the same Name are still not Equal, so file items are not
            // compared by these values the way variables are.
            Assert.False(file.Equals(new FileItemInfo { Name = "a" }));
        }

        [Fact]
        public void ValidateReportsEmptySectionsAndItems()
        {
            Report report = Sample();
            // An empty BIOS and a file system without folders each produce errors.
            report.Hardware.BIOS = new BIOSInfo();
            report.FileSystem.Folders.Clear();

            List<WarningModel> warnings = report.ValidateAll().ToList();

            WarningModel bios = warnings.Single(c => c.SectionName == "BIOS");
            Assert.Contains(bios.Errors, c => c.ErrorMessage.Contains("Изготовитель"));
            Assert.Contains(warnings.Single(c => c.SectionName == "Файловая система").Errors, c => c.ErrorMessage.Contains("папки"));
            // The base board in Sample has a manufacturer and a product, so its section has no
            // errors.
            Assert.Empty(warnings.Single(c => c.SectionName == "Материнская плата").Errors);
            Assert.True(report.HasErrors);
            // Each section name appears only once among the warnings.
            Assert.Equal(warnings.Count, warnings.Select(c => c.SectionName).Distinct().Count());
        }

        [Fact]
        public void PropertyListGivesCaptionAndValueOfEachScalarProperty()
        {
            UserInfo user = new UserInfo { SID = "S-1-5-21", StartTime = DateTime.Now };

            List<PropertyData> rows = new PropertyList(user, "User").Data;

            // Rows follow this order, and StartTime is set but is not among them.
            Assert.Equal(new[] { "Domain", "SID", "FullName", "UserIsAdmin", "UserDPISettings" }, rows.Select(c => c.PropertyName));
            // Header is the display caption of the property, and StrValue is its value as text.
            Assert.Equal("SID пользователя", rows[1].Header);
            Assert.Equal("S-1-5-21", rows[1].StrValue);
            // A null object gives no rows.
            Assert.Empty(new PropertyList(null, "User").Data);
        }
    }
}
