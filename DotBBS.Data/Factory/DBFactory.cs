/*
 * Builds the database helper named by the DBType app setting by reflection from the DotBBS.Data
 * assembly. It caches the helper under "DotBBS_dbInstance", so repeat calls return the same
 * object.
 */
using System;
using System.Reflection;
using DotBBS.Common;

namespace DotBBS.Data.Factory
{
    public class DBFactory
    {

        public static IDBHelp Create()
        {
            if (!CacheUtil.IsExist("DotBBS_dbInstance"))
            {
                string dllName = "DotBBS.Data";
                string className = "";
                string dbType = DotConfig.GetAppSettingsValue("DBType");
                // After trimming, only "2" selects SqlHelp; "1", an empty value or anything else
                // gives AccHelp.
                switch (dbType.Trim())
                {
                    case "1":
                        className = "Factory.AccHelp";
                        break;
                    case "2":
                        className = "Factory.SqlHelp";
                        break;
                    default:
                        className = "Factory.AccHelp";
                        break;
                }
                //实例化具体的数据访问类
                string typeName = dllName + "." + className;
                object dbInstance = Assembly.Load(dllName).CreateInstance(typeName);
                // The instance is kept for 864000 seconds (ten days), and after that the next call
                // creates it again.
                CacheUtil.Insert("DotBBS_dbInstance", dbInstance, 864000d);
            }
            return (IDBHelp)CacheUtil.Read("DotBBS_dbInstance");
        }
    }
}
