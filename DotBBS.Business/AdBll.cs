/*
 * Wraps the ad data layer for callers, passing IDs, names and condition strings straight to one
 * AdDal instance and turning its DataSet results into typed lists. Add, Update and Delete each
 * clear cached ad entries after writing. One GetModel overload reads through that cache, so it and
 * the writers share the DotBBS_Ad_ key prefix. The other reads query the data layer on every call.
 */
using System.Collections.Generic;
using System.Collections;


using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    public class AdBll
    {
        #region 原子方法
        /// <summary>
        /// One data-access object per AdBll instance; every method in the class delegates to it.
        /// </summary>
        private readonly AdDal dal = new AdDal();
        public AdBll()
        { }
        

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int  ID)
        {
            return dal.Exists( ID);
        }


        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string name)
        {
            return dal.Exists(name);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(Ad model)
        {
            dal.Add(model);
            // The pattern starts with the same DotBBS_Ad_ prefix that GetModel(where, cacheKey)
            // puts on its keys. Removal comes after the write, so a cached read that follows
            // refills from the changed data.
            CacheUtil.RemoveByRegexp("DotBBS_Ad_.?");
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(Ad model)
        {

            dal.Update(model);
            CacheUtil.RemoveByRegexp("DotBBS_Ad_.?");
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int  ID)
        {

            dal.Delete( ID);
            CacheUtil.RemoveByRegexp("DotBBS_Ad_.?");
        }

        /// <summary>
        /// 得到一个实体类
        /// </summary>
        public Ad GetModel(int ID)
        {

            return dal.GetModel(ID);
        }

        /// <summary>
        /// 得到一个实体类
        /// </summary>
        public Ad GetModel(string where)
        {

            return dal.GetModel(where);
        }

        /// <summary>
        /// 得到一个实体类,可做大量查询缓存
        /// </summary>
        public Ad GetModel(string where,string cacheKey)
        {
            // An empty cacheKey skips the cache and queries directly. A null cacheKey counts as
            // non-empty and caches under the bare key "DotBBS_Ad_". Example: cacheKey "home" gives
            // "DotBBS_Ad_home", which is filled once from dal.GetModel(where); later calls with
            // that key get the stored ad even if where differs.
            string key = "DotBBS_Ad_" + cacheKey;
            if (cacheKey != "" && !CacheUtil.IsExist(key))
            {
                CacheUtil.Insert(key, dal.GetModel(where), DotConstType.EXPIRATION);
            }
            return cacheKey != "" ? CacheUtil.Read(key) as Ad : dal.GetModel(where);
        }

        /// <summary>
        /// 得到数据列表
        /// </summary>
        public IList<Ad> GetList(string strWhere)
        {
            // Only the first table of the returned DataSet is converted into Ad objects.
            return DotConvert.DataTableToList<Ad>(dal.GetList(strWhere).Tables[0]);
        }
        #endregion
        #region 拓展方法
        /// <summary>
        /// 获得数据总数
        /// </summary>
        /// <param name="strWhere">执行条件</param>
        /// <returns>数据总数</returns>
        public int GetRecordCount(string strWhere)
        {
            return dal.GetRecordCount(strWhere);
        }
        /// <summary>
        /// 分页获取实体列表
        /// </summary>
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            return dal.GetPageList<T>(pageIndex, pageSize, fields, conditions, orderField, isDesc);
        }
        #endregion
    }
}
