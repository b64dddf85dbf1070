/*
 * Passes announcement reads and writes to an AnnounceDal. The list from GetList is kept in the
 * cache under the fixed key DotBBS_Announce_3. Add, Update and Delete remove that key after
 * writing, so the next GetList call loads the list from the database again. Single-record reads,
 * counts and paging bypass the cache.
 */
using System.Collections.Generic;
using System.Collections;


using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    public class AnnounceBll
    {
        #region 原子方法
        private readonly AnnounceDal dal = new AnnounceDal();
        public AnnounceBll()
        { }
       

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int ID)
        {
            return dal.Exists(ID);
        }

        /// <summary>
        /// 检测标题是否存在
        /// </summary>
        public bool Exists(string title)
        {
            return dal.Exists(title);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(Announce model)
        {
            dal.Add(model);

            // Removal follows the write. Update and Delete remove the same key, since GetList
            // reads only this one entry.
            CacheUtil.Remove("DotBBS_Announce_3");
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(Announce model)
        {
            dal.Update(model);

            CacheUtil.Remove("DotBBS_Announce_3");
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int ID)
        {

            dal.Delete(ID);

            CacheUtil.Remove("DotBBS_Announce_3");
        }

        /// <summary>
        /// 得到一个实体类
        /// </summary>
        public Announce GetModel(int ID)
        {
          
            return dal.GetModel(ID);
        }

        /// <summary>
        /// 得到数据列表
        /// </summary>
        public IList<Announce> GetList(string topNum,string where)
        {


            // The key does not include topNum or where. The first call after the entry is cleared
            // decides the stored list. Later calls get that list whatever arguments they pass,
            // until the entry expires or a write removes it.
            if (!CacheUtil.IsExist("DotBBS_Announce_3"))
            {
                CacheUtil.Insert("DotBBS_Announce_3", DotConvert.DataTableToList<Announce>(dal.GetList(topNum, where).Tables[0]), DotConstType.EXPIRATION);
            }

            //从Cache里取数据。
            return CacheUtil.Read("DotBBS_Announce_3") as IList<Announce>;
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
            // Counts go straight to the data layer and are not cached, so they can differ from the
            // cached list returned by GetList.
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
