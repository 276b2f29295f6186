/*
 * Runs an ffmpeg executable as a hidden child process to read a video's duration, convert it, grab
 * a still image, cut its first 30 seconds or join clips. Each public method builds a quoted
 * argument string for RunFfmpeg. RunFfmpeg either reads ffmpeg's stderr to the end, or streams it
 * line by line to p_ErrorDataReceived. That handler turns each time= value into seconds and
 * reports it through showText, with VideoLength as the total, so both should be set before a
 * streamed run.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Common
{
    public class VideoHelper
    {
        //ffmpeg的可执行文件路径
        public  string ffmpegPath;

        //Vista以上系统中媒体时长所在的详细信息列
        private const int MediaDurationColumn = 27;
        //XP系统中媒体时长所在的详细信息列
        private const int MediaDurationColumnXp = 21;

        public VideoHelper(string path = "")
        {
            if (string.IsNullOrEmpty(path))
            {
                path = @"App_Data/ffmpeg/ffmpeg.exe";
            }
            // A relative path is resolved under the application base directory. Path.Combine keeps
            // a rooted path as it is, so an absolute ffmpeg path also works.
            ffmpegPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }

        /// <summary>
        /// 获得视频时长
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <returns></returns>
        public string GetVideoLength(string sourceFilePath)
        {
            // Given only an input and no output file, ffmpeg prints the file's details to stderr
            // and stops. That is the text the regex below searches.
            string argument = "-i " + QuoteArgument(sourceFilePath);
            string result = "";
            RunFfmpeg(argument, out result);
            // Takes the time after "Duration: ", e.g. "Duration: 00:01:22.90," gives "00:01:22".
            // Fractions are dropped. Output with no such time (a missing or non-media file) throws.
            Match match = Regex.Match(result, @"Duration: (\d+:\d+:\d+)");
            if (!match.Success)
            {
                throw new Exception("获取视频时长失败");
            }
            return match.Groups[1].Value;
        }

        /// <summary>
        /// 用ffmpeg转换视频的格式
        /// </summary>
        /// <param name="sourceFileName">文件路径必须完整的绝对路径</param>
        /// <param name="targetFileName"></param>
        public void ConvertVideoAndImageByFfmpeg(string sourceFileName, string targetFileName)
        {
            // Slashes become backslashes before the existence check, so a missing source throws
            // before ffmpeg starts.
            sourceFileName = sourceFileName.Replace("/", "\\");
            if (!File.Exists(sourceFileName))
            {
                throw new Exception("视频源文件不存在");
            }
            targetFileName = targetFileName.Replace("/", "\\");
            string targetFileExt = Path.GetExtension(targetFileName).ToLower();

            string argument = "";

            string result = "";

            // The extension is lowercased, so ".JPG" also picks the still-image case. Any other
            // extension throws without running ffmpeg.
            switch (targetFileExt)
            {
                case ".jpg":
                    //截取视频第5秒的图片
                    argument = "-i " + QuoteArgument(sourceFileName) + " -y -f image2  -ss 5 -t 0.001 -s  720x461 " + QuoteArgument(targetFileName);
                    break;
                case ".mp4":
                    //格式转换
                    argument = @"-y -i " + QuoteArgument(sourceFileName) + " -s 320*240 -f mp4 " + QuoteArgument(targetFileName);
                    break;
                default:
                    throw new Exception("转换后文件格式错误" + targetFileExt);
            }

            // Runs in streamed mode, so progress reaches showText and no text is returned. The
            // handler converts VideoLength on every line, so set it first, for example from
            // GetVideoLength.
            RunFfmpeg(argument, out result, true);
        }

        /// <summary>
        /// 利用Ffmpeg来合并多个视片段
        /// </summary>
        /// <param name="filelistPath">视频片段列表文件地址</param>
        ///<param name="outputPath">输出视频地址</param>
        public void ConcatVideo(string filelistPath, string outputPath)
        {
            string result = "";

            // -f concat reads the clip paths from the list file, -c copy joins them without
            // re-encoding, and -y overwrites outputPath.
            string arguments = "-f concat -i " + QuoteArgument(filelistPath) + " -y -c copy " + QuoteArgument(outputPath);
            LogHelper.WriteLog("开始合并");
            RunFfmpeg(arguments, out result, true);
            // Streamed mode leaves result empty, so this logs an empty string. ffmpeg's own lines
            // are logged one by one by p_ErrorDataReceived.
            LogHelper.WriteLog(result);
        }

        /// <summary>
        /// 视频截取技术
        /// </summary>
        /// <param name="sourceFileName"></param>
        /// <param name="targetFileName"></param>
        public string CuttingVideo(string sourceFileName, string targetFileName)
        {
            sourceFileName = sourceFileName.Replace("/", "\\");
            if (!File.Exists(sourceFileName))
            {
                throw new Exception("视频源文件不存在");
            }
            targetFileName = targetFileName.Replace("/", "\\");
            //视频截取
            string argument = @"-y -ss 00:00:00 -i " + QuoteArgument(sourceFileName) + " -vcodec copy -acodec copy -t 00:00:30 " + QuoteArgument(targetFileName);

            string result = "";
            // The command copies the first 30 seconds of both streams without re-encoding. It runs
            // synchronously so that all of stderr is in result for the search below.
            RunFfmpeg(argument, out result);

            string time = "";

            //从控制台返回的信息中截取视频的长度 demuxer：闪光→frame= 2065 fps= 44 q=1.6 size=   10868kB time=00:01:22.90 bitrate=1073.7kbits/s    
            Match match = Regex.Match(result, @"time=(\S+) bitrate=", RegexOptions.RightToLeft);
            if (match.Success)
            {
                time = match.Groups[1].Value;
            }
            else
            {
                time = "";
            }
            return time;
        }

        /// <summary>
        /// 把路径加上引号，作为一个完整的命令行参数
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string QuoteArgument(string path)
        {
            // Surrounding quotes are stripped first, so an already quoted path is not quoted
            // twice. Null becomes an empty quoted argument.
            return "\"" + (path ?? "").Trim('"') + "\"";
        }

        /// <summary>
        /// 通过Process直接调用ffmpeg，可同步或异步获取程序的输出信息
        /// </summary>
        /// <returns></returns>
        private void RunFfmpeg(string argument, out string result, Boolean isYiBu = false)
        {
            result = "";
            using (Process p = new Process())
            {
                p.StartInfo.FileName = ffmpegPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.ErrorDialog = false;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.CreateNoWindow = true;
                //错误信息
                p.StartInfo.RedirectStandardError = true;
                // These handlers only fire after BeginErrorReadLine or BeginOutputReadLine. The
                // synchronous path reads StandardError directly instead.
                p.ErrorDataReceived += p_ErrorDataReceived;
                //输出信息
                p.StartInfo.RedirectStandardOutput = true;
                p.OutputDataReceived += p_OutputDataReceived;

                p.StartInfo.Arguments = argument;

                p.Start();
                if (!isYiBu)
                {
                    //同步
                    StreamReader streamReader = p.StandardError;
                    // Reading to the end before WaitForExit keeps ffmpeg from blocking on a full
                    // stderr pipe.
                    result = streamReader.ReadToEnd();
                    p.WaitForExit();
                }
                else
                {
                    //异步获取输出信息
                    // Each run reports its progress from the start.
                    CurrentJinDu = -1;
                    p.BeginErrorReadLine();
                    // The parameterless WaitForExit also waits for the redirected stream to reach
                    // its end, so every stderr line has passed through the handler when this
                    // returns.
                    p.WaitForExit();
                }
            }
        }

        //视频文件的长度时间
        public string VideoLength;

        /// <summary>
        /// 当前进度
        /// </summary>
        public int CurrentJinDu = -1;

        /// <summary>
        /// Called with the total length and the current position, both in whole seconds.
        /// </summary>
        public delegate void ShowText(int length, int currentJinDu);

        public ShowText showText;

        private void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
        }

        /// <summary>
        /// 命令行进度 在这里获取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void p_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            string str = e.Data;

            LogHelper.WriteLog("异步" + str);


            //time=00:01:31.68 bitrate=1095.7

            string currentTime = "00:00:00";
            try
            {
                string pattern = @"time=(?<time>\d+:\d+:[\d.]+) bitrate=";
                // e.Data is null once the stream ends. Regex.Match then throws, the catch swallows
                // it, and currentTime stays "00:00:00". So it does for a time= that is no clock
                // time, such as -00:00:00.07 or N/A.
                Match match = Regex.Match(str, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (match.Success)
                {
                    currentTime = match.Groups["time"].Value;
                }
            }
            catch (Exception)
            {
            }

            // Convert.ToDateTime reads "00:01:22" as that time on the current day. A null
            // VideoLength gives DateTime.MinValue and so 0. Text that is not a time, or is 24
            // hours or more, throws inside this handler.
            DateTime time = Convert.ToDateTime(VideoLength);
            int videoLength = time.Hour * 60 * 60 + time.Minute * 60 + time.Second;
            time = Convert.ToDateTime(currentTime);
            // Fractions are dropped: "00:01:31.68" gives 0*3600 + 1*60 + 31 = 91 seconds.
            int currentJinDu = time.Hour * 60 * 60 + time.Minute * 60 + time.Second;

            //触发进度
            if (currentJinDu > CurrentJinDu)
            {
                CurrentJinDu = currentJinDu;
                if (showText != null)
                {
                    showText(videoLength, CurrentJinDu);
                }
            }
        }

        /// <summary>
        /// 获取多媒体文件的时长，返回: 00:20:32
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string GetMediaTimeLen(string path)
        {
            // The Shell needs the folder and the file name separately, split at the last
            // backslash. A path with no backslash makes Substring throw.
            path = path.Replace(@"/", @"\");
            Type shellAppType = Type.GetTypeFromProgID("Shell.Application");
            dynamic shell = Activator.CreateInstance(shellAppType);
            dynamic folder = shell.NameSpace(path.Substring(0, path.LastIndexOf(@"\")));
            dynamic folderItem = folder.ParseName(path.Substring(path.LastIndexOf(@"\") + 1));

            string timeLen = null;
            if (Environment.OSVersion.Version.Major >= 6)//vista OS  
                timeLen = folder.GetDetailsOf(folderItem, MediaDurationColumn);
            else
                timeLen = folder.GetDetailsOf(folderItem, MediaDurationColumnXp);
            return timeLen;
        }
    }
}
