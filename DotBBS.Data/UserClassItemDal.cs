/*
 * Stores and loads DotUserClassItem rows, each tied to a user class through ucID, by concatenating
 * SQL text and executing it through an IDBHelp created per instance. The text columns uiName and
 * uiArea pass through SqlText and sit in single quotes, while ucID and uiID are written as bare
 * numbers. Rows can be removed one at a time by uiID or all together by ucID. GetModel returns
 * null for a missing row, and GetList filters with a caller-supplied condition after where 1>0.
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
    /// 数据访问类:UserClassItem
    /// </summary>
    public class UserClassItemDal
    {
        private readonly IDBHelp db = DBHelp.Create();
        public UserClassItemDal()
        { }

        /// <summary>
        /// 转义字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Each ' is doubled so O'Neil is stored as O''Neil; null passes through and then
            // concatenates as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string name)
        {
            StringBuilder strSql = new StringBuilder();
            // The check is by uiName alone, across all ucID values, so the same name under two
            // different user classes still counts as existing.
            strSql.Append("select count(1) from DotUserClassItem where uiName='" + SqlText(name) + "'");
            return db.IsExists(strSql.ToString());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(DotBBS.Model.UserClassItem model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DotUserClassItem(");
            strSql.Append("ucID,uiName,uiArea");
            strSql.Append(")");
            strSql.Append(" values (");
            // uiID is left out of the insert, and ucID goes in unquoted.
            strSql.Append("" + model.ucID + ",");
            strSql.Append("'" + SqlText(model.uiName) + "',");
            strSql.Append("'" + SqlText(model.uiArea) + "'");
            strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
        }
        /// <summary>
        ///  根据一个对像执行更新一条数据
        /// </summary>
        public void Update(DotBBS.Model.UserClassItem model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DotUserClassItem set ");
            // All three columns, ucID included, are rewritten, so an update can move an item to
            // another user class; the row is chosen by uiID.
            strSql.Append("ucID=" + model.ucID + ",");
            strSql.Append("uiName='" + SqlText(model.uiName) + "',");
            strSql.Append("uiArea='" + SqlText(model.uiArea) + "'");
            strSql.Append(" where uiID=" + model.uiID + "");
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int ID)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotUserClassItem ");
            strSql.Append(" where uiID=" + ID + "");
            db.ExecuteNonQuery(strSql.ToString());

        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void DeleteByUcID(int ucID)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotUserClassItem ");
            // Removes every item whose ucID matches, whether that is zero, one or many rows.
            strSql.Append(" where ucID=" + ucID + "");
            db.ExecuteNonQuery(strSql.ToString());

        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        public DotBBS.Model.UserClassItem GetModel(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" [uiID],[ucID],[uiName],[uiArea] ");
            strSql.Append(" from DotUserClassItem ");
            strSql.Append(" where uiID=" + ID + "");
            DotBBS.Model.UserClassItem model = new DotBBS.Model.UserClassItem();
            DataSet ds = db.GetDataSet(strSql.ToString());
            // No row gives null. uiID and ucID are parsed only when their text is non-empty, so a
            // null ucID leaves the model's default, while a null uiName or uiArea becomes an empty
            // string through ToString.
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows[0]["uiID"].ToString() != "")
                {
                    model.uiID = int.Parse(ds.Tables[0].Rows[0]["uiID"].ToString());
                }
                if (ds.Tables[0].Rows[0]["ucID"].ToString() != "")
                {
                    model.ucID = int.Parse(ds.Tables[0].Rows[0]["ucID"].ToString());
                }
                model.uiName = ds.Tables[0].Rows[0]["uiName"].ToString();
                model.uiArea = ds.Tables[0].Rows[0]["uiArea"].ToString();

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
            strSql.Append("select [uiID],[ucID],[uiName],[uiArea] ");
            strSql.Append(" FROM DotUserClassItem ");
            // A blank condition returns all items; e.g. " and ucID=3" lists the items of user
            // class 3, and a null strWhere throws at Trim.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where 1 > 0 " + strWhere);
            }
            return db.GetDataSet(strSql.ToString());
        }

    }
}
