/*
 * Upload rules limited to common video extensions; FileHelperBase compares each lowercased file
 * extension against this list.
 */
using System.Collections.Generic;

namespace Common
{
    public class VideoFileHelper : FileHelperBase
    {
        public VideoFileHelper()
        {
            listAllowFileExtension = new List<string>(new string[] { ".avi", ".rmvb", ".rm", ".asf", ".divx", ".mpg", ".mpeg", ".mpe", ".wmv", ".mp4", ".mkv", ".vob", ".flv" });
        }
    }
}
