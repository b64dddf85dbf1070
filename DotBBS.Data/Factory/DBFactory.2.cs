using System;
using System.Data;
using System.Reflection;
using DotBBS.Common;

namespace DotBBS.Data.Factory
{
    public class DBFactory
    {
        /// <summary>
        /// 初始化实体
        /// </summary>
        /// <returns></returns>
        public static IDBHelp Create()
        {
            if (!CacheUtil.IsExist("DotBBS_dbInstance"))
            {
                string path = "DotBBS.Data";
                string classPath = "";
                string DbType = DotConfig.GetAppSettingsValue("DBType");
                switch (DbType.Trim())
                    {
                        case "1":
                            classPath = "Factory.AccHelp";
                            break;
                        case "2":
                            classPath = "Factory.SqlHelp";
                            break;
                        case "3":
                            classPath = "Factory.OracleHelp";
                            break;
                        default:
                             classPath = "Factory.AccHelp";
                            break;
                    }
                string fullClass = path + "." + classPath;

                object result = Assembly.Load(path).CreateInstance(fullClass);

                CacheUtil.Insert("DotBBS_dbInstance", result, 864000d);
            }
            return (IDBHelp)CacheUtil.Read("DotBBS_dbInstance");
        }
    }
}
