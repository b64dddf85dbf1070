/*
 * Integration tests for the forum data layer: categories, boards, topics, replies, favourite
 * topics, the HTML pieces built for the front page, the post text codes and the text of a failing
 * query. Each test first calls StandIn.Request, writes rows with names unique to that test, and
 * finds the new IDs again through Scalar("max(...)") queries on those names. The private helpers
 * build a category with one board, a topic or a reply the same way, so a test can set up several
 * related rows in a few lines. The asserts check what the Bll classes read back after each add,
 * update and delete, so call order inside a test matters.
 */
using System;
using System.Data;
using System.Linq;
using DotBBS.Business;
using DotBBS.Common;
using DotBBS.Model;
using Xunit;

namespace DotBBS.Tests
{
    /// <summary>
    /// The xUnit collection named "db" keeps this class from running in parallel with other classes
    /// in the same collection, since they share one database.
    /// </summary>
    [Collection("db")]
    public class ForumTests
    {
        // a category and a board under it, named name; gives the board's ID (and the category's)
        private static int Board(string name, string masters, out int bigID)
        {
            new BigClassBll().Add(new BigClass { BigClassName = name, IsShow = true });
            bigID = CommUtil.GetInt(new BigClassBll().Scalar("max(BigClassID)", "and BigClassName='" + name + "'"));
            new SmallClassBll().Add(new SmallClass { BigClassID = bigID, SmallClassName = name, IsShow = true, BoardMasters = masters });
            return CommUtil.GetInt(new SmallClassBll().Scalar("max(SmallClassID)", "and SmallClassName='" + name + "'"));
        }

        /// <summary>
        /// The topic is stored with AddTime, LastReplyTime and UpdateTime all set to add, so board
        /// state and last-post tests can place a topic in time with one value. The title doubles as
        /// the lookup key and the author becomes "u" plus the title.
        /// </summary>
        private static int AddTopic(int small, string title, DateTime add, int topType = 0, string lastUser = "no", string lastContent = "no")
        {
            new TopicBll().Add(new Topic { SmallClassID = small, Title = title, Content = "text of " + title, UserID = "u" + title, TopType = topType,
                AddTime = add, LastReplyTime = add, UpdateTime = add, LastReplyUserID = lastUser, LastReplyContent = lastContent });
            return CommUtil.GetInt(new TopicBll().Scalar("max(ID)", "and Title='" + title + "'"));
        }

        /// <summary>
        /// Each cell is unboxed straight to T, so the column must already hold values of type T; a
        /// DBNull cell or an int column read as string throws InvalidCastException.
        /// </summary>
        private static T[] Col<T>(DataTable dt, string column)
        {
            return dt.Rows.Cast<DataRow>().Select(r => (T)r[column]).ToArray();
        }

        /// <summary>
        /// Reads the new reply's ID back by user name, so each call in a test passes a user name
        /// not used before.
        /// </summary>
        private static int AddReply(int tid, string user, string content)
        {
            new ReplyBll().Add(new Reply { TID = tid, UserID = user, Content = content, AddOn = "", UpdateTime = DateTime.Now });
            return CommUtil.GetInt(new ReplyBll().Scalar("max(ID)", "and UserID='" + user + "'"));
        }

