/*
 * Business layer for friendship links that caches link lists under keys starting with
 * DotBBS_Link_20. The two-argument GetList fills the base key; the three-argument GetList fills
 * DotBBS_Link_20_ plus a suffix chosen by the caller. Add, Update and Delete write through the
 * data layer and then remove the base key and the _text and _pic keys, so the next list read
 * reloads from the database. Single-record reads, counts and paging go straight to the data layer
 * without caching.
 */
using System.Collections.Generic;

using DotBBS.Data;
using DotBBS.Model;
using DotBBS.Common;
namespace DotBBS.Business
{
    public class LinkBll
    {
        private readonly LinkDal dal = new LinkDal();
        public LinkBll()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录 
        /// </summary>
        public bool Exists(int ID)
        {
            return dal.Exists(ID);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(Link model)
        {
            dal.Add(model);

            // Only these three keys are cleared. A list cached under any other suffix keeps its
            // old contents until it expires.
            CacheUtil.Remove("DotBBS_Link_20");
            CacheUtil.Remove("DotBBS_Link_20_text");
            CacheUtil.Remove("DotBBS_Link_20_pic");
        }



        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(Link model)
        {
            dal.Update(model);

            CacheUtil.Remove("DotBBS_Link_20");
            CacheUtil.Remove("DotBBS_Link_20_text");
            CacheUtil.Remove("DotBBS_Link_20_pic");
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int ID)
        {
            dal.Delete(ID);

            CacheUtil.Remove("DotBBS_Link_20");
            CacheUtil.Remove("DotBBS_Link_20_text");
            CacheUtil.Remove("DotBBS_Link_20_pic");
        }


        /// <summary>
        /// 得到一个实体类
        /// </summary>
        public Link GetModel(int ID)
        {
            return dal.GetModel(ID);
        }

        /// <summary>
        /// 得到数据列表
        /// </summary>
        public IList<Link> GetList(string strWhere)
        {
            return DotConvert.DataTableToList<Link>(dal.GetList(strWhere).Tables[0]);
        }


        /// <summary>
        /// 得到数据列表
        /// </summary>
        public IList<Link> GetList(string top, string strWhere)
        {
            // The key does not include top or strWhere. Whichever call fills the entry first
            // decides the list that every later call receives, until the entry is removed or
            // expires.
            if (!CacheUtil.IsExist("DotBBS_Link_20"))
            {
                CacheUtil.Insert("DotBBS_Link_20", DotConvert.DataTableToList<Link>(dal.GetList(top, strWhere).Tables[0]), DotConstType.EXPIRATION_DAY);
            }

            //从Cache里取数据。
            return CacheUtil.Read("DotBBS_Link_20") as IList<Link>;
        }

        /// <summary>
        /// 得到数据列表
        /// </summary>
        public IList<Link> GetList(string cacheKey,string top, string strWhere)
        {
            // For example, cacheKey "text" gives DotBBS_Link_20_text, which is one of the keys the
            // write methods clear.
            if (!CacheUtil.IsExist("DotBBS_Link_20_" + cacheKey))
            {
                CacheUtil.Insert("DotBBS_Link_20_" + cacheKey, DotConvert.DataTableToList<Link>(dal.GetList(top, strWhere).Tables[0]), DotConstType.EXPIRATION_DAY);
            }

            //从Cache里取数据。
            return CacheUtil.Read("DotBBS_Link_20_" + cacheKey) as IList<Link>;
        }

        #region  ExtensionMethod
        /// <summary>
        /// 根据条件获得数据列表
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            return dal.GetRecordCount(strWhere);
        }

        /// <summary>
        /// 分页获取实体列表
        /// </summary>
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            // Paging arguments pass through unchanged; the generic type T lets the data layer map
            // rows onto any model.
            return dal.GetPageList<T>(pageIndex, pageSize, fields, conditions, orderField, isDesc);
        }

        #endregion  ExtensionMethod
        #endregion
    }
}
