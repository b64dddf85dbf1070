/*
 * Reads and writes the MaxNum and AddTime columns of DotMaxOnline through an IDBHelp that each
 * instance creates. GetModel reads the first row of a select * query, and Update writes both
 * values back without any row condition.
 */
using System;
using System.Text;
using System.Data;
using DotBBS.Data.Factory;
using DotBBS.Model;
namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类:DotMaxOnline
	/// </summary>
	public class MaxOnlineDal
	{
        private IDBHelp db = DBHelp.Create();
        public MaxOnlineDal()
        { }



        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(DotBBS.Model.MaxOnline model)
        {
            // With no where clause, this sets MaxNum and AddTime on every row of DotMaxOnline,
            // which matches GetModel reading back a single row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DotMaxOnline set ");
            strSql.Append("MaxNum=" + model.MaxNum + ",");
            strSql.Append("AddTime='" + model.AddTime.ToString() + "'");
            db.ExecuteNonQuery(strSql.ToString());
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public DotBBS.Model.MaxOnline GetModel()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" * ");
            strSql.Append(" from DotMaxOnline ");
            DotBBS.Model.MaxOnline model = new DotBBS.Model.MaxOnline();
            DataSet ds = db.GetDataSet(strSql.ToString());
            // Only the first row is read and an empty table yields null; AddTime goes straight to
            // Convert.ToDateTime, so the column must hold text that parses as a date.
            if (ds.Tables[0].Rows.Count > 0)
            {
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
