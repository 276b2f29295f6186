/*
 * Pins exact outputs of the text helpers, so any change to their formatting, such as spacing
 * inside generated HTML, hex letter case or SQL parameter names, fails here. The tests share no
 * state; only the MD5 test uses disk, through a temp file it deletes at the end.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    /// Jobs 11 to 17 and 22: hashes, URL encoding, pagers, random characters, validation,
    /// search SQL, enum drop-downs and lists.
    /// </summary>
    public class TextTests
    {
        [Fact]
        public void MD5Helper_hashes_strings_streams_and_files()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Helper.EncryptStringToMD5("abc"));
            // The stream version returns upper-case hex, while the string and file versions return
            // lower-case.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", MD5Helper.EncryptStreamToMD5(new MemoryStream(Encoding.UTF8.GetBytes("abc"))));
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "abc");
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Helper.EncryptFileToMD5(path));
            // The hash still works while another handle has the file open for reading, so the
            // helper opens it with sharing that allows that.
            using (File.OpenRead(path))
            {
                Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Helper.EncryptFileToMD5(path));
            }
            File.Delete(path);
        }

        [Fact]
        public void UrlEncodeUtf8_and_UrlDecodeUtf8_round_trip()
        {
            // Space becomes '+', hex digits are lower-case and '&' is escaped as %26; decoding the
            // same text gives the original back.
            Assert.Equal("%e4%b8%ad+%e6%96%87%26", HttpUtilityHelper.UrlEncodeUtf8("中 文&"));
            Assert.Equal("中 文&", HttpUtilityHelper.UrlDecodeUtf8("%e4%b8%ad+%e6%96%87%26"));
        }

        [Fact]
        public void GetTotalPage_rounds_up_and_gives_at_least_one()
        {
            // Rounds up: 25 rows at 10 per page is 3 pages, 20 is exactly 2, and zero rows still
            // count as one page.
            Assert.Equal(3, PagerHelper.GetTotalPage(10, 25));
            Assert.Equal(2, PagerHelper.GetTotalPage(10, 20));
            Assert.Equal(1, PagerHelper.GetTotalPage(10, 0));
        }

        [Fact]
        public void ShowPageByCms_links_the_pages_around_the_current_one()
        {
            // First page of 25 rows: previous is a disabled span, the current page is a span, next
            // links to page 2; the double spaces inside tags are part of the expected text.
            Assert.Equal("<span>共25记录</span><span class=\"disabled\">«上一页</span><span  class=\"current\">1</span>"
                + "<a  href=\"/list/2\" index=2 >2</a><a  href=\"/list/3\" index=3 >3</a><a  href=\"/list/2\" index=2>下一页»</a> ",
                PagerHelper.ShowPageByCms(10, 1, 25, 8, "/list/{pageIndex}"));

            // Page 10 of 20 with 8 shown: links run from 6 to 13 around the current page, with an
            // ellipsis on each side.
            string pager = PagerHelper.ShowPageByCms(10, 10, 200, 8, "/list/{pageIndex}");
            Assert.Contains("<span  class=\"current\">10</span>", pager);
            Assert.Contains("href=\"/list/6\"", pager);
            Assert.Contains("href=\"/list/13\"", pager);
            Assert.DoesNotContain("href=\"/list/5\"", pager);
            Assert.DoesNotContain("href=\"/list/14\"", pager);
            Assert.Equal(2, pager.Split(new[] { "<span>...</span>" }, System.StringSplitOptions.None).Length - 1);
            // The last page stays linked after the window, and next points to 11.
            Assert.EndsWith("<a  href=\"/list/20\" index=20 >20</a><a  href=\"/list/11\" index=11>下一页»</a> ", pager);
        }

        [Fact]
        public void ShowPageByCms_clamps_the_page_and_handles_one_or_no_page()
        {
            // Page 9 of only 3 pages is clamped to 3.
            Assert.Contains("<span  class=\"current\">3</span>", PagerHelper.ShowPageByCms(10, 9, 25));
            // One page shows only the record count; no rows give an empty string.
            Assert.Equal("<span>共5记录</span>", PagerHelper.ShowPageByCms(10, 1, 5));
            Assert.Equal("", PagerHelper.ShowPageByCms(10, 1, 0));
        }

        [Fact]
        public void ShowPageByCmsoa_shows_nine_pages_shifted_near_the_ends()
        {
            // This pager shows nine numbered items; on page 1 that is 1 to 9, then an ellipsis,
            // next and last.
            string first = PagerHelper.ShowPageByCmsoa系统的(10, 1, 200);
            Assert.StartsWith("<li class=\"click\">1</li><li index=2>2</li>", first);
            Assert.Contains("<li index=9>9</li><span>...</span> <p class=\"p-d downs\" index=2>下一页</p> <p class=\"h-s stern\" index=20 >尾页</p>", first);
            Assert.DoesNotContain("index=10>", first);

            // On page 18 of 20 the window shifts to 12..20 instead of centring, led by first,
            // previous and an ellipsis.
            string nearEnd = PagerHelper.ShowPageByCmsoa系统的(10, 18, 200);
            Assert.StartsWith("<p class=\"h-s head\" index=1>首页</p><p class=\"p-d prev\" index=17>上一页</p><span>...</span><li index=12>12</li>", nearEnd);
            Assert.Contains("<li class=\"click\">18</li>", nearEnd);
            Assert.EndsWith("<li index=20>20</li> <p class=\"p-d downs\" index=19>下一页</p> <p class=\"h-s stern\" index=20 >尾页</p>", nearEnd);
            // Five rows fill one page, so this pager returns an empty string.
            Assert.Equal("", PagerHelper.ShowPageByCmsoa系统的(10, 1, 5));
        }

        [Fact]
        public void ShowPageBy前端的_disables_the_buttons_that_lead_nowhere()
        {
            // With no rows every navigation button is a disabled anchor, and page 1 is shown in
            // red bold.
            string pager = PagerHelper.ShowPageBy前端的(10, 1, 0);
            Assert.Equal("<a disabled=\"disabled\" style=\"margin-right:5px;\">首页</a><a disabled=\"disabled\" style=\"margin-right:5px;\">上一页</a>"
                + "<span style=\"margin-right:5px;font-weight:Bold;color:red;\">1</span>"
                + "<a disabled=\"disabled\" style=\"margin-right:5px;\">下一页</a><a disabled=\"disabled\" style=\"margin-right:5px;\">末页</a>", pager);

            // On page 2 of 3, first and previous both go to /p/1, while next and last go to /p/3.
            pager = PagerHelper.ShowPageBy前端的(10, 2, 30, 8, "/p/{pageIndex}", "/p/1");
            Assert.StartsWith("<a  href=\"/p/1\" style=\"margin-right:5px;\">首页</a><a href=\"/p/1\" style=\"margin-right:5px;\">上一页</a>", pager);
            Assert.EndsWith("<a href=\"/p/3\"  style=\"margin-right:5px;\">3</a><a href=\"/p/3\" style=\"margin-right:5px;\">下一页</a> <a  href=\"/p/3\"  style=\"margin-right:5px;\">末页</a>", pager);
        }

        [Fact]
        public void RandomHanZiHelper_makes_common_gb2312_characters()
        {
            RandomHanZiHelper helper = new RandomHanZiHelper();
            // Exactly six characters, each in the CJK range U+4E00 to U+9FA5.
            Assert.Matches("^[\u4e00-\u9fa5]{6}$", helper.ShengCheng汉字(6));
            // The result needs Cast to byte[]; each pair's bytes must lie in the ranges checked
            // below.
            foreach (byte[] code in helper.CreateRegionCode(50).Cast<byte[]>())
            {
                Assert.InRange(code[0], 0xB0, 0xD6);
                Assert.InRange(code[1], 0xA1, 0xFE);
            }
        }

        [Fact]
        public void RegularHelper_validates_and_strips_html()
        {
            // RemoveHTML removes the tags but keeps the empty "<>", which cutHtml also removes.
            Assert.Equal("ab<>", RegularHelper.RemoveHTML("<p>a<b>b</b></p><>"));
            Assert.Equal("ab", RegularHelper.cutHtml("<p>a<b>b</b></p><>"));
            Assert.True(RegularHelper.RegularEmailFormat("tom.li@mail.example.com"));
            // A domain without a dot fails.
            Assert.False(RegularHelper.RegularEmailFormat("tom@example"));
            Assert.True(RegularHelper.RegularMobileFormat("13800000000"));
            // A second digit of 2 is rejected, 17 is accepted, and a non-digit or only ten digits
            // fail.
            Assert.False(RegularHelper.RegularMobileFormat("12800000000"));
            Assert.True(RegularHelper.RegularMobileFormat("17712345678"));
            Assert.False(RegularHelper.RegularMobileFormat("1|012345678"));
            Assert.False(RegularHelper.RegularMobileFormat("1380000000"));
            Assert.True(RegularHelper.RegularUserName("张三ab_1"));
            // Two Chinese characters alone fail, while the longer mix with letters, a digit and an
            // underscore passes.
            Assert.False(RegularHelper.RegularUserName("张三"));
            // Only Latin letters of either case count: a, b and C give 3.
            Assert.Equal(3, RegularHelper.GetZiMuCount("ab1C中"));
            Assert.True(RegularHelper.RegularUserPwd("abc_123"));
            // An underscore is allowed in passwords, '!' is not.
            Assert.False(RegularHelper.RegularUserPwd("abc!123"));
        }

        [Fact]
        public void GetSearchSql_joins_conditions_with_parameters()
        {
            List<SearchCondition> conditions = new List<SearchCondition>
            {
                SearchHelper.GetSearchCondition("Name", SearchOperationEnum.Like, "tom"),
                SearchHelper.GetSearchCondition("Age", SearchOperationEnum.GreaterThan, 18),
                SearchHelper.GetSearchCondition("Age", SearchOperationEnum.LessThan, 60),
                SearchHelper.GetSearchCondition("Id", SearchOperationEnum.In_int, new List<int> { 1, 2 }),
                SearchHelper.GetSearchCondition("Id", SearchOperationEnum.In_int, new List<int>()),
                SearchHelper.GetSearchCondition("State", SearchOperationEnum.Equal, 1),
                SearchHelper.GetSearchCondition("Kind", SearchOperationEnum.NotEqual, 2),
            };
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Like wraps the value in %; GreaterThan and LessThan on one column get small_ and
            // big_ prefixes so their names differ; In_int writes the numbers inline and an empty
            // list adds no clause; {@where} becomes " where ...", leaving two spaces after T.
            Assert.Equal("select * from T  where Name like @Name and Age > @small_Age and Age < @big_Age and Id in (1,2) and State = @State and Kind <> @Kind",
                SearchHelper.GetSearchSql(conditions, "select * from T {@where}", parameters));
            Assert.Equal("@Name=%tom% @small_Age=18 @big_Age=60 @State=1 @Kind=2",
                string.Join(" ", parameters.Select(p => p.ParameterName + "=" + p.Value)));

            // With null conditions the placeholder is removed and the trailing space remains; the
            // null parameter list is never touched.
            Assert.Equal("select * from T ", SearchHelper.GetSearchSql(null, "select * from T {@where}", null));
        }

        [Fact]
        public void GetSelectPropertyList_lists_enum_names_and_numbers()
        {
            // Options come in declaration order with their numeric values; AppSystemEnum starts at
            // 1.
            Assert.Equal("月=0 日=1 时=2 分=3",
                string.Join(" ", SelectPropertyHelper.GetSelectPropertyList<ExpiresMode>().Select(p => p.DisplayName + "=" + p.Value)));
            Assert.Equal("ios=1 安卓=2",
                string.Join(" ", SelectPropertyHelper.GetSelectPropertyList<AppSystemEnum>().Select(p => p.DisplayName + "=" + p.Value)));
        }

        [Fact]
        public void GetsFirstFew_shortens_the_list_in_place()
        {
            List<int> list = new List<int> { 1, 2, 3, 4, 5 };
            // The same list instance comes back, cut to its first three items.
            Assert.Same(list, new ListHelper().GetsFirstFew(list, 3));
            Assert.Equal(new[] { 1, 2, 3 }, list);
            // A count larger than the list leaves it unchanged.
            Assert.Equal(new[] { 1, 2, 3 }, new ListHelper().GetsFirstFew(list, 10));
        }
    }
}
