/*
 * Wraps the configuration data access object and keeps the single site configuration record in a
 * cache entry named DotBBS_site_config. GetModel fills that entry from the database on a miss and
 * then reads it back. Add, Update and Delete write through the data layer first and then remove
 * the entry, so the next GetModel call reloads the changed values. Two static properties supply
 * the version text and the power line.
 */
using System.Collections.Generic;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;
using System.Security.Cryptography;

namespace DotBBS.Business
{
    /// <summary>
    /// 系统设置业务层
    /// </summary>
    public class ConfigBll
    {
        private readonly ConfigDal dal = new ConfigDal();
        /// <summary>
        /// Static switch read by DotBBS_Power: true returns the power text, false returns an empty
        /// string.
        /// </summary>
        private static bool isShowPower = true;//是否显示power

        /// <summary>
        /// 系统设置，构造函数
        /// </summary>
        public ConfigBll() { }


        /// <summary>
        /// 判断一个配置是否已经存在
        /// </summary>
        /// <param name="strWhere">待判断的条件</param>
        /// <returns>是否存在</returns>
        public bool Exists(string strWhere)
        {
            return dal.Exists(strWhere);
        }


        /// <summary>
        /// 增加一个新的系统设置
        /// </summary>
        /// <param name="model">设置的类实例</param>
        public void Add(Config model)
        {
            dal.Add(model);
            // The entry is removed after the write, not before. Otherwise a read between the two
            // steps could put the old record back into the cache after the change.
            CacheUtil.Remove("DotBBS_site_config");
        }


        /// <summary>
        /// 修改一个系统设置
        /// </summary>
        /// <param name="model">设置的类实例</param>
        public void Update(Config model)
        {
            dal.Update(model);
            CacheUtil.Remove("DotBBS_site_config");
        }


        /// <summary>
        /// 删除系统设置
        /// </summary>
        /// <param name="strWhere">条件语句</param>
        public void Delete(string strWhere)
        {
           dal.Delete(strWhere);
            CacheUtil.Remove("DotBBS_site_config");
        }


        /// <summary>
        /// 以泛型方式获取一个系统配置信息
        /// </summary>
        /// <returns>泛型列表</returns>
        public Config  GetModel ()
        {
            if (!CacheUtil.IsExist("DotBBS_site_config"))
            {
                // On a miss the record is loaded once and stored with the lifetime 864000 passed
                // to CacheUtil. The read below then takes it from the cache, not from the
                // database.
                CacheUtil.Insert("DotBBS_site_config", dal.GetModel(), 864000);
            }

            return CacheUtil.Read("DotBBS_site_config") as Config;
        }


        /// <summary>
        /// Power Bye DotBBS
        /// </summary>
        public static string DotBBS_Version
        {
            get { return "1.0.0"; }
        }


        /// <summary>
        /// Power版权
        /// </summary>
        public static string DotBBS_Power
        {
            get
            {
                if (isShowPower)
                {
                    return "Powereb By DotBBS";
                }
                else
                {
                    return "";
                }
            }
        }
    }
}
