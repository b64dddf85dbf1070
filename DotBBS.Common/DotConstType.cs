namespace DotBBS.Common
{
    /// <summary>
    /// 常量: 缓存时间(秒)
    /// </summary>
    public class DotConstType
    {
        /// <summary>
        /// 默认缓存时间(一天)
        /// </summary>
        public const double EXPIRATION = 86400d;

        /// <summary>
        /// 一天
        /// </summary>
        public const double EXPIRATION_DAY = 86400d;

        /// <summary>
        /// 十分钟
        /// </summary>
        public const double EXPIRATION_TEENMIN = 600d;
    }
}
