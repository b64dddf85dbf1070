/*
 * Records where one online user is and when they were last active, including the page type, class
 * numbers and return URL. Each property is a plain read and write of its field.
 */
using System;

namespace DotBBS.Model
{
	/// <summary>
	/// 在线用户默认实例
	/// </summary>
	public class Online
	{
		private string _userid;					/// 用户名
		private DateTime _lastActiveTime;		/// 最近活动时间
		private string _ip;						/// IP
		private string _locateType;				/// 用户所在项目页面类型(0:无; bbs:bbs页面; admin:admin管理页面; 其他:自定义值)
		private int _bigClassID;				/// 浏览页所在大分类编号(有些页面可能为0, 如:个人信息修改页面)
		private int _smallClassID;				/// 浏览页所在小分类编号(有些页面可能为0, 如:个人信息修改页面)
		private string _locateUrl;				/// 浏览页URL地址(用于离开页面时需要返回原来的位置, 如在修改个人信息页面时, 做操作前的URL需要用到这里保存的值)
		public string UserID
		{
			set{_userid=value;}
			get{return _userid;}
		}
		public DateTime LastActiveTime
		{
			set{_lastActiveTime=value;}
			get{return _lastActiveTime;}
		}
		public string IP
		{
			set{_ip=value;}
			get{return _ip;}
		}
		public string LocateType
		{
			set{_locateType=value;}
			get{return _locateType;}
		}
		/// <summary>
		/// Zero is both a meaningful class number here and the default for a new instance, so a
		/// zero cannot tell an unset location from a page with no class.
		/// </summary>
		public int BigClassID
		{
			set{_bigClassID=value;}
			get{return _bigClassID;}
		}
		public int SmallClassID
		{
			set{_smallClassID=value;}
			get{return _smallClassID;}
		}
		public string LocateUrl
		{
			set{_locateUrl=value;}
			get{return _locateUrl;}
		}
	}
}
