/*
 * Tests the upload extension and size rules, dated save paths, recursive file listing and
 * thumbnail making. Each test gets a new instance, whose constructor creates a GUID-named temp
 * folder that Dispose deletes with all its contents. The thumbnail tests draw a red picture with a
 * blue centred square and read one pixel near the corner of the result, so the colour shows
 * whether the edges were kept, scaled or cropped away. Only the dated upload folder is made under
 * the application base directory, outside the temp folder, so Dispose leaves it in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    /// Jobs 8 to 10: upload rules and save paths, listing files, thumbnails.
    /// </summary>
    public class FileTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance, so no test sees another's files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public FileTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Upload_rules_check_extension_and_size()
        {
            ImageFileHelper image = new ImageFileHelper();
            // The check ignores case, so ".JPG" passes.
            Assert.True(image.CheckFileExt("photo.JPG"));
            Assert.False(image.CheckFileExt("photo.exe"));
            Assert.True(new VideoFileHelper().CheckFileExt("clip.mp4"));
            Assert.False(new DowondFileHelper().CheckFileExt("clip.mp4"));
            Assert.Equal("*.jpg;*.gif;*.bmp;*.jpeg;*.png;", image.GetAllowFileExtension());
            // The image limit excludes its bound: 1024*1024-1 bytes pass, exactly 1024*1024 fails.
            Assert.True(image.CheckFileSize(1024 * 1024 - 1));
            Assert.False(image.CheckFileSize(1024 * 1024));
        }

        [Fact]
        public void GetFilePath_makes_the_dated_folder_and_web_path()
        {
            FilePath path = new ImageFileHelper().GetFilePath("my.photo.png", "upload", "http://img.example.com");
            // Quoted slashes keep '/' as the separator whatever the culture's date separator is,
            // matching the folder part of the web path.
            string day = DateTime.Now.ToString("yyyy'/'MM'/'dd");
            // The saved name is 18 digits plus the extension; of "my.photo.png" only ".png" is
            // kept.
            Assert.Matches(@"^http://img\.example\.com/upload/source/" + day + @"/\d{18}\.png$", path.WebPath);
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "upload", "source", day);
            Assert.Equal(Path.Combine(folder, Path.GetFileName(path.WebPath)), path.PhysicalFullPath);
            Assert.True(Directory.Exists(folder));
        }

        [Fact]
        public void GetPhysicalDirAndCreate_makes_nested_folders()
        {
            // Path.Combine would return a rooted "/a/b/c" unchanged, so the expected value shows
            // the helper drops the leading slash and creates all three levels under dir.
            string made = DirectoryHelper.GetPhysicalDirAndCreate(dir, "/a/b/c");
            Assert.Equal(Path.Combine(dir, "a/b/c"), made);
            Assert.True(Directory.Exists(made));
        }

        [Fact]
        public void GetFiles_lists_subfolders_and_filters_by_extension()
        {
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            // The upper-case extension shows the filter ignores case, and the file in sub shows
            // subfolders are searched.
            File.WriteAllText(Path.Combine(dir, "a.MP4"), "");
            File.WriteAllText(Path.Combine(dir, "sub", "b.mp4"), "");
            File.WriteAllText(Path.Combine(dir, "c.txt"), "");

            List<string> videos = DirectoryHelper.GetFiles(dir, new List<string> { ".mp4" });
            // Sorted first because the listing order is not fixed.
            videos.Sort();
            Assert.Equal(new[] { Path.Combine(dir, "a.MP4"), Path.Combine(dir, "sub", "b.mp4") }, videos);
            // Without a filter all three files count, c.txt included.
            Assert.Equal(3, DirectoryHelper.GetFiles(dir).Count);
            Assert.Throws<DirectoryNotFoundException>(() => DirectoryHelper.GetFiles(Path.Combine(dir, "none")));
        }

        /// <summary>A red picture whose centred square is blue.</summary>
        private static Bitmap Picture(int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Red);
                int side = Math.Min(width, height);
                // For 800x600 the side is 600, so blue covers x 100..700 at full height and red
                // remains only in 100-pixel strips at the left and right.
                g.FillRectangle(Brushes.Blue, (width - side) / 2, (height - side) / 2, side, side);
            }
            return bitmap;
        }

        /// <summary>
        /// Writes the thumbnail to thumb.jpg, checks that the saved size equals the width and
        /// height the helper returned, and hands back the pixel at (5,5).
        /// </summary>
        private Size Thumbnail(Bitmap source, int width, int height, ImageHelper.MakeThumbnailModeEnum mode, out Color corner)
        {
            string target = Path.Combine(dir, "thumb.jpg");
            ImageHelper.ImagepPoperty made = ImageHelper.MakeThumbnail(source, target, width, height, mode);
            // A Bitmap loaded from a file keeps it locked until disposed, and thumb.jpg is
            // overwritten by the next call.
            using (Bitmap thumbnail = new Bitmap(target))
            {
                Assert.Equal(new Size(made.Width, made.Height), thumbnail.Size);
                corner = thumbnail.GetPixel(5, 5);
                return thumbnail.Size;
            }
        }

        [Fact]
        public void MakeThumbnail_sizes_each_mode()
        {
            Color corner;
            string source = Path.Combine(dir, "source.png");
            Picture(800, 600).Save(source);
            // Asked for 200x200 from a 4:3 source, this mode returns exactly 200x200, so
            // proportions are not kept.
            ImageHelper.MakeThumbnail(source, Path.Combine(dir, "thumb.jpg"), 200, 200, ImageHelper.MakeThumbnailModeEnum.指定高宽缩放_可能变形);
            using (Bitmap thumbnail = new Bitmap(Path.Combine(dir, "thumb.jpg")))
            {
                Assert.Equal(new Size(200, 200), thumbnail.Size);
            }
            // Width only: 600*200/800 gives a height of 150.
            Assert.Equal(new Size(200, 150), Thumbnail(Picture(800, 600), 200, 0, ImageHelper.MakeThumbnailModeEnum.指定宽_高按比例, out corner));
            // Height only: 800*150/600 gives a width of 200.
            Assert.Equal(new Size(200, 150), Thumbnail(Picture(800, 600), 0, 150, ImageHelper.MakeThumbnailModeEnum.指定高_宽按比例, out corner));
            // Only the last thumbnail's pixel is checked: with nothing cropped, the red strip
            // spans x 0..25 in a 200-wide result, so (5,5) is red; the loose bounds allow for JPEG
            // loss.
            Assert.True(corner.R > 200 && corner.B < 60);
        }

        [Fact]
        public void MakeThumbnail_crops_the_centre_of_wide_and_tall_pictures()
        {
            Color corner;
            // 800x600 to 200x200 keeps x 100..700, the blue centre; 600x800 keeps y 100..700.
            Assert.Equal(new Size(200, 200), Thumbnail(Picture(800, 600), 200, 200, ImageHelper.MakeThumbnailModeEnum.指定高宽裁减_不变形, out corner));
            // A blue corner means the red strips were cut off instead of being scaled into the
            // result.
            Assert.True(corner.B > 200 && corner.R < 60);
            // For a tall source blue covers y 100..700, and the crop keeps that vertical middle.
            Assert.Equal(new Size(200, 200), Thumbnail(Picture(600, 800), 200, 200, ImageHelper.MakeThumbnailModeEnum.指定高宽裁减_不变形, out corner));
            Assert.True(corner.B > 200 && corner.R < 60);
        }
    }
}
