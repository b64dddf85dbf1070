/*
 * Reply business layer that forwards record operations to the reply data layer and adds counting
 * helpers. GetReplyCount picks a day-difference condition from DBType and period, and GetCount
 * counts rows for a caller's condition. GetTopicIDs flattens the TID column of matching replies
 * into a comma-separated string. The counts read a scalar and return 0 when it is null.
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
	/// 业务逻辑类ReplyBll 的摘要说明。
	/// </summary>
	public class ReplyBll
	{
		private readonly DotBBS.Data.ReplyDal dal=new DotBBS.Data.ReplyDal();
        /// <summary>
        /// 是否存在该记录
        /// </summary>
		public bool Exists(string strWhere)
		{
			return dal.Exists(strWhere);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.Reply model)
		{
			dal.Add(model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.Reply model)
		{
			dal.Update(model);
		}
        /// <summary>
        /// 更新一条数据 
        /// </summary>
        public void Update(string fieldValues, string where)
        {
            dal.Update(fieldValues, where);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int ID)
        {

            dal.Delete(ID);
        }
        /// <summary>
        /// 批量删除数据
        /// </summary>
        public void Delete(string where)
        {
            dal.Delete(where);
        }
        /// <summary>
        /// 实体化
        /// </summary>
		public DotBBS.Model.Reply GetModel(int ID)
		{
			
			return dal.GetModel(ID);
		}

		/// <summary>
        /// 取得字段值
        /// </summary>
        public IList<string> GetFieldValues(string fields, string where)
        {
            return dal.GetFieldValues(fields, where);
        }
        public IList<string> GetFieldValues(string top, string fields, string where)
        {
            return dal.GetFieldValues(top, fields, where);
        }
        public Object Scalar(string field, string where)
        {
            return dal.Scalar(field, where);
        }
        /// <summary>
        /// 获取帖子和回复总数
        /// </summary>
        public int GetReplyCount(string period)
        {
            int sum = 0;
            string where = "";
            // A DBType of "1" takes the quoted 'd' datepart used by Access; "2" takes the bare d
            // of SQL Server DATEDIFF. With any other DBType the condition stays empty and every
            // reply is counted, whatever the period.
            if (DotBBS.Common.DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                // today matches a difference of 0 days, yesterday matches 1, and week matches 0
                // through 7. An unknown period also leaves the condition empty.
                if (period == "today")
                {
                    where = "and datediff('d',AddTime,'" + DateTime.Now + "')=0";
                }
                if (period == "yesterday")
                {
                    where = "and datediff('d',AddTime,'" + DateTime.Now + "')=1";
                }
                // DateTime.Now is written into the SQL as text in the server's current date
                // format, so the database must be able to parse that format.
                if (period == "week")
                {
                    where = "and datediff('d',AddTime,'" + DateTime.Now + "')<=7";
                }
                if (period == "all")
                {
                    where = "";
                }
            }
            else if (DotBBS.Common.DotConfig.GetAppSettingsValue("DBType").Trim() == "2")
            {
                if (period == "today")
                {
                    where = "and datediff(d,AddTime,'" + DateTime.Now + "')=0";
                }
                if (period == "yesterday")
                {
                    where = "and datediff(d,AddTime,'" + DateTime.Now + "')=1";
                }
                if (period == "week")
                {
                    where = "and datediff(d,AddTime,'" + DateTime.Now + "')<=7";
                }
                if (period == "all")
                {
                    where = "";
                }
            }
            // Count(ID) goes through Scalar. A null result keeps sum at 0; otherwise its text is
            // parsed with int.Parse.
            object obj = Scalar("Count(ID)", where);
            if (obj != null)
            {
                sum = int.Parse(obj.ToString());
            }
            return sum;
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public IList<DotBBS.Model.Reply> GetList(string fields, string where)
        {
            return DotConvert.DataTableToList<DotBBS.Model.Reply>(dal.GetList(fields, where).Tables[0]);
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            // Paging arguments pass through unchanged, and the raw DataTable comes back.
            return dal.GetPageDataTable(pageIndex, pageSize, fields, conditions, orderField, isDesc);
        }
        /// <summary>
        /// 获取帖子回复数 
        /// </summary>
        public int GetCount(string where)
        {
            int count = 0;
            // A null result from Scalar leaves the count at 0.
            object obj = Scalar("count(1)", where);
            if (obj != null)
            {
                count = int.Parse(obj.ToString());
            }
            return count;
        }
        /// <summary>
        /// 获取版块帖子ID
        /// </summary>
        public string GetTopicIDs(string where)
        {
            string ids="";
            // Each matching row adds its TID and a comma, so rows with TIDs 4, 9 and 4 yield
            // "4,9,4" once the last comma is cut. No rows yield an empty string.
            DataTable dt = dal.GetList("TID",where).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    
                        ids = ids + dt.Rows[i]["TID"].ToString() + ",";
                    
                }
                ids = ids.Substring(0, ids.Length - 1);
            }
            return ids;
        }
	}
}
