/*
 * Holds one entry under a UserClass; its ucID links back to that category by number only, with no
 * object reference or check tying them together.
 */
namespace DotBBS.Model
{
	/// <summary>
	/// 分类表子项
	/// </summary>	
	public class UserClassItem
	{
		private int _uiid;		/// 编号
		private int _ucid;		/// 大分类编号
		private string _uiname;	/// 栏目名称
		private string _uiarea;	/// 栏目介绍
		public int uiID
		{
			set{_uiid=value;}
			get{return _uiid;}
		}
		public int ucID
		{
			set{_ucid=value;}
			get{return _ucid;}
		}
		public string uiName
		{
			set{_uiname=value;}
			get{return _uiname;}
		}
		public string uiArea
		{
			set{_uiarea=value;}
			get{return _uiarea;}
		}	
	}
}
