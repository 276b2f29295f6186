/*
 * Holds one captcha: VcodeShow is the text drawn for the user and VcodeResult is the answer to
 * compare against. The two match for plain codes but differ for arithmetic ones, for example
 * '3+4=?' and '7'.
 */
namespace Common
{
    /// <summary>
    /// ValidateCode结果实体类
    /// </summary>
    public class ValidateCodeModel
    {
        private string _vcodeShow;
        private string _vcodeResult;
        /// <summary>
        /// 验证码展示字符串
        /// </summary>
        public string VcodeShow
        {
            get { return _vcodeShow; }
            set { _vcodeShow = value; }
        }
        /// <summary>
        /// 验证码结果
        /// </summary>
        public string VcodeResult
        {
            get { return _vcodeResult; }
            set { _vcodeResult = value; }
        }
    }
}
