/*
 * Keeps the application's settings. The constructor fixes the path of an XML settings file under
 * the user's roaming application-data folder. ReadOrCreateSettings fills ReportVM's section, time
 * and MD5 flags and the Report type's shared SystemTime and GetMD5 values, either from the loaded
 * report or from that file, and creates the file with defaults when it is absent. SaveSettings
 * writes the current values back as flat elements named after each setting, holding "True"/"False"
 * or a number. It only edits a file that already exists.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.IO;
using System.Xml;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class MainVM : ObservableObject
    {
        public ReportVM ReportVM
        {
            get => reportVM;
            set => SetProperty(ref reportVM, value);
        }
        public WarningVM WarningVM
        {
            get => warningVM;
            set => SetProperty(ref warningVM, value);
        }
        public DisplayVM DisplayVM
        {
            get => displayVM;
            set => SetProperty(ref displayVM, value);
        }
        /// <summary>
        /// Set only by the constructor. Both settings methods read and write this path.
        /// </summary>
        public string PathToSettings
        {
            get => pathToSettings;
            set => SetProperty(ref pathToSettings, value);
        }

        ReportVM reportVM;/// ReportVM
        WarningVM warningVM;/// WarningViewModel
        DisplayVM displayVM;/// DisplayVM
        string pathToSettings;/// Путь к файлу настроек

        /// <summary>
        /// Конструктор главной MODEL
        /// </summary>
        /// <param name="reportVM">ReportVM отчёта</param>
        /// <param name="warningVM">WarningViewModel</param>
        /// <param name="displayVM">DisplayVM</param>
        public MainVM(ReportVM reportVM, WarningVM warningVM, DisplayVM displayVM)
        {
            // The view models are stored first. Both settings methods read and write flags through
            // ReportVM, so it has to be non-null before either is called.
            ReportVM = reportVM;
            WarningVM = warningVM;
            DisplayVM = displayVM;

            // The subfolder sits under the current user's roaming application-data folder.
            // CreateDirectory also makes any missing parent folders and does nothing for a folder
            // that already exists.
            string settingsFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"WELLETEC\SD_Info3");
            if (!Directory.Exists(settingsFolderPath))
            {
                Directory.CreateDirectory(settingsFolderPath);
            }
            // Only the path is fixed here; ReadOrCreateSettings creates the file itself when it is
            // missing.
            PathToSettings = Path.Combine(settingsFolderPath, "Settings.xml");
        }
        /// <summary>
        /// Получение версии
        /// </summary>
        public string GetVersion()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        /// <summary>
        /// Считать или создать файл настроек
        /// </summary>
        /// <param name="xmlOnly">Загрузка настроек вне прграммы</param>
        public void ReadOrCreateSettings(bool xmlOnly = false)
        {
            // Any exception not caught by an inner handler, such as malformed XML or a failed
            // write, reaches the catch at the end. That catch logs the exception and applies the
            // same defaults as a new file.
            try
            {
                // When xmlOnly is false and this comparison holds, the flags come from which
                // sections the current report holds; for example, a report with no FileSystem
                // section gets GetFILE false. This branch returns early, so the file is neither
                // read nor created and Report.GetMD5 and Report.SystemTime keep their earlier
                // values.
                if (ReportVM.Report != new Report() && xmlOnly == false)
                {
                    ReportVM.GetID = ReportVM.Report.Identification != null;
                    ReportVM.GetOS = ReportVM.Report.OperatingSystem != null;
                    ReportVM.GetENV = ReportVM.Report.Environment != null;
                    ReportVM.GetHARD = ReportVM.Report.Hardware != null;
                    ReportVM.GetUSER = ReportVM.Report.User != null;
                    ReportVM.GetFILE = ReportVM.Report.FileSystem != null;
                    ReportVM.GetSYSTEM = ReportVM.Report.FileSystemSystemLogs != null;
                    // As in the branch that reads the file, this count includes GetSYSTEM.
                    ReportVM.GetAll = ReportVM.GetID && ReportVM.GetOS && ReportVM.GetENV && ReportVM.GetHARD && ReportVM.GetUSER && ReportVM.GetFILE && ReportVM.GetSYSTEM;
                    // GetTime is switched on here without consulting the file's GetDebug value.
                    ReportVM.GetTime = true;
                    return;
                }
                else
                {
                    XmlDocument xmlSettings = new XmlDocument();
                    if (File.Exists(PathToSettings))
                    {///Если файл настроек есть, то читаем из него
                        // Load throws on a malformed file, which skips every read below and goes
                        // to the outer catch.
                        xmlSettings.Load(PathToSettings);
                        try
                        {
                            // Each setting is read from the first element with its tag anywhere in
                            // the document. A missing element makes the indexer return null, so
                            // InnerText throws. A value other than true or false (case ignored)
                            // makes bool.Parse throw. Either way the catch supplies the default,
                            // which is true for every section flag.
                            ReportVM.GetID = bool.Parse(xmlSettings.GetElementsByTagName("GetID")[0].InnerText);
                        }
                        catch
                        {
                            ReportVM.GetID = true;
                        }
                        try
                        {
                            ReportVM.GetOS = bool.Parse(xmlSettings.GetElementsByTagName("GetOS")[0].InnerText);
                        }
                        catch
                        {
                            ReportVM.GetOS = true;
                        }
                        try
                        {
                            ReportVM.GetENV = bool.Parse(xmlSettings.GetElementsByTagName("GetENV")[0].InnerText);
                        }
                        catch
                        {
                            ReportVM.GetENV = true;
                        }
                        try
                        {
                            ReportVM.GetHARD = bool.Parse(xmlSettings.GetElementsByTagName("GetHARD")[0].InnerText);
                        }
                        catch
                        {
                            ReportVM.GetHARD = true;
                        }
                        try
                        {
                            ReportVM.GetUSER = bool.Parse(xmlSettings.GetElementsByTagName("GetUSER")[0].InnerText);
                        }
                        catch
                        {
                            ReportVM.GetUSER = true;
                        }
                        try
                        {
                            ReportVM.GetFILE = bool.Parse(xmlSettings.GetElementsByTagName("GetFILE")[0].InnerText);
                        }
                        catch
                        {
                            ReportVM.GetFILE = true;
                        }
                        try
                        {
                            ReportVM.GetSYSTEM = bool.Parse(xmlSettings.GetElementsByTagName("GetSYSTEM")[0].InnerText);
                        }
                        catch
                        {
                            ReportVM.GetSYSTEM = true;
                        }
                        // GetSYSTEM counts too, so GetAll is false while system logs are off.
                        ReportVM.GetAll = ReportVM.GetID && ReportVM.GetOS && ReportVM.GetENV && ReportVM.GetHARD && ReportVM.GetUSER && ReportVM.GetFILE && ReportVM.GetSYSTEM;
                        try
                        {
                            // The GetTime flag is stored under the GetDebug tag. It defaults to
                            // false when that element is absent or unreadable.
                            ReportVM.GetTime = bool.Parse(xmlSettings.GetElementsByTagName("GetDebug")[0].InnerText);
                        }
                        catch
                        {
                            ReportVM.GetTime = false;
                        }
                        try
                        {
                            // GetMD5 also defaults to false. Its value is copied to Report.GetMD5
                            // once the file branches end.
                            ReportVM.GetMD5 = bool.Parse(xmlSettings.GetElementsByTagName("GetMD5")[0].InnerText);
                        }
                        catch
                        {
                            ReportVM.GetMD5 = false;
                        }
                        try
                        {
                            // The value goes to the Report type's shared SystemTime, not to
                            // ReportVM. A number with a decimal point or outside the range of long
                            // throws and falls back as noted below.
                            Report.SystemTime = long.Parse(xmlSettings.GetElementsByTagName("SystemTime")[0].InnerText);
                        }
                        catch
                        {
                            // When missing or unparsable, the same 86400000 as a new file and the
                            // error path.
                            Report.SystemTime = 86400000;
                        }
                    }
                    else
                    {///Если файла настроек нет, то создаём
                        // New file: every section flag and GetAll start true, GetTime starts true
                        // and GetMD5 false, and the same values are written out below.
                        ReportVM.GetID = true;
                        ReportVM.GetOS = true;
                        ReportVM.GetENV = true;
                        ReportVM.GetHARD = true;
                        ReportVM.GetUSER = true;
                        ReportVM.GetFILE = true;
                        ReportVM.GetSYSTEM = true;
                        ReportVM.GetAll = true;
                        ReportVM.GetTime = true;
                        ReportVM.GetMD5 = false;
                        Report.SystemTime = 86400000;
                        // The root is appended to the document after its children are built. It is
                        // the document's only top-level node, which is the first child
                        // SaveSettings later appends to. No GetDebug element is written here;
                        // SaveSettings adds one when it saves.
                        XmlNode rootNode = xmlSettings.CreateNode(XmlNodeType.Element, "Settings", null);
                        XmlNode node = xmlSettings.CreateNode(XmlNodeType.Element, "GetID", null);
                        // bool.ToString writes "True" or "False", which bool.Parse reads back.
                        node.InnerText = ReportVM.GetID.ToString();
                        rootNode.AppendChild(node);
                        node = xmlSettings.CreateNode(XmlNodeType.Element, "GetOS", null);
                        node.InnerText = ReportVM.GetOS.ToString();
                        rootNode.AppendChild(node);
                        node = xmlSettings.CreateNode(XmlNodeType.Element, "GetENV", null);
                        node.InnerText = ReportVM.GetENV.ToString();
                        rootNode.AppendChild(node);
                        node = xmlSettings.CreateNode(XmlNodeType.Element, "GetHARD", null);
                        node.InnerText = ReportVM.GetHARD.ToString();
                        rootNode.AppendChild(node);
                        node = xmlSettings.CreateNode(XmlNodeType.Element, "GetUSER", null);
                        node.InnerText = ReportVM.GetUSER.ToString();
                        rootNode.AppendChild(node);
                        node = xmlSettings.CreateNode(XmlNodeType.Element, "GetFILE", null);
                        node.InnerText = ReportVM.GetFILE.ToString();
                        rootNode.AppendChild(node);
                        node = xmlSettings.CreateNode(XmlNodeType.Element, "GetSYSTEM", null);
                        node.InnerText = ReportVM.GetSYSTEM.ToString();
                        rootNode.AppendChild(node);
                        node = xmlSettings.CreateNode(XmlNodeType.Element, "SystemTime", null);
                        node.InnerText = Report.SystemTime.ToString();
                        rootNode.AppendChild(node);
                        node = xmlSettings.CreateNode(XmlNodeType.Element, "GetMD5", null);
                        node.InnerText = ReportVM.GetMD5.ToString();
                        rootNode.AppendChild(node);
                        xmlSettings.AppendChild(rootNode);
                        // A failed write, for example in a read-only folder, throws to the outer
                        // catch. That catch logs it and reapplies the defaults.
                        xmlSettings.Save(PathToSettings);
                    }
                    // Reached from both file branches, so the shared Report.GetMD5 mirrors the
                    // flag just read or defaulted.
                    Report.GetMD5 = ReportVM.GetMD5;
                }
            }
            catch (Exception ex)
            {
                // Logs the class name, message and stack trace, then applies the new-file defaults
                // without touching the file. Any flags set before the failure are overwritten.
                ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
                ReportVM.GetID = true;
                ReportVM.GetOS = true;
                ReportVM.GetENV = true;
                ReportVM.GetHARD = true;
                ReportVM.GetUSER = true;
                ReportVM.GetFILE = true;
                ReportVM.GetSYSTEM = true;
                ReportVM.GetAll = true;
                ReportVM.GetTime = true;
                ReportVM.GetMD5 = false;
                Report.GetMD5 = ReportVM.GetMD5;
                Report.SystemTime = 86400000;
            }
        }
        /// <summary>
        /// Сохранение настроек
        /// </summary>
        public void SaveSettings()
        {
            try
            {
                XmlDocument xmlSettings = new XmlDocument();
                // The file must already exist and parse. Otherwise Load throws, the outer catch
                // logs it and nothing is written.
                xmlSettings.Load(PathToSettings);
                try
                {
                    // Each value overwrites the text of the first element with its tag. When no
                    // such element exists, indexing yields null and the assignment throws, and the
                    // catch appends a new element instead.
                    xmlSettings.GetElementsByTagName("GetID")[0].InnerText = ReportVM.GetID.ToString();
                }
                catch
                {
                    XmlNode node = xmlSettings.CreateNode(XmlNodeType.Element, "GetID", null);
                    node.InnerText = ReportVM.GetID.ToString();
                    // New elements go under the document's first child, so that node must be the
                    // element holding the settings. If appending there throws, the exception
                    // leaves this catch and aborts the whole save.
                    xmlSettings.FirstChild.AppendChild(node);
                }
                try
                {
                    xmlSettings.GetElementsByTagName("GetOS")[0].InnerText = ReportVM.GetOS.ToString();
                }
                catch
                {
                    XmlNode node = xmlSettings.CreateNode(XmlNodeType.Element, "GetOS", null);
                    node.InnerText = ReportVM.GetOS.ToString();
                    xmlSettings.FirstChild.AppendChild(node);
                }
                try
                {
                    xmlSettings.GetElementsByTagName("GetENV")[0].InnerText = ReportVM.GetENV.ToString();
                }
                catch
                {
                    XmlNode node = xmlSettings.CreateNode(XmlNodeType.Element, "GetENV", null);
                    node.InnerText = ReportVM.GetENV.ToString();
                    xmlSettings.FirstChild.AppendChild(node);
                }
                try
                {
                    xmlSettings.GetElementsByTagName("GetHARD")[0].InnerText = ReportVM.GetHARD.ToString();
                }
                catch
                {
                    XmlNode node = xmlSettings.CreateNode(XmlNodeType.Element, "GetHARD", null);
                    node.InnerText = ReportVM.GetHARD.ToString();
                    xmlSettings.FirstChild.AppendChild(node);
                }
                try
                {
                    xmlSettings.GetElementsByTagName("GetUSER")[0].InnerText = ReportVM.GetUSER.ToString();
                }
                catch
                {
                    XmlNode node = xmlSettings.CreateNode(XmlNodeType.Element, "GetUSER", null);
                    node.InnerText = ReportVM.GetUSER.ToString();
                    xmlSettings.FirstChild.AppendChild(node);
                }
                try
                {
                    xmlSettings.GetElementsByTagName("GetFILE")[0].InnerText = ReportVM.GetFILE.ToString();
                }
                catch
                {
                    XmlNode node = xmlSettings.CreateNode(XmlNodeType.Element, "GetFILE", null);
                    node.InnerText = ReportVM.GetFILE.ToString();
                    xmlSettings.FirstChild.AppendChild(node);
                }
                try
                {
                    xmlSettings.GetElementsByTagName("GetSYSTEM")[0].InnerText = ReportVM.GetSYSTEM.ToString();
                }
                catch
                {
                    XmlNode node = xmlSettings.CreateNode(XmlNodeType.Element, "GetSYSTEM", null);
                    node.InnerText = ReportVM.GetSYSTEM.ToString();
                    xmlSettings.FirstChild.AppendChild(node);
                }
                try
                {
                    // Saves the Report type's shared SystemTime, which this class changes only
                    // while reading settings.
                    xmlSettings.GetElementsByTagName("SystemTime")[0].InnerText = Report.SystemTime.ToString();
                }
                catch
                {
                    XmlNode node = xmlSettings.CreateNode(XmlNodeType.Element, "SystemTime", null);
                    node.InnerText = Report.SystemTime.ToString();
                    xmlSettings.FirstChild.AppendChild(node);
                }
                try
                {
                    // GetTime is written under the GetDebug tag, the same tag ReadOrCreateSettings
                    // reads it from.
                    xmlSettings.GetElementsByTagName("GetDebug")[0].InnerText = ReportVM.GetTime.ToString();
                }
                catch
                {
                    XmlNode node = xmlSettings.CreateNode(XmlNodeType.Element, "GetDebug", null);
                    node.InnerText = ReportVM.GetTime.ToString();
                    xmlSettings.FirstChild.AppendChild(node);
                }
                try
                {
                    xmlSettings.GetElementsByTagName("GetMD5")[0].InnerText = ReportVM.GetMD5.ToString();
                }
                catch
                {
                    XmlNode node = xmlSettings.CreateNode(XmlNodeType.Element, "GetMD5", null);
                    node.InnerText = ReportVM.GetMD5.ToString();
                    xmlSettings.FirstChild.AppendChild(node);
                }
                // All changes are written in this single Save, so an exception before this point
                // leaves the file as it was.
                xmlSettings.Save(PathToSettings);
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
            }
            finally
            {
                // Runs whether saving succeeded or failed, logging a finish message tagged
                // debug_msg_main.
                ReportLogger.SendLogMessage("Завершена работа SystemDiagnosticDesktop\r\n", MessageTypes.debug_msg_main);
            }
        }
    }
}
