/*
 * Maintains the DotOnline table, one row per visitor with a user id, last activity time, IP and
 * location fields, through an IDBHelp from DBHelp.Create(). Add and Update(model, where) put every
 * value straight into the SQL text: string fields pass through EscapeQuotes and are quoted, the
 * IDs are written as bare integers, and the time is quoted. All other methods take caller-written
 * fragments appended after "1=1" or "1>0", so a fragment begins with a connector like " and
 * UserID='x'". GetPageList turns a page DataTable from the helper into typed objects.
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

    public class OnlineDal
    {
        IDBHelp db = DBHelp.Create();

        #region 构造函数
        public OnlineDal()
        { }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal, e.g. it's becomes
        /// it''s; null stays null, and concatenating it between quotes yields the empty literal ''.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 扩展方法

        public bool Exists(string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from DotOnline where 1=1 " + where);
            return db.IsExists(strSql.ToString());
        }

        public void Add(Model.Online model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DotOnline(");
            strSql.Append("UserID,LastActiveTime,IP,LocateType,BigClassID,SmallClassID,LocateUrl");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append("'" + EscapeQuotes(model.UserID) + "',");
            // LastActiveTime is quoted in its default DateTime string form; BigClassID and
            // SmallClassID below are written as bare integers.
            strSql.Append("'" + model.LastActiveTime + "',");
            strSql.Append("'" + EscapeQuotes(model.IP) + "',");
            strSql.Append("'" + EscapeQuotes(model.LocateType) + "',");
            strSql.Append("" + model.BigClassID + ",");
            strSql.Append("" + model.SmallClassID + ",");
            strSql.Append("'" + EscapeQuotes(model.LocateUrl) + "'");
            strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
        }

        public void Update(Model.Online model, string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DotOnline set ");
            strSql.Append("UserID='" + EscapeQuotes(model.UserID) + "',");
            strSql.Append("LastActiveTime='" + model.LastActiveTime + "',");
            strSql.Append("IP='" + EscapeQuotes(model.IP) + "',");
            strSql.Append("LocateType='" + EscapeQuotes(model.LocateType) + "',");
            strSql.Append("BigClassID=" + model.BigClassID + ",");
            strSql.Append("SmallClassID=" + model.SmallClassID + ",");
            strSql.Append("LocateUrl='" + EscapeQuotes(model.LocateUrl) + "'");
            // The where fragment picks the rows; an empty one overwrites every online record.
            strSql.Append(" where 1=1 " + where + "");
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// Parses "Field|Value#Field|Value" into a SET list with values pasted unquoted, e.g.
        /// "BigClassID|3#SmallClassID|7" becomes "BigClassID=3,SmallClassID=7".
        /// </summary>
        public void Update(string fieldValues, string where)
        {
            string sSet = "";
            if (fieldValues != "")
            {
                if (fieldValues.Substring(fieldValues.Length - 1) != "#")
                {
                    fieldValues = fieldValues + "#";
                }
                string[] arrFieldValue = fieldValues.Split('#');
                for (int j = 0; j < arrFieldValue.Length; j++)
                {
                    // Entries with no '|' or with more than one are skipped instead of throwing,
                    // so a value that itself contains '|' is dropped.
                    if (arrFieldValue[j] != "" && arrFieldValue[j].IndexOf("|") > -1)
                    {
                        if (arrFieldValue[j].Split('|').Length == 2)
                        {
                            sSet = sSet + arrFieldValue[j].Split('|')[0] + "=" + arrFieldValue[j].Split('|')[1] + ",";
                        }
                    }
                }
            }
            if (sSet != "")
            {
                // Strips the trailing comma; if every entry was skipped, the SET list is empty
                // when the statement is sent.
                sSet = sSet.Substring(0, sSet.Length - 1);
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update [DotOnline] set ");
            strSql.Append(sSet);
            strSql.Append(" where 1>0 " + where);
            db.ExecuteNonQuery(strSql.ToString());
        }

        public void Delete(string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotOnline ");
            strSql.Append(" where 1=1 " + where);
            db.ExecuteNonQuery(strSql.ToString());
        }

        public Model.Online GetModel(string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            // All columns are selected, but only the ones mapped below are copied into the model.
            strSql.Append(" * ");
            strSql.Append(" from DotOnline ");
            strSql.Append(" where 1=1 " + where);
            Model.Online model = new Model.Online();
            DataSet ds = db.GetDataSet(strSql.ToString());
            // Only the first row is read; no match returns null.
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.UserID = ds.Tables[0].Rows[0]["UserID"].ToString();
                // These conversions have no empty check, so a NULL LastActiveTime, BigClassID or
                // SmallClassID arrives as "" and makes the parse throw FormatException.
                model.LastActiveTime = Convert.ToDateTime(ds.Tables[0].Rows[0]["LastActiveTime"].ToString());
                model.IP = ds.Tables[0].Rows[0]["IP"].ToString();
                model.LocateType = ds.Tables[0].Rows[0]["LocateType"].ToString();
                model.BigClassID = int.Parse(ds.Tables[0].Rows[0]["BigClassID"].ToString());
                model.SmallClassID = int.Parse(ds.Tables[0].Rows[0]["SmallClassID"].ToString());
                model.LocateUrl = ds.Tables[0].Rows[0]["LocateUrl"].ToString();
                return model;
            }
            else
            {
                return null;
            }
        }

        public IList<string> GetFieldValues(string fields, string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + fields + " from [DotOnline] where 1>0 " + where);
            return db.GetList(strSql.ToString());
        }

        public object Scalar(string field, string where)
        {
            StringBuilder strSql = new StringBuilder();
            // Returns the helper's scalar result for the expression, e.g. field "count(1)" with
            // where " and BigClassID=2".
            strSql.Append("select " + field + " from [DotOnline] where 1>0 " + where);
            return db.ExecuteScalar(strSql.ToString());
        }

        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            // "where 1=1" is always added, so an empty strWhere returns every row with all
            // columns.
            strSql.Append(" FROM DotOnline where 1=1 " + strWhere);
            return db.GetDataSet(strSql.ToString());
        }
        public int GetRecordCount(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) ");
            strSql.Append(" FROM DotOnline where 1=1 " + strWhere);
            object obj = db.ExecuteScalar(strSql.ToString());
            // A null scalar becomes 0.
            if (obj != null)
            {
                return int.Parse(obj.ToString());
            }
            else
            {
                return 0;
            }
        }

        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            // The helper pages, filters and sorts into a DataTable, which
            // DotConvert.DataTableToList turns into a list of T.
            return Common.DotConvert.DataTableToList<T>(db.GetPageDataTable(pageIndex, pageSize, fields, "DotOnline", conditions, orderField, isDesc));
        }
        #endregion
    }
}
