using System.Collections.Generic;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    /// <summary>
    /// 用户等级业务层
    /// </summary>
    public class UserClassBll
    {
        private UserClassDal dal = new UserClassDal();

        /// <summary>
        /// 用户操作，构造函数
        /// </summary>
        public UserClassBll() { }


        /// <summary>
        /// 增加一个新的用户信息
        /// </summary>
        /// <param name="model">用户的类实例</param>
        public void Add(UserClass model)
        {
            dal.Add(model);
        }


        /// <summary>
        /// 修改一个新的用户信息
        /// </summary>
        /// <param name="model">用户的类实例</param>
        public void Update(UserClass model)
        {
            dal.Update(model);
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
        public UserClass GetModel(int ID)
        {
            return dal.GetModel(ID);
        }


        /// <summary>
        /// 根据条件获取记录列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>列表</returns>
        public IList<UserClass> GetList(string strWhere)
        {
            return DotConvert.DataTableToList<UserClass>(dal.GetList(strWhere).Tables[0]);
        }
    }
}
