/*
 * Handles forum user accounts: registration, existence checks, login, logout, deletion and
 * password changes. Passwords go through CommUtil.DotEnCrypt keyed by
 * PreRndBll.GetModel().SafeStart, so Register, Login and ChangeUserPass must share that key for
 * stored and compared values to match. Lookups pass SQL condition fragments starting with "and" to
 * UserBll, with each value run through SqlEscape. A successful registration or login stores the
 * user ID in the session under "DotBBS_User".
 */
using System;
using DotBBS.Business;
using DotBBS.Model;
using DotBBS.Common;

namespace DotBBS.API
{
    /// <summary>
    /// 接口：权限操作
    /// </summary>
    public class DotAuthen
	{
        /// <summary>
        /// 功能:用户注册
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="UserPass">用户密码</param>
        /// <param name="EMail">邮箱地址</param>
        /// <returns>是否成功</returns>
        public static bool Register(string UserID, string UserPass, string EMail)
        {
            // The site config supplies the initial score and money granted on registration.
            ConfigBll configBll = new ConfigBll();
            Config cnfEntity = configBll.GetModel();
            User newEntity = new User();
            newEntity.UserID = UserID;
            // This must be the same transform that Login applies, or the stored password will
            // never match at login.
            newEntity.UserPass = CommUtil.DotEnCrypt(UserPass, PreRndBll.GetModel().SafeStart);
            newEntity.EMail = EMail;
            newEntity.RegDate = System.DateTime.Now;
            newEntity.LastDate = System.DateTime.Now;
            // The default birthday is set to 20 years before the registration time.
            newEntity.Birthday = System.DateTime.Now.AddYears(-20);
            newEntity.Logtimes = 1;
            newEntity.LastIP = CommUtil.GetClientIP();
            newEntity.Score = cnfEntity.RegPayScore;
            newEntity.DotMoney = cnfEntity.RegPayMoney;
            newEntity.UserType = "User";
            UserBll userBll = new UserBll();
            try
            {
                userBll.Add(newEntity);
                // The session is set only after Add returns, so a failed insert leaves no one
                // logged in.
                DotSession.Add("DotBBS_User", UserID);
            }
            catch (Exception err)
            {
                // Only the message is kept; the original exception type and stack trace are lost.
                throw new Exception(err.Message);
            }
            return true;
        }
        /// <summary>
        /// 功能:是否存在此用户
        /// </summary>
        /// <param name="Item">项目名称</param>
        /// <param name="ItemValue">项目值</param>
        /// <returns>是否成功</returns>
        public static bool UserExists(string Item, string ItemValue)
        {
            // Item is inserted unquoted as a column name, so only letters, digits and underscores
            // pass: "EMail" is accepted, "EMail;x" throws.
            if (!IsColumnName(Item))
            {
                throw new ArgumentException("Item");
            }
            UserBll userBll = new UserBll();
            // For example, Item "UserID" and ItemValue "o'neil" give "and UserID='o''neil'".
            return userBll.Exists("and " + Item + "='" + SqlEscape(ItemValue) + "'");
        }
        /// <summary>
        /// 功能:用户登录
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="UserPass">用户密码</param>
        /// <returns>是否成功</returns>
        public static bool Login(string UserID, string UserPass)
        {
            bool Exist;
            ConfigBll configBll = new ConfigBll();
            Config cnfEntity = configBll.GetModel();
            UserBll userBll = new UserBll();
            // The entered password is encrypted with the same key, then compared with the stored
            // value.
            if (userBll.Exists("and UserID='" + SqlEscape(UserID) + "' and UserPass='" + SqlEscape(CommUtil.DotEnCrypt(UserPass, PreRndBll.GetModel().SafeStart)) + "'"))
            {
                Exist = true;
                DotSession.Add("DotBBS_User", UserID);
                // The update string holds "#"-separated "column|expression" pairs. With
                // LoginPayScore 5, "Score|Score+5" adds to the current value rather than replacing
                // it.
                userBll.Update("LastDate|'" + System.DateTime.Now.ToString() + "'#LastIP|'" + SqlEscape(CommUtil.GetClientIP()) + "'#LogTimes|LogTimes+1#Score|Score+" + cnfEntity.LoginPayScore + "#DotMoney|DotMoney+" + cnfEntity.LoginPayMoney + "", "and UserID='" + SqlEscape(UserID) + "'");
            }
            else
            {
                Exist = false;
            }
            return Exist;
        }
        /// <summary>
        /// 功能:用户登出
        /// </summary>
        /// <returns>无返回值</returns>
        public static void Logout()
        {
            SafeAuth.UserLogout();
        }
        /// <summary>
        /// 功能:删除用户
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <returns>是否成功</returns>
        public static bool Delete(string UserID)
        {
            try
            {
                UserBll userBll = new UserBll();
                userBll.Delete("and UserID='" + SqlEscape(UserID) + "'");
            }
            catch 
            {
                // Every exception becomes false, so the caller cannot tell why the deletion
                // failed.
                return false;
            } 
            return true;
        }
        /// <summary>
        /// 功能:修改密码
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="NewPassword">新密码</param>
        /// <returns>是否成功</returns>
        public static bool ChangeUserPass(string UserID, string NewPassword)
        {
            try
            {
                UserBll userBll = new UserBll();
                // The new password uses the same key as Register, so Login will match it.
                userBll.Update("UserPass|'" + CommUtil.DotEnCrypt(NewPassword, PreRndBll.GetModel().SafeStart) + "'", "and UserID='" + SqlEscape(UserID) + "'");
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 功能:转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Null passes through unchanged; doubled quotes keep the value inside its quoted SQL
            // literal.
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 功能:判断是否为合法的列名
        /// </summary>
        private static bool IsColumnName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            foreach (char c in name)
            {
                // char.IsLetterOrDigit also accepts non-ASCII letters, such as Chinese characters.
                if (!char.IsLetterOrDigit(c) && c != '_')
                {
                    return false;
                }
            }
            return true;
        }
	}
}
