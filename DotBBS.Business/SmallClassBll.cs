/*
 * Business logic for forum boards. It wraps SmallClassDal and caches each board record under
 * "DotBBS_SmallClass_SC_<id>" and each category's board list under "DotBBS_SmallClass_BC_<ext>".
 * Writes call the data layer and then remove the affected keys, so later reads reload them. The
 * static members derive display values for a board (state icon name, topic and reply counts,
 * master links and last-post markup), each cached under "DotBBS_Board..._SC_<id>" keys that
 * TopicBll and Update here invalidate. Board IDs inside query text go through SafeID, and literals
 * for dates and flags branch on the DBType setting.
 */
using System;
using System.Collections.Generic;

using System.Web;
using System.Data;

using DotBBS.Data;
using DotBBS.Model;
using DotBBS.Common;
namespace DotBBS.Business
{
    public class SmallClassBll
    {
        private readonly SmallClassDal dal = new SmallClassDal();
        public SmallClassBll()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录 
        /// </summary>
        public bool Exists(string  smallClassName)
        {
            return dal.Exists( smallClassName);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(SmallClass model)
        {
            // The insert happens first. Then the cached list of the board's category and its
            // record key are removed, so the next GetList for that category includes the new
            // board.
            dal.Add(model);
            CacheUtil.Remove("DotBBS_SmallClass_BC_" + model.BigClassID.ToString());
            CacheUtil.Remove("DotBBS_SmallClass_SC_" + model.SmallClassID.ToString());
        }

      

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(SmallClass model)
        {
            // The current category comes from the data layer before the write. For board 7 moving
            // from category 3 to 5, "..._BC_3" is removed here and "..._BC_5" after the write, so
            // both lists reload.
            CacheUtil.Remove("DotBBS_SmallClass_BC_" + dal.GetModel(model.SmallClassID).BigClassID.ToString());
            dal.Update(model);
            CacheUtil.Remove("DotBBS_SmallClass_BC_" + model.BigClassID.ToString());
            CacheUtil.Remove("DotBBS_SmallClass_SC_" + model.SmallClassID.ToString());
            CacheUtil.Remove("DotBBS_BoardState_SC_" + model.SmallClassID.ToString());
            // Masters are cleared too, because GetBoardMasterFromDB reads them from this board's
            // own BoardMasters column, which this update can change.
            CacheUtil.Remove("DotBBS_BoardMaster_SC_" + model.SmallClassID.ToString());
        } 
        
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int ID)
        {
            // The ID must resolve through GetModel, since BigClassID is read from its result. This
            // lookup has to precede dal.Delete while the row still exists. Cached counts, masters
            // and last post for the ID are not removed here.
            CacheUtil.Remove("DotBBS_SmallClass_BC_" + GetModel(ID).BigClassID.ToString());
            dal.Delete(ID);
            CacheUtil.Remove("DotBBS_SmallClass_SC_" + ID.ToString());
            CacheUtil.Remove("DotBBS_BoardState_SC_" + ID.ToString());
        }

        /// <summary>
        /// 按ClassID删除一条数据
        /// </summary>
        public void DeleteByBigClass(int ID)
        {
            dal.DeleteByBigClass(ID);
            CacheUtil.Remove("DotBBS_SmallClass_BC_" + ID.ToString());
            // The board IDs under the category are not collected. A pattern built on the record
            // key prefix is passed instead of single keys, which targets cached records of other
            // boards as well.
            CacheUtil.RemoveByRegexp("DotBBS_SmallClass_SC_.?");
        }


        /// <summary>
        /// 得到一个实体类
        /// </summary>
        public SmallClass GetModel(int ID)
        {
            // The record is loaded from the data layer when the key is absent or holds null and
            // cached with DotConstType.EXPIRATION. The method returns what the cache then yields,
            // cast to SmallClass; a missing row can give null.
            if (!CacheUtil.IsExist("DotBBS_SmallClass_SC_" + ID.ToString()) || CacheUtil.Read("DotBBS_SmallClass_SC_" + ID.ToString()) == null)
            {
                CacheUtil.Insert("DotBBS_SmallClass_SC_" + ID.ToString(), dal.GetModel(ID), DotConstType.EXPIRATION);
            }

            return CacheUtil.Read("DotBBS_SmallClass_SC_" + ID.ToString()) as SmallClass;
        }

