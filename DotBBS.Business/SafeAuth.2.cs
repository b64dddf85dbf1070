/*
 * Session checks for admins and users: each check redirects to Login.aspx when its session key is
 * missing. Each logout deletes its key and then redirects away.
 */
using System.Web;
using DotBBS.Common;

namespace DotBBS.Business
{
    /// <summary>
    /// SafeAuth  用户登录验证类
    /// </summary>
    public class SafeAuth
    {
        public static void CheckAdmin()
        {
            if (!DotSession.Exists("DotBBS_Admin"))
            {
                // Login.aspx is a relative URL, so it resolves against the folder of the current
                // page.
                HttpContext.Current.Response.Redirect("Login.aspx");
            }
        }

        public static void AdminLogout()
        {
            DotSession.Delete("DotBBS_Admin");

            // ../ sends the browser one folder up from the current admin page.
            HttpContext.Current.Response.Redirect("../");
        }

        #region 用户验证

        public static void CheckUser()
        {
            if (!DotSession.Exists("DotBBS_User"))
            {
                HttpContext.Current.Response.Redirect("Login.aspx");
            }
        }

        public static void UserLogout()
        {
            DotSession.Delete("DotBBS_User");

            HttpContext.Current.Response.Redirect("Default.aspx");
        }
        #endregion

    }
}
