/*
 * Tests for the helpers that read the current request and write its response. Each test calls
 * Web.Start with an optional user agent, cookie or session flag, and keeps the returned
 * HttpContext to inspect. Web.Start is called again before each helper call so that every case
 * gets a fresh context. The tests then check that context's response cookies, headers and session.
 * They compare Web.Sent() against the expected body bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    /// Jobs 3 to 7: the helpers that read the current request and write its response.
    /// </summary>
    public class WebTests
    {
        [Fact]
        public void GetAppType_tells_ios_from_android()
        {
            Web.Start(userAgent: "Mozilla/5.0 (iPhone; CPU iPhone OS 16_0 like Mac OS X)");
            Assert.Equal(AppSystemEnum.ios, new AppHelper().GetAppType());
            Web.Start(userAgent: "Mozilla/5.0 (Linux; Android 13; Pixel 7)");
            Assert.Equal(AppSystemEnum.安卓, new AppHelper().GetAppType());
            // With no user agent the result is still 安卓, so anything not recognised as an iPhone
            // falls to Android here.
            Web.Start();
            Assert.Equal(AppSystemEnum.安卓, new AppHelper().GetAppType());
        }

        [Fact]
        public void Cookies_are_saved_read_and_cleared()
        {
            HttpContext context = Web.Start(cookie: "user=tom");
            Assert.Equal("tom", CookieHelper.GetCookieValue("user"));
            // A missing cookie reads as an empty string rather than null.
            Assert.Equal("", CookieHelper.GetCookieValue("missing"));

            CookieHelper.SaveCookie("city", "hz", 2, ExpiresMode.日);
            HttpCookie saved = context.Response.Cookies["city"];
            Assert.Equal("hz", saved.Value);
            // The window runs from one minute before two days ahead up to two days ahead, with Now
            // read after the save, so the expiry is set to two days from the moment of saving.
            Assert.InRange(saved.Expires, DateTime.Now.AddDays(2).AddMinutes(-1), DateTime.Now.AddDays(2));

            CookieHelper.ClearCookie("user");
            // Clearing is checked on the response cookie: it is written back with an expiry
            // already in the past.
            Assert.True(context.Response.Cookies["user"].Expires < DateTime.Now);
        }

        [Fact]
        public void SaveCookie_turns_each_unit_into_minutes()
        {
            HttpContext context = Web.Start();
            CookieHelper.SaveCookie("m", "1", 1, ExpiresMode.月);
            CookieHelper.SaveCookie("h", "1", 3, ExpiresMode.时);
            CookieHelper.SaveCookie("n", "1", 5, ExpiresMode.分);
            // ExpiresMode.月 counts as 30 days, as the 30-day window shows.
            Assert.InRange(context.Response.Cookies["m"].Expires, DateTime.Now.AddDays(30).AddMinutes(-1), DateTime.Now.AddDays(30));
            Assert.InRange(context.Response.Cookies["h"].Expires, DateTime.Now.AddHours(3).AddMinutes(-1), DateTime.Now.AddHours(3));
            // For five minutes the window is four to five minutes ahead, which allows the same one
            // minute of slack as the other units.
            Assert.InRange(context.Response.Cookies["n"].Expires, DateTime.Now.AddMinutes(4), DateTime.Now.AddMinutes(5));
        }

        [Fact]
        public void CheckValidateCode_passes_the_stored_code_once()
        {
            HttpContext context = Web.Start(session: true);
            CookieHelper.SaveSession("SESSION_VALIDATE_CODE", "Ab12");
            Assert.True(CookieHelper.CheckValidateCode("Ab12"));
            // A successful check removes the stored code from the session, so the same code fails
            // the second time.
            Assert.Null(context.Session["SESSION_VALIDATE_CODE"]);
            Assert.False(CookieHelper.CheckValidateCode("Ab12"));

            CookieHelper.SaveSession("SESSION_VALIDATE_CODE", "Ab12");
            Assert.False(CookieHelper.CheckValidateCode("ab12"));
            Assert.False(CookieHelper.CheckValidateCode(""));

            CookieHelper.SaveSession("name", "tom");
            Assert.Equal("tom", context.Session["name"]);
            CookieHelper.ClearSession("name");
            Assert.Null(context.Session["name"]);
        }

        [Fact]
        public void ValidateCode_makes_a_code_and_answers_its_image()
        {
            HttpContext context = Web.Start(session: true);
            ValidateCode validateCode = new ValidateCode();
            ValidateCodeModel model = validateCode.CreateValidateCode();
            Assert.Matches("^[0-9]{4}$", model.VcodeResult);
            // The code is four digits, and the shown text equals the expected answer.
            Assert.Equal(model.VcodeResult, model.VcodeShow);

            validateCode.ResponseValidateGraphic(model.VcodeShow, context);
            Assert.Equal("image/jpeg", context.Response.ContentType);
            using (var image = System.Drawing.Image.FromStream(new MemoryStream(Web.Sent())))
            {
                // The body must decode as an image, 48 by 22 pixels.
                Assert.Equal(48, image.Width);
                Assert.Equal(22, image.Height);
            }
        }

        [Fact]
        public void ResponseFileHelper_sends_files_with_their_headers()
        {
            byte[] data = Encoding.ASCII.GetBytes("data");

            HttpContext context = Web.Start();
            new ResponseFileHelper().ResponseExcelByBufferAndFileName(data, "报表 1.xls");
            Assert.Equal("application/ms-excel", context.Response.ContentType);
            // The Excel file name is URL-encoded as UTF-8. The space becomes '+' and the non-ASCII
            // characters become percent-escaped bytes, with no quotes around the name.
            Assert.Equal("attachment;filename=%e6%8a%a5%e8%a1%a8+1.xls", context.Response.Headers["Content-Disposition"]);
            Assert.Equal(data, Web.Sent());

            context = Web.Start();
            new ResponseFileHelper().ResponseFile(data, "a b.txt");
            Assert.Equal("application/octet-stream", context.Response.ContentType);
            // ResponseFile also turns the space into '+', but unlike the Excel helper it wraps the
            // name in double quotes.
            Assert.Equal("attachment;filename=\"a+b.txt\"", context.Response.Headers["Content-Disposition"]);
            Assert.Equal(data, Web.Sent());
        }

        [Fact]
        public void ResponseImage_sends_bytes_files_and_streams_as_jpeg()
        {
            byte[] data = Encoding.ASCII.GetBytes("jpeg");
            // The temporary file exercises the overload that takes a path.
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, data);

            HttpContext context = Web.Start();
            new ResponseFileHelper().ResponseImage(data);
            Assert.Equal("image/jpeg", context.Response.ContentType);
            Assert.Equal(data, Web.Sent());

            Web.Start();
            new ResponseFileHelper().ResponseImage(path);
            Assert.Equal(data, Web.Sent());

            context = Web.Start();
            new ResponseFileHelper().ResponseImage(new MemoryStream(data));
            Assert.Equal("image/jpeg", context.Response.ContentType);
            Assert.Equal(data, Web.Sent());
            // The temporary file is removed only after every assertion above has passed.
            File.Delete(path);
        }
    }
}
