/*
 * Lets callers work with UserClassItem models instead of raw data. Most methods pass straight
 * through to the private dal instance, and GetList maps the first table of the returned DataSet
 * into a typed list through DotConvert. GetClassItemName builds on GetList: it loads every item
 * and returns the name of the first one whose uiArea range covers the score.
 */
using System;
using System.Collections.Generic;
using DotBBS.Common;
using DotBBS.Model;
using DotBBS.Data;

namespace DotBBS.Business
{
	/// <summary>
	/// 业务逻辑类UserClassItemBll 的摘要说明。
	/// </summary>
	public class UserClassItemBll
	{
		private readonly DotBBS.Data.UserClassItemDal dal=new DotBBS.Data.UserClassItemDal();
        /// <summary>
        /// 判断是否存在记录
        /// </summary>
		public bool Exists(string name)
		{
			return dal.Exists(name);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.UserClassItem model)
		{
			dal.Add(model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.UserClassItem model)
		{
			dal.Update(model);
		}
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int ID)
        {
            dal.Delete(ID);
        }
        public void DeleteByUcID(int ucID)
        {
            dal.DeleteByUcID(ucID);
        }
        /// <summary>
        /// 实体化数据
        /// </summary>
		public DotBBS.Model.UserClassItem GetModel(int ID)
		{
			 return dal.GetModel(ID);
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public IList<DotBBS.Model.UserClassItem> GetList(string strWhere)
		{
            // Only the first table of the DataSet is mapped, and columns are matched to
            // UserClassItem members by name, ignoring case.
            return DotConvert.DataTableToList<DotBBS.Model.UserClassItem>(dal.GetList(strWhere).Tables[0]);			
		}

        /// <summary>
        /// 取得用户等级名称
        /// </summary>
        public static string GetClassItemName(int Score)
        {
            string classItemName="";
            // The empty filter reads every item on each call, and nothing is kept between calls.
            IList<UserClassItem> classItems = new UserClassItemBll().GetList("");
            if (classItems != null && classItems.Count > 0)
            {
                foreach (UserClassItem ci in classItems)
                {
                    string area=ci.uiArea;
                    // The dash must come after the first character, so an area such as "-5", or
                    // one with no dash, is skipped; non-numeric parts such as "a-b" make
                    // Convert.ToInt32 throw.
                    if (area.IndexOf("-") > 0)
                    {
                        int start = Convert.ToInt32(area.Split('-')[0]);
                        int end = Convert.ToInt32(area.Split('-')[1]);
                        // The lower bound is inclusive and the upper bound is exclusive: with
                        // "100-200", a score of 100 matches and 200 does not. The first match in
                        // list order wins, and with no match the empty string is returned.
                        if (start <= Score && end > Score)
                        {
                            classItemName = ci.uiName;
                            break;
                         }
                    }                  
                }
            }
            return classItemName;

        }
	}
}
