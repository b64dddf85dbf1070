/*
 * Reads and writes DotReply rows through an IDBHelp from DBHelp.Create(). Each row holds a topic
 * id, author, content, AddOn text, guest and hide flags, and score and money ranks. Add and
 * Update(model) mix two styles: the four boolean flags are bound as @p0 to @p3 in argument order,
 * while text goes through EscapeQuotes and numbers and times are written straight into the SQL.
 * Single-record methods key on ID, and the rest take caller-written fragments after "1 > 0" or
 * "1=1", which must begin with a connector such as " and TID=5".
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

    public class ReplyDal
    {
        IDBHelp db = DBHelp.Create();
        public ReplyDal() { }

        /// <summary>
        /// Doubles single quotes, e.g. it's becomes it''s, so text fits inside '...'; null becomes
        /// the empty literal '' once placed between quotes.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 扩展方法

        public bool Exists(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [DotReply] where 1 > 0 " + strWhere);
            return db.IsExists(strSql.ToString());
        }

        public void Add(Reply model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into [DotReply] (");
            strSql.Append("TID,UserID,Content,AddTime,AddOn,IsGuest,IsHideAddOn,IsScoreRank,ScoreRank,IsMoneyRank,MoneyRank,UpdateTime");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append("" + model.TID + ",");
            strSql.Append("'" + EscapeQuotes(model.UserID) + "',");
            strSql.Append("'" + EscapeQuotes(model.Content) + "',");
            // AddTime comes from the server clock at insert time; model.AddTime is not used.
            strSql.Append("'" + System.DateTime.Now + "',");
            strSql.Append("'" + EscapeQuotes(model.AddOn) + "',");
            // @p0 to @p3 are filled from ExecuteNonQuery's arguments in order (IsGuest,
            // IsHideAddOn, IsScoreRank, IsMoneyRank); the bare ScoreRank and MoneyRank values
            // between them take no placeholder.
            strSql.Append("@p0,");
            strSql.Append("@p1,");
            strSql.Append("@p2,");
            strSql.Append("" + model.ScoreRank + ",");
            strSql.Append("@p3,");
            strSql.Append("" + model.MoneyRank + ",");
            // UpdateTime comes from the model in its default DateTime string form.
            strSql.Append("'" + model.UpdateTime + "'");
            strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString(), model.IsGuest, model.IsHideAddOn, model.IsScoreRank, model.IsMoneyRank);
        }

        public void Update(Reply model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update [DotReply] set ");
            strSql.Append("TID=" + model.TID + ",");
            strSql.Append("UserID='" + EscapeQuotes(model.UserID) + "',");
            strSql.Append("Content='" + EscapeQuotes(model.Content) + "',");
            strSql.Append("AddOn='" + EscapeQuotes(model.AddOn) + "',");
            strSql.Append("IsGuest=@p0,");
            strSql.Append("IsHideAddOn=@p1,");
            strSql.Append("IsScoreRank=@p2,");
            strSql.Append("ScoreRank=" + model.ScoreRank + ",");
            strSql.Append("IsMoneyRank=@p3,");
            strSql.Append("MoneyRank=" + model.MoneyRank + ",");
            strSql.Append("UpdateTime='" + model.UpdateTime + "'");
            // The row is chosen by model.ID alone; AddTime is not in the SET list, so the creation
            // time is kept.
            strSql.Append(" where ID=" + model.ID + "");
            db.ExecuteNonQuery(strSql.ToString(), model.IsGuest, model.IsHideAddOn, model.IsScoreRank, model.IsMoneyRank);
        }

        /// <summary>
        /// Builds a SET list from "Field|Value#Field|Value" with values pasted unquoted, e.g.
        /// "ScoreRank|10#IsScoreRank|1" becomes "ScoreRank=10,IsScoreRank=1".
        /// </summary>
        public void Update(string fieldValues, string where)
        {
            string sSet = "";
            if (fieldValues != "")
            {
                // The appended '#' leaves an empty final entry, which the loop skips; a null
                // string throws when Length is read.
                if (fieldValues.Substring(fieldValues.Length - 1) != "#")
                {
                    fieldValues = fieldValues + "#";
                }
                string[] arrFieldValue = fieldValues.Split('#');
                for (int j = 0; j < arrFieldValue.Length; j++)
                {
                    if (arrFieldValue[j] != "")
                    {
                        // An entry without '|' throws IndexOutOfRangeException; text after a
                        // second '|' is lost.
                        sSet = sSet + arrFieldValue[j].Split('|')[0] + "=" + arrFieldValue[j].Split('|')[1] + ",";
                    }
                }
            }
            if (sSet != "")
            {
                // Drops the last comma; with no pairs, the statement is sent with nothing after
                // "set".
                sSet = sSet.Substring(0, sSet.Length - 1);
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update [DotReply] set ");
            strSql.Append(sSet);
            strSql.Append(" where 1>0 " + where);
            db.ExecuteNonQuery(strSql.ToString());
        }

        public void Delete(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [DotReply] ");
            strSql.Append(" where ID=" + ID);
            db.ExecuteNonQuery(strSql.ToString());
        }

        public void Delete( string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [DotReply] ");
            // The fragment follows "1=1", so an empty one deletes every reply.
            strSql.Append(" where 1=1 " + where);
            db.ExecuteNonQuery(strSql.ToString());
        }

        public Reply GetModel(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" * ");
            strSql.Append(" from [DotReply] ");
            strSql.Append(" where ID=" + ID);
            DataSet ds = db.GetDataSet(strSql.ToString());
            Reply model = new Reply();
            if (ds.Tables[0].Rows.Count > 0)
            {
                // ID is taken from the argument, not read from the row.
                model.ID = ID;
                if (ds.Tables[0].Rows[0]["TID"].ToString() != "")
                {
                    model.TID = int.Parse(ds.Tables[0].Rows[0]["TID"].ToString());
                }
                // UserID, Content and AddOn are copied as text, with NULL becoming "".
                model.UserID = ds.Tables[0].Rows[0]["UserID"].ToString();
                model.Content = ds.Tables[0].Rows[0]["Content"].ToString();
                // NULL arrives as DBNull, whose text is empty, so the empty-string test is what
                // skips it and leaves the model's default.
                if (ds.Tables[0].Rows[0]["AddTime"] != null && ds.Tables[0].Rows[0]["AddTime"].ToString() != "")
                {
                    model.AddTime = Convert.ToDateTime(ds.Tables[0].Rows[0]["AddTime"].ToString());
                }
                model.AddOn = ds.Tables[0].Rows[0]["AddOn"].ToString();
                if (ds.Tables[0].Rows[0]["IsGuest"] != null && ds.Tables[0].Rows[0]["IsGuest"].ToString() != "")
                {
                    model.IsGuest = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsGuest"].ToString());
                }
                if (ds.Tables[0].Rows[0]["IsHideAddOn"] != null && ds.Tables[0].Rows[0]["IsHideAddOn"].ToString() != "")
                {
                    model.IsHideAddOn = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsHideAddOn"].ToString());
                }
                if (ds.Tables[0].Rows[0]["IsScoreRank"] != null && ds.Tables[0].Rows[0]["IsScoreRank"].ToString() != "")
                {
                    model.IsScoreRank = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsScoreRank"].ToString());
                }
                if (ds.Tables[0].Rows[0]["ScoreRank"] != null && ds.Tables[0].Rows[0]["ScoreRank"].ToString() != "")
                {
                    model.ScoreRank = Convert.ToInt32(ds.Tables[0].Rows[0]["ScoreRank"].ToString());
                }
                if (ds.Tables[0].Rows[0]["IsMoneyRank"] != null && ds.Tables[0].Rows[0]["IsMoneyRank"].ToString() != "")
                {
                    model.IsMoneyRank = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsMoneyRank"].ToString());
                }
                if (ds.Tables[0].Rows[0]["MoneyRank"] != null && ds.Tables[0].Rows[0]["MoneyRank"].ToString() != "")
                {
                    model.MoneyRank = Convert.ToInt32(ds.Tables[0].Rows[0]["MoneyRank"].ToString());
                }
                if (ds.Tables[0].Rows[0]["UpdateTime"] != null && ds.Tables[0].Rows[0]["UpdateTime"].ToString() != "")
                {
                    model.UpdateTime = Convert.ToDateTime(ds.Tables[0].Rows[0]["UpdateTime"].ToString());
                }
                return model;
            }
            else
            {
                // No matching row returns null.
                return null;
            }
        }
        public IList<string> GetFieldValues(string fields, string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + fields + " from [DotReply] where 1>0 " + where);
            return db.GetList(strSql.ToString());
        }
        /// <summary>
        /// A non-blank top adds a row limit: top "5", fields "UserID" and where " and TID=3" give
        /// "select top 5 UserID from [DotReply] where 1&gt;0  and TID=3"; a null top throws on
        /// Trim.
        /// </summary>
        public IList<string> GetFieldValues(string top, string fields, string where)
        {
            string sTop = "";
            if (top.Trim() != "")
            {
                sTop = "top " + top;
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + sTop + " " + fields + " from [DotReply] where 1>0 " + where);
            return db.GetList(strSql.ToString());
        }

        public object Scalar(string field, string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + field + " from [DotReply] where 1>0 " + where);
            // Returns the helper's scalar result for the given expression, such as "count(1)" or
            // "max(ID)".
            return db.ExecuteScalar(strSql.ToString());
        }
        public DataSet GetList( string fields, string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + fields);
            // The "1 > 0" prefix lets an empty fragment return every row.
            strSql.Append(" FROM [DotReply] where 1 > 0 " + where);
            return db.GetDataSet(strSql.ToString());
        }

        public System.Data.DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            // The helper pages, filters and sorts; this method passes the table name "DotReply".
            return db.GetPageDataTable(pageIndex, pageSize, fields, "DotReply", conditions, orderField, isDesc);
        }
        #endregion
    }
}
