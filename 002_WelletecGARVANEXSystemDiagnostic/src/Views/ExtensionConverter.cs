/*
 * Value converter that turns a List<string> of file names or extensions into ComboBoxItems. Each
 * item shows the string and carries, as its tooltip, the type description the Windows shell
 * reports for it. GetFileTypeDescription calls SHGetFileInfo through P/Invoke with the struct and
 * flag constants declared here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    public class ExtensionConverter : IValueConverter
    {
        /// <summary>
        /// With no CharSet given, the marshaller uses ANSI and binds to the ANSI export, so the
        /// SHFILEINFO strings are marshalled as ANSI too.
        /// </summary>
        [DllImport("shell32", EntryPoint = "SHGetFileInfo")]
        private static extern IntPtr SHGetFileInfo(
            string pszPath,
            uint dwFileAttributes,
            out SHFILEINFO psfi,
            uint cbFileInfo,
            uint flags);

        /// <summary>
        /// Field order and fixed string sizes of 260 and 80 characters must match the native
        /// structure, since its size is passed as cbFileInfo.
        /// </summary>
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        /// <summary>
        /// Win32 file attribute bits, combined with bitwise OR when passed as dwFileAttributes.
        /// </summary>
        private const uint FILE_ATTRIBUTE_READONLY = 0x00000001;
        private const uint FILE_ATTRIBUTE_HIDDEN = 0x00000002;
        private const uint FILE_ATTRIBUTE_SYSTEM = 0x00000004;
        private const uint FILE_ATTRIBUTE_DIRECTORY = 0x00000010;
        private const uint FILE_ATTRIBUTE_ARCHIVE = 0x00000020;
        private const uint FILE_ATTRIBUTE_DEVICE = 0x00000040;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
        private const uint FILE_ATTRIBUTE_TEMPORARY = 0x00000100;
        private const uint FILE_ATTRIBUTE_SPARSE_FILE = 0x00000200;
        private const uint FILE_ATTRIBUTE_REPARSE_POINT = 0x00000400;
        private const uint FILE_ATTRIBUTE_COMPRESSED = 0x00000800;
        private const uint FILE_ATTRIBUTE_OFFLINE = 0x00001000;
        private const uint FILE_ATTRIBUTE_NOT_CONTENT_INDEXED = 0x00002000;
        private const uint FILE_ATTRIBUTE_ENCRYPTED = 0x00004000;
        private const uint FILE_ATTRIBUTE_VIRTUAL = 0x00010000;

        /// <summary>
        /// Flags that choose which information SHGetFileInfo fills in, also combined with bitwise
        /// OR.
        /// </summary>
        private const uint SHGFI_ICON = 0x000000100;     // get icon
        private const uint SHGFI_DISPLAYNAME = 0x000000200;     // get display name
        private const uint SHGFI_TYPENAME = 0x000000400;     // get type name
        private const uint SHGFI_ATTRIBUTES = 0x000000800;     // get attributes
        private const uint SHGFI_ICONLOCATION = 0x000001000;     // get icon location
        private const uint SHGFI_EXETYPE = 0x000002000;     // return exe type
        private const uint SHGFI_SYSICONINDEX = 0x000004000;     // get system icon index
        private const uint SHGFI_LINKOVERLAY = 0x000008000;     // put a link overlay on icon
        private const uint SHGFI_SELECTED = 0x000010000;     // show icon in selected state
        private const uint SHGFI_ATTR_SPECIFIED = 0x000020000;     // get only specified attributes
        private const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
        private const uint SHGFI_SMALLICON = 0x000000001;     // get small icon
        private const uint SHGFI_OPENICON = 0x000000002;     // get open icon
        private const uint SHGFI_SHELLICONSIZE = 0x000000004;     // get shell size icon
        private const uint SHGFI_PIDL = 0x000000008;     // pszPath is a pidl
        private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;     // use passed dwFileAttribute

        /// <summary>
        /// Any value other than a List&lt;string&gt; returns null, leaving the bound list empty. A
        /// tooltip is null for any string the shell could not describe.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<ComboBoxItem> result = null;
            if (value is List<string>) result = (value as List<string>).Select(c => new ComboBoxItem() { Content = c, ToolTip = GetFileTypeDescription(c) }).ToList();
            return result;
        }

        /// <summary>
        /// One-way only; returning UnsetValue leaves the source untouched.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// SHGFI_USEFILEATTRIBUTES makes the shell work from the name and FILE_ATTRIBUTE_NORMAL
        /// alone, so the path need not exist. A bare extension is enough to get its registered type
        /// name. A zero return means failure and yields null.
        /// </summary>
        public static string GetFileTypeDescription(string fileNameOrExtension)
        {
            SHFILEINFO shfileinfo;
            if ((IntPtr.Zero != SHGetFileInfo(fileNameOrExtension, FILE_ATTRIBUTE_NORMAL, out shfileinfo, (uint)Marshal.SizeOf(typeof(SHFILEINFO)), SHGFI_TYPENAME | SHGFI_USEFILEATTRIBUTES)))
                return shfileinfo.szTypeName;
            return null;
        }

    }
}
