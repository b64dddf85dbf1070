/*
 * Keeps the peak count of online users. The stored record is read through a cache entry, and
 * CountMax replaces it with a new record when the current count of online rows is higher.
 */
using System;
using DotBBS.Common;
using DotBBS.Model;
using DotBBS.Data;

namespace DotBBS.Business
{
	/// <summary>
	/// 业务逻辑类MaxOnlineBll 的摘要说明。
	/// </summary>
	public class MaxOnlineBll
	{
		private readonly DotBBS.Data.MaxOnlineDal dal=new DotBBS.Data.MaxOnlineDal();
        /// <summary>
        /// 修改在线数据
        /// </summary>
		public void Update(DotBBS.Model.MaxOnline model)
		{
			dal.Update(model);
            CacheUtil.Remove("DotBBS_MaxOnline");
		}
        /// <summary>
        /// 实体化
        /// </summary>
		public DotBBS.Model.MaxOnline GetModel()
		{
            //使用缓存
            if (!CacheUtil.IsExist("DotBBS_MaxOnline"))
            {
                // Cached with lifetime 300. Update removes the entry, so a new peak is read back
                // on the next call.
                CacheUtil.Insert("DotBBS_MaxOnline", dal.GetModel(), 300);
            }
            return CacheUtil.Read("DotBBS_MaxOnline") as MaxOnline;
		}
        /// <summary>
        /// 统计最大在线
        /// </summary>
        public void CountMax()
        {
            int onlineCount = new OnlineBll().GetRecordCount("");
            MaxOnline model = GetModel();
            // With no stored record nothing is written, so a peak is tracked only once a record
            // exists.
            if (model != null)
            {
                int oldMaxCount = model.MaxNum;
                if (oldMaxCount < onlineCount)
                {
                    MaxOnline newModel = new MaxOnline();
                    newModel.MaxNum =onlineCount;
                    newModel.AddTime = DateTime.Now;
                    this.Update(newModel);
                }
            }
        }
	}
}
