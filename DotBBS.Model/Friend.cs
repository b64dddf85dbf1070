/*
 * Holds one friend record: an integer ID, the user's ID, the friend's user ID and the time it was
 * added, each exposed as a get/set property over its own private field.
 */
using System;

namespace DotBBS.Model
{
	/// <summary>
	/// 好友
	/// </summary>
	public class Friend
	{
		private int _id;			/// 编号
		private string _userid;			/// 用户ID
		private string _frienduser;			/// 好友用户ID
		private DateTime _addtime;			/// 添加时间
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
		public string FriendUser
		{
			set{_frienduser=value;}
			get{return _frienduser;}
		}
		public DateTime AddTime
		{
			set{_addtime=value;}
			get{return _addtime;}
		}
	}
}
