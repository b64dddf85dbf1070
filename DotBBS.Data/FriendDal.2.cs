/*
 * Reads and writes rows of the DotFriend table through an IDBHelp obtained from DBHelp.Create().
 * Most methods build SQL text and append a caller-written condition after a constant-true test
 * such as "1=1", so the condition must begin with a connector like " and UserID='x'", and an empty
 * condition matches every row. Add and Update(model, where) bind UserID and FriendUser as
 * positional @p0 and @p1 arguments, while AddTime is written into the text as a quoted literal.
 * GetModel maps the first matching row back into a Friend, and the remaining methods return lists,
 * counts or pages built from the same kind of fragments.
 */
using System;
using System.Data;
using DotBBS.Data.Factory;
using DotBBS.Common;
using DotBBS.Model;

namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类:Friend
	/// </summary>
	public class FriendDal
	{
		/// <summary>
		/// Filled from DBHelp.Create() once per FriendDal instance; every query in this class runs
		/// through it.
		/// </summary>
		private IDBHelp db = DBHelp.Create();

		public FriendDal()
		{}
		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string where)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("select count(1) from DotFriend where 1=1 "+where);
			return db.IsExists(strSql.ToString());
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.Friend model)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("insert into DotFriend(");
			strSql.Append("UserID,FriendUser,AddTime");
			strSql.Append(")");
			strSql.Append(" values (");
			strSql.Append("@p0,");
			strSql.Append("@p1,");
			// AddTime goes in as the DateTime's default string form inside quotes, so the database
			// must be able to parse that text.
			strSql.Append("'"+model.AddTime+"'");
			strSql.Append(")");
			
			// The argument order must match the @p0, @p1 numbering in the SQL text.
			db.ExecuteNonQuery(strSql.ToString(), model.UserID, model.FriendUser);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.Friend model,string where)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("update DotFriend set ");
			strSql.Append("UserID=@p0,");
			strSql.Append("FriendUser=@p1,");
			strSql.Append("AddTime='"+model.AddTime+"'");
			// The where fragment decides which rows change; an empty fragment updates every row in
			// DotFriend.
			strSql.Append(" where 1=1 "+where);
			db.ExecuteNonQuery(strSql.ToString(), model.UserID, model.FriendUser);
		}
		/// <summary>
		/// Builds a SET list from text shaped like "Field|Value#Field|Value"; values are pasted in
		/// unquoted, so strings bring their own quotes: "UserID|'a'#FriendUser|'b'" becomes
		/// "UserID='a',FriendUser='b'".
		/// </summary>
		public void Update(string fieldValues, string where)
		{
			string set = "";
			if (fieldValues != "")
			{
				// A trailing '#' is added if missing; the split then yields an empty last entry,
				// which the loop skips. A null fieldValues throws here when Length is read.
				if (fieldValues.Substring(fieldValues.Length - 1) != "#")
				{
					fieldValues = fieldValues + "#";
				}
				string[] arrFieldValue = fieldValues.Split('#');

				for (int i = 0; i < arrFieldValue.Length; i++)
				{
					if (arrFieldValue[i] != "")
					{
						// An entry with no '|' makes index [1] throw IndexOutOfRangeException;
						// text after a second '|' is dropped.
						set = set + arrFieldValue[i].Split('|')[0] + "=" + arrFieldValue[i].Split('|')[1] + ",";
					}
				}
			}
			if (set != "")
			{
				// Drops the comma left after the last pair; if nothing was parsed, the statement
				// is sent with an empty SET list.
				set = set.Substring(0, set.Length - 1);
			}
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("update [DotFriend] set ");
			strSql.Append(set);
			strSql.Append(" where 1>0 "+where);
			db.ExecuteNonQuery(strSql.ToString());
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(string where)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("delete from DotFriend ");
			strSql.Append(" where 1=1 "+where);
			db.ExecuteNonQuery(strSql.ToString());
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.Friend GetModel(string where)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("select  ");
			strSql.Append(" [ID],[UserID],[FriendUser],[AddTime] ");
			strSql.Append(" from DotFriend ");
			strSql.Append(" where 1=1 "+where);
			DotBBS.Model.Friend model=new DotBBS.Model.Friend();
			DataSet ds=db.GetDataSet(strSql.ToString());
			// Only the first returned row is used; no row gives null rather than the empty model.
			if(ds.Tables[0].Rows.Count>0)
			{
                model.ID = int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
                model.UserID = ds.Tables[0].Rows[0]["UserID"].ToString();
                model.FriendUser = ds.Tables[0].Rows[0]["FriendUser"].ToString();
                // A NULL AddTime reads as an empty string, so the property keeps its default
                // value.
                if(ds.Tables[0].Rows[0]["AddTime"].ToString()!="")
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
		/// 获得某一字段列表
		/// </summary>
		public System.Collections.Generic.IList<string> GetFieldValues(string fields,string where)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			// fields is inserted as written, e.g. "FriendUser" gives one string per row from
			// db.GetList.
			strSql.Append("select "+fields+" from [DotFriend] where 1>0 "+where);
			return db.GetList(strSql.ToString());
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string fields,string where)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("select " + fields + " ");
			strSql.Append(" FROM DotFriend ");
			// Here the WHERE clause is left out entirely when the fragment is blank; a null
			// fragment throws on Trim.
			if (where.Trim() != "")
			{
				strSql.Append(" where 1=1 " + where); 
			}
			return db.GetDataSet(strSql.ToString());		
		}

		/// <summary>
		/// 获得记录总数
		/// </summary>
		public int GetRecordCount(string where)
		{
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
			strSql.Append("select count(1) ");
			strSql.Append(" FROM DotFriend where 1 > 0 "+where);
			object obj = db.ExecuteScalar(strSql.ToString());
			// A null scalar is reported as 0 rather than raising an error.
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
		/// 分页查询数据
		/// </summary>
		/// <param name="pageIndex">当前页 pageIndex </param>
		/// <param name="pageSize">页大小 pageSize </param>
		/// <param name="fields">队列字段 fields </param>
		/// <param name="conditions">条件 conditions</param>
		/// <param name="orderField">排序字段 orderField </param>
		/// <param name="isDesc">是否降序 isDesc </param>
		/// <returns>DataTable</returns>
		public DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
		{
			// Paging, ordering and the condition syntax are handled by the helper; this method
			// only supplies the table name.
			return db.GetPageDataTable(pageIndex, pageSize, fields, "DotFriend", conditions, orderField, isDesc); 
		}

		#endregion  BasicMethod
	}
}
