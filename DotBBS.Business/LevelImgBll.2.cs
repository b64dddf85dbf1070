/*
 * Passes level image records between callers and the data layer without caching, and converts list
 * queries from the first table of a DataSet into typed lists. GetLevelImg maps a member score to
 * an image: it loads every record and tests each ScoreArea range in list order.
 */
using System;
using System.Collections.Generic;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    /// <summary>
    /// 等级图片业务层
    /// </summary>
    public class LevelImgBll
    {
        private LevelImgDal dal = new LevelImgDal();

        /// <summary>
        /// 等级图片，构造函数
        /// </summary>
        public LevelImgBll() { }


        /// <summary>
        /// 判断一个指定条件的记录是否已经存在
        /// </summary>
        /// <param name="where">待判断的条件</param>
        /// <returns>是否存在</returns>
        public bool Exists(string where)
        {
            return dal.Exists(where);
        }


        /// <summary>
        /// 增加一条记录
        /// </summary>
        /// <param name="model">实例</param>
        public void Add(LevelImg model)
        {
            dal.Add(model);
        }


        /// <summary>
        /// 修改一条记录
        /// </summary>
        /// <param name="model">模型实例</param>
        /// <param name="where">where条件</param>
        public void Update(LevelImg model, string where)
        {
            dal.Update(model,where);
        }


        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(string where)
        {
            dal.Delete(where);
        }


        /// <summary>
        /// 根据条件获取一个实例
        /// </summary>
        /// <param name="where">条件语句</param>
        /// <returns>一个实例</returns>
        public LevelImg GetModel(string where)
        {
            return dal.GetModel(where);
        }


        /// <summary>
        /// 根据条件获取记录列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>列表</returns>
        public IList<LevelImg> GetList(string strWhere)
        {

            // Only the first table of the returned DataSet is converted; DotConvert maps its rows
            // onto LevelImg objects.
            return DotConvert.DataTableToList<LevelImg>(dal.GetList(strWhere).Tables[0]);
        }

        #region 以下是扩展方法

        /// <summary>
        /// 根据会员积分返回等级图片
        /// </summary>
        /// <param name="Score">积分成绩</param>
        /// <returns>等级图片</returns>
        public static string GetLevelImg(int Score)
        {
            string Img = "";
           
            // The full list is loaded again on every call, because an empty condition is passed
            // and nothing here caches the result.
            IList<LevelImg> list = new LevelImgBll().GetList("");
            
            if (list != null && list.Count > 0)
            {
                foreach (LevelImg img in list)
                {
                    string area = img.ScoreArea;
                    // The dash index must be greater than zero, so a range needs at least one
                    // character before the dash. Areas without a dash, or starting with one, are
                    // skipped, and both parts must parse as integers.
                    if (area.IndexOf("-") > 0)
                    {
                        int ScoreBegin = (Convert.ToInt32(area.Split('-')[0]));
                        int ScoreEnd = (Convert.ToInt32(area.Split('-')[1]));
                        // The lower bound is inclusive and the upper bound exclusive. With area
                        // "100-200", a score of 100 or 199 matches and 200 does not. The first
                        // matching record wins, and an empty string is returned when none match.
                        if (ScoreBegin <= Score && ScoreEnd > Score)
                        {
                            Img = img.Img;
                            break;
                        }
                    }
                }
            }
            return Img;
        }

        #endregion
	}
}
