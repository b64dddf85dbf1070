/*
 * Static helpers that turn bracketed icon codes in post text into image tags or strip them, and
 * that swap |, # and ' with placeholder sequences and back. Image paths start with
 * "../DotBBS_Net", so they resolve one directory above the page.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;

namespace DotBBS.Business
{
    public class UBB
    {
        /// <summary>
        /// 图标代码转图片
        /// </summary>
        public static string IconToImg(string input)
        {
            Regex reg = new Regex(@"\[[^\]]+\]");
            MatchCollection match = reg.Matches(input);
            if (match.Count > 0)
            {
                for (int i = 0; i < match.Count; i++)
                {
                    string str = match[i].Value;
                    if (str.IndexOf("|") > -1)
                    {
                        string[] parts = str.Split('|');
                        if (parts.Length > 2)
                        {

                            // Example: "[em|face|smile.gif/]" produces the src
                            // "../DotBBS_Net/images/icons/face/smile.gif". Both path parts are
                            // attribute-encoded before they are inserted.
                            string strImg = "<img src=\"../DotBBS_Net/images/icons/" + HttpUtility.HtmlAttributeEncode(parts[1]) + "/" + HttpUtility.HtmlAttributeEncode(parts[2].Replace("/]", "")) + "\"/>";

                            input = input.Replace(str, strImg);

                        }
                    }
                }
            }
            return input;

        }

        /// <summary>
        /// 去除图标代码
        /// </summary>
        public static string NoIcon(string input)
        {
            Regex reg = new Regex(@"\[[^\]]+\]");
            MatchCollection match = reg.Matches(input);
            if (match.Count > 0)
            {
                for (int i = 0; i < match.Count; i++)
                {
                    string str = match[i].Value;
                       // Any [...] token is removed, including ones without "|". A token
                       // containing "]" cannot match because the pattern excludes it.
                       input = input.Replace(str, "");
                }
            }
            return input;

        }
        /// <summary>
        /// 相关字符转换
        /// </summary>
        public static string CharEncode(string input)
        {
            // The replacements run in order |, # then '. Every occurrence of each character is
            // replaced.
            input = input.Replace("|", "@@@S");
            input = input.Replace("#", "@@@J");
            input = input.Replace("'", "@@@D");
            return input;
        }
        public static string CharDecode(string input)
        {
            // This undoes CharEncode, including on any placeholder text the user typed in the
            // first place.
            input = input.Replace("@@@S", "|");
            input = input.Replace("@@@J", "#");
            input = input.Replace("@@@D", "'");
            return input;
        }
    }
}
