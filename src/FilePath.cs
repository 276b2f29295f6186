/*
 * Plain data holder that describes one file through eight string properties: the full physical
 * path, the containing directory, the web URL path, two application-relative paths, the name with
 * and without its extension, and the extension. Each property reads and writes only its own field.
 * None is derived from another and nothing is validated, so whoever fills the object must keep the
 * values consistent with each other. A new instance has every property set to null.
 */
namespace Common
{
    /// <summary>
    /// 文件路径。
    /// 1、完全路径（可物理寻址）。
    /// 2、Web路径（可在浏览器中寻址）。
    /// </summary>
    public class FilePath
    {
        /// <summary>
        /// 文件的物理完全路径
        /// </summary>
        private string physicalFullPath;

        /// <summary>
        /// 取得文件描述在Http中的URL路径。
        /// </summary>
        private string webPath;

        /// <summary>
        /// 取得文件描述相对于应用程序根目录之间的相对路径。
        /// </summary>
        private string relativRootDirectoryPath;

        /// <summary>
        /// 取得文件相对于所处第一个文件系统的路径。
        /// 比如Common\Services\FinancePayingCollection\
        /// </summary>
        private string relativRootDirectory;

        /// <summary>
        /// 取得文件所在目录的物理完全路径
        /// </summary>
        private string physicalFullDirectory;

        /// <summary>
        /// 文件的名称（不包括文件扩展名）
        /// </summary>
        private string fileNameWithoutExtension;

        /// <summary>
        /// 文件的名称（包括文件扩展名）
        /// </summary>
        private string fileNameWithExtension;

        /// <summary>
        /// 文件的文件扩展名
        /// </summary>
        private string fileExt;

        #region 属性

        /// <summary>
        /// 文件的物理完全路径
        /// </summary>
        public string PhysicalFullPath
        {
            get { return physicalFullPath; }
            // Setting this does not update PhysicalFullDirectory or any of the name fields.
            set { physicalFullPath = value; }
        }

        /// <summary>
        /// 取得文件描述在Http中的URL路径。
        /// </summary>
        public string WebPath
        {
            get { return webPath; }
            // No check ties this URL path to the physical path.
            set { webPath = value; }
        }

        /// <summary>
        /// 取得文件描述相对于应用程序根目录之间的相对路径。
        /// </summary>
        public string RelativRootDirectoryPath
        {
            get { return relativRootDirectoryPath; }
            set { relativRootDirectoryPath = value; }
        }

        /// <summary>
        /// 取得文件相对于所处第一个文件系统的路径。
        /// 比如Common\Services\FinancePayingCollection\
        /// </summary>
        public string RelativRootDirectory
        {
            get { return relativRootDirectory; }
            set { relativRootDirectory = value; }
        }

        /// <summary>
        /// 取得文件所在目录的物理完全路径
        /// </summary>
        public string PhysicalFullDirectory
        {
            get { return physicalFullDirectory; }
            set { physicalFullDirectory = value; }
        }

        /// <summary>
        /// 文件的名称（不包括文件扩展名）
        /// </summary>
        public string FileNameWithoutExtension
        {
            get { return fileNameWithoutExtension; }
            // Stored apart from FileNameWithExtension and FileExt; changing one of the three
            // leaves the other two as they were.
            set { fileNameWithoutExtension = value; }
        }

        /// <summary>
        /// 文件的名称（包括文件扩展名）
        /// </summary>
        public string FileNameWithExtension
        {
            get { return fileNameWithExtension; }
            set { fileNameWithExtension = value; }
        }

        /// <summary>
        /// 文件的文件扩展名
        /// </summary>
        public string FileExt
        {
            // Whether the extension includes the leading dot depends only on what the caller sets.
            get { return fileExt; }
            set { fileExt = value; }
        }
        #endregion
    }
}
