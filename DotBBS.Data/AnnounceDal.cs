/*
 * Reads and writes rows of the DotAnnounce table (Title, Writer, Content, UpdateTime, keyed by ID)
 * by building SQL text and passing it to the db field's methods. Text fields go through
 * EscapeLiteral before they are quoted, while IDs, top counts and where fragments are appended as
 * given. GetList returns rows with the highest ID first and takes an optional top limit.
 * GetPageList hands paging to GetPageDataTable and maps the page to T through DotConvert.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using DotBBS.Common;
using DotBBS.Model;
using DotBBS.Data.Factory;

namespace DotBBS.Data
{
    /// <summary>
    /// 数据访问类:Announce
    /// </summary>
    public class AnnounceDal
    {
        /// <summary>
        /// Set from DBHelp.Create() whenever an AnnounceDal is constructed; every method below
        /// sends its statement through it.
        /// </summary>
        IDBHelp db = DBHelp.Create();
        public AnnounceDal()
        { }

        /// <summary>
        /// Doubles single quotes, e.g. it's becomes it''s, so the value ends where the closing
        /// quote is appended. Null stays null and concatenates as empty text.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from DotAnnounce where ID=" + ID + "");
            return db.IsExists(strSql.ToString());
        }

        public bool Exists(string title)
        {
            StringBuilder strSql = new StringBuilder();
            // Compares the escaped title to the title column for an exact match.
            strSql.Append("select count(1) from DotAnnounce where title='" + EscapeLiteral(title) + "'");
            return db.IsExists(strSql.ToString());
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(DotBBS.Model.Announce model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DotAnnounce(");
            // The four columns named here map in order to the four values appended below. ID is
            // not listed, so this insert does not supply it.
            strSql.Append("Title,Writer,Content,UpdateTime");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append("'" + EscapeLiteral(model.Title) + "',");
            strSql.Append("'" + EscapeLiteral(model.Writer) + "',");
            strSql.Append("'" + EscapeLiteral(model.Content) + "',");
            // UpdateTime is quoted using its default ToString text, which depends on the current
            // culture.
            strSql.Append("'" + model.UpdateTime + "'");
            strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(DotBBS.Model.Announce model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DotAnnounce set ");
            strSql.Append("Title='" + EscapeLiteral(model.Title) + "',");
            strSql.Append("Writer='" + EscapeLiteral(model.Writer) + "',");
            strSql.Append("Content='" + EscapeLiteral(model.Content) + "',");
            strSql.Append("UpdateTime='" + model.UpdateTime + "'");
            // Only the rows with model.ID are changed, and every listed column is overwritten,
            // including Content and UpdateTime.
            strSql.Append(" where ID=" + model.ID + "");
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int ID)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotAnnounce ");
            strSql.Append(" where ID=" + ID);
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public DotBBS.Model.Announce GetModel(int ID)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" [ID],[Title],[Writer],[Content],[UpdateTime] ");
            strSql.Append(" from DotAnnounce ");
            strSql.Append(" where ID=" + ID);
            DotBBS.Model.Announce model = new DotBBS.Model.Announce();
            DataSet ds = db.GetDataSet(strSql.ToString());
            // The ID is taken from the argument. If no row comes back, the method returns null
            // instead of this partly filled model.
            model.ID = ID;
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.Title = ds.Tables[0].Rows[0]["Title"].ToString();
                model.Writer = ds.Tables[0].Rows[0]["Writer"].ToString();
                model.Content = ds.Tables[0].Rows[0]["Content"].ToString();
                // NULL comes back as "" from ToString, so UpdateTime keeps the model default
                // rather than failing in DateTime.Parse.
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
            // An empty topNum selects every matching row. Otherwise topNum is inserted unquoted,
            // e.g. "5" gives "select top 5 [ID],...".
            if (topNum != "")
            {
                strSql.Append("select top " + topNum + " [ID],[Title],[Writer],[Content],[UpdateTime] ");
            }
            else
            {
                strSql.Append("select [ID],[Title],[Writer],[Content],[UpdateTime] ");
            }
            // The where fragment follows "1 > 0 " and comes before "order by ID desc", so it must
            // start with a connector such as and and must not contain its own order by. Rows come
            // back with the highest ID first.
            strSql.Append(" FROM DotAnnounce where 1 > 0 " + where + " order by ID desc");
            return db.GetDataSet(strSql.ToString());
        }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) ");
            strSql.Append(" FROM DotAnnounce where 1 > 0 " + strWhere);
            // A null scalar gives 0; otherwise its text is parsed, e.g. a count of 3 returns 3.
            object obj = db.ExecuteScalar(strSql.ToString());
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }
        /// <summary>
        /// 分页获取数据列表
        /// </summary>

        public System.Collections.Generic.IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            // Paging uses the fixed table name DotAnnounce, and the other arguments pass through
            // unchanged. DotConvert.DataTableToList then maps the DataTable to a list of T.
            DataTable dt = db.GetPageDataTable(pageIndex, pageSize, fields, "DotAnnounce", conditions, orderField, isDesc);
            return DotConvert.DataTableToList<T>(dt);

        }

        #endregion  BasicMethod

    }
}
