/*
 * Base page for admin screens: during PreInit it redirects to the login page when there is no
 * admin session.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DotBBS.Common;
using DotBBS.Model;

namespace DotBBS.Business
{
    /// <summary>
    /// DotAdminPage  后台显示类
    /// </summary>
    public class DotAdminPage : System.Web.UI.Page
    {
        protected override void OnPreInit(EventArgs e)
        {
            // The check runs in PreInit, so the redirect happens before any Load handler runs.
            base.OnPreInit(e);
            //首先验证是否是管理员登陆
            SafeAuth.CheckAdmin();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

    }
}
