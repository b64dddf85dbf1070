/*
 * Tracks the highest number of users online at once. GetModel caches the stored record under
 * DotBBS_MaxOnline with lifetime 300, Update writes a record and clears that entry, and CountMax
 * compares the current count of online rows against the stored maximum.
 */
using System;
using DotBBS.Common;
using DotBBS.Model;
using DotBBS.Data;


namespace DotBBS.Business
{
    public class MaxOnlineBll
    {
        private readonly MaxOnlineDal dal = new MaxOnlineDal();
        public MaxOnlineBll()
        { }

        #region 成员方法
        public void Update(MaxOnline model)
        {
            dal.Update(model);
            CacheUtil.Remove("DotBBS_MaxOnline");
        }

        public MaxOnline GetModel()
        {
            if (!CacheUtil.IsExist("DotBBS_MaxOnline"))
            {
                CacheUtil.Insert("DotBBS_MaxOnline", dal.GetModel(), 300);
            }
            return CacheUtil.Read("DotBBS_MaxOnline") as MaxOnline;


        }





        public void CountMax()
        {
            int onlineCount = new OnlineBll().GetRecordCount("");
            MaxOnline m = GetModel();
            if (m != null)
            {
                // Only a strictly higher count is saved. With a stored maximum of 40, 41 online
                // users trigger an update and 40 do not.
                if (m.MaxNum < onlineCount)
                {
                    MaxOnline newModel = new MaxOnline();
                    newModel.MaxNum = onlineCount;
                    newModel.AddTime = DateTime.Now;
                    Update(newModel);
                }
            }



        }
        #endregion







    }


}