        [Fact]
        public void CategoriesAddListUpdateDelete()
        {
            StandIn.Request();
            BigClassBll bll = new BigClassBll();
            bll.Add(new BigClass { BigClassName = "CatJobA", BigClassPos = 2, Info = "it's", IsShow = true, BoardMasters = "m1,m2" });
            bll.Add(new BigClass { BigClassName = "CatJobB", BigClassPos = 1, IsShow = false });
            Assert.True(bll.Exists("CatJobA"));
            Assert.False(bll.Exists("CatJobC"));
            // Ordering by BigClassPos puts CatJobB (position 1) ahead of CatJobA (position 2),
            // which is why a is taken from list[1].
            const string where = "and BigClassName like 'CatJob%' order by BigClassPos";
            var list = bll.GetList(where, "CatJob");
            Assert.Equal(new[] { "CatJobB", "CatJobA" }, list.Select(c => c.BigClassName));
            int a = list[1].BigClassID, b = list[0].BigClassID;
            BigClass m = bll.GetModel(a);
            Assert.True(m.IsShow);
            Assert.Equal("it's", m.Info);
            Assert.Equal("m1,m2", m.BoardMasters);

            m.BigClassName = "CatJobA2";
            m.IsShow = false;
            bll.Update(m);
            Assert.False(bll.GetModel(a).IsShow);
            // The three-argument Scalar takes a row count, a field and a filter, and here returns
            // the renamed category's name.
            Assert.Equal("CatJobA2", bll.Scalar("1", "BigClassName", "and BigClassID=" + a));
            Assert.Equal(2, CommUtil.GetInt(bll.Scalar("count(1)", "and BigClassName like 'CatJob%'")));

            bll.Delete(b);
            Assert.Null(bll.GetModel(b));
            // The same list read with the same second argument after Update and Delete reflects
            // both changes, so no stale list comes back.
            Assert.Equal(new[] { "CatJobA2" }, bll.GetList(where, "CatJob").Select(c => c.BigClassName));
        }

        [Fact]
        public void BoardsAddListUpdateDelete()
        {
            StandIn.Request();
            int big;
            int first = Board("BrdJob1", "", out big);
            SmallClassBll bll = new SmallClassBll();
            string ext = big.ToString();
            // Board created one board under the category, so exactly one row is expected before
            // BrdJob2 is added.
            Assert.Single(bll.GetList("and BigClassID=" + big, ext));
            bll.Add(new SmallClass { BigClassID = big, SmallClassName = "BrdJob2", SmallClassPos = 1, Info = "two", IsShow = true });
            Assert.True(bll.Exists("BrdJob2"));
            var list = bll.GetList("and BigClassID=" + big + " order by SmallClassPos desc", ext);
            Assert.Equal(new[] { "BrdJob2", "BrdJob1" }, list.Select(s => s.SmallClassName));
            int second = list[0].SmallClassID;

            SmallClass m = bll.GetModel(second);
            Assert.Equal("two", m.Info);
            // A board with no masters yields an empty string rather than an empty link.
            Assert.Equal("", SmallClassBll.GetBoardMaster(second.ToString()));
            m.IsLock = true;
            m.BoardMasters = "bm";
            bll.Update(m);
            Assert.True(bll.GetModel(second).IsLock);
            DataTable dt = bll.GetDataSet("and BigClassID=" + big + " and IsLock=1").Tables[0];
            Assert.Equal("bm", Assert.Single(Col<string>(dt, "BoardMasters")));
            // A single master becomes one link to UserInfo.aspx with that user in the query
            // string.
            Assert.Equal("<a href=\"UserInfo.aspx?UserID=bm\" style=\"color:#333333;\" target=\"_blank\">bm</a>", SmallClassBll.GetBoardMaster(second.ToString()));

            // a board moved to another category leaves the old category's list; deleting it drops it from the new one
            int other;
            int stay = Board("BrdJobY", "", out other);
            Assert.Single(bll.GetList("and BigClassID=" + other, other.ToString()));
            Assert.Equal(2, bll.GetList("and BigClassID=" + big, ext).Count);
            m = bll.GetModel(first);
            m.BigClassID = other;
            bll.Update(m);
            // After BigClassID is changed, the moved board is gone from the old category's list,
            // leaving only second.
            Assert.Equal(new[] { second }, bll.GetList("and BigClassID=" + big, ext).Select(s => s.SmallClassID));
            Assert.Equal(new[] { first, stay }, bll.GetList("and BigClassID=" + other + " order by SmallClassID", other.ToString()).Select(s => s.SmallClassID));
            bll.Delete(first);
            Assert.Null(bll.GetModel(first));
            Assert.Equal(new[] { stay }, bll.GetList("and BigClassID=" + other, other.ToString()).Select(s => s.SmallClassID));
            bll.Add(new SmallClass { BigClassID = big, SmallClassName = "BrdJob3" });
            // DeleteByBigClass removes every board of the category, the just-added BrdJob3 and
            // second alike.
            bll.DeleteByBigClass(big);
            Assert.Empty(bll.GetList("and BigClassID=" + big, ext));
            Assert.Null(bll.GetModel(second));
        }

