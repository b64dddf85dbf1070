/*
 * Wraps UserClassItemDal for the user level table and maps a score to a level name.
 * GetClassItemName reloads every level row on each call through a new instance. It reads each
 * uiArea as "begin-end" and returns the name of the first row whose half-open range holds the
 * score, or "" when none does.
 */
using System;
using System.Collections.Generic;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    /// <summary>
    /// 用户等级业务层
    /// </summary>
    public class UserClassItemBll
    {
        private UserClassItemDal dal = new UserClassItemDal();

        /// <summary>
        /// 用户操作，构造函数
        /// </summary>
        public UserClassItemBll() { }


        /// <summary>
        /// 判断一个指定名称的用户组是否已经存在
        /// </summary>
        /// <param name="name">待判断的用户组名称</param>
        /// <returns>是否存在</returns>
        public bool Exists(string name)
        {
            return dal.Exists(name);
        }


        /// <summary>
        /// 增加一个新的用户组
        /// </summary>
        /// <param name="model">用户的类实例</param>
        public void Add(UserClassItem model)
        {
            dal.Add(model);
        }


        /// <summary>
        /// 修改一个新的用户信息
        /// </summary>
        /// <param name="model">用户的类实例</param>
        public void Update(UserClassItem model)
        {
            dal.Update(model);
        }


        /// <summary>
        /// 删除一个用户
        /// </summary>
        /// <param name="ID">用户ID</param>
        public void Delete(int ID)
        {
            dal.Delete(ID);
        }


        /// <summary>
        /// 删除一个用户
        /// </summary>
        /// <param name="ID">用户ID</param>
        public void DeleteByUcID(int ucID)
        {
            // Removal goes by ucID rather than the row ID used by Delete.
            dal.DeleteByUcID(ucID);
        }
        

        /// <summary>
        /// 根据ID返回一个用户实例
        /// </summary>
        /// <param name="ID">用户ID</param>
        /// <returns>用户模型实例，如果不存在则返回空</returns>
        public UserClassItem  GetModel (int ID)
        {
            return dal.GetModel(ID);
        }

        /// <summary>
        /// 根据条件获取记录列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>列表</returns>
        public IList<UserClassItem> GetList(string strWhere)
        {

            // Only the first table is converted. An empty condition loads every level row.
            return DotConvert.DataTableToList<UserClassItem>(dal.GetList(strWhere).Tables[0]);
        }

        #region 以下是扩展方法

        /// <summary>
        /// 根据会员积分返回等级名称
        /// </summary>
        /// <param name="Score">积分成绩</param>
        /// <returns>等级名称</returns>
        public static string GetClassItemName(int Score)
        {
            string ClassName = "";
           
            // The table is read fresh on every call, so changes show at once, at the cost of one
            // query per lookup.
            IList<UserClassItem> classItems = new UserClassItemBll().GetList("");
            
            if (classItems != null && classItems.Count > 0)
            {
                foreach (UserClassItem ci in classItems)
                {
                    string area = ci.uiArea;
                    // IndexOf > 0 requires text before the first hyphen. A value starting with "-"
                    // or having no hyphen is skipped.
                    if (area.IndexOf("-") > 0)
                    {
                        int ScoreBegin = (Convert.ToInt32(area.Split('-')[0]));
                        int ScoreEnd = (Convert.ToInt32(area.Split('-')[1]));
                        // The range is half-open. With "100-200", a score of 150 or 100 matches,
                        // but 200 does not and falls to the next row. The first matching row in
                        // list order wins.
                        if (ScoreBegin <= Score && ScoreEnd > Score)
                        {
                            ClassName = ci.uiName;
                            break;
                        }
                    }
                }
            }
            // "" means no range matched or the table is empty.
            return ClassName;
        }

        #endregion
	}
}
