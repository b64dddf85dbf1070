/*
 * Maintains the DotLink table, whose rows carry Type, LText, Pic, Url and UpdateTime, by building
 * SQL strings and running them through the db helper. Single-row reads, writes and deletes key on
 * the integer ID, while the list and count methods take filter text written by the caller. Text
 * columns pass through EscapeQuotes before being quoted. GetModel maps a row back to a Link, and
 * GetPageList turns a page from db.GetPageDataTable into a typed list with
 * Common.DotConvert.DataTableToList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using DotBBS.Data.Factory;
using DotBBS.Model;

namespace DotBBS.Data
{

    public class LinkDal
    {
        /// <summary>
        /// Created once per LinkDal instance; all SQL below runs through it.
        /// </summary>
        IDBHelp db = DBHelp.Create();

        #region 构造函数
            public LinkDal()
            { }
        #endregion

        /// <summary>
        /// Doubles single quotes for use inside a quoted literal, e.g. a'b becomes a''b; null is
        /// returned as null and concatenates as an empty string.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 扩展方法

        /// <summary>
        /// Because ID is an int, the appended text is always a plain number.
        /// </summary>
        public bool Exists(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from DotLink where ID=" + ID + "");
            return db.IsExists(strSql.ToString());
        }

        /// <summary>
        /// The values must follow the column order Type, LText, Pic, Url, UpdateTime; no ID is
        /// supplied.
        /// </summary>
        public void Add(Link model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DotLink(");
            strSql.Append("Type,LText,Pic,Url,UpdateTime");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append("'" + EscapeQuotes(model.Type) + "',");
            strSql.Append("'" + EscapeQuotes(model.LText) + "',");
            strSql.Append("'" + EscapeQuotes(model.Pic) + "',");
            strSql.Append("'" + EscapeQuotes(model.Url) + "',");
            strSql.Append("'" + model.UpdateTime + "'");
            strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// Rewrites every column except ID on rows whose ID equals model.ID; if no row has that ID,
        /// nothing changes.
        /// </summary>
        public void Update(Link model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DotLink set ");
            strSql.Append("Type='" + EscapeQuotes(model.Type) + "',");
            strSql.Append("LText='" + EscapeQuotes(model.LText) + "',");
            strSql.Append("Pic='" + EscapeQuotes(model.Pic) + "',");
            strSql.Append("Url='" + EscapeQuotes(model.Url) + "',");
            strSql.Append("UpdateTime='" + model.UpdateTime + "'");
            strSql.Append(" where ID=" + model.ID + "");
            db.ExecuteNonQuery(strSql.ToString());

        }

        public void Delete(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotLink ");
            strSql.Append(" where ID=" + ID);
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// model.ID is set before the row check, yet a missing row still returns null rather than
        /// the partly filled object. An empty UpdateTime (a database NULL reads as "") keeps its
        /// default.
        /// </summary>
        public Link GetModel(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" [ID],[Type],[LText],[Pic],[Url],[UpdateTime] ");
            strSql.Append(" from DotLink ");
            strSql.Append(" where ID=" + ID);
            Link model = new Link();
            DataSet ds = db.GetDataSet(strSql.ToString());
            model.ID = ID;
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.Type = ds.Tables[0].Rows[0]["Type"].ToString();
                model.LText = ds.Tables[0].Rows[0]["LText"].ToString();
                model.Pic = ds.Tables[0].Rows[0]["Pic"].ToString();
                model.Url = ds.Tables[0].Rows[0]["Url"].ToString();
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
        /// Here strWhere is a bare condition such as "Type='1'", because it follows "where "
        /// directly, while the overload below expects a leading and/or. A blank strWhere means no
        /// filter, and null throws on Trim.
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select [ID],[Type],[LText],[Pic],[Url],[UpdateTime] ");
            strSql.Append(" FROM DotLink ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return db.GetDataSet(strSql.ToString());
        }

        /// <summary>
        /// A non-empty top becomes a row limit, e.g. "5" gives "select top 5 [ID],...", and an
        /// empty one selects every row. A non-blank strWhere follows "where 1=1 ", so it must start
        /// with and/or, e.g. " and Type='1'".
        /// </summary>
        public DataSet GetList(string top, string strWhere)
        {
            string sTop = "";
            if (top != "")
            {
                sTop = "top " + top;
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + sTop + " [ID],[Type],[LText],[Pic],[Url],[UpdateTime] ");
            strSql.Append(" FROM DotLink ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where 1=1 " + strWhere);
            }
            return db.GetDataSet(strSql.ToString());
        }

        /// <summary>
        /// Returns 0 when the scalar is null and otherwise parses its text; strWhere must be empty
        /// or begin with and/or.
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) ");
            strSql.Append(" FROM DotLink where 1 > 0 " + strWhere);

            object obj = db.ExecuteScalar(strSql.ToString());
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
        /// The page table that db.GetPageDataTable returns for DotLink is passed to
        /// Common.DotConvert.DataTableToList&lt;T&gt;, and that list is returned; fields,
        /// conditions and orderField pass through unchanged.
        /// </summary>
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            return Common.DotConvert.DataTableToList<T>(db.GetPageDataTable(pageIndex, pageSize, fields, "DotLink", conditions, orderField, isDesc));
        }
        #endregion
    }
}
