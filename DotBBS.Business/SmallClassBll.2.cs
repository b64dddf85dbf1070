/*
 * Business logic for forum boards. It wraps SmallClassDal and caches each board record under
 * "DotBBS_SmallClass_SC_<id>" and each category's board list under "DotBBS_SmallClass_BC_<ext>".
 * Writes go to the data layer first and then drop the matching keys, so the next read rebuilds
 * them from the database. The static helpers derive display values for a board: the state icon
 * name, topic and reply counts, master links and last-post markup. Each of these is cached under
 * its own "DotBBS_Board..._SC_<id>" key, which TopicBll and Update/Delete here remove when the
 * underlying rows change.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using DotBBS.Common;
using DotBBS.Model;
using DotBBS.Data;

namespace DotBBS.Business
{
	/// <summary>
	/// 此类是三级版块表的业务逻辑类
	/// </summary>
	public class SmallClassBll
	{
		#region 初始化数据层操作接口
		//得到数据层的操作接口
        private readonly SmallClassDal dal = new SmallClassDal();
		#endregion

		#region 方法定义

		#region 构造函数
		/// <summary>
        /// 构造函数
		/// </summary>
        public SmallClassBll()
		{
			
		}
		#endregion 

		#region 是否存在该记录
		/// <summary>
        /// 是否存在该记录
		/// </summary>
        public bool Exists(string smallClassName)
		{
			return dal.Exists(smallClassName);
		}
		#endregion

		#region 增加一条数据
		/// <summary>
		/// 增加一条数据
		/// </summary>
        public void Add(SmallClass model)
        {

            // The insert runs first. Both keys are then removed, so the next read of a list cached
            // for this board's category rebuilds it with the new board included.
            dal.Add(model);

            CacheUtil.Remove("DotBBS_SmallClass_BC_" + model.BigClassID);

            CacheUtil.Remove("DotBBS_SmallClass_SC_" + model.SmallClassID);
            //清空版块缓存
        }
		#endregion

		#region 更新一条数据
		/// <summary>
		/// 更新一条数据
		/// </summary>
        public void Update(SmallClass model)
        {
            //清空版块原属分类的缓存
            CacheUtil.Remove("DotBBS_SmallClass_BC_" + dal.GetModel(model.SmallClassID).BigClassID);

            // The old category ID is read straight from the data layer before this write, because
            // afterwards the row holds the new one. For example, moving board 7 from category 3 to
            // 5 removes "..._BC_3" above and "..._BC_5" below, so both lists reload.
            dal.Update(model);

            CacheUtil.Remove("DotBBS_SmallClass_BC_" + model.BigClassID);

            //清空版块缓存
            CacheUtil.Remove("DotBBS_SmallClass_SC_" + model.SmallClassID);

            //清空版块状态
            CacheUtil.Remove("DotBBS_BoardState_SC_" + model.SmallClassID);

         
        }
		#endregion

		#region 删除一条数据
		/// <summary>
		/// 删除一条数据
		/// </summary>
        public void Delete(int ID)
        {

            //得到版块所属分类ID，为了清空缓存用
            SmallClass board = this.GetModel(ID);

            // Delete needs an ID that GetModel can resolve, since BigClassID is read from its
            // result. The lookup has to come before dal.Delete, because after it the record can no
            // longer be rebuilt from the data layer.
            CacheUtil.Remove("DotBBS_SmallClass_BC_" + board.BigClassID);

            dal.Delete(ID);

            //清空版块缓存
            CacheUtil.Remove("DotBBS_SmallClass_SC_" + ID);


            //清空版块状态
            CacheUtil.Remove("DotBBS_BoardState_SC_" + ID);

        }

		/// <summary>
		/// 按分类删除
		/// </summary>
        public void DeleteByBigClass(int ID)
        {
            dal.DeleteByBigClass(ID);

            CacheUtil.Remove("DotBBS_SmallClass_BC_" + ID);
            // The IDs of the removed boards are not collected here. A pattern built on the record
            // key prefix is passed instead of single keys, so cached records of other boards under
            // that prefix are targeted as well.
            CacheUtil.RemoveByRegexp("DotBBS_SmallClass_SC_.?");
        }

		#endregion

		#region 得到Model
		/// <summary>
		/// 得到Model
		/// </summary>
        public SmallClass GetModel(int ID)
        {
            // This is a cache-aside read. The record is loaded from the data layer when the key is
            // absent or holds null, stored with expiry value 864000, and then read back from the
            // cache. If the data layer finds no row, the result can be null.
            if (!CacheUtil.IsExist("DotBBS_SmallClass_SC_" + ID) || CacheUtil.Read("DotBBS_SmallClass_SC_" + ID) == null)
            {
                CacheUtil.Insert("DotBBS_SmallClass_SC_" + ID, dal.GetModel(ID), 864000);
            }
            return CacheUtil.Read("DotBBS_SmallClass_SC_" + ID) as SmallClass;
        }
		#endregion

		#region temp
        /// <summary>
        /// scalar
        /// </summary>
        public object Scalar(string field, string where)
        {
            return dal.Scalar(field, where);
        }
		#endregion

		#region 分页获取列表
		/// <summary>
		/// 分页获取列表
		/// </summary>
        public IList<SmallClass> GetList(string strWhere, string ext)
        {
            // The list is cached under ext alone, not under strWhere, so a later call with the
            // same ext but a different condition gets the first list. Add, Update and Delete clear
            // "BC_" + BigClassID, so their invalidation reaches this entry only when ext is the
            // category ID. Unlike GetModel, only key presence is checked here, not a null value.
            if (!CacheUtil.IsExist("DotBBS_SmallClass_BC_" + ext))
            {
                CacheUtil.Insert("DotBBS_SmallClass_BC_" + ext, DotConvert.DataTableToList<SmallClass>(dal.GetList(strWhere).Tables[0]), 864000);
            }
            return CacheUtil.Read("DotBBS_SmallClass_BC_" + ext) as IList<SmallClass>;

        }
		#endregion

        //根据板块ID得到板块状态
        public static string GetBoardState(string smallClassID)
        {

            // The state name comes from GetBoardStateFromDB and is cached per board ID string. If
            // the cache still reads null after insertion, an HTML non-breaking space entity is
            // returned instead of null.
            if (!CacheUtil.IsExist("DotBBS_BoardState_SC_" + smallClassID) || CacheUtil.Read("DotBBS_BoardState_SC_" + smallClassID) == null)
            {
                CacheUtil.Insert("DotBBS_BoardState_SC_" + smallClassID, GetBoardStateFromDB(smallClassID), 864000);
            }
            if (CacheUtil.Read("DotBBS_BoardState_SC_" + smallClassID) != null)
                return (string)CacheUtil.Read("DotBBS_BoardState_SC_" + smallClassID);
            return "&nbsp;";
        }

        //根据板块ID得到板块状态，置为缓存用
        private static string GetBoardStateFromDB(string smallClassID)
        {
            string strReturnState = "";
            // The ID must be numeric, because int.Parse throws FormatException otherwise; the
            // other FromDB helpers use TryParse instead. A board that is not found yields an empty
            // state string.
            SmallClass smallBoardInfo = new SmallClassBll().GetModel(int.Parse(smallClassID));
            if (smallBoardInfo != null)
            {
                if (smallBoardInfo.IsLock)
                {
                    //如果被锁定
                    strReturnState = "board_state_img_lock";
                }
                else
                {
                    //判断当前版块中有没有24小时内的新的回复过的主题
                    TopicBll tbll = new TopicBll();
                    // The SQL depends on the DBType setting. For "2" the datediff day part is
                    // unquoted and the deletion flag is 0; otherwise they are 'd' and false.
                    bool isSql = DotConfig.GetAppSettingsValue("DBType").Trim() == "2";
                    // A datediff in days equal to 0 selects topics whose last reply falls on the
                    // current calendar day, with DateTime.Now inserted as text in the current
                    // culture's default format. Any matching ID, not a count, decides the state: a
                    // non-null result gives "board_state_img_new" and no row gives
                    // "board_state_img_old".
                    object scalar = tbll.Scalar("ID", "and SmallClassID=" + smallClassID + " and datediff(" + (isSql ? "d" : "'d'") + ",LastReplyTime,'" + System.DateTime.Now + "')=0  and isDeleting=" + (isSql ? "0" : "false"));
                    if (scalar != null)
                    {
                        strReturnState = "board_state_img_new";
                    }
                    else
                    {
                        strReturnState = "board_state_img_old";
                    }
                }
            }
            return strReturnState;
        }

        #region 根据ID得到版块所拥有的主题数

        /// <summary>
        /// 得到版块所拥有的主题数
        /// </summary>
        public static int GetBoardTopicCount(string smallClassID)
        {

            // The topic count is cached as a string with expiry value 3600 and parsed back with
            // int.Parse on each read. If the key still reads null, 0 is returned.
            if (!CacheUtil.IsExist("DotBBS_BoardTopicCount_SC_" + smallClassID) || CacheUtil.Read("DotBBS_BoardTopicCount_SC_" + smallClassID) == null)
            {
                CacheUtil.Insert("DotBBS_BoardTopicCount_SC_" + smallClassID, GetBoardTopicCountFromDB(smallClassID).ToString(), 3600);
            }
            if (CacheUtil.Read("DotBBS_BoardTopicCount_SC_" + smallClassID) != null)
                return int.Parse(CacheUtil.Read("DotBBS_BoardTopicCount_SC_" + smallClassID).ToString());
            return 0;
        }

        /// <summary>
        /// 从数据库中得到版块所拥有的主题数，结果放进缓存中
        /// </summary>
        private static int GetBoardTopicCountFromDB(string smallClassID)
        {
            int count = 0;

            int boardID;
            // A non-numeric ID returns 0 without querying, and the caller then caches that 0 under
            // the given ID string.
            if (!int.TryParse(smallClassID, out boardID))
            {
                return count;
            }

            TopicBll tbll = new TopicBll();

            // count(0) counts every topic row of the board, including flagged ones, since no
            // isDeleting filter is added.
            object scalar = tbll.Scalar("count(0)", "and SmallClassID=" + boardID);
            if (scalar != null)
            {
                count = int.Parse(scalar.ToString());
            }



            return count;
        }
        #endregion


        #region 根据ID得到版块所拥有的回复帖子数
        /// <summary>
        /// 得到版块所拥有的回复帖子数
        /// </summary>
        public static int GetBoardReplyCount(string smallClassID)
        {
            if (!CacheUtil.IsExist("DotBBS_BoardReplyCount_SC_" + smallClassID) || CacheUtil.Read("DotBBS_BoardReplyCount_SC_" + smallClassID) == null)
            {
                CacheUtil.Insert("DotBBS_BoardReplyCount_SC_" + smallClassID, GetBoardReplyCountFromDB(smallClassID).ToString(), 3600);
            }
            if (CacheUtil.Read("DotBBS_BoardReplyCount_SC_" + smallClassID) != null)
                return int.Parse(CacheUtil.Read("DotBBS_BoardReplyCount_SC_" + smallClassID).ToString());
            return 0;
        }

        /// <summary>
        /// 从数据库中得到版块所拥有的回复帖子数，结果放进缓存中
        /// </summary>
        private static int GetBoardReplyCountFromDB(string smallClassID)
        {
            int count = 0;

            int boardID;
            if (!int.TryParse(smallClassID, out boardID))
            {
                return count;
            }

            ReplyBll rbll = new ReplyBll();

            // Replies are counted through a subquery: every reply whose tid is the ID of a
            // DotTopic row in this board. For example, a board holding topics 4 and 9 counts the
            // replies of both.
            object scalar = rbll.Scalar("count(0)", "and tid in (select ID from DotTopic where SmallClassID=" + boardID + ")");
            if (scalar != null)
            {
                count = int.Parse(scalar.ToString());
            }

            return count;
        }
        #endregion



        //根据ID得到版块管理ID
        public static string GetBoardMaster(string smallClassID)
        {

            GetBoardMasterFromDB(smallClassID);

            // Master links are cached with DotConstType.EXPIRATION_DAY. A null read returns the
            // non-breaking space entity.
            if (!CacheUtil.IsExist("DotBBS_BoardMaster_SC_" + smallClassID) || CacheUtil.Read("DotBBS_BoardMaster_SC_" + smallClassID) == null)
            {
                CacheUtil.Insert("DotBBS_BoardMaster_SC_" + smallClassID, GetBoardMasterFromDB(smallClassID), DotConstType.EXPIRATION_DAY);
            }


            if (CacheUtil.Read("DotBBS_BoardMaster_SC_" + smallClassID) != null)
                return CacheUtil.Read("DotBBS_BoardMaster_SC_" + smallClassID).ToString();


            return "&nbsp;";
        }

        //根据ID得到版块管理ID，置为缓存用
        private static string GetBoardMasterFromDB(string smallClassID)
        {
            string bm = "";

            int boardID;
            if (!int.TryParse(smallClassID, out boardID))
            {
                return bm;
            }

            // Masters are users whose comma-separated SmallClassIDs either starts with the ID and
            // a comma or contains it between commas, excluding userType 'User'. For ID 15,
            // "15,20," and "3,15," match but "115,3," does not. An entry matches only when a comma
            // follows it.
            IList<User> masters = new UserBll().GetList("UserID,NickName", "and (SmallClassIDs like '" + boardID + ",%' or SmallClassIDs like '%," + boardID + ",%') and userType<>'User'");
            if (masters != null && masters.Count > 0)
            {
                string userID;
                foreach (User u in masters)
                {
                    userID = u.UserID;
                    // The nickname is HTML-encoded for the link text. A blank nickname falls back
                    // to the UserID.
                    if (u.NickName.Trim() != "")
                    {
                        bm += "<a href=\"UserInfo.aspx?UserID=" + userID + "\" style=\"color:#333333;\" target=\"_blank\">" + HttpUtility.HtmlEncode(u.NickName) + "</a>,";
                    }
                    else
                    {
                        bm += "<a href=\"UserInfo.aspx?UserID=" + userID + "\" style=\"color:#333333;\" target=\"_blank\">" + u.UserID + "</a>,";
                    }
                }
            }

            // Each link ends with a comma, so the last one is cut: two masters give
            // "<a>A</a>,<a>B</a>". No masters leave an empty string.
            if (bm.Length > 0)
            {
                bm = bm.Substring(0, bm.Length - 1);
            }

            return bm;
        }


        //根据ID得到版块最后发表的帖子
        public static string GetBoardLastPost(string smallClassID)
        {
            if (!CacheUtil.IsExist("DotBBS_BoardLastPost_SC_" + smallClassID) || CacheUtil.Read("DotBBS_BoardLastPost_SC_" + smallClassID) == null)
            {
                CacheUtil.Insert("DotBBS_BoardLastPost_SC_" + smallClassID, GetBoardLastPostFromDB(smallClassID), DotConstType.EXPIRATION_TEENMIN);
            }


            if (CacheUtil.Read("DotBBS_BoardLastPost_SC_" + smallClassID) != null)
                return CacheUtil.Read("DotBBS_BoardLastPost_SC_" + smallClassID).ToString();


            return "&nbsp;";
        }

        //根据ID得到版块最后发表的帖子，置为缓存用
        private static string GetBoardLastPostFromDB(string smallClassID)
        {
            string lastPost = "";

            int boardID;
            if (!int.TryParse(smallClassID, out boardID))
            {
                return lastPost;
            }

            // This takes the single non-deleted topic with the highest ID on the board. So the
            // newest-created topic is shown even if an older one was replied to later. The
            // deletion literal again follows DBType "2".
            Topic topic = new TopicBll().GetModel("1", "and SmallClassID=" + boardID + " and isDeleting=" + (DotConfig.GetAppSettingsValue("DBType").Trim() == "2" ? "0" : "false") + " order by ID desc");
            if (topic != null)
            {
                string userID = topic.UserID;
                // The value "no" in LastReplyUserID marks a topic with no reply, in which case the
                // author's ID is kept.
                if (topic.LastReplyUserID != "no")
                    userID = topic.LastReplyUserID;

                string title = HttpUtility.HtmlEncode(topic.Title);
                // When a reply exists, its content is UBB-decoded, stripped of icons and HTML, and
                // passed to CommUtil.GetSpeStr with 12 and true. It replaces the encoded title
                // only if something non-blank remains.
                if (topic.LastReplyContent != "no")
                {
                    string replyNoHtml = CommUtil.GetSpeStr(CommUtil.NoHTML(UBB.NoIcon(UBB.CharDecode(topic.LastReplyContent))), 12, true);
                    if (replyNoHtml.Trim() != "")
                    {
                        title = replyNoHtml;
                    }
                }

                if (topic != null)
                {
                    // The date is built from Year, Month and Day without padding, so month 3, day
                    // 5 shows as ".../3/5".
                    lastPost = "<a href=\"ShowTopic.aspx?ID=" + topic.ID + "\" target=\"_blank\">" + title + "</a> <br/>&nbsp;&nbsp;<span class=\"style11\"><a href=\"UserInfo.aspx?UserID=" + userID + "\" style=\"color:#666666;\" target=\"_blank\">" + userID + "</a></span> <span class=\"style12\">[" + topic.LastReplyTime.Year.ToString() + "/" + topic.LastReplyTime.Month.ToString() + "/" + topic.LastReplyTime.Day.ToString() + "]</span>";
                }
            }





            return lastPost;
        }

		#endregion

	}


}
