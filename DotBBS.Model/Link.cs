/*
 * Holds one link entry with its text, logo, target address, site description and review and
 * front-page flags. Each property is a plain get and set over its own field, so new instances
 * start with null strings, false flags and DateTime.MinValue.
 */
using System;

namespace DotBBS.Model
{
	/// <summary>
	/// 链接
	/// </summary>
	public class Link
	{
		private int _id;						/// 编号
		private string _type;					/// 类型
		private string _ltext;					/// 链接文字
		private string _pic;					/// 链接LOGO
		private string _url;					/// 链接地址
		private DateTime _updatetime;			/// 更新时间
		private string _webinfo;			/// 网站介绍
		/// <summary>
		/// IsPass and IsIndex are independent booleans; nothing here stops an unreviewed link from
		/// also having IsIndex set, so any such rule lives with the caller.
		/// </summary>
		private bool _ispass;			/// 是否通过审核
		private bool _isindex;			/// 是否首页显示
		public int ID
		{
			set{_id=value;}
			get{return _id;}
		}
		public string Type
		{
			set{_type=value;}
			get{return _type;}
		}
		public string LText
		{
			set{_ltext=value;}
			get{return _ltext;}
		}
		public string Pic
		{
			set{_pic=value;}
			get{return _pic;}
		}
		public string Url
		{
			set{_url=value;}
			get{return _url;}
		}
		public DateTime UpdateTime
		{
			set{_updatetime=value;}
			get{return _updatetime;}
		}
		public string WebInfo
		{
			set{_webinfo=value;}
			get{return _webinfo;}
		}
		public bool IsPass
		{
			set{_ispass=value;}
			get{return _ispass;}
		}
		public bool IsIndex
		{
			set{_isindex=value;}
			get{return _isindex;}
		}
	}
}
