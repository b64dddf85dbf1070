/*
 * Reads and writes the values held in DotPreRnd: the IsFirst flag, the CookiePre text and the
 * SafeStart number. Neither method filters rows: GetModel takes the first row returned and Update
 * rewrites every row, so the table acts as a single-record store.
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
	/// 数据访问类:随机数据
	/// </summary>
	public class PreRndDal
	{
        private IDBHelp db = DBHelp.Create();

        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        #region  BasicMethod
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.PreRnd model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update DotPreRnd set ");
			// When the DBType app setting is "1", IsFirst is written with bool's ToString (True or
			// False); any other setting writes 1 or 0.
			if(DotConfig.GetAppSettingsValue("DBType").Trim()=="1")
			{
				strSql.Append("IsFirst="+model.IsFirst+",");
			}
			else
			{
				if(model.IsFirst)
				{
					strSql.Append("IsFirst=1,");
				}
				else
				{
					strSql.Append("IsFirst=0,");
				}
			}
			strSql.Append("CookiePre='"+SqlText(model.CookiePre)+"',");
			// No WHERE clause follows, so every row in DotPreRnd receives these values.
			strSql.Append("SafeStart="+model.SafeStart+"");
            db.ExecuteNonQuery(strSql.ToString());
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.PreRnd GetModel()
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  ");
			strSql.Append(" [IsFirst],[CookiePre],[SafeStart]");
			strSql.Append(" from DotPreRnd");
            DataSet ds = db.GetDataSet(strSql.ToString());
            DotBBS.Model.PreRnd model = new DotBBS.Model.PreRnd();
			// Returns null when the table is empty; otherwise only the first row is read.
			if(ds.Tables[0].Rows.Count>0)
			{
				model.IsFirst=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsFirst"].ToString());
                model.CookiePre = ds.Tables[0].Rows[0]["CookiePre"].ToString();
				model.SafeStart=int.Parse(ds.Tables[0].Rows[0]["SafeStart"].ToString());
				return model;
			}
			else
			{
				return null;
			}
		}
		#endregion  BasicMethod
	}
}