        [Fact]
        public void BoardFiguresOnTheFrontPage()
        {
            StandIn.Request();
            int big;
            int board = Board("FigJob", "ann, bob", out big);
            // The second Board call overwrites big; only the board IDs are used afterwards.
            int other = Board("FigJobOther", "", out big);
            string id = board.ToString();
            // With no topics the board still reports the old state, and a board without topics has
            // no last-post text.
            Assert.Equal("board_state_img_old", SmallClassBll.GetBoardState(id));
            Assert.Equal("", SmallClassBll.GetBoardLastPost(other.ToString()));

            int old = AddTopic(board, "FigJobOld", DateTime.Now.AddDays(-3));
            // This topic gets the later reply time (one day ago against three), so it is the one
            // the last-post text is built from.
            int last = AddTopic(board, "FigJobLast", DateTime.Now.AddDays(-1), 0, "carl", "[em|face|1.gif/]a reply that is long<br/>");
            int elsewhere = AddTopic(other, "FigJob <Else> & co", DateTime.Now);
            // with no reply the title is shown, as text
            Assert.StartsWith("<a href=\"ShowTopic.aspx?ID=" + elsewhere + "\" target=\"_blank\">FigJob &lt;Else&gt; &amp; co</a> <br/>", SmallClassBll.GetBoardLastPost(other.ToString()));
            // Three replies over two topics give the counts checked below: 2 topics and 3 replies.
            AddReply(old, "FigJobR1", "r1");
            AddReply(last, "FigJobR2", "r2");
            AddReply(last, "FigJobR3", "r3");

            // The newest reply time on the board is a day old, so its state stays old.
            Assert.Equal("board_state_img_old", SmallClassBll.GetBoardState(id));
            Assert.Equal(2, SmallClassBll.GetBoardTopicCount(id));
            Assert.Equal(3, SmallClassBll.GetBoardReplyCount(id));
            // Masters given as "ann, bob" come back as two links joined by a comma, the space
            // before bob dropped.
            Assert.Equal("<a href=\"UserInfo.aspx?UserID=ann\" style=\"color:#333333;\" target=\"_blank\">ann</a>,"
                + "<a href=\"UserInfo.aspx?UserID=bob\" style=\"color:#333333;\" target=\"_blank\">bob</a>", SmallClassBll.GetBoardMaster(id));
            // The reply text has its icon code and tags removed and is cut to its first 12
            // characters, "a reply that", plus "..."; the user link and the date of the last reply
            // (yyyy/MM/dd) follow.
            Assert.Equal("<a href=\"ShowTopic.aspx?ID=" + last + "\" target=\"_blank\">a reply that...</a> <br/><span class=\"style11\">"
                + "<a href=\"UserInfo.aspx?UserID=carl\" style=\"color:#666666;\" target=\"_blank\">carl</a></span> <span class=\"style12\">["
                + DateTime.Now.AddDays(-1).ToString("yyyy/MM/dd") + "]</span>", SmallClassBll.GetBoardLastPost(id));

            // a reply today makes the board new, and deleting that topic old again; a locked board shows the lock
            TopicBll tbll = new TopicBll();
            // The string form of Update sets a field to a raw SQL value; the date is quoted by the
            // test itself.
            tbll.Update("LastReplyTime|'" + DateTime.Now + "'", "and ID=" + old);
            Assert.Equal("board_state_img_new", SmallClassBll.GetBoardState(id));
            // Deleting the only topic replied to today drops the board back to old; the model form
            // of Update and the where form of Delete then repeat the check.
            tbll.Delete(old);
            Assert.Equal("board_state_img_old", SmallClassBll.GetBoardState(id));
            Topic t = tbll.GetModel(last);
            t.LastReplyTime = DateTime.Now;
            tbll.Update(t);
            Assert.Equal("board_state_img_new", SmallClassBll.GetBoardState(id));
            tbll.Delete("and ID=" + last);
            Assert.Equal("board_state_img_old", SmallClassBll.GetBoardState(id));
            SmallClass m = new SmallClassBll().GetModel(board);
            m.IsLock = true;
            new SmallClassBll().Update(m);
            // Locking the board makes its state lock, whatever its reply times are.
            Assert.Equal("board_state_img_lock", SmallClassBll.GetBoardState(id));
        }

