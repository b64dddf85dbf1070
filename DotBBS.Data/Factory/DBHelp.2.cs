/*
 * Gives callers the current database helper by passing the call straight to DBFactory.Create.
 */
namespace DotBBS.Data.Factory
{
    public class DBHelp
    {
        /// <summary>
        /// 取得当前数据库的管理类实例
        /// </summary>
        public static IDBHelp Create()
        {
            return DBFactory.Create();
        }
    }
}
