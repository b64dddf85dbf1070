/*
 * Handles DotUser rows: registering a user, rewriting a user by UID or by a where fragment,
 * changing chosen columns, deleting, and reading users back as User models, field lists, scalars,
 * DataSets or pages. Every statement is assembled as text: strings go through SqlText into quotes,
 * dates and numbers are written in place, and IsPassed and IsLocked follow the DBType setting.
 * Most methods take caller-written where fragments placed after an always-true 1>0 or 1=1, so the
 * fragments must begin with and or or, and an empty one covers the whole table. Paging goes to
 * db.GetPageDataTable and db.GetMPageDataTable, and DotConvert turns the result into typed lists.
 */
using System;
using System.Text;
using System.Data;
using DotBBS.Data.Factory;
using System.Collections.Generic;
using DotBBS.Model;
using DotBBS.Common;


namespace DotBBS.Data
{
	/// <summary>
	/// 数据访问类User。
	/// </summary>
	public class UserDal
	{
		/// <summary>
		/// Obtained once per UserDal object; every method sends its SQL through it.
		/// </summary>
		IDBHelp db= DBHelp.Create();
		public UserDal()
		{}

		#region  BasicMethod

		/// <summary>
		/// Doubles single quotes. It returns null for null, but that null concatenated into a
		/// quoted literal still yields ''.
		/// </summary>
		private static string SqlText(string value)
		{
			return value==null ? null : value.Replace("'","''");
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			// strWhere follows 1 > 0 and must start with and or or, e.g. " and UserID='x'"; its
			// text values must already be quoted and escaped by the caller.
			strSql.Append("select count(1) from [DotUser] where 1 > 0 " + strWhere);
			return db.IsExists(strSql.ToString());
		}
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.User model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into [DotUser] (");
			// The column list here and the values appended below must keep the same 31 entries in
			// the same order.
			strSql.Append("School,Pic,Birthday,HomePage,Info,Signater,Address,Tel,QQ,MSN,UserID,Question,Answer,IsPassed,IsLocked,RegDate,LastDate,LastIP,Logtimes,BigClassIDS,SmallClassIDS,UserPass,Score,DotMoney,UserType,EMail,NickName,RealName,Sex,PostCode,SysDotPass");
			strSql.Append(")");
			strSql.Append(" values (");
			strSql.Append("'"+SqlText(model.School)+"',");
			strSql.Append("'"+SqlText(model.Pic)+"',");
			// Birthday, RegDate and LastDate go in through DateTime.ToString, so their format
			// follows the current culture.
			strSql.Append("'"+model.Birthday+"',");
			strSql.Append("'"+SqlText(model.HomePage)+"',");
			strSql.Append("'"+SqlText(model.Info)+"',");
			strSql.Append("'"+SqlText(model.Signater)+"',");
			strSql.Append("'"+SqlText(model.Address)+"',");
			strSql.Append("'"+SqlText(model.Tel)+"',");
			strSql.Append("'"+SqlText(model.QQ)+"',");
			strSql.Append("'"+SqlText(model.MSN)+"',");
			strSql.Append("'"+SqlText(model.UserID)+"',");
			strSql.Append("'"+SqlText(model.Question)+"',");
			strSql.Append("'"+SqlText(model.Answer)+"',");
            // DBType 1 writes the flags as True or False through bool.ToString; any other value
            // writes 1 or 0.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("" + model.IsPassed + ",");
                strSql.Append("" + model.IsLocked + ",");
            }
            else
            {
                strSql.Append(model.IsPassed ? "1," : "0,");
                strSql.Append(model.IsLocked ? "1," : "0,");
            }
			strSql.Append("'"+model.RegDate+"',");
			strSql.Append("'"+model.LastDate+"',");
			strSql.Append("'"+SqlText(model.LastIP)+"',");
			// Logtimes, Score and DotMoney are integers written without quotes.
			strSql.Append(""+model.Logtimes+",");
			strSql.Append("'"+SqlText(model.BigClassIDS)+"',");
			strSql.Append("'"+SqlText(model.SmallClassIDS)+"',");
			strSql.Append("'"+SqlText(model.UserPass)+"',");
			strSql.Append(""+model.Score+",");
			strSql.Append(""+model.DotMoney+",");
			strSql.Append("'"+SqlText(model.UserType)+"',");
			strSql.Append("'"+SqlText(model.EMail)+"',");
			strSql.Append("'"+SqlText(model.NickName)+"',");
			strSql.Append("'"+SqlText(model.RealName)+"',");
			strSql.Append("'"+SqlText(model.Sex)+"',");
			// PostCode is numeric and unquoted, while Sex and UserType are quoted text.
			strSql.Append(""+model.PostCode+",");
			// SysDotPass is the last value and so has no trailing comma.
			strSql.Append("'"+SqlText(model.SysDotPass)+"'");
			strSql.Append(")");
			db.ExecuteNonQuery(strSql.ToString());
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.User model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update [DotUser] set ");
			strSql.Append("School='"+SqlText(model.School)+"',");
			strSql.Append("Pic='"+SqlText(model.Pic)+"',");
			strSql.Append("Birthday='"+model.Birthday+"',");
			strSql.Append("HomePage='"+SqlText(model.HomePage)+"',");
			strSql.Append("Info='"+SqlText(model.Info)+"',");
			strSql.Append("Signater='"+SqlText(model.Signater)+"',");
			strSql.Append("Address='"+SqlText(model.Address)+"',");
			strSql.Append("Tel='"+SqlText(model.Tel)+"',");
			strSql.Append("QQ='"+SqlText(model.QQ)+"',");
			strSql.Append("MSN='"+SqlText(model.MSN)+"',");
			// UserID is rewritten as well, so a changed UserID in the model replaces the stored
			// one for this UID.
			strSql.Append("UserID='"+SqlText(model.UserID)+"',");
			strSql.Append("Question='"+SqlText(model.Question)+"',");
			strSql.Append("Answer='"+SqlText(model.Answer)+"',");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                // DBType 1 gives IsPassed=True or IsPassed=False; other settings give IsPassed=1
                // or IsPassed=0.
                strSql.Append("IsPassed=" + model.IsPassed + ",");
                strSql.Append("IsLocked=" + model.IsLocked + ",");
            }
            else
            {
                strSql.Append(model.IsPassed ? "IsPassed=1," : "IsPassed=0,");
                strSql.Append(model.IsLocked ? "IsLocked=1," : "IsLocked=0,");
            }
			strSql.Append("RegDate='"+model.RegDate+"',");
			strSql.Append("LastDate='"+model.LastDate+"',");
			strSql.Append("LastIP='"+SqlText(model.LastIP)+"',");
			strSql.Append("Logtimes="+model.Logtimes+",");
			strSql.Append("BigClassIDS='"+SqlText(model.BigClassIDS)+"',");
			strSql.Append("SmallClassIDS='"+SqlText(model.SmallClassIDS)+"',");
			strSql.Append("UserPass='"+SqlText(model.UserPass)+"',");
			strSql.Append("Score="+model.Score+",");
			strSql.Append("DotMoney="+model.DotMoney+",");
			strSql.Append("UserType='"+SqlText(model.UserType)+"',");
			strSql.Append("EMail='"+SqlText(model.EMail)+"',");
			strSql.Append("NickName='"+SqlText(model.NickName)+"',");
			strSql.Append("RealName='"+SqlText(model.RealName)+"',");
			strSql.Append("Sex='"+SqlText(model.Sex)+"',");
			strSql.Append("PostCode="+model.PostCode+",");
			strSql.Append("SysDotPass='"+SqlText(model.SysDotPass)+"'");
			// Every listed column is overwritten for the row with this UID, including UserPass and
			// RegDate, so a model built from scratch replaces stored values with its own defaults.
			strSql.Append(" where UID="+model.UID+"");
			db.ExecuteNonQuery(strSql.ToString());
		}
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(DotBBS.Model.User model, string where)
        {
            // Same column list as Update(model), but the target rows come from where, appended
            // after 1=1; an empty where applies the model to every user.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update [DotUser] set ");
            strSql.Append("School='" + SqlText(model.School) + "',");
            strSql.Append("Pic='" + SqlText(model.Pic) + "',");
            strSql.Append("Birthday='" + model.Birthday + "',");
            strSql.Append("HomePage='" + SqlText(model.HomePage) + "',");
            strSql.Append("Info='" + SqlText(model.Info) + "',");
            strSql.Append("Signater='" + SqlText(model.Signater) + "',");
            strSql.Append("Address='" + SqlText(model.Address) + "',");
            strSql.Append("Tel='" + SqlText(model.Tel) + "',");
            strSql.Append("QQ='" + SqlText(model.QQ) + "',");
            strSql.Append("MSN='" + SqlText(model.MSN) + "',");
            strSql.Append("UserID='" + SqlText(model.UserID) + "',");
            strSql.Append("Question='" + SqlText(model.Question) + "',");
            strSql.Append("Answer='" + SqlText(model.Answer) + "',");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("IsPassed=" + model.IsPassed + ",");
                strSql.Append("IsLocked=" + model.IsLocked + ",");
            }
            else
            {
                strSql.Append(model.IsPassed ? "IsPassed=1," : "IsPassed=0,");
                strSql.Append(model.IsLocked ? "IsLocked=1," : "IsLocked=0,");
            }
            strSql.Append("RegDate='" + model.RegDate + "',");
            strSql.Append("LastDate='" + model.LastDate + "',");
            strSql.Append("LastIP='" + SqlText(model.LastIP) + "',");
            strSql.Append("Logtimes=" + model.Logtimes + ",");
            strSql.Append("BigClassIDS='" + SqlText(model.BigClassIDS) + "',");
            strSql.Append("SmallClassIDS='" + SqlText(model.SmallClassIDS) + "',");
            strSql.Append("UserPass='" + SqlText(model.UserPass) + "',");
            strSql.Append("Score=" + model.Score + ",");
            strSql.Append("DotMoney=" + model.DotMoney + ",");
            strSql.Append("UserType='" + SqlText(model.UserType) + "',");
            strSql.Append("EMail='" + SqlText(model.EMail) + "',");
            strSql.Append("NickName='" + SqlText(model.NickName) + "',");
            strSql.Append("RealName='" + SqlText(model.RealName) + "',");
            strSql.Append("Sex='" + SqlText(model.Sex) + "',");
            strSql.Append("PostCode=" + model.PostCode + ",");
            strSql.Append("SysDotPass='" + SqlText(model.SysDotPass) + "'");
            strSql.Append(" where 1=1 " + where + "");
            db.ExecuteNonQuery(strSql.ToString());
        }
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(string fieldValues,string where)
		{
			// Builds the SET list, but a piece is used only if it contains '|' and splits into
			// exactly two parts. Example: 'Score|Score+5#bad#a|b|c' yields 'Score=Score+5',
			// dropping 'bad' and 'a|b|c'. Values are copied verbatim, so expressions like Score+5
			// work and text values need their own quotes.
			string strFields="";
			if(fieldValues!="")
			{
				if(fieldValues.Substring(fieldValues.Length-1)!="#")
				{
					fieldValues=fieldValues+"#";
				}
				string[] arrFieldValue=fieldValues.Split(new char[] {'#'});
				for(int i=0;i<arrFieldValue.Length;i++)
				{
					if(arrFieldValue[i]!="" && arrFieldValue[i].IndexOf("|")>-1)
					{
						if(arrFieldValue[i].Split(new char[] {'|'}).Length==2)
						{
							strFields=strFields+arrFieldValue[i].Split(new char[] {'|'})[0]+"="+arrFieldValue[i].Split(new char[] {'|'})[1]+",";
						}
					}
				}
			}
			if(strFields!="")
			{
				// Drops the trailing comma left by the loop.
				strFields=strFields.Substring(0,strFields.Length-1);
			}
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update [DotUser] set ");
			strSql.Append(strFields);
			// where follows 1>0, so an empty where updates every user.
			strSql.Append(" where 1>0 " + where);
			db.ExecuteNonQuery(strSql.ToString());
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [DotUser] ");
			strSql.Append(" where UID="+ID);
			// Removes a single user by UID; nothing in this method touches rows in other tables.
			db.ExecuteNonQuery(strSql.ToString());
		}

		/// <summary>
		/// 按条件删除数据
		/// </summary>
		public void Delete(string where)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [DotUser] ");
			// where follows 1=1, so an empty string deletes every user.
			strSql.Append(" where 1=1 " + where);
			db.ExecuteNonQuery(strSql.ToString());
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public DotBBS.Model.User GetModel(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  ");
			// The columns are listed by name, so a new DotUser column must be added here and in
			// the mapping below.
			strSql.Append(" [UID],[UserID],[UserPass],[UserType],[EMail],[NickName],[RealName],[Sex],[PostCode],[School],[Pic],[Birthday],[HomePage],[Info],[Signater],[Address],[Tel],[QQ],[MSN],[Question],[Answer],[IsPassed],[IsLocked],[RegDate],[LastDate],[LastIP],[Logtimes],[BigClassIDS],[SmallClassIDS],[Score],[DotMoney],[SysDotPass]");
			strSql.Append(" from [DotUser] ");
			strSql.Append(" where UID="+ID);
			DataSet ds=db.GetDataSet(strSql.ToString());
			DotBBS.Model.User model=new DotBBS.Model.User();
			// Only the first row is mapped; no match returns null.
			if(ds.Tables[0].Rows.Count>0)
			{
				if(ds.Tables[0].Rows[0]["UID"].ToString()!="")
				{
					model.UID=int.Parse(ds.Tables[0].Rows[0]["UID"].ToString());
				}
				model.School=ds.Tables[0].Rows[0]["School"].ToString();
				model.Pic=ds.Tables[0].Rows[0]["Pic"].ToString();
				if(ds.Tables[0].Rows[0]["Birthday"].ToString()!="")
				{
					model.Birthday=DateTime.Parse(ds.Tables[0].Rows[0]["Birthday"].ToString());
				}
				model.HomePage=ds.Tables[0].Rows[0]["HomePage"].ToString();
				model.Info=ds.Tables[0].Rows[0]["Info"].ToString();
				model.Signater=ds.Tables[0].Rows[0]["Signater"].ToString();
				model.Address=ds.Tables[0].Rows[0]["Address"].ToString();
				model.Tel=ds.Tables[0].Rows[0]["Tel"].ToString();
				model.QQ=ds.Tables[0].Rows[0]["QQ"].ToString();
				model.MSN=ds.Tables[0].Rows[0]["MSN"].ToString();
				model.UserID=ds.Tables[0].Rows[0]["UserID"].ToString();
				model.Question=ds.Tables[0].Rows[0]["Question"].ToString();
				model.Answer=ds.Tables[0].Rows[0]["Answer"].ToString();
				// IsPassed and IsLocked are converted without an empty check and must hold True or
				// False text.
				model.IsPassed=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsPassed"].ToString());
				model.IsLocked=Convert.ToBoolean(ds.Tables[0].Rows[0]["IsLocked"].ToString());
				if(ds.Tables[0].Rows[0]["RegDate"].ToString()!="")
				{
					// Empty RegDate or LastDate text leaves the model's default DateTime in place.
					model.RegDate=DateTime.Parse(ds.Tables[0].Rows[0]["RegDate"].ToString());
				}
				if(ds.Tables[0].Rows[0]["LastDate"].ToString()!="")
				{
					model.LastDate=DateTime.Parse(ds.Tables[0].Rows[0]["LastDate"].ToString());
				}
				model.LastIP=ds.Tables[0].Rows[0]["LastIP"].ToString();
				if(ds.Tables[0].Rows[0]["Logtimes"].ToString()!="")
				{
					model.Logtimes=int.Parse(ds.Tables[0].Rows[0]["Logtimes"].ToString());
				}
				// BigClassIDS and SmallClassIDS are read back as raw text, with no splitting.
				model.BigClassIDS=ds.Tables[0].Rows[0]["BigClassIDS"].ToString();
				model.SmallClassIDS=ds.Tables[0].Rows[0]["SmallClassIDS"].ToString();
				model.UserPass=ds.Tables[0].Rows[0]["UserPass"].ToString();
				if(ds.Tables[0].Rows[0]["Score"].ToString()!="")
				{
					model.Score=int.Parse(ds.Tables[0].Rows[0]["Score"].ToString());
				}
				if(ds.Tables[0].Rows[0]["DotMoney"].ToString()!="")
				{
					model.DotMoney=int.Parse(ds.Tables[0].Rows[0]["DotMoney"].ToString());
				}
				model.UserType=ds.Tables[0].Rows[0]["UserType"].ToString();
				model.EMail=ds.Tables[0].Rows[0]["EMail"].ToString();
				model.NickName=ds.Tables[0].Rows[0]["NickName"].ToString();
				model.RealName=ds.Tables[0].Rows[0]["RealName"].ToString();
				model.Sex=ds.Tables[0].Rows[0]["Sex"].ToString();
				// PostCode is trimmed before the empty test, so text of only whitespace counts as
				// missing; the parse uses the untrimmed text, and int.Parse accepts whitespace
				// around the digits.
				if(ds.Tables[0].Rows[0]["PostCode"].ToString().Trim()!="")
				{
					model.PostCode=int.Parse(ds.Tables[0].Rows[0]["PostCode"].ToString());
				}
				model.SysDotPass=ds.Tables[0].Rows[0]["SysDotPass"].ToString();
				return model;
			}
			else
			{
				return null;
			}
		}
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public DotBBS.Model.User GetModel(string where)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" [UID],[UserID],[UserPass],[UserType],[EMail],[NickName],[RealName],[Sex],[PostCode],[School],[Pic],[Birthday],[HomePage],[Info],[Signater],[Address],[Tel],[QQ],[MSN],[Question],[Answer],[IsPassed],[IsLocked],[RegDate],[LastDate],[LastIP],[Logtimes],[BigClassIDS],[SmallClassIDS],[Score],[DotMoney],[SysDotPass]");
            strSql.Append(" from [DotUser] ");
            // Same mapping as GetModel(int), but the row is chosen by where after 1=1, e.g. " and
            // UserID='x'"; with several matches the first returned row is used.
            strSql.Append(" where 1=1 " + where);
            DataSet ds = db.GetDataSet(strSql.ToString());
            DotBBS.Model.User model = new DotBBS.Model.User();
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows[0]["UID"].ToString() != "")
                {
                    model.UID = int.Parse(ds.Tables[0].Rows[0]["UID"].ToString());
                }
                model.School = ds.Tables[0].Rows[0]["School"].ToString();
                model.Pic = ds.Tables[0].Rows[0]["Pic"].ToString();
                if (ds.Tables[0].Rows[0]["Birthday"].ToString() != "")
                {
                    model.Birthday = DateTime.Parse(ds.Tables[0].Rows[0]["Birthday"].ToString());
                }
                model.HomePage = ds.Tables[0].Rows[0]["HomePage"].ToString();
                model.Info = ds.Tables[0].Rows[0]["Info"].ToString();
                model.Signater = ds.Tables[0].Rows[0]["Signater"].ToString();
                model.Address = ds.Tables[0].Rows[0]["Address"].ToString();
                model.Tel = ds.Tables[0].Rows[0]["Tel"].ToString();
                model.QQ = ds.Tables[0].Rows[0]["QQ"].ToString();
                model.MSN = ds.Tables[0].Rows[0]["MSN"].ToString();
                model.UserID = ds.Tables[0].Rows[0]["UserID"].ToString();
                model.Question = ds.Tables[0].Rows[0]["Question"].ToString();
                model.Answer = ds.Tables[0].Rows[0]["Answer"].ToString();
                model.IsPassed = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsPassed"].ToString());
                model.IsLocked = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsLocked"].ToString());
                if (ds.Tables[0].Rows[0]["RegDate"].ToString() != "")
                {
                    model.RegDate = DateTime.Parse(ds.Tables[0].Rows[0]["RegDate"].ToString());
                }
                if (ds.Tables[0].Rows[0]["LastDate"].ToString() != "")
                {
                    model.LastDate = DateTime.Parse(ds.Tables[0].Rows[0]["LastDate"].ToString());
                }
                model.LastIP = ds.Tables[0].Rows[0]["LastIP"].ToString();
                if (ds.Tables[0].Rows[0]["Logtimes"].ToString() != "")
                {
                    model.Logtimes = int.Parse(ds.Tables[0].Rows[0]["Logtimes"].ToString());
                }
                model.BigClassIDS = ds.Tables[0].Rows[0]["BigClassIDS"].ToString();
                model.SmallClassIDS = ds.Tables[0].Rows[0]["SmallClassIDS"].ToString();
                model.UserPass = ds.Tables[0].Rows[0]["UserPass"].ToString();
                if (ds.Tables[0].Rows[0]["Score"].ToString() != "")
                {
                    model.Score = int.Parse(ds.Tables[0].Rows[0]["Score"].ToString());
                }
                if (ds.Tables[0].Rows[0]["DotMoney"].ToString() != "")
                {
                    model.DotMoney = int.Parse(ds.Tables[0].Rows[0]["DotMoney"].ToString());
                }
                model.UserType = ds.Tables[0].Rows[0]["UserType"].ToString();
                model.EMail = ds.Tables[0].Rows[0]["EMail"].ToString();
                model.NickName = ds.Tables[0].Rows[0]["NickName"].ToString();
                model.RealName = ds.Tables[0].Rows[0]["RealName"].ToString();
                model.Sex = ds.Tables[0].Rows[0]["Sex"].ToString();
                if (ds.Tables[0].Rows[0]["PostCode"].ToString().Trim() != "")
                {
                    model.PostCode = int.Parse(ds.Tables[0].Rows[0]["PostCode"].ToString());
                }
                model.SysDotPass = ds.Tables[0].Rows[0]["SysDotPass"].ToString();
                return model;
            }
            else
            {
                return null;
            }
        }
		public IList<string> GetFieldValues(string fields, string where)
		{
			// The result comes from db.GetList; fields and where go into the statement unchanged.
			string sql = "select " + fields + " from [DotUser] where 1>0 " + where;

			return db.GetList(sql);
		}
		public IList<string> GetFieldValues(string topNum, string fields, string where)
		{
			// Unlike TopicDal's version, TOP is always written, so topNum must be a non-empty
			// number: '5' with fields 'NickName' gives 'select top 5 NickName from [DotUser] ...'.
			string sql = "select top " + topNum + " " + fields + " from [DotUser] where 1>0 " + where;

			return db.GetList(sql);
		}
        /// <summary>
        /// 返回首行首列语句
        /// </summary>
        public object Scalar(string field, string where)
        {
            // Returns db.ExecuteScalar's value for the selected expression, e.g. field 'count(*)'
            // with where ' and IsLocked=0'.
            string sql = "select " + field + " from [DotUser] where 1>0 " + where;

            return db.ExecuteScalar(sql);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string fields, string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + fields);
            // fields must not be empty; all rows matching where are loaded.
            strSql.Append(" FROM [DotUser] where 1 > 0 " + where);
            return db.GetDataSet(strSql.ToString());
        }
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            // The page is fetched by db.GetPageDataTable from DotUser and converted into a list of
            // T by DotConvert.DataTableToList.
            DataTable dt = db.GetPageDataTable(pageIndex, pageSize, fields, "DotUser", conditions, orderField, isDesc);

            return DotConvert.DataTableToList<T>(dt);
        }
        public IList<T> GetMPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            // Same as GetPageList, except that the page comes from db.GetMPageDataTable.
            DataTable dt = db.GetMPageDataTable(pageIndex, pageSize, fields, "DotUser", conditions, orderField, isDesc);

            return DotConvert.DataTableToList<T>(dt);
        }

		#endregion  BasicMethod
	}
}
