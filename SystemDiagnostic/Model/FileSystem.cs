using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Раздел "Файловая система": папки производителя и их файлы
    /// </summary>
    public class FileSystemInfo : ValueObject
    {
        public static readonly string[] ExecExtensions = { ".exe", ".dll" };

        public static readonly string[] ConfigExtensions = { ".config", ".xml", ".ini", ".json", ".cfg" };

        public static readonly string[] LogExtensions = { ".log", ".txt" };

        public static readonly string[] OtherExtensions = { ".msi", ".bat", ".cmd", ".lic", ".dat" };

        public string Tag { get; set; } = "";

        public List<FolderInfo> Folders { get; set; } = new List<FolderInfo>();

        /// <summary>
        /// Все файлы всех папок - те же объекты, что в Folders
        /// </summary>
        [XmlIgnore]
        public List<FileItemInfo> Files => Folders.SelectMany(c => c.Files).ToList();

        public WarningModel Validate() =>
            WarningModel.Check("Файловая система", this, Folders.Count == 0 ? "Не найдено ни одной папки продуктов" : null);
    }

    /// <summary>
    /// Папка и ее файлы
    /// </summary>
    public class FolderInfo : ValueObject
    {
        public string Name { get; set; } = "";

        public List<FileItemInfo> Files { get; set; } = new List<FileItemInfo>();

        public override string ToString() => Name;
    }

    /// <summary>
    /// Файл. Равенство - по ссылке: представления ищут папку, в которой лежит именно этот объект.
    /// </summary>
    public class FileItemInfo
    {
        [Display(Name = "Название")]
        public string Name { get; set; } = "";

        [Display(Name = "Расширение")]
        public string Extension { get; set; } = "";

        [Display(Name = "Версия")]
        public string Version { get; set; }

        [Display(Name = "Путь")]
        public string Path { get; set; } = "";

        [Display(Name = "Дата изменения")]
        public DateTime ChangeDate { get; set; }

        [Display(Name = "MD5")]
        public string MD5 { get; set; }

        [Display(Name = "Содержимое")]
        public string Content { get; set; }

        public bool HasContent => Content != null;

        /// <summary>
        /// Путь, который можно открыть на этом компьютере: сам файл, а если его нет - копия сохраненного содержимого во временной папке
        /// </summary>
        public string LocalPath
        {
            get
            {
                if (System.IO.File.Exists(Path) || !HasContent) return Path;
                string copy = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SystemDiagnostic", Name);
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(copy));
                System.IO.File.WriteAllText(copy, Content);
                return copy;
            }
        }

        /// <summary>
        /// Заполняет файл из готовых значений (дата изменения - текстом) и возвращает его
        /// </summary>
        public FileItemInfo GetFileItemInfo(string name, string path, string version, bool readContent, string md5, string content, string changeDate)
        {
            Name = name ?? "";
            Path = path ?? "";
            Extension = System.IO.Path.GetExtension(Name).ToLowerInvariant();
            Version = version;
            MD5 = md5;
            Content = readContent && content == null && System.IO.File.Exists(Path) ? System.IO.File.ReadAllText(Path) : content;
            ChangeDate = DateTime.TryParse(changeDate, out DateTime date) ? date : default;
            return this;
        }

        public override string ToString() => Path;
    }
}
