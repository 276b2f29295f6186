/*
 * Pins the exact JSON text of API messages and how each list item type parses the JSON that forms
 * post. Item types keyed on Key drop entries whose Key is empty or absent, while
 * ItemTitleColorContent keeps every entry. Bad, null or non-array input gives an empty list
 * instead of an exception; ItemKeyValue also writes the input to the day's log file, which the
 * last test reads back.
 */
using System;
using System.IO;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    /// Jobs 1 and 2: API messages and the lists that forms post as JSON.
    /// </summary>
    public class JsonTests
    {
        [Fact]
        public void GetApiMsgJson_writes_code_and_message()
        {
            Assert.Equal("{\"code\":0,\"msg\":\"成功\",\"data\":null}", ApiMsgHelper.GetApiMsgJson("成功", 0));
            // Leaving out the code gives 1, and data is written as null in both cases.
            Assert.Equal("{\"code\":1,\"msg\":\"失败\",\"data\":null}", ApiMsgHelper.GetApiMsgJson("失败"));
        }

        [Fact]
        public void GetList_reads_each_kind_of_list()
        {
            Assert.Equal(new[] { "a", "b" }, StringJson.GetList("[\"a\",\"b\"]"));
            Assert.Equal("k", ItemKey.GetList("[{\"Key\":\"k\"}]")[0].Key);
            var keyValue = ItemKeyValue.GetList("[{\"Key\":\"k\",\"Value\":\"v\"}]")[0];
            Assert.Equal("k:v", keyValue.Key + ":" + keyValue.Value);
            var content = ItemTitleColorContent.GetList("[{\"Title\":\"t\",\"Color\":\"red\",\"Content\":\"c\"}]")[0];
            Assert.Equal("t red c", content.Title + " " + content.Color + " " + content.Content);
            var imageTitle = ImageTitle.GetList("[{\"Image\":\"1.jpg\",\"Title\":\"t\"}]")[0];
            Assert.Equal("1.jpg t", imageTitle.Image + " " + imageTitle.Title);
            var summary = ImageTitleSummary.GetList("[{\"Image\":\"1.jpg\",\"Title\":\"t\",\"Summary\":\"s\"}]")[0];
            Assert.Equal("1.jpg t s", summary.Image + " " + summary.Title + " " + summary.Summary);
        }

        [Fact]
        public void GetList_drops_entries_without_a_key()
        {
            // Both the empty Key and the missing Key are dropped, leaving one entry.
            Assert.Single(ItemKey.GetList("[{\"Key\":\"\"},{\"Key\":\"k\"},{}]"));
            Assert.Single(ItemKeyValue.GetList("[{\"Key\":\"\",\"Value\":\"v\"},{\"Key\":\"k\",\"Value\":\"v\"}]"));
            // This type has no Key filter, so two empty objects stay as two items.
            Assert.Equal(2, ItemTitleColorContent.GetList("[{},{}]").Count);
        }

        [Fact]
        public void GetList_gives_an_empty_list_for_bad_json_and_ItemKeyValue_logs_it()
        {
            Assert.Empty(StringJson.GetList("not json"));
            // A JSON null also yields an empty list, not null.
            Assert.Empty(StringJson.GetList("null"));
            Assert.Empty(ItemKey.GetList(null));
            Assert.Empty(ImageTitle.GetList("{"));

            Assert.Empty(ItemKeyValue.GetList("[{bad"));
            // The path matches the one LogHelper builds: the Log folder under the base directory
            // and the current day's file.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", DateTime.Now.ToString("yyyyMMdd") + ".txt");
            Assert.Contains("解析json错误了[{bad", File.ReadAllText(log));
        }
    }
}
