/*
 * Holds one board under a top-level category as plain get/set properties. BigClassID links it to a
 * BigClass by that class's BigClassID; the example fills it from the newest category's ID. Nothing
 * here checks that link, the position, the lock flag or the comma-separated moderator list.
 */
namespace DotBBS.Model
{
	/// <summary>
	/// 帖子子类
	/// </summary>
	public class SmallClass
	{
		private int _smallclassid;		/// 小分类编号
		private int _bigclassid;		/// 大分类编号
		private string _smallclassname;	/// 小分类名称
		private int _smallclasspos;		/// 小分类位置
		private string _info;			/// 备注
		private bool _isshow;			/// 是否显示
		private bool _islock;			/// 是否锁定(不可发布回复)
		private string _boardmasters;			/// 版主列表(用户ID,逗号分隔)
		public int SmallClassID
		{
			set{_smallclassid=value;}
			get{return _smallclassid;}
		}
		public int BigClassID
		{
			set{_bigclassid=value;}
			get{return _bigclassid;}
		}
		public string SmallClassName
		{
			set{_smallclassname=value;}
			get{return _smallclassname;}
		}
		public int SmallClassPos
		{
			set{_smallclasspos=value;}
			get{return _smallclasspos;}
		}
		public string Info
		{
			set{_info=value;}
			get{return _info;}
		}
		public bool IsShow
		{
			set{_isshow=value;}
			get{return _isshow;}
		}
		public bool IsLock
		{
			set{_islock=value;}
			get{return _islock;}
		}
		public string BoardMasters
		{
			set{_boardmasters=value;}
			get{return _boardmasters;}
		}
	}
}
