/*
 * Gathers the forum's site-wide settings into one mutable object: site identity, registration and
 * posting switches, point and money amounts for actions, upload limits, word filtering, URL
 * rewriting, skin and displayed-count bases. Every property is a direct read and write of its own
 * private field, with no validation, defaults or links between settings. A new instance therefore
 * holds null strings, false flags and zeros, and every value must be filled in by whatever loads
 * the settings.
 */
namespace DotBBS.Model
{
	/// <summary>
	/// 配置信息实例
	/// </summary>
	public class Config
	{
		private string _sitename;			/// 站点名称
		private string _disallowip;			/// IP黑名单
		private bool _isclosereg;			/// 是否关闭注册
		private bool _isclosebbs;			/// 是否关闭BBS
		private int _postpay;				/// 发帖支出
		private int _replypay;				/// 跟帖支出
		private int _goodpay;				/// 设置精华贴支出
		private int _delpost;				/// 删除帖子收回
		private int _delreply;				/// 删除回帖收回
		private int _cancelgood;			/// 取消精华贴收回
		private string _siteurl;			/// 站点URL地址
		private string _sitedescript;		/// 站点描述
		private string _sitekeywords;		/// 站点引擎关键字
		private string _filetype;			/// 允许上传的文件类型
		private int _filesize;				/// 允许上传的文件大小
		private string _filters;			/// 过滤关键词(可为空)
		private string _filterevent;		/// 针对过滤关键词的操作枚举(可为空)
		private string _badwords;			/// 替换文字可为空
		private int _onlineSep;				/// 在线列表刷新周期, 单位秒
		private string _logo;				/// LOGO文件地址
		private int _regPayScore;			/// 注册获得积分
		private int _regPayMoney;			/// 注册获得家底
		private int _loginPayScore;			/// 登陆获得积分
		private int _loginPayMoney;			/// 登陆获得家底
		private bool _isclosetopic;			/// 是否关闭发帖
		private bool _isclosepost;			/// 是否关闭回帖
		private bool _isurltrans;			/// 是否启用地址重写
		private bool _isshowrecentcount;			/// 是否显示最近统计
		private string _urltransext;			/// 地址重写扩展名
		private string _skinname;			/// 皮肤名称
		private string _titleext;			/// 标题后缀
		private int _topicnumbase;			/// 帖子数基数
		private int _replynumbase;			/// 回帖数基数
		private int _usernumbase;			/// 用户数基数

		/// <summary>
		/// The login and registration rewards are plain ints, so a negative value is stored as
		/// given; nothing here checks sign or range.
		/// </summary>
		public int LoginPayMoney
		{
			set{_loginPayMoney=value;}
			get{return _loginPayMoney;}
		}
		public int LoginPayScore
		{
			set{_loginPayScore=value;}
			get{return _loginPayScore;}
		}
		public int RegPayMoney
		{
			set{_regPayMoney=value;}
			get{return _regPayMoney;}
		}
		public int RegPayScore
		{
			set{_regPayScore=value;}
			get{return _regPayScore;}
		}
		public string Logo
		{
			set{_logo=value;}
			get{return _logo;}
		}
		/// <summary>
		/// Any int is accepted, so 0 or a negative period is stored unchanged, and guarding against
		/// that is left to whoever reads it.
		/// </summary>
		public int OnlineSep
		{
			set{_onlineSep=value;}
			get{return _onlineSep;}
		}
		public string SiteName
		{
			set{_sitename=value;}
			get{return _sitename;}
		}
		/// <summary>
		/// The blacklist is one string with no parsing here, so its separator and format are fixed
		/// by the code that fills and reads it.
		/// </summary>
		public string DisallowIP
		{
			set{_disallowip=value;}
			get{return _disallowip;}
		}
		public bool IsCloseReg
		{
			set{_isclosereg=value;}
			get{return _isclosereg;}
		}
		public bool IsCloseBBS
		{
			set{_isclosebbs=value;}
			get{return _isclosebbs;}
		}
		public int PostPay
		{
			set{_postpay=value;}
			get{return _postpay;}
		}
		public int ReplyPay
		{
			set{_replypay=value;}
			get{return _replypay;}
		}
		public int GoodPay
		{
			set{_goodpay=value;}
			get{return _goodpay;}
		}
		/// <summary>
		/// DelPost, DelReply and CancelGood are kept apart from PostPay, ReplyPay and GoodPay, so a
		/// reclaimed amount need not equal the amount paid.
		/// </summary>
		public int DelPost
		{
			set{_delpost=value;}
			get{return _delpost;}
		}
		public int DelReply
		{
			set{_delreply=value;}
			get{return _delreply;}
		}
		public int CancelGood
		{
			set{_cancelgood=value;}
			get{return _cancelgood;}
		}
		public string SiteUrl
		{
			set{_siteurl=value;}
			get{return _siteurl;}
		}
		public string SiteDescript
		{
			set{_sitedescript=value;}
			get{return _sitedescript;}
		}
		public string SiteKeyWords
		{
			set{_sitekeywords=value;}
			get{return _sitekeywords;}
		}
		public string FileType
		{
			set{_filetype=value;}
			get{return _filetype;}
		}
		public int FileSize
		{
			set{_filesize=value;}
			get{return _filesize;}
		}
		/// <summary>
		/// Although these three may be empty, the properties do not turn null into an empty string,
		/// so a reader can receive null.
		/// </summary>
		public string Filters
		{
			set{ _filters=value;}
			get{return _filters;}
		}
		public string FilterEvent
		{
			set{ _filterevent=value;}
			get{return _filterevent;}
		}
		public string BadWords
		{
			set{_badwords=value;}
			get{return _badwords;}
		}	
		public bool IsCloseTopic
		{
			set{_isclosetopic=value;}
			get{return _isclosetopic;}
		}
		public bool IsClosePost
		{
			set{_isclosepost=value;}
			get{return _isclosepost;}
		}
		public bool IsUrlTrans
		{
			set{_isurltrans=value;}
			get{return _isurltrans;}
		}
		public bool IsShowRecentCount
		{
			set{_isshowrecentcount=value;}
			get{return _isshowrecentcount;}
		}
		public string UrlTransExt
		{
			set{_urltransext=value;}
			get{return _urltransext;}
		}
		public string SkinName
		{
			set{_skinname=value;}
			get{return _skinname;}
		}
		public string TitleExt
		{
			set{_titleext=value;}
			get{return _titleext;}
		}
		/// <summary>
		/// The three base numbers are stored as given; this class does not add them to any count.
		/// </summary>
		public int TopicNumBase
		{
			set{_topicnumbase=value;}
			get{return _topicnumbase;}
		}
		public int ReplyNumBase
		{
			set{_replynumbase=value;}
			get{return _replynumbase;}
		}
		public int UserNumBase
		{
			set{_usernumbase=value;}
			get{return _usernumbase;}
		}
	}
}
