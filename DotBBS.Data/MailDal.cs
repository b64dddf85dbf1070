/*
 * Reads and writes DotMail rows by building SQL strings and running them through an IDBHelp that
 * each instance creates. Unlike LinkDal, most methods pick rows with a caller-supplied fragment
 * appended after an always-true condition such as 1=1. That fragment must therefore be empty or
 * begin with and, for example " and MailID=3". Text columns are escaped with EscapeText, and the
 * booleans follow the same DBType switch as LinkDal. A second Update takes a packed list of column
 * assignments in place of a model, and the list methods let the caller name the columns to return.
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
	/// 数据访问类:DotMail
	/// </summary>
	public class MailDal
	{
        /// <summary>
        /// Created for each instance from DBHelp.Create(); every query in the class runs through
        /// it.
        /// </summary>
        private IDBHelp db = DBHelp.Create();
        public MailDal()
        { }

        #region  BasicMethod



        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string where)
        {
            StringBuilder strSql = new StringBuilder();
            // where is appended verbatim after 1=1, so an empty string asks whether the table has
            // any row at all.
            strSql.Append("select count(1) from DotMail where 1=1 " + where);
            return db.IsExists(strSql.ToString());
        }


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.Mail model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into DotMail(");
			strSql.Append("ToUser,FromUser,Title,Content,AddTime,IsRead,IsDelete");
			strSql.Append(")");
			strSql.Append(" values (");
			// Each text field is escaped and single-quoted; AddTime is written in the
			// current-culture DateTime.ToString() format.
			strSql.Append("'" + EscapeText(model.ToUser) + "',");
			strSql.Append("'" + EscapeText(model.FromUser) + "',");
			strSql.Append("'" + EscapeText(model.Title) + "',");
			strSql.Append("'" + EscapeText(model.Content) + "',");
			strSql.Append("'" + model.AddTime.ToString() + "',");
            // With DBType 1, concatenation writes the booleans as True or False; any other value
            // writes 1 or 0 instead.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("" + model.IsRead + ",");
                strSql.Append("" + model.IsDelete + "");
            }
            else
            {
                if (model.IsRead)
                {
                    strSql.Append("1,");
                }
                else
                {
                    strSql.Append("0,");
                }
                if (model.IsDelete)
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
		public void Update(DotBBS.Model.Mail model,string where)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update DotMail set ");
			// AddTime is not part of this update, so the stored time stays as it was; all other
			// listed columns are overwritten from the model.
			strSql.Append("ToUser='" + EscapeText(model.ToUser) + "',");
			strSql.Append("FromUser='" + EscapeText(model.FromUser) + "',");
			strSql.Append("Title='" + EscapeText(model.Title) + "',");
			strSql.Append("Content='" + EscapeText(model.Content) + "',");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("IsRead=" + model.IsRead + ",");
                strSql.Append("IsDelete=" + model.IsDelete + "");
            }
            else
            {
                if (model.IsRead)
                {
                    strSql.Append("IsRead=1,");
                }
                else
                {
                    strSql.Append("IsRead=0,");
                }
                if (model.IsDelete)
                {
                    strSql.Append("IsDelete=1");
                }
                else
                {
                    strSql.Append("IsDelete=0");
                }
            }
			// Every row matching where is updated, not just one, so an empty where writes this
			// model's values to the whole table.
			strSql.Append(" where 1=1 "+ where);
            db.ExecuteNonQuery(strSql.ToString());
		}
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(string fieldValues, string where)
        {
            //循环每个更新列
            string sqlEx = "";
            // The empty check also guards the Substring call below, which would throw on an empty
            // string.
            if (fieldValues != "")
            {
                // A trailing # is ensured so that every pair ends with one; Split then leaves an
                // empty last item, which the loop skips. For IsRead|1#IsDelete|0 the items are
                // IsRead|1, IsDelete|0 and an empty one.
                if (fieldValues.Substring(fieldValues.Length - 1) != "#")
                {
                    fieldValues = fieldValues + "#";
                }
                string[] arrFieldValue = fieldValues.Split('#');
                for (int i = 0; i < arrFieldValue.Length; i++)
                {
                    if (arrFieldValue[i] != "")
                    {
                        // Each non-empty item must contain |, or index 1 is out of range; values
                        // go in without quoting or escaping, so a text value must carry its own
                        // quotes, as in Title|'Hi'.
                        string fieldName = arrFieldValue[i].Split('|')[0];//列名
                        string fieldValue = arrFieldValue[i].Split('|')[1];//值
                        sqlEx = sqlEx + fieldName + "=" + fieldValue + ",";//组成update sql
                    }
                }
            }
            if (sqlEx != "")
            {
                // Removing the trailing comma turns the example into IsRead=1,IsDelete=0, giving
                // update [DotMail] set IsRead=1,IsDelete=0 where 1>0 followed by where.
                sqlEx = sqlEx.Substring(0, sqlEx.Length - 1);//去除最后一个,不然sql无法执行
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update [DotMail] set ");
            strSql.Append(sqlEx);
            strSql.Append(" where 1>0 " + where);
            db.ExecuteNonQuery(strSql.ToString());
        }
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(string where)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from DotMail ");
			// Deletes every row matching where; an empty where removes all rows.
			strSql.Append(" where 1=1 "+ where );
            db.ExecuteNonQuery(strSql.ToString());
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.Mail GetModel(string where)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  ");
			strSql.Append(" [MailID],[ToUser],[FromUser],[Title],[Content],[AddTime],[IsRead],[IsDelete] ");
			strSql.Append(" from DotMail ");
			strSql.Append(" where 1=1 "+ where);
			DotBBS.Model.Mail model=new DotBBS.Model.Mail();
            DataSet ds = db.GetDataSet(strSql.ToString());
			// If several rows match, only the first one returned is used; no match returns null.
			if(ds.Tables[0].Rows.Count>0)
			{
				// Unlike LinkDal.GetModel, the ID is read from the row, because the lookup is by
				// condition instead of by ID.
				model.MailID=int.Parse(ds.Tables[0].Rows[0]["MailID"].ToString());
				model.ToUser=ds.Tables[0].Rows[0]["ToUser"].ToString();
				model.FromUser=ds.Tables[0].Rows[0]["FromUser"].ToString();
				model.Title=ds.Tables[0].Rows[0]["Title"].ToString();
				model.Content=ds.Tables[0].Rows[0]["Content"].ToString();
				if(ds.Tables[0].Rows[0]["AddTime"].ToString()!="")
				{
					model.AddTime=DateTime.Parse(ds.Tables[0].Rows[0]["AddTime"].ToString());
				}
                // This uses the same string-to-boolean conversion as LinkDal, so the stored values
                // must read back as True or False.
                model.IsRead = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsRead"].ToString());
                model.IsDelete = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsDelete"].ToString());
                return model;
			}
			else
			{
				return null;
			}
		}
        /// <summary>
        /// 根据条件获取字段值
        /// </summary>
        public IList<string> GetFieldValues(string fields, string where)
        {
            StringBuilder strSql = new StringBuilder();
            // fields is a raw column list such as Title or MailID,Title; db.GetList builds the
            // string list from the query result.
            strSql.Append("select " + fields);
            strSql.Append(" from [DotMail] where 1>0 " + where);
            return db.GetList(strSql.ToString());
        }

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string fields,string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select " + fields + " ");
			strSql.Append(" FROM DotMail ");
			// A blank strWhere selects all rows; otherwise it must start with and, because it
			// follows 1=1.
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
			strSql.Append(" FROM DotMail where 1 > 0 " +strWhere);
            // A null scalar becomes 0; any other result is parsed as an int.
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
        public DataTable GetPageDataTable(int pageIndex, int pageSize, 
                 string fields, string conditions, string orderField, bool isDesc)
        {
            // Returns the helper's page table directly, with DotMail fixed as the table name,
            // instead of converting it to a typed list as LinkDal.GetPageList does.
            return db.GetPageDataTable(pageIndex, pageSize,
                    fields, "DotMail", conditions, orderField, isDesc);
        }

        private static string EscapeText(string value)
        {
            // Doubles single quotes for quoted SQL literals and maps null to an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }
		#endregion  BasicMethod
	}
}
