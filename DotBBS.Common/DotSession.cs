using System.Web;

namespace DotBBS.Common
{
    /// <summary>
    /// 当前请求的 Session 操作类
    /// </summary>
    public class DotSession
    {
        /// <summary>
        /// 加入 Session
        /// </summary>
        public static void Add(string key, object value)
        {
            HttpContext.Current.Session[key] = value;
        }

        /// <summary>
        /// 是否存在该 Session
        /// </summary>
        public static bool Exists(string key)
        {
            return HttpContext.Current.Session[key] != null;
        }

        /// <summary>
        /// 读取 Session, 不存在时返回 null
        /// </summary>
        public static string Read(string key)
        {
            object value = HttpContext.Current.Session[key];
            return value == null ? null : value.ToString();
        }

        /// <summary>
        /// 删除 Session
        /// </summary>
        public static void Delete(string key)
        {
            HttpContext.Current.Session.Remove(key);
        }
    }
}