        [Fact]
        public void BoardLinksFollowUrlRewriting()
        {
            StandIn.Request();
            ConfigBll cbll = new ConfigBll();
            Config config = cbll.GetModel();
            // The setting is shared by every test on this database, so the old value is kept and
            // written back in the finally block even when an assert fails.
            bool was = config.IsUrlTrans;
            int big;
            int board = Board("UrlJob", "dora", out big);
            int tid = AddTopic(board, "UrlJobT", DateTime.Now);
            try
            {
                config.IsUrlTrans = true;
                cbll.Update(config);
                // With URL rewriting on, links take the form Page_value plus UrlTransExt instead
                // of a query string.
                Assert.Equal("<a href=\"UserInfo_dora" + config.UrlTransExt + "\" style=\"color:#333333;\" target=\"_blank\">dora</a>", SmallClassBll.GetBoardMaster(board.ToString()));
                Assert.StartsWith("<a href=\"ShowTopic_" + tid + config.UrlTransExt + "\" target=\"_blank\">UrlJobT</a>", SmallClassBll.GetBoardLastPost(board.ToString()));
            }
            finally
            {
                config.IsUrlTrans = was;
                cbll.Update(config);
            }
        }

        [Fact]
        public void TopicsAddReadUpdateCountDelete()
        {
            StandIn.Request();
            TopicBll bll = new TopicBll();
            int big;
            int board = Board("TopJob", "", out big);
            // The counts are taken before adding so the test checks only the change; other rows
            // may already be in the table.
            int today0 = bll.GetTopicCount("today"), yesterday0 = bll.GetTopicCount("yesterday"), week0 = bll.GetTopicCount("week"), all0 = bll.GetTopicCount("all");
            int a = AddTopic(board, "TopJobA", DateTime.Now);
            int b = AddTopic(board, "TopJobB", DateTime.Now.AddDays(-1), 1);
            int c = AddTopic(board, "TopJobC", DateTime.Now.AddDays(-5));
            AddTopic(board, "TopJobD", DateTime.Now.AddDays(-30));
            // A is today, B yesterday, C five days ago and D thirty: today +1, yesterday +1, week
            // +3 (A, B, C) and all +4.
            Assert.Equal(new[] { today0 + 1, yesterday0 + 1, week0 + 3, all0 + 4 },
                new[] { bll.GetTopicCount("today"), bll.GetTopicCount("yesterday"), bll.GetTopicCount("week"), bll.GetTopicCount("all") });

            Assert.True(bll.Exists("TopJobA"));
            Topic m = bll.GetModel(b);
            Assert.Equal("uTopJobB", m.UserID);
            Assert.Equal(DateTime.Now.AddDays(-1).Date, m.AddTime.Date);
            Assert.Equal(c, bll.GetModel("and Title='TopJobC'").ID);
            // The two-argument GetModel takes a row count first; ordering by AddTime descending
            // returns the newest topic, A.
            Assert.Equal(a, bll.GetModel("1", "and SmallClassID=" + board + " order by AddTime desc").ID);
            Assert.Null(bll.GetModel(-1));

            m.Title = "TopJobB2";
            m.IsBest = true;
            m.ViewCount = 7;
            bll.Update(m);
            // The update string lists field|value pairs separated by '#'; ViewCount+1 is evaluated
            // in SQL, so the 7 set just before becomes 8.
            bll.Update("ViewCount|ViewCount+1#IsLocked|1", "and ID=" + b);
            m = bll.GetModel(b);
            Assert.Equal(new object[] { "TopJobB2", 8, true, true }, new object[] { m.Title, m.ViewCount, m.IsBest, m.IsLocked });
            // GetFieldValues returns one string per listed field of the first matching row,
            // numbers included as text.
            Assert.Equal(new[] { "TopJobB2", "8" }, bll.GetFieldValues("Title,ViewCount", "and ID=" + b));
            Assert.Equal(new[] { "TopJobD" }, bll.GetFieldValues("1", "Title", "and SmallClassID=" + board + " order by AddTime"));
            Assert.Equal("8", bll.AdpScalar("ViewCount", "and ID=" + b));
            // AdpScalar returns an empty string when no row matches.
            Assert.Equal("", bll.AdpScalar("ViewCount", "and ID=-1"));
            Assert.Equal(1, CommUtil.GetInt(bll.Scalar("count(1)", "and SmallClassID=" + board + " and IsBest=1")));
            Assert.Equal(4, bll.GetCount("and SmallClassID=" + board));

            var list = bll.GetList("ID,Title,IsBest", "and SmallClassID=" + board + " order by ID");
            Assert.Equal(new[] { "TopJobA", "TopJobB2", "TopJobC", "TopJobD" }, list.Select(t => t.Title));
            Assert.Equal(new[] { false, true, false, false }, list.Select(t => t.IsBest));
            // B was added with TopType 1, so ordering by TopType descending puts TopJobB2 before
            // TopJobA within the two rows taken.
            DataTable dt = bll.GetDataTable("2", "Title", "and SmallClassID=" + board + " order by TopType desc, ID");
            Assert.Equal(new[] { "TopJobB2", "TopJobA" }, Col<string>(dt, "Title"));

            bll.Delete(a);
            Assert.False(bll.Exists("TopJobA"));
            bll.Delete("and SmallClassID=" + board + " and TopType=1");
            // A was deleted by ID and B2 by the TopType filter, leaving C and D.
            Assert.Equal(2, bll.GetCount("and SmallClassID=" + board));
        }