        /// <summary>
        /// 返回某一字段
        /// </summary>
        public object Scalar(string field, string where)
        {
            return dal.Scalar(field, where);
        }
        /// <summary>
        /// 得到数据列表
        /// </summary>
        public IList<SmallClass> GetList(string strWhere, string ext)
        {
            // The list is keyed by ext alone, so a later call with the same ext but a different
            // strWhere returns the first cached list. Add, Update and Delete invalidate "BC_" +
            // BigClassID, so ext should be the category ID. Only key presence is tested here, not
            // a null value.
            if (!CacheUtil.IsExist("DotBBS_SmallClass_BC_" + ext))
            {
                CacheUtil.Insert("DotBBS_SmallClass_BC_" + ext, DotConvert.DataTableToList<SmallClass>(dal.GetList(strWhere).Tables[0]),DotConstType.EXPIRATION);
            }

            //从Cache里取数据。
            return CacheUtil.Read("DotBBS_SmallClass_BC_" + ext) as IList<SmallClass>;
        }


        /// <summary>
        /// An uncached pass-through that returns the raw DataSet, unlike GetList, which converts
        /// and caches.
        /// </summary>
        public DataSet GetDataSet(string strWhere)
        {
            return dal.GetList(strWhere);
        }
        #endregion  BasicMethod

        #region ***ext method***
        /// <summary>
        /// 将社区编号转换为数字形式，非数字时为0
        /// </summary>
        private static string SafeID(string smallClassID)
        {
            // int.TryParse leaves id at 0 on failure. So "15" stays "15", " 15 " becomes "15", and
            // "abc", an empty string or null become "0". Only digits, with an optional minus sign,
            // reach the query text.
            int id;
            int.TryParse(smallClassID, out id);
            return id.ToString();
        }

        /// <summary>
        /// 获得社区状态
        /// </summary>
        public static string GetBoardState(string smallClassID)
        {
            // The state is cached per raw smallClassID string, so "15" and " 15" are separate
            // keys. The non-breaking space entity is returned only when the cache read is null
            // after insertion.
            if (!CacheUtil.IsExist("DotBBS_BoardState_SC_" + smallClassID) || CacheUtil.Read("DotBBS_BoardState_SC_" + smallClassID) == null)
            {
                CacheUtil.Insert("DotBBS_BoardState_SC_" + smallClassID, GetBoardStateFromDB(smallClassID), DotConstType.EXPIRATION);
            }

            if (CacheUtil.Read("DotBBS_BoardState_SC_" + smallClassID) != null)
            {
                return (string)CacheUtil.Read("DotBBS_BoardState_SC_" + smallClassID);
            }
            return "&nbsp;";
        }



