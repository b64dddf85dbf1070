/*
 * Forwards user record operations to one UserDal instance. Only Update(fieldValues, where) clears
 * cached board master entries, whose keys match the prefix followed by an optional digit. GetList
 * returns null when the data layer yields no DataSet. The static helpers turn a user-type code
 * into a display label, or into a score-based level name for ordinary members.
 */
using System.Collections;
using System.Collections.Generic;
using DotBBS.Common;
using DotBBS.Model;
using DotBBS.Data;

namespace DotBBS.Business
{
	/// <summary>
	/// 业务逻辑类UserBll 的摘要说明。
	/// </summary>
	public class UserBll
	{
		/// <summary>
		/// Every method of this instance shares this single data object.
		/// </summary>
		private readonly DotBBS.Data.UserDal dal=new DotBBS.Data.UserDal();
        /// <summary>
        /// 判断是否存在记录
        /// </summary>
		public bool Exists(string strWhere)
		{
			return dal.Exists(strWhere);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(DotBBS.Model.User model)
		{
			dal.Add(model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(DotBBS.Model.User model)
		{
			dal.Update(model);
		}
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(DotBBS.Model.User model, string where)
        {
            dal.Update(model, where);
        }
		/// <summary>
		/// 更新记录
		/// </summary>
		public void Update(string fieldValues, string where)
		{
			dal.Update(fieldValues,where);
            // This raw-field update can change roles or names shown as board masters, so those
            // cached entries are cleared after the write.
            CacheUtil.RemoveByRegexp("DotBBS_BoardMaster_SC_\\d?");
		}
        /// <summary>
        /// 删除数据
        /// </summary>
        public void Delete(int ID)
        {
            dal.Delete(ID);
        }
        /// <summary>
        /// 批量删除数据
        /// </summary>
        public void Delete(string where)
        {
            dal.Delete(where);
        }

        /// <summary>
        /// 获得对象实体
        /// </summary>
		public DotBBS.Model.User GetModel(int ID)
		{
			return dal.GetModel(ID);
		}
        /// <summary>
        /// 获取对象实体 
        /// </summary>
        public DotBBS.Model.User GetModel(string where)
        {
            return dal.GetModel(where);
        }
        /// <summary>
        /// 取得字段值
        /// </summary>
        public IList<string> GetFieldValues(string fields, string where)
        {
            return dal.GetFieldValues(fields, where);
        }
        public IList<string> GetFieldValues(string topNum, string fields, string where)
        {
            return dal.GetFieldValues(topNum, fields, where);
        }
        /// <summary>
        /// 取得单个字段值 
        /// </summary>
        public object Scalar(string field, string where)
        {
            return dal.Scalar(field, where);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public IList<DotBBS.Model.User> GetList(string fields, string where)
		{
            // The data layer is queried once to test for null and again to read the rows. A null
            // DataSet yields null instead of an exception.
            if (dal.GetList(fields, where) != null)
            {
                return DotConvert.DataTableToList<DotBBS.Model.User>(dal.GetList(fields, where).Tables[0]);
            }
            else
            {
                return null;
            }
		}
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            return dal.GetPageList<T>(pageIndex, pageSize, fields, conditions, orderField, isDesc);
        }
        /// <summary>
        /// Uses the data layer's GetMPageList with the same paging arguments as GetPageList.
        /// </summary>
        public IList<T> GetMPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            return dal.GetMPageList<T>(pageIndex, pageSize, fields, conditions, orderField, isDesc);
        }
        /// <summary>
        /// 获取系统用户总数 
        /// </summary>
        public int GetCount(string period)
        {
            int sum=0;
            // The condition is always empty, so every UID is counted. A null result gives 0.
            object obj = Scalar("Count(UID)", "");
            if (obj != null)
            {
                sum = int.Parse(obj.ToString());
            }
            return sum;
        }
        /// <summary>
        /// 获得用户类型显示用户类别
        /// </summary>
        public static string GetUserType(string userType)
        {
          
            string result = "";

            // Unlisted codes, including "", fall through and return "".
            switch (userType)
            {
                case "User":
                    result = "网站会员";
                    break;
                case "Master":
                    result = "版块管理员";
                    break;
                case "AreaMaster":
                    result = "版块区管理员";
                    break;
                case "BBSMaster":
                    result = "论坛管理员";
                    break;
                case "SysMaster":
                    result = "系统管理员";
                    break;
                    
            }
            return result;
        }
        /// <summary>
        /// 获取用户等级名称
        /// </summary>
        public static string GetUserLevelName(string UserType,int Score)
        {
            string result = "";
            // Empty and "User" types get a level name from their score through the level table.
            // Every other type gets its role label, so an unknown code yields "".
            if (UserType == "" || UserType == "User")
            {
                result = UserClassItemBll.GetClassItemName(Score);
            }
            else
            {
                result=GetUserType(UserType);
            }
            return result;
        }
	}
}
