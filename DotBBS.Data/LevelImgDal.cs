/*
 * Reads and writes rows of the DotLevelImg table (LevelName, ScoreArea, Img, with ID read back) by
 * building SQL text and passing it to the db field's methods. Every method except Add takes a
 * where fragment appended after an always-true condition, so the caller decides which rows are
 * matched. An empty fragment matches every row. Text values go through EscapeLiteral before they
 * are quoted.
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
    /// 数据访问类:LevelImg
    /// </summary>
    public class LevelImgDal
    {
        /// <summary>
        /// Set from DBHelp.Create() as each LevelImgDal is constructed; every method below uses it.
        /// </summary>
        IDBHelp db = DBHelp.Create();
        public LevelImgDal()
        { }

        /// <summary>
        /// Doubles single quotes, e.g. 1'2 becomes 1''2, so the value stays inside its quotes; null
        /// is returned as null.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string where)
        {
            StringBuilder strSql = new StringBuilder();
            // where is appended after "1=1 ", so it should start with a connector, e.g. " and
            // ID=3".
            strSql.Append("select count(1) from DotLevelImg where 1=1 " + where);
            return db.IsExists(strSql.ToString());
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(DotBBS.Model.LevelImg model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DotLevelImg(");
            strSql.Append("LevelName,ScoreArea,Img");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append("'" + EscapeLiteral(model.LevelName) + "',");
            // ScoreArea is stored as quoted text, not as a number.
            strSql.Append("'" + EscapeLiteral(model.ScoreArea) + "',");
            strSql.Append("'" + EscapeLiteral(model.Img) + "'");
            strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(DotBBS.Model.LevelImg model, string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DotLevelImg set ");
            strSql.Append("LevelName='" + EscapeLiteral(model.LevelName) + "',");
            strSql.Append("ScoreArea='" + EscapeLiteral(model.ScoreArea) + "',");
            strSql.Append("Img='" + EscapeLiteral(model.Img) + "'");
            // The where fragment picks the rows to overwrite; with an empty fragment every row
            // receives these three values.
            strSql.Append(" where 1=1 " + where);
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(string where)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotLevelImg ");
            // An empty where deletes every row of DotLevelImg.
            strSql.Append(" where 1=1 " + where);
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public DotBBS.Model.LevelImg GetModel(string where)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" * ");
            strSql.Append(" from DotLevelImg ");
            strSql.Append(" where 1=1 " + where);
            DotBBS.Model.LevelImg model = new DotBBS.Model.LevelImg();
            DataSet ds = db.GetDataSet(strSql.ToString());
            // Only the first matching row is used, and its ID is parsed with int.Parse. LevelName
            // and ScoreArea are copied only when their text is non-empty, so a NULL or empty
            // column leaves the model's own value in place.
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.ID = int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
                if (ds.Tables[0].Rows[0]["LevelName"].ToString() != "")
                {
                    model.LevelName = ds.Tables[0].Rows[0]["LevelName"].ToString();
                }
                if (ds.Tables[0].Rows[0]["ScoreArea"].ToString() != "")
                {
                    model.ScoreArea = ds.Tables[0].Rows[0]["ScoreArea"].ToString();
                }
                model.Img = ds.Tables[0].Rows[0]["Img"].ToString();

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
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append(" FROM DotLevelImg ");
            // The where clause is added only when strWhere is not blank after Trim, so strWhere
            // must not be null. For example, "  " returns all rows and appends nothing.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where 1 > 0 " + strWhere);
            }
            return db.GetDataSet(strSql.ToString());
        }

        #endregion  BasicMethod
    }
}
