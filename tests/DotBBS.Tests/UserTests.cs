/*
 * Tests registration, login, password and profile changes, user listing and paging, first-start
 * key setup and the session-based page guards against one database. All tests in the "db"
 * collection share that database through the StandIn fixture, which xUnit creates once for the
 * collection. Each test first builds a fresh request context with StandIn.Request or the local
 * Request helper, because the code under test reads HttpContext.Current and its session. Users are
 * registered under a per-test name prefix so rows from other tests do not collide. Tests that
 * change shared rows (keys, passwords, level items) put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using DotBBS.API;
using DotBBS.Business;
using DotBBS.Common;
using DotBBS.Data;
using DotBBS.Model;
using Xunit;

namespace DotBBS.Tests
{
    [Collection("db")]
    public class UserTests
    {
        /// <summary>
        /// Fetches one user through a where fragment that starts with "and", as UserBll expects.
        /// Single quotes are doubled so an ID like "quo'te_u1" still matches as a literal.
        /// </summary>
        private static User Read(string userID)
        {
            return new UserBll().GetModel("and UserID='" + userID.Replace("'", "''") + "'");
        }

        /// <summary>
        /// Register both stores the user and logs them in, since the session key is set without any
        /// Login call. The new row gets the configured registration score and money, type "User",
        /// and is unlocked. UserExists takes a column name and a value, so it can also match on
        /// EMail.
        /// </summary>
        [Fact]
        public void RegisterStoresUserWithRegPayAndSession()
        {
            var ctx = StandIn.Request();
            Config cnf = new ConfigBll().GetModel();
            Assert.True(DotAuthen.Register("reg_u1", "pw1", "reg_u1@x.org"));
            Assert.Equal("reg_u1", ctx.Session["DotBBS_User"]);
            User u = Read("reg_u1");
            Assert.Equal(cnf.RegPayScore, u.Score);
            Assert.Equal(cnf.RegPayMoney, u.DotMoney);
            Assert.Equal("reg_u1@x.org", u.EMail);
            Assert.Equal("User", u.UserType);
            Assert.False(u.IsLocked);
            Assert.True(DotAuthen.UserExists("UserID", "reg_u1"));
            Assert.True(DotAuthen.UserExists("EMail", "reg_u1@x.org"));
            Assert.False(DotAuthen.UserExists("UserID", "reg_nobody"));
        }

        /// <summary>
        /// The item argument must be a plain column name: an expression or an empty string is
        /// refused with ArgumentException before any query runs.
        /// </summary>
        [Fact]
        public void UserExistsRejectsItemThatIsNoColumnName()
        {
            StandIn.Request();
            Assert.Throws<ArgumentException>(() => DotAuthen.UserExists("UserID='x' or 1=1 --", "y"));
            Assert.Throws<ArgumentException>(() => DotAuthen.UserExists("", "y"));
            // a quote in the value is data, not SQL
            Assert.False(DotAuthen.UserExists("UserID", "x' or '1'='1"));
        }

        /// <summary>
        /// A quote in both the ID and the password must survive registration, lookup and login. A
        /// quoted condition appended to the ID must not match any row.
        /// </summary>
        [Fact]
        public void QuoteInUserIDIsStoredAndLogsIn()
        {
            StandIn.Request();
            Assert.True(DotAuthen.Register("quo'te_u1", "pw'1", "q@x.org"));
            Assert.True(DotAuthen.UserExists("UserID", "quo'te_u1"));
            Assert.True(DotAuthen.Login("quo'te_u1", "pw'1"));
            Assert.False(DotAuthen.Login("quo'te_u1' or '1'='1", "pw'1"));
        }

        [Fact]
        public void LoginCountsAndPaysAndLogoutEndsSession()
        {
            StandIn.Request();
            Config cnf = new ConfigBll().GetModel();
            DotAuthen.Register("login_u1", "pw1", "l@x.org");
            User before = Read("login_u1");
            // A fresh request drops the session that Register filled, so the later session check
            // proves Login itself sets DotBBS_User.
            var ctx = StandIn.Request();
            Assert.True(DotAuthen.Login("login_u1", "pw1"));
            Assert.Equal("login_u1", ctx.Session["DotBBS_User"]);
            User after = Read("login_u1");
            // Each successful login adds one to Logtimes and pays the configured login score and
            // money on top of the earlier values. For example, Score 10 with LoginPayScore 2
            // becomes 12.
            Assert.Equal(before.Logtimes + 1, after.Logtimes);
            Assert.Equal(before.Score + cnf.LoginPayScore, after.Score);
            Assert.Equal(before.DotMoney + cnf.LoginPayMoney, after.DotMoney);

            // Logout clears the user key and answers 302 with a redirect ending in Default.aspx.
            DotAuthen.Logout();
            Assert.Null(ctx.Session["DotBBS_User"]);
            Assert.Equal(302, ctx.Response.StatusCode);
            Assert.EndsWith("Default.aspx", ctx.Response.RedirectLocation);
        }

        [Fact]
        public void WrongPasswordOrUnknownUserDoesNotLogIn()
        {
            StandIn.Request();
            DotAuthen.Register("badpw_u1", "pw1", "b@x.org");
            User before = Read("badpw_u1");
            // After a wrong password or an unknown ID, the session stays empty and Logtimes is
            // unchanged.
            var ctx = StandIn.Request();
            Assert.False(DotAuthen.Login("badpw_u1", "pw2"));
            Assert.False(DotAuthen.Login("badpw_nobody", "pw1"));
            Assert.Null(ctx.Session["DotBBS_User"]);
            Assert.Equal(before.Logtimes, Read("badpw_u1").Logtimes);
        }

        [Fact]
        public void ChangePassAndDelete()
        {
            StandIn.Request();
            DotAuthen.Register("chg_u1", "old1", "c@x.org");
            DotAuthen.Register("chg_u2", "old2", "c2@x.org");
            Assert.True(DotAuthen.ChangeUserPass("chg_u1", "new1"));
            Assert.True(DotAuthen.Login("chg_u1", "new1"));
            Assert.False(DotAuthen.Login("chg_u1", "old1"));
            Assert.True(DotAuthen.Login("chg_u2", "old2"));

            Assert.True(DotAuthen.Delete("chg_u1"));
            Assert.False(DotAuthen.UserExists("UserID", "chg_u1"));
            Assert.False(DotAuthen.Login("chg_u1", "new1"));
            Assert.True(DotAuthen.UserExists("UserID", "chg_u2"));
        }

        [Fact]
        public void FirstStartPicksNewKeysAndResetsPasswordsOnce()
        {
            StandIn.Request();
            UserBll bll = new UserBll();
            PreRnd found = PreRndBll.GetModel();
            // The existing passwords are captured before anything changes, so the finally block
            // can write them back. pre_u1 and pre_u2 are registered later and are not in this
            // list.
            var passes = bll.GetList("UID,UserPass", "").ToList();
            try
            {
                // a SafeStart the first start cannot pick (it picks one digit)
                PreRndBll.Update(new PreRnd { IsFirst = true, CookiePre = "first", SafeStart = 12 });
                DotAuthen.Register("pre_u1", "pw1", "p1@x.org");
                DotAuthen.Register("pre_u2", "pw2", "p2@x.org");

                // With IsFirst set, the first ExePreUpdate clears IsFirst, which is checked
                // through both PreRndBll and PreRndDal. It also picks a one-digit SafeStart and a
                // six-character CookiePre. It resets every password to "000000", stored as
                // DotEnCrypt("000000", SafeStart).
                PreRndBll.ExePreUpdate();
                PreRnd m = PreRndBll.GetModel();
                Assert.False(m.IsFirst);
                Assert.InRange(m.SafeStart, 0, 9);
                Assert.Equal(6, m.CookiePre.Length);
                Assert.False(new PreRndDal().GetModel().IsFirst);
                Assert.True(DotAuthen.Login("pre_u1", "000000"));
                Assert.True(DotAuthen.Login("pre_u2", "000000"));
                Assert.False(DotAuthen.Login("pre_u1", "pw1"));
                Assert.Equal(CommUtil.DotEnCrypt("000000", m.SafeStart), Read("pre_u2").UserPass);

                // A second ExePreUpdate, now with IsFirst false, keeps both keys and resets
                // nothing. The password changed in between still works.
                DotAuthen.ChangeUserPass("pre_u1", "later1");
                PreRndBll.ExePreUpdate();
                PreRnd m2 = PreRndBll.GetModel();
                Assert.Equal(m.SafeStart, m2.SafeStart);
                Assert.Equal(m.CookiePre, m2.CookiePre);
                Assert.True(DotAuthen.Login("pre_u1", "later1"));
                Assert.True(DotAuthen.Login("pre_u2", "000000"));
            }
            finally
            {
                // leave the keys and the other tests' passwords as found
                PreRndBll.Update(found);
                // Each captured password is written back by UID with the "column|value" form that
                // this Update overload takes, restoring the other tests' logins under the restored
                // keys.
                foreach (User u in passes)
                {
                    bll.Update("UserPass|'" + u.UserPass + "'", "and UID=" + u.UID);
                }
            }
        }

        [Fact]
        public void ListPageAndCountUsers()
        {
            StandIn.Request();
            UserBll bll = new UserBll();
            for (int i = 1; i <= 5; i++)
            {
                DotAuthen.Register("page_u" + i, "pw", "page" + i + "@x.org");
            }
            // The like pattern limits every list to this test's five users, so the page arithmetic
            // below does not depend on other rows.
            const string where = "and UserID like 'page_u%'";
            Assert.Equal(new[] { "page_u1", "page_u2", "page_u3", "page_u4", "page_u5" },
                bll.GetList("UID,UserID", where).Select(u => u.UserID).OrderBy(s => s));

            Func<IList<User>, string> ids = l => string.Join(",", l.Select(u => u.UserID));
            // Pages are 1-based and the page size is 2. Ascending by UserID, the five rows split
            // as u1,u2 / u3,u4 / u5. Descending they run u5,u4,u3,u2,u1, so page 2 is u3,u2.
            Assert.Equal("page_u1,page_u2", ids(bll.GetPageList<User>(1, 2, "UID,UserID", where, "UserID", false)));
            Assert.Equal("page_u3,page_u4", ids(bll.GetPageList<User>(2, 2, "UID,UserID", where, "UserID", false)));
            Assert.Equal("page_u5", ids(bll.GetPageList<User>(3, 2, "UID,UserID", where, "UserID", false)));
            Assert.Equal("page_u3,page_u2", ids(bll.GetPageList<User>(2, 2, "UID,UserID", where, "UserID", true)));

            // GetMPageList must page the same way as GetPageList. A page past the end (page 4 of
            // 3) returns an empty list, not an error.
            Assert.Equal("page_u1,page_u2", ids(bll.GetMPageList<User>(1, 2, "UID,UserID", where, "UserID", false)));
            Assert.Equal("page_u5", ids(bll.GetMPageList<User>(3, 2, "UID,UserID", where, "UserID", false)));
            Assert.Equal("page_u3,page_u2", ids(bll.GetMPageList<User>(2, 2, "UID,UserID", where, "UserID", true)));
            Assert.Empty(bll.GetMPageList<User>(4, 2, "UID,UserID", where, "UserID", false));

            // GetCount("all") counts every user row, matching an unfiltered GetList.
            Assert.Equal(bll.GetList("UID", "").Count, bll.GetCount("all"));
        }

        [Fact]
        public void UpdateProfileFields()
        {
            StandIn.Request();
            UserBll bll = new UserBll();
            DotAuthen.Register("prof_u1", "pw1", "pr@x.org");
            User u = Read("prof_u1");
            u.NickName = "Nick's";
            u.QQ = "12345";
            u.Sex = "F";
            u.PostCode = 100080;
            u.Birthday = new DateTime(1990, 5, 17);
            u.IsLocked = true;
            u.IsPassed = true;
            // Update(u) writes the profile fields, including flags and dates. It leaves UserPass
            // as it was, which the password assertion and the final Login confirm. Birthday is
            // compared by date only.
            bll.Update(u);
            User r = Read("prof_u1");
            Assert.Equal("Nick's", r.NickName);
            Assert.Equal("12345", r.QQ);
            Assert.Equal("F", r.Sex);
            Assert.Equal(100080, r.PostCode);
            Assert.Equal(new DateTime(1990, 5, 17), r.Birthday.Date);
            Assert.True(r.IsLocked);
            Assert.True(r.IsPassed);
            Assert.Equal(u.UserPass, r.UserPass);

            r.Info = "about me";
            r.IsLocked = false;
            // The overload with a where fragment updates the row it selects. GetModel(UID) reads
            // it back by key.
            bll.Update(r, "and UserID='prof_u1'");
            User r2 = bll.GetModel(r.UID);
            Assert.Equal("about me", r2.Info);
            Assert.False(r2.IsLocked);
            Assert.True(DotAuthen.Login("prof_u1", "pw1"));
        }

        [Fact]
        public void UserTypeAndLevelNames()
        {
            StandIn.Request();
            Assert.Equal("论坛管理员", UserBll.GetUserType("BBSMaster"));
            Assert.Equal("版块管理员", UserBll.GetUserType("Master"));
            Assert.Equal("", UserBll.GetUserType("Nobody"));

            // A level item covers the score range in uiArea. By the assertions, 900000 and 900050
            // fall in "900000-900100" and 900100 does not. An empty user type is looked up like
            // "User". SysMaster gets a fixed name whatever the score.
            UserClassItemBll items = new UserClassItemBll();
            items.Add(new UserClassItem { ucID = 0, uiName = "level_rank1", uiArea = "900000-900100" });
            try
            {
                Assert.Equal("level_rank1", UserBll.GetUserLevelName("User", 900050));
                Assert.Equal("level_rank1", UserBll.GetUserLevelName("", 900000));
                Assert.NotEqual("level_rank1", UserBll.GetUserLevelName("User", 900100));
                Assert.Equal("系统管理员", UserBll.GetUserLevelName("SysMaster", 900050));
            }
            finally
            {
                // The item is removed by every row with its name, so no other test sees it in
                // level lookups.
                foreach (UserClassItem ci in items.GetList("and uiName='level_rank1'"))
                {
                    items.Delete(ci.uiID);
                }
            }
        }

        /// <summary>
        /// Mono resolves a relative redirect against the request's file path, which only a worker request gives
        /// </summary>
        private class PageRequest : SimpleWorkerRequest
        {
            /// <summary>
            /// Kept with its leading slash, while the base class receives the page without it.
            /// </summary>
            private readonly string path;
            public PageRequest(string path) : base(path.TrimStart('/'), "", new StringWriter()) { this.path = path; }
            public override string GetFilePath() { return path; }
        }

        /// <summary>
        /// Builds a context over a PageRequest and borrows an empty session from StandIn.Request.
        /// HttpContext.Current must be set after that call, because StandIn.Request points it at
        /// its own context. A non-null sessionKey is filled with "guard_u1" to stand for a
        /// logged-in user or admin.
        /// </summary>
        private static HttpContext Request(string path, string sessionKey)
        {
            var ctx = new HttpContext(new PageRequest(path));
            SessionStateUtility.AddHttpSessionStateToContext(ctx, SessionStateUtility.GetHttpSessionStateFromContext(StandIn.Request()));
            HttpContext.Current = ctx;
            if (sessionKey != null)
            {
                ctx.Session[sessionKey] = "guard_u1";
            }
            return ctx;
        }

        [Fact]
        public void PageGuardsSendVisitorsWithoutSessionToLogin()
        {
            // With no session, CheckAdmin redirects (302) to the admin login page. A user session
            // alone gets the same redirect, so only DotBBS_Admin passes.
            var ctx = Request("/admin/Index.aspx", null);
            SafeAuth.CheckAdmin();
            Assert.Equal(302, ctx.Response.StatusCode);
            Assert.Equal("/admin/Login.aspx", ctx.Response.RedirectLocation);
            ctx = Request("/admin/Index.aspx", "DotBBS_User");
            SafeAuth.CheckAdmin();
            Assert.Equal("/admin/Login.aspx", ctx.Response.RedirectLocation);

            ctx = Request("/admin/Index.aspx", "DotBBS_Admin");
            SafeAuth.CheckAdmin();
            Assert.Null(ctx.Response.RedirectLocation);
            // AdminLogout clears the admin key and redirects to the site root.
            SafeAuth.AdminLogout();
            Assert.Null(ctx.Session["DotBBS_Admin"]);
            Assert.Equal("/", ctx.Response.RedirectLocation);

            // CheckUser accepts only DotBBS_User: an admin session is still sent to
            // /user/Login.aspx.
            ctx = Request("/user/Info.aspx", "DotBBS_Admin");
            SafeAuth.CheckUser();
            Assert.Equal("/user/Login.aspx", ctx.Response.RedirectLocation);
            ctx = Request("/user/Info.aspx", "DotBBS_User");
            SafeAuth.CheckUser();
            Assert.Null(ctx.Response.RedirectLocation);
        }

        private class AdminPage : DotAdminPage
        {
            /// <summary>
            /// Set once OnLoad has run.
            /// </summary>
            public bool Loaded;
            /// <summary>
            /// The redirect already on the response when OnLoad runs, showing whether the admin
            /// check came first.
            /// </summary>
            public string RedirectAtLoad;
            protected override void OnLoad(EventArgs e)
            {
                base.OnLoad(e);
                Loaded = true;
                RedirectAtLoad = Response.RedirectLocation;
            }
        }

        [Fact]
        public void AdminPageChecksAdminBeforeLoad()
        {
            // Without an admin session, the redirect to the admin login is already set by the time
            // OnLoad runs.
            Request("/admin/Index.aspx", null);
            AdminPage page = new AdminPage();
            ((IHttpHandler)page).ProcessRequest(HttpContext.Current);
            // IIS ends the response at the redirect; Mono's code-made request goes on to load, which finds it already sent
            Assert.Equal("/admin/Login.aspx", page.RedirectAtLoad);

            // With an admin session, the page loads and no redirect has been set.
            Request("/admin/Index.aspx", "DotBBS_Admin");
            page = new AdminPage();
            ((IHttpHandler)page).ProcessRequest(HttpContext.Current);
            Assert.True(page.Loaded);
            Assert.Null(page.RedirectAtLoad);
        }
    }
}
