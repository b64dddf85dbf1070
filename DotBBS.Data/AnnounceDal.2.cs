/*
 * Reads and writes rows of the DotAnnounce table by building SQL text and passing it to the helper
 * held in the db field. Text values go through SqlText before they are placed inside quoted
 * literals, while integer IDs and the UpdateTime value are appended directly. GetModel maps the
 * first returned row onto a new Announce. GetList, GetRecordCount and GetPageList return data
 * sets, counts or typed pages, and append caller-written condition text after an always-true test.
 */
using System;
using System.Data;
using System.Text;
using DotBBS.Model;
using DotBBS.Common;
using System.Collections.Generic;
using DotBBS.Data.Factory;
namespace DotBBS.Data
{
    //Announce
    public class AnnounceDal
    {
        /// <summary>
        /// Each instance gets its helper from DBHelp.Create() when it is constructed, and every
        /// method below sends its statement through that helper.
        /// </summary>
        private IDBHelp db = DBHelp.Create();


        public AnnounceDal()
        { }
        #region  BasicMethod

        /// <summary>
        /// Doubles every apostrophe so the value stays inside a single-quoted SQL literal: O'Brien
        /// becomes O''Brien. Null becomes an empty string, so a null title is stored or searched as
        /// ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        public bool Exists(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from DotAnnounce");
            strSql.Append(" where ID=" + ID + " ");
            return db.IsExists(strSql.ToString());
        }

        public bool Exists(string title)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from DotAnnounce");
            // The title is matched exactly after escaping, and the result is true when the count
            // query finds at least one row, as judged by db.IsExists.
            strSql.Append(" where title='" + SqlText(title) + "' ");
            return db.IsExists(strSql.ToString());
        }

        public void Add(DotBBS.Model.Announce model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DotAnnounce(");
            // The column order here must match the order of the values appended below, one for
            // one.
            strSql.Append("Title,Writer,Content,UpdateTime");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append("'" + SqlText(model.Title) + "',");
            strSql.Append("'" + SqlText(model.Writer) + "',");
            strSql.Append("'" + SqlText(model.Content) + "',");
            // UpdateTime is written inside quotes in DateTime's default current-culture string
            // form, so the database must be able to read that form back as a date.
            strSql.Append("'" + model.UpdateTime + "'");
            strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
        }

        public void Update(DotBBS.Model.Announce model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DotAnnounce set ");
            strSql.Append("Title='" + SqlText(model.Title) + "',");
            strSql.Append("Writer='" + SqlText(model.Writer) + "',");
            strSql.Append("Content='" + SqlText(model.Content) + "',");
            strSql.Append("UpdateTime='" + model.UpdateTime + "'");
            // Only the row whose ID equals model.ID changes; an ID with no row changes nothing and
            // raises no error here.
            strSql.Append(" where ID=" + model.ID + "");
            db.ExecuteNonQuery(strSql.ToString());
        }

        public void Delete(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotAnnounce ");
            strSql.Append(" where ID=" + ID + "");
            db.ExecuteNonQuery(strSql.ToString());
        }

        public DotBBS.Model.Announce GetModel(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" [ID],[Title],[Writer],[Content],[UpdateTime] ");
            strSql.Append(" from DotAnnounce ");
            strSql.Append(" where ID=" + ID + "");
            DotBBS.Model.Announce model = new DotBBS.Model.Announce();
            DataSet ds = db.GetDataSet(strSql.ToString());
            // ID is copied from the argument rather than read from the row. When no row matches,
            // null is returned instead of this partly filled model.
            model.ID = ID;
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.Title = ds.Tables[0].Rows[0]["Title"].ToString();
                model.Writer = ds.Tables[0].Rows[0]["Writer"].ToString();
                model.Content = ds.Tables[0].Rows[0]["Content"].ToString();
                // An empty UpdateTime, such as a database null whose string form is empty, leaves
                // the model's default value in place instead of reaching DateTime.Parse.
                if (ds.Tables[0].Rows[0]["UpdateTime"].ToString() != "")
                {
                    model.UpdateTime = DateTime.Parse(ds.Tables[0].Rows[0]["UpdateTime"].ToString());
                }
                return model;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string topNum, string where)
        {
            StringBuilder strSql = new StringBuilder();
            // topNum is inserted as text, so "5" gives "select top 5 [ID],..."; an empty string
            // returns every matching row.
            if (topNum != "")
            {
                strSql.Append("select top " + topNum + " [ID],[Title],[Writer],[Content],[UpdateTime] ");
            }
            else
            {
                strSql.Append("select [ID],[Title],[Writer],[Content],[UpdateTime] ");
            }
            // The where text follows "1 > 0", so it must begin with a connector, for example " and
            // Writer='x'". Rows come back with the highest ID first.
            strSql.Append(" FROM DotAnnounce where 1 > 0 " + where + " order by ID desc");
            return db.GetDataSet(strSql.ToString());
        }

        public int GetRecordCount(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) ");
            strSql.Append(" FROM DotAnnounce where 1 > 0 " + strWhere);
            object obj = db.ExecuteScalar(strSql.ToString());
            // A null scalar result yields 0; otherwise the result's string form is parsed as an
            // int.
            if (obj != null)
            {
                return int.Parse(obj.ToString());
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            // Passes the paging arguments and the table name DotAnnounce to the helper, then
            // converts the returned table into a list of T through DotConvert.
            return DotConvert.DataTableToList<T>(db.GetPageDataTable(pageIndex, pageSize, fields, "DotAnnounce", conditions, orderField, isDesc));
        }


        #endregion  BasicMethod
    }
}
