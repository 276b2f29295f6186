using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Common
{
    /// <summary>
    /// 上传文件时的规格
    /// </summary>
    public class FileHelperBase
    {
        /// <summary>
        /// 当前的文件扩展名是否允许上传
        /// </summary>
        /// <param name="fielName"></param>
        /// <returns></returns>
        public bool CheckFileExt(string fielName)
        {
            // Lower-casing lets "A.PDF" pass when ".pdf" is listed, so list entries must be lower
            // case and include the dot.
            string ext = Path.GetExtension(fielName).ToLower();
            if (!listAllowFileExtension.Contains(ext))
            {
                return false;
            }
            return true;
        }
        //允许上传文件的扩展名
        public List<string> listAllowFileExtension = new List<string>();
        /// <summary>
        /// 获取可上传的文件扩展名,返回一个字符串
        /// </summary>
        /// <returns></returns>
        public string GetAllowFileExtension()
        {
            // Builds a file-dialog style filter, e.g. {".pdf", ".doc"} gives "*.pdf;*.doc;",
            // including the trailing ';'.
            string str = "";
            foreach (string item in listAllowFileExtension)
            {
                str += "*" + item + ";";
            }
            return str;
        }

        /// <summary>
        /// 获取文件的存储位置,包括物理硬盘上的位置，程序访问路径
        /// </summary>
        /// <param name="requestFileName"></param>
        /// <param name="FileSavePath"></param>
        /// <param name="DomainName"></param>
        /// <returns></returns>
        public FilePath GetFilePath(string requestFileName, string FileSavePath, string DomainName)
        {
            //取得新的名称
            string newFileName = DateTime.Now.ToString("yyyyMMddHHmmssffff") + GetExtension(requestFileName);

            //创建年月日文件夹

            string nianyueri = DateTime.Now.ToString("yyyy/MM/dd").Replace("-", "/");//yyyy/MM/dd"

            //创建虚拟目录的文件夹
            var virPath = Path.Combine(FileSavePath, "source", nianyueri);
            //更换为物理目录
            string physicalDir = DirectoryHelper.GetPhysicalDirAndCreate(AppDomain.CurrentDomain.BaseDirectory, virPath);

            string physicalFullPath = Path.Combine(physicalDir, newFileName);
            //VirPath = /upload/2012/11/21/aldjfl.jpg
            //创建虚拟路径
            string virPathFull = Path.Combine(DomainName, virPath, newFileName).Replace("\\", "/");
            return new FilePath() { PhysicalFullPath = physicalFullPath, WebPath = virPathFull };
        }
        /// <summary>
        /// 获取上传文件的扩展名
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetExtension(string fileName)
        {
            //a/b/c.txt
            // As in CheckFileExt; a name without a dot gives "".
            string ext = Path.GetExtension(fileName);
            return ext;
        }
        /// <summary>
        /// 上传文件是否超过了能接收的文件最大值
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public bool CheckFileSize(int size)
        {
            //1M =1024*1024B;

            //1M = 1024KB
            //B=8Bit
            int MaxContentLength = 1;
            //配置
            return size < (MaxContentLength * 1024 * 1024);
        }
    }
}
