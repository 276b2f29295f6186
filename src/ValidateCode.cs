/*
 * Creates captcha challenges and renders them as images. CreateValidateCode returns a
 * ValidateCodeModel that holds the text to display and the expected answer, taken from a
 * four-character code produced by RandomHelper; a private arithmetic form is also defined.
 * ResponseValidateGraphic draws a given code onto a small JPEG with noise lines, noise pixels and
 * a border, then passes the bytes to ResponseFileHelper.ResponseImage.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web.SessionState;
using System.Web;

namespace Common
{
    /// <summary>
    /// 验证码辅助类
    /// </summary>
    public class ValidateCode
    {
        /// <summary>
        /// 创建一个验证码
        /// </summary>
        /// <returns></returns>
        public ValidateCodeModel CreateValidateCode()
        {
            // The general form is used, so VcodeShow and VcodeResult hold the same string.
            return CreateValidateCodeAsGeneral();
        }

        /// <summary>
        /// 创建一个公式型的验证码
        /// </summary>
        /// <returns></returns>
        private ValidateCodeModel CreateValidateCodeAsOperator()
        {
            Random random = new Random();

            int num1 = random.Next(0, 10);

            int num2 = random.Next(0, 10);

            //随机运算符
            var operators = new string[] { "+", "*" };
            // Random.Next excludes its upper bound, so indexes 0 and 1 select '+' or '*', and
            // operands of 0 to 9 keep the answer between 0 and 81.
            var randomOper = operators[random.Next(0, operators.Length)];

            int operRst = 0;

            if (randomOper == "+") operRst = num1 + num2;
            else if (randomOper == "*") operRst = num1 * num2;

            // For example, 3 and 7 with '*' give the display '3*7=?' and the result '21'.
            string vcodeShow = num1.ToString() + randomOper + num2.ToString() + "=?";

            return new ValidateCodeModel { VcodeResult = operRst.ToString(), VcodeShow = vcodeShow };
        }

        //创建一个常规的验证码
        private ValidateCodeModel CreateValidateCodeAsGeneral()
        {

            string validateCode = RandomHelper.MakeValidateCode(4);

            return new ValidateCodeModel { VcodeResult = validateCode, VcodeShow = validateCode };

        }

        /// <summary>
        /// 输出一张验证码图片
        /// </summary>
        /// <param name="validateCode">验证码的值</param>
        /// <param name="context">Http上下文</param>
        public void ResponseValidateGraphic(string validateCode, HttpContext context)
        {
            Byte[] bmpBytes = GetValidateImageByte(validateCode);

            ResponseFileHelper rfh = new ResponseFileHelper();

            rfh.ResponseImage(bmpBytes);

        }
        /// <summary>
        /// Width is 12 pixels per character and height is 22, so a four-character code yields a 48
        /// by 22 bitmap. The graphics object and the bitmap are disposed in finally even if drawing
        /// or encoding throws.
        /// </summary>
        private Byte[] GetValidateImageByte(string validateCode)
        {
            //以数字的个数来算图片的宽度
            Bitmap image = new Bitmap((int)Math.Ceiling((validateCode.Length * 12.0)), 22);
            Graphics g = Graphics.FromImage(image);
            try
            {
                //生成随机生成器
                Random random = new Random();
                //清空图片背景色
                g.Clear(Color.White);
                //画图片的干扰线
                for (int i = 0; i < 25; i++)
                {
                    // Endpoints can fall anywhere in the bitmap, so the 25 lines cross the text
                    // area at random.
                    int x1 = random.Next(image.Width);
                    int x2 = random.Next(image.Width);
                    int y1 = random.Next(image.Height);
                    int y2 = random.Next(image.Height);
                    using (Pen pen = new Pen(Color.Silver))
                    {
                        g.DrawLine(pen, x1, y1, x2, y2);
                    }
                }

                //这里为了图片好看，用过各种字体
                using (Font font = new Font("Arial", 12, (FontStyle.Bold | FontStyle.Italic)))
                using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, image.Width, image.Height), Color.Blue, Color.DarkRed, 1.2f, true))
                {
                    // Drawn after the lines so the text sits on top, and before the noise pixels
                    // so those speckle the glyphs.
                    g.DrawString(validateCode, font, brush, 3, 2);
                }

                //画图片的前景干扰点
                for (int i = 0; i < 100; i++)
                {
                    int x = random.Next(image.Width);
                    int y = random.Next(image.Height);
                    // random.Next() is never negative, so the alpha byte, the top 8 bits of the
                    // ARGB value, ranges only from 0 to 127.
                    image.SetPixel(x, y, Color.FromArgb(random.Next()));
                }

                //画图片的边框线
                using (Pen pen = new Pen(Color.Silver))
                {
                    // Width - 1 and Height - 1 keep the right and bottom edges inside the bitmap.
                    g.DrawRectangle(pen, 0, 0, image.Width - 1, image.Height - 1);
                }

                //保存并返回字节
                MemoryStream ms = new MemoryStream();
                image.Save(ms, ImageFormat.Jpeg);
                // The bytes are copied out of the stream before finally disposes the bitmap.
                return ms.ToArray();
            }

            finally
            {
                g.Dispose();
                image.Dispose();
            }
        }
    }
}
