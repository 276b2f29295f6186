/*
 * Produces random two-byte codes and decodes them with the gb2312 encoding into a string of
 * Chinese characters. CreateRegionCode builds each code from four hex digits, each drawn within a
 * fixed range. ShengCheng汉字 then turns each byte pair into text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Common
{
    public class RandomHanZiHelper
    {

        /// <summary>
        /// //利用编码范围表产生指定长度的汉字字符：将两个16进制数合并成一个字节,生成[高字节][低字节]模式的编码，
        /// </summary>
        /// <param name="length">产生汉字字符的长度</param>
        /// <returns>产生符合要求的汉字字符</returns>
        public string ShengCheng汉字(int length)
        {
            // On .NET Core the gb2312 code page must first be registered through
            // CodePagesEncodingProvider, or GetEncoding throws.
            System.Text.Encoding gb = System.Text.Encoding.GetEncoding("gb2312");

            //调用返回随机的编码区块，可以得到高位低位的两个字节模式
            object[] bytes = CreateRegionCode(length);

            List<string> strList = new List<string>();
            // CreateRegionCode(length) returns exactly length entries. A length of zero gives an
            // empty string, and a negative one throws when that array is created.
            for (int i = 0; i < length; i++)
            {
                //将两个字节的数值转换成汉字
                string str = gb.GetString((byte[])bytes[i]);
                strList.Add(str);
            }
            return string.Join("", strList);
        }

        //区位码第11区~第15区(11<=区位<=55，55<=区位<=87)已无编码,认定无效汉字，
        /// <summary>
        /// 两个16进制数合并成一个字节高字节和低字节是16进制B0至F7 和A1到D7 ，它们有多种组合，我们通过随机数调用，得到都是有效的汉字。
        /// 我们为什么要计算编码位置？是因为用gb2312编码中GetString()读，返回的字符中带有干扰字符。其实，返回的只是编码，和乱码字符，真正能读出的只有汉字部分。
        /// 这样读出来的有效汉字的字节范围是这样的：第一字节在B0H到F7H之间。第二字节在A1H到FEH之间，每组里面也有一些码位被空出来，
        /// 共收录汉字6763个和非汉字符号687个。现新版增加1277汉字和63个非汉字字符，改为GB18030-2005标准。
        /// </summary>
        /// <param name="strlength">产生汉字字符的长度</param>
        /// <returns>编码</returns>
        public object[] CreateRegionCode(int strlength)
        {
            string[] rBase = new string[16] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "a", "b", "c", "d", "e", "f" };
            //定义一个字符串数组储存汉字编码的组成元素
            Random rnd = new Random();
            object[] bytes = new object[strlength];
            for (int i = 0; i < strlength; i++)
            {
                // The upper bound is exclusive, so r1 is 11 to 13 (hex b to d). When r1 is 13, r2
                // is limited to 0 to 6, so the first byte lies from B0 to D6.
                int r1 = rnd.Next(11, 14);
                string str_r1 = rBase[r1].Trim();

                //汉字编码的组成元素十六进制数
                rnd = new Random(r1 * unchecked((int)DateTime.Now.Ticks) + i);
                int r2;
                if (r1 == 13)
                {
                    r2 = rnd.Next(0, 7);
                }
                else
                {
                    r2 = rnd.Next(0, 16);
                }
                string str_r2 = rBase[r2].Trim();

                rnd = new Random(r2 * unchecked((int)DateTime.Now.Ticks) + i);
                // r3 is 10 to 15 (hex a to f). r4 excludes 0 after a and F after f, so the second
                // byte runs from A1 to FE. For example, r3 = 12 and r4 = 5 give C5.
                int r3 = rnd.Next(10, 16);
                string str_r3 = rBase[r3].Trim();

                rnd = new Random(r3 * unchecked((int)DateTime.Now.Ticks) + i);
                int r4;
                if (r3 == 10)
                {
                    r4 = rnd.Next(1, 16);
                }
                else if (r3 == 15)
                {
                    r4 = rnd.Next(0, 15);
                }
                else
                {
                    r4 = rnd.Next(0, 16);
                }
                string str_r4 = rBase[r4].Trim();

                //定义两个字节变量存储产生的随机汉字区位码
                byte byte1 = Convert.ToByte(str_r1 + str_r2, 16);
                byte byte2 = Convert.ToByte(str_r3 + str_r4, 16);
                //将两个字节变量存储在字节数组中
                byte[] str_r = new byte[] { byte1, byte2 };

                //将产生的一个汉字的字节数组放入object数组中
                bytes.SetValue(str_r, i);
            }

            return bytes;
        }
    }
}
