/*
 * Stores the site-wide settings in DotConfig, which GetModel reads as a single row. Text settings
 * are written as quoted literals after Quote doubles their single quotes, the two boolean flags
 * are bound as @p0 and @p1, and numbers are written directly into the SQL. Update has no where
 * clause, so it rewrites every row, while Exists and Delete take a raw filter appended after "1 >
 * 0".
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using DotBBS.Data.Factory;
using DotBBS.Model;

namespace DotBBS.Data
{
    public class ConfigDal
    {
        private IDBHelp db = DBHelp.Create();

        #region  Method

        /// <summary>
        /// 转义字符串中的单引号
        /// </summary>
        private static string Quote(string value)
        {
            // Doubling each quote keeps the text inside its literal, so it's becomes 'it''s'. Null
            // becomes an empty string, so a null setting is stored as '' rather than NULL.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // strWhere must be empty or begin with a connector such as " and SiteName='x'"; an
            // empty filter tests whether any settings row exists.
            strSql.Append("select count(1) from DotConfig where 1 > 0 " + strWhere);
            return db.IsExists(strSql.ToString());
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(DotBBS.Model.Config model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DotConfig(");
            // This column list, the value list below and GetModel's select list must change
            // together when a setting is added, because values are matched to columns by position.
            strSql.Append("SiteName,Logo,DisallowIP,IsCloseReg,IsCloseBBS,PostPay,ReplyPay,GoodPay,DelPost,DelReply,CancelGood,SiteUrl,SiteDescript,SiteKeyWords,FileType,FileSize,Filters,FilterEvent,BadWords,OnlineSep,RegPayScore,RegPayMoney,LoginPayScore,LoginPayMoney");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append("'" + Quote(model.SiteName) + "',");
            strSql.Append("'" + Quote(model.Logo) + "',");
            strSql.Append("'" + Quote(model.DisallowIP) + "',");
            // IsCloseReg and IsCloseBBS are the only bound values, and they are passed in that
            // order at the end of the method.
            strSql.Append("@p0,");
            strSql.Append("@p1,");
            // Integer settings go into the SQL text as plain numbers through their ToString form.
            strSql.Append("" + model.PostPay + ",");
            strSql.Append("" + model.ReplyPay + ",");
            strSql.Append("" + model.GoodPay + ",");
            strSql.Append("" + model.DelPost + ",");
            strSql.Append("" + model.DelReply + ",");
            strSql.Append("" + model.CancelGood + ",");
            strSql.Append("'" + Quote(model.SiteUrl) + "',");
            strSql.Append("'" + Quote(model.SiteDescript) + "',");
            strSql.Append("'" + Quote(model.SiteKeyWords) + "',");
            strSql.Append("'" + Quote(model.FileType) + "',");
            strSql.Append("" + model.FileSize + ",");
            strSql.Append("'" + Quote(model.Filters) + "',");
            strSql.Append("'" + Quote(model.FilterEvent) + "',");
            strSql.Append("'" + Quote(model.BadWords) + "',");
            strSql.Append("" + model.OnlineSep + ",");
            strSql.Append("" + model.RegPayScore + ",");
            strSql.Append("" + model.RegPayMoney + ",");
            strSql.Append("" + model.LoginPayScore + ",");
            strSql.Append("" + model.LoginPayMoney + "");
            strSql.Append(")");
            db.ExecuteNonQuery(strSql.ToString(), model.IsCloseReg, model.IsCloseBBS);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(DotBBS.Model.Config model)
        {
            StringBuilder strSql = new StringBuilder();
            // With no where clause, every row in DotConfig receives these values, while GetModel
            // reads only the first row.
            strSql.Append("update DotConfig set ");
            strSql.Append("SiteName='" + Quote(model.SiteName) + "',");
            strSql.Append("Logo='" + Quote(model.Logo) + "',");
            strSql.Append("DisallowIP='" + Quote(model.DisallowIP) + "',");
            strSql.Append("IsCloseReg=@p0,");
            strSql.Append("IsCloseBBS=@p1,");
            strSql.Append("PostPay=" + model.PostPay + ",");
            strSql.Append("ReplyPay=" + model.ReplyPay + ",");
            strSql.Append("GoodPay=" + model.GoodPay + ",");
            strSql.Append("DelPost=" + model.DelPost + ",");
            strSql.Append("DelReply=" + model.DelReply + ",");
            strSql.Append("CancelGood=" + model.CancelGood + ",");
            strSql.Append("SiteUrl='" + Quote(model.SiteUrl) + "',");
            strSql.Append("SiteDescript='" + Quote(model.SiteDescript) + "',");
            strSql.Append("SiteKeyWords='" + Quote(model.SiteKeyWords) + "',");
            strSql.Append("FileType='" + Quote(model.FileType) + "',");
            strSql.Append("FileSize=" + model.FileSize + ",");
            strSql.Append("Filters='" + Quote(model.Filters) + "',");
            strSql.Append("FilterEvent='" + Quote(model.FilterEvent) + "',");
            strSql.Append("BadWords='" + Quote(model.BadWords) + "',");
            strSql.Append("OnlineSep=" + model.OnlineSep + ",");
            strSql.Append("RegPayScore=" + model.RegPayScore + ",");
            strSql.Append("RegPayMoney=" + model.RegPayMoney + ",");
            strSql.Append("LoginPayScore=" + model.LoginPayScore + ",");
            strSql.Append("LoginPayMoney=" + model.LoginPayMoney + "");
            // The arguments match @p0 for IsCloseReg and @p1 for IsCloseBBS in the SET list.
            db.ExecuteNonQuery(strSql.ToString(), model.IsCloseReg, model.IsCloseBBS);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotConfig ");
            // An empty strWhere deletes all settings, after which GetModel returns null.
            strSql.Append(" where 1 > 0 " + strWhere);
            db.ExecuteNonQuery(strSql.ToString());
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public DotBBS.Model.Config GetModel()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            // There is no filter and no ordering, and only the first returned row is mapped.
            strSql.Append(" [SiteName],[Logo],[SiteUrl],[SiteDescript],[SiteKeyWords],[FileType],[FileSize],[Filters],[FilterEvent],[BadWords],[DisallowIP],[IsCloseReg],[IsCloseBBS],[PostPay],[ReplyPay],[GoodPay],[DelPost],[DelReply],[CancelGood],[OnlineSep],[RegPayScore],[RegPayMoney],[LoginPayScore],[LoginPayMoney]");
            strSql.Append(" from DotConfig");
            DataSet dataSet = db.GetDataSet(strSql.ToString());

            DotBBS.Model.Config model = new DotBBS.Model.Config();
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                model.SiteName = dataSet.Tables[0].Rows[0]["SiteName"].ToString();
                model.Logo = dataSet.Tables[0].Rows[0]["Logo"].ToString();
                model.DisallowIP = dataSet.Tables[0].Rows[0]["DisallowIP"].ToString();
                // The flags are converted from their string form, so "True" and "False" parse; a
                // NULL gives "", which makes Convert.ToBoolean throw.
                model.IsCloseReg = Convert.ToBoolean(dataSet.Tables[0].Rows[0]["IsCloseReg"].ToString());
                model.IsCloseBBS = Convert.ToBoolean(dataSet.Tables[0].Rows[0]["IsCloseBBS"].ToString());
                // Numeric settings go through int.Parse on their string form, so a NULL or
                // non-integer value throws instead of becoming zero.
                model.PostPay = int.Parse(dataSet.Tables[0].Rows[0]["PostPay"].ToString());
                model.ReplyPay = int.Parse(dataSet.Tables[0].Rows[0]["ReplyPay"].ToString());
                model.GoodPay = int.Parse(dataSet.Tables[0].Rows[0]["GoodPay"].ToString());
                model.DelPost = int.Parse(dataSet.Tables[0].Rows[0]["DelPost"].ToString());
                model.DelReply = int.Parse(dataSet.Tables[0].Rows[0]["DelReply"].ToString());
                model.CancelGood = int.Parse(dataSet.Tables[0].Rows[0]["CancelGood"].ToString());
                model.SiteUrl = dataSet.Tables[0].Rows[0]["SiteUrl"].ToString();
                model.SiteDescript = dataSet.Tables[0].Rows[0]["SiteDescript"].ToString();
                model.SiteKeyWords = dataSet.Tables[0].Rows[0]["SiteKeyWords"].ToString();
                model.FileType = dataSet.Tables[0].Rows[0]["FileType"].ToString();
                model.FileSize = int.Parse(dataSet.Tables[0].Rows[0]["FileSize"].ToString());
                model.Filters = dataSet.Tables[0].Rows[0]["Filters"].ToString();
                model.FilterEvent = dataSet.Tables[0].Rows[0]["FilterEvent"].ToString();
                model.BadWords = dataSet.Tables[0].Rows[0]["BadWords"].ToString();
                model.OnlineSep = int.Parse(dataSet.Tables[0].Rows[0]["OnlineSep"].ToString());
                model.RegPayScore = int.Parse(dataSet.Tables[0].Rows[0]["RegPayScore"].ToString());
                model.RegPayMoney = int.Parse(dataSet.Tables[0].Rows[0]["RegPayMoney"].ToString());
                model.LoginPayScore = int.Parse(dataSet.Tables[0].Rows[0]["LoginPayScore"].ToString());
                model.LoginPayMoney = int.Parse(dataSet.Tables[0].Rows[0]["LoginPayMoney"].ToString());
                return model;
            }
            else
            {
                // An empty table yields null rather than a default Config, so callers must check
                // before reading settings.
                return null;
            }
        }
        #endregion  成员方法
    }
}
