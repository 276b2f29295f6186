/*
 * Reply envelope of code, message and optional data; the constructor presets code 0 and a success
 * message.
 */
namespace Common
{
    /// <summary>
    /// api消息类
    /// </summary>
    public class ApiMsgModel
    {
        public int code;
        public string msg;
        public object data;
        public ApiMsgModel()
        {
            this.msg = "成功";
            this.code = 0;
        }
    }
}
