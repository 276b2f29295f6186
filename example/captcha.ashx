<%@ WebHandler Language="C#" Class="CaptchaHandler" %>

using System.Web;
using System.Web.SessionState;
using Common;

/// <summary>
/// 验证码示例：不带参数时输出验证码图片，带 code 参数时返回校验结果（0 正确，1 错误）
/// </summary>
public class CaptchaHandler : IHttpHandler, IRequiresSessionState
{
    public void ProcessRequest(HttpContext context)
    {
        string code = context.Request["code"];
        if (code == null)
        {
            ValidateCode validateCode = new ValidateCode();
            ValidateCodeModel model = validateCode.CreateValidateCode();
            CookieHelper.SaveSession("SESSION_VALIDATE_CODE", model.VcodeResult);
            validateCode.ResponseValidateGraphic(model.VcodeShow, context);
        }
        else
        {
            bool right = CookieHelper.CheckValidateCode(code);
            context.Response.ContentType = "application/json";
            context.Response.Write(ApiMsgHelper.GetApiMsgJson(right ? "验证码正确" : "验证码错误", right ? 0 : 1));
        }
    }

    public bool IsReusable
    {
        get { return false; }
    }
}
