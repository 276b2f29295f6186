/*
 * Builds HTML pager markup in three styles from a page size, a current page and a record count.
 * Each renderer computes the page count with GetTotalPage and clamps the current page into
 * 1..totalPage. It then builds first, previous, next and last controls and swaps them for current,
 * empty or disabled forms at either end. Last, it appends a window of numbered labels around the
 * current page, with ellipsis elements where pages are skipped. In page URLs the token {pageIndex}
 * is replaced by the page number; firstUrl is used as-is for page 1 where a template uses it.
 */
using System;
using System.Text;

namespace Common
{
    public class PagerHelper
    {
        /// <summary>
        /// Ceiling division with a floor of one: pageSize 10 and totalCount 25 give (25 + 9) / 10 =
        /// 3, while totalCount 0 gives 0, which is raised to 1. Every renderer below rejects a
        /// pageSize below 1 before calling this.
        /// </summary>
        public static int GetTotalPage(int pageSize, int totalCount)
        {
            int totalPage = Math.Max((totalCount + pageSize - 1) / pageSize, 1);
            return totalPage;
        }
        public static string ShowPageByCms(int pageSize, int pageIndex, int totalCount, int centSize = 8, string pageUrl = "#", string firstUrl = "#")
        {
            // No markup is returned for an empty result or a nonpositive page size; this guard
            // also keeps GetTotalPage from dividing by zero.
            if (totalCount < 1 || pageSize < 1)
            {
                return "";
            }
            //获取总页数
            int totalPage = GetTotalPage(pageSize, totalCount);
            // Out-of-range requests are clamped instead of rejected: page 25 of 20 renders as page
            // 20, and page 0 renders as page 1.
            if (pageIndex > totalPage)
            {
                pageIndex = totalPage;
            }
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }
            // A single page gets only the record count, with no navigation.
            if (totalPage <= 1)
            {
                return "<span>共" + totalCount + "记录</span>";
            }

            //定义url替换的关键词
            string pageKey = "{pageIndex}";
            //首页
            string firstPage = string.Format("<a  href=\"{0}\" index={1} >{1}</a>", firstUrl, "1");
            //最后一页
            string endPage = string.Format("<a  href=\"{0}\" index={1} >{1}</a>", pageUrl.Replace(pageKey, totalPage.ToString()), totalPage);
            //上一页按钮
            string lastPage = string.Format("<a  href=\"{0}\" index={1}>«上一页</a>", pageUrl.Replace(pageKey, (pageIndex - 1).ToString()), (pageIndex - 1));
            //下一页按钮
            string nextPage = string.Format("<a  href=\"{0}\" index={1}>下一页»</a> ", pageUrl.Replace(pageKey, (pageIndex + 1).ToString()), (pageIndex + 1));
            //省略号
            string pageBreak = "<span>...</span>";

            // Page 1 still appears, as the current span in the firstPage slot, so the numbered
            // window below starts at 2 and never repeats it.
            if (pageIndex == 1)//当前页为第一页时没有首页，上一张按钮
            {
                //首页
                firstPage = string.Format("<span  class=\"current\">{0}</span>", pageIndex.ToString());
                //上一页按钮
                lastPage = "<span class=\"disabled\">«上一页</span>";
            }
            // The last page likewise fills the endPage slot, which is why the window is capped at
            // totalPage - 1.
            if (pageIndex == totalPage)//当前页为最后一页时没有尾页，下一张按钮
            {
                nextPage = "<span class=\"disabled\">下一页»</span>";
                endPage = string.Format("<span  class=\"current\">{0}</span>", pageIndex.ToString());
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("<span>共" + totalCount + "记录</span>");

            // Output order is record count, previous, page 1, optional ellipsis, window, optional
            // ellipsis, last page, next.
            sb.Append(lastPage + firstPage);
            //当前页左边应有的分页数
            Int32 leftPageIndex = pageIndex - (centSize / 2);
            // Near the start the window is pinned to begin at 2: pageIndex 3 with centSize 8 gives
            // left 2 and right 3 + 3 = 6, so pages 2..6 follow page 1 with no leading ellipsis.
            if (pageIndex < centSize)
            {
                leftPageIndex = 2;
            }
            //当前页右面应有的分页数
            Int32 rightPageIndex = pageIndex + (centSize - (centSize / 2 + 1));
            // Keeps the window off the last page, which endPage already renders: at pageIndex 20
            // of 20, right 23 becomes 19 and the window is 16..19.
            if (rightPageIndex >= totalPage)
            {
                rightPageIndex = totalPage - 1;
            }

            // The leading ellipsis appears exactly when the window was not pinned to 2, that is
            // when pageIndex >= centSize.
            if (pageIndex >= centSize)
            {
                sb.Append(pageBreak);
            }

            // With few pages the range can be empty: totalPage 2 at pageIndex 1 gives left 2 and
            // right 1, so only page 1 and the link to page 2 appear.
            for (int i = leftPageIndex; i <= rightPageIndex; i++)
            {
                if (i == pageIndex)
                {
                    sb.Append(string.Format("<span  class=\"current\">{0}</span>", i));
                }
                else
                {
                    sb.Append(string.Format("<a  href=\"{0}\" index={1} >{1}</a>", pageUrl.Replace(pageKey, i.ToString()), i));
                }
            }

            // A trailing ellipsis is added when more than centSize - centSize / 2 pages follow the
            // current one: centSize 8 at pageIndex 10 of 20 gives 10 > 4, so the labels read 1 ...
            // 6..13 ... 20.
            if ((totalPage - pageIndex) > centSize - (centSize / 2))
            {
                sb.Append(pageBreak);
            }
            sb.Append(endPage + nextPage);

            return sb.ToString();
        }