        [Fact]
        public void TopicPagesInOrder()
        {
            StandIn.Request();
            TopicBll bll = new TopicBll();
            int big;
            int board = Board("PageJob", "", out big);
            DateTime t0 = DateTime.Now.AddDays(-10);
            // seven topics: 1, 4 and 6 pinned; reply times rise with the number
            for (int i = 1; i <= 7; i++)
            {
                // Topics 1, 4 and 6 get TopType 1, and each topic's times are i hours after t0, so
                // a higher number means a later reply.
                AddTopic(board, "PageJob" + i, t0.AddHours(i), i == 1 || i == 4 || i == 6 ? 1 : 0);
            }
            string where = "and SmallClassID=" + board;
            // Substring(7) strips the seven letters of "PageJob", leaving the topic number.
            Func<DataTable, string> titles = t => string.Join(",", Col<string>(t, "Title").Select(x => x.Substring(7)));

            // row_number paging over two columns: pinned first, then the latest reply
            string[] mpages = Enumerable.Range(1, 3).Select(p => titles(bll.GetMPageDataTable(p, 3, "Title", where, "TopType desc,LastReplyTime", true))).ToArray();
            // Descending on both columns puts pinned topics first by latest reply (6,4,1), then
            // the rest (7,5,3,2), cut into pages of three.
            Assert.Equal(new[] { "6,4,1", "7,5,3", "2" }, mpages);

            // top/top paging over one column
            string[] pages = Enumerable.Range(1, 3).Select(p => titles(bll.GetPageDataTable(p, 3, "ID,Title", where, "ID", true))).ToArray();
            // Descending by ID alone gives 7..1, cut into pages of three.
            Assert.Equal(new[] { "7,6,5", "4,3,2", "1" }, pages);
            // Only the pinned topics 1, 4 and 6 match; the first page of two in ascending ID order
            // holds 1 and 4.
            var typed = bll.GetPageList<Topic>(1, 2, "ID,Title,TopType", where + " and TopType=1", "ID", false);
            Assert.Equal(new[] { "PageJob1", "PageJob4" }, typed.Select(t => t.Title));
        }

