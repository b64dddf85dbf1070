using System.Configuration;

namespace DotBBS.Common
{
    /// <summary>
    /// 配置文件读取类
    /// </summary>
    public class DotConfig
    {
        /// <summary>
        /// 读取 appSettings 中的值, 不存在时返回空字符串
        /// </summary>
        public static string GetAppSettingsValue(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            return value == null ? "" : value;
        }

        /// <summary>
        /// 读取 connectionStrings 中的连接字符串
        /// </summary>
        public static string GetConnString(string name)
        {
            return ConfigurationManager.ConnectionStrings[name].ConnectionString;
        }
    }
}
