/*
 * Wraps the board-category data access object with a cache layer. GetModel and GetList read
 * through CacheUtil, filling an entry from the database only when its key is absent, with 864000
 * passed as the lifetime. Add, Update and Delete write through the data layer first and then drop
 * cached category entries, so later reads reload. Exists and both Scalar overloads always query
 * the data layer directly.
 */
using System;
using System.Collections.Generic;
using DotBBS.Common;
using DotBBS.Model;
using DotBBS.Data;

namespace DotBBS.Business
{
	/// <summary>
	/// 业务逻辑类BigClassBll 的摘要说明。
	/// </summary>
	public class BigClassBll
	{
		private readonly DotBBS.Data.BigClassDal dal=new DotBBS.Data.BigClassDal();
        /// <summary>
        /// 判断是否存在记录
        /// </summary>
		public bool Exists(string bigClassName)
		{
			return dal.Exists(bigClassName);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.BigClass model)
		{
			dal.Add(model);
            // Taken as a regular expression, ".?" can match nothing, so any key containing the
            // prefix is removed, including the per-ID "BoardS_" entries.
            CacheUtil.RemoveByRegexp("DotBBS_BigClass_.?");
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.BigClass model)
		{
			dal.Update(model);
            CacheUtil.RemoveByRegexp("DotBBS_BigClass_.?");
		}
        /// <summary>
        /// 删除数据
        /// </summary>
        public void Delete(int ID)
        {
            dal.Delete(ID);
            CacheUtil.RemoveByRegexp("DotBBS_BigClass_.?");
        }

        /// <summary>
        /// 获得对象实体 
        /// </summary>
		public DotBBS.Model.BigClass GetModel(int ID)
		{
            if (!CacheUtil.IsExist("DotBBS_BigClass_BoardS_" + ID.ToString()))
            {
                // For ID 5 the key is "DotBBS_BigClass_BoardS_5", so each record is cached on its
                // own.
                CacheUtil.Insert("DotBBS_BigClass_BoardS_" + ID.ToString(), dal.GetModel(ID), 864000);
            }
            return CacheUtil.Read("DotBBS_BigClass_BoardS_" + ID.ToString()) as DotBBS.Model.BigClass;
		}
        /// <summary>
        /// 取得字段值
        /// </summary>
        public Object Scalar(string field, string where)
        {

            return dal.Scalar(field, where);
        }
        public Object Scalar(string topN, string field, string where)
        {

            return dal.Scalar(topN, field, where);
        }

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public IList<DotBBS.Model.BigClass> GetList(string where, string keyExt)
		{
            // The key depends only on keyExt, so once cached, a different where with the same
            // keyExt returns the earlier list; give each distinct filter its own keyExt.
            if (!CacheUtil.IsExist("DotBBS_BigClass_" + keyExt))
            {
                CacheUtil.Insert("DotBBS_BigClass_" + keyExt, DotConvert.DataTableToList<DotBBS.Model.BigClass>(dal.GetList(where).Tables[0]), 864000);
            }
            return CacheUtil.Read("DotBBS_BigClass_" + keyExt) as IList<DotBBS.Model.BigClass>;
		}
	}
}
