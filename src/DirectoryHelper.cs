/*
 * Maps a relative folder under a base path and creates it when absent, and lists the files below a
 * folder with an optional extension filter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Common
{
    public class DirectoryHelper
    {
        /// <summary>
        /// 获取多层地址，如果没有会创建
        /// </summary>
        /// <param name="baseDir"></param>
        /// <param name="fileDir"></param>
        /// <returns></returns>
        public static string GetPhysicalDirAndCreate(string baseDir, string fileDir)
        {
            // fileDir 开头不能是/ 
            fileDir = fileDir.TrimStart('/');
            // The TrimStart above matters because Path.Combine returns a rooted second argument on
            // its own, so "/upload" would drop baseDir. CreateDirectory builds every missing
            // level, such as a/b/c, in one call.
            string dir = Path.Combine(baseDir, fileDir);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return dir;
        }

        /// <param name="path">文件夹</param>
        /// <param name="listExt">传入查找的 文件扩展名</param>
        /// <returns></returns>
        public static List<String> GetFiles(String path, List<string> listExt = null)
        {

            string[] files = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);//返回目录及子目录下的文件

            List<string> fileList = files.ToList();

            if (listExt == null)
            {
                listExt = new List<string>();
            }
            if (listExt.Count > 0)
            {
                // Entries in listExt must be lowercase with a leading dot, such as ".pdf", because
                // only the file's extension is lowercased. A null or empty list returns every file
                // found.
                fileList = fileList.FindAll(a => listExt.Contains(Path.GetExtension(a).ToLower()));
            }
            return fileList;
        }
    }
}
