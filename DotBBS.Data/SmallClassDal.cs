/*
 * Reads and writes rows of the DotSmallClass table by building SQL text and handing it to an
 * IDBHelp obtained from DBHelp.Create. Text values pass through SqlText before being quoted, and
 * numbers are written bare. The IsShow and IsLock flags are written differently depending on the
 * DBType app setting. GetModel maps one row back into a SmallClass model and returns null when no
 * row matches, while Scalar and GetList accept SQL fragments written by the caller.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using DotBBS.Common;
using IDBHelp = DotBBS.Data.Factory.IDBHelp;
using DBHelp = DotBBS.Data.Factory.DBHelp;
namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类:版块
	/// </summary>
	public class SmallClassDal
	{
        /// <summary>
        /// Obtained once per SmallClassDal object; each method below sends its finished SQL through
        /// it.
        /// </summary>
        private IDBHelp db = DBHelp.Create();

        /// <summary>
        /// Doubles every single quote so the value stays inside a quoted SQL literal, e.g. O'Brien
        /// becomes O''Brien; null becomes the empty string, giving ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        #region  BasicMethod

        /// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string smallClassName)
		{
			StringBuilder strSql=new StringBuilder();
			// The name must match exactly, and the answer is whatever db.IsExists reports for this
			// count query.
			strSql.Append("select count(1) from DotSmallClass where SmallClassName='"+SqlText(smallClassName)+"'");
            return db.IsExists(strSql.ToString());
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.SmallClass model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into DotSmallClass(");
            strSql.Append("BigClassID,SmallClassName,SmallClassPos,Info,IsShow,IsLock,[BoardMasters]");
			strSql.Append(")");
			strSql.Append(" values (");
			strSql.Append(""+model.BigClassID+",");
			strSql.Append("'"+SqlText(model.SmallClassName)+"',");
			strSql.Append(""+model.SmallClassPos+",");
			strSql.Append("'"+SqlText(model.Info)+"',");
			// With DBType 1 the flags are appended through bool.ToString, giving True or False in
			// the statement; any other DBType writes 1 or 0 instead. Either way the values must
			// stay in the same order as the column list above.
			if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1") //Access启用下代码
			{
				strSql.Append("" + model.IsShow + ",");
				strSql.Append("" + model.IsLock + ",");
			}
			else //Sqlserver启用下代码
			{
                if (model.IsShow)
				{
					strSql.Append("1,");
				}
				else
				{
					strSql.Append("0,");
				}
                if (model.IsLock)
				{
					strSql.Append("1,");
				}
				else
				{
					strSql.Append("0,");
				}
			}
			// BoardMasters is the last value, so it carries no trailing comma.
			strSql.Append("'" + SqlText(model.BoardMasters) + "'");
			strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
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
			if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1") //Access启用下代码
			{
				strSql.Append("IsShow=" + model.IsShow + ",");
				strSql.Append("IsLock=" + model.IsLock + ",");
			}
			else //Sqlserver启用下代码
			{
                if (model.IsShow)
				{
					strSql.Append("IsShow=1,");
				}
				else
				{
					strSql.Append("IsShow=0,");
				}
                if (model.IsLock)
				{
					strSql.Append("IsLock=1,");
				}
				else
				{
					strSql.Append("IsLock=0,");
				}
			}
			strSql.Append("BoardMasters='"+SqlText(model.BoardMasters)+"'");
			// Only the row whose SmallClassID equals the model's is changed, but every column
			// listed above is overwritten, so the model must be fully filled first.
			strSql.Append(" where SmallClassID="+model.SmallClassID+"");
            db.ExecuteNonQuery(strSql.ToString());
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
        public void Delete(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
            strSql.Append("delete from DotSmallClass ");
            strSql.Append(" where SmallClassID=" + ID + "");
            db.ExecuteNonQuery(strSql.ToString());
		}
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void DeleteByBigClass(int ID)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotSmallClass ");
            // Removes every board under the given BigClassID, not a single row.
            strSql.Append(" where BigClassID=" + ID + "");
            db.ExecuteNonQuery(strSql.ToString());
        }

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.SmallClass GetModel(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  ");
            strSql.Append(" [SmallClassID],[BigClassID],[SmallClassName],[SmallClassPos],[Info],[IsShow],[IsLock],[BoardMasters] ");
			strSql.Append(" from DotSmallClass ");
            strSql.Append(" where SmallClassID=" + ID + "");
            DotBBS.Model.SmallClass model = new DotBBS.Model.SmallClass();
            DataSet ds = db.GetDataSet(strSql.ToString());
			// Only the first row is mapped; with no rows the method returns null rather than an
			// empty model.
			if(ds.Tables[0].Rows.Count>0)
			{
				if(ds.Tables[0].Rows[0]["SmallClassID"].ToString()!="")
				{
					model.SmallClassID=int.Parse(ds.Tables[0].Rows[0]["SmallClassID"].ToString());
				}
				if(ds.Tables[0].Rows[0]["BigClassID"].ToString()!="")
				{
					model.BigClassID=int.Parse(ds.Tables[0].Rows[0]["BigClassID"].ToString());
				}
				model.SmallClassName=ds.Tables[0].Rows[0]["SmallClassName"].ToString();
				// SmallClassPos is parsed without an empty check, so a NULL in that column makes
				// int.Parse throw a FormatException.
				model.SmallClassPos=int.Parse(ds.Tables[0].Rows[0]["SmallClassPos"].ToString());
				model.Info=ds.Tables[0].Rows[0]["Info"].ToString();
                // Convert.ToBoolean accepts only the text True or False in any case, which is what
                // a boolean column value prints as.
                model.IsShow = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsShow"].ToString());
				model.IsLock=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsLock"].ToString());
				model.BoardMasters=ds.Tables[0].Rows[0]["BoardMasters"].ToString();
				return model;
			}
			else
			{
				return null;
			}
		}


		/// <summary>
		/// 聚合查询
		/// </summary>
        public object Scalar(string field, string where)
        {
            StringBuilder strsql = new StringBuilder();
            // field is inserted as written, so it can be an aggregate such as count(*); where must
            // start with a connector like ' and BigClassID=3' because it follows the always-true
            // 1>0.
            strsql.Append("select " + field + " from [DotSmallClass] where 1>0 " + where);
            return db.ExecuteScalar(strsql.ToString());
        }
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select [SmallClassID],[BigClassID],[SmallClassName],[SmallClassPos],[Info],[IsShow],[IsLock],[BoardMasters] ");
			strSql.Append(" FROM DotSmallClass ");
			// A blank strWhere returns the whole table; otherwise the fragment goes after 1 > 0
			// and must begin with and or or.
			if(strWhere.Trim()!="")
			{
                strSql.Append(" where 1 > 0 " + strWhere);
			}
            return db.GetDataSet(strSql.ToString());
		}

		#endregion  BasicMethod
	}
}
