/*
 * Base class for admin pages; each derived page runs SafeAuth.CheckAdmin during PreInit, before
 * its own load logic.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DotBBS.Common;

namespace DotBBS.Business
{
    public class DotAdminPage : System.Web.UI.Page
    {
        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            // Called after the base PreInit handling, early in the page lifecycle.
            SafeAuth.CheckAdmin();
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
    }
}
