using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    /// <summary>
    /// MD5 帮助类
    /// </summary>
    public static class MD5Helper
    {
     
        #region "x2": 两位小写十六进制
        /// <summary>
        /// string MD5 加密实例（32位小写）
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string EncryptStringToMD5(string str)
        {
            // Create an instance of the hash algorithm.
            // 创建hash算法的实例。
            MD5 md5 = MD5.Create();
            // Get the UTF-8 bytes of the string
            // 取得string的UTF-8字节。
            Byte[] bytesNoEncrypt = Encoding.UTF8.GetBytes(str);
            // Compute the hash of the byte array 
            // 计算byte数组的hash值。
            Byte[] bytesEncrypted = md5.ComputeHash(bytesNoEncrypt);
            // Free up the resources used by the hash algorithm
            // 释放hash算法使用的资源
            md5.Clear();
            // The hash bytes are already computed, so releasing the algorithm here does not affect
            // the result.
            md5.Dispose();
            // Convert bytes array to string 
            // 将字节数组转化为string
            StringBuilder sBuilder = new StringBuilder();

            for (int i = 0; i < bytesEncrypted.Length; i++)
            {
                // "x2" pads each byte to two lowercase hex digits, so 16 bytes always give 32
                // characters; 0x0A becomes "0a", not "a".
                sBuilder.Append(bytesEncrypted[i].ToString("x2"));
            }
          
            return sBuilder.ToString();
        }

        //仅MD5加密（32位大写字母）
        public static string EncryptStreamToMD5(Stream stream)
        {
            String sTemp = "";
            byte[] arrbytHashValue;
            using (MD5CryptoServiceProvider oMD5Hasher = new MD5CryptoServiceProvider())
            {
                //计算指定 Stream 对象的哈希值
                arrbytHashValue = oMD5Hasher.ComputeHash(stream);
            }
            //由以连字符分隔的十六进制对构成的String，其中每一对表示value 中对应的元素；例如“F-2C-4A”
            sTemp = BitConverter.ToString(arrbytHashValue);
            //将连字符替换为空
            sTemp = sTemp.Replace("-", "");
            // BitConverter yields uppercase hex, so this result differs in letter case from the
            // lowercase methods for the same input. Compare the two case-insensitively.
            return sTemp;
        }
        /// <summary>
        /// 文件 MD5 计算（32位小写）
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string EncryptFileToMD5(string path)
        {
          

            using (var md5Hasher = MD5.Create())
            {
                // OpenRead throws if the file is missing. It asks only for read access and lets
                // others read, so a read-only file or one that is open for reading hashes; a file
                // another process has open for writing may fail to open.
                using (var fs = System.IO.File.OpenRead(path))
                {
                 
                    var data = md5Hasher.ComputeHash(fs);
                   var sBuilder = new StringBuilder();
                   
                    for (int i = 0; i < data.Length; i++)
                    {
                        sBuilder.Append(data[i].ToString("x2"));
                    }
                    return sBuilder.ToString();
                }
            }
        }

        private static string EncryptFileToMD5第二种(string pathName)
        {
            string sTemp = "";
            byte[] arrbytHashValue;
            FileStream oFileStream = null;
            MD5CryptoServiceProvider oMD5Hasher = new MD5CryptoServiceProvider();
            //指定的文件使用 FileShare.ReadWrite 权限打开
            oFileStream = new FileStream(pathName, FileMode.Open,
             FileAccess.Read, FileShare.ReadWrite);
            //计算指定 Stream 对象的哈希值
            arrbytHashValue = oMD5Hasher.ComputeHash(oFileStream);
            //释放被此 FileStream 占用的所有资源
            oFileStream.Close();
            //由以连字符分隔的十六进制对构成的 String，其中每一对表示 value 中对应的元素；
            //例如“F-2C-4A”
            sTemp = BitConverter.ToString(arrbytHashValue);
            //将连字符替换为空
            sTemp = sTemp.Replace("-", "");
            return sTemp;
        }
        #endregion

        #region x 表示 "x": hexadecimal
        /// <summary>
        /// string MD5 加密实例
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string EncryptStringToMD5第二种(string str)
        {
            MD5 md5 = MD5.Create();
            Byte[] bytesNoEncrypt = Encoding.UTF8.GetBytes(str);
            Byte[] bytesEncrypted = md5.ComputeHash(bytesNoEncrypt);
            StringBuilder sBuilder = new StringBuilder();
            foreach (byte b in bytesEncrypted)
            {
                // Same lowercase 32-character output as EncryptStringToMD5, but the algorithm
                // object is not released here.
                sBuilder.Append(b.ToString("x2"));
            }
            return sBuilder.ToString();
        }
        #endregion


        #region WEB(System.Web.Security)
        //在.NET里面自带的，也是32位的


        /// <summary>
        /// 使用 FormsAuthentication 计算 MD5
        /// </summary>
        /// <param name="strOri"></param>
        /// <returns></returns>

        private static string EncryptStringToMD5第3种(string strOri)
        {
            // The framework helper hashes the string and returns uppercase hex, matching the case
            // of EncryptStreamToMD5 rather than the lowercase string method.
            string strNew =
             System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(strOri, "MD5");
            return strNew;
        }
        #endregion
    }
}
