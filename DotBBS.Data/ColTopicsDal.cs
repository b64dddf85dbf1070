/*
 * Reads and writes rows of the DotColTopics table, each pairing a UserID with a TID and an
 * AddTime, by building SQL text and running it through the IDBHelp instance held in db. Most
 * methods take a where fragment that is appended after an always-true condition, so callers pass
 * text starting with and/or, such as " and TID=3", and an empty fragment matches every row. Text
 * values pass through EscapeQuotes before being quoted, while numbers and times are concatenated
 * as their ToString forms. GetModel maps the first returned row back to a ColTopics, or returns
 * null when nothing matches.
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

    public class ColTopicsDal
    {
        /// <summary>
        /// Created from DBHelp.Create with each instance, and every query in the class runs through
        /// it.
        /// </summary>
        IDBHelp db = DBHelp.Create();
        public ColTopicsDal() { }

        /// <summary>
        /// Doubles each single quote so the value can sit between quotes in SQL text, e.g. it's
        /// becomes it''s; null stays null, and concatenating null into the statement gives an empty
        /// literal ''.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 扩展方法

        /// <summary>
        /// The where text follows "where 1=1 ", e.g. " and UserID='u1' and TID=7"; the count query
        /// is handed to db.IsExists, whose answer is returned.
        /// </summary>
        public bool Exists(string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from DotColTopics where 1=1 " + where);
            return db.IsExists(strSql.ToString());
        }

        /// <summary>
        /// The value order below must match this column list: UserID quoted and escaped, TID bare,
        /// AddTime quoted in its ToString form; ID is not written.
        /// </summary>
        public void Add(ColTopics model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DotColTopics(");
            strSql.Append("UserID,TID,AddTime");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append("'" + EscapeQuotes(model.UserID) + "',");
            strSql.Append("" + model.TID + ",");
            strSql.Append("'" + model.AddTime+"'");
            strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// Overwrites all three columns on every row matching where; with an empty where that is
        /// every row of the table.
        /// </summary>
        public void Update(ColTopics model, string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DotColTopics set ");
            strSql.Append("UserID='" + EscapeQuotes(model.UserID) + "',");
            strSql.Append("TID=" + model.TID + ",");
            strSql.Append("AddTime='" + model.AddTime + "'");
            strSql.Append(" where 1=1 " + where + "");
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// fieldValues holds Column|Value pairs joined by #, e.g. "TID|5#UserID|'u1'" becomes
        /// "update [DotColTopics] set TID=5,UserID='u1' where 1&gt;0 " followed by where.
        /// </summary>
        public void Update(string fieldValues, string where)
        {
            string sSet = "";
            if (fieldValues != "")
            {
                // Ensuring a trailing # splits the last pair like the others, and the empty entry
                // left after it is skipped below; a null fieldValues passes the check above and
                // throws here.
                if (fieldValues.Substring(fieldValues.Length - 1) != "#")
                {
                    fieldValues = fieldValues + "#";
                }
                string[] arrFieldValue = fieldValues.Split('#');
                for (int j = 0; j < arrFieldValue.Length; j++)
                {
                    if (arrFieldValue[j] != "")
                    {
                        // Only the first two |-separated parts are used, verbatim, so text values
                        // must carry their own quotes; an entry without | throws
                        // IndexOutOfRangeException.
                        sSet = sSet + arrFieldValue[j].Split('|')[0] + "=" + arrFieldValue[j].Split('|')[1] + ",";
                    }
                }
            }
            if (sSet != "")
            {
                // Drops the comma after the last assignment.
                sSet = sSet.Substring(0, sSet.Length - 1);
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update [DotColTopics] set ");
            strSql.Append(sSet);
            strSql.Append(" where 1>0 " + where);
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// Removes every row matching where; an empty where removes all rows.
        /// </summary>
        public void Delete(string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotColTopics ");
            strSql.Append(" where 1=1 " + where);
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// Only the first row is mapped when several match. ID and TID go through int.Parse, so
        /// empty or non-numeric text throws, while an empty AddTime (a database NULL reads as "")
        /// leaves the model's default.
        /// </summary>
        public ColTopics GetModel(string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" [ID],[UserID],[TID],[AddTime] ");
            strSql.Append(" from DotColTopics ");
            strSql.Append(" where 1=1 " + where);
            ColTopics model = new ColTopics();
            DataSet ds = db.GetDataSet(strSql.ToString());
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.ID = int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
                model.UserID = ds.Tables[0].Rows[0]["UserID"].ToString();
                model.TID = int.Parse(ds.Tables[0].Rows[0]["TID"].ToString());
                if (ds.Tables[0].Rows[0]["AddTime"].ToString() != "")
                {
                    model.AddTime = DateTime.Parse(ds.Tables[0].Rows[0]["AddTime"].ToString());
                }
                return model;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// fields is placed verbatim after select, e.g. "TID", and the result of db.GetList is
        /// returned unchanged.
        /// </summary>
        public IList<string> GetFieldValues(string fields, string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + fields + " from [DotColTopics] where 1>0 " + where);
            return db.GetList(strSql.ToString());
        }

        /// <summary>
        /// A blank where adds no where clause at all, but a non-blank one still needs a leading
        /// and/or; a null where throws on Trim.
        /// </summary>
        public DataSet GetList(string fields, string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + fields + " ");
            strSql.Append(" FROM DotColTopics ");
            if (where.Trim() != "")
            {
                strSql.Append(" where 1=1 " + where);
            }
            return db.GetDataSet(strSql.ToString());
        }

        /// <summary>
        /// A null scalar gives 0; otherwise its text is parsed, so a count of 12 returns 12.
        /// </summary>
        public int GetRecordCount(string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) ");
            strSql.Append(" FROM DotColTopics where 1 > 0 " + where);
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
        /// Supplies the table name DotColTopics and passes everything else unchanged to
        /// db.GetPageDataTable.
        /// </summary>
        public System.Data.DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            return db.GetPageDataTable(pageIndex, pageSize, fields, "DotColTopics", conditions, orderField, isDesc);
        }
        #endregion
    }
}
