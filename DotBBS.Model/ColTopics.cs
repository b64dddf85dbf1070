/*
 * Records that a user saved a topic: UserID and TID hold the user and topic keys, stored as given
 * with no checks.
 */
using System;

namespace DotBBS.Model
{
	/// <summary>
	/// 收藏帖子
	/// </summary>
	public class ColTopics
	{
		private int _id;			/// 编号
		private string _userid;			/// 收藏人用户ID
		private int _tid;			/// 帖子编号
		private DateTime _addtime;			/// 收藏时间
		public int ID
		{
			set{_id=value;}
			get{return _id;}
		}
		public string UserID
		{
			set{_userid=value;}
			get{return _userid;}
		}
		public int TID
		{
			set{_tid=value;}
			get{return _tid;}
		}
		public DateTime AddTime
		{
			set{_addtime=value;}
			get{return _addtime;}
		}
	}
}
