/*
 * Chooses a database helper class from the DBType app setting, creates it by reflection from the
 * DotBBS.Data assembly and keeps that one instance in CacheUtil under a fixed key. Later calls
 * reuse it until the cache entry expires.
 */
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
                string dllName = "DotBBS.Data";
                string className = "";
                string dbType = DotConfig.GetAppSettingsValue("DBType");
                // After trimming, "2" selects SqlHelp and "3" selects OracleHelp; "1", a missing
                // setting (read as "") or any other value falls back to AccHelp.
                switch (dbType.Trim())
                    {
                        case "1":
                            className = "Factory.AccHelp";
                            break;
                        case "2":
                            className = "Factory.SqlHelp";
                            break;
                        case "3":
                            className = "Factory.OracleHelp";
                            break;
                        default:
                             className = "Factory.AccHelp";
                            break;
                    }
                string fullClass = dllName + "." + className;

                object result = Assembly.Load(dllName).CreateInstance(fullClass);

                // 864000 seconds is ten days, after which the next call builds a new instance. If
                // no type is found, null is cached and the cast below returns null.
                CacheUtil.Insert("DotBBS_dbInstance", result, 864000d);
            }
            return (IDBHelp)CacheUtil.Read("DotBBS_dbInstance");
        }
    }
}
