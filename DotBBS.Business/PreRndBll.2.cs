/*
 * Holds the random settings for each install in one cached record and applies them on first run.
 * ExePreUpdate checks the IsFirst flag. It then saves a new record with a random cookie prefix, a
 * random start value and IsFirst cleared. Finally it issues a password update with an empty
 * condition, setting the default password encrypted with that same start value.
 */
using System.Collections.Generic;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    /// <summary>
    /// 系统设置第一次运行时要注册的业务层
    /// </summary>
    public class PreRndBll
    {
        /// <summary>
        /// 系统设置，构造函数
        /// </summary>
        public PreRndBll() { }


        /// <summary>
        /// 修改预更新参数
        /// </summary>
        /// <param name="model">设置的类实例</param>
        public static void Update(PreRnd model)
        {
            new PreRndDal().Update(model);

            CacheUtil.Remove("DotBBS_PreRnd");
        }


        /// <summary>
        /// 获取预更新参数
        /// </summary>
        /// <returns></returns>
        public static PreRnd GetModel()
        {
            if (!CacheUtil.IsExist("DotBBS_PreRnd"))
            {
                CacheUtil.Insert("DotBBS_PreRnd", new PreRndDal().GetModel(), 864000);
            }

            return CacheUtil.Read("DotBBS_PreRnd") as PreRnd;
        }


        /// <summary>
        /// 执行第一次安装的预更新
        /// </summary>
        public static void ExePreUpdate()
        {
            if (GetModel().IsFirst)
            {
                PreRnd m = new PreRnd();
                m.IsFirst = false;
                m.CookiePre = CommUtil.GenRndString(6);
                int rndStart = int.Parse(CommUtil.GenRndNum(1));
                m.SafeStart =rndStart;
                // IsFirst is saved as false before the password reset, so later calls skip this
                // block. Update also clears the cached record so GetModel reloads it.
                Update(m);

                //重置所有用户为默认密码
                UserBll ubll = new UserBll();
                ubll.Update("UserPass|'"+CommUtil.DotEnCrypt("000000",rndStart)+"'", "");
            }
        }
    }
}
