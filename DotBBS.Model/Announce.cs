/*
 * Holds one announcement as plain get/set properties over private fields. Nothing is checked, so
 * any value, null included, is stored and returned exactly as assigned.
 */
using System;

namespace DotBBS.Model
{
	/// <summary>
	/// 公告
	/// </summary>
	public class Announce
	{
		private int _id;			/// 编号
		private string _title;			/// 标题
		private string _writer;			/// 发布人
		private string _content;			/// 内容
		private DateTime _updatetime;			/// 更新时间
		public int ID
		{
			set{_id=value;}
			get{return _id;}
		}
		public string Title
		{
			set{_title=value;}
			get{return _title;}
		}
		public string Writer
		{
			set{_writer=value;}
			get{return _writer;}
		}
		public string Content
		{
			set{_content=value;}
			get{return _content;}
		}
		public DateTime UpdateTime
		{
			set{_updatetime=value;}
			get{return _updatetime;}
		}
	}
}
