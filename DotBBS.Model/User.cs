/*
 * Holds one member account as a mutable object: profile details, login credentials and recovery
 * question, activation and lock state, login history, class memberships, points, money and
 * permission level. Each property is a plain read and write of its own private field, with no
 * validation, formatting or hashing, so whatever a caller sets is returned unchanged. A new
 * instance has null strings, zero numbers, false flags and DateTime.MinValue dates.
 */
using System;

namespace DotBBS.Model
{
	/// <summary>
	/// DotBBS用户默认实体
	/// </summary>
	public class User
	{
		private int _uid;				/// 编号
		private string _school;			/// 学校名称
		private string _pic;			/// 头像URL地址
		private DateTime _birthday;		/// 出生年月
		private string _homepage;		/// 主页
		private string _info;			/// 自我介绍
		private string _signater;		/// 签名档
		private string _address;		/// 地址
		private string _tel;			/// 电话
		private string _qq;				/// QQ
		private string _msn;			/// MSN
		private string _userid;			/// 用户名(ID)
		private string _question;		/// 忘记密码问题
		private string _answer;			/// 忘记密码答案
		private bool _ispassed;			/// 是否已激活
		private bool _islocked;			/// 是否冻结账户
		private DateTime _regdate;		/// 注册日期
		private DateTime _lastdate;		/// 最近登陆日期
		private string _lastip;			/// 最近登陆的IP
		private int _logtimes;			/// 登陆次数
		private string _bigclassids;	/// 大分类ID字符串
		private string _smallclassids;	/// 小分类ID字符串
		private string _userpass;		/// 密码(MD5加密后)
		private int _score;				/// 积分
		private int _dotmoney;			/// 家底
		private string _usertype;		/// 权限级别("User","SuperAdm..."等)
		private string _email;			/// Email(用来接收通知信件的邮箱)
		private string _nickname;		/// 昵称
		private string _realname;		/// 真实姓名
		private string _sex;			/// 性别
		private int _postcode;			/// 邮政编码
		private string _sysdotpass;		/// DotPass
		
		public string SysDotPass
		{
			set{_sysdotpass=value;}
			get{return _sysdotpass;}
		}
		
		public int UID
		{
			set{_uid=value;}
			get{return _uid;}
		}
		public string School
		{
			set{_school=value;}
			get{return _school;}
		}
		public string Pic
		{
			set{_pic=value;}
			get{return _pic;}
		}
		/// <summary>
		/// A DateTime cannot be null, so an unknown birthday shows up as DateTime.MinValue unless a
		/// caller sets another value.
		/// </summary>
		public DateTime Birthday
		{
			set{_birthday=value;}
			get{return _birthday;}
		}
		public string HomePage
		{
			set{_homepage=value;}
			get{return _homepage;}
		}
		public string Info
		{
			set{_info=value;}
			get{return _info;}
		}
		public string Signater
		{
			set{_signater=value;}
			get{return _signater;}
		}
		public string Address
		{
			set{_address=value;}
			get{return _address;}
		}
		public string Tel
		{
			set{_tel=value;}
			get{return _tel;}
		}
		public string QQ
		{
			set{_qq=value;}
			get{return _qq;}
		}
		public string MSN
		{
			set{_msn=value;}
			get{return _msn;}
		}
		public string UserID
		{
			set{_userid=value;}
			get{return _userid;}
		}
		public string Question
		{
			set{_question=value;}
			get{return _question;}
		}
		public string Answer
		{
			set{_answer=value;}
			get{return _answer;}
		}
		public bool IsPassed
		{
			set{_ispassed=value;}
			get{return _ispassed;}
		}
		public bool IsLocked
		{
			set{_islocked=value;}
			get{return _islocked;}
		}
		public DateTime RegDate
		{
			set{_regdate=value;}
			get{return _regdate;}
		}
		public DateTime LastDate
		{
			set{_lastdate=value;}
			get{return _lastdate;}
		}
		public string LastIP
		{
			set{_lastip=value;}
			get{return _lastip;}
		}
		public int Logtimes
		{
			set{_logtimes=value;}
			get{return _logtimes;}
		}
		/// <summary>
		/// Both id lists are kept as single strings and never parsed here, so their separator and
		/// format are fixed by the code that builds them.
		/// </summary>
		public string BigClassIDS
		{
			set{_bigclassids=value;}
			get{return _bigclassids;}
		}
		public string SmallClassIDS
		{
			set{_smallclassids=value;}
			get{return _smallclassids;}
		}
		/// <summary>
		/// The setter does not hash anything; it stores the string as given, so callers must pass
		/// the already hashed value.
		/// </summary>
		public string UserPass
		{
			set{_userpass=value;}
			get{return _userpass;}
		}
		public int Score
		{
			set{_score=value;}
			get{return _score;}
		}
		/// <summary>
		/// Score and DotMoney are plain ints with no lower bound, so subtracting past zero leaves a
		/// negative balance.
		/// </summary>
		public int DotMoney
		{
			set{_dotmoney=value;}
			get{return _dotmoney;}
		}
		/// <summary>
		/// UserType is free text rather than an enum, so any comparison depends on the exact
		/// spelling and case stored.
		/// </summary>
		public string UserType
		{
			set{_usertype=value;}
			get{return _usertype;}
		}
		public string EMail
		{
			set{_email=value;}
			get{return _email;}
		}
		public string NickName
		{
			set{_nickname=value;}
			get{return _nickname;}
		}
		public string RealName
		{
			set{_realname=value;}
			get{return _realname;}
		}
		public string Sex
		{
			set{_sex=value;}
			get{return _sex;}
		}
		/// <summary>
		/// Being an int, PostCode drops leading zeros: a code written 012345 is stored and returned
		/// as 12345.
		/// </summary>
		public int PostCode
		{
			set{_postcode=value;}
			get{return _postcode;}
		}
	}
}