        [Fact]
        public void RepliesAddReadUpdateCountDelete()
        {
            StandIn.Request();
            ReplyBll bll = new ReplyBll();
            int big;
            int board = Board("RepJob", "", out big);
            int t1 = AddTopic(board, "RepJobT1", DateTime.Now), t2 = AddTopic(board, "RepJobT2", DateTime.Now);
            // Counts are taken before adding, as for topics, so only the change is checked.
            int today0 = bll.GetReplyCount("today"), yesterday0 = bll.GetReplyCount("yesterday"), all0 = bll.GetReplyCount("all");
            // The content holds a quote, '#' and '|', so its exact read-back below shows these
            // survive storing.
            int r1 = AddReply(t1, "RepJobU1", "it's #1 | first");
            int r2 = AddReply(t1, "RepJobU2", "second");
            int r3 = AddReply(t2, "RepJobU3", "third");
            // Moving r3 to yesterday gives today +2, yesterday +1 and all +3.
            bll.Update("AddTime|'" + DateTime.Now.AddDays(-1) + "'", "and ID=" + r3);
            Assert.Equal(new[] { today0 + 2, yesterday0 + 1, all0 + 3 }, new[] { bll.GetReplyCount("today"), bll.GetReplyCount("yesterday"), bll.GetReplyCount("all") });

            Reply m = bll.GetModel(r1);
            Assert.Equal(new object[] { r1, t1, "it's #1 | first" }, new object[] { m.ID, m.TID, m.Content });
            Assert.Null(bll.GetModel(-1));
            Assert.True(bll.Exists("and TID=" + t1 + " and UserID='RepJobU2'"));
            m.Content = "edited";
            m.IsGuest = true;
            bll.Update(m);
            m = bll.GetModel(r1);
            Assert.Equal(new object[] { "edited", true }, new object[] { m.Content, m.IsGuest });
            bll.Update("ScoreRank|5#MoneyRank|6", "and ID=" + r2);
            Assert.Equal(new[] { "5", "6" }, bll.GetFieldValues("ScoreRank,MoneyRank", "and ID=" + r2));
            Assert.Equal(new[] { "RepJobU2" }, bll.GetFieldValues("1", "UserID", "and TID=" + t1 + " order by ID desc"));
            Assert.Equal(2, bll.GetCount("and TID=" + t1));
            // Only r2 had ranks set, so the sum is 5 + 6 = 11.
            Assert.Equal(11, CommUtil.GetInt(bll.Scalar("sum(ScoreRank+MoneyRank)", "and TID in (" + t1 + "," + t2 + ")")));

            var list = bll.GetList("ID,UserID,Content", "and TID=" + t1 + " order by ID");
            Assert.Equal(new[] { r1, r2 }, list.Select(r => r.ID));
            Assert.Equal(new[] { "edited", "second" }, list.Select(r => r.Content));
            // Ascending by ID with two per page, page 2 holds only the third reply, r3.
            DataTable page = bll.GetPageDataTable(2, 2, "ID,UserID", "and TID in (" + t1 + "," + t2 + ")", "ID", false);
            Assert.Equal(new[] { r3 }, Col<int>(page, "ID"));
            // GetTopicIDs joins the TID of each matching reply with commas, one entry per reply,
            // so t1 appears twice; with no match it gives an empty string.
            Assert.Equal(t1 + "," + t1 + "," + t2, bll.GetTopicIDs("and TID in (" + t1 + "," + t2 + ") order by ID"));
            Assert.Equal("", bll.GetTopicIDs("and TID=-1"));

            bll.Delete(r1);
            Assert.False(bll.Exists("and ID=" + r1));
            bll.Delete("and TID=" + t1);
            // r1 was deleted by ID and the where form removed r2, leaving t1 with none and t2 with
            // one.
            Assert.Equal(new[] { 0, 1 }, new[] { bll.GetCount("and TID=" + t1), bll.GetCount("and TID=" + t2) });
        }

