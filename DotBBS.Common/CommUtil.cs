/*
 * Static helpers for hashing, request data, parsing, text trimming and random strings. The two
 * random generators share one Random instance and take turns on it under a lock; the other methods
 * do not depend on each other.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace DotBBS.Common
{
    /// <summary>
    /// 通用工具类
    /// </summary>
    public class CommUtil
    {
        /// <summary>
        /// Used only inside lock (rnd) in GenRnd, because a shared Random must not be called from
        /// several threads at once.
        /// </summary>
        private static readonly Random rnd = new Random();

        /// <summary>
        /// 密码加密: 取 MD5 值中从安全码开始的 16 位
        /// </summary>
        /// <param name="text">明文</param>
        /// <param name="safeStart">安全码开始</param>
        public static string DotEnCrypt(string text, int safeStart)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                // The 16-byte hash gives 32 hex characters, so safeStart must lie from 0 to 16.
                // For example, a safeStart of 8 returns hex characters 8 through 23, and any
                // larger value makes Substring throw.
                return BitConverter.ToString(hash).Replace("-", "").Substring(safeStart, 16);
            }
        }

        /// <summary>
        /// 取得客户端 IP 地址
        /// </summary>
        public static string GetClientIP()
        {
            string ip = null;
            if (HttpContext.Current != null)
            {
                ip = HttpContext.Current.Request.UserHostAddress;
            }
            // Falls back to the loopback address when there is no current request or the host
            // address is empty.
            return string.IsNullOrEmpty(ip) ? "127.0.0.1" : ip;
        }

        /// <summary>
        /// 转为整数, 不能转换时返回 0
        /// </summary>
        public static int GetInt(object obj)
        {
            int result;
            // The ToString form is parsed, so "12" and 12 both give 12, while "1.5", "" or a
            // number outside the int range give 0.
            return obj != null && int.TryParse(obj.ToString(), out result) ? result : 0;
        }

        /// <summary>
        /// 去除 HTML 标记
        /// </summary>
        public static string NoHTML(string text)
        {
            // Removes everything from a '<' to the next '>'; a '<' with no closing '>' is left as
            // it is.
            return text == null ? "" : Regex.Replace(text, "<[^>]*>", "");
        }

        /// <summary>
        /// 截取指定长度的字符串
        /// </summary>
        /// <param name="text">字符串</param>
        /// <param name="length">长度</param>
        /// <param name="isAddDot">截取后是否加 "..."</param>
        public static string GetSpeStr(string text, int length, bool isAddDot)
        {
            if (text == null || text.Length <= length)
            {
                return text;
            }
            // The dots are added after the cut, so the result can be three characters longer than
            // length: ("abcdef", 3, true) gives "abc...". A negative length makes Substring throw.
            return text.Substring(0, length) + (isAddDot ? "..." : "");
        }

        /// <summary>
        /// 取得程序根目录的物理路径
        /// </summary>
        public static string GetAppPath(int type)
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// 生成 n 位随机字母和数字
        /// </summary>
        public static string GenRndString(int n)
        {
            return GenRnd(n, "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789");
        }

        /// <summary>
        /// 生成 n 位随机数字
        /// </summary>
        public static string GenRndNum(int n)
        {
            return GenRnd(n, "0123456789");
        }

        private static string GenRnd(int n, string chars)
        {
            StringBuilder sb = new StringBuilder();
            lock (rnd)
            {
                for (int i = 0; i < n; i++)
                {
                    // Each character is drawn on its own from chars with equal chance, so an n of
                    // zero or less yields an empty string.
                    sb.Append(chars[rnd.Next(chars.Length)]);
                }
            }
            return sb.ToString();
        }
    }
}
