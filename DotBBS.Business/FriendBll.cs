/*
 * Passes Friend record operations to one FriendDal instance with no caching or checks, so each
 * call queries or writes the database directly. Rows are selected by condition strings supplied by
 * the caller rather than by key, and those strings go to the data layer unchanged. Table-shaped
 * results are the first DataTable of the DataSet the data layer returns.
 */
using System.Collections.Generic;
using System.Collections;
using System.Data;

using DotBBS.Model;
using DotBBS.Data;

namespace DotBBS.Business
{
    public class FriendBll
    {
        #region 原子方法
        /// <summary>
        /// Shared by every method in the class; FriendBll adds no state of its own.
        /// </summary>
        private readonly FriendDal dal = new FriendDal();
        public FriendBll()
        { }


        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string where)
        {
            // The where text is passed on exactly as given.
            return dal.Exists(where);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(Friend model)
        {
            dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(Friend model, string where)
        {

            // Writes the whole model to the rows matched by where; the next overload updates only
            // named fields.
            dal.Update(model, where);
        }

        /// <summary>
        /// 更新一条数据-指定值
        /// </summary>
        public void Update(string fieldValues, string where)
        {

            // fieldValues is field text passed through unchanged. OnlineBll.CountOnline builds the
            // same kind of argument as Name|value pairs separated by '#'.
            dal.Update(fieldValues, where);
        }


        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(string where)
        {

            dal.Delete(where);
        }

        /// <summary>
        /// 得到一个实体类
        /// </summary>
        public Friend GetModel(string where)
        {



            // The record is picked by condition text, not by ID.
            return dal.GetModel(where);
        }

        /// <summary>
        /// 根据指定条件筛选字段值
        /// </summary>
        public IList<string> GetFieldValues(string fields, string where)
        {
            return dal.GetFieldValues(fields, where);
        }

        /// <summary>
        /// 获得数据表DataTable
        /// </summary>
        public DataTable GetDataTable(string fields, string where)
        {
            // Only the first table of the DataSet is used; fields names the columns to read.
            return dal.GetList(fields, where).Tables[0];
        }


        #endregion

        #region 拓展方法
        /// <summary>
        /// 获得数据总数
        /// </summary>
        /// <param name="where">执行条件</param>
        /// <returns>数据总数</returns>
        public int GetRecordCount(string where)
        {
            return dal.GetRecordCount(where);
        }
        /// <summary>
        /// 获取分页数据-DataTable
        /// </summary>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">页面大小</param>
        /// <param name="fields">列集</param>
        /// <param name="conditions">条件</param>
        /// <param name="orderField">排序字段，如("NewsID DESC, ModifiedDate ASC")</param>
        /// <param name="isDesc">是否降序</param>
        /// <returns>DataTable</returns>
        public DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            // Paging arguments go to the data layer as given. The result is an untyped DataTable.
            return dal.GetPageDataTable(pageIndex, pageSize, fields, conditions, orderField, isDesc);
        }
        #endregion
    }
}
