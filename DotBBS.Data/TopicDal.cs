/*
 * Reads and writes DotTopic rows by concatenating SQL text and sending it through the helper held
 * in the db field. Add and the model-based Update write every column, and on each call they choose
 * how each boolean flag is written from the DBType app setting. The string-based Update, Delete,
 * GetModel, Scalar, GetFieldValues and GetList overloads take caller-written fragments and append
 * them after an always-true test. The three GetModel overloads repeat one column-to-property
 * mapping and return null when nothing matches. The paging methods pass their arguments and the
 * table name DotTopic to the helper.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using DotBBS.Common;
using DotBBS.Model;
using DotBBS.Data.Factory;

namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类:DotTopic
	/// </summary>
	public class TopicDal
	{
        /// <summary>
        /// Each instance takes its helper from DBHelp.Create() when it is constructed, and every
        /// statement in this class goes through that helper.
        /// </summary>
        private IDBHelp db = DBHelp.Create();
		public TopicDal()
		{}			
        #region  BasicMethod
        /// <summary>
        /// 转义字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string title)
		{
			StringBuilder strSql=new StringBuilder();
			// The title is matched exactly after escaping. The method returns true when
			// db.IsExists judges the count to show at least one row.
			strSql.Append("select count(1) from DotTopic where title='"+EscapeSql(title)+"'");
            return db.IsExists(strSql.ToString());
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.Topic model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into DotTopic(");
			// The values appended below must follow this column list one for one. Adding or moving
			// a column means adding or moving its value at the same position, or values land in
			// the wrong columns.
			strSql.Append("TopType,IsBest,AddTime,ViewCount,IsBesting,IsDeleting,IsWorse,UserID,BigClassID,SmallClassID,Title,Content,IsLocked,IsGuest,IsHide,IsHideAddon,IsReplyInMail,IsScoreRank,ScoreRank,IsMoneyRank,MoneyRank,LastReplyID,LastReplyTime,LastReplyUserID,LastReplyContent,UpdateTime");
			strSql.Append(")");
			strSql.Append(" values (");
			strSql.Append(""+model.TopType+",");
            // When the DBType app setting, trimmed, is exactly "1", a bool is appended through its
            // string form, so the text True or False goes into the statement. Any other setting
            // writes 1 or 0. The setting is read again at every such branch, so one call looks it
            // up several times.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("" + model.IsBest + ",");
            }
            else
            {
                if (model.IsBest)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
            }			
			// Dates go in quoted, in DateTime.ToString()'s current-culture form, so the database
			// must accept that format.
			strSql.Append("'"+ model.AddTime.ToString() +"',");
			strSql.Append(""+model.ViewCount+",");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("" + model.IsBesting + ",");
                strSql.Append("" + model.IsDeleting + ",");
                strSql.Append("" + model.IsWorse + ",");
            }
            else
            {
                if (model.IsBesting)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
                if (model.IsDeleting)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
                if (model.IsWorse)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");            
            }			
			// UserID is written as a quoted, escaped string. BigClassID and SmallClassID, which
			// follow, are bare numbers.
			strSql.Append("'"+ EscapeSql(model.UserID) +"',");
			strSql.Append(""+model.BigClassID+",");
			strSql.Append(""+model.SmallClassID+",");
			strSql.Append("'"+ EscapeSql(model.Title) +"',");
			strSql.Append("'"+ EscapeSql(model.Content) +"',");
            // The six flags from IsLocked to IsScoreRank follow the same DBType rule. Both
            // branches append them in column-list order, so the two branches must be kept in step.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("" + model.IsLocked + ",");
                strSql.Append("" + model.IsGuest + ",");
                strSql.Append("" + model.IsHide + ",");
                strSql.Append("" + model.IsHideAddon + ",");
                strSql.Append("" + model.IsReplyInMail + ",");
                strSql.Append("" + model.IsScoreRank + ",");
            }
            else
            {
                if (model.IsLocked)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
                if (model.IsGuest)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
                if (model.IsHide)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
                if (model.IsHideAddon)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
                if (model.IsReplyInMail)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
                if (model.IsScoreRank)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");            
            }			
			// ScoreRank, MoneyRank and LastReplyID are written as bare numbers in their default
			// string form.
			strSql.Append(""+model.ScoreRank+",");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("" + model.IsMoneyRank + ",");
            }
            else
            {
                if (model.IsMoneyRank)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
            }			          
			strSql.Append(""+model.MoneyRank+",");
			strSql.Append(""+model.LastReplyID+",");
			// LastReplyTime and UpdateTime are always written from the model, so whatever the
			// caller left in them is stored.
			strSql.Append("'"+ model.LastReplyTime.ToString() +"',");
			strSql.Append("'"+ EscapeSql(model.LastReplyUserID) +"',");
			strSql.Append("'"+ EscapeSql(model.LastReplyContent) +"',");
			// The last value has no trailing comma because the closing parenthesis follows it.
			strSql.Append("'"+ model.UpdateTime.ToString() +"'");
			strSql.Append(")");
			db.ExecuteNonQuery(strSql.ToString());			
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.Topic model)
		{
			StringBuilder strSql=new StringBuilder();
			// Every column is rewritten from the model, so a property left unset on the model
			// overwrites the stored value. To change a few columns, load the row with GetModel
			// first, or use the string-based Update.
			strSql.Append("update DotTopic set ");
			strSql.Append("TopType="+model.TopType+",");
            // The DBType rule matches Add: the setting "1" produces, for example, IsBest=True; any
            // other setting produces IsBest=1.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("IsBest=" + model.IsBest + ",");
            }
            else
            {
                if (model.IsBest)
                    strSql.Append("IsBest=1,");
                else
                    strSql.Append("IsBest=0,");
            }	
			strSql.Append("AddTime='"+ model.AddTime.ToString() +"',");
			strSql.Append("ViewCount="+model.ViewCount+",");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("IsBesting=" + model.IsBesting + ",");
                strSql.Append("IsDeleting=" + model.IsDeleting + ",");
                strSql.Append("IsWorse=" + model.IsWorse + ",");
            }
            else
            {
                if (model.IsBesting)
                    strSql.Append("IsBesting=1,");
                else
                    strSql.Append("IsBesting=0,");
                if (model.IsDeleting)
                    strSql.Append("IsDeleting=1,");
                else
                    strSql.Append("IsDeleting=0,");
                if (model.IsWorse)
                    strSql.Append("IsWorse=1,");
                else
                    strSql.Append("IsWorse=0,");            
            }
			// UserID, Title and Content are escaped and quoted; an apostrophe in a title is stored
			// as a single apostrophe.
			strSql.Append("UserID='"+ EscapeSql(model.UserID) +"',");
			strSql.Append("BigClassID="+model.BigClassID+",");
			strSql.Append("SmallClassID="+model.SmallClassID+",");
			strSql.Append("Title='"+ EscapeSql(model.Title) +"',");
			strSql.Append("Content='"+ EscapeSql(model.Content) +"',");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("IsLocked=" + model.IsLocked + ",");
                strSql.Append("IsGuest=" + model.IsGuest + ",");
                strSql.Append("IsHide=" + model.IsHide + ",");
                strSql.Append("IsHideAddon=" + model.IsHideAddon + ",");
                strSql.Append("IsReplyInMail=" + model.IsReplyInMail + ",");
                strSql.Append("IsScoreRank=" + model.IsScoreRank + ",");
            }
            else
            {
                if (model.IsLocked)
                    strSql.Append("IsLocked=1,");
                else
                    strSql.Append("IsLocked=0,");
                if (model.IsGuest)
                    strSql.Append("IsGuest=1,");
                else
                    strSql.Append("IsGuest=0,");
                if (model.IsHide)
                    strSql.Append("IsHide=1,");
                else
                    strSql.Append("IsHide=0,");
                if (model.IsHideAddon)
                    strSql.Append("IsHideAddon=1,");
                else
                    strSql.Append("IsHideAddon=0,");
                if (model.IsReplyInMail)
                    strSql.Append("IsReplyInMail=1,");
                else
                    strSql.Append("IsReplyInMail=0,");
                if (model.IsScoreRank)
                    strSql.Append("IsScoreRank=1,");
                else
                    strSql.Append("IsScoreRank=0,");            
            }

			// The flag branch below leaves a trailing comma, which is why ScoreRank is appended
			// after it without a leading comma.
			strSql.Append("ScoreRank="+model.ScoreRank+",");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("IsMoneyRank=" + model.IsMoneyRank + ",");
            }
            else
            {
                if (model.IsMoneyRank)
                    strSql.Append("IsMoneyRank=1,");
                else
                    strSql.Append("IsMoneyRank=0,");
            }		  
			strSql.Append("MoneyRank="+model.MoneyRank+",");
			strSql.Append("LastReplyID="+model.LastReplyID+",");
			strSql.Append("LastReplyTime='"+ model.LastReplyTime.ToString() +"',");
			strSql.Append("LastReplyUserID='"+ EscapeSql(model.LastReplyUserID) +"',");
			strSql.Append("LastReplyContent='"+ EscapeSql(model.LastReplyContent) +"',");
			// UpdateTime is the last assignment and has no trailing comma, so the where clause can
			// follow directly.
			strSql.Append("UpdateTime='"+ model.UpdateTime.ToString() +"'");
			// Only the row whose ID equals model.ID changes; an unknown ID updates nothing.
			strSql.Append(" where ID="+ model.ID +"");
			db.ExecuteNonQuery(strSql.ToString());
		}
        /// <summary>
        /// 根据条件更新数据
        /// </summary>
        public void Update(string fieldValues, string where)
        {
            // fieldValues lists assignments as field|value pairs separated by '#'. For example,
            // "ViewCount|ViewCount+1#IsLocked|1" becomes "ViewCount=ViewCount+1,IsLocked=1" after
            // parsing.
            string set = "";
            if (fieldValues != "")
            {
                // A '#' is added when it is missing so every pair is terminated. Splitting
                // "a|1#b|2#" gives "a|1", "b|2" and a trailing empty piece.
                if (fieldValues.Substring(fieldValues.Length - 1) != "#")
                    fieldValues += "#";
                string[] arrFieldValue = fieldValues.Split('#');
                for (int i = 0; i < arrFieldValue.Length; i++)
                {
                    // Empty pieces, from the trailing '#' or from "##", are skipped. Values are
                    // inserted raw, so strings need their own quotes, as in Title|'abc'. A value
                    // that contains '#' or '|' is cut at that character. A piece with no '|' gives
                    // a one-element Split result, so index [1] throws an IndexOutOfRangeException.
                    if (arrFieldValue[i] != "")
                        set += arrFieldValue[i].Split('|')[0] + "=" + arrFieldValue[i].Split('|')[1] + ",";
                }
            }
            // Removes the comma left after the last assignment by the loop.
            if (set != "")
                set = set.Substring(0, set.Length - 1);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update [DotTopic] set ");
            strSql.Append(set);
            // where follows "1>0", so it must begin with a connector such as " and ID=5"; an empty
            // where updates every row.
            strSql.Append(" where 1>0 " + where);
            db.ExecuteNonQuery(strSql.ToString());
        }

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from DotTopic ");
			// Removes at most the rows whose ID equals the argument; no match deletes nothing.
			strSql.Append(" where ID="+ID+"" );
			db.ExecuteNonQuery(strSql.ToString());
		}
        /// <summary>
        /// 根据条件删除数据
        /// </summary>
        public void Delete(string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotTopic ");
            // where is appended after "1=1", so an empty string matches, and deletes, every row in
            // DotTopic.
            strSql.Append(" where 1=1 " + where);
            db.ExecuteNonQuery(strSql.ToString());
        }
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.Topic GetModel(int ID)
		{
			
			// The mapping below looks columns up by name in the select * result, so renaming a
			// column breaks it even though column order does not matter.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  ");
			strSql.Append(" * ");
			strSql.Append(" from DotTopic ");
			strSql.Append(" where ID="+ID+"" );
			DotBBS.Model.Topic model=new DotBBS.Model.Topic();
            DataSet ds = db.GetDataSet(strSql.ToString());
			// When no row matches, the model built above is dropped and null is returned.
			if(ds.Tables[0].Rows.Count>0)
			{
				
				// ID is parsed only when its string form is non-empty; otherwise the model keeps
				// its default.
				if(ds.Tables[0].Rows[0]["ID"].ToString()!="")
				{
					model.ID=int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
				}
				// TopType and the flags IsBest, IsBesting, IsDeleting and IsWorse are parsed
				// without an empty check, so a null in any of them becomes "" and throws a
				// FormatException.
				model.TopType=int.Parse(ds.Tables[0].Rows[0]["TopType"].ToString());
				// Convert.ToBoolean on a string accepts only "True" or "False" in any letter case,
				// so a flag column whose value reads back as "1" or "0" throws a FormatException.
				model.IsBest=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsBest"].ToString());
				if(ds.Tables[0].Rows[0]["AddTime"].ToString()!="")
				{
					model.AddTime=DateTime.Parse(ds.Tables[0].Rows[0]["AddTime"].ToString());
				}
				if(ds.Tables[0].Rows[0]["ViewCount"].ToString()!="")
				{
					model.ViewCount=int.Parse(ds.Tables[0].Rows[0]["ViewCount"].ToString());
				}

				model.IsBesting=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsBesting"].ToString());
				model.IsDeleting=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsDeleting"].ToString());
				model.IsWorse=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsWorse"].ToString());
				// String columns are copied through ToString(), so a database null arrives as ""
				// rather than null.
				model.UserID=ds.Tables[0].Rows[0]["UserID"].ToString();
				if(ds.Tables[0].Rows[0]["BigClassID"].ToString()!="")
				{
					model.BigClassID=int.Parse(ds.Tables[0].Rows[0]["BigClassID"].ToString());
				}
				if(ds.Tables[0].Rows[0]["SmallClassID"].ToString()!="")
				{
					model.SmallClassID=int.Parse(ds.Tables[0].Rows[0]["SmallClassID"].ToString());
				}
				model.Title=ds.Tables[0].Rows[0]["Title"].ToString();
				model.Content=ds.Tables[0].Rows[0]["Content"].ToString();
				// From here, each numeric, flag and date column is guarded: an empty value leaves
				// the model's default in place instead of failing to parse.
				if(ds.Tables[0].Rows[0]["IsLocked"].ToString()!="")
				{
					model.IsLocked=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsLocked"].ToString());
				}
				if(ds.Tables[0].Rows[0]["IsGuest"].ToString()!="")
				{
					model.IsGuest=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsGuest"].ToString());
				}
				if(ds.Tables[0].Rows[0]["IsHide"].ToString()!="")
				{
					model.IsHide=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsHide"].ToString());
				}
				if(ds.Tables[0].Rows[0]["IsHideAddon"].ToString()!="")
				{
					model.IsHideAddon=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsHideAddon"].ToString());
				}
				if(ds.Tables[0].Rows[0]["IsReplyInMail"].ToString()!="")
				{
					model.IsReplyInMail=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsReplyInMail"].ToString());
				}
				if(ds.Tables[0].Rows[0]["IsScoreRank"].ToString()!="")
				{
					model.IsScoreRank=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsScoreRank"].ToString());
				}
				if(ds.Tables[0].Rows[0]["ScoreRank"].ToString()!="")
                {
                    model.ScoreRank = Convert.ToInt32(ds.Tables[0].Rows[0]["ScoreRank"].ToString());
				}
				if(ds.Tables[0].Rows[0]["IsMoneyRank"].ToString()!="")
				{
					model.IsMoneyRank=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsMoneyRank"].ToString());
				}
				if(ds.Tables[0].Rows[0]["MoneyRank"].ToString()!="")
                {
                    model.MoneyRank = Convert.ToInt32(ds.Tables[0].Rows[0]["MoneyRank"].ToString());
				}
				if(ds.Tables[0].Rows[0]["LastReplyID"].ToString()!="")
                {
                    model.LastReplyID = Convert.ToInt32(ds.Tables[0].Rows[0]["LastReplyID"].ToString());
				}
				if(ds.Tables[0].Rows[0]["LastReplyTime"].ToString()!="")
				{
                    model.LastReplyTime = Convert.ToDateTime(ds.Tables[0].Rows[0]["LastReplyTime"].ToString());
				}
				model.LastReplyUserID=ds.Tables[0].Rows[0]["LastReplyUserID"].ToString();
				model.LastReplyContent=ds.Tables[0].Rows[0]["LastReplyContent"].ToString();
				// An empty UpdateTime leaves the model's default; a non-empty one must be readable
				// by Convert.ToDateTime in the current culture.
				if(ds.Tables[0].Rows[0]["UpdateTime"]!=null && ds.Tables[0].Rows[0]["UpdateTime"].ToString()!="")
				{
                    model.UpdateTime = Convert.ToDateTime(ds.Tables[0].Rows[0]["UpdateTime"].ToString());
				}
				return model;
			}
			else
			{
				return null;
			}
		}
        /// <summary>
        /// 根据条件得到一个对象实体
        /// </summary>
        public DotBBS.Model.Topic GetModel(string where)
        {
            // The caller's where follows "1=1". When several rows match, only the first row in the
            // returned order is mapped; an empty where maps the first row of the whole table.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" * ");
            strSql.Append(" from DotTopic ");
            strSql.Append(" where 1=1 " + where);
            DotBBS.Model.Topic model = new DotBBS.Model.Topic();
            DataSet ds = db.GetDataSet(strSql.ToString());
            // The column-to-property mapping below repeats GetModel(int) line for line, so a
            // change to the columns must be made in all three GetModel overloads.
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows[0]["ID"].ToString() != "")
                {
                    model.ID = int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
                }
                model.TopType = int.Parse(ds.Tables[0].Rows[0]["TopType"].ToString());
                model.IsBest = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsBest"].ToString());
                if (ds.Tables[0].Rows[0]["AddTime"].ToString() != "")
                {
                    model.AddTime = DateTime.Parse(ds.Tables[0].Rows[0]["AddTime"].ToString());
                }
                if (ds.Tables[0].Rows[0]["ViewCount"].ToString() != "")
                {
                    model.ViewCount = int.Parse(ds.Tables[0].Rows[0]["ViewCount"].ToString());
                }

                model.IsBesting = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsBesting"].ToString());
                model.IsDeleting = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsDeleting"].ToString());
                model.IsWorse = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsWorse"].ToString());
                model.UserID = ds.Tables[0].Rows[0]["UserID"].ToString();
                if (ds.Tables[0].Rows[0]["BigClassID"].ToString() != "")
                {
                    model.BigClassID = int.Parse(ds.Tables[0].Rows[0]["BigClassID"].ToString());
                }
                if (ds.Tables[0].Rows[0]["SmallClassID"].ToString() != "")
                {
                    model.SmallClassID = int.Parse(ds.Tables[0].Rows[0]["SmallClassID"].ToString());
                }
                model.Title = ds.Tables[0].Rows[0]["Title"].ToString();
                model.Content = ds.Tables[0].Rows[0]["Content"].ToString();
                if (ds.Tables[0].Rows[0]["IsLocked"].ToString() != "")
                {
                    model.IsLocked = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsLocked"].ToString());
                }
                if (ds.Tables[0].Rows[0]["IsGuest"].ToString() != "")
                {
                    model.IsGuest = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsGuest"].ToString());
                }
                if (ds.Tables[0].Rows[0]["IsHide"].ToString() != "")
                {
                    model.IsHide = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsHide"].ToString());
                }
                if (ds.Tables[0].Rows[0]["IsHideAddon"].ToString() != "")
                {
                    model.IsHideAddon = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsHideAddon"].ToString());
                }
                if (ds.Tables[0].Rows[0]["IsReplyInMail"].ToString() != "")
                {
                    model.IsReplyInMail = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsReplyInMail"].ToString());
                }
                if (ds.Tables[0].Rows[0]["IsScoreRank"].ToString() != "")
                {
                    model.IsScoreRank = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsScoreRank"].ToString());
                }
                if (ds.Tables[0].Rows[0]["ScoreRank"].ToString() != "")
                {
                    model.ScoreRank = Convert.ToInt32(ds.Tables[0].Rows[0]["ScoreRank"].ToString());
                }
                if (ds.Tables[0].Rows[0]["IsMoneyRank"].ToString() != "")
                {
                    model.IsMoneyRank = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsMoneyRank"].ToString());
                }
                if (ds.Tables[0].Rows[0]["MoneyRank"].ToString() != "")
                {
                    model.MoneyRank = Convert.ToInt32(ds.Tables[0].Rows[0]["MoneyRank"].ToString());
                }
                if (ds.Tables[0].Rows[0]["LastReplyID"].ToString() != "")
                {
                    model.LastReplyID = Convert.ToInt32(ds.Tables[0].Rows[0]["LastReplyID"].ToString());
                }
                if (ds.Tables[0].Rows[0]["LastReplyTime"].ToString() != "")
                {
                    model.LastReplyTime = Convert.ToDateTime(ds.Tables[0].Rows[0]["LastReplyTime"].ToString());
                }
                model.LastReplyUserID = ds.Tables[0].Rows[0]["LastReplyUserID"].ToString();
                model.LastReplyContent = ds.Tables[0].Rows[0]["LastReplyContent"].ToString();
                if (ds.Tables[0].Rows[0]["UpdateTime"] != null && ds.Tables[0].Rows[0]["UpdateTime"].ToString() != "")
                {
                    model.UpdateTime = Convert.ToDateTime(ds.Tables[0].Rows[0]["UpdateTime"].ToString());
                }
                return model;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 根据top及条件得到一个对象实体
        /// </summary>
        public DotBBS.Model.Topic GetModel(string top, string where)
        {
            // A top of "1" gives "select top 1 * from DotTopic where 1=1 ..."; an empty top omits
            // the clause. An order by may end the where text, as in " and BigClassID=2 order by ID
            // desc", to choose which row comes first.
            string topString = "";
            if (top != "")
            {
                topString = "top " + top;
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + topString );
            strSql.Append(" * ");
            strSql.Append(" from DotTopic ");
            strSql.Append(" where 1=1 " + where);
            DotBBS.Model.Topic model = new DotBBS.Model.Topic();
            DataSet ds = db.GetDataSet(strSql.ToString());
            // Unlike the other two overloads, this one returns null when the helper returns a null
            // data set, instead of throwing.
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ID"].ToString() != "")
                    {
                        model.ID = int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
                    }
                    // TopType and the first four flags again have no empty check, unlike the
                    // guarded columns that follow.
                    model.TopType = int.Parse(ds.Tables[0].Rows[0]["TopType"].ToString());
                    model.IsBest = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsBest"].ToString());
                    if (ds.Tables[0].Rows[0]["AddTime"].ToString() != "")
                    {
                        model.AddTime = DateTime.Parse(ds.Tables[0].Rows[0]["AddTime"].ToString());
                    }
                    if (ds.Tables[0].Rows[0]["ViewCount"].ToString() != "")
                    {
                        model.ViewCount = int.Parse(ds.Tables[0].Rows[0]["ViewCount"].ToString());
                    }

                    model.IsBesting = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsBesting"].ToString());
                    model.IsDeleting = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsDeleting"].ToString());
                    model.IsWorse = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsWorse"].ToString());
                    model.UserID = ds.Tables[0].Rows[0]["UserID"].ToString();
                    if (ds.Tables[0].Rows[0]["BigClassID"].ToString() != "")
                    {
                        model.BigClassID = int.Parse(ds.Tables[0].Rows[0]["BigClassID"].ToString());
                    }
                    if (ds.Tables[0].Rows[0]["SmallClassID"].ToString() != "")
                    {
                        model.SmallClassID = int.Parse(ds.Tables[0].Rows[0]["SmallClassID"].ToString());
                    }
                    model.Title = ds.Tables[0].Rows[0]["Title"].ToString();
                    model.Content = ds.Tables[0].Rows[0]["Content"].ToString();
                    if (ds.Tables[0].Rows[0]["IsLocked"].ToString() != "")
                    {
                        model.IsLocked = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsLocked"].ToString());
                    }
                    if (ds.Tables[0].Rows[0]["IsGuest"].ToString() != "")
                    {
                        model.IsGuest = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsGuest"].ToString());
                    }
                    if (ds.Tables[0].Rows[0]["IsHide"].ToString() != "")
                    {
                        model.IsHide = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsHide"].ToString());
                    }
                    if (ds.Tables[0].Rows[0]["IsHideAddon"].ToString() != "")
                    {
                        model.IsHideAddon = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsHideAddon"].ToString());
                    }
                    if (ds.Tables[0].Rows[0]["IsReplyInMail"].ToString() != "")
                    {
                        model.IsReplyInMail = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsReplyInMail"].ToString());
                    }
                    if (ds.Tables[0].Rows[0]["IsScoreRank"].ToString() != "")
                    {
                        model.IsScoreRank = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsScoreRank"].ToString());
                    }
                    if (ds.Tables[0].Rows[0]["ScoreRank"].ToString() != "")
                    {
                        model.ScoreRank = Convert.ToInt32(ds.Tables[0].Rows[0]["ScoreRank"].ToString());
                    }
                    if (ds.Tables[0].Rows[0]["IsMoneyRank"].ToString() != "")
                    {
                        model.IsMoneyRank = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsMoneyRank"].ToString());
                    }
                    if (ds.Tables[0].Rows[0]["MoneyRank"].ToString() != "")
                    {
                        model.MoneyRank = Convert.ToInt32(ds.Tables[0].Rows[0]["MoneyRank"].ToString());
                    }
                    if (ds.Tables[0].Rows[0]["LastReplyID"].ToString() != "")
                    {
                        model.LastReplyID = Convert.ToInt32(ds.Tables[0].Rows[0]["LastReplyID"].ToString());
                    }
                    if (ds.Tables[0].Rows[0]["LastReplyTime"].ToString() != "")
                    {
                        model.LastReplyTime = Convert.ToDateTime(ds.Tables[0].Rows[0]["LastReplyTime"].ToString());
                    }
                    model.LastReplyUserID = ds.Tables[0].Rows[0]["LastReplyUserID"].ToString();
                    model.LastReplyContent = ds.Tables[0].Rows[0]["LastReplyContent"].ToString();
                    if (ds.Tables[0].Rows[0]["UpdateTime"] != null && ds.Tables[0].Rows[0]["UpdateTime"].ToString() != "")
                    {
                        model.UpdateTime = Convert.ToDateTime(ds.Tables[0].Rows[0]["UpdateTime"].ToString());
                    }
                    return model;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 根据条件返回查询列表中第1行第1列的数据
        /// </summary>
        /// <param name="field">字段名</param>
        /// <param name="where">条件</param>
        public object Scalar(string field,string where)
        {
            // field is inserted as written, so it may be an expression such as count(1) or
            // max(ViewCount). The object from db.ExecuteScalar is returned without conversion, so
            // the caller must cast it.
            return db.ExecuteScalar("select " + field + " from [DotTopic] where 1>0 " + where);
        }

        /// <summary>
        /// 根据条件返回单个字段的列表
        /// </summary>
        /// <param name="fields">字段，可以单个字段，也可以多个字段(返回的是字符串)</param>
        /// <param name="where">条件</param>
        public IList<string> GetFieldValues(string fields, string where)
        {
            StringBuilder strSql = new StringBuilder();
            // fields and where are inserted as written; the helper's GetList turns the result into
            // the returned list of strings.
            strSql.Append("select " + fields + " from [DotTopic] where 1>0 " + where);
            return db.GetList(strSql.ToString());
        }
        /// <summary>
        /// 根据条件返回单个字段的列表
        /// </summary>
        /// <param name="topNum">显示的条数</param>
        /// <param name="fields">字段</param>
        /// <param name="where">条件</param>
        public IList<string> GetFieldValues(string topNum,string fields, string where)
        {
            string topString = "";
            if (topNum != "")
            {
                // topNum is inserted as text: "10" gives "select top 10  ID from [DotTopic] ...".
                // An empty topNum returns every matching row.
                topString = "top " + topNum + " ";
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + topString + " " + fields + " from [DotTopic] where 1>0 " + where);
            return db.GetList(strSql.ToString());
        }
        /// <summary>
		/// 根据条件获得数据列表
        /// </summary>
        /// <param name="fields">字段</param>
        /// <param name="where">条件</param>
		public DataSet GetList(string fields,string where)
		{
			StringBuilder strSql=new StringBuilder();
			// fields can be "*" or a comma-separated list. Every matching row is returned, in
			// whatever order the database chooses, because no order by is added unless the caller
			// puts one in where.
			strSql.Append("select " + fields);
            strSql.Append(" FROM [DotTopic] where 1 > 0 "+where);
			return db.GetDataSet(strSql.ToString());
		}

		/// <summary>
        /// 根据条件获得数据列表
		/// </summary>
        /// <param name="topNum">显示的条数</param>
        /// <param name="fields">字段</param>
        /// <param name="where">条件</param>
        public DataSet GetList(string topNum, string fields, string where)
		{
            string topString = "";
            if (topNum != "")
            {
                topString = "top " + topNum + " ";
            }
			StringBuilder strSql=new StringBuilder();
			// Given topNum "10", fields "ID,Title" and where " and IsLocked=0", the statement is
			// "select top 10  ID,Title FROM [DotTopic] where 1 > 0  and IsLocked=0". The doubled
			// spaces do no harm.
			strSql.Append("select " + topString + " " + fields);
            strSql.Append(" FROM [DotTopic] where 1 > 0 " + where);
			return db.GetDataSet(strSql.ToString());
		}

		#endregion  BasicMethod
		#region  ExtensionMethod
        /// <summary>
		/// 获取指定页数据集
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页显示数量</param>
        /// <param name="fields">字段</param>
        /// <param name="conditions">查询条件</param>
        /// <param name="orderField">排序字段</param>
        /// <param name="isDesc">是否倒序</param>
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
			// Requests one page from the helper for table DotTopic, then converts that page's rows
			// into a list of T through DotConvert.
			return DotConvert.DataTableToList<T>(db.GetPageDataTable(pageIndex, pageSize, fields, "DotTopic", conditions, orderField, isDesc));
        }
        /// <summary>
		/// 获取指定页数据集
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页显示数量</param>
        /// <param name="fields">字段</param>
        /// <param name="conditions">查询条件</param>
        /// <param name="orderField">排序字段</param>
        /// <param name="isDesc">是否倒序</param>
        public DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            // Same helper call as GetPageList, but the page is returned as a DataTable without
            // conversion.
            return db.GetPageDataTable(pageIndex, pageSize, fields, "DotTopic", conditions, orderField, isDesc);
        }

        /// <summary>
		/// 获取指定页数据集
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页显示数量</param>
        /// <param name="fields">字段</param>
        /// <param name="conditions">查询条件</param>
        /// <param name="orderField">排序字段</param>
        /// <param name="isDesc">是否倒序</param>
        public DataTable GetMPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            // Calls the helper's GetMPageDataTable instead of GetPageDataTable, with the same
            // arguments and table name.
            return db.GetMPageDataTable(pageIndex, pageSize, fields, "DotTopic", conditions, orderField, isDesc);
        }
		#endregion  ExtensionMethod
	}
}
