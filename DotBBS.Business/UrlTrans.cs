/*
 * Builds the relative address of a user or topic page. Site Config is loaded on every call, and
 * when IsUrlTrans is on the id goes into the file name, such as "ShowTopic_42" plus UrlTransExt.
 * Otherwise it becomes "ShowTopic.aspx?ID=42". Unknown types return "" before any config is read.
 */
using System.Web;

using DotBBS.Model;

namespace DotBBS.Business
{
    /// <summary>
    /// 地址转换类: 按站点设置给出用户、帖子页面的地址
    /// </summary>
    public class UrlTrans
    {
        /// <summary>
        /// 得到页面地址; 启用地址重写(IsUrlTrans)时为 页面名_编号 加重写扩展名(UrlTransExt)
        /// </summary>
        /// <param name="type">类型: user 用户, topic 帖子</param>
        /// <param name="id">用户ID或帖子编号</param>
        /// <param name="page">保留</param>
        /// <param name="ext">保留</param>
        public static string DotTrans(string type, string id, string page, string ext)
        {
            string pageName;
            string paramName;
            switch (type)
            {
                case "user":
                    pageName = "UserInfo";
                    paramName = "UserID";
                    break;
                case "topic":
                    pageName = "ShowTopic";
                    paramName = "ID";
                    break;
                default:
                    return "";
            }
            Config config = new ConfigBll().GetModel();
            if (config.IsUrlTrans)
            {
                return pageName + "_" + HttpUtility.UrlEncode(id) + config.UrlTransExt;
            }
            return pageName + ".aspx?" + paramName + "=" + HttpUtility.UrlEncode(id);
        }
    }
}
