/*
 * Static text helpers for post bodies. IconToImg turns bracketed icon codes into img tags under
 * the root-relative /DotBBS_Net/images/icons/ path, and NoIcon strips every bracketed token.
 * CharEncode and CharDecode swap |, # and ' with placeholder sequences and back again.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Web;

namespace DotBBS.Business
{
    public class UBB
    {
        //图标显示
        public static string IconToImg(string input)
        {
            // Matches are taken from the original input, so inserted img tags are never
            // re-scanned.
            Regex reg = new Regex(@"\[[^\]]+\]");
            MatchCollection match = reg.Matches(input);

            if (match.Count > 0)
            {
                for (int i = 0; i < match.Count; i++)
                {
                    string s = match[i].Value;
                    if (s.IndexOf("|") > -1)
                    {
                        string[] parts = s.Split('|');
                        if (parts.Length > 2)
                        {
                            // Example: "[em|face|smile.gif/]" splits into "[em", "face" and
                            // "smile.gif/]". Removing "/]" gives the tag src
                            // "/DotBBS_Net/images/icons/face/smile.gif". A token that does not end
                            // in "/]" keeps its closing bracket in the file name.
                            string res = "<img src=\"/DotBBS_Net/images/icons/" + HttpUtility.HtmlAttributeEncode(parts[1]) + "/" + HttpUtility.HtmlAttributeEncode(parts[2].Replace("/]", "")) + "\"/>";//图标必须用base下的轻量bbs的路径

                            // Replace changes every copy of the token at once, so a later match
                            // with the same text finds nothing left to change.
                            input = input.Replace(s, res);
                        }
                    }
                }
            }
            return input;
        }


        /// <summary>
        /// 去除所有表情
        /// </summary>
        public static string NoIcon(string input)
        {
            Regex reg = new Regex(@"\[[^\]]+\]");
            MatchCollection match = reg.Matches(input);

            if (match.Count > 0)
            {
                for (int i = 0; i < match.Count; i++)
                {
                    string s = match[i].Value;
                    // Every bracketed token is removed, whether or not it contains "|".
                    input = input.Replace(s, "");
                }
            }
            return input;
        }


        /// <summary>
        /// 对帖子、回复内容中的脚本敏感字符进行编码处理
        /// </summary>
        public static string CharEncode(string input)
        {
            // Each character becomes a fixed @@@ sequence. CharDecode reverses these.
            input = input.Replace("|", "@@@S");//|
            input = input.Replace("#", "@@@J");//#
            input = input.Replace("'", "@@@D");//'

            return input;
        }

        /// <summary>
        /// 对帖子、回复内容中的脚本敏感字符进行逆编码处理
        /// </summary>
        public static string CharDecode(string input)
        {
            // Text that already contained @@@S, @@@J or @@@D also turns into |, # or ' here.
            input = input.Replace("@@@S", "|");//|
            input = input.Replace("@@@J", "#");//#
            input = input.Replace("@@@D", "'");//'

            return input;
        }
    }
}
