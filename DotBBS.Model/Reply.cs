using System;

namespace DotBBS.Model
{
	/// <summary>
	/// 跟贴数据默认实例
	/// </summary>
	public class Reply
	{
		public int ID;					// 编号(自增量)
		public int TID;					// 回帖所在帖子编号
		public string UserID;			// 发帖人用户ID
		public string Content;			// 内容
		public DateTime AddTime;		// 发表时间
		public string AddOn;			// 自定义后续
		public bool IsGuest;			// 是否使用游客身份发帖
		public bool IsHideAddOn;		// 是否隐藏后续
		public bool IsScoreRank;		// 是否让该作者用积分排行
		public int ScoreRank;			// 作者积分排行
		public bool IsMoneyRank;		// 是否让该作者用家底排行
		public int MoneyRank;			// 作者家底排行
		public DateTime UpdateTime;		// 更新时间
	}
}