        private static string GetBoardStateFromDB(string smallClassID)
        {
            string returnData = "";
            SmallClassBll sbll = new SmallClassBll();
            // This uses int.Parse rather than SafeID, so a non-numeric ID throws FormatException.
            // A board that is not found gives an empty state string, which is cached like any
            // other value.
            SmallClass model = sbll.GetModel(int.Parse(smallClassID));

            if (model != null)
            {
                if (model.IsLock)
                {
                    returnData = "board_state_img_lock";
                }
                else
                {
                    TopicBll tcbll = new TopicBll();
                    object obj = null;
                    // Only DBType "1" and "2" build a query; they differ in quoted 'd' and false
                    // versus unquoted d and 0. For any other value obj stays null and the board
                    // reads as "board_state_img_old". A datediff by day equal to 0 picks a last
                    // reply on the current calendar day, with DateTime.Now inserted as text.
                    if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
                    {
                        obj = tcbll.Scalar("ID", "and SmallClassID=" + SafeID(smallClassID) + " and datediff('d',LastReplyTime,'" + System.DateTime.Now + "')=0  and isDeleting=false");
                    }
                    else if (DotConfig.GetAppSettingsValue("DBType").Trim() == "2")
                    {
                        obj = tcbll.Scalar("ID", "and SmallClassID=" + SafeID(smallClassID) + " and datediff(d,LastReplyTime,'" + System.DateTime.Now + "')=0  and isDeleting=0");
                    }
                    if (obj != null)
                    {
                        returnData = "board_state_img_new";
                    }
                    else
                    {
                        returnData = "board_state_img_old";
                    }
                }
            }
            return returnData;
        }
        /// <summary>
        /// 获得社区主题总数
        /// </summary>
        public static int GetBoardTopicCount(string smallClassID)
        {
            if (!CacheUtil.IsExist("DotBBS_BoardTopicCount_SC_" + smallClassID) || CacheUtil.Read("DotBBS_BoardTopicCount_SC_" + smallClassID) == null)
            {
                // The count is stored as a string with expiry value 3600 and parsed with int.Parse
                // on read. A null read gives 0.
                CacheUtil.Insert("DotBBS_BoardTopicCount_SC_" + smallClassID, GetBoardTopicCountFromDB(smallClassID).ToString(), 3600);
            }

            if (CacheUtil.Read("DotBBS_BoardTopicCount_SC_" + smallClassID) != null)
            {
                return int.Parse((CacheUtil.Read("DotBBS_BoardTopicCount_SC_" + smallClassID)).ToString());
            }
            return 0;

        }
        private static int GetBoardTopicCountFromDB(string smallClassID)
        {
            int returnData = 0;

            TopicBll tbll = new TopicBll();
            // A non-numeric ID becomes 0 through SafeID, so the query still runs, for
            // SmallClassID=0. With no isDeleting filter, flagged topics are counted too.
            object obj = tbll.Scalar("count(0)", "and SmallClassID=" + SafeID(smallClassID));
            if (obj != null)
            {
                returnData = int.Parse(obj.ToString());
            }
            return returnData;
        }

        /// <summary>
        /// 获得社区回复总数
        /// </summary>
        public static int GetBoardReplyCount(string smallClassID)
        {
            if (!CacheUtil.IsExist("DotBBS_BoardReplyCount_SC_" + smallClassID) || CacheUtil.Read("DotBBS_BoardReplyCount_SC_" + smallClassID) == null)
            {
                CacheUtil.Insert("DotBBS_BoardReplyCount_SC_" + smallClassID, GetBoardReplyCountFromDB(smallClassID).ToString(), 3600);
            }

            if (CacheUtil.Read("DotBBS_BoardReplyCount_SC_" + smallClassID) != null)
            {
                return int.Parse((CacheUtil.Read("DotBBS_BoardReplyCount_SC_" + smallClassID)).ToString());
            }
            return 0;
        }
        private static int GetBoardReplyCountFromDB(string smallClassID)
        {
            int returnData = 0;
            ReplyBll rbll = new ReplyBll();
            // Counts replies whose tid belongs to any DotTopic row of the board, through a
            // subquery.
            object obj = rbll.Scalar("count(0)", "and tid in (select ID from DotTopic where SmallClassID=" + SafeID(smallClassID) + ")");
            if (obj != null)
            {
                returnData = int.Parse(obj.ToString());
            }
            return returnData;
        }

