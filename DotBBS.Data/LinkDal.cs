/*
 * Reads and writes rows of the DotLink table by building SQL text and handing it to the IDBHelp
 * instance this object creates. Text fields pass through EscapeText before being single-quoted,
 * while integer IDs and caller-supplied condition fragments are concatenated as they are. The two
 * boolean columns are written in one of two forms, chosen by the DBType app setting, and GetModel
 * converts them back from the row's text. The list, count and paging methods each take a where
 * fragment, and each method expects it in a different shape, as noted on each one.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using DotBBS.Data.Factory;
using DotBBS.Model;
using DotBBS.Common;
namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类:DotLink
	/// </summary>
	public class LinkDal
	{
        /// <summary>
        /// Each LinkDal gets its own helper from DBHelp.Create(), and every method in the class
        /// sends its SQL through it.
        /// </summary>
        private IDBHelp db = DBHelp.Create();
        public LinkDal()
        { }

        #region  BasicMethod



        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int ID)
		{
			// ID is an int, so it is appended unquoted; the yes/no answer comes from db.IsExists
			// on the count query.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from DotLink");
			strSql.Append(" where ID="+ID+"" );
            return db.IsExists(strSql.ToString());
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.Link model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into DotLink(");
			strSql.Append("Type,LText,Pic,Url,UpdateTime,WebInfo,IsPass,IsIndex");
			strSql.Append(")");
			strSql.Append(" values (");
			// Every text value is escaped and wrapped in single quotes; for example a Type of it's
			// is written as 'it''s'.
			strSql.Append("'" + EscapeText(model.Type) + "',");
			strSql.Append("'" + EscapeText(model.LText) + "',");
			strSql.Append("'" + EscapeText(model.Pic) + "',");
			strSql.Append("'" + EscapeText(model.Url) + "',");
			// UpdateTime is written with DateTime.ToString(), so it uses the current culture's
			// format, and GetModel later reads it back with DateTime.Parse.
			strSql.Append("'" + model.UpdateTime.ToString() + "',");
			strSql.Append("'" + EscapeText(model.WebInfo) + "',");
            // When DBType is 1, string concatenation writes the booleans as the words True or
            // False; for any other DBType they are written as 1 or 0, so IsPass=true and
            // IsIndex=false give True,False or 1,0.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("" + model.IsPass + ",");
                strSql.Append("" + model.IsIndex + "");
            }
            else
            {
                if (model.IsPass)
                {
                    strSql.Append("1,");
                }
                else
                {
                    strSql.Append("0,");
                }
                if (model.IsIndex)
                {
                    strSql.Append("1");
                }
                else
                {
                    strSql.Append("0");
                }
            }
			strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.Link model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update DotLink set ");
			// Every column except ID is overwritten from the model, and a null text field is
			// stored as an empty string because of EscapeText.
			strSql.Append("Type='" + EscapeText(model.Type) + "',");
			strSql.Append("LText='" + EscapeText(model.LText) + "',");
			strSql.Append("Pic='" + EscapeText(model.Pic) + "',");
			strSql.Append("Url='" + EscapeText(model.Url) + "',");
			strSql.Append("UpdateTime='" + model.UpdateTime + "',"); 
			strSql.Append("WebInfo='" + EscapeText(model.WebInfo) + "',");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("IsPass=" + model.IsPass + ",");
                strSql.Append("IsIndex=" + model.IsIndex + "");
            }
            else
            {
                if (model.IsPass)
                {
                    strSql.Append("IsPass=1,");
                }
                else
                {
                    strSql.Append("IsPass=0,");
                }
                if (model.IsIndex)
                {
                    strSql.Append("IsIndex=1");
                }
                else
                {
                    strSql.Append("IsIndex=0");
                }
            }
			// Only the row whose ID equals model.ID is targeted.
			strSql.Append(" where ID="+ model.ID+"" );
            db.ExecuteNonQuery(strSql.ToString());
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from DotLink ");
			strSql.Append(" where ID="+ID+"" );
            db.ExecuteNonQuery(strSql.ToString());
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.Link GetModel(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  ");
			strSql.Append(" [ID],[Type],[LText],[Pic],[Url],[UpdateTime],[WebInfo],[IsPass],[IsIndex] ");
			strSql.Append(" from DotLink ");
			strSql.Append(" where ID="+ID+"" );
			DotBBS.Model.Link model=new DotBBS.Model.Link();
            DataSet ds = db.GetDataSet(strSql.ToString());
			
			// ID is copied from the argument instead of being read from the row.
			model.ID=ID;
			// When no row matches, null is returned in place of the partly filled model.
			if(ds.Tables[0].Rows.Count>0)
			{
				model.Type=ds.Tables[0].Rows[0]["Type"].ToString();
				model.LText=ds.Tables[0].Rows[0]["LText"].ToString();
				model.Pic=ds.Tables[0].Rows[0]["Pic"].ToString();
				model.Url=ds.Tables[0].Rows[0]["Url"].ToString();
				// An empty UpdateTime leaves the model's default value in place instead of calling
				// DateTime.Parse on empty text.
				if(ds.Tables[0].Rows[0]["UpdateTime"].ToString()!="")
				{
					model.UpdateTime=DateTime.Parse(ds.Tables[0].Rows[0]["UpdateTime"].ToString());
				}
				model.WebInfo=ds.Tables[0].Rows[0]["WebInfo"].ToString();

                // Convert.ToBoolean on a string accepts only True or False (in any case), so these
                // columns must read back as one of those words; text such as 1 throws
                // FormatException.
                model.IsPass = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsPass"].ToString());
                model.IsIndex = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsIndex"].ToString());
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
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select [ID],[Type],[LText],[Pic],[Url],[UpdateTime],[WebInfo],[IsPass],[IsIndex] ");
			strSql.Append(" FROM DotLink ");
			// Here strWhere follows where directly, so it must be a full condition such as
			// IsPass=1, not one starting with and; blank text lists every row, and null would fail
			// at Trim.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
            return db.GetDataSet(strSql.ToString());
		}

		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public DataSet GetList(string top,string strWhere)
		{
			string topString = "";
			// An empty top adds no TOP clause; top 5 with strWhere " and IsPass=1" builds select
			// top 5 [ID],... FROM DotLink where 1=1 and IsPass=1.
			if(top!="")
				topString = "top " + top;

			StringBuilder strSql=new StringBuilder();
			strSql.Append("select " + topString + " [ID],[Type],[LText],[Pic],[Url],[UpdateTime],[WebInfo],[IsPass],[IsIndex] ");
			strSql.Append(" FROM DotLink ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where 1=1 "+strWhere);
			}
            return db.GetDataSet(strSql.ToString());
		}

		/// <summary>
		/// 获得查询分页数据
		/// </summary>
		public int GetRecordCount(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) ");
			// The constant 1 > 0 lets strWhere be empty or start with and; a null scalar from the
			// helper is reported as 0.
			strSql.Append(" FROM DotLink where 1 > 0 " + strWhere);
            object obj = db.ExecuteScalar(strSql.ToString());
			if (obj == null)
			{
		   		return 0;
			}
			else
			{
				return int.Parse(obj.ToString());
			}
		}
        /// <summary>
        /// Paging is handed to db.GetPageDataTable with the table name fixed to DotLink, and
        /// DotConvert.DataTableToList turns the returned table into a list of T.
        /// </summary>
        public IList<T> GetPageList<T>(int pageIndex, int pageSize,
                 string fields, string conditions, string orderField, bool isDesc)
        {
            //获取分页数据
            return DotConvert.DataTableToList<T>(
                       db.GetPageDataTable(pageIndex, pageSize, fields, "DotLink", conditions, orderField, isDesc)
                   );
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, and turns
        /// null into an empty string.
        /// </summary>
        private static string EscapeText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }


		#endregion  BasicMethod
	}
}
