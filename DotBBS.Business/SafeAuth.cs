/*
 * Guards pages with session checks. The Check methods redirect to the login page when the admin or
 * user session key is missing, and the Logout methods delete that key and redirect away.
 */
using System.Web;

using DotBBS.Data;
using DotBBS.Model;
using DotBBS.Common;
namespace DotBBS.Business
{
    public class SafeAuth
    {
        /// <summary>
        /// 判断管理员是否已经登录
        /// </summary>
        public static void CheckAdmin()
        {
            // Response.Redirect(string) ends the response, so the calling page stops when there is
            // no admin session. The relative URL resolves against the current page's folder.
            if (!DotSession.Exists("DotBBS_Admin"))
            {
                //跳转到登录页面
                HttpContext.Current.Response.Redirect("Login.aspx");
            }
        }
        /// <summary>
        /// 管理员注销
        /// </summary>
        public static void AdminLogout()
        {
            // The session key is deleted before redirecting, so the next CheckAdmin call fails.
            DotSession.Delete("DotBBS_Admin");
            HttpContext.Current.Response.Redirect("../");
        }
        /// <summary>
        /// 判断用户是否已经登录
        /// </summary>
        public static void CheckUser()
        {
            if (!DotSession.Exists("DotBBS_User"))
            {
                //跳转到登录页面
                HttpContext.Current.Response.Redirect("Login.aspx");
            }
        }
        /// <summary>
        /// 用户注销
        /// </summary>
        public static void UserLogout()
        {
            DotSession.Delete("DotBBS_User");
            HttpContext.Current.Response.Redirect("Default.aspx");
        }
    }
}
