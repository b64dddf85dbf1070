/*
 * Keeps the single PreRnd settings record cached under DotBBS_PreRnd, filling the cache on read
 * and clearing it on update. ExePreUpdate uses it on first run to set random values and rewrite
 * stored passwords.
 */
using System.Collections.Generic;


using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    public class PreRndBll
    {
        /// <summary>
        /// 更新预设
        /// </summary>
        public static void Update(PreRnd model)
        {
            PreRndDal dal = new PreRndDal();
            dal.Update(model);

            CacheUtil.Remove("DotBBS_PreRnd");
        }
        /// <summary>
        /// 获得预设
        /// </summary>
        public static PreRnd GetModel()
        {
            if (!CacheUtil.IsExist("DotBBS_PreRnd"))
            {
                CacheUtil.Insert("DotBBS_PreRnd", new PreRndDal().GetModel(), DotConstType.EXPIRATION);
            }

            //从Cache里取数据。
            return CacheUtil.Read("DotBBS_PreRnd") as PreRnd;
        }
        /// <summary>
        /// 程序初次运行时，进行预设的封装处理
        /// </summary>
        public static void ExePreUpdate()
        {
            if (GetModel().IsFirst)
            {
                PreRnd m = new PreRnd();
                m.IsFirst = false;  //设为非初始状态
                m.CookiePre = CommUtil.GenRndString(6);
                // The same number is stored as SafeStart and used as the key for the password
                // encryption below.
                int rndStart = int.Parse(CommUtil.GenRndNum(1));
                m.SafeStart = rndStart;

                // Update clears the cached record, so the next GetModel reads IsFirst as false and
                // this block does not run again.
                Update(m);

                UserBll ubll = new UserBll();
                // An empty condition is passed, so the fixed default password, encrypted with
                // rndStart, is written without row filtering.
                ubll.Update("UserPass|'" + CommUtil.DotEnCrypt("000000", rndStart) + "'", "");
            }

        }
    }
}
