/*
 * Holds one top-level forum category as plain get/set properties over private fields. Nothing is
 * validated, so the position, visibility flag and moderator list are kept exactly as assigned.
 */
namespace DotBBS.Model
{
	/// <summary>
	/// 帖子主分类
	/// </summary>
	public class BigClass
	{
		private int _bigclassid;		/// 大分类编号
		private string _bigclassname;	/// 大分类名称
		private int _bigclasspos;		/// 大分类位置
		private string _info;			/// 备注
		private bool _isshow;			/// 是否显示
		private string _boardmasters;			/// 版主列表(用户ID,逗号分隔)
		public int BigClassID
		{
			set{ _bigclassid=value;}
			get{return _bigclassid;}
		}
		public string BigClassName
		{
			set{ _bigclassname=value;}
			get{return _bigclassname;}
		}
		public int BigClassPos
		{
			set{ _bigclasspos=value;}
			get{return _bigclasspos;}
		}
		public string Info
		{
			set{ _info=value;}
			get{return _info;}
		}
		public bool IsShow
		{
			set{ _isshow=value;}
			get{return _isshow;}
		}
		/// <summary>
		/// The moderator list stays one raw string; nothing here splits, trims or checks it.
		/// </summary>
		public string BoardMasters
		{
			set{_boardmasters=value;}
			get{return _boardmasters;}
		}
	}
}
