/*
 * Reads and writes rows of the DotAd table by building SQL text and passing it to the db field's
 * methods (IsExists, ExecuteNonQuery, GetDataSet, ExecuteScalar, GetPageDataTable). String values
 * from the Ad model go through EscapeLiteral before they are quoted. Integers and caller-supplied
 * where fragments are appended as given. Single-row reads map the first result row onto a new Ad.
 * GetPageList turns one page of rows into a typed list through DotConvert.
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
    /// 数据访问类:Ad
    /// </summary>
    public class AdDal
    {
        /// <summary>
        /// Assigned from DBHelp.Create() each time an AdDal is constructed, before the empty
        /// constructor body runs, so every instance holds its own value and every query below goes
        /// through it.
        /// </summary>
        IDBHelp db = DBHelp.Create();
        public AdDal()
        { }

        /// <summary>
        /// Doubles every single quote so that a value stays inside the surrounding '...' literal,
        /// e.g. O'Neil becomes O''Neil. Null comes back as null, and concatenating null into the
        /// SQL adds empty text, giving ''.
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
            // ID is an int, so its text is appended unquoted, e.g. ID 7 gives "select count(1)
            // from DotAd where ID=7". The query text goes to IsExists, whose result is returned
            // unchanged.
            strSql.Append("select count(1) from DotAd where ID=" + ID + "");
            return db.IsExists(strSql.ToString());
        }

        public bool Exists(string name)
        {
            StringBuilder strSql = new StringBuilder();
            // Matches the exact AdName after escaping, so a name that contains a quote still
            // compares as one literal.
            strSql.Append("select count(1) from DotAd where AdName='" + EscapeLiteral(name) + "'");
            return db.IsExists(strSql.ToString());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(DotBBS.Model.Ad model)
        {
            StringBuilder strSql = new StringBuilder();
            // The column list and the values appended after it must stay in the same order and
            // count (six each). Adding a column means adding a name here and a value below.
            strSql.Append("insert into DotAd(");
            strSql.Append("AdName,AdType,AdText,AdPic,AdUrl,UpdateTime");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append("'" + EscapeLiteral(model.AdName) + "',");
            strSql.Append("'" + EscapeLiteral(model.ADType) + "',");
            strSql.Append("'" + EscapeLiteral(model.AdText) + "',");
            strSql.Append("'" + EscapeLiteral(model.AdPic) + "',");
            strSql.Append("'" + EscapeLiteral(model.AdUrl) + "',");
            // UpdateTime is written as its default ToString text, whose format follows the current
            // culture, inside quotes.
            strSql.Append("'" + model.UpdateTime + "'");
            strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(DotBBS.Model.Ad model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DotAd set ");
            strSql.Append("AdName='" + EscapeLiteral(model.AdName) + "',");
            strSql.Append("AdType='" + EscapeLiteral(model.ADType) + "',");
            strSql.Append("AdText='" + EscapeLiteral(model.AdText) + "',");
            strSql.Append("AdPic='" + EscapeLiteral(model.AdPic) + "',");
            strSql.Append("AdUrl='" + EscapeLiteral(model.AdUrl) + "',");
            strSql.Append("UpdateTime='" + model.UpdateTime + "'");
            // The row is chosen only by model.ID, so the model must carry the ID of an existing
            // row; with no match the statement changes nothing.
            strSql.Append(" where ID=" + model.ID + "");
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int ID)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotAd ");
            // Removes the rows whose ID equals this value; an ID that is not present affects none.
            strSql.Append(" where ID=" + ID);
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public DotBBS.Model.Ad GetModel(int ID)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" [ID],[AdName],[AdType],[AdText],[AdPic],[AdUrl],[UpdateTime] ");
            strSql.Append(" from DotAd ");
            strSql.Append(" where ID=" + ID);
            DotBBS.Model.Ad model = new DotBBS.Model.Ad();
            DataSet ds = db.GetDataSet(strSql.ToString());
            // ID is copied from the argument rather than from the row. The filled model is
            // returned only when a row came back; otherwise null is returned and this assignment
            // is discarded.
            model.ID = ID;
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.AdName = ds.Tables[0].Rows[0]["AdName"].ToString();
                model.ADType = ds.Tables[0].Rows[0]["AdType"].ToString();
                model.AdText = ds.Tables[0].Rows[0]["AdText"].ToString();
                model.AdPic = ds.Tables[0].Rows[0]["AdPic"].ToString();
                model.AdUrl = ds.Tables[0].Rows[0]["AdUrl"].ToString();
                // A NULL column yields "" from ToString, so this check leaves UpdateTime at the
                // model's default instead of letting DateTime.Parse throw on empty text.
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

        public DotBBS.Model.Ad GetModel(string where)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" [ID],[AdName],[AdType],[AdText],[AdPic],[AdUrl],[UpdateTime] ");
            strSql.Append(" from DotAd ");
            // The where argument follows "1=1 ", so it must start with a connector such as "and
            // ..." or be empty. Only the first returned row is mapped, and its ID is parsed with
            // int.Parse.
            strSql.Append(" where 1=1 " + where);
            DotBBS.Model.Ad model = new DotBBS.Model.Ad();
            DataSet ds = db.GetDataSet(strSql.ToString());
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.ID = int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
                model.AdName = ds.Tables[0].Rows[0]["AdName"].ToString();
                model.ADType = ds.Tables[0].Rows[0]["AdType"].ToString();
                model.AdText = ds.Tables[0].Rows[0]["AdText"].ToString();
                model.AdPic = ds.Tables[0].Rows[0]["AdPic"].ToString();
                model.AdUrl = ds.Tables[0].Rows[0]["AdUrl"].ToString();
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

        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select [ID],[AdName],[AdType],[AdText],[AdPic],[AdUrl],[UpdateTime] ");
            // "1 > 0" is always true, so strWhere narrows the result only when it begins with a
            // connector such as and. An empty string returns every row.
            strSql.Append(" FROM DotAd where 1 > 0 " + strWhere);
            return db.GetDataSet(strSql.ToString());
        }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) ");
            strSql.Append(" FROM DotAd where 1 > 0 " + strWhere);
            // A null scalar is read as 0. Any other value is turned into text and parsed, e.g. a
            // count of 12 returns 12.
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
            // The table name is fixed to DotAd, and the paging, field list, conditions and
            // ordering pass through unchanged. The returned DataTable is then mapped to items of T
            // by DotConvert.DataTableToList.
            DataTable dt = db.GetPageDataTable(pageIndex, pageSize, fields, "DotAd", conditions, orderField, isDesc);
            return DotConvert.DataTableToList<T>(dt);

        }

        #endregion  BasicMethod

    }
}
