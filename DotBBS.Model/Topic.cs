/*
 * Holds one forum topic as a mutable object: who posted it and where, its text, moderation state
 * (lock, pin level, best and worse marks, pending best or delete), posting options, author rank
 * snapshots and a summary of the latest reply. Each property reads and writes its own private
 * field with no checks or side effects, so related values are not kept in step by this class. New
 * instances start with zero ids, null strings, false flags and DateTime.MinValue times.
 */
using System;

namespace DotBBS.Model
{
	/// <summary>
	/// 帖子数据默认实例
	/// </summary>
	public class Topic
	{
		private int _id;						/// 帖子编号
		private string _userID;					/// 发帖人用户ID
		private int _bigClassID;				/// 大分类编号
		private int _smallClassID;				/// 小分类编号
		private string _title;					/// 标题
		private string _content;				/// 内容
		private bool _isLocked;					/// 是否锁定(不可跟帖)
		private int _topType;					/// 置顶类型(0:"未置顶"; 1:"分类置顶"; 2:"固顶"; 3:"总固顶")
		private bool _isBest;					/// 是否精华
		private DateTime _addTime;				/// 发表时间
		private int _viewCount;					/// 回帖数
		private bool _isBesting;				/// 是否正被转为精华
		private bool _isDeleting;				/// 是否正被删除
		private bool _isWorse;					/// 是否被评为最差(广播或者删贴时要重新设置)
		private bool _isGuest;					/// 是否使用游客身份发帖
		private bool _isHide;					/// 是否匿名
		private bool _isHideAddon;				/// 是否隐藏自定义后续
		private bool _isReplyInMail;			/// 跟帖是否需要邮件通知(当群发此值为true且本帖被跟贴, 就会向发起人发一封通知邮件)
		private bool _isScoreRank;				/// 是否用积分排行
		private int _scoreRank;					/// 作者积分排行
		private bool _isMoneyRank;				/// 是否用家底排行
		private int _moneyRank;					/// 作者家底排行
		private int _lastReplyID;				/// 最后跟贴的Topic的ID
		private string _lastReplyUserID;		/// 最后发言的用户ID
		private DateTime _lastReplyTime;		/// 最后发言的时间
		private string _lastReplyContent;		/// 最后发言的内容
		private DateTime _updateTime;			/// 更新时间
		public int ID
		{
			set{ _id=value;}
			get{return _id;}
		}		
		public string UserID
		{
			set{ _userID=value;}
			get{return _userID;}
		}
		public int BigClassID
		{
			set{ _bigClassID=value;}
			get{return _bigClassID;}
		}
		public int SmallClassID
		{
			set{ _smallClassID=value;}
			get{return _smallClassID;}
		}
		public string Title
		{
			set{ _title=value;}
			get{return _title;}
		}
		public string Content
		{
			set{ _content=value;}
			get{return _content;}
		}
		public bool IsLocked
		{
			set{ _isLocked=value;}
			get{return _isLocked;}
		}
		/// <summary>
		/// Only 0 to 3 carry a meaning, but the setter accepts any int, so an out-of-range value
		/// such as 5 is stored and returned unchanged.
		/// </summary>
		public int TopType
		{
			set{ _topType=value;}
			get{return _topType;}
		}
		public bool IsBest
		{
			set{ _isBest=value;}
			get{return _isBest;}
		}
		public DateTime AddTime
		{
			set{ _addTime=value;}
			get{return _addTime;}
		}
		public int ViewCount
		{
			set{ _viewCount=value;}
			get{return _viewCount;}
		}
		/// <summary>
		/// These in-progress flags are separate from IsBest; setting IsBesting leaves IsBest
		/// untouched, so keeping them consistent is up to the caller.
		/// </summary>
		public bool IsBesting
		{
			set{ _isBesting=value;}
			get{return _isBesting;}
		}
		public bool IsDeleting
		{
			set{ _isDeleting=value;}
			get{return _isDeleting;}
		}
		public bool IsWorse
		{
			set{ _isWorse=value;}
			get{return _isWorse;}
		}
		public bool IsGuest
		{
			set{ _isGuest=value;}
			get{return _isGuest;}
		}
		public bool IsHide
		{
			set{ _isHide=value;}
			get{return _isHide;}
		}
		public bool IsHideAddon
		{
			set{ _isHideAddon=value;}
			get{return _isHideAddon;}
		}
		public bool IsReplyInMail
		{
			set{ _isReplyInMail=value;}
			get{return _isReplyInMail;}
		}
		public bool IsScoreRank
		{
			set{ _isScoreRank=value;}
			get{return _isScoreRank;}
		}
		/// <summary>
		/// ScoreRank keeps its stored number even when IsScoreRank is false; the two are not linked
		/// here, so a reader should check the flag before using the rank.
		/// </summary>
		public int ScoreRank
		{
			set{ _scoreRank=value;}
			get{return _scoreRank;}
		}
		public bool IsMoneyRank
		{
			set{ _isMoneyRank=value;}
			get{return _isMoneyRank;}
		}
		public int MoneyRank
		{
			set{ _moneyRank=value;}
			get{return _moneyRank;}
		}
		/// <summary>
		/// The four LastReply properties are set independently, so a caller recording a new latest
		/// reply should update all of them together.
		/// </summary>
		public int LastReplyID
		{
			set{ _lastReplyID=value;}
			get{return _lastReplyID;}
		}
		public string LastReplyUserID
		{
			set{ _lastReplyUserID=value;}
			get{return _lastReplyUserID;}
		}
		public DateTime LastReplyTime
		{
			set{ _lastReplyTime=value;}
			get{return _lastReplyTime;}
		}
		public string LastReplyContent
		{
			set{ _lastReplyContent=value;}
			get{return _lastReplyContent;}
		}
		public DateTime UpdateTime
		{
			set{ _updateTime=value;}
			get{return _updateTime;}
		}
	}
}
