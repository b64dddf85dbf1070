/*
 * Business layer for replies that passes models, field lists and condition fragments to the reply
 * data layer. On top of that it builds counts. GetReplyCount turns a period name into a
 * day-difference condition suited to the configured database, and GetCount counts rows for any
 * condition. GetTopicIDs joins the TID column of matching rows into a comma-separated string. The
 * counts come from Scalar, and a null result becomes 0.
 */
using System;
using System.Data;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;
using System.Collections.Generic;

namespace DotBBS.Business
{
    /// <summary>
    /// 回复业务层
    /// </summary>
    public class ReplyBll
    {
        private ReplyDal dal = new ReplyDal();
        /// <summary>
        /// 回复、构造函数
        /// </summary>
        public ReplyBll() { }

        /// <summary>
        /// 判断一个指定回复是否已经存在
        /// </summary>
        /// <param name="strWhere">待判断的回复内容</param>
        /// <returns>是否存在</returns>
        public bool Exists(string strWhere)
        {
            return dal.Exists(strWhere);
        }


        /// <summary>
        /// 增加一个新的回复信息
        /// </summary>
        /// <param name="model">回复的类实例</param>
        public void Add(Reply model)
        {
            dal.Add(model);
        }


        /// <summary>
        /// 修改一个回复信息
        /// </summary>
        /// <param name="model">回复的类实例</param>
        public void Update(Reply model)
        {
            dal.Update(model);
        }


        /// <summary>
        /// 修改回复信息
        /// </summary>
        /// <param name="fieldValues">字段值语句</param>
        /// <param name="where">条件语句</param>
        public void Update(string fieldValues,string where)
        {
            dal.Update(fieldValues,where);
        }


        /// <summary>
        /// 删除一个回复
        /// </summary>
        /// <param name="ID">回复ID</param>
        public void Delete(int ID)
        {
          dal.Delete(ID);
        }


        /// <summary>
        /// 删除一个回复
        /// </summary>
        /// <param name="where">条件语句</param>
        public void Delete(string where)
        {
            dal.Delete(where);
        }


        /// <summary>
        /// 根据ID返回一个回复实例
        /// </summary>
        /// <param name="ID">回复ID</param>
        /// <returns>回复模型实例，如果不存在则返回空</returns>
        public Reply GetModel (int ID)
        {
           return dal.GetModel(ID);
        }


        /// <summary>
        /// 以一个帖子的回复特定字段以泛型列表的形式返回例表
        /// </summary>
        /// <param name="where">条件语句</param>
        /// <returns>泛型列表</returns>
        public IList<string> GetFieldValues(string fields,string where)
        {
          return dal.GetFieldValues(fields,where);
        }


        /// <summary>
        /// 以一个帖子的回复特定字段以泛型列表的形式返回例表
        /// </summary>
        /// <param name="where">条件语句</param>
        /// <returns>泛型列表</returns>
        public IList<string> GetFieldValues(string top,string fields, string where)
        {
            return dal.GetFieldValues(top,fields, where);
        }


        /// <summary>
        /// 得到一个回复的聚合函数
        /// </summary>
        /// <param name="field">字段或聚合函数</param>
        /// <param name="where">条件语句</param>
        /// <returns></returns>
        public object Scalar(string field,string where)
        {
            return dal.Scalar(field,where);
        }

        /// <summary>
        /// 获取回帖数信息
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        public int GetReplyCount(string period)
        {
            int res = 0;

            // A DBType of "2" uses the unquoted d datepart of SQL Server DATEDIFF; any other value
            // uses the quoted 'd' form used by Access.
            string where = "";
            //SQL Server 的日期部分不加引号, Access 为 'd'
            string datePart = DotConfig.GetAppSettingsValue("DBType").Trim() == "2" ? "d" : "'d'";

            // datediff counts the day boundaries crossed. A reply added at 23:00 yesterday and
            // read at 01:00 today gives 1, so it falls under yesterday, not today.
            if (period == "today")
            {
                where = "and datediff(" + datePart + ",AddTime,'" + DateTime.Now + "')=0";
            }
            if (period == "yesterday")
            {
                where = "and datediff(" + datePart + ",AddTime,'" + DateTime.Now + "')=1";
            }
            // The week condition keeps differences 0 through 7, which spans eight calendar days
            // including today.
            if (period == "week")
            {
                where = "and datediff(" + datePart + ",AddTime,'" + DateTime.Now + "')<=7";
            }
            // "all", like any unrecognised or null period, leaves the condition empty, so every
            // reply is counted.
            if (period == "all")
            {
                where = "";
            }

            // Count(ID) is passed as the field to Scalar. A null result leaves the count at 0;
            // otherwise its text is parsed as an integer.
            object obj = Scalar("Count(ID)", where);

            if (obj != null)
            {
                res = int.Parse(obj.ToString());
            }

            return res;
        }

        /// <summary>
        /// 根据条件获取记录列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>列表</returns>
        public IList<Reply> GetList(string fields, string where)
        {
            return DotConvert.DataTableToList<Reply>(dal.GetList(fields,where).Tables[0]);
        }
        
        
        /// <summary>
        /// 查到的结果的DataTable,请记得用完后把它设置为空，以便垃圾回收
        /// </summary>
        /// <param name="pageIndex">页索引</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="fields">字段</param>
        /// <param name="conditions">条件</param>
        /// <param name="orderField">排序字段</param>
        /// <param name="isDesc">升降</param>
        /// <returns>一个列表</returns>
        public DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            // Returns the DataTable itself rather than a typed list, which leaves column access to
            // the caller.
            return dal.GetPageDataTable(pageIndex,pageSize,fields,conditions,orderField,isDesc);
        }


        /// <summary>
        /// 获取一个帖子内容回复数
        /// </summary>
        /// <param name="where">条件语句</param>
        /// <returns>一个整型</returns>
        public int GetCount(string where)
        {
            int result = 0;
            // count(1) counts the matching rows; a null scalar returns 0.
            object obj = Scalar("count(1)", where);
            if (obj != null)
            {
                result = int.Parse(obj.ToString());
            }
            return result;
        }

        /// <summary>
        /// 获取一个版块的帖子Id集
        /// </summary>
        public string GetTopicIDs(string where)
        {
            string topicIDs = "";
            // Only the TID column is requested. Each row contributes its value even if it repeats,
            // so rows with TIDs 3, 5 and 5 give "3,5,5".
            DataTable Tb = dal.GetList("TID", where).Tables[0];
            if (Tb != null && Tb.Rows.Count > 0)
            {
                for (int i = 0; i < Tb.Rows.Count; i++)
                {
                    topicIDs += Tb.Rows[i]["TID"].ToString() + ",";
                }

                // Drops the trailing comma. This runs only when at least one row was added, so an
                // empty result stays an empty string.
                topicIDs = topicIDs.Substring(0, topicIDs.Length - 1);
            }
            return topicIDs;
        }
    }
}
