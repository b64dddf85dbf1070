/*
 * Builds SQL text for the DotFriend table and runs it through an IDBHelp obtained from
 * DBHelp.Create. Most methods take a caller-supplied where fragment that is appended right after
 * an always-true condition, so it must begin with a connector such as "and UserID='x'", and an
 * empty fragment addresses every row. String properties of the model go through SqlText before
 * being quoted, while where fragments, field lists and the raw field|value pairs of the second
 * Update are inserted as given. Reads return a populated Friend, a DataSet, a list of strings, a
 * count or one page of rows.
 */
using System;
using System.Data;
using System.Text;
using IDBHelp = DotBBS.Data.Factory.IDBHelp;
using DBHelp = DotBBS.Data.Factory.DBHelp;
namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类:好友
	/// </summary>
	public class FriendDal
	{
        /// <summary>
        /// Each FriendDal instance holds its own helper, created when the instance is constructed
        /// and reused by every method.
        /// </summary>
        private IDBHelp db = DBHelp.Create();

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
	    #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists( string where)
        {
            StringBuilder strSql=new StringBuilder();
            // The 1=1 lets where be empty or begin with and; db.IsExists turns the count query
            // into the boolean.
            strSql.Append("select count(1) from DotFriend where 1=1 " + where);
            return db.IsExists(strSql.ToString());
        }
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.Friend model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into DotFriend(");
            strSql.Append("UserID,FriendUser,AddTime");
			strSql.Append(")");
			strSql.Append(" values (");
            strSql.Append("'" + SqlText(model.UserID) + "',");
            strSql.Append("'" + SqlText(model.FriendUser) + "',");
            // AddTime is quoted as produced by its default ToString, so its text follows the
            // current culture.
            strSql.Append("'" + model.AddTime + "'");
			strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString());
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
        public void Update(DotBBS.Model.Friend model, string where)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update DotFriend set ");
            strSql.Append("UserID='" + SqlText(model.UserID) + "',");
            strSql.Append("FriendUser='" + SqlText(model.FriendUser) + "',");
            strSql.Append("AddTime='" + model.AddTime + "'");
            // The where fragment must start with a connector, and an empty one updates every row.
            strSql.Append(" where 1=1 "+where+"");
            db.ExecuteNonQuery(strSql.ToString());
		}
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(string fieldValues, string where)
        {
            // fieldValues is a #-separated list of Field|Value pairs copied verbatim into the SET
            // clause, so string values carry their own quotes: "UserID|'amy'#FriendUser|'bob'"
            // yields "UserID='amy',FriendUser='bob'".
            string set = "";
            if (fieldValues != "")
            {
                if (fieldValues.Substring(fieldValues.Length - 1) != "#")
                {
                    // A trailing # ensures the last pair is followed by a separator; the empty
                    // element Split then produces is skipped below.
                    fieldValues += "#";
                }
                string[] arrFieldValue = fieldValues.Split('#');
                for (int i = 0; i < arrFieldValue.Length; i++)
                {
                    if (arrFieldValue[i] != "")
                    {
                        set += arrFieldValue[i].Split('|')[0] + "=" + arrFieldValue[i].Split('|')[1] + ",";
                    }
                }
            }
            if (set != "")
            {
                // Drops the trailing comma left by the loop.
                set = set.Substring(0, set.Length - 1);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("update [DotFriend] set ");
            sb.Append(set);
            // 1>0 plays the same always-true role as 1=1 in the other methods.
            sb.Append(" where 1>0 " + where);
            db.ExecuteNonQuery(sb.ToString());
        }

		/// <summary>
		/// 删除一条数据
		/// </summary>
        public void Delete(string where)
		{
			
			StringBuilder strSql=new StringBuilder();
            strSql.Append("delete from DotFriend ");
            // With an empty where this removes every row of DotFriend.
            strSql.Append(" where 1=1 " + where);
            db.ExecuteNonQuery(strSql.ToString());
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.Friend GetModel(string where)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  ");
            strSql.Append(" [ID],[UserID],[FriendUser],[AddTime] ");
			strSql.Append(" from DotFriend ");
            strSql.Append(" where 1=1 " + where);
            DotBBS.Model.Friend model = new DotBBS.Model.Friend();
            DataSet ds = db.GetDataSet(strSql.ToString());
			// Only the first matching row is read; no match returns null rather than an empty
			// Friend.
			if(ds.Tables[0].Rows.Count>0)
			{
                model.ID = int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
				model.UserID=ds.Tables[0].Rows[0]["UserID"].ToString();
				model.FriendUser=ds.Tables[0].Rows[0]["FriendUser"].ToString();
                // A null AddTime converts to an empty string, so the model keeps its default
                // AddTime in that case.
                if (ds.Tables[0].Rows[0]["AddTime"].ToString() != "")
				{
					model.AddTime=DateTime.Parse(ds.Tables[0].Rows[0]["AddTime"].ToString());
				}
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
            strsql.Append("select " + fields + " from [DotFriend] where 1>0 " + where);
            return db.GetList(strsql.ToString());
        }
        

		/// <summary>
		/// 获得数据列表
		/// </summary>
        public DataSet GetList(string fields, string where)
		{
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select " + fields + " ");
			strSql.Append(" FROM DotFriend ");
            // Unlike the other methods, an empty or blank where adds no WHERE clause at all.
            if (where.Trim() != "")
			{
                strSql.Append(" where 1=1 " + where);
			}
            return db.GetDataSet(strSql.ToString());
		}

		/// <summary>
		/// 获取记录总数
		/// </summary>
        public int GetRecordCount(string where)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) ");
			strSql.Append(" FROM DotFriend where 1 > 0 " + where);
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
        /// 获取分页数据
        /// </summary>
        public DataTable GetPageDataTable(
            int pageIndex, 
            int pageSize,
            string fields, 
            string conditions, 
            string orderField, 
            bool isDesc)
        {
            // Paging, ordering and direction are left to db.GetPageDataTable, which is given the
            // table name DotFriend.
            return db.GetPageDataTable(pageIndex, pageSize, fields, "DotFriend", conditions, orderField, isDesc);
        }
		#endregion  BasicMethod
	}
}
