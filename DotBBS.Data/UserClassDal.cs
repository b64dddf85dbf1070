/*
 * Maps rows of DotUserClass to UserClass models by composing SQL strings and running them through
 * an IDBHelp created per instance. Add and Update read the DBType app setting on each call to
 * choose how the IsDefault flag is written. ucName is quote-escaped by SqlText, and ucID is
 * appended as a bare number. GetModel returns null when no row matches, and GetList appends the
 * caller's condition after an always-true where 1>0.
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
    /// 数据访问类:UserClass
    /// </summary>
    public class UserClassDal
    {
        private readonly IDBHelp db = DBHelp.Create();
        public UserClassDal()
        { }

        /// <summary>
        /// 转义字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Each ' becomes '' so the name stays inside its quoted literal; null stays null and
            // is then concatenated as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(DotBBS.Model.UserClass model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DotUserClass(");
            strSql.Append("ucName,IsDefault");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append("'" + SqlText(model.ucName) + "',");
            // DBType 1 appends the bool as True or False; any other setting appends 1 or 0. ucID
            // is not in the insert column list.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("" + model.IsDefault + "");
            }
            else
            {
                if (model.IsDefault)
                    strSql.Append("1");
                else
                    strSql.Append("0");
            }
            strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        ///  根据一个对像执行更新一条数据
        /// </summary>
        public void Update(DotBBS.Model.UserClass model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DotUserClass set ");
            // Both ucName and IsDefault are rewritten, and the model's ucID selects the row.
            strSql.Append("ucName='" + SqlText(model.ucName) + "',");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("IsDefault=" + model.IsDefault + "");
            }
            else
            {
                if (model.IsDefault)
                    strSql.Append("IsDefault=1");
                else
                    strSql.Append("IsDefault=0");
            }
            strSql.Append(" where ucID=" + model.ucID + "");
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int ID)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotUserClass ");
            // Deletes only the DotUserClass row with this ucID.
            strSql.Append(" where ucID=" + ID + "");
            db.ExecuteNonQuery(strSql.ToString());

        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        public DotBBS.Model.UserClass GetModel(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" [ucID],[ucName],[IsDefault] ");
            strSql.Append(" from DotUserClass ");
            strSql.Append(" where ucID=" + ID + "");
            DotBBS.Model.UserClass model = new DotBBS.Model.UserClass();
            DataSet ds = db.GetDataSet(strSql.ToString());
            // No row gives null. An empty ucID leaves the model's default, and IsDefault must read
            // as True or False text, or Convert.ToBoolean throws FormatException.
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows[0]["ucID"].ToString() != "")
                {
                    model.ucID = int.Parse(ds.Tables[0].Rows[0]["ucID"].ToString());
                }
                model.ucName = ds.Tables[0].Rows[0]["ucName"].ToString();
                model.IsDefault = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsDefault"].ToString());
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
            strSql.Append("select [ucID],[ucName],[IsDefault] ");
            strSql.Append(" FROM DotUserClass ");
            // A blank condition returns all rows; otherwise it should begin with and, e.g. " and
            // IsDefault=1" lists only the default classes.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where 1>0 " + strWhere);
            }
            return db.GetDataSet(strSql.ToString());
        }
    }
}
