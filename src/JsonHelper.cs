/*
 * Serializes objects to JSON and back with JavaScriptSerializer, and defines small data shapes
 * that are read from JSON arrays. Each shape's static GetList deserializes through
 * JsonHelper.JsonToObj and returns an empty list instead of throwing when parsing fails or the
 * JSON is null. ItemKey and ItemKeyValue also drop entries whose Key is null or empty, and
 * ItemKeyValue logs the failing input. TreeNode only carries fields and has no parsing of its own.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Common
{
    /// <summary>
    /// json帮助类
    /// </summary>
    public class JsonHelper
    {
        /// <summary>
        /// 对象转json字符串
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ObjToJson(object obj)
        {
            // A new serializer is made per call, so no settings or state are shared between calls;
            // JavaScriptSerializer's default limits apply, such as its maximum JSON length.
            return new JavaScriptSerializer().Serialize(obj);
        }

        /// <summary>
        /// json字符串转对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        public static T JsonToObj<T>(string json)
        {
            // Throws on malformed JSON or on a value that does not fit T; the JSON literal null
            // yields null for reference types.
            return new JavaScriptSerializer().Deserialize<T>(json);
        }
    }

    /// <summary>
    /// Plain public fields, so JavaScriptSerializer writes each of them, IsChecked included even
    /// when left at its default false.
    /// </summary>
    public class TreeNode
    {
        public int Id;
        /// <summary>
        /// 父id
        /// </summary>
        public int ParentId;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 地址
        /// </summary>
        public string OpenUrl;
        /// <summary>
        /// 是选中
        /// </summary>
        public bool IsChecked = false;
        /// <summary>
        /// 具有子节点
        /// </summary>
        public bool HasChild;
    }
    public class StringJson
    {
        public static List<string> GetList(string json)
        {
            List<string> pList = new List<string>();
            try
            {
                // A failed parse and a JSON null both end in an empty list, so callers never get
                // null or an exception from here.
                pList = JsonHelper.JsonToObj<List<string>>(json);
            }
            catch (Exception)
            {
                pList = new List<string>();
            }
            if (pList == null)
                pList = new List<string>();
            return pList;
        }
    }
    [Serializable]
    public class ItemKey
    {
        public string Key;

        public static List<ItemKey> GetList(string json)
        {
            List<ItemKey> pList = new List<ItemKey>();
            try
            {
                pList = JsonHelper.JsonToObj<List<ItemKey>>(json);
            }
            catch (Exception)
            {
                pList = new List<ItemKey>();
            }
            if (pList == null)
                pList = new List<ItemKey>();

            // Example: [{"Key":"a"},{"Key":""},{}] keeps only the first item, since the second has
            // an empty Key and the third a null one.
            pList = pList.FindAll(a => !string.IsNullOrEmpty(a.Key));
            return pList;
        }
    }


    [Serializable]
    public class ItemKeyValue
    {
        /// <summary>
        /// Key
        /// </summary>
        public string Key
        { get; set; }
        /// <summary>
        /// Value
        /// </summary>
        public string Value
        { get; set; }

        public static List<ItemKeyValue> GetList(string json)
        {
            List<ItemKeyValue> pList = new List<ItemKeyValue>();
            try
            {
                pList = JsonHelper.JsonToObj<List<ItemKeyValue>>(json);
            }
            catch (Exception)
            {
                // Logs the raw JSON before falling back, whereas the other GetList methods return
                // the empty list without logging.
                LogHelper.WriteLog("解析json错误了" + json);
                pList = new List<ItemKeyValue>();
            }
            if (pList == null)
                pList = new List<ItemKeyValue>();

            // Same Key filter as ItemKey; a Value may still be null or empty.
            pList = pList.FindAll(a => !string.IsNullOrEmpty(a.Key));
            return pList;
        }
    }

    /// <summary>
    /// 文章编辑页面被使用，字体编辑中的话 需要记录 标题，颜色，内容
    /// </summary>
    [Serializable]
    public class ItemTitleColorContent
    {
        /// <summary>
        /// Title
        /// </summary>
        public string Title
        { get; set; }
        /// <summary>
        /// Color
        /// </summary>
        public string Color
        { get; set; }
        /// <summary>
        /// Content
        /// </summary>
        public string Content
        { get; set; }

        public static List<ItemTitleColorContent> GetList(string json)
        {
            List<ItemTitleColorContent> pList = new List<ItemTitleColorContent>();
            try
            {
                // These members are properties rather than fields as in ImageTitle;
                // JavaScriptSerializer fills either kind from matching JSON names.
                pList = JsonHelper.JsonToObj<List<ItemTitleColorContent>>(json);
            }
            catch (Exception)
            {
                pList = new List<ItemTitleColorContent>();
            }
            if (pList == null)
                pList = new List<ItemTitleColorContent>();
            return pList;
        }
    }


    public class ImageTitle
    {
        public string Image;
        public string Title;



        public static List<ImageTitle> GetList(string json)
        {
            List<ImageTitle> pList = new List<ImageTitle>();
            try
            {
                pList = JsonHelper.JsonToObj<List<ImageTitle>>(json);
            }
            catch (Exception)
            {
                pList = new List<ImageTitle>();
            }
            if (pList == null)
                pList = new List<ImageTitle>();
            // There is no filter here, so an item with every member missing stays in the list as
            // an object with null fields.
            return pList;
        }
    }


    /// <summary>
    /// Like ImageTitle with an added Summary field; its GetList falls back the same way and keeps
    /// incomplete items.
    /// </summary>
    public class ImageTitleSummary
    {
        public string Image;
        public string Title;
        public string Summary;


        public static List<ImageTitleSummary> GetList(string json)
        {
            List<ImageTitleSummary> pList = new List<ImageTitleSummary>();
            try
            {
                pList = JsonHelper.JsonToObj<List<ImageTitleSummary>>(json);
            }
            catch (Exception)
            {
                pList = new List<ImageTitleSummary>();
            }
            if (pList == null)
                pList = new List<ImageTitleSummary>();
            return pList;
        }
    }
}
