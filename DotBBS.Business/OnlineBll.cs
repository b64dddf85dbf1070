/*
 * Tracks visitors on the site through an OnlineDal. CountOnline identifies the visitor from the
 * session user, or else from the client IP. It then updates that visitor's row or inserts a new
 * one with the current time, location and URL. DeleteOnline removes rows idle for at least the
 * configured number of minutes, writing the date difference in one of two SQL dialects chosen by
 * the DBType app setting. The other members pass conditions and models straight to the data layer.
 */
using System;
using System.Collections.Generic;
using System.Collections;


using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    public class OnlineBll
    {
        private DotBBS.Data.OnlineDal dal = new DotBBS.Data.OnlineDal();
        public OnlineBll()
        { }
        #region 原子方法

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
        public void Add(Online model)
        {

            dal.Add(model);

        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(Online model, string where)
        {

            dal.Update(model, where);

        }

        /// <summary>
        /// 更新一条数据-指定值
        /// </summary>
        public void Update(string fieldValues, string where)
        {

            dal.Update(fieldValues, where);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(string where)
        {

            dal.Delete( where);

        }

        /// <summary>
        /// 得到一个实体类
        /// </summary>
        public Online GetModel(string where)
        {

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
        /// 返回某一字段
        /// </summary>
        public object Scalar(string field, string where)
        {
            return dal.Scalar(field, where);
        }



        /// <summary>
        /// 根据条件获得数据列表
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            return dal.GetRecordCount(strWhere);
        }
        /// <summary>
        /// 得到数据列表
        /// </summary>
        public IList<Online> GetList(string fields, string where)
        {
            // Returns null when the data layer yields no DataSet; otherwise the first table
            // becomes a list of Online objects.
            if (dal.GetList(where) != null)
            {
                return DotConvert.DataTableToList<Online>(dal.GetList(where).Tables[0]);
            }
            return null;

        }
    

        #region 反射方式实现分页
        /// <summary>
        /// 分页获取实体列表
        /// </summary>
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            return dal.GetPageList<T>(pageIndex, pageSize,fields, conditions, orderField, isDesc);
        }
      
        #endregion
        #endregion

        #region 在线统计
        /// <summary>
        /// 在线统计
        /// </summary>
        public void CountOnline(string locateType, int BigClassID, int SmallClassID)
        {
            string UserIP = CommUtil.GetClientIP();

            string UserID = "guest_" + UserIP.Replace(".", "");
            if (DotSession.Exists("DotBBS_User"))
            {
                UserID = DotSession.Read("DotBBS_User");
            }

            System.DateTime LastActiveTime = System.DateTime.Now;

            string LocateUrl = System.Web.HttpContext.Current.Request.Url.ToString();

            // Doubling single quotes stops the ID from ending the quoted literal in the condition
            // strings below. The Add branch puts the unescaped ID into the model instead.
            string safeUserID = (UserID ?? "").Replace("'", "''");

            // Exists followed by Update or Add works as an upsert keyed by UserID, so a returning
            // visitor's row is refreshed rather than duplicated.
            if (Exists("and UserID='" + safeUserID + "'"))
            {
                // Fields are written as Name|value pairs joined by '#'. Text and time values are
                // wrapped in single quotes with inner quotes doubled; the class IDs are written
                // bare. The time is embedded with DateTime.ToString, so its format follows the
                // server culture.
                Update("LastActiveTime|'" + LastActiveTime.ToString() + "'#LocateType|'" + (locateType ?? "").Replace("'", "''") + "'#BigClassID|" + BigClassID + "#SmallClassID|" + SmallClassID + "#LocateUrl|'" + LocateUrl.Replace("'", "''") + "'", "and UserID='" + safeUserID + "'");
            }
            else
            {
                Online model = new Online();
                model.UserID = UserID;
                model.LastActiveTime = LastActiveTime;
                model.IP = UserIP;
                model.LocateType = locateType;
                model.BigClassID = BigClassID;
                model.SmallClassID = SmallClassID;
                model.LocateUrl = LocateUrl;

                Add(model);

            }


        }

        /// <summary>
        /// 移除掉线用户
        /// </summary>
        public void DeleteOnline()
        {
            ConfigBll bll = new ConfigBll();
            // Ten minutes is used when no config record is returned.
            int SepNum = 10;
            if (bll != null)
            {
                Config model = bll.GetModel();
                if (model != null)
                {
                    SepNum = model.OnlineSep;
                }
            }

            // DBType "1" selects the Access form DateDiff('n', ...) with a quoted interval; any
            // other value uses the SQL Server form DateDiff(n, ...). Both count minutes. Example:
            // with SepNum 10, a row last active 12 minutes ago gives 12 >= 10 and is deleted,
            // while one active 9 minutes ago stays.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                Delete("and DateDiff('n',lastActiveTime,'" + System.DateTime.Now + "')>=" + SepNum);
            }
            else
            {
                Delete("and DateDiff(n,lastActiveTime,'" + System.DateTime.Now + "')>=" + SepNum);
            }
        }

        #endregion


    }
}
