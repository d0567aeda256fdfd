/*
 * Collects the hardware section from WMI classes and from dxdiag output. Most methods hand a query
 * to WmiReader.ReadFirst or ReadAll, and some pass a callback that fills properties whose WMI
 * names differ. GetMonitors reads DxDiag, which GetDxDiag sets only at its end. So monitors come
 * from the DirectX XML when GetDxDiag has already finished, and from the WmiMonitorID class
 * otherwise. Each method assigns its property only after its own work is done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Xml;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Сбор раздела "Оборудование" через WMI и dxdiag. Методы выполняются параллельно: каждый пишет только свое свойство.
    /// </summary>
    public partial class HardwareInfo
    {
        public void GetBaseBoard()
        {
            BaseBoard = WmiReader.ReadFirst<BaseBoardInfo>("Материнская плата", "SELECT * FROM Win32_BaseBoard");
        }

        public void GetBIOS()
        {
            BIOS = WmiReader.ReadFirst<BIOSInfo>("BIOS", "SELECT * FROM Win32_BIOS");
        }

        public void GetProcessors()
        {
            // Socket and Id have different WMI names (SocketDesignation, ProcessorId), so the
            // callback copies them by hand.
            Processors = WmiReader.ReadAll<ProcessorInfo>("Процессоры", "SELECT * FROM Win32_Processor", (source, item) =>
            {
                item.Socket = WmiReader.Text(source, "SocketDesignation");
                item.Id = WmiReader.Text(source, "ProcessorId");
            });
        }

        public void GetMemory()
        {
            // Memory figures are taken from the first Win32_OperatingSystem row.
            Memory = WmiReader.ReadFirst<MemoryInfo>("Память", "SELECT * FROM Win32_OperatingSystem");
        }

        public void GetVideoConrollers()
        {
            VideoControllers = WmiReader.ReadAll<VideoControllerInfo>("Видеоконтроллеры", "SELECT * FROM Win32_VideoController");
        }

        public void GetPrinters()
        {
            Printers = WmiReader.ReadAll<PrinterInfo>("Принтеры", "SELECT * FROM Win32_Printer");
        }

        public void GetHardDrives()
        {
            // SystemDrive holds a drive such as "C:". If the variable is missing, "" matches no
            // disk, and every disk gets "False".
            string systemDrive = System.Environment.GetEnvironmentVariable("SystemDrive") ?? "";
            // Each disk's DeviceID is compared with SystemDrive, ignoring case, and the result is
            // stored as "True" or "False".
            HardDrives = WmiReader.ReadAll<HardDriveInfo>("Диски", "SELECT * FROM Win32_LogicalDisk",
                (source, item) => item.SystemDrive = string.Equals(item.DeviceID, systemDrive, StringComparison.OrdinalIgnoreCase).ToString());
        }

        /// <summary>
        /// Мониторы: из сведений DirectX, если они уже собраны (GetDxDiag), иначе из WmiMonitorID
        /// </summary>
        public void GetMonitors()
        {
            // The list is assigned after Try, so rows added before a failure are kept.
            List<MonitorInfo> result = new List<MonitorInfo>();
            WmiReader.Try("Мониторы", () =>
            {
                // Falls back to WMI when DxDiag is still null (GetDxDiag not finished) or its XML
                // is empty.
                if (!string.IsNullOrEmpty(DxDiag?.Xml))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(DxDiag.Xml);
                    // One MonitorInfo is made for each DisplayDevice node.
                    foreach (XmlNode device in doc.SelectNodes("/DxDiag/DisplayDevices/DisplayDevice"))
                    {
                        // CurrentMode: "1920 x 1080 (32 bit) (60Hz)"
                        Match mode = Regex.Match(device["CurrentMode"]?.InnerText ?? "", @"(\d+) x (\d+) \((\d+) bit\) \((\d+)Hz\)");
                        // If CurrentMode does not match the pattern, all four groups are "". A
                        // matching mode like the sample gives 1920, 1080, 32 and 60.
                        result.Add(new MonitorInfo
                        {
                            MonitorName = device["MonitorName"]?.InnerText ?? "",
                            MonitorModel = device["MonitorModel"]?.InnerText ?? "",
                            MonitorId = device["MonitorId"]?.InnerText ?? "",
                            ScreenWidth = mode.Groups[1].Value,
                            ScreenHeight = mode.Groups[2].Value,
                            ColorDepth = mode.Groups[3].Value,
                            RefreshRate = mode.Groups[4].Value
                        });
                    }
                    // Returns so the WMI class is not queried as well.
                    return;
                }
                // WmiMonitorID lives in the root\wmi namespace, not the default one.
                foreach (ManagementBaseObject source in WmiReader.Query("SELECT * FROM WmiMonitorID", @"root\wmi"))
                {
                    result.Add(new MonitorInfo
                    {
                        MonitorName = Chars(source["UserFriendlyName"]),
                        MonitorModel = Chars(source["ManufacturerName"]) + " " + Chars(source["ProductCodeID"]),
                        MonitorId = WmiReader.Text(source, "InstanceName")
                    });
                }
            });
            Monitors = result;
        }

        /// <summary>
        /// Сведения DirectX: dxdiag /x во временный файл, XML-документ с объявлением XML
        /// </summary>
        public void GetDxDiag()
        {
            DxDiagInfo info = new DxDiagInfo();
            WmiReader.Try("DirectX", () =>
            {
                // A fresh GUID name keeps parallel or repeated runs from sharing a temporary file.
                string path = Path.Combine(Path.GetTempPath(), $"dxdiag_{Guid.NewGuid():N}.xml");
                try
                {
                    WmiReader.Run("dxdiag", $"/x \"{path}\"");
                    XmlDocument doc = new XmlDocument();
                    doc.Load(path);
                    // Adds an XML declaration only when the document lacks one, so the stored XML
                    // always starts with it.
                    if (!(doc.FirstChild is XmlDeclaration))
                    {
                        doc.InsertBefore(doc.CreateXmlDeclaration("1.0", "utf-8", null), doc.FirstChild);
                    }
                    info.Xml = doc.OuterXml;
                }
                finally
                {
                    // The temporary file is removed even if loading fails; File.Delete does not
                    // throw for a missing file.
                    File.Delete(path);
                }
            });
            // DxDiag is set last, and GetMonitors relies on this to tell whether the XML is ready.
            DxDiag = info;
        }

        /// <summary>
        /// Строка из массива кодов символов WMI, дополненного нулями
        /// </summary>
        private static string Chars(object codes) =>
            codes is ushort[] array ? new string(array.TakeWhile(c => c != 0).Select(c => (char)c).ToArray()) : "";
    }
}