        /// <summary>
        /// Variant that ignores the centSize argument and always shows up to nine labels. Page 1
        /// and the last page fall inside the numbered window. Controls are p and li elements that
        /// carry only an index attribute; the URL arguments are passed to string.Format, but the
        /// templates reference only {1}.
        /// </summary>
        public static string ShowPageByCmsoa系统的(int pageSize, int pageIndex, int totalCount, int centSize = 8, string pageUrl = "#", string firstUrl = "#")
        {
            centSize = 9;//一次页标签最多的数量，居中
            if (totalCount < 1 || pageSize < 1)
            {
                return "";
            }
            //获取总页数
            int totalPage = GetTotalPage(pageSize, totalCount);
            if (pageIndex > totalPage)
            {
                pageIndex = totalPage;
            }
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }
            // Unlike ShowPageByCms, a single page produces no markup at all, and this variant
            // never outputs the record count.
            if (totalPage <= 1)
            {
                return "";
            }

            //定义url替换的关键词
            string pageKey = "{pageIndex}";
            //首页
            string firstPage = string.Format("<p class=\"h-s head\" index={1}>首页</p>", firstUrl, "1");
            //最后一页
            string endPage = string.Format("<p class=\"h-s stern\" index={1} >尾页</p>", pageUrl.Replace(pageKey, totalPage.ToString()), totalPage);
            //上一页按钮
            string lastPage = string.Format("<p class=\"p-d prev\" index={1}>上一页</p>", pageUrl.Replace(pageKey, (pageIndex - 1).ToString()), (pageIndex - 1));
            //下一页按钮
            string nextPage = string.Format(" <p class=\"p-d downs\" index={1}>下一页</p> ", pageUrl.Replace(pageKey, (pageIndex + 1).ToString()), (pageIndex + 1));
            //省略号
            string pageBreak = "<span>...</span>";

            // At the first page the first and previous controls become empty strings instead of
            // disabled items.
            if (pageIndex == 1)//当前页为第一页时没有首页，上一张按钮
            {
                //首页
                firstPage = string.Format("", pageIndex.ToString());
                //上一页按钮
                lastPage = string.Format("");
            }
            // At the last page next becomes a single space and last becomes an empty string.
            if (pageIndex == totalPage)//当前页为最后一页时没有尾页，下一张按钮
            {
                nextPage = string.Format(" ", pageUrl.Replace(pageKey, (pageIndex + 1).ToString()), (pageIndex + 1));
                endPage = string.Format("", pageIndex.ToString());
            }

            StringBuilder sb = new StringBuilder();

            sb.Append(firstPage + lastPage);

            //当前页左边应有的分页数
            Int32 leftPageIndex = pageIndex - (centSize / 2);
            // Near the end, the window shifts left to end on the last page, so up to 9 labels still
            // show. Example: pageIndex 18, totalPage 20 gives left 14; 14+9 > 20, so left becomes 12.
            if ((leftPageIndex + centSize) > totalPage)
            {
                leftPageIndex = totalPage - centSize + 1;
            }
            if (leftPageIndex < 1)
            {
                leftPageIndex = 1;
            }
            //当前页右面应有的分页数
            Int32 rightPageIndex = pageIndex + (centSize - (centSize / 2 + 1));
            // Near the start the right edge is pushed out to nine so that a full window still
            // shows: pageIndex 2 of 20 gives left -2, raised to 1, and right 6, raised to 9, so
            // the labels are 1..9.
            if (rightPageIndex < centSize)
            {
                rightPageIndex = centSize;
            }
            // Capped at the last page; with totalPage 5 every pageIndex shows 1..5 and no
            // ellipsis.
            if (rightPageIndex >= totalPage)
            {
                rightPageIndex = totalPage;
            }

            // The leading ellipsis starts once pageIndex exceeds 5, the point where page 1 leaves
            // the window; at pageIndex 6 the window begins at 2.
            if (pageIndex > centSize / 2 + 1)
            {
                sb.Append(pageBreak);
            }

            for (int i = leftPageIndex; i <= rightPageIndex; i++)
            {
                if (i == pageIndex)
                {
                    sb.Append(string.Format("<li class=\"click\">{0}</li>", i));
                }
                else
                {
                    sb.Append(string.Format("<li index={1}>{1}</li>", pageUrl.Replace(pageKey, i.ToString()), i));
                }
            }

