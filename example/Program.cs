/*
 * Runs the forum library once from a console. It builds an HTTP request with an in-process
 * session, then registers and logs in a user. Next it creates a category, a board, a topic and a
 * reply, and prints the board's counts and latest post. Each new record's ID is read back as its
 * column's maximum, and later steps use the IDs from earlier ones, so the steps must run in this
 * order.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using DotBBS.API;
using DotBBS.Business;
using DotBBS.Model;

namespace DotBBS.Example
{
    /// <summary>
    /// Uses the library as a forum's pages would. The first lines do the web host's part:
    /// the application's root (this folder, with its Web.config) and a request with a session.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            HttpContext ctx = new HttpContext(new HttpRequest("", "http://localhost/Default.aspx", ""), new HttpResponse(new StringWriter()));
            // Attaches a writable in-process session with id "example", a 20-minute timeout and
            // the new flag set, so code that reads HttpContext.Current.Session finds one.
            SessionStateUtility.AddHttpSessionStateToContext(ctx, new HttpSessionStateContainer("example", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = ctx;

            PreRndBll.ExePreUpdate();
            DotAuthen.Register("alice", "secret", "alice@example.org");
            Console.WriteLine("alice logs in: " + DotAuthen.Login("alice", "secret"));

            BigClassBll bigClasses = new BigClassBll();
            bigClasses.Add(new BigClass { BigClassName = "General", IsShow = true });
            // Reads back the new category's ID as the highest one; this holds only while nothing
            // else inserts in between.
            int bigClassID = Convert.ToInt32(bigClasses.Scalar("max(BigClassID)", ""));
            SmallClassBll boards = new SmallClassBll();
            boards.Add(new SmallClass { BigClassID = bigClassID, SmallClassName = "Welcome", IsShow = true, BoardMasters = "alice" });
            int boardID = Convert.ToInt32(boards.Scalar("max(SmallClassID)", ""));

            TopicBll topics = new TopicBll();
            DateTime now = DateTime.Now;
            // The last-reply fields start as "no" and are overwritten once the first reply exists.
            topics.Add(new Topic { UserID = "alice", BigClassID = bigClassID, SmallClassID = boardID, Title = "Hello", Content = UBB.CharEncode("First post"),
                AddTime = now, LastReplyUserID = "no", LastReplyContent = "no", LastReplyTime = now, UpdateTime = now });
            // Conditions are passed as SQL fragments that begin with "and ".
            int topicID = Convert.ToInt32(topics.Scalar("max(ID)", "and SmallClassID=" + boardID));
            ReplyBll replies = new ReplyBll();
            replies.Add(new Reply { TID = topicID, UserID = "alice", Content = UBB.CharEncode("Welcome, all"), AddTime = now, UpdateTime = now });
            // Assignments go as name|value pairs joined by #, with text values quoted inline. now
            // is turned into text by DateTime's default current-culture format.
            topics.Update("LastReplyUserID|'alice'#LastReplyContent|'" + UBB.CharEncode("Welcome, all") + "'#LastReplyTime|'" + now + "'", "and ID=" + topicID);

            Console.WriteLine("Board \"Welcome\": " + SmallClassBll.GetBoardTopicCount(boardID.ToString()) + " topic(s), "
                + SmallClassBll.GetBoardReplyCount(boardID.ToString()) + " reply(ies), state " + SmallClassBll.GetBoardState(boardID.ToString()));
            foreach (Topic t in topics.GetList("*", "and SmallClassID=" + boardID))
            {
                Console.WriteLine("  topic \"" + t.Title + "\" by " + t.UserID + ": " + replies.GetCount("and TID=" + t.ID) + " reply(ies)");
            }
            Console.WriteLine("Last post: " + SmallClassBll.GetBoardLastPost(boardID.ToString()));
        }
    }
}
