/*
 * Stores and loads the forum settings held in the DotConfig table, building SQL text and passing
 * it to the db field's methods. Add and Update write the 34 columns of a Config model: text values
 * go through EscapeLiteral, integers are appended unquoted, and each boolean is written either as
 * C# bool text or as 1/0. The DBType app setting decides the boolean form and is read again at
 * each such branch. GetModel reads the first row back and parses numeric and boolean columns from
 * their text, so each of those columns must hold a value. Exists and Delete take raw where
 * fragments appended after an always-true condition.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using DotBBS.Common;
using DotBBS.Model;
using DotBBS.Data.Factory;

namespace DotBBS.Data
{
    /// <summary>
    /// 数据访问类:Config
    /// </summary>
    public class ConfigDal
    {
        /// <summary>
        /// Assigned from DBHelp.Create() when each ConfigDal is constructed; every statement below
        /// is sent through it.
        /// </summary>
        IDBHelp db = DBHelp.Create();
        public ConfigDal()
        { }

        /// <summary>
        /// Doubles each single quote, e.g. a'b becomes a''b, so the text stays one quoted literal.
        /// Null is returned as null, which concatenates as empty text.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #region  BasicMethod

        ///<summary>
        ///是否存在该记录
        ///</summary>

        public bool Exists(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // strWhere follows "1 > 0 ". An empty string therefore tests whether DotConfig holds
            // any row at all, and a non-empty one must start with a connector such as and.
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
            // The values appended below are matched to these 34 column names by position. The
            // order of the Append calls must follow this list exactly, including inside the
            // boolean branches.
            strSql.Append("SiteName,Logo,DisallowIP,IsCloseReg,IsCloseBBS,PostPay,ReplyPay,GoodPay,DelPost,DelReply,CancelGood,SiteUrl,SiteDescript,SiteKeyWords,FileType,FileSize,Filters,FilterEvent,BadWords,OnlineSep,RegPayScore,RegPayMoney,LoginPayScore,LoginPayMoney,IsCloseTopic,IsClosePost,IsUrlTrans,UrlTransExt,SkinName,TitleExt,TopicNumBase,ReplyNumBase,UserNumBase,IsShowRecentCount");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append("'" + EscapeLiteral(model.SiteName) + "',");
            strSql.Append("'" + EscapeLiteral(model.Logo) + "',");
            strSql.Append("'" + EscapeLiteral(model.DisallowIP) + "',");
            // The setting is trimmed, so surrounding spaces do not change the branch. With DBType
            // "1", concatenating a bool appends its C# text, e.g. IsCloseReg true gives "True,";
            // with any other setting the same value is written as "1,". Both branches must append
            // the same number of values.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("" + model.IsCloseReg + ",");
                strSql.Append("" + model.IsCloseBBS + ",");
            }
            else
            {
                if (model.IsCloseReg)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
                if (model.IsCloseBBS)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
            }
            // Integer settings are appended without quotes through their default ToString, e.g.
            // PostPay 5 appends "5,".
            strSql.Append("" + model.PostPay + ",");
            strSql.Append("" + model.ReplyPay + ",");
            strSql.Append("" + model.GoodPay + ",");
            strSql.Append("" + model.DelPost + ",");
            strSql.Append("" + model.DelReply + ",");
            strSql.Append("" + model.CancelGood + ",");
            strSql.Append("'" + EscapeLiteral(model.SiteUrl) + "',");
            strSql.Append("'" + EscapeLiteral(model.SiteDescript) + "',");
            strSql.Append("'" + EscapeLiteral(model.SiteKeyWords) + "',");
            strSql.Append("'" + EscapeLiteral(model.FileType) + "',");
            // FileSize is appended unquoted as a number, unlike FileType just before it, which is
            // a quoted string.
            strSql.Append("" + model.FileSize + ",");
            strSql.Append("'" + EscapeLiteral(model.Filters) + "',");
            strSql.Append("'" + EscapeLiteral(model.FilterEvent) + "',");
            strSql.Append("'" + EscapeLiteral(model.BadWords) + "',");
            strSql.Append("" + model.OnlineSep + ",");
            strSql.Append("" + model.RegPayScore + ",");
            strSql.Append("" + model.RegPayMoney + ",");
            strSql.Append("" + model.LoginPayScore + ",");
            strSql.Append("" + model.LoginPayMoney + ",");
            // Applies the same DBType test to the next three booleans, in the column order
            // IsCloseTopic, IsClosePost, IsUrlTrans.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("" + model.IsCloseTopic + ",");
                strSql.Append("" + model.IsClosePost + ",");
                strSql.Append("" + model.IsUrlTrans + ",");
            }
            else
            {
                if (model.IsCloseTopic)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
                if (model.IsClosePost)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
                if (model.IsUrlTrans)
                    strSql.Append("1,");
                else
                    strSql.Append("0,");
            }
            strSql.Append("'" + EscapeLiteral(model.UrlTransExt) + "',");
            strSql.Append("'" + EscapeLiteral(model.SkinName) + "',");
            strSql.Append("'" + EscapeLiteral(model.TitleExt) + "',");
            strSql.Append("" + model.TopicNumBase + ",");
            strSql.Append("" + model.ReplyNumBase + ",");
            strSql.Append("" + model.UserNumBase + ",");
            // IsShowRecentCount is the last value, so neither branch adds a trailing comma. It
            // appends "True"/"False" with DBType "1" and "1"/"0" otherwise, and the closing
            // parenthesis follows at once.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("" + model.IsShowRecentCount + "");
            }
            else
            {
                if (model.IsShowRecentCount)
                    strSql.Append("1");
                else
                    strSql.Append("0");
            }
            strSql.Append(")");

            db.ExecuteNonQuery(strSql.ToString());
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(DotBBS.Model.Config model)
        {
            StringBuilder strSql = new StringBuilder();
            // No where clause is appended anywhere in this method, so the statement sets these
            // values on every row of DotConfig.
            strSql.Append("update DotConfig set ");
            strSql.Append("SiteName='" + EscapeLiteral(model.SiteName) + "',");
            strSql.Append("Logo='" + EscapeLiteral(model.Logo) + "',");
            strSql.Append("DisallowIP='" + EscapeLiteral(model.DisallowIP) + "',");
            // Booleans follow the same DBType rule as in Add. For example, IsCloseBBS false gives
            // "IsCloseBBS=False," with DBType "1" and "IsCloseBBS=0," otherwise.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("IsCloseReg=" + model.IsCloseReg + ",");
                strSql.Append("IsCloseBBS=" + model.IsCloseBBS + ",");
            }
            else
            {
                if (model.IsCloseReg)
                    strSql.Append("IsCloseReg=1,");
                else
                    strSql.Append("IsCloseReg=0,");
                if (model.IsCloseBBS)
                    strSql.Append("IsCloseBBS=1,");
                else
                    strSql.Append("IsCloseBBS=0,");
            }
            strSql.Append("PostPay=" + model.PostPay + ",");
            strSql.Append("ReplyPay=" + model.ReplyPay + ",");
            strSql.Append("GoodPay=" + model.GoodPay + ",");
            strSql.Append("DelPost=" + model.DelPost + ",");
            strSql.Append("DelReply=" + model.DelReply + ",");
            strSql.Append("CancelGood=" + model.CancelGood + ",");
            strSql.Append("SiteUrl='" + EscapeLiteral(model.SiteUrl) + "',");
            strSql.Append("SiteDescript='" + EscapeLiteral(model.SiteDescript) + "',");
            strSql.Append("SiteKeyWords='" + EscapeLiteral(model.SiteKeyWords) + "',");
            strSql.Append("FileType='" + EscapeLiteral(model.FileType) + "',");
            strSql.Append("FileSize=" + model.FileSize + ",");
            strSql.Append("Filters='" + EscapeLiteral(model.Filters) + "',");
            strSql.Append("FilterEvent='" + EscapeLiteral(model.FilterEvent) + "',");
            strSql.Append("BadWords='" + EscapeLiteral(model.BadWords) + "',");
            strSql.Append("OnlineSep=" + model.OnlineSep + ",");
            strSql.Append("RegPayScore=" + model.RegPayScore + ",");
            strSql.Append("RegPayMoney=" + model.RegPayMoney + ",");
            strSql.Append("LoginPayScore=" + model.LoginPayScore + ",");
            strSql.Append("LoginPayMoney=" + model.LoginPayMoney + ",");
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("IsCloseTopic=" + model.IsCloseTopic + ",");
                strSql.Append("IsClosePost=" + model.IsClosePost + ",");
                strSql.Append("IsUrlTrans=" + model.IsUrlTrans + ",");
            }
            else
            {
                if (model.IsCloseTopic)
                    strSql.Append("IsCloseTopic=1,");
                else
                    strSql.Append("IsCloseTopic=0,");
                if (model.IsClosePost)
                    strSql.Append("IsClosePost=1,");
                else
                    strSql.Append("IsClosePost=0,");
                if (model.IsUrlTrans)
                    strSql.Append("IsUrlTrans=1,");
                else
                    strSql.Append("IsUrlTrans=0,");
            }
            strSql.Append("UrlTransExt='" + EscapeLiteral(model.UrlTransExt) + "',");
            strSql.Append("SkinName='" + EscapeLiteral(model.SkinName) + "',");
            strSql.Append("TitleExt='" + EscapeLiteral(model.TitleExt) + "',");
            strSql.Append("TopicNumBase=" + model.TopicNumBase + ",");
            strSql.Append("ReplyNumBase=" + model.ReplyNumBase + ",");
            strSql.Append("UserNumBase=" + model.UserNumBase + ",");
            // The last assignment has no trailing comma, since nothing follows it in the set list.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                strSql.Append("IsShowRecentCount=" + model.IsShowRecentCount + "");
            }
            else
            {
                if (model.IsShowRecentCount)
                    strSql.Append("IsShowRecentCount=1");
                else
                    strSql.Append("IsShowRecentCount=0");
            }
            db.ExecuteNonQuery(strSql.ToString());
        }

        ///<summary>
        ///删除满足条件的所有记录
        ///</summary>
        public void Delete(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DotConfig ");
            // The fragment follows the always-true "1 > 0 ", so an empty strWhere deletes every
            // row in DotConfig.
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
            // ID is not selected, and no where clause or ordering is added, so whichever row the
            // query returns first is the one mapped.
            strSql.Append(" [SiteName],[Logo],[SiteUrl],[SiteDescript],[SiteKeyWords],[FileType],[FileSize],[Filters],[FilterEvent],[BadWords],[DisallowIP],[IsCloseReg],[IsCloseBBS],[PostPay],[ReplyPay],[GoodPay],[DelPost],[DelReply],[CancelGood],[OnlineSep],[RegPayScore],[RegPayMoney],[LoginPayScore],[LoginPayMoney],[IsCloseTopic],[IsClosePost],[IsUrlTrans],[UrlTransExt],[SkinName],[TitleExt],[TopicNumBase],[ReplyNumBase],[UserNumBase],[IsShowRecentCount]");
            strSql.Append(" from DotConfig");

            DataSet ds = db.GetDataSet(strSql.ToString());

            DotBBS.Model.Config model = new DotBBS.Model.Config();
            // An empty table gives null, so callers must handle a null Config.
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.SiteName = ds.Tables[0].Rows[0]["SiteName"].ToString();
                model.Logo = ds.Tables[0].Rows[0]["Logo"].ToString();
                model.DisallowIP = ds.Tables[0].Rows[0]["DisallowIP"].ToString();
                // Convert.ToBoolean parses the column text and accepts "True" or "False" in any
                // case. It throws FormatException for any other text, including the "" that a NULL
                // column yields.
                model.IsCloseReg = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsCloseReg"].ToString());
                model.IsCloseBBS = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsCloseBBS"].ToString());
                // int.Parse also throws on the "" from a NULL column, so every numeric setting
                // must be stored with a value.
                model.PostPay = int.Parse(ds.Tables[0].Rows[0]["PostPay"].ToString());
                model.ReplyPay = int.Parse(ds.Tables[0].Rows[0]["ReplyPay"].ToString());
                model.GoodPay = int.Parse(ds.Tables[0].Rows[0]["GoodPay"].ToString());
                model.DelPost = int.Parse(ds.Tables[0].Rows[0]["DelPost"].ToString());
                model.DelReply = int.Parse(ds.Tables[0].Rows[0]["DelReply"].ToString());
                model.CancelGood = int.Parse(ds.Tables[0].Rows[0]["CancelGood"].ToString());
                model.SiteUrl = ds.Tables[0].Rows[0]["SiteUrl"].ToString();
                model.SiteDescript = ds.Tables[0].Rows[0]["SiteDescript"].ToString();
                model.SiteKeyWords = ds.Tables[0].Rows[0]["SiteKeyWords"].ToString();
                model.FileType = ds.Tables[0].Rows[0]["FileType"].ToString();
                model.FileSize = int.Parse(ds.Tables[0].Rows[0]["FileSize"].ToString());
                model.Filters = ds.Tables[0].Rows[0]["Filters"].ToString();
                model.FilterEvent = ds.Tables[0].Rows[0]["FilterEvent"].ToString();
                model.BadWords = ds.Tables[0].Rows[0]["BadWords"].ToString();
                model.OnlineSep = int.Parse(ds.Tables[0].Rows[0]["OnlineSep"].ToString());
                model.RegPayScore = int.Parse(ds.Tables[0].Rows[0]["RegPayScore"].ToString());
                model.RegPayMoney = int.Parse(ds.Tables[0].Rows[0]["RegPayMoney"].ToString());
                model.LoginPayScore = int.Parse(ds.Tables[0].Rows[0]["LoginPayScore"].ToString());
                model.LoginPayMoney = int.Parse(ds.Tables[0].Rows[0]["LoginPayMoney"].ToString());
                model.IsCloseTopic = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsCloseTopic"].ToString());
                model.IsClosePost = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsClosePost"].ToString());
                model.IsUrlTrans = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsUrlTrans"].ToString());
                model.UrlTransExt = ds.Tables[0].Rows[0]["UrlTransExt"].ToString();
                model.SkinName = ds.Tables[0].Rows[0]["SkinName"].ToString();
                model.TitleExt = ds.Tables[0].Rows[0]["TitleExt"].ToString();
                model.TopicNumBase = int.Parse(ds.Tables[0].Rows[0]["TopicNumBase"].ToString());
                model.ReplyNumBase = int.Parse(ds.Tables[0].Rows[0]["ReplyNumBase"].ToString());
                model.UserNumBase = int.Parse(ds.Tables[0].Rows[0]["UserNumBase"].ToString());
                model.IsShowRecentCount = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsShowRecentCount"].ToString());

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
