/*
 * Builds the file system branch. Under one node labelled with the snapshot tag, BuildFolder adds a
 * node per folder, and BuildFile adds a node per file with its version, extension, path and change
 * date. MD5 and content leaves are attached only when those values are non-null, so a file node
 * has four to six children. A null argument leaves the branch empty.
 */
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.File
{
    /// <summary>
    ///     Файловая система
    /// </summary>
    public class NewTreeModelFileSystem : NewTreeModelBase
    {
        /// <summary>
        ///     Модель Файлов
        /// </summary>
        /// <param name="fileSystemInfo">Информация о файловой системе</param>
        public NewTreeModelFileSystem(FileSystemInfo fileSystemInfo) : base("Файловая система", "", "Файловая система", false)
        {
            if (fileSystemInfo != null)
            {
                {
                    // The inner braces only limit the scope of main. Every folder hangs under this
                    // single tagged node, not directly under the root.
                    NewTreeModelBase main = new NewTreeModelBase(fileSystemInfo.Tag, "", Section);

                    foreach (FolderInfo folder in fileSystemInfo.Folders)
                    {
                        main.AddChild(BuildFolder(folder));
                    }

                    AddChild(main);
                }
            }
        }

        /// <summary>
        /// Создать модель папки
        /// </summary>
        private NewTreeModelBase BuildFolder(FolderInfo folderInfo)
        {
            NewTreeModelBase folderModel = new NewTreeModelBase(folderInfo.Name, "", Section);

            // Only the folder's Files are walked, and each file becomes a direct child of its
            // folder node.
            foreach (FileItemInfo file in folderInfo.Files)
            {
                folderModel.AddChild(BuildFile(file));
            }

            return folderModel;
        }

        /// <summary>
        /// Создать модель файла
        /// </summary>
        private NewTreeModelBase BuildFile(FileItemInfo fileItemInfo)
        {
            NewTreeModelBase fileModel = new NewTreeModelBase(fileItemInfo.Name, "", Section);
            fileModel.AddChild(new NewTreeModelBase("Версия", fileItemInfo.Version, Section));
            fileModel.AddChild(new NewTreeModelBase("Расширение", fileItemInfo.Extension, Section));
            fileModel.AddChild(new NewTreeModelBase("Путь", fileItemInfo.Path, Section));
            // The change date uses a fixed day.month.year hour:minute:second pattern on a 24-hour
            // clock.
            fileModel.AddChild(new NewTreeModelBase("Дата изменения", fileItemInfo.ChangeDate.ToString("dd.MM.yyyy HH:mm:ss"), Section));

            // A null MD5 or Content is skipped rather than shown as an empty leaf; an empty string
            // is still added.
            if (fileItemInfo.MD5 != null)
                fileModel.AddChild(new NewTreeModelBase("MD5", fileItemInfo.MD5, Section));

            if (fileItemInfo.Content != null)
                fileModel.AddChild(new NewTreeModelBase("Содержимое", fileItemInfo.Content, Section));

            return fileModel;
        }
    }
}