        [Fact]
        public void FavouriteTopics()
        {
            StandIn.Request();
            ColTopicsBll bll = new ColTopicsBll();
            int big;
            int board = Board("ColJob", "", out big);
            int t1 = AddTopic(board, "ColJobT1", DateTime.Now), t2 = AddTopic(board, "ColJobT2", DateTime.Now), t3 = AddTopic(board, "ColJobT3", DateTime.Now);
            foreach (int t in new[] { t1, t2, t3 })
            {
                // AddTime is today minus (t3 - t) days, so t3's entry is today and earlier topics
                // are older by the gap in their IDs.
                bll.Add(new ColTopics { UserID = "coljob", TID = t, AddTime = DateTime.Now.AddDays(t - t3) });
            }
            Assert.True(bll.Exists("and UserID='coljob' and TID=" + t2));
            Assert.False(bll.Exists("and UserID='coljob' and TID=-1"));
            ColTopics m = bll.GetModel("and UserID='coljob' and TID=" + t1);
            Assert.Equal(DateTime.Now.AddDays(t1 - t3).Date, m.AddTime.Date);
            m.AddTime = DateTime.Now;
            bll.Update(m, "and ID=" + m.ID);
            Assert.Equal(DateTime.Now.Date, bll.GetModel("and ID=" + m.ID).AddTime.Date);
            // Pointing t1's favourite at t3 leaves two entries for t3, seen in the TID lists
            // below.
            bll.Update("TID|" + t3, "and ID=" + m.ID);
            Assert.Equal(new[] { t3.ToString() }, bll.GetFieldValues("TID", "and ID=" + m.ID));
            Assert.Equal(3, bll.GetRecordCount("and UserID='coljob'"));
            DataTable dt = bll.GetDataTable("TID", "and UserID='coljob' order by TID");
            Assert.Equal(new[] { t2, t3, t3 }, Col<int>(dt, "TID"));
            DataTable page = bll.GetPageDataTable(1, 2, "ID,TID", "and UserID='coljob'", "ID", true);
            // Descending by ID, the first page of two holds the t3 entry then the t2 entry; the
            // moved entry keeps the lowest ID.
            Assert.Equal(new[] { t3, t2 }, Col<int>(page, "TID"));
            // Both entries now pointing at t3 are removed, leaving one.
            bll.Delete("and UserID='coljob' and TID=" + t3);
            Assert.Equal(1, bll.GetRecordCount("and UserID='coljob'"));
        }

        [Fact]
        public void PostTextCodesAndIcons()
        {
            string text = "it's #1 | a@b [em|face|1.gif/] end";
            // CharEncode replaces the quote, '#' and '|' with codes that begin with "@@@", also
            // inside the icon code, and leaves a lone '@' as it is; CharDecode reverses it
            // exactly.
            Assert.Equal("it@@@Ds @@@J1 @@@S a@b [em@@@Sface@@@S1.gif/] end", UBB.CharEncode(text));
            Assert.Equal(text, UBB.CharDecode(UBB.CharEncode(text)));
            // IconToImg turns an [em|folder|file/] code into an img under
            // ../DotBBS_Net/images/icons/; other bracket codes pass through unchanged.
            Assert.Equal("it's #1 | a@b <img src=\"../DotBBS_Net/images/icons/face/1.gif\"/> end", UBB.IconToImg(text));
            Assert.Equal("[b] keep", UBB.IconToImg("[b] keep"));
            // NoIcon drops the icon code and leaves the spaces around it.
            Assert.Equal("it's #1 | a@b  end", UBB.NoIcon(text));
        }

        [Fact]
        public void BadSqlNamesTheStatement()
        {
            StandIn.Request();
            Exception e = Assert.Throws<Exception>(() => new TopicBll().Scalar("count(1)", "and NoSuchColumn=1"));
            // The exception message carries the whole statement, showing that Scalar builds
            // "select field from [table] where 1>0 " followed by the filter.
            Assert.Contains("select count(1) from [DotTopic] where 1>0 and NoSuchColumn=1", e.Message);
        }
    }
}