            // A trailing ellipsis is added when at least five pages follow the current one: at
            // pageIndex 15 of 20 the window is 11..19, and the ellipsis still appears before the
            // last-page control.
            if ((totalPage - pageIndex) >= centSize - (centSize / 2))
            {
                sb.Append(pageBreak);
            }
            sb.Append(nextPage + endPage);
            return sb.ToString();
        }

        /// <summary>
        /// Front-end variant that uses the same nine-label window as the method above. Its controls
        /// are plain a links with href, and at either end they are replaced by disabled a elements
        /// instead of being removed.
        /// </summary>
        public static string ShowPageBy前端的(int pageSize, int pageIndex, int totalCount, int centSize = 8, string pageUrl = "#", string firstUrl = "#")
        {
            centSize = 9;//一次页标签最多的数量，居中
            /*输出过滤：无记录默认到显示1*/
            if (totalCount == 0)
            {
                // A zero count is raised to one, so an empty list still renders a single page with
                // all four controls disabled; only a negative count or a page size below 1 returns
                // an empty string.
                totalCount = 1;
            }
            if (totalCount < 1 || pageSize < 1)
            {
                return "";
            }
            //获取总页数
            int totalPage = GetTotalPage(pageSize, totalCount);
            if (pageIndex > totalPage)
            {
                pageIndex = totalPage;
            }
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }
            //定义url替换的关键词
            string pageKey = "{pageIndex}";
            //首页
            string firstPage = string.Format("<a  href=\"{0}\" style=\"margin-right:5px;\">首页</a>", firstUrl, "1");
            //最后一页
            string endPage = string.Format("<a  href=\"{0}\"  style=\"margin-right:5px;\">末页</a>", pageUrl.Replace(pageKey, totalPage.ToString()), totalPage);
            //上一页按钮
            string lastPage = string.Format("<a href=\"{0}\" style=\"margin-right:5px;\">上一页</a>", pageUrl.Replace(pageKey, (pageIndex - 1).ToString()), (pageIndex - 1));
            //下一页按钮
            string nextPage = string.Format("<a href=\"{0}\" style=\"margin-right:5px;\">下一页</a> ", pageUrl.Replace(pageKey, (pageIndex + 1).ToString()), (pageIndex + 1));
            //省略号
            string pageBreak = "<a disabled=\"disabled\" style=\"margin-right:5px;\">...</a>";

            if (pageIndex == 1)//当前页为第一页时，首页、上一张按钮显示为灰色不可点击
            {
                //首页
                firstPage = string.Format("<a disabled=\"disabled\" style=\"margin-right:5px;\">首页</a>");
                //上一页按钮
                lastPage = string.Format("<a disabled=\"disabled\" style=\"margin-right:5px;\">上一页</a>");
            }
            if (pageIndex == totalPage)//当前页为最后一页时，下一张、末页按钮显示为灰色不可点击
            {
                nextPage = string.Format("<a disabled=\"disabled\" style=\"margin-right:5px;\">下一页</a>");
                endPage = string.Format("<a disabled=\"disabled\" style=\"margin-right:5px;\">末页</a>");
            }

            StringBuilder sb = new StringBuilder();

            sb.Append(firstPage + lastPage);
            //当前页左边应有的分页数
            Int32 leftPageIndex = pageIndex - (centSize / 2);
            if ((leftPageIndex + centSize) > totalPage)
            {
                leftPageIndex = totalPage - centSize + 1;
            }
            if (leftPageIndex < 1)
            {
                leftPageIndex = 1;
            }
            //当前页右面应有的分页数
            Int32 rightPageIndex = pageIndex + (centSize - (centSize / 2 + 1));
            if (rightPageIndex < centSize)
            {
                rightPageIndex = centSize;
            }
            if (rightPageIndex >= totalPage)
            {
                rightPageIndex = totalPage;
            }

            // Same thresholds as ShowPageByCmsoa系统的: an ellipsis appears before the window past
            // page 5, and after it when five or more pages remain.
            if (pageIndex > centSize / 2 + 1)
            {
                sb.Append(pageBreak);
            }

            for (int i = leftPageIndex; i <= rightPageIndex; i++)
            {
                if (i == pageIndex)
                {
                    // The current page is rendered as a bold red span instead of a link.
                    sb.Append(string.Format("<span style=\"margin-right:5px;font-weight:Bold;color:red;\">{0}</span>", i));
                }
                else
                {
                    sb.Append(string.Format("<a href=\"{0}\"  style=\"margin-right:5px;\">{1}</a>", pageUrl.Replace(pageKey, i.ToString()), i));
                }
            }

            if ((totalPage - pageIndex) >= centSize - (centSize / 2))
            {
                sb.Append(pageBreak);
            }
            sb.Append(nextPage + endPage);

            return sb.ToString();
        }
    }
}
