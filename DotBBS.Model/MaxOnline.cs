using System;

namespace DotBBS.Model
{
    /// <summary>
    /// 记录最大在线人数
    /// </summary>
    public class MaxOnline
    {
        /// <summary>
        /// 最大在线人数
        /// </summary>
        public int MaxNum;
        /// <summary>
        /// 添加日期
        /// </summary>
        public DateTime AddTime;
    }
}
