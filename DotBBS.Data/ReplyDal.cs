/*
 * Handles the DotReply table of replies, each tied to a topic by TID and carrying a UserID,
 * content, add-on text, guest and hide flags, and score and money ranks. Statements are built as
 * SQL text and run through the db helper; text values pass through SqlText, and caller-supplied
 * where fragments are appended after an always-true condition. Boolean columns are written
 * according to the DBType app setting: "1" writes each bool's True/False text, and any other value
 * writes 1 or 0. GetModel reads a row back into a Reply, skipping empty columns, and the remaining
 * methods return raw lists, scalars, data sets or a page table.
 */
using System;
using System.Data;
using System.Text;
using DotBBS.Common;
using IDBHelp = DotBBS.Data.Factory.IDBHelp;
using DBHelp = DotBBS.Data.Factory.DBHelp;
namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类:回复
	/// </summary>
	public class ReplyDal
	{
        /// <summary>
        /// Each ReplyDal gets its own helper from DBHelp.Create, and every statement in the class
        /// runs through it.
        /// </summary>
        private IDBHelp db = DBHelp.Create();

        /// <summary>
        /// Unlike EscapeQuotes in the other DAL classes, this turns null into ""; quotes are
        /// doubled, so it's becomes it''s.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        #region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
        public bool Exists(string strWhere)
		{
			// strWhere follows "where 1 > 0 ", so it must be empty or begin with and/or, e.g. "
			// and TID=4"; the count query is handed to db.IsExists.
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select count(1) from [DotReply] where 1 > 0 "+strWhere);
            return db.IsExists(strSql.ToString());
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.Reply model)
		{
			// The values appended below must follow this column order exactly, and each DBType
			// branch appends the same number of values, so twelve values always match the twelve
			// columns.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into [DotReply] (");
            strSql.Append("TID,UserID,Content,AddTime,AddOn,IsGuest,IsHideAddOn,IsScoreRank,ScoreRank,IsMoneyRank,MoneyRank,UpdateTime");
            strSql.Append(")");
			strSql.Append(" values (");
            strSql.Append("" + model.TID + ",");
            strSql.Append("'" + SqlText(model.UserID) + "',");
            strSql.Append("'" + SqlText(model.Content) + "',");
            // AddTime is stamped with the current local time rather than model.AddTime, quoted in
            // DateTime's ToString form.
            strSql.Append("'" + System.DateTime.Now + "',");
            strSql.Append("'" + SqlText(model.AddOn) + "',");
            // With DBType "1", the bool is concatenated directly, so the statement contains True
            // or False; with any other setting, each flag becomes 1 or 0. The setting is read
            // again before IsMoneyRank.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1") //Access启用下代码
            {
                strSql.Append("" + model.IsGuest + ",");
                strSql.Append("" + model.IsHideAddOn + ",");
                strSql.Append("" + model.IsScoreRank + ",");
            }
            else //Sqlserver启用下代码
            {
                if (model.IsGuest)
                {
                    strSql.Append("1,");
                }
                else
                {
                    strSql.Append("0,");
                }
                if (model.IsHideAddOn)
                {
                    strSql.Append("1,");
                }
                else
                {
                    strSql.Append("0,");
                }
                if (model.IsScoreRank)
                {
                    strSql.Append("1,");
                }
                else
                {
                    strSql.Append("0,");
                }
            }
            // ScoreRank and MoneyRank are written unquoted as numbers.
            strSql.Append("" + model.ScoreRank + ",");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1") //Access启用下代码
            {
                strSql.Append("" + model.IsMoneyRank + ",");
            }
            else //Sqlserver启用下代码
            {
                if (model.IsMoneyRank)
                {
                    strSql.Append("1,");
                }
                else
                {
                    strSql.Append("0,");
                }
            }
            strSql.Append("" + model.MoneyRank + ",");
            // Unlike AddTime, UpdateTime comes from the model.
            strSql.Append("'" + model.UpdateTime + "'");
			strSql.Append(")");

            db.ExecuteNonQuery(strSql.ToString());
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
        public void Update(DotBBS.Model.Reply model)
		{
			// AddTime is not in the set list, so the time stamped by Add is kept; only rows whose
			// ID equals model.ID change.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update [DotReply] set ");
			strSql.Append("TID="+model.TID+",");
            strSql.Append("UserID='" + SqlText(model.UserID) + "',");
			strSql.Append("Content='"+SqlText(model.Content)+"',");
			strSql.Append("AddOn='"+SqlText(model.AddOn)+"',");
			// The DBType switch works as in Add: "1" gives text like IsGuest=True, and any other
			// value gives IsGuest=1 or IsGuest=0.
			if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1") //Access启用下代码
			{
				strSql.Append("IsGuest=" + model.IsGuest + ",");
				strSql.Append("IsHideAddOn=" + model.IsHideAddOn + ",");
				strSql.Append("IsScoreRank=" + model.IsScoreRank + ",");
			}
			else //Sqlserver启用下代码
			{
                if (model.IsGuest)
				{
					strSql.Append("IsGuest=1,");
				}
				else
				{
					strSql.Append("IsGuest=0,");
				}
                if (model.IsHideAddOn)
				{
					strSql.Append("IsHideAddOn=1,");
				}
				else
				{
					strSql.Append("IsHideAddOn=0,");
				}
                if (model.IsScoreRank)
				{
					strSql.Append("IsScoreRank=1,");
				}
				else
				{
					strSql.Append("IsScoreRank=0,");
				}
			}
			strSql.Append("ScoreRank="+model.ScoreRank+",");
			if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1") //Access启用下代码
			{
				strSql.Append("IsMoneyRank=" + model.IsMoneyRank + ",");
			}
			else //Sqlserver启用下代码
			{
                if (model.IsMoneyRank)
				{
					strSql.Append("IsMoneyRank=1,");
				}
				else
				{
					strSql.Append("IsMoneyRank=0,");
				}
			}
			strSql.Append("MoneyRank="+model.MoneyRank+",");
			strSql.Append("UpdateTime='" + model.UpdateTime + "'");
            strSql.Append(" where ID=" + model.ID + "");
            db.ExecuteNonQuery(strSql.ToString());
		}
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(string fieldValues, string where)
        {
            // fieldValues holds Column|Value pairs joined by #, e.g.
            // "IsGuest|1#MoneyRank|MoneyRank+5" produces "set IsGuest=1,MoneyRank=MoneyRank+5";
            // values are used verbatim, so expressions work and text must bring its own quotes.
            string set = "";
            if (fieldValues != "")
            {
                // Appending # lets the last pair split like the others, and the empty entry it
                // leaves is skipped; a null fieldValues throws here.
                if (fieldValues.Substring(fieldValues.Length - 1) != "#")
                {
                    fieldValues += "#";
                }
                string[] arrFieldValue = fieldValues.Split('#');
                for (int i = 0; i < arrFieldValue.Length; i++)
                {
                    if (arrFieldValue[i] != "")
                    {
                        // Each entry needs a |, or indexing [1] throws; any parts after the second
                        // | are dropped.
                        set += arrFieldValue[i].Split('|')[0] + "=" + arrFieldValue[i].Split('|')[1] + ",";
                    }
                }
            }
            if (set != "")
            {
                // Trims the trailing comma.
                set = set.Substring(0, set.Length - 1);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("update [DotReply] set ");
            sb.Append(set);
            sb.Append(" where 1>0 " + where);
            db.ExecuteNonQuery(sb.ToString());
        }

		/// <summary>
		/// 删除一条数据
		/// </summary>
        public void Delete(int ID)
		{
			// Deletes rows whose ID equals the given number.
			StringBuilder strSql=new StringBuilder();
            strSql.Append("delete from [DotReply] ");
            strSql.Append(" where ID=" + ID + "");
            db.ExecuteNonQuery(strSql.ToString());
		}
		/// <summary>
		/// 删除一批数据
		/// </summary>
        public void Delete(string where)
		{
			// Deletes every row matching where; an empty fragment deletes all replies.
			StringBuilder strSql=new StringBuilder();
            strSql.Append("delete from [DotReply] ");
            strSql.Append(" where 1=1 " + where);
            db.ExecuteNonQuery(strSql.ToString());
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
        public DotBBS.Model.Reply GetModel(int ID)
		{
            // Selects every column with *, then reads the needed ones by name, so a renamed column
            // would make the indexer throw.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" * ");
            strSql.Append(" from [DotReply] ");
            strSql.Append(" where ID=" + ID + "");

            DotBBS.Model.Reply model = new DotBBS.Model.Reply();
            DataSet ds = db.GetDataSet(strSql.ToString());
            // ID is set before the row check, yet a missing row still returns null.
            model.ID = ID;
            if (ds.Tables[0].Rows.Count > 0)
			{
				// A database NULL reads back as "" through ToString, so these checks keep the
				// Reply's default for empty columns instead of parsing them.
				if(ds.Tables[0].Rows[0]["TID"].ToString()!="")
				{
					model.TID=int.Parse(ds.Tables[0].Rows[0]["TID"].ToString());
				}
                model.UserID = ds.Tables[0].Rows[0]["UserID"].ToString();
				model.Content=ds.Tables[0].Rows[0]["Content"].ToString();
				if(ds.Tables[0].Rows[0]["AddTime"]!=null && ds.Tables[0].Rows[0]["AddTime"].ToString()!="")
				{
					model.AddTime=Convert.ToDateTime(ds.Tables[0].Rows[0]["AddTime"].ToString());
				}
				model.AddOn=ds.Tables[0].Rows[0]["AddOn"].ToString();
				if(ds.Tables[0].Rows[0]["IsGuest"]!=null && ds.Tables[0].Rows[0]["IsGuest"].ToString()!="")
				{
					// Convert.ToBoolean parses text, so the stored value must read back as True or
					// False; text such as 1 throws FormatException.
					model.IsGuest=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsGuest"].ToString());
				}
				if(ds.Tables[0].Rows[0]["IsHideAddOn"]!=null && ds.Tables[0].Rows[0]["IsHideAddOn"].ToString()!="")
				{
					model.IsHideAddOn=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsHideAddOn"].ToString());
				}
				if(ds.Tables[0].Rows[0]["IsScoreRank"]!=null && ds.Tables[0].Rows[0]["IsScoreRank"].ToString()!="")
				{
					model.IsScoreRank=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsScoreRank"].ToString());
				}
				if(ds.Tables[0].Rows[0]["ScoreRank"]!=null && ds.Tables[0].Rows[0]["ScoreRank"].ToString()!="")
				{
					// Convert.ToInt32 throws if the text is not a whole number.
					model.ScoreRank=Convert.ToInt32(ds.Tables[0].Rows[0]["ScoreRank"].ToString());
				}
				if(ds.Tables[0].Rows[0]["IsMoneyRank"]!=null && ds.Tables[0].Rows[0]["IsMoneyRank"].ToString()!="")
				{
					model.IsMoneyRank=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsMoneyRank"].ToString());
				}
				if(ds.Tables[0].Rows[0]["MoneyRank"]!=null && ds.Tables[0].Rows[0]["MoneyRank"].ToString()!="")
				{
					model.MoneyRank=Convert.ToInt32(ds.Tables[0].Rows[0]["MoneyRank"].ToString());
				}
				if(ds.Tables[0].Rows[0]["UpdateTime"]!=null && ds.Tables[0].Rows[0]["UpdateTime"].ToString()!="")
				{
					model.UpdateTime=Convert.ToDateTime(ds.Tables[0].Rows[0]["UpdateTime"].ToString());
				}
				return model;
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// 获取一组记录
        /// </summary>
        public System.Collections.Generic.IList<string> GetFieldValues(string fields, string where)
        {
            // fields is placed verbatim after select, e.g. "UserID", and the result of db.GetList
            // is returned unchanged.
            StringBuilder strsql = new StringBuilder();
            strsql.Append("select " + fields + " from [DotReply] where 1>0 " + where);
            return db.GetList(strsql.ToString());
        }
        /// <summary>
        /// 获取一组记录
        /// </summary>
        public System.Collections.Generic.IList<string> GetFieldValues(string top,string fields, string where)
        {
            // A non-blank top adds a limit, e.g. top "3" with fields "ID" gives "select top 3 ID
            // from [DotReply] where 1>0 ..."; a null top throws on Trim.
            string topNumber = "";
            if (top.Trim() != "")
            {
                topNumber = "top " + top;
            }
            StringBuilder strsql = new StringBuilder();
            strsql.Append("select " + topNumber + " " + fields + " from [DotReply] where 1>0 " + where);
            return db.GetList(strsql.ToString());
        }


		/// <summary>
		/// 聚合查询
		/// </summary>
        public object Scalar(string field, string where)
        {
            // Suits one-value queries such as field "count(*)" or "max(ID)"; the raw object from
            // db.ExecuteScalar is returned without conversion, so it may be null or DBNull.
            StringBuilder strsql = new StringBuilder();
            strsql.Append("select " + field + " from [DotReply] where 1>0 " + where);
            return db.ExecuteScalar(strsql.ToString());
        }
		/// <summary>
		/// 获得数据列表
		/// </summary>
        public DataSet GetList(string fields, string where)
		{
			// Unlike the other GetList methods, the where clause is always added, so an empty or
			// null where returns every row.
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select " + fields);
			strSql.Append(" FROM [DotReply] where 1 > 0 "+where);
            return db.GetDataSet(strSql.ToString());
		}

        /// <summary>
        /// 获取分页数据
        /// </summary>
        public DataTable GetPageDataTable(
            int pageIndex, 
            int pageSize,
            string fields, 
            string conditions, 
            string orderField, 
            bool isDesc)
        {
            // Passes the table name DotReply with the caller's arguments to db.GetPageDataTable
            // and returns its table unchanged.
            return db.GetPageDataTable(pageIndex, pageSize, fields, "DotReply", conditions, orderField, isDesc);
        }

		#endregion  BasicMethod
	}
}
