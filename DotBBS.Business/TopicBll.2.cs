/*
 * Business logic for topics. It forwards reads and writes to TopicDal and adds counting helpers
 * built on Scalar. Each write method, after calling the data layer, clears the per-board last
 * post, topic count, reply count and state values that SmallClassBll caches, so they are
 * recomputed on the next page view. Conditions are passed as SQL text that begins with "and ", and
 * GetTopicCount picks its date and flag literals by the DBType setting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    /// <summary>
    /// 帖子业务层
    /// </summary>
    public class TopicBll
    {
        private readonly TopicDal  dal = new TopicDal();

        /// <summary>
        /// 帖子构造函数
        /// </summary>
        public TopicBll(){}


        /// <summary>
        /// 判断一个指定帖子标题是否已经存在
        /// </summary>
        /// <param name="title">待判断的帖子标题</param>
        /// <returns>是否存在</returns>
        public bool Exists(string title)
        {
            return dal.Exists(title);
        }


        /// <summary>
        /// 增加一个新的帖子信息
        /// </summary>
        /// <param name="model">帖子的类实例</param>
        public void Add(Topic model)
        {
            // The data write comes first. The topic's board is not used to pick keys; instead a
            // pattern on each prefix targets these cached values for all boards, since a new topic
            // changes its board's count, last post and state. Master links are left alone.
            dal.Add(model);
            //清除所有版块的最后发帖、帖子数、回复数及状态缓存
            CacheUtil.RemoveByRegexp("DotBBS_BoardLastPost_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardTopicCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardReplyCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardState_SC_.?");
        }


        /// <summary>
        /// 修改一个帖子信息
        /// </summary>
        /// <param name="model">帖子模型实例</param>
        public void Update(Topic model)
        {
            // Same invalidation as Add, because an edit can change the deletion flag, the last
            // reply data or the board of a topic.
            dal.Update(model);
            CacheUtil.RemoveByRegexp("DotBBS_BoardLastPost_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardTopicCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardReplyCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardState_SC_.?");
        }


        /// <summary>
        /// 修改一个帖子信息
        /// </summary>
        /// <param name="fieldValues">字段值</param>
        /// <param name="where">条件语句</param>
        public void Update(string fieldValues, string where)
        {
            // The update is field-level, by free SQL text, so the affected boards are unknown here
            // and the same prefix patterns are cleared.
            dal.Update(fieldValues, where);
            CacheUtil.RemoveByRegexp("DotBBS_BoardLastPost_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardTopicCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardReplyCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardState_SC_.?");
        }


        /// <summary>
        /// 删除一个帖子
        /// </summary>
        /// <param name="ID">帖子ID</param>
        public void Delete(int ID)
        {
            // Removing a topic changes the counts and last post of its board, so the same four
            // patterns are cleared after the delete.
            dal.Delete(ID);
            CacheUtil.RemoveByRegexp("DotBBS_BoardLastPost_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardTopicCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardReplyCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardState_SC_.?");
        }


        /// <summary>
        /// 根据ID返回一个帖子实例
        /// </summary>
        /// <param name="ID">帖子ID</param>
        /// <returns>帖子类实例，如果不存在则返回空</returns>
        public Topic GetModel (int ID)
        {

            return dal.GetModel(ID);
        }

        
        /// <summary>
        /// 根据条件返回一个帖子实例
        /// </summary>
        /// <param name="strWhere">条件语句</param>
        /// <returns>帖子类实例，如果不存在则返回空</returns>
        public Topic GetModel(string top, string where)
        {

            // top is passed to the data layer as text. SmallClassBll calls this with "1" and an
            // "order by ID desc" condition to get a board's newest topic.
            return dal.GetModel(top, where);
        }

        /// <summary>
        /// 以一个用户的特定字段集合以泛型列表的形式返回例表
        /// </summary>
        /// <param name="field">待获取的字段</param>
        /// <param name="where">条件语句</param>
        /// <returns>泛型列表</returns>
        public IList<string> GetFieldValues(string fields, string where)
        {
            return dal.GetFieldValues(fields,where);
        }

        /// <summary>
        /// 获取一个对于用户存储过程，参数@Fields存储字段集合或聚合函数名，@Conditions存储条件语句
        /// </summary>
        /// <param name="field">字段或聚合函数</param>
        /// <param name="where">条件语句</param>
        /// <returns>结果</returns>
        public object Scalar(string field, string where)
        {
            return dal.Scalar(field, where);
        }


        /// <summary>
        /// 以一个用户的特定字段以泛型列表的形式返回例表
        /// </summary>
        /// <param name="field">列名</param>
        /// <param name="where">条件语句</param>
        /// <returns>一个泛型列表</returns>
        public IList<string> GetFieldValues(string topNum,string fields, string where)
        {
            return dal.GetFieldValues(topNum,fields, where);
        }


        #region 根据是否需要版块名等附属字段

        /// <summary>
        /// 获取指定条件的某些字段列表
        /// </summary>
        /// <param name="strWhere">条件语句</param>
        /// <returns>一个列表</returns>
        public IList<Topic> GetList(string fields, string where)
        {
            // Converts the first table of the returned DataSet into Topic objects with
            // DotConvert.DataTableToList. The result is not cached.
            return DotConvert.DataTableToList<Topic>(dal.GetList(fields, where).Tables[0]);
        }


        /// <summary>
        /// 获取指定条件得到DataTable
        /// </summary>
        /// <param name="strWhere">条件语句</param>
        /// <returns>DataTable</returns>
        public DataTable GetDataTable(string topNum, string fields, string where)
        {
            return dal.GetList(topNum, fields, where).Tables[0];
        }

        #endregion


        /// <summary>
        /// 以一个帖子的特定字段以泛型列表的形式返回例表
        /// </summary>
        /// <param name="field">列名</param>
        /// <param name="where">条件语句</param>
        /// <returns>一个泛型列表</returns>
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
           return dal.GetPageList<T>(pageIndex, pageSize, fields, conditions,orderField, isDesc);
        }


        /// <summary>
        /// 以一个帖子的特定字段以DataTable列表的形式返回例表
        /// </summary>
        /// <param name="pageIndex">页索引</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="field">列名</param>
        /// <param name="where">条件语句</param>
        /// <returns>DataTable</returns>
        public DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
           return dal.GetPageDataTable(pageIndex, pageSize, fields, conditions,orderField, isDesc);
        }

        /// <summary>
        /// 获取统计数据
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        public int GetTopicCount(string period)
        {
            int res = 0;
            string where = "";
            //SQL Server 的日期部分不加引号, 位字段写 0; Access 为 'd' 与 false
            bool isSql = DotConfig.GetAppSettingsValue("DBType").Trim() == "2";
            // For DBType "2" the datediff part is unquoted and the deletion flag is 0. For any
            // other value they are 'd' and false.
            string datePart = isSql ? "d" : "'d'";
            string falseValue = isSql ? "0" : "false";

            // Each case uses datediff in days against DateTime.Now: 0 is today, 1 is yesterday,
            // and <=7 spans eight calendar days (today and the seven before). "all" and any
            // unrecognised period leave where empty, so every row is counted, flagged ones
            // included.
            if (period == "today")
            {
                where = "and datediff(" + datePart + ",AddTime,'" + DateTime.Now + "')=0 and isDeleting=" + falseValue;
            }

            if (period == "yesterday")
            {
                where = "and datediff(" + datePart + ",AddTime,'" + DateTime.Now + "')=1 and isDeleting=" + falseValue;
            }

            if (period == "week")
            {
                where = "and datediff(" + datePart + ",AddTime,'" + DateTime.Now + "')<=7 and isDeleting=" + falseValue;
            }

            if (period == "all")
            {
                where = "";
            }

            // The Scalar result is parsed with int.Parse. A null result gives 0.
            object obj = Scalar("Count(ID)", where);
            if (obj != null)
            {
                res = int.Parse(obj.ToString());
            }

            return res;
        }

        /// <summary>
        /// 获取一个代码中的聚合函数值
        /// </summary>
        /// <param name="where">条件语句</param>
        /// <returns>一个整型</returns>
        public int GetCount(string where)
        {
            int result = 0;
            // Counts rows matching the caller's condition. A null result gives 0.
            object obj = Scalar("Count(1)", where);
            if (obj != null)
            {
                result = int.Parse(obj.ToString());
            }
            return result;
        }

        /// <summary>
        /// 获取一个代码中的聚合函数值
        /// </summary>
        /// <param name="where">条件语句</param>
        /// <returns>一个整型</returns>
        public string AdpScalar(string field, string where)
        {
            // The string form of Scalar: null gives an empty string, otherwise the value's
            // ToString().
            string result = "";

            object obj = Scalar(field, where);

            if (obj != null)
            {
                result = obj.ToString();
            }

            return result;
        }
    }
}
