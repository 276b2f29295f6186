/*
 * Scales an image to a thumbnail, saves it as a JPEG and reports the thumbnail's size. The path
 * overload loads the file and hands the image to the main overload. The main overload uses the
 * mode to pick a target size and a source rectangle, draws that rectangle onto a new bitmap of the
 * target size, and saves the result.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Common
{
    public class ImageHelper   
    {
        /// <summary>
        /// Values start at 1. Any other value, including 0, falls to the default case and behaves
        /// like stretching to the given width and height.
        /// </summary>
        public enum MakeThumbnailModeEnum            
        {
            /// <summary>
            /// 指定高宽缩放（可能变形）
            /// </summary>
            指定高宽缩放_可能变形=1,
            /// <summary>
            /// 指定宽，高按比例
            /// </summary>
            指定宽_高按比例,
            /// <summary>
            /// 指定高，宽按比例
            /// </summary>
            指定高_宽按比例,
            /// <summary>
            /// 指定高宽裁减（不变形）
            /// </summary>
            指定高宽裁减_不变形,

        }

        /// <summary>
        /// Holds the width and height actually written, which differ from the requested ones in the
        /// proportional modes.
        /// </summary>
        public class ImagepPoperty
        {
          
            int width;
            public int Width
            {
                get { return width; }
                set { width = value; }
            }
            int height;
            public int Height
            {
                get { return height; }
                set { height = value; }
            }
        }
        public static ImagepPoperty MakeThumbnail(string sourceFilePath, string thumbnailPath, int width, int height, MakeThumbnailModeEnum mode)
        {
            using (Image originalImage = Image.FromFile(sourceFilePath))              
            {
                return MakeThumbnail(originalImage, thumbnailPath, width, height, mode);
            }
        }

        /// <summary>
        /// The passed image is disposed in the finally block, so the caller must not use it after
        /// this returns or throws.
        /// </summary>
        public static ImagepPoperty MakeThumbnail(Image originalImage, string thumbnailPath, int width, int height, MakeThumbnailModeEnum mode)
        {
            int towidth = width;
            int toheight = height;

            // Top-left corner of the source rectangle, which is nonzero only in crop mode.
            int ftowidth = 0;  
            int ftoheight = 0;  

            int oriwidth = originalImage.Width;
            int oriheight = originalImage.Height;

            switch (mode)
            {
                case MakeThumbnailModeEnum.指定高宽缩放_可能变形:
                    break;
                case MakeThumbnailModeEnum.指定宽_高按比例:
                    // Integer arithmetic truncates: an 800x400 source with width 200 gives height
                    // 400*200/800 = 100.
                    toheight = originalImage.Height * width / originalImage.Width;
                    break;
                case MakeThumbnailModeEnum.指定高_宽按比例:
                    towidth = originalImage.Width * height / originalImage.Height;
                    break;
                // Keeps the largest centred region that has the target aspect ratio. For example,
                // 800x400 to 200x200 gives ratio 2 > 1, so the source is 400x400 starting at
                // x=200, scaled down to 200x200.
                case MakeThumbnailModeEnum.指定高宽裁减_不变形:
                    //原始图片比例大于所需比例
                    if ((double)originalImage.Width / (double)originalImage.Height > ((double)towidth / (double)toheight))
                    {
                       oriheight = originalImage.Height;
                        oriwidth = originalImage.Height * towidth / toheight;
                        ftoheight = 0;
                        ftowidth = (originalImage.Width - oriwidth) / 2;
                    }
                    else//原始图片比例小于或等于所需比例
                    {
                       oriwidth = originalImage.Width;
                        oriheight = originalImage.Width * height / towidth;
                        ftowidth = 0;
                        ftoheight = (originalImage.Height - oriheight) / 2;
                    }
                    break;
                default:
                    break;
            }

            // The canvas always has the target size; only the source rectangle changes per mode.
            Image bitmap = new Bitmap(towidth, toheight);
            Graphics g = Graphics.FromImage(bitmap);

            //设置高质量插值法
            g.InterpolationMode = InterpolationMode.High;
            //设置高质量,低速度呈现平滑程度
            g.SmoothingMode = SmoothingMode.HighQuality;
            //清空画布并以透明背景色填充
            g.Clear(Color.Transparent);
      
            // Maps the source rectangle onto the whole canvas in pixels, stretching it if the
            // aspect ratios differ.
            g.DrawImage(originalImage, new Rectangle(0, 0, towidth, toheight), new Rectangle(ftowidth , ftoheight , oriwidth , oriheight),GraphicsUnit.Pixel);
           
            try
            {
                //以jpg格式保存缩略图
                bitmap.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                // Reports the size actually saved, which may differ from the requested width and
                // height.
                return new ImagepPoperty() {
                    Width=towidth,
                    Height=toheight,
                };
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                originalImage.Dispose();
                bitmap.Dispose();
                g.Dispose();
            }
        }
    }
}
