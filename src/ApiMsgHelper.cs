namespace Common
{
    /// <summary>
    /// API消息帮助类
    /// </summary>
    public class ApiMsgHelper
    {
        /// <summary>
        /// 获取接口状态
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="code">状态</param>
        /// <returns></returns>
        public static string GetApiMsgJson(string msg, int code = 1)
        {

            // code defaults to 1 here, not the model's 0, so leaving it out reports a non-success
            // status.
            return JsonHelper.ObjToJson(new ApiMsgModel() { msg = msg, code = code });
        }
    }
}
