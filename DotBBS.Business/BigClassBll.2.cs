/*
 * Business rules for big classes: writes go through BigClassDal and then clear cache entries under
 * the DotBBS_BigClass_ prefix. Reads use the cache first and query the data layer only when the
 * key is missing.
 */
using System.Collections.Generic;
using System.Collections;
using DotBBS.Common;
using DotBBS.Model;
using DotBBS.Data;


namespace DotBBS.Business
{
    /// <summary>
	/// board_big_class表的业务逻辑
	/// </summary>
    public class BigClassBll
	{
        #region 初始化数据访问层操作接口
        //初始化数据访问层操作接口
        private readonly BigClassDal dal = new BigClassDal();
        #endregion 


		#region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public BigClassBll()
		{
		}
		#endregion

		#region 是否存在该记录
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string bigClassName)
        {
            // This check is not cached and queries the data layer directly on every call.
            return dal.Exists(bigClassName);
        }
		#endregion

		#region 增加一条数据
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(BigClass model)
        {
             // The cache is cleared after the write so that later GetModel and GetList calls
             // reload fresh data.
             dal.Add(model);

            //清空版块缓存
             CacheUtil.RemoveByRegexp("DotBBS_BigClass_.?");
        }
		#endregion

		#region 更新一条数据
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(BigClass model)
        {
           
                 dal.Update(model);

                //清空版块缓存
             CacheUtil.RemoveByRegexp("DotBBS_BigClass_.?");
        }
		#endregion

		#region 删除一条数据
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int ID)
        {

            dal.Delete(ID);


             //清空版块缓存
            CacheUtil.RemoveByRegexp("DotBBS_BigClass_.?");

        }
		#endregion 

		#region 得到Model
        /// <summary>
        /// 得到Model
        /// </summary>
        public BigClass GetModel(int ID)
        {
            // Each ID gets its own key; for example, ID 5 uses DotBBS_BigClass_BoardS_5.
            if (!CacheUtil.IsExist("DotBBS_BigClass_BoardS_" + ID))
            {
                CacheUtil.Insert("DotBBS_BigClass_BoardS_" + ID, dal.GetModel(ID), 864000);
            }
            // The as cast returns null instead of throwing when the cached object is not a
            // BigClass.
            return CacheUtil.Read("DotBBS_BigClass_BoardS_" + ID) as BigClass;
        }
		#endregion 

		#region 分页获取列表
        /// <summary>
        /// 分页获取列表
        /// </summary>
        public IList<BigClass> GetList(string where, string keyExt)
        {
            // The cache key comes only from keyExt, so two calls with different where clauses but
            // the same keyExt get the first list that was cached.
            if (!CacheUtil.IsExist("DotBBS_BigClass_" + keyExt))
            {
                // Only the first table of the returned DataSet is turned into the list.
                CacheUtil.Insert("DotBBS_BigClass_" + keyExt, DotConvert.DataTableToList<BigClass>(dal.GetList(where).Tables[0]), 864000);
            }
            return CacheUtil.Read("DotBBS_BigClass_" + keyExt) as IList<BigClass>;
        }


		#endregion 





	}


}
