/*
 * Reads and writes rows of the DotAd table through an IDBHelp obtained from DBHelp.Create. The
 * five text fields are passed as positional arguments for @p0 to @p4, while IDs and UpdateTime are
 * written straight into the SQL text. The strWhere and where arguments are appended after a
 * condition that is always true, so callers pass either an empty string or a fragment starting
 * with " and". Single-row reads map columns by hand, while GetPageList maps the paged table by
 * name through DotConvert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DotBBS.Data.Factory;
using DotBBS.Common;
using DotBBS.Model;

namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类:Ad
	/// </summary>
	public class AdDal
	{
		/// <summary>
		/// Each AdDal gets its own db, and every method below sends its SQL through it.
		/// </summary>
		private IDBHelp db = DBHelp.Create();

		public AdDal()
		{}
		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int ID)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("select count(1) from DotAd where ID="+ID+"");
			return db.IsExists(strSql.ToString());
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string name)
		{
			System.Text.StringBuilder strSql = new System.Text.StringBuilder();
			strSql.Append("select count(1) from DotAd where AdName=@p0");
			// name supplies the value for @p0.
			return db.IsExists(strSql.ToString(), name);
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.Ad model)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("insert into DotAd(");
			strSql.Append("AdName,AdType,AdText,AdPic,AdUrl,UpdateTime");
			strSql.Append(")");
			strSql.Append(" values (");
			strSql.Append("@p0,");
			strSql.Append("@p1,");
			strSql.Append("@p2,");
			strSql.Append("@p3,");
			strSql.Append("@p4,");
			// UpdateTime is written as a quoted literal in the current culture's date format, so
			// the database must accept that format; only the five text values are bound.
			strSql.Append("'" + model.UpdateTime + "'");
			strSql.Append(")");
			
			// The arguments follow the placeholder order AdName, ADType, AdText, AdPic, AdUrl, and
			// reordering either list shifts values into the wrong columns.
			db.ExecuteNonQuery(strSql.ToString(), model.AdName, model.ADType, model.AdText, model.AdPic, model.AdUrl);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.Ad model)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("update DotAd set ");
			strSql.Append("AdName=@p0,");
			strSql.Append("AdType=@p1,");
			strSql.Append("AdText=@p2,");
			strSql.Append("AdPic=@p3,");
			strSql.Append("AdUrl=@p4,");
			strSql.Append("UpdateTime='" + model.UpdateTime + "'");
			// The row is picked by model.ID, and an ID that matches no row updates nothing.
			strSql.Append(" where ID="+model.ID+"");
			db.ExecuteNonQuery(strSql.ToString(), model.AdName, model.ADType, model.AdText, model.AdPic, model.AdUrl);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("delete from DotAd ");
			strSql.Append(" where ID="+ID);
			db.ExecuteNonQuery(strSql.ToString());
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.Ad GetModel(int ID)
		{
			
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("select  ");
			strSql.Append(" [ID],[AdName],[AdType],[AdText],[AdPic],[AdUrl],[UpdateTime] ");
			strSql.Append(" from DotAd ");
			strSql.Append(" where ID="+ID+"");
			DotBBS.Model.Ad model=new DotBBS.Model.Ad();
			DataSet ds= db.GetDataSet(strSql.ToString());
			// ID is taken from the argument before the result is known, but the model is dropped
			// when no row comes back.
			model.ID=ID;
			if(ds.Tables[0].Rows.Count>0)
			{
				model.AdName=ds.Tables[0].Rows[0]["AdName"].ToString();
				model.ADType = ds.Tables[0].Rows[0]["AdType"].ToString();
				model.AdText=ds.Tables[0].Rows[0]["AdText"].ToString();
				model.AdPic=ds.Tables[0].Rows[0]["AdPic"].ToString();
				model.AdUrl=ds.Tables[0].Rows[0]["AdUrl"].ToString();
				// A NULL UpdateTime reads as an empty string, so the property keeps its default
				// instead of reaching DateTime.Parse.
				if(ds.Tables[0].Rows[0]["UpdateTime"].ToString()!="")
				{
					model.UpdateTime=DateTime.Parse(ds.Tables[0].Rows[0]["UpdateTime"].ToString());
				}
				return model;
			}
			else
			{
				// A missing ID yields null rather than an empty model, so callers must check.
				return null;
			}
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.Ad GetModel(string where)
		{

			System.Text.StringBuilder strSql = new System.Text.StringBuilder();
			strSql.Append("select  ");
			strSql.Append(" [ID],[AdName],[AdType],[AdText],[AdPic],[AdUrl],[UpdateTime] ");
			strSql.Append(" from DotAd ");
			// where follows "1=1", so it must begin with a connector such as " and ...". Only the
			// first matching row is used, and an empty where takes the first row of the table.
			strSql.Append(" where 1=1 " + where);
			DotBBS.Model.Ad model = new DotBBS.Model.Ad();
			DataSet ds = db.GetDataSet(strSql.ToString());
			if (ds.Tables[0].Rows.Count > 0)
			{
				// Unlike GetModel(int), ID comes from the row, because the caller did not supply
				// one.
				model.ID = int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
				model.AdName = ds.Tables[0].Rows[0]["AdName"].ToString();
				model.ADType = ds.Tables[0].Rows[0]["AdType"].ToString();
				model.AdText = ds.Tables[0].Rows[0]["AdText"].ToString();
				model.AdPic = ds.Tables[0].Rows[0]["AdPic"].ToString();
				model.AdUrl = ds.Tables[0].Rows[0]["AdUrl"].ToString();
				if (ds.Tables[0].Rows[0]["UpdateTime"].ToString() != "")
				{
					model.UpdateTime = DateTime.Parse(ds.Tables[0].Rows[0]["UpdateTime"].ToString());
				}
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
            strSql.Append("select [ID],[AdName],[AdType],[AdText],[AdPic],[AdUrl],[UpdateTime] ");
			// An empty strWhere lists every ad.
			strSql.Append(" FROM DotAd where 1 > 0 "+strWhere);
			return db.GetDataSet(strSql.ToString());
		}

		/// <summary>
		/// 获得记录总数
		/// </summary>
		public int GetRecordCount(string strWhere)
		{
			System.Text.StringBuilder strSql=new System.Text.StringBuilder();
			strSql.Append("select count(1) ");
			strSql.Append(" FROM DotAd where 1 > 0 "+strWhere);
			object obj = db.ExecuteScalar(strSql.ToString());
			// A null scalar result counts as zero records.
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
		/// <returns>IList</returns>
		public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
		{
            // Paging, field choice and ordering are handed to GetPageDataTable with the table name
            // DotAd; T is filled only through members named like the selected fields.
            return DotConvert.DataTableToList<T>(db.GetPageDataTable(pageIndex, pageSize, fields, "DotAd", conditions, orderField, isDesc));
		}

		#endregion  BasicMethod
	}
}
