/*
 * Manages DotSmallClass rows, each tied to a BigClassID and holding a name, position, info text
 * and show and lock flags, through an IDBHelp from DBHelp.Create(). Text fields pass through
 * SqlText and are quoted into the SQL, numbers are written bare, and IsShow and IsLock are bound
 * as @p0 and @p1 in argument order. Single rows are addressed by SmallClassID, DeleteByBigClass
 * clears every small class of one big class, and Scalar and GetList accept caller fragments that
 * begin with a connector such as " and BigClassID=2".
 */
using System;
using System.Text;
using System.Data;
using DotBBS.Data.Factory;
using DotBBS.Model;


namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类SmallClass。
	/// </summary>
	public class SmallClassDal
	{
		IDBHelp db= DBHelp.Create();
		public SmallClassDal()
		{}
		#region  BasicMethod

		/// <summary>
		/// Doubles single quotes so a value can sit inside '...'; null yields the empty literal ''
		/// when concatenated.
		/// </summary>
		private static string SqlText(string value)
		{
			return value==null ? null : value.Replace("'","''");
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string smallClassName)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from DotSmallClass");
			// Matches on the exact name, not the id; a name such as it's is sent as 'it''s'.
			strSql.Append(" where SmallClassName='"+SqlText(smallClassName)+"'");
			return db.IsExists(strSql.ToString());
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.SmallClass model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into DotSmallClass(");
			strSql.Append("BigClassID,SmallClassName,SmallClassPos,Info,IsShow,IsLock");
			strSql.Append(")");
			strSql.Append(" values (");
			strSql.Append(""+model.BigClassID+",");
			strSql.Append("'"+SqlText(model.SmallClassName)+"',");
			strSql.Append(""+model.SmallClassPos+",");
			strSql.Append("'"+SqlText(model.Info)+"',");
			strSql.Append("@p0,");
			strSql.Append("@p1");
			strSql.Append(")");
			// The argument order must stay IsShow then IsLock to match @p0 and @p1.
			db.ExecuteNonQuery(strSql.ToString(), model.IsShow, model.IsLock);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.SmallClass model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update DotSmallClass set ");
			strSql.Append("BigClassID="+model.BigClassID+",");
			strSql.Append("SmallClassName='"+SqlText(model.SmallClassName)+"',");
			strSql.Append("SmallClassPos="+model.SmallClassPos+",");
			strSql.Append("Info='"+SqlText(model.Info)+"',");
			strSql.Append("IsShow=@p0,");
			strSql.Append("IsLock=@p1");
			// Only the row whose SmallClassID matches the model changes, and every other column is
			// overwritten from the model.
			strSql.Append(" where SmallClassID="+model.SmallClassID+"");
			db.ExecuteNonQuery(strSql.ToString(), model.IsShow, model.IsLock);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from DotSmallClass ");
			strSql.Append(" where SmallClassID="+ID);
			db.ExecuteNonQuery(strSql.ToString());
		}
		public void DeleteByBigClass(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from DotSmallClass ");
			// Removes every small class whose BigClassID equals ID.
			strSql.Append(" where BigClassID="+ID);
			db.ExecuteNonQuery(strSql.ToString());
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.SmallClass GetModel(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  ");
			strSql.Append(" [SmallClassID],[BigClassID],[SmallClassName],[SmallClassPos],[Info],[IsShow],[IsLock] ");
			strSql.Append(" from DotSmallClass ");
			strSql.Append(" where SmallClassID="+ID);
			DotBBS.Model.SmallClass model=new DotBBS.Model.SmallClass();
			DataSet ds=db.GetDataSet(strSql.ToString());
			if(ds.Tables[0].Rows.Count>0)
			{
				// Empty-string checks skip NULL ids; SmallClassPos, IsShow and IsLock have no such
				// check, so a NULL there throws during conversion.
				if(ds.Tables[0].Rows[0]["SmallClassID"].ToString()!="")
				{
					model.SmallClassID=int.Parse(ds.Tables[0].Rows[0]["SmallClassID"].ToString());
				}
				if(ds.Tables[0].Rows[0]["BigClassID"].ToString()!="")
				{
					model.BigClassID=int.Parse(ds.Tables[0].Rows[0]["BigClassID"].ToString());
				}
				model.SmallClassName=ds.Tables[0].Rows[0]["SmallClassName"].ToString();
				model.SmallClassPos=int.Parse(ds.Tables[0].Rows[0]["SmallClassPos"].ToString());
				model.Info=ds.Tables[0].Rows[0]["Info"].ToString();
				model.IsShow=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsShow"].ToString());
				model.IsLock=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsLock"].ToString());
				return model;
			}
			else
			{
				// No match returns null.
				return null;
			}
		}
        /// <summary>
        /// 返回首行首列语句
        /// </summary>
        public object Scalar(string field, string where)
        {
            StringBuilder strSql = new StringBuilder();
            // Returns the helper's scalar result for field, e.g. "count(1)" with where " and
            // BigClassID=2".
            strSql.Append(" select " + field + " from [DotSmallClass] where 1>0 " + where);
            return db.ExecuteScalar(strSql.ToString());
        }
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select [SmallClassID],[BigClassID],[SmallClassName],[SmallClassPos],[Info],[IsShow],[IsLock] ");
			strSql.Append(" FROM DotSmallClass ");
			// The WHERE clause is added only when strWhere has content; a null strWhere throws on
			// Trim.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where 1 > 0 "+strWhere);
			}
			return db.GetDataSet(strSql.ToString());
		}

		#endregion  BasicMethod
	}
}
