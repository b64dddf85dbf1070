/*
 * Offers pass-through data access for LevelImg rows, plus a static lookup that maps a score to an
 * image path. GetLevelImg loads every row through a fresh LevelImgBll. It then scans the ScoreArea
 * ranges in list order and returns the image of the first range that contains the score.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    public class LevelImgBll
    {
        #region 原子方法
        private LevelImgDal dal = new LevelImgDal();
        public LevelImgBll()
        { }
       

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string where)
        {
            return dal.Exists(where);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(LevelImg model)
        {
            dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(LevelImg model, string where)
        {

            dal.Update(model, where);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(string where)
        {

            dal.Delete( where);
        }

        /// <summary>
        /// 得到一个实体类
        /// </summary>
        public LevelImg GetModel(string where)
        {
            return dal.GetModel(where);
        }

        /// <summary>
        /// 得到数据列表
        /// </summary>
        public IList<LevelImg> GetList(string strWhere)
        {
            return DotConvert.DataTableToList<LevelImg>(dal.GetList(strWhere).Tables[0]);
        }
        #endregion


        /// <summary>
        /// 根据积分计算等级图片
        /// </summary>
        public static string GetLevelImg(int Score)
        {
            // Stays empty when no row matches, so callers get "" rather than null.
            string levelImg = "";    //排名头衔图片地址

            LevelImgBll imgBll = new LevelImgBll();
            // An empty condition is passed. GetList has no cache, so the full list is read from
            // the database on each lookup.
            IList<LevelImg> list = imgBll.GetList("");

            if (list != null && list.Count > 0)
            {
                string strScorearea;
                int minscores, maxscores;
                foreach (LevelImg img in list)
                { 
                   strScorearea=img.ScoreArea;
                   // Only an area with a dash after its first character is treated as a range;
                   // "100" or "-5" is skipped. Example: "100-500" gives min 100 and max 500, and
                   // scores 100, 300 and 500 all match because both ends are inclusive. A
                   // non-numeric part makes Convert.ToInt32 throw a FormatException.
                   if (strScorearea.IndexOf("-") > 0)
                   {
                       minscores = Convert.ToInt32(strScorearea.Split('-')[0]);
                       maxscores = Convert.ToInt32(strScorearea.Split('-')[1]);

                       if (minscores <= Score && maxscores >= Score)
                       {
                           levelImg = img.Img;
                           // Overlapping ranges are settled by list order: the first match wins.
                           break;
                       }
                   }
                }
            }

            return levelImg;
        }
    }
}
