/*
 * Holds one message between users: sender, recipient list, title, body, send time and read and
 * deleted flags. Each property stores and returns its value unchanged, with no checks.
 */
using System;

namespace DotBBS.Model
{
	/// <summary>
	/// Message
	/// </summary>
	public class Mail
	{
		private int _mailID;				/// 消息(电子邮件)ID
		private string _toUser;				/// 收件人"User001, User002..."每个用户以","隔开
		private string _fromUser;			/// 发信人(只允许一人)
		private string _title;				/// 标题
		private string _content;			/// 消息内容
		private DateTime _addTime;			/// 发信时间
		private bool _isRead;				/// 是否已读
		private bool _isDelete;				/// 是否被目标用户删除
		public int MailID
		{
			set{_mailID=value;}
			get{return _mailID;}
		}
		/// <summary>
		/// The setter keeps the recipient list exactly as given; no splitting, trimming or
		/// duplicate removal happens here.
		/// </summary>
		public string ToUser
		{
			set{_toUser=value;}
			get{return _toUser;}
		}
		public string FromUser
		{
			set{_fromUser=value;}
			get{return _fromUser;}
		}
		public string Title
		{
			set{_title=value;}
			get{return _title;}
		}
		public string Content
		{
			set{_content=value;}
			get{return _content;}
		}
		public DateTime AddTime
		{
			set{_addTime=value;}
			get{return _addTime;}
		}
		public bool IsRead
		{
			set{_isRead=value;}
			get{return _isRead;}
		}
		public bool IsDelete
		{
			set{_isDelete=value;}
			get{return _isDelete;}
		}
	}
}
