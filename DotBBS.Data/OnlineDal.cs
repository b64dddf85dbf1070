/*
 * Reads and writes rows of the DotOnline table, which hold a user ID, last active time, IP,
 * location type, two class IDs and a URL, by building SQL strings and handing them to an IDBHelp
 * from DBHelp.Create. Where fragments are appended after an always-true test, so they must start
 * with a connector such as "and UserID='x'" and an empty one matches every row. String model
 * fields are escaped through SqlText and quoted, numeric IDs are written unquoted, and
 * caller-supplied fields and where text go in unchanged. Results come back as models, DataSets,
 * scalars, string lists or a typed page converted through DotConvert.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using IDBHelp = DotBBS.Data.Factory.IDBHelp;
using DBHelp = DotBBS.Data.Factory.DBHelp;
namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类:实时在线
	/// </summary>
	public class OnlineDal
	{
        /// <summary>
        /// Each OnlineDal instance holds its own helper, created at construction and shared by
        /// every method.
        /// </summary>
        private IDBHelp db = DBHelp.Create();

        /// <summary>
        /// Doubles each single quote so the text fits inside a quoted SQL literal; null becomes an
        /// empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string where)
        {
            StringBuilder strSql = new StringBuilder();
            // The 1=1 lets where be empty or begin with and; db.IsExists turns the count query
            // into the boolean.
            strSql.Append("select count(1) from DotOnline where 1=1 " + where);
            return db.IsExists(strSql.ToString());
        }


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.Online model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into DotOnline(");
			strSql.Append("UserID,LastActiveTime,IP,LocateType,BigClassID,SmallClassID,LocateUrl");
            strSql.Append(")");
			strSql.Append(" values (");
            strSql.Append("'" + SqlText(model.UserID) + "',");
            // LastActiveTime is quoted as produced by its default ToString, so its text follows
            // the current culture.
            strSql.Append("'" + model.LastActiveTime + "',");
			strSql.Append("'"+SqlText(model.IP)+"',");
			strSql.Append("'"+SqlText(model.LocateType)+"',");
			// BigClassID and SmallClassID are written without quotes as numeric literals.
			strSql.Append(""+model.BigClassID+",");
			strSql.Append(""+model.SmallClassID+",");
			strSql.Append("'"+SqlText(model.LocateUrl)+"'");
			strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
        public void Update(DotBBS.Model.Online model, string where)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update DotOnline set ");
            strSql.Append("UserID='" + SqlText(model.UserID) + "',");
            strSql.Append("LastActiveTime='" + model.LastActiveTime + "',");
			strSql.Append("IP='"+SqlText(model.IP)+"',");
			strSql.Append("LocateType='"+SqlText(model.LocateType)+"',");
			strSql.Append("BigClassID="+model.BigClassID+",");
			strSql.Append("SmallClassID="+model.SmallClassID+",");
			strSql.Append("LocateUrl='"+SqlText(model.LocateUrl)+"'");
            // An empty where updates every row in DotOnline.
            strSql.Append(" where 1=1 " + where + "");
            db.ExecuteNonQuery(strSql.ToString());
		}

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(string fieldValues, string where)
        {
            // fieldValues is a #-separated list of Field|Value pairs copied verbatim into the SET
            // clause, so string values carry their own quotes.
            string set = "";
            if (fieldValues != "")
            {
                if (fieldValues.Substring(fieldValues.Length - 1) != "#")
                {
                    // A trailing # ensures the last pair is followed by a separator; the resulting
                    // empty element is skipped below.
                    fieldValues += "#";
                }
                string[] arrFieldValue = fieldValues.Split('#');
                for (int i = 0; i < arrFieldValue.Length; i++)
                {
                    if (arrFieldValue[i] != "" && arrFieldValue[i].IndexOf("|") > -1)
                    {
                        // Entries without a | or with more than one are dropped, e.g.
                        // "LocateType|'forum'#bad#A|B|C" sets only LocateType.
                        if (arrFieldValue[i].Split('|').Length == 2)
                        {
                            set += arrFieldValue[i].Split('|')[0] + "=" + arrFieldValue[i].Split('|')[1] + ",";
                        }
                    }
                }
            }
            if (set != "")
            {
                // Drops the trailing comma left by the loop.
                set = set.Substring(0, set.Length - 1);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("update [DotOnline] set ");
            sb.Append(set);
            sb.Append(" where 1>0 " + where);
            db.ExecuteNonQuery(sb.ToString());
        }


		/// <summary>
		/// 删除一条数据
		/// </summary>
        public void Delete(string where)
		{
			
			StringBuilder strSql=new StringBuilder();
            strSql.Append("delete from DotOnline ");
            // With an empty where this removes every row of DotOnline.
            strSql.Append(" where 1=1 " + where);
            db.ExecuteNonQuery(strSql.ToString());
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
        public DotBBS.Model.Online GetModel(string where)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  ");
			// Every column is selected, and the model is filled from the named columns of the
			// first row only.
			strSql.Append(" * ");
			strSql.Append(" from DotOnline ");
            strSql.Append(" where 1=1 " + where);

            DotBBS.Model.Online model = new DotBBS.Model.Online();
            DataSet ds = db.GetDataSet(strSql.ToString());
			// No match returns null rather than an empty Online.
			if(ds.Tables[0].Rows.Count>0)
			{
				
				model.UserID=ds.Tables[0].Rows[0]["UserID"].ToString();
				// LastActiveTime, BigClassID and SmallClassID are parsed from text, so a null in
				// any of them throws instead of leaving a default.
				model.LastActiveTime=Convert.ToDateTime(ds.Tables[0].Rows[0]["LastActiveTime"].ToString());
				model.IP=ds.Tables[0].Rows[0]["IP"].ToString();
				model.LocateType=ds.Tables[0].Rows[0]["LocateType"].ToString();
				model.BigClassID=int.Parse(ds.Tables[0].Rows[0]["BigClassID"].ToString());
				model.SmallClassID=int.Parse(ds.Tables[0].Rows[0]["SmallClassID"].ToString());
				model.LocateUrl=ds.Tables[0].Rows[0]["LocateUrl"].ToString();
				return model;
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// 获取一组记录
        /// </summary>
        public System.Collections.Generic.IList<string> GetFieldValues(string fields, string where)
        {
            StringBuilder strsql = new StringBuilder();
            // fields is inserted as given, and db.GetList turns the result into a list of strings.
            strsql.Append("select " + fields + " from [DotOnline] where 1>0 " + where);
            return db.GetList(strsql.ToString());
        }


        /// <summary>
		/// 聚合查询
		/// </summary>
        public object Scalar(string field, string where)
        {
            StringBuilder strsql = new StringBuilder();
            // field can be an aggregate such as max(BigClassID); the result is the untyped object
            // from db.ExecuteScalar.
            strsql.Append("select " + field + " from [DotOnline] where 1>0 " + where);
            return db.ExecuteScalar(strsql.ToString());
        }


		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * ");
			// The WHERE clause is always present here, so strWhere must also begin with a
			// connector or be empty.
			strSql.Append(" FROM DotOnline where 1=1 "+strWhere);
            return db.GetDataSet(strSql.ToString());
		}


		/// <summary>
		/// 获取记录总数
		/// </summary>
		public int GetRecordCount(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) ");
			strSql.Append(" FROM DotOnline where 1=1 "+strWhere);
            object obj = db.ExecuteScalar(strSql.ToString());
			// A null scalar is treated as zero records.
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
        /// 获取分页列表
        /// </summary>
        public System.Collections.Generic.IList<T> GetPageList<T>(
            int pageIndex, 
            int pageSize,
            string fields, 
            string conditions, 
            string orderField, 
            bool isDesc)
        {
            // db.GetPageDataTable fetches one page of DotOnline, and DotConvert.DataTableToList
            // maps its rows to T.
            return DotBBS.Common.DotConvert.DataTableToList<T>(db.GetPageDataTable(pageIndex, pageSize, fields, "DotOnline", conditions, orderField, isDesc));
        }
		#endregion  BasicMethod
	}
}
