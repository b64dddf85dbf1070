/*
 * Business layer for the site configuration. Reads of the single configuration record go through
 * the DotBBS_site_config cache entry. Add, Update and Delete each clear that entry after the data
 * layer has run, so the next read reloads it. Static properties build the version label from the
 * DBType app setting and supply the power line.
 */
using System;
using System.Collections.Generic;

using DotBBS.Data;
using DotBBS.Model;
using DotBBS.Common;

namespace DotBBS.Business
{
    public class ConfigBll
    {
        private DotBBS.Data.ConfigDal dal = new DotBBS.Data.ConfigDal();
        public ConfigBll()
        { }
        #region 原子方法

        public bool Exists(string strWhere)
        {
            return dal.Exists(strWhere);
        }

        public void Add(Config model)
        {
            dal.Add(model);

            CacheUtil.Remove("DotBBS_site_config");
        }

        //更新一条数据
        public void Update(Config model)
        {
            dal.Update(model);

            CacheUtil.Remove("DotBBS_site_config");
        }

        public void Delete(string strWhere)
        {

            dal.Delete(strWhere);

            CacheUtil.Remove("DotBBS_site_config");
        }

        public Config GetModel()
        {
            if (!CacheUtil.IsExist("DotBBS_site_config"))
            {
                // The entry lifetime comes from DotConstType.EXPIRATION. Changes made outside Add,
                // Update or Delete are not seen until the entry expires.
                CacheUtil.Insert("DotBBS_site_config", dal.GetModel(), DotConstType.EXPIRATION);
            }

            //从Cache里取数据。
            return CacheUtil.Read("DotBBS_site_config") as Config;
        }

      

        #endregion

        private static bool isShowPower = true;

        #region 扩展方法
        /// <summary>
        /// 程序版本
        /// </summary>
        public static string DotBBS_Version
        {
            get
            {
               // A DBType value of "1" (after trimming) selects the Access label; any other value,
               // including "2", gets the SQL Server label.
               if(DotConfig.GetAppSettingsValue("DBType").Trim()=="1")
                {
                    return "V2.0.0 ACCESS";
                }
               else
               {
                   return "V2.0.0 Sql Server";
               }
            }
        }

        public static string DotBBS_Power
        {
            get
            {
                if (isShowPower)
                {
                    return "Powered By DotBBS";
                }
                return "";
            }
        }
        #endregion
    }
}
