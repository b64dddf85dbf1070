/*
 * Integration tests for the site-wide Bll classes: private mail, friends, paging, announcements,
 * ads, links, level images, user classes, settings and the who-is-online records. Each test writes
 * rows tagged with a prefix of its own and filters every read by that prefix, so data left by
 * other runs or tests does not change the counts. Several tests check caching: a second read
 * returns the same object, and an Update, Add or Delete through the Bll makes the next read show
 * the change. Settings and the online maximum are shared across tests, so the settings test
 * restores what it changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DotBBS.Business;
using DotBBS.Data;
using DotBBS.Model;
using Xunit;

namespace DotBBS.Tests
{
    /// <summary>
    /// Shares the "db" collection with the forum tests, so xUnit runs them one class at a time
    /// against the same database.
    /// </summary>
    [Collection("db")]
    public class SiteTests
    {
        /// <summary>
        /// Drops the sub-second part of the ticks, e.g. 12:00:05.734 becomes 12:00:05, so times
        /// written here can be compared with Assert.Equal against the times read back.
        /// </summary>
        private static DateTime Seconds(DateTime t)
        {
            return new DateTime(t.Ticks - t.Ticks % TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Every cell is turned into text with ToString, so numbers and strings compare the same
        /// way and a DBNull cell gives "".
        /// </summary>
        private static string[] Column(DataTable dt, string name)
        {
            return dt.Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToArray();
        }

        // ---- private mail ----

        [Fact]
        public void MailSendReadDelete()
        {
            StandIn.Request();
            MailBll bll = new MailBll();
            DateTime sent = Seconds(DateTime.Now.AddDays(-1));
            for (int i = 1; i <= 3; i++)
            {
                // Each mail is one minute later than the one before, so the time of mail 2 can be
                // checked exactly.
                bll.Add(new Mail { ToUser = "sitemail_to", FromUser = "sitemail_from", Title = "sitemail " + i, Content = "it's " + i, AddTime = sent.AddMinutes(i) });
            }
            string mine = " and FromUser='sitemail_from'";
            Assert.Equal(3, bll.GetRecordCount(mine));
            Assert.True(bll.Exists(mine + " and IsRead=0"));
            Assert.False(bll.Exists(mine + " and IsRead=1"));

            Mail m = bll.GetModel(mine + " and Title='sitemail 2'");
            Assert.Equal("it's 2", m.Content);
            Assert.Equal(sent.AddMinutes(2), m.AddTime);
            Assert.False(m.IsRead);

            // Two field|value pairs joined by '#'; the title is quoted by the caller because the
            // value is pasted into SQL as given.
            bll.Update("IsRead|1#Title|'sitemail read'", " and MailID=" + m.MailID);
            Mail read = bll.GetModel(" and MailID=" + m.MailID);
            Assert.True(read.IsRead);
            Assert.Equal("sitemail read", read.Title);
            Assert.Equal(new[] { "sitemail read", "sitemail_to" }, bll.GetFieldValues("Title,ToUser", " and MailID=" + m.MailID));
            // Mail 2 is now read, so only 1 and 3 stay unread.
            Assert.Equal(new[] { "sitemail 1", "sitemail 3" }, Column(bll.GetDataTable("Title", mine + " and IsRead=0 order by MailID"), "Title"));
            // Descending by MailID, the first page of two holds mail 3 and then the renamed mail
            // 2.
            Assert.Equal(new[] { "sitemail 3", "sitemail read" }, Column(bll.GetPageDataTable(1, 2, "MailID,Title", mine, "MailID", true), "Title"));

            bll.Delete(" and MailID=" + m.MailID);
            Assert.Null(bll.GetModel(" and MailID=" + m.MailID));
            Assert.Equal(2, bll.GetRecordCount(mine));
        }

        // ---- friends ----

        [Fact]
        public void FriendAddUpdateDelete()
        {
            StandIn.Request();
            FriendBll bll = new FriendBll();
            DateTime added = Seconds(DateTime.Now.AddHours(-2));
            foreach (string f in new[] { "sitefr_b", "sitefr_c", "sitefr_d" })
            {
                bll.Add(new Friend { UserID = "sitefr_a", FriendUser = f, AddTime = added });
            }
            string mine = " and UserID='sitefr_a'";
            Assert.Equal(3, bll.GetRecordCount(mine));
            Assert.True(bll.Exists(mine + " and FriendUser='sitefr_c'"));

            Friend c = bll.GetModel(mine + " and FriendUser='sitefr_c'");
            Assert.Equal(added, c.AddTime);
            c.FriendUser = "sitefr_e";
            c.AddTime = added.AddHours(1);
            // The model form of Update takes the row to change as a filter, here the friend's own
            // ID.
            bll.Update(c, " and ID=" + c.ID);
            Assert.False(bll.Exists(mine + " and FriendUser='sitefr_c'"));
            Friend e = bll.GetModel(" and ID=" + c.ID);
            Assert.Equal("sitefr_e", e.FriendUser);
            Assert.Equal(added.AddHours(1), e.AddTime);

            bll.Update("FriendUser|'sitefr_f'", " and ID=" + c.ID);
            Assert.Equal(new[] { "sitefr_f" }, bll.GetFieldValues("FriendUser", " and ID=" + c.ID));
            Assert.Equal(new[] { "sitefr_b", "sitefr_d", "sitefr_f" }, Column(bll.GetDataTable("FriendUser", mine + " order by FriendUser"), "FriendUser"));
            // Descending by FriendUser with one row per page, the first page holds the last name,
            // sitefr_f.
            Assert.Equal(new[] { "sitefr_f" }, Column(bll.GetPageDataTable(1, 1, "FriendUser", mine, "FriendUser", true), "FriendUser"));

            bll.Delete(" and ID=" + c.ID);
            Assert.Equal(2, bll.GetRecordCount(mine));
        }

        // the pages of SqlHelp.GetPageDataTable: first, middle and last, ascending and descending
        [Fact]
        public void PagingTakesFirstMiddleAndLastPage()
        {
            StandIn.Request();
            FriendBll bll = new FriendBll();
            for (int i = 1; i <= 5; i++)
            {
                bll.Add(new Friend { UserID = "sitepage", FriendUser = "sitepage_" + i, AddTime = DateTime.Now });
            }
            string mine = " and UserID='sitepage'";
            // Pages of two rows ordered by ID, the flag choosing descending order.
            Func<int, bool, string[]> page = (n, desc) => Column(bll.GetPageDataTable(n, 2, "ID,FriendUser", mine, "ID", desc), "FriendUser");
            // Five rows in pages of two: 1–2, 3–4 and a last page holding only row 5.
            Assert.Equal(new[] { "sitepage_1", "sitepage_2" }, page(1, false));
            Assert.Equal(new[] { "sitepage_3", "sitepage_4" }, page(2, false));
            Assert.Equal(new[] { "sitepage_5" }, page(3, false));
            // Descending the order is 5,4 | 3,2 | 1, so page 2 holds 3 and 2.
            Assert.Equal(new[] { "sitepage_3", "sitepage_2" }, page(2, true));
            Assert.Equal(new[] { "sitepage_1" }, page(3, true));
            // A page number past the end (9 with only three pages) returns the last page instead
            // of nothing.
            Assert.Equal(new[] { "sitepage_5" }, page(9, false));
        }

        // ---- announcements ----

        [Fact]
        public void AnnounceListIsCachedUntilChanged()
        {
            StandIn.Request();
            AnnounceBll bll = new AnnounceBll();
            DateTime t = Seconds(DateTime.Now);
            for (int i = 1; i <= 4; i++)
            {
                bll.Add(new Announce { Title = "siteann " + i, Writer = "siteann", Content = "body " + i, UpdateTime = t.AddMinutes(i) });
            }
            string mine = " and Writer='siteann'";
            Assert.Equal(4, bll.GetRecordCount(mine));
            // GetPageList fills typed objects from the page; ascending ID gives the adding order.
            IList<Announce> page = bll.GetPageList<Announce>(1, 10, "*", mine, "ID", false);
            Assert.Equal(new[] { "siteann 1", "siteann 2", "siteann 3", "siteann 4" }, page.Select(a => a.Title));
            int id2 = page[1].ID;
            Assert.True(bll.Exists(id2));
            // Exists is overloaded: an int checks an ID and a string checks a title.
            Assert.True(bll.Exists("siteann 2"));
            Assert.False(bll.Exists("siteann 9"));

            // The first argument gives the number of rows; the newest three come first, so
            // announcement 1 is left out.
            IList<Announce> top = bll.GetList("3", mine);
            Assert.Equal(new[] { "siteann 4", "siteann 3", "siteann 2" }, top.Select(a => a.Title));
            // cached: the next call reads the same list
            Assert.Same(top, bll.GetList("3", mine));

            Announce a2 = bll.GetModel(id2);
            Assert.Equal("body 2", a2.Content);
            Assert.Equal(t.AddMinutes(2), a2.UpdateTime);
            a2.Title = "siteann two";
            bll.Update(a2);
            Assert.Equal("siteann two", bll.GetModel(id2).Title);
            // After Update the same call shows the new title, so the cached list is not returned
            // unchanged.
            Assert.Equal(new[] { "siteann 4", "siteann 3", "siteann two" }, bll.GetList("3", mine).Select(a => a.Title));

            bll.Delete(page[3].ID);
            Assert.False(bll.Exists(page[3].ID));
            Assert.Null(bll.GetModel(page[3].ID));
            // Deleting announcement 4 lets announcement 1 move into the top three.
            Assert.Equal(new[] { "siteann 3", "siteann two", "siteann 1" }, bll.GetList("3", mine).Select(a => a.Title));
        }

        // ---- ads ----

        [Fact]
        public void AdCachedByKeyUntilChanged()
        {
            StandIn.Request();
            AdBll bll = new AdBll();
            DateTime t = Seconds(DateTime.Now);
            foreach (string n in new[] { "sitead_top", "sitead_side", "sitead_foot" })
            {
                bll.Add(new Ad { AdName = n, ADType = "text", AdText = n + " text", AdPic = "", AdUrl = "http://x.org/" + n, UpdateTime = t });
            }
            string mine = " and AdName like 'sitead_%'";
            Assert.Equal(3, bll.GetRecordCount(mine));
            Assert.True(bll.Exists("sitead_side"));

            Ad side = bll.GetModel(" and AdName='sitead_side'");
            Assert.Equal("text", side.ADType);
            Assert.True(bll.Exists(side.ID));
            Assert.Equal("sitead_side text", bll.GetModel(side.ID).AdText);
            Assert.Equal(t, bll.GetModel(side.ID).UpdateTime);

            // The second argument is the key the ad is cached under; the next call with that key
            // returns the very same object.
            Ad cached = bll.GetModel(" and AdName='sitead_side'", "siteside");
            Assert.Equal(side.ID, cached.ID);
            Assert.Same(cached, bll.GetModel(" and AdName='sitead_side'", "siteside"));

            side.AdText = "sitead new";
            bll.Update(side);
            // Update changes what the cached read returns.
            Assert.Equal("sitead new", bll.GetModel(" and AdName='sitead_side'", "siteside").AdText);
            Assert.Equal(new[] { "sitead_foot", "sitead_side", "sitead_top" }, bll.GetList(mine + " order by AdName").Select(a => a.AdName));
            Assert.Equal(new[] { "sitead_foot" }, bll.GetPageList<Ad>(1, 1, "*", mine, "ID", true).Select(a => a.AdName));

            // Adding an unrelated ad also makes the next keyed read build a new object.
            bll.Add(new Ad { AdName = "sitead_more", ADType = "pic", UpdateTime = t });
            Assert.NotSame(cached, bll.GetModel(" and AdName='sitead_side'", "siteside"));
            bll.Delete(side.ID);
            // After the delete the keyed read gives null rather than the deleted ad.
            Assert.Null(bll.GetModel(" and AdName='sitead_side'", "siteside"));
            Assert.False(bll.Exists(side.ID));
            // One ad was added and one deleted, so the test's own count stays at three.
            Assert.Equal(3, bll.GetRecordCount(mine));
        }

        // ---- links ----

        [Fact]
        public void LinkListsAndCache()
        {
            StandIn.Request();
            LinkBll bll = new LinkBll();
            DateTime t = Seconds(DateTime.Now);
            for (int i = 1; i <= 3; i++)
            {
                // Link 2 is not passed and only link 1 is marked for the index page, giving a mix
                // for the filters below.
                bll.Add(new Link { Type = "sitelink", LText = "sitelink " + i, Pic = "", Url = "http://x.org/" + i, UpdateTime = t, WebInfo = "info " + i, IsPass = i != 2, IsIndex = i == 1 });
            }
            string mine = " and Type='sitelink'";
            Assert.Equal(3, bll.GetRecordCount(mine));
            // This overload takes the filter without a leading "and".
            IList<Link> all = bll.GetList("Type='sitelink' order by ID");
            Assert.Equal(new[] { "sitelink 1", "sitelink 2", "sitelink 3" }, all.Select(l => l.LText));
            Assert.Equal(new[] { true, false, true }, all.Select(l => l.IsPass));

            Link two = bll.GetModel(all[1].ID);
            Assert.True(bll.Exists(two.ID));
            Assert.Equal("info 2", two.WebInfo);
            Assert.False(two.IsPass);
            Assert.Equal(t, two.UpdateTime);

            string passing = mine + " and IsPass=1 order by ID";
            // The middle argument limits the row count; only the two passed links match.
            IList<Link> passed = bll.GetList("text", "5", passing);
            Assert.Equal(new[] { "sitelink 1", "sitelink 3" }, passed.Select(l => l.LText));
            // The same arguments return the same list object.
            Assert.Same(passed, bll.GetList("text", "5", passing));

            two.IsPass = true;
            two.LText = "sitelink two";
            bll.Update(two);
            Assert.True(bll.GetModel(two.ID).IsPass);
            // Link 2 is now passed and renamed, and a limit of 2 keeps links 1 and two.
            Assert.Equal(new[] { "sitelink 1", "sitelink two" }, bll.GetList("text", "2", passing).Select(l => l.LText));
            // Ascending by ID with one row per page, page 2 is the second link.
            Assert.Equal(new[] { "sitelink two" }, bll.GetPageList<Link>(2, 1, "*", mine, "ID", false).Select(l => l.LText));

            bll.Delete(all[0].ID);
            Assert.False(bll.Exists(all[0].ID));
            Assert.Equal(2, bll.GetRecordCount(mine));
        }

        // ---- levels by score ----

        [Fact]
        public void LevelImgPicksRangeOfScore()
        {
            StandIn.Request();
            LevelImgBll bll = new LevelImgBll();
            // Each ScoreArea is "low-high"; the third has no '-' at all.
            bll.Add(new LevelImg { LevelName = "sitelv_1", ScoreArea = "910000-910099", Img = "lv1.gif" });
            bll.Add(new LevelImg { LevelName = "sitelv_2", ScoreArea = "910100-910199", Img = "lv2.gif" });
            bll.Add(new LevelImg { LevelName = "sitelv_3", ScoreArea = "910200", Img = "lv3.gif" });
            Assert.True(bll.Exists(" and LevelName='sitelv_2'"));
            Assert.Equal(new[] { "lv1.gif", "lv2.gif", "lv3.gif" }, bll.GetList(" and LevelName like 'sitelv_%' order by ID").Select(l => l.Img));

            // Both ends of the range count: 910000 and 910099 both give lv1.
            Assert.Equal("lv1.gif", LevelImgBll.GetLevelImg(910000));
            Assert.Equal("lv1.gif", LevelImgBll.GetLevelImg(910099));
            Assert.Equal("lv2.gif", LevelImgBll.GetLevelImg(910150));
            // an area without "-" holds no score
            Assert.Equal("", LevelImgBll.GetLevelImg(910200));

            LevelImg lv2 = bll.GetModel(" and LevelName='sitelv_2'");
            Assert.Equal("910100-910199", lv2.ScoreArea);
            lv2.ScoreArea = "910100-910299";
            bll.Update(lv2, " and ID=" + lv2.ID);
            // Widening the range to 910299 makes 910250 fall in lv2.
            Assert.Equal("lv2.gif", LevelImgBll.GetLevelImg(910250));

            bll.Delete(" and LevelName like 'sitelv_%'");
            Assert.False(bll.Exists(" and LevelName like 'sitelv_%'"));
            // With the rows deleted no range holds the score, and the result is an empty string.
            Assert.Equal("", LevelImgBll.GetLevelImg(910150));
        }

        // ---- user classes ----

        [Fact]
        public void UserClassItemsNameScores()
        {
            StandIn.Request();
            UserClassBll classes = new UserClassBll();
            classes.Add(new UserClass { ucName = "siteuc_a", IsDefault = true });
            classes.Add(new UserClass { ucName = "siteuc_b", IsDefault = false });
            IList<UserClass> list = classes.GetList(" and ucName like 'siteuc_%' order by ucID");
            Assert.Equal(new[] { "siteuc_a", "siteuc_b" }, list.Select(c => c.ucName));
            // The IsDefault flag is stored per class; the update below sets it on the second class
            // too.
            Assert.Equal(new[] { true, false }, list.Select(c => c.IsDefault));
            UserClass b = classes.GetModel(list[1].ucID);
            b.ucName = "siteuc_bb";
            b.IsDefault = true;
            classes.Update(b);
            Assert.Equal("siteuc_bb", classes.GetModel(b.ucID).ucName);
            Assert.True(classes.GetModel(b.ucID).IsDefault);

            UserClassItemBll items = new UserClassItemBll();
            int a = list[0].ucID;
            // The two items of class a meet at 920100, which tests which side owns the shared
            // bound.
            items.Add(new UserClassItem { ucID = a, uiName = "siteui_low", uiArea = "920000-920100" });
            items.Add(new UserClassItem { ucID = a, uiName = "siteui_high", uiArea = "920100-920200" });
            items.Add(new UserClassItem { ucID = b.ucID, uiName = "siteui_other", uiArea = "920300-920400" });
            Assert.True(items.Exists("siteui_low"));
            Assert.Equal(new[] { "siteui_low", "siteui_high" }, items.GetList(" and ucID=" + a + " order by uiID").Select(i => i.uiName));

            // the area holds its start but not its end
            Assert.Equal("siteui_low", UserClassItemBll.GetClassItemName(920000));
            // 920100 belongs to the higher item, and 920200, the end of the higher range, belongs
            // to none.
            Assert.Equal("siteui_high", UserClassItemBll.GetClassItemName(920100));
            Assert.Equal("", UserClassItemBll.GetClassItemName(920200));

            UserClassItem high = items.GetList(" and uiName='siteui_high'")[0];
            Assert.Equal(a, items.GetModel(high.uiID).ucID);
            high.uiArea = "920100-920250";
            items.Update(high);
            // After widening to 920250, 920200 falls inside the range.
            Assert.Equal("siteui_high", UserClassItemBll.GetClassItemName(920200));

            items.Delete(high.uiID);
            Assert.Null(items.GetModel(high.uiID));
            // DeleteByUcID removes the items of one class only; the other class's item stays.
            items.DeleteByUcID(a);
            Assert.False(items.Exists("siteui_low"));
            Assert.True(items.Exists("siteui_other"));
            // The items of b go first, then both classes, leaving nothing with the siteuc_ prefix.
            items.DeleteByUcID(b.ucID);
            classes.Delete(a);
            classes.Delete(b.ucID);
            Assert.Null(classes.GetModel(a));
            Assert.Empty(classes.GetList(" and ucName like 'siteuc_%'"));
        }

        // ---- site settings ----

        [Fact]
        public void ConfigUpdateShowsInNextRead()
        {
            StandIn.Request();
            ConfigBll bll = new ConfigBll();
            ConfigDal dal = new ConfigDal();
            Config before = bll.GetModel();
            // Two reads return the same object, so the settings are kept after the first read.
            Assert.Same(before, bll.GetModel());
            string name = before.SiteName;
            // Name and online interval are saved so the finally block can put them back.
            int sep = before.OnlineSep;
            try
            {
                // the settings are read once and kept: a change made beside the Bll is not seen
                Config m = dal.GetModel();
                m.SiteName = "siteconf side";
                // The Dal writes straight to the table; the Bll's read below still shows the old
                // name.
                dal.Update(m);
                Assert.Equal(name, bll.GetModel().SiteName);

                m.SiteName = "siteconf it's";
                m.OnlineSep = sep + 7;
                // Updating through the Bll makes the next Bll read show the new values.
                bll.Update(m);
                Config after = bll.GetModel();
                Assert.Equal("siteconf it's", after.SiteName);
                Assert.Equal(sep + 7, after.OnlineSep);
                // The quote in the name is doubled inside the SQL filter.
                Assert.True(bll.Exists(" and SiteName='siteconf it''s'"));
                Assert.False(bll.Exists(" and SiteName='siteconf side'"));
            }
            finally
            {
                // Restoring reads through the Dal and writes through the Bll, so both the table
                // and the kept copy are set back.
                Config m = dal.GetModel();
                m.SiteName = name;
                m.OnlineSep = sep;
                bll.Update(m);
            }
            Assert.Equal(name, bll.GetModel().SiteName);
            Assert.Equal("V2.0.0 Sql Server", ConfigBll.DotBBS_Version);
            Assert.StartsWith("Powered By", ConfigBll.DotBBS_Power);
        }

        // ---- who is online ----

        [Fact]
        public void CountOnlineRecordsGuestsAndUsersOnce()
        {
            OnlineBll bll = new OnlineBll();
            StandIn.Request("/Board.aspx?id=1");
            bll.CountOnline("siteon_bbs", 3, 4);
            // The second call updates the same guest row instead of adding one; its third argument
            // ends up as SmallClassID (5, not 4).
            bll.CountOnline("siteon_bbs", 3, 5);
            Online guest = bll.GetModel(" and IP='127.0.0.1' and LocateType='siteon_bbs'");
            Assert.Equal(1, bll.GetRecordCount(" and UserID='" + guest.UserID + "'"));
            Assert.Equal(5, guest.SmallClassID);
            Assert.Equal("http://localhost/Board.aspx?id=1", guest.LocateUrl);

            for (int i = 1; i <= 2; i++)
            {
                // Setting the session's DotBBS_User makes the visit count as that user.
                StandIn.Request("/Topic.aspx").Session["DotBBS_User"] = "siteon_u" + i;
                bll.CountOnline("siteon_topic", i, 0);
            }
            StandIn.Request("/Home.aspx").Session["DotBBS_User"] = "siteon_u1";
            // u1's second visit updates its row, so the two users still have two rows and u1 now
            // shows siteon_home.
            bll.CountOnline("siteon_home", 0, 0);
            Assert.Equal(2, bll.GetRecordCount(" and UserID like 'siteon_u%'"));
            Online u1 = bll.GetModel(" and UserID='siteon_u1'");
            Assert.Equal("siteon_home", u1.LocateType);
            Assert.Equal("127.0.0.1", u1.IP);
            Assert.True(DateTime.Now - u1.LastActiveTime < TimeSpan.FromMinutes(1));
            Assert.Equal(new[] { "siteon_u2" }, bll.GetList("*", " and LocateType='siteon_topic'").Select(o => o.UserID));
            // u1's row was added first and keeps its ID, so descending by ID lists u2 before u1.
            Assert.Equal(new[] { "siteon_u2", "siteon_u1" }, bll.GetPageList<Online>(1, 5, "*", " and UserID like 'siteon_u%'", "ID", true).Select(o => o.UserID));
        }

        [Fact]
        public void DeleteOnlineRemovesIdleVisitors()
        {
            StandIn.Request();
            OnlineBll bll = new OnlineBll();
            int sep = new ConfigBll().GetModel().OnlineSep;
            DateTime now = DateTime.Now;
            // Visitors idle for sep + 30, sep, sep − 2 and 0 minutes, sep being the configured
            // online interval.
            int[] idle = { sep + 30, sep, sep - 2, 0 };
            foreach (int m in idle)
            {
                bll.Add(new Online { UserID = "siteidle_" + m, LastActiveTime = now.AddMinutes(-m), IP = "10.0.0.1", LocateType = "siteidle", LocateUrl = "" });
            }
            bll.DeleteOnline();
            // Rows idle sep minutes or longer are removed; those idle sep − 2 and 0 minutes stay.
            Assert.Equal(new[] { "siteidle_" + (sep - 2), "siteidle_0" }, bll.GetList("*", " and LocateType='siteidle' order by ID").Select(o => o.UserID));
        }

        [Fact]
        public void CountMaxRaisesButNeverLowers()
        {
            StandIn.Request();
            OnlineBll online = new OnlineBll();
            MaxOnlineBll bll = new MaxOnlineBll();
            int old = bll.GetModel().MaxNum;
            // Enough online rows are added that the count exceeds the stored maximum by at least
            // 2, e.g. old 10 and 4 online gives 8 added and 12 in all.
            int add = Math.Max(1, old - online.GetRecordCount("") + 2);
            for (int i = 0; i < add; i++)
            {
                online.Add(new Online { UserID = "sitemax_" + i, LastActiveTime = DateTime.Now, IP = "10.0.0.2", LocateType = "sitemax", LocateUrl = "" });
            }
            int count = online.GetRecordCount("");
            DateTime before = Seconds(DateTime.Now);
            // CountMax stores the current count and the time it ran, shown by both the Bll read
            // and a direct Dal read.
            bll.CountMax();
            MaxOnline max = bll.GetModel();
            Assert.Equal(count, max.MaxNum);
            Assert.InRange(max.AddTime, before, DateTime.Now);
            Assert.Equal(count, new MaxOnlineDal().GetModel().MaxNum);

            online.Delete(" and LocateType='sitemax'");
            bll.CountMax();
            // With fewer visitors online, CountMax keeps the higher maximum.
            Assert.Equal(count, bll.GetModel().MaxNum);
            Assert.Equal(count, new MaxOnlineDal().GetModel().MaxNum);
        }
    }
}
