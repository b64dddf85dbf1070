/*
 * Tracks who is currently on the site in an online table. CountOnline is called with the page
 * location: it identifies the visitor by session user name, or by a guest ID built from the client
 * IP. It then either updates that visitor's row with the new activity time and location or inserts
 * a new row. DeleteOnline removes rows that have been idle for at least the configured number of
 * minutes. Most other methods pass condition fragments and field lists straight to the data layer.
 */
using System;
using System.Collections.Generic;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;
using System.Web;

namespace DotBBS.Business
{
    /// <summary>
    /// 在线操作业务层
    /// </summary>
    public class OnlineBll
    {
        private OnlineDal dal = new OnlineDal();
        /// <summary>
        /// 用户操作，构造函数
        /// </summary>
        public OnlineBll() { }

        /// <summary>
        /// 判断一个指定条件的用户记录是否已经存在
        /// </summary>
        /// <param name="strWhere">待判断的条件</param>
        /// <returns>是否存在</returns>
        public bool Exists(string strWhere)
        {
            return dal.Exists(strWhere);
        }


        /// <summary>
        /// 增加一个新的用户信息
        /// </summary>
        /// <param name="model">用户的类实例</param>
        public void Add(Online model)
        {
            dal.Add(model);
        }


        /// <summary>
        /// 修改一个新的用户信息
        /// </summary>
        /// <param name="model">用户的类实例</param>
        public void Update(Online model,string where)
        {
            dal.Update(model,where);
        }


        /// <summary>
        /// 修改一个用户信息
        /// </summary>
        /// <param name="fieldValues">字段值</param>
        /// <param name="where">条件语句</param>
        public void Update(string fieldValues,string where)
        {
           dal.Update(fieldValues,where);
        }


        /// <summary>
        /// 删除在线记录
        /// </summary>
        /// <param name="where">条件语句</param>
        public void Delete(string where)
        {
            dal.Delete(where);
        }


        /// <summary>
        /// 根据条件返回一个在线实例
        /// </summary>
        /// <param name="where">条件语句</param>
        /// <returns>在线模型实例，如果不存在则返回空</returns>
        public Online  GetModel (string where)
        {
            return dal.GetModel(where);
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
        /// 查询数据库中有多少条记录
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>条数</returns>
        public int GetRecordCount(string strWhere)
        {
            return dal.GetRecordCount(strWhere);
        }

        /// <summary>
        /// 根据条件获取记录列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>列表</returns>
        public IList<Online> GetList(string fields, string where)
        {
            // Returns null when the data layer returns no DataSet; otherwise the first table is
            // converted to Online objects.
            if(dal.GetList(where) != null)
            {
               return DotConvert.DataTableToList<Online>(dal.GetList(where).Tables[0]);
            }
            else
            {
               return null;
            }
        }
        
        /// <summary>
        /// 以一个用户的特定字段以泛型列表的形式返回例表
        /// </summary>
        /// <param name="pageIndex">页索引</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="field">列名</param>
        /// <param name="where">条件语句</param>
        /// <returns>一个泛型列表</returns>
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            return dal.GetPageList<T>(pageIndex, pageSize, fields, conditions,orderField, isDesc);
        }


        /// <summary>
        /// 统计信息
        /// </summary>
        public void CountOnline(string locateType, int BigClassID, int SmallClassID)
        {
            string userIP = CommUtil.GetClientIP();
            // Guests are keyed by their IP with the dots removed, so an address a.b.c.d becomes
            // guest_abcd. A signed-in user replaces this with the DotBBS_User session value.
            string userID = "guest_" + userIP.Replace(".", "");

            if (DotSession.Exists("DotBBS_User"))
            {
                userID = DotSession.Read("DotBBS_User");
            }

            DateTime lastActiveTime = DateTime.Now;

            // Requires an active HTTP request, because the location is taken from
            // HttpContext.Current.
            string locateUrl = HttpContext.Current.Request.Url.ToString();

            // Single quotes are doubled because these values are placed inside quoted SQL literals
            // in the condition and field strings below.
            string safeUserID = userID == null ? null : userID.Replace("'", "''");
            string safeLocateType = locateType == null ? null : locateType.Replace("'", "''");
            string safeLocateUrl = locateUrl.Replace("'", "''");

            if (this.Exists("and UserID='" + safeUserID + "'"))
            {
                // The field list format built here is pairs separated by #, each written as
                // name|value. Text and dates are wrapped in single quotes, and the class IDs are
                // left bare.
                this.Update("LastActiveTime|'" + lastActiveTime.ToString() + "'#LocateType|'" + safeLocateType + "'#BigClassID|" + BigClassID + "#SmallClassID|" + SmallClassID + "#LocateUrl|'" + safeLocateUrl + "'", "and UserID='" + safeUserID + "'");
            }
            else
            {
                // The model receives the raw values, not the quote-doubled ones used in the string
                // conditions above.
                Online model = new Online();
                model.UserID = userID;
                model.LastActiveTime = lastActiveTime;
                model.IP = userIP;
                model.LocateType = locateType;
                model.BigClassID = BigClassID;
                model.SmallClassID = SmallClassID;
                model.LocateUrl = locateUrl;

                this.Add(model);

            }
        }

        /// <summary>
        /// 删除在线信息
        /// </summary>
        public void DeleteOnline()
        {
            ConfigBll configBll = new ConfigBll();
            // The idle limit defaults to 10 minutes and is replaced by Config.OnlineSep when the
            // cached configuration is available.
            int onlineSep = 10;
            Config config;

            if (configBll != null)
            {
                config = configBll.GetModel();
                if (config != null)
                {
                    onlineSep = config.OnlineSep;
                }
            }
            // 'n' is the minute interval of DateDiff, so with OnlineSep 10 a row last active 10 or
            // more minutes before now is deleted. The current time is inserted as text in the
            // server's date format.
            this.Delete("and DateDiff('n',lastActiveTime,'" + DateTime.Now + "')>=" + onlineSep);
        }
    }
}
