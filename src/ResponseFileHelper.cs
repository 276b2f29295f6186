/*
 * Writes binary content straight into the current ASP.NET response, either as a download or as a
 * JPEG image. The constructor captures the Response and Server of HttpContext.Current, so an
 * instance has to be created while a request is being handled. Every method clears buffered output
 * first. All but the MemoryStream overload then call Response.End, which ends the request so that
 * code after the call does not run.
 */
using System.Linq;
using System.Text;
using System.Web;

namespace Common
{
    /// <summary>
    /// 响应图片类
    /// </summary>
    public class ResponseFileHelper
    {
        private HttpResponse Response { get; set; }
        private HttpServerUtility Server { get; set; }

        public ResponseFileHelper()
        {
            this.Response = HttpContext.Current.Response;
            this.Server = HttpContext.Current.Server;
        }
        /// <summary>
        /// 相应excel文件
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="fileName"></param>
        public void ResponseExcelByBufferAndFileName(byte[] buffer, string fileName)
        {
            Response.Clear();
            Response.ContentType = "application/ms-excel";// 必须写成这个才是
            // The name is URL-encoded so that non-ASCII characters go into the header as ASCII
            // escapes; it is not quoted here, unlike in ResponseFile.
            Response.AppendHeader("Content-Disposition", "attachment;filename=" + Server.UrlEncode(fileName));
            Response.BinaryWrite(buffer);
            Response.End();
        }

        /// <summary>
        /// 响应下载文件
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="fileName"></param>
        public void ResponseFile(byte[] buffer, string fileName)
        {
            Response.Clear();
            Response.ContentType = "application/octet-stream";
            Response.ContentEncoding = Encoding.UTF8;
            Response.AddHeader("Content-Disposition", string.Format(@"attachment;filename=""{0}""", Server.UrlEncode(fileName)));
            Response.BinaryWrite(buffer);
            Response.End();
        }

        /// <summary>
        /// 响应图片
        /// </summary>
        /// <param name="buffer"></param>
        public void ResponseImage(byte[] buffer)
        {
            Response.Clear();
            Response.ContentType = "image/jpeg";
            Response.OutputStream.Write(buffer, 0, buffer.Length);
            Response.End();
        }

        /// <summary>
        /// 响应图片
        /// </summary>
        /// <param name="fileFullPath"></param>
        public void ResponseImage(string fileFullPath)
        {
            Response.Clear();
            Response.ContentType = "image/jpeg";
            // The file is read from the server path as given and labelled JPEG whatever its real
            // format.
            Response.WriteFile(fileFullPath);
            Response.End();
        }

        /// <summary>
        /// 响应图片
        /// </summary>
        /// <param name="stream"></param>
        public void ResponseImage(System.IO.MemoryStream stream)
        {
            Response.Clear();
            Response.ContentType = "image/jpeg";
            // There is no Response.End here, so the request keeps running and any later output
            // follows the image bytes.
            Response.BinaryWrite(stream.ToArray());
        }

    }
}
