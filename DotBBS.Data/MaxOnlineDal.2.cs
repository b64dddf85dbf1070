/*
 * Keeps the peak online count in DotMaxOnline: Update overwrites the stored values, and GetModel
 * reads the first row back into a MaxOnline, or returns null when the table is empty.
 */
using System;
using System.Data;
using DotBBS.Model;
using DotBBS.Common;
using DotBBS.Data.Factory;
namespace DotBBS.Data
{
    public class MaxOnlineDal
    {
        private IDBHelp db = DBHelp.Create();
        public void Update(MaxOnline model)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("update DotMaxOnline set ");
            strSql.Append("MaxNum=" + model.MaxNum + ",");
            // There is no where clause, so every row in DotMaxOnline receives these values.
            // AddTime goes in quoted, in its current-culture string form.
            strSql.Append("AddTime='" + model.AddTime + "'");
            db.ExecuteNonQuery(strSql.ToString());
        }
        public MaxOnline GetModel()
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" * ");
            strSql.Append(" from DotMaxOnline ");
            MaxOnline model = new MaxOnline();
            DataSet ds = db.GetDataSet(strSql.ToString());
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Both columns are parsed without an empty check, so a null MaxNum or AddTime
                // turns into "" and throws a FormatException.
                model.MaxNum = int.Parse(ds.Tables[0].Rows[0]["MaxNum"].ToString());
                model.AddTime = Convert.ToDateTime(ds.Tables[0].Rows[0]["AddTime"].ToString());
                return model;
            }
            else
            {
                return null;
            }
        }
    }
}
