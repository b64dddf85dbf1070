/*
 * Holds one user category: a numeric ucID, its name and an IsDefault flag, each a plain get and
 * set over its own field.
 */
namespace DotBBS.Model
{
	/// <summary>
	/// DotBBS分类表
	/// </summary>
	public class UserClass
	{
		private int _ucid;				/// 编号
		private string _ucname;			/// 分类名称
		private bool _isdefault;		/// 是否为用户的默认分类
		public int ucID
		{
			set{_ucid=value;}
			get{return _ucid;}
		}
		public string ucName
		{
			set{_ucname=value;}
			get{return _ucname;}
		}
		public bool IsDefault
		{
			set{_isdefault=value;}
			get{return _isdefault;}
		}
	}
}
