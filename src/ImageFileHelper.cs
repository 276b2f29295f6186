/*
 * Image variant of FileHelperBase whose allowed extension list is .jpg, .gif, .bmp, .jpeg and
 * .png.
 */
using System.Collections.Generic;

namespace Common
{
    public class ImageFileHelper : FileHelperBase
    {
        public ImageFileHelper()
        {
            this.listAllowFileExtension = new List<string>() { ".jpg", ".gif", ".bmp", ".jpeg", ".png" };
        }
    }
}
