/*
 * Reads and writes rows of the DotBigClass table by building SQL text and handing it to the
 * IDBHelp this instance holds. String values go through SqlText and are then wrapped in single
 * quotes, while numbers and IDs are appended directly. Add and Update read the DBType app setting
 * on every call to decide how IsShow is written. GetModel maps one row to a BigClass or returns
 * null, and the Scalar and GetList methods append a caller-supplied condition after an always-true
 * "where 1>0".
 */
using System;
using System.Data;
using System.Text;
using DotBBS.Data.Factory;
using DotBBS.Model;
using DotBBS.Common;


namespace DotBBS.Data
{
    /// <summary>
    /// 数据访问类:BigClass
    /// </summary>
    public class BigClassDal
    {
        /// <summary>
        /// Every method sends its SQL through this helper; each BigClassDal gets its own from
        /// DBHelp.Create when constructed.
        /// </summary>
        private readonly IDBHelp db = DBHelp.Create();
        public BigClassDal()
        { }

        #region  BasicMethod

        /// <summary>
        /// 转义字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubling each single quote keeps the value inside the quoted literal, so O'Neil
            // becomes O''Neil; null is returned as null, and concatenating null yields an empty
            // string, so the column receives ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string BigClassName)
        {
            StringBuilder strSql = new StringBuilder();
            // The name is matched exactly inside a quoted literal, and the result is whatever
            // IsExists reports for this count query.
            strSql.Append("select count(1) from DotBigClass where BigClassName='" + SqlText(BigClassName) + "'");
            return db.IsExists(strSql.ToString());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(DotBBS.Model.BigClass model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DotBigClass(");
            strSql.Append("BigClassName,BigClassPos,Info,IsShow,BoardMasters");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append("'" + SqlText(model.BigClassName) + "',");
            // BigClassPos is an int and goes in unquoted; BigClassID is not in the column list, so
            // the insert never supplies it.
            strSql.Append("" + model.BigClassPos + ",");
            strSql.Append("'" + SqlText(model.Info) + "',");

            // With DBType 1, appending the bool writes the text True or False; any other setting
            // writes 1 or 0.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("" + model.IsShow + ",");
            }
            else
            {
                if (model.IsShow)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
            }
            strSql.Append("'" + SqlText(model.BoardMasters) + "'");
            strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
        }
        /// <summary>
        ///  根据一个对像执行更新一条数据
        /// </summary>
        public void Update(DotBBS.Model.BigClass model)
        {
            StringBuilder strSql = new StringBuilder();
            // Every column except BigClassID is overwritten from the model, and the where clause
            // on BigClassID picks the row; an ID with no match changes nothing.
            strSql.Append("update DotBigClass set ");
            strSql.Append("BigClassName='" + SqlText(model.BigClassName) + "',");
            strSql.Append("BigClassPos=" + model.BigClassPos + ",");
            strSql.Append("Info='" + SqlText(model.Info) + "',");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("IsShow=" + model.IsShow + ",");
            }
            else
            {
                if (model.IsShow)
                    strSql.Append("IsShow=1,");
                else
                    strSql.Append("IsShow=0,");
            }
            strSql.Append("BoardMasters='" + SqlText(model.BoardMasters) + "'");
            strSql.Append(" where BigClassID=" + model.BigClassID + "");
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int BigClassID)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotBigClass ");
            // Removes only the row whose BigClassID equals the argument.
            strSql.Append(" where BigClassID=" + BigClassID + "");
            db.ExecuteNonQuery(strSql.ToString());

        }


        /// <summary>
        /// 获得数据实体
        /// </summary>
        public DotBBS.Model.BigClass GetModel(int ID)
        {

            DotBBS.Model.BigClass model = new DotBBS.Model.BigClass();

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" [BigClassID],[BigClassName],[BigClassPos],[Info],[IsShow],[BoardMasters] ");
            strSql.Append(" from DotBigClass ");
            strSql.Append(" where BigClassID=" + ID + "");
            DataSet ds = db.GetDataSet(strSql.ToString());
            // A missing row gives null rather than an empty model, so callers must check for null.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Only BigClassID is guarded: an empty ID leaves the model's default. int.Parse
                // throws on an empty BigClassPos, and Convert.ToBoolean accepts only True or False
                // text in any case, so a bit column read as True works but an empty IsShow throws.
                if (ds.Tables[0].Rows[0]["BigClassID"].ToString() != "")
                {
                    model.BigClassID = int.Parse(ds.Tables[0].Rows[0]["BigClassID"].ToString());
                }
                model.BigClassName = ds.Tables[0].Rows[0]["BigClassName"].ToString();
                model.BigClassPos = int.Parse(ds.Tables[0].Rows[0]["BigClassPos"].ToString());
                model.Info = ds.Tables[0].Rows[0]["Info"].ToString();
                model.IsShow = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsShow"].ToString());
                model.BoardMasters = ds.Tables[0].Rows[0]["BoardMasters"].ToString();

                return model;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 返回第一行第一列
        /// </summary>
        public object Scalar(string field, string where)
        {
            StringBuilder strSql = new StringBuilder();
            // Because 1>0 is always true the where text can start with and, e.g. field count(1)
            // and where " and IsShow=1" give select count(1) from [DotBigClass] where 1>0 and
            // IsShow=1; only the first column of the first row comes back.
            strSql.Append("select " + field + " from [DotBigClass] where 1>0 " + where);
            return db.ExecuteScalar(strSql.ToString());
        }

        /// <summary>
        /// 返回第一行第一列
        /// </summary>
        public object Scalar(string topN, string field, string where)
        {
            StringBuilder strSql = new StringBuilder();
            // topN is placed after top as written, e.g. "1" with field BigClassName returns a
            // single name; the where text follows the same and-prefixed rule.
            strSql.Append("select top " + topN + " " + field + " from [DotBigClass] where 1>0 " + where);
            return db.ExecuteScalar(strSql.ToString());
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select [BigClassID],[BigClassName],[BigClassPos],[Info],[IsShow],[BoardMasters] ");
            strSql.Append(" FROM DotBigClass ");
            // An empty or blank condition returns every row; a null strWhere throws
            // NullReferenceException at Trim.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where 1 > 0 " + strWhere);
            }
            return db.GetDataSet(strSql.ToString());
        }
        #endregion  BasicMethod
    }
}