        /// <summary>
        /// 获得社区版主
        /// </summary>
        public static string GetBoardMaster(string smallClassID)
        {
            if (!CacheUtil.IsExist("DotBBS_BoardMaster_SC_" + smallClassID) || CacheUtil.Read("DotBBS_BoardMaster_SC_" + smallClassID) == null)
            {
                // Cached with DotConstType.EXPIRATION_DAY. Update removes this key when the board
                // row changes.
                CacheUtil.Insert("DotBBS_BoardMaster_SC_" + smallClassID, GetBoardMasterFromDB(smallClassID), DotConstType.EXPIRATION_DAY);
            }

            if (CacheUtil.Read("DotBBS_BoardMaster_SC_" + smallClassID) != null)
            {
                return (CacheUtil.Read("DotBBS_BoardMaster_SC_" + smallClassID)).ToString();
            }
            return "&nbsp;";
        }
        private static string GetBoardMasterFromDB(string smallClassID)
        {
            string returnData = "";
            SmallClassDal sdal = new SmallClassDal();
            // Masters come from the board's own BoardMasters column as a comma-separated list of
            // names.
            string bms = (sdal.Scalar("BoardMasters", "and SmallClassID=" + SafeID(smallClassID))).ToString().Trim();
            if (bms != "")
            {
                // With a comma appended, "a,b" splits into "a", "b" and an empty entry. Blank
                // entries are skipped, so each non-blank name gives one link from
                // UrlTrans.DotTrans, and the trailing comma is trimmed below.
                bms += ",";

                string[] str = bms.Split(',');

                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i].Trim() != "")
                    {
                        
                            returnData = returnData + "<a href=\"" + UrlTrans.DotTrans("user", str[i].Trim(), "", "") + "\" style=\"color:#333333;\" target=\"_blank\">" + str[i].Trim() + "</a>,";
                        
                    }
                }
            }
            if ((returnData.Length) > 0)
            {
                returnData = returnData.Substring(0, returnData.Length - 1);
            }

            return returnData;
        }

        /// <summary>
        /// 获得社区最后热议
        /// </summary>
        public static string GetBoardLastPost(string smallClassID)
        {
            if (!CacheUtil.IsExist("DotBBS_BoardLastPost_SC_" + smallClassID) || CacheUtil.Read("DotBBS_BoardLastPost_SC_" + smallClassID) == null)
            {
                CacheUtil.Insert("DotBBS_BoardLastPost_SC_" + smallClassID, GetBoardLastPostFromDB(smallClassID), DotConstType.EXPIRATION_TEENMIN);
            }

            if (CacheUtil.Read("DotBBS_BoardLastPost_SC_" + smallClassID) != null)
            {
                return (CacheUtil.Read("DotBBS_BoardLastPost_SC_" + smallClassID)).ToString();
            }

            return "&nbsp;";

        }

        private static string GetBoardLastPostFromDB(string smallClassID)
        {
            string returnData = "";

            Topic m = new Topic();
            TopicBll tbll = new TopicBll();

            // For DBType "1" or "2", the newest non-deleted topic by ID is fetched. For any other
            // value, m keeps the Topic created above, which is not null, so the markup is built
            // from that object's initial field values.
            if (DotConfig.GetAppSettingsValue("DBType").Trim() == "1")
            {
                m = tbll.GetModel("1", "and SmallClassID=" + SafeID(smallClassID) + " and isDeleting=false order by ID desc");
            }
            else if (DotConfig.GetAppSettingsValue("DBType").Trim() == "2")
            {
                m = tbll.GetModel("1", "and SmallClassID=" + SafeID(smallClassID) + " and isDeleting=0 order by ID desc");
            }

            if (m != null)
            {
                string lastPostUserID = m.UserID;
                // The value "no" marks absent reply data. The author and the encoded title are
                // kept unless a reply user and a non-blank cleaned reply exist. The reply text is
                // UBB-decoded, stripped of icons and HTML, then passed to CommUtil.GetSpeStr with
                // 12 and true.
                if (m.LastReplyUserID != "no")
                {
                    lastPostUserID = m.LastReplyUserID;
                }

                string lastPostContent = HttpUtility.HtmlEncode(m.Title);
                if (m.LastReplyContent != "no")
                {
                    string lastReplyContent = CommUtil.GetSpeStr(CommUtil.NoHTML(UBB.NoIcon(UBB.CharDecode(m.LastReplyContent))), 12, true);
                    if (lastReplyContent.Trim() != "")
                    {
                        lastPostContent = lastReplyContent;
                    }
              

                }


                if (m != null)
                {
                    // Topic and user links come from UrlTrans.DotTrans. The "yyyy/MM/dd" format
                    // zero-pads month and day, and "/" is replaced by the current culture's date
                    // separator.
                    returnData = "<a href=\"" + UrlTrans.DotTrans("topic", m.ID.ToString(), "", "") + "\" target=\"_blank\">" + lastPostContent + "</a> <br/><span class=\"style11\"><a href=\"" + UrlTrans.DotTrans("user", lastPostUserID, "", "") + "\" style=\"color:#666666;\" target=\"_blank\">" + lastPostUserID + "</a></span> <span class=\"style12\">[" + m.LastReplyTime.ToString("yyyy/MM/dd") + "]</span>";
                }
            }



            return returnData;
        }

        #endregion
    }
}
