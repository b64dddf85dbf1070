/*
 * Holds a settings record in DotPreRnd with IsFirst, CookiePre and SafeStart: GetModel reads the
 * first row, and Update rewrites those three columns.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using DotBBS.Data.Factory;
using DotBBS.Model;

namespace DotBBS.Data
{
    public class PreRndDal
    {
        IDBHelp db=DBHelp.Create();

        /// <summary>
        /// Doubles single quotes so CookiePre fits inside a quoted literal.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public void Update(PreRnd model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DotPreRnd set ");
            strSql.Append("IsFirst=@p0,");
            strSql.Append("CookiePre='" + EscapeQuotes(model.CookiePre) + "',");
            // No WHERE clause follows, so the update applies to every row in DotPreRnd; IsFirst is
            // bound as @p0, while SafeStart is written as a bare integer.
            strSql.Append("SafeStart=" + model.SafeStart + "");
            db.ExecuteNonQuery(strSql.ToString(), model.IsFirst);
        }

        public PreRnd GetModel()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" [IsFirst],[CookiePre],[SafeStart]");
            strSql.Append(" from DotPreRnd");
            DataSet ds = db.GetDataSet(strSql.ToString());
            PreRnd model = new PreRnd();
            // Only the first row is mapped; an empty table gives null.
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.IsFirst = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsFirst"].ToString());
                model.CookiePre = ds.Tables[0].Rows[0]["CookiePre"].ToString();
                model.SafeStart = int.Parse(ds.Tables[0].Rows[0]["SafeStart"].ToString());
                return model;
            }
            else
            {
                return null;
            }
        }
    }
}
