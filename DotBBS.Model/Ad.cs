/*
 * Holds one advertisement record as a plain mutable object: each property reads and writes its own
 * private field with no checks. A new instance has null strings, ID 0 and UpdateTime at
 * DateTime.MinValue.
 */
using System;

namespace DotBBS.Model
{
	public class Ad
	{
		private int _id;					/// 编号
		private string _adname;				/// 广告名称
		private string _adtype;				/// 广告类型
		private string _adtext;				/// 广告文字
		private string _adpic;				/// 广告图片URL
		private string _adurl;				/// 广告链接URL
		private DateTime _updatetime;		/// 更新时间
		public int ID
		{
			set{_id=value;}
			get{return _id;}
		}
		public string AdName
		{
			set{_adname=value;}
			get{return _adname;}
		}
		/// <summary>
		/// ADType is spelled differently from the other properties, and code that binds by name
		/// must use this exact casing.
		/// </summary>
		public string ADType
		{
			set{_adtype=value;}
			get{return _adtype;}
		}
		public string AdText
		{
			set{_adtext=value;}
			get{return _adtext;}
		}
		public string AdPic
		{
			set{_adpic=value;}
			get{return _adpic;}
		}
		public string AdUrl
		{
			set{_adurl=value;}
			get{return _adurl;}
		}
		public DateTime UpdateTime
		{
			set{_updatetime=value;}
			get{return _updatetime;}
		}
	}
}
