/*
 * Holds one user level's name, score range and image as plain properties, with no checks.
 */
using System;

namespace DotBBS.Model
{
	/// <summary>
	/// 等级图片
	/// </summary>
	public class LevelImg
	{
		private int _id;			/// 编号
		private string _levelname;			/// 等级名称
		private string _scorearea;			/// 积分范围(最小值-最大值)
		private string _img;			/// 图片地址
		public int ID
		{
			set{_id=value;}
			get{return _id;}
		}
		public string LevelName
		{
			set{_levelname=value;}
			get{return _levelname;}
		}
		/// <summary>
		/// Stays text; nothing here parses the bounds or checks their order.
		/// </summary>
		public string ScoreArea
		{
			set{_scorearea=value;}
			get{return _scorearea;}
		}
		public string Img
		{
			set{_img=value;}
			get{return _img;}
		}
	}
}
