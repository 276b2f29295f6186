using System;
using System.Linq;
using System.Web;

namespace Common
{
    /// <summary>
    /// APP终端类型
    /// </summary>
    public class AppHelper
    {
        /// <summary>
        /// 判断所属系统
        /// </summary>
        /// <returns></returns>
        public AppSystemEnum GetAppType()
        {
            string Agent = HttpContext.Current.Request["HTTP_USER_AGENT"];
            // A request without a User-Agent header gives null here; it counts as an empty agent.
            Agent = (Agent ?? "").ToLower();
            if (Agent.Contains("ios") || Agent.Contains("iphone")
                || Agent.Contains("ipod") || Agent.Contains("ipad"))
            {
                return AppSystemEnum.ios;
            }
            if (Agent.Contains("android"))
            {
                return AppSystemEnum.安卓;
            }

            // Any agent not matched as iOS, desktop browsers included, is reported as 安卓.
            return AppSystemEnum.安卓;
        }
    }
}
