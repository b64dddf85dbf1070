using System.Collections.Generic;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    /// <summary>
    /// 用户操作业务层
    /// </summary>
    public class UserBll
    {
        private UserDal dal = new UserDal();
        /// <summary>
        /// 用户操作，构造函数
        /// </summary>
        public UserBll() { }

        /// <summary>
        /// 判断一个指定条件的用户记录是否已经存在
        /// </summary>
        /// <param name="strWhere">待判断的条件</param>
        /// <returns>是否存在</returns>
        public bool Exists(string strWhere)
        {
            return dal.Exists(strWhere);
        }


        /// <summary>
        /// 增加一个新的用户信息
        /// </summary>
        /// <param name="model">用户的类实例</param>
        public void Add(User model)
        {
            dal.Add(model);
        }


        /// <summary>
        /// 修改一个新的用户信息
        /// </summary>
        /// <param name="model">用户的类实例</param>
        public void Update(User  model)
        {
            dal.Update(model);
        }


        /// <summary>
        /// 修改一个新的用户信息
        /// </summary>
        /// <param name="model">用户的类实例</param>
        public void Update(User model, string where)
        {
            dal.Update(model,where);
        }


        /// <summary>
        /// 修改一个用户信息
        /// </summary>
        /// <param name="fieldValues">字段值</param>
        /// <param name="where">条件语句</param>
        public void Update(string fieldValues,string where)
        {
           dal.Update(fieldValues,where);
           CacheUtil.RemoveByRegexp("DotBBS_BoardMaster_SC_\\d?");
        }


        /// <summary>
        /// 删除一个用户
        /// </summary>
        /// <param name="ID">用户ID</param>
        public void Delete(int ID)
        {
            dal.Delete(ID);
        }


        /// <summary>
        /// 根据ID返回一个用户实例
        /// </summary>
        /// <param name="ID">用户ID</param>
        /// <returns>用户模型实例，如果不存在则返回空</returns>
        public User  GetModel (int ID)
        {
            return dal.GetModel(ID);
        }


        /// <summary>
        /// 根据用户的条件得到一个用户实例
        /// </summary>
        /// <param name="where">条件语句</param>
        /// <returns>用户模型实例，如果不存在则返回空</returns>
        public User GetModel(string where)
        {

            return dal.GetModel(where);
        }

        
        /// <summary>
        /// 以一个用户的特定字段集合以泛型列表的形式返回例表
        /// </summary>
        /// <param name="field">待获取的字段</param>
        /// <param name="where">条件语句</param>
        /// <returns>泛型列表</returns>
        public IList<string> GetFieldValues(string fields, string where)
        {
            return dal.GetFieldValues(fields,where);
        }


        /// <summary>
        /// 以一个用户的特定字段以泛型列表的形式返回例表
        /// </summary>
        /// <param name="topNum">取出的条数</param>
        /// <param name="field">待获取的字段</param>
        /// <param name="where">条件语句</param>
        /// <returns>泛型列表</returns>
        public IList<string> GetFieldValues(string topNum,string fields, string where)
        {
            return dal.GetFieldValues(topNum,fields, where);
        }


        /// <summary>
        /// 获取一个对于用户存储过程，参数@Fields存储字段集合或聚合函数名，@Conditions存储条件语句
        /// </summary>
        /// <param name="field">字段或聚合函数</param>
        /// <param name="where">条件语句</param>
        /// <returns>结果</returns>
        public object Scalar(string field, string where)
        {
            return dal.Scalar(field, where);
        }


        /// <summary>
        /// 根据条件获取记录列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>列表</returns>
        public IList<User> GetList(string fields, string where)
        {
            if(dal.GetList(fields,where) !=null)
            {
               return DotConvert.DataTableToList<User>(dal.GetList(fields,where).Tables[0]);
            }
            else
            {
               return null;
            }
        }
        
        /// <summary>
        /// 以一个用户的特定字段以泛型列表的形式返回例表
        /// </summary>
        /// <param name="pageIndex">页索引</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="field">列名</param>
        /// <param name="where">条件语句</param>
        /// <returns>一个泛型列表</returns>
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            return dal.GetPageList<T>(pageIndex, pageSize, fields, conditions,orderField, isDesc);
        }


        /// <summary>
        /// 获取用户数
        /// </summary>
        public int GetCount(string period)
        {
            int res = 0;

            object obj = Scalar("Count(UID)", "");
            if (obj != null)
            {
                res = int.Parse(obj.ToString());
            }

            return res;
        }


        /// <summary>
        /// 获取用户组说明
        /// </summary>
        /// <param name="userType"></param>
        /// <returns></returns>
        public static string GetUserType(string userType)
        {
            string userGpTxt = "";

            switch (userType)
            {
                case "User": userGpTxt = "网站会员"; break;
                case "Master": userGpTxt = "版块管理员"; break;
                case "AreaMaster": userGpTxt = "版块区管理员"; break;
                case "BBSMaster": userGpTxt = "论坛管理员"; break;
                case "SysMaster": userGpTxt = "系统管理员"; break;
            }

            return userGpTxt;
        }


        /// <summary>
        /// 获取用户等级名称
        /// </summary>
        /// <param name="UserType"></param>
        /// <returns></returns>
        public static string GetUserLevelName(string UserType, int Score)
        {
            string UserLevelName = "";

            if (UserType == "" || UserType == "User")
            {
                UserLevelName = UserClassItemBll.GetClassItemName(Score);
            }
            else
            {
                UserLevelName = GetUserType(UserType);
            }
            return UserLevelName;
        }
    }
}
