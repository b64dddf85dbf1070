/*
 * Passes UserClass reads and writes by ID straight to one UserClassDal instance with no caching,
 * so every call reaches the database. GetList converts the first table of the returned DataSet
 * into typed objects.
 */
using System.Collections.Generic;
using System.Collections;


using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    public class UserClassBll
    {
        private DotBBS.Data.UserClassDal dal = new DotBBS.Data.UserClassDal();
        public UserClassBll()
        { }
        #region 原子方法

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(UserClass model)
        {

            dal.Add(model);

        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(UserClass model)
        {

            dal.Update(model);

        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int ID)
        {

            dal.Delete(ID);

        }

        /// <summary>
        /// 得到一个实体类
        /// </summary>
        public UserClass GetModel(int ID)
        {

            return dal.GetModel(ID);

        }

        /// <summary>
        /// 得到数据列表
        /// </summary>
        public IList<UserClass> GetList(string strWhere)
        {
            // The condition string is passed through unchanged, and only the first table of the
            // DataSet is read.
            return DotConvert.DataTableToList<UserClass>(dal.GetList(strWhere).Tables[0]);
     
        }




        #endregion

    }
}
