/*
 * Runs VideoHelper against real ffmpeg on a generated 8-second, 320x240, 10 fps clip. Each test
 * gets a new GUID-named temp folder, made current so plain file names resolve there, with the clip
 * rendered into it by the constructor; Dispose restores the old current folder and deletes the new
 * one. The current folder belongs to the whole process, so anything else running at the same time
 * sees the change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    /// Job 19: VideoHelper runs Debian's ffmpeg on a clip that ffmpeg makes, by plain file names
    /// in the current folder (VideoHelper turns '/' into '\'). The clip is plain h264 with no sound:
    /// copying it makes ffmpeg report a negative time=, which the progress handler must pass over.
    /// </summary>
    public class VideoTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;
        /// <summary>
        /// The helper is given the ffmpeg path; VideoLength and showText are set per test.
        /// </summary>
        private readonly VideoHelper helper = new VideoHelper("/usr/bin/ffmpeg");

        public VideoTests()
        {
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            using (Process ffmpeg = Process.Start(new ProcessStartInfo("/usr/bin/ffmpeg",
                "-v error -f lavfi -i testsrc=duration=8:size=320x240:rate=10 -c:v libx264 clip.mp4") { UseShellExecute = false }))
            {
                // Waiting ensures clip.mp4 is complete before any test reads it.
                ffmpeg.WaitForExit();
            }
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        [Fact]
        public void VideoHelper_reads_length_grabs_a_frame_and_converts_with_progress()
        {
            // Length comes back as hh:mm:ss without fractions.
            Assert.Equal("00:00:08", helper.GetVideoLength("clip.mp4"));

            // A .jpg target grabs a single frame; its 720x461 size comes from VideoHelper, not
            // from the 320x240 source.
            helper.ConvertVideoAndImageByFfmpeg("clip.mp4", "frame.jpg");
            using (Image frame = Image.FromFile(Path.Combine(dir, "frame.jpg")))
            {
                Assert.Equal(new Size(720, 461), frame.Size);
            }

            List<int[]> progress = new List<int[]>();
            helper.VideoLength = helper.GetVideoLength("clip.mp4");
            // The callback gets total seconds, taken from VideoLength set just before, and seconds
            // done so far.
            helper.showText = (length, current) => progress.Add(new[] { length, current });
            helper.ConvertVideoAndImageByFfmpeg("clip.mp4", "small.mp4");
            Assert.Equal("00:00:08", helper.GetVideoLength("small.mp4"));
            Assert.NotEmpty(progress);
            Assert.All(progress, p => Assert.Equal(8, p[0]));
            // Every report carries 8 as the total, and the last one is 7 or 8 seconds in.
            Assert.InRange(progress[progress.Count - 1][1], 7, 8);
        }

        [Fact]
        public void VideoHelper_concats_and_cuts()
        {
            // A concat list naming the same clip twice, so the joined video lasts 16 seconds.
            File.WriteAllText(Path.Combine(dir, "list.txt"), "file 'clip.mp4'\nfile 'clip.mp4'\n");
            helper.ConcatVideo("list.txt", "joined.mp4");
            Assert.Equal("00:00:16", helper.GetVideoLength("joined.mp4"));

            // The cut returns the time text 00:00:15.70 for the 16-second input, while its output
            // still measures 00:00:16.
            Assert.Equal("00:00:15.70", helper.CuttingVideo("joined.mp4", "cut.mp4"));
            Assert.Equal("00:00:16", helper.GetVideoLength("cut.mp4"));
        }

        [Fact]
        public void VideoHelper_refuses_a_missing_source_or_an_unknown_target()
        {
            // A missing source gives a plain Exception with a fixed message; an unsupported target
            // gives a message ending in that extension.
            Assert.Equal("视频源文件不存在", Assert.Throws<Exception>(() => helper.ConvertVideoAndImageByFfmpeg("none.mp4", "a.jpg")).Message);
            Assert.Equal("视频源文件不存在", Assert.Throws<Exception>(() => helper.CuttingVideo("none.mp4", "a.mp4")).Message);
            Assert.Equal("获取视频时长失败", Assert.Throws<Exception>(() => helper.GetVideoLength("none.mp4")).Message);
            Assert.Equal("转换后文件格式错误.gif", Assert.Throws<Exception>(() => helper.ConvertVideoAndImageByFfmpeg("clip.mp4", "a.gif")).Message);
        }
    }
}
