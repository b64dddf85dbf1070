/*
 * Stores and reads user classes in DotUserClass, each with an ucID key, a name and an IsDefault
 * flag. Add and Update send the name and flag as @p0 and @p1, with their values as extra
 * arguments, so neither value needs quoting or a DBType branch, while the key goes into the text
 * as a number. GetModel returns null when no row matches, and GetList takes an optional where
 * fragment.
 */
using System;
using System.Data;
using DotBBS.Data.Factory;
using DotBBS.Common;
using DotBBS.Model;

namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类:UserClass
	/// </summary>
	public class UserClassDal
	{
        /// <summary>
        /// Obtained once per UserClassDal object; all four operations use it.
        /// </summary>
        private IDBHelp db = DBHelp.Create();

		public UserClassDal()
		{}
		#region  BasicMethod
        //PrimaryKeyName=ucID

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.UserClass model)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("insert into DotUserClass(");
			strSql.Append("ucName,IsDefault");
			strSql.Append(")");
			strSql.Append(" values (");
			strSql.Append("@p0,");
			strSql.Append("@p1");
			strSql.Append(")");
			
			// The argument order must match the placeholders: ucName is @p0 and IsDefault is @p1.
			db.ExecuteNonQuery(strSql.ToString(), model.ucName, model.IsDefault);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.UserClass model)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("update DotUserClass set ");
            strSql.Append("ucName=@p0,");
			strSql.Append("IsDefault=@p1");
			strSql.Append(" where ucID="+model.ucID+"");
			db.ExecuteNonQuery(strSql.ToString(), model.ucName, model.IsDefault);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("delete from DotUserClass ");
			strSql.Append(" where ucID="+ID);
			db.ExecuteNonQuery(strSql.ToString());
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.UserClass GetModel(int ID)
		{
			
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("select  ");
            strSql.Append(" [ucID],[ucName],[IsDefault] ");
			strSql.Append(" from DotUserClass ");
			strSql.Append(" where ucID="+ID+"");
			DotBBS.Model.UserClass model=new DotBBS.Model.UserClass();
			DataSet ds = db.GetDataSet(strSql.ToString());
			if(ds.Tables[0].Rows.Count>0)
			{
				if(ds.Tables[0].Rows[0]["ucID"].ToString()!="")
				{
					model.ucID=int.Parse(ds.Tables[0].Rows[0]["ucID"].ToString());
				}
                model.ucName = ds.Tables[0].Rows[0]["ucName"].ToString();
				// IsDefault is converted without an empty check, so the column must hold True or
				// False text.
				model.IsDefault=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsDefault"].ToString());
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
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
            strSql.Append("select [ucID],[ucName],[IsDefault] ");
			strSql.Append(" FROM DotUserClass ");
			// A blank strWhere returns every class; otherwise the fragment follows 1>0 and must
			// start with and or or.
			if(strWhere.Trim()!="")
			{
                strSql.Append(" where 1>0 " + strWhere);
			}
			return db.GetDataSet(strSql.ToString());
		}
		#endregion  BasicMethod
	}
}
