/*
 * Provides the data access for forum topics stored in DotTopic. Add and the model-based Update
 * write every column, putting the eleven boolean flags into the statement as the placeholders @p0
 * to @p10, whose values travel as extra arguments to db.ExecuteNonQuery. Text goes through
 * SqlText, and numbers and dates are written in place. The two GetModel overloads rebuild one
 * Topic from the first row of a select *. The remaining methods splice caller-supplied field
 * lists, TOP counts and where fragments into SQL that begins with an always-true condition, so the
 * fragments must start with and or or, and paged reads go to db.GetPageDataTable on the DotTopic
 * table.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using DotBBS.Model;
using DotBBS.Common;
using System.Collections.Generic;
using DotBBS.Data.Factory;
namespace DotBBS.Data
{
	 	//Topic
		public class TopicDal
		{

            /// <summary>
            /// Obtained once per TopicDal object; every query in this class goes through it.
            /// </summary>
            private IDBHelp db = DBHelp.Create();

			public TopicDal()
			{}
			#region  BasicMethod

		/// <summary>
		/// Doubles single quotes so a value stays inside its quoted literal; null becomes the empty
		/// string.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

        public bool Exists(string title)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from DotTopic");
			// A match is by exact title only, with the answer taken from db.IsExists.
			strSql.Append(" where title='"+SqlText(title)+"' ");
			return db.IsExists(strSql.ToString());
		}


		
		public void Add(DotBBS.Model.Topic model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into DotTopic(");
			strSql.Append("TopType,IsBest,AddTime,ViewCount,IsBesting,IsDeleting,IsWorse,UserID,BigClassID,SmallClassID,Title,Content,IsLocked,IsGuest,IsHide,IsHideAddon,IsReplyInMail,IsScoreRank,ScoreRank,IsMoneyRank,MoneyRank,LastReplyID,LastReplyTime,LastReplyUserID,LastReplyContent,UpdateTime");
			strSql.Append(")");
			strSql.Append(" values (");
			strSql.Append(""+model.TopType+",");
            // IsBest is not written into the text; @p0 stands for it, and its value is the first
            // extra argument passed at the end of the method.
            strSql.Append("@p0,");
			// Dates are written through DateTime.ToString, so their text follows the current
			// culture's format and must be one the database can read back.
			strSql.Append("'"+model.AddTime+"',");
			strSql.Append(""+model.ViewCount+",");
            strSql.Append("@p1,");
            strSql.Append("@p2,");
            strSql.Append("@p3,");
			// UserID is stored as quoted text, not as a number.
			strSql.Append("'"+SqlText(model.UserID)+"',");
			strSql.Append(""+model.BigClassID+",");
			strSql.Append(""+model.SmallClassID+",");
			strSql.Append("'"+SqlText(model.Title)+"',");
			strSql.Append("'"+SqlText(model.Content)+"',");
            strSql.Append("@p4,");
            strSql.Append("@p5,");
            strSql.Append("@p6,");
            strSql.Append("@p7,");
            strSql.Append("@p8,");
            strSql.Append("@p9,");
            // ScoreRank and MoneyRank are numbers written in place, while their matching flags
            // IsScoreRank and IsMoneyRank travel as @p9 and @p10.
            strSql.Append("" + model.ScoreRank + ",");
            strSql.Append("@p10,");
            strSql.Append("" + model.MoneyRank + ",");
			strSql.Append(""+model.LastReplyID+",");
			strSql.Append("'"+model.LastReplyTime+"',");
			strSql.Append("'"+SqlText(model.LastReplyUserID)+"',");
			strSql.Append("'"+SqlText(model.LastReplyContent)+"',");
			strSql.Append("'"+model.UpdateTime+"'");
			strSql.Append(")");
			// The eleven flag arguments must stay in the same order as the placeholders: IsBest
			// @p0, IsBesting @p1, IsDeleting @p2, IsWorse @p3, IsLocked @p4, IsGuest @p5, IsHide
			// @p6, IsHideAddon @p7, IsReplyInMail @p8, IsScoreRank @p9, IsMoneyRank @p10. Here the
			// flags go as arguments rather than text, so this method has no DBType branch. Adding
			// a flag means adding both a placeholder and an argument at the matching position.
			db.ExecuteNonQuery(strSql.ToString(), model.IsBest, model.IsBesting, model.IsDeleting, model.IsWorse, model.IsLocked, model.IsGuest, model.IsHide, model.IsHideAddon, model.IsReplyInMail, model.IsScoreRank, model.IsMoneyRank);
		}
		
		public void Update(DotBBS.Model.Topic model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update DotTopic set ");
			strSql.Append("TopType="+model.TopType+",");
            // Uses the same @p numbering as Add, so the argument list at the end of this method is
            // identical to Add's.
            strSql.Append("IsBest=@p0,");
			strSql.Append("AddTime='"+model.AddTime+"',");
			strSql.Append("ViewCount="+model.ViewCount+",");
            strSql.Append("IsBesting=@p1,");
            strSql.Append("IsDeleting=@p2,");
            strSql.Append("IsWorse=@p3,");
			strSql.Append("UserID='"+SqlText(model.UserID)+"',");
			strSql.Append("BigClassID="+model.BigClassID+",");
			strSql.Append("SmallClassID="+model.SmallClassID+",");
			strSql.Append("Title='"+SqlText(model.Title)+"',");
			strSql.Append("Content='"+SqlText(model.Content)+"',");
            strSql.Append("IsLocked=@p4,");
            strSql.Append("IsGuest=@p5,");
            strSql.Append("IsHide=@p6,");
            strSql.Append("IsHideAddon=@p7,");
            strSql.Append("IsReplyInMail=@p8,");
            strSql.Append("IsScoreRank=@p9,");
            strSql.Append("ScoreRank=" + model.ScoreRank + ",");
            strSql.Append("IsMoneyRank=@p10,");
            strSql.Append("MoneyRank=" + model.MoneyRank + ",");
            strSql.Append("LastReplyID=" + model.LastReplyID + ",");
			strSql.Append("LastReplyTime='"+model.LastReplyTime+"',");
			strSql.Append("LastReplyUserID='"+SqlText(model.LastReplyUserID)+"',");
            strSql.Append("LastReplyContent='" + SqlText(model.LastReplyContent) + "',");
			strSql.Append("UpdateTime='"+model.UpdateTime+"'");
			// The row is chosen by ID, but AddTime and every other column are rewritten from the
			// model too, so a partly filled model overwrites stored values.
			strSql.Append(" where ID="+model.ID+"");
			db.ExecuteNonQuery(strSql.ToString(), model.IsBest, model.IsBesting, model.IsDeleting, model.IsWorse, model.IsLocked, model.IsGuest, model.IsHide, model.IsHideAddon, model.IsReplyInMail, model.IsScoreRank, model.IsMoneyRank);
		}
		
		/// <summary>
		/// 批量修改记录 如：
		/// 批量设置推荐 fieldValues参数以#隔开别分是字段与值,如 "IsHide|0#IsLocked|0"
		/// </summary>
		public void Update(string fieldValues,string where)
		{
			// Builds the SET list from fieldValues. Example: 'IsHide|0#IsLocked|1' gets a trailing
			// '#' and splits into 'IsHide|0', 'IsLocked|1' and an empty piece. The empty piece is
			// skipped, and dropping the last comma leaves 'IsHide=0,IsLocked=1'.
			string set = "";
			if(fieldValues!="")
			{
				if (fieldValues.Substring(fieldValues.Length-1) != "#")
				{
					fieldValues += "#";
				}
				string[] arrFieldValue = fieldValues.Split('#');
				for(int i=0;i<arrFieldValue.Length;i++)
				{
					if(arrFieldValue[i]!="")
					{
						// Values are copied verbatim, so a text value must carry its own quotes; a
						// piece with no '|' makes the index [1] throw IndexOutOfRangeException.
						set += arrFieldValue[i].Split('|')[0]+"="+arrFieldValue[i].Split('|')[1]+",";
					}
				}
			}

			if(set!="")
			{
				set = set.Substring(0,set.Length-1);
			}
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update [DotTopic] set ");
			strSql.Append(set);
			// where follows 1>0, so an empty where updates every topic in the table.
			strSql.Append(" where 1>0 "+where);
			db.ExecuteNonQuery(strSql.ToString());
		}
		
		public void Delete(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from DotTopic ");
			// Deletes only the topic row with this ID; nothing in this method touches other
			// tables.
			strSql.Append(" where ID="+ID+"" );
			db.ExecuteNonQuery(strSql.ToString());
		}
		
		
		public DotBBS.Model.Topic GetModel(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  ");
			// Because of select *, the mapping below depends on DotTopic having every column it
			// names; a missing column makes the row indexer throw.
			strSql.Append(" * ");
			strSql.Append(" from DotTopic ");
			strSql.Append(" where ID="+ID+" " );
			DotBBS.Model.Topic model=new DotBBS.Model.Topic();
			
			DataSet ds=db.GetDataSet(strSql.ToString());
			if(ds.Tables[0].Rows.Count>0)
			{
				
				if(ds.Tables[0].Rows[0]["ID"].ToString()!="")
				{
					model.ID=int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
				}
				// TopType and the four flags IsBest, IsBesting, IsDeleting and IsWorse are read
				// without an empty check and must be non-NULL. The other nullable columns are
				// skipped when empty, leaving the value the new Topic already holds.
				model.TopType=int.Parse(ds.Tables[0].Rows[0]["TopType"].ToString());
                model.IsBest = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsBest"].ToString());
				if(ds.Tables[0].Rows[0]["AddTime"].ToString()!="")
				{
					model.AddTime=DateTime.Parse(ds.Tables[0].Rows[0]["AddTime"].ToString());
				}
				if(ds.Tables[0].Rows[0]["ViewCount"].ToString()!="")
				{
					model.ViewCount=int.Parse(ds.Tables[0].Rows[0]["ViewCount"].ToString());
				}
                model.IsBesting = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsBesting"].ToString());
                model.IsDeleting = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsDeleting"].ToString());
                model.IsWorse = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsWorse"].ToString());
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
                    model.IsHideAddon = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsHideAddon"].ToString());
				}
                if(ds.Tables[0].Rows[0]["IsReplyInMail"].ToString()!="")
				{
                    model.IsReplyInMail = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsReplyInMail"].ToString());
				}
                if(ds.Tables[0].Rows[0]["IsScoreRank"].ToString()!="")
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
					model.LastReplyID=Convert.ToInt32(ds.Tables[0].Rows[0]["LastReplyID"].ToString());
				}
                if (ds.Tables[0].Rows[0]["LastReplyTime"].ToString() != "")
				{
					model.LastReplyTime=Convert.ToDateTime(ds.Tables[0].Rows[0]["LastReplyTime"].ToString());
				}
				model.LastReplyUserID=ds.Tables[0].Rows[0]["LastReplyUserID"].ToString();
				model.LastReplyContent=ds.Tables[0].Rows[0]["LastReplyContent"].ToString();
                // A database NULL arrives as DBNull, whose text is empty, so the empty-text test
                // is what leaves UpdateTime unset.
                if (ds.Tables[0].Rows[0]["UpdateTime"] != null && ds.Tables[0].Rows[0]["UpdateTime"].ToString() != "")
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
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.Topic GetModel(string top,string where)
		{
			// top is spliced in as text: '1' gives 'select top 1 * ...', while an empty string
			// leaves out the TOP clause and fetches every match.
			string tmpTop = "";
			if(top!="")
			{
				tmpTop = "top " + top;
			}
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select "+ tmpTop);
			strSql.Append(" * ");
			strSql.Append(" from DotTopic ");
			// where is appended after 1=1 and must start with and or or. Only the first returned
			// row is mapped, so an order by placed at the end of where decides which topic comes
			// back.
			strSql.Append(" where 1=1 " + where );
			DotBBS.Model.Topic model=new DotBBS.Model.Topic();
			
			
			DataSet ds=db.GetDataSet(strSql.ToString());
			// Unlike GetModel(int), a null DataSet is checked here and returns null, as does an
			// empty result.
			if(ds != null)
			{
				if(ds.Tables[0].Rows.Count>0)
				{
				
					if(ds.Tables[0].Rows[0]["ID"].ToString()!="")
					{
						model.ID=int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
					}
					// Same column rules as GetModel(int): these five values must be non-NULL, and
					// the rest are guarded.
					model.TopType=int.Parse(ds.Tables[0].Rows[0]["TopType"].ToString());
                    model.IsBest = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsBest"].ToString());
					if(ds.Tables[0].Rows[0]["AddTime"].ToString()!="")
					{
						model.AddTime=DateTime.Parse(ds.Tables[0].Rows[0]["AddTime"].ToString());
					}
					if(ds.Tables[0].Rows[0]["ViewCount"].ToString()!="")
					{
						model.ViewCount=int.Parse(ds.Tables[0].Rows[0]["ViewCount"].ToString());
					}
					model.IsBesting = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsBesting"].ToString());
					model.IsDeleting = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsDeleting"].ToString());
					model.IsWorse = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsWorse"].ToString());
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
		/// 得到一个表某字段值
		/// </summary>
		public object Scalar(string field,string where)
		{
			// Returns whatever db.ExecuteScalar gives for the selected expression; field may be an
			// aggregate such as max(ID).
			return db.ExecuteScalar("select "+field+" from [DotTopic] where 1>0 " + where);
		}

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public IList<string> GetFieldValues(string fields, string where)
        {
            StringBuilder strSql = new StringBuilder();
            // The list comes from db.GetList; fields and where are spliced in unchanged.
            strSql.Append("select "+fields+" from [DotTopic] where 1>0 " + where + "");
            return db.GetList(strSql.ToString());
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public IList<string> GetFieldValues(string topNum, string fields, string where)
        {
            string tmpTopNum = "";
            if(topNum != "")
            {
                // Example: topNum '10' with fields 'ID' gives 'select top 10  ID from [DotTopic]
                // where 1>0 ...'; an empty topNum drops the TOP clause.
                tmpTopNum = "top "+topNum+" ";
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + tmpTopNum + " " + fields + " from [DotTopic] where 1>0 " + where + "");
            return db.GetList(strSql.ToString());
        }


		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string fields, string where)
		{
			StringBuilder strSql=new StringBuilder();
			// Without a TOP count, every matching row is loaded into the DataSet.
			strSql.Append("select "+fields);
			strSql.Append(" FROM [DotTopic] where 1 > 0 " + where);
			return db.GetDataSet(strSql.ToString());
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string topNum, string fields, string where)
		{
			string tmpTop = "";
			if(topNum != "")
			{
				// Same TOP rule as GetFieldValues: an empty topNum returns all matches.
				tmpTop = "top "+topNum+" ";
			}
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select "+tmpTop+" "+fields);
			strSql.Append(" FROM [DotTopic] where 1 > 0 " + where);
			return db.GetDataSet(strSql.ToString());
		}

		/// <summary>
		/// 分页获取数据列表
		/// </summary>
		public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
		{
            // Paging happens in db.GetPageDataTable with the table name fixed to DotTopic, and
            // DotConvert.DataTableToList then turns the page's DataTable into a list of T.
            return DotConvert.DataTableToList<T>(db.GetPageDataTable(pageIndex, pageSize, fields, "DotTopic", conditions, orderField, isDesc));
		}

		/// <summary>
		/// 分页获取数据列表
		/// </summary>
		public DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
		{
            // Same page query as GetPageList, but the DataTable is returned without conversion.
            return db.GetPageDataTable(pageIndex, pageSize, fields, "DotTopic", conditions, orderField, isDesc);
		}

		#endregion  BasicMethod

		#region  ExtensionMethod

		#endregion  ExtensionMethod
	}
}
