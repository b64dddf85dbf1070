/*
 * Reads and writes rows of DotBigClass through an IDBHelp obtained from DBHelp.Create.
 * BigClassName, Info and IsShow are bound as @p0 to @p2, while BigClassPos and BigClassID are
 * written into the SQL text. GetList adds a where clause only when the filter is not blank.
 */
using System;
using System.Data;
using DotBBS.Data.Factory;
using DotBBS.Common;
using DotBBS.Model;

namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类:BigClass
	/// </summary>
	public class BigClassDal
	{
        private IDBHelp db = DBHelp.Create();

		public BigClassDal()
		{}
		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string BigClassName)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("select count(1) from DotBigClass where BigClassName=@p0");
            return db.IsExists(strSql.ToString(), BigClassName);
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.BigClass model)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("insert into DotBigClass(");
			strSql.Append("BigClassName,BigClassPos,Info,IsShow");
			strSql.Append(")");
			strSql.Append(" values (");
			strSql.Append("@p0,");
			// BigClassPos sits between @p0 and @p1 in the text but is not a parameter, so the
			// argument list skips it: BigClassName, Info, IsShow.
			strSql.Append(""+model.BigClassPos+",");
			strSql.Append("@p1,");
			strSql.Append("@p2");
			strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString(), model.BigClassName, model.Info, model.IsShow);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.BigClass model)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("update DotBigClass set ");
			strSql.Append("BigClassName=@p0,");
			strSql.Append("BigClassPos="+model.BigClassPos+",");
			strSql.Append("Info=@p1,");
			strSql.Append("IsShow=@p2");
			// The row is picked by BigClassID, so the name itself can change.
			strSql.Append(" where BigClassID="+model.BigClassID+"");
            db.ExecuteNonQuery(strSql.ToString(), model.BigClassName, model.Info, model.IsShow);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int BigClassID)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("delete from DotBigClass ");
			strSql.Append(" where BigClassID="+BigClassID);
            db.ExecuteNonQuery(strSql.ToString());
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.BigClass GetModel(int ID)
		{
			
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("select  ");
			strSql.Append(" [BigClassID],[BigClassName],[BigClassPos],[Info],[IsShow] ");
			strSql.Append(" from DotBigClass ");
			strSql.Append(" where BigClassID="+ID+"");
            DotBBS.Model.BigClass model = new DotBBS.Model.BigClass();
            DataSet ds = db.GetDataSet(strSql.ToString());
			if(ds.Tables[0].Rows.Count>0)
			{
				// Only BigClassID gets this emptiness check; a NULL BigClassPos or IsShow makes
				// int.Parse or Convert.ToBoolean throw.
				if(ds.Tables[0].Rows[0]["BigClassID"].ToString()!="")
				{
					model.BigClassID=int.Parse(ds.Tables[0].Rows[0]["BigClassID"].ToString());
				}
				model.BigClassName=ds.Tables[0].Rows[0]["BigClassName"].ToString();
				model.BigClassPos=int.Parse(ds.Tables[0].Rows[0]["BigClassPos"].ToString());
				model.Info=ds.Tables[0].Rows[0]["Info"].ToString();
				// IsShow is converted from its string form, so "True" and "False" work, while "1"
				// makes Convert.ToBoolean throw.
				model.IsShow=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsShow"].ToString());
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
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("select [BigClassID],[BigClassName],[BigClassPos],[Info],[IsShow] ");
            strSql.Append(" FROM DotBigClass ");
            // Trim throws on null, so callers pass "" for all rows. Any other filter follows "1 >
            // 0" and must begin with a connector such as " and".
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where 1 > 0 " + strWhere);
            }
            return db.GetDataSet(strSql.ToString());
        }
		#endregion  BasicMethod
	}
}
