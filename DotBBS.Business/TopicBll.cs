/*
 * Keeps topic records and the board summary cache consistent by wrapping one TopicDal instance.
 * Reads are passed straight to that data object. Every write (Add, both Update overloads, both
 * Delete overloads) runs the data call first and then clears four groups of cached board figures:
 * last post, topic count, reply count and state. GetList converts the first table of the returned
 * DataSet into Topic objects. GetTopicCount builds a date-window condition in the SQL dialect
 * chosen by the DBType app setting and counts through Scalar. GetCount and AdpScalar wrap Scalar
 * so that a null result becomes 0 or "".
 */
using System;
using System.Data;
using System.Collections.Generic;
using DotBBS.Common;
using DotBBS.Model;
using DotBBS.Data;

namespace DotBBS.Business
{
	/// <summary>
	/// 业务逻辑类TopicBll 的摘要说明。
	/// </summary>
	public class TopicBll
	{
		/// <summary>
		/// This one data-access object is used by every method of this instance.
		/// </summary>
		private readonly DotBBS.Data.TopicDal dal=new DotBBS.Data.TopicDal();
        /// <summary>
        /// 判断是否存在记录
        /// </summary>
		public bool Exists(string title)
		{
			return dal.Exists(title);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.Topic model)
		{
			dal.Add(model);
            // The cache is cleared after the write, so the next rebuild reads the updated rows.
            // The trailing ".?" makes the character after each key prefix optional in the regex.
            CacheUtil.RemoveByRegexp("DotBBS_BoardLastPost_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardTopicCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardReplyCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardState_SC_.?");
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.Topic model)
		{
			dal.Update(model);
            CacheUtil.RemoveByRegexp("DotBBS_BoardLastPost_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardTopicCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardReplyCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardState_SC_.?");
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(string fieldValues, string where)
		{
			// fieldValues and where go to the data layer unchanged, so one call can change many
			// topics. The same four cache groups are cleared afterwards.
			dal.Update(fieldValues, where);
            CacheUtil.RemoveByRegexp("DotBBS_BoardLastPost_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardTopicCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardReplyCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardState_SC_.?");
		}
        /// <summary>
        /// 删除数据
        /// </summary>
        public void Delete(int ID)
        {
            dal.Delete(ID);
            CacheUtil.RemoveByRegexp("DotBBS_BoardLastPost_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardTopicCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardReplyCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardState_SC_.?");
        }
        public void Delete(string where)
        {
            // A single condition can remove many topics. Counts cached for any board are cleared
            // afterwards.
            dal.Delete(where);
            CacheUtil.RemoveByRegexp("DotBBS_BoardLastPost_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardTopicCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardReplyCount_SC_.?");
            CacheUtil.RemoveByRegexp("DotBBS_BoardState_SC_.?");
        }

        /// <summary>
        /// 获得对象实体 
        /// </summary>
		public DotBBS.Model.Topic GetModel(int ID)
		{
			return dal.GetModel(ID);
		}
        /// <summary>
        /// 获得对象实体 
        /// </summary>
        public Topic GetModel(string where)
        {
            return dal.GetModel(where);
        }
        public Topic GetModel(string top, string where)
        {
            return dal.GetModel(top, where);
        }
        /// <summary>
        /// 取得字段值
        /// </summary>
        public Object Scalar(string field, string where)
        {
            return dal.Scalar(field, where);
        }
        /// <summary>
        /// 取得字段值列表 
        /// </summary>
        public IList<string> GetFieldValues(string fields, string where)
        {
            return dal.GetFieldValues(fields, where);
        }
        public IList<string> GetFieldValues(string topNum,string fields, string where)
        {
            return dal.GetFieldValues(topNum,fields, where);
        }
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public IList<DotBBS.Model.Topic> GetList(string fields, string where)
		{
            // Only the first table of the DataSet is converted. Its columns are mapped onto Topic
            // by DotConvert.
            return DotConvert.DataTableToList<DotBBS.Model.Topic>(dal.GetList(fields, where).Tables[0]);
            
		}
        /// <summary>
        /// 取得数据列表
        /// </summary>
        public DataTable GetDataTable(string topNum,string fields, string where)
        {
            // topNum is passed through as a string to limit the row count, alongside the field
            // list and condition.
            return dal.GetList(topNum,fields, where).Tables[0];
            
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            return dal.GetPageList<T>(pageIndex, pageSize, fields, conditions, orderField, isDesc);
        }
        public DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            return dal.GetPageDataTable(pageIndex, pageSize, fields, conditions, orderField, isDesc);
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataTable GetMPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            return dal.GetMPageDataTable(pageIndex, pageSize, fields, conditions, orderField, isDesc);
        }
     
        
        
        /// <summary>
        /// 获取帖子总数 
        /// </summary>
        public int GetTopicCount(string period)
        {
            int sum = 0;
            string where = "";
            // DBType "1" uses a quoted 'd' interval and a false literal. "2" uses a bare d and 0.
            // Any other value leaves where empty, so every row is counted, as with "all".
            if (DotBBS.Common.DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                // The current time is put into the SQL text through its default ToString, which
                // follows the current culture. For "today", a day difference of 0 matches rows
                // added on the current calendar day.
                if (period == "today")
                {
                    where = "and datediff('d',AddTime,'" + DateTime.Now + "')=0 and isDeleting=false";
                }
                if (period == "yesterday")
                {
                    where = "and datediff('d',AddTime,'" + DateTime.Now + "')=1 and isDeleting=false";
                }
                // The <=7 test spans differences 0 through 7, which is eight calendar days
                // counting today.
                if (period == "week")
                {
                    where = "and datediff('d',AddTime,'" + DateTime.Now + "')<=7 and isDeleting=false";
                }
                if (period == "all")
                {
                    where = "";
                }
            }
            else if (DotBBS.Common.DotConfig.GetAppSettingsValue("DBType").Trim() == "2")
            {
                // These are the same three windows with the other dialect's syntax. "all" and
                // unknown periods add no isDeleting filter, so rows marked as deleting are counted
                // too.
                if (period == "today")
                {
                    where = "and datediff(d,AddTime,'" + DateTime.Now + "')=0 and isDeleting=0";
                }
                if (period == "yesterday")
                {
                    where = "and datediff(d,AddTime,'" + DateTime.Now + "')=1 and isDeleting=0";
                }
                if (period == "week")
                {
                    where = "and datediff(d,AddTime,'" + DateTime.Now + "')<=7 and isDeleting=0";
                }
                if (period == "all")
                {
                    where = "";
                }
            }
            // A null scalar gives 0. A non-numeric value would make int.Parse throw.
            object obj = Scalar("Count(ID)", where);
            if (obj != null)
            {
                sum = int.Parse(obj.ToString());
            }
            return sum;
        }
        /// <summary>
        /// 获取帖子数
        /// </summary>
        public int GetCount(string where)
        {
            int count = 0;
            // Unlike GetTopicCount, where is used as given with no period or deletion filter.
            object obj = Scalar("Count(1)", where);
            if (obj != null)
            {
                count = int.Parse(obj.ToString());
            }
            return count;

        }
        /// <summary>
        /// 扩展取得单个字段值
        /// </summary>
        public string AdpScalar(string field, string where)
        {
            // Gives "" instead of null when the query yields no value, so callers can use the
            // result directly as text.
            string str ="";
            object obj = Scalar(field, where);
            if (obj != null)
            {
                str = obj.ToString();
            }
            return str;
        }
	}
}
