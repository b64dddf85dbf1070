using System.Collections.Generic;
using System.Data;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    /// <summary>
    /// 好友管理业务层
    /// </summary>
    public class FriendBll
    {
        private readonly FriendDal dal = new FriendDal();

        //好友管理构造函数
        public FriendBll() { }


        /// <summary>
        /// 判断一个指定条件的好友是否已经存在
        /// </summary>
        /// <param name="where">待判断的条件</param>
        /// <returns>是否存在</returns>
        public bool Exists(string where)
        {
            return dal.Exists(where);
        }


        /// <summary>
        /// 增加一个新的好友
        /// </summary>
        /// <param name="model">好友的类实例</param>
        public void Add(Friend model)
        {
            dal.Add(model);
        }


        /// <summary>
        /// 修改一个好友
        /// </summary>
        /// <param name="model">好友的类实例</param>
        public void Update(Friend model, string where)
        {
            dal.Update(model, where);
        }


        /// <summary>
        /// 修改一个好友
        /// </summary>
        /// <param name="fields">字段值语句</param>
        /// <param name="where">条件语句</param>
        public void Update(string fieldValues, string where)
        {
            dal.Update(fieldValues, where);
        }


        /// <summary>
        /// 删除一个好友
        /// </summary>
        /// <param name="where">条件语句</param>
        public void Delete(string where)
        {
            dal.Delete(where);
        }


        /// <summary>
        /// 根据条件返回一个好友实例
        /// </summary>
        /// <param name="where">条件语句</param>
        /// <returns>好友模型实例，如果不存在则返回空</returns>
        public Friend GetModel(string where)
        {
            return dal.GetModel(where);
        }


        /// <summary>
        /// 以一个好友的特定字段以泛型列表的形式返回例表
        /// </summary>
        /// <param name="field">待获取的字段</param>
        /// <param name="where">条件语句</param>
        /// <returns>泛型列表</returns>
        public IList<string> GetFieldValues(string fields, string where)
        {
            return dal.GetFieldValues(fields, where);
        }


        /// <summary>
        /// 获取数据库中一个DataTable
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        public DataTable GetDataTable(string fields, string where)
        {
            return dal.GetList(fields, where).Tables[0];
        }

        /// <summary>
        /// 查询数据库中有多少条记录
        /// </summary>
        /// <param name="where">条件语句</param>
        /// <returns>条数</returns>
        public int GetRecordCount(string where)
        {
            return dal.GetRecordCount(where);
        }


        /// <summary>
        /// 查询到的结果的DataTable,请记得用完后把它设置为空，以便垃圾回收
        /// </summary>
        /// <param name="pageSize">每页条数</param>
        /// <param name="pageIndex">页索引</param>
        /// <param name="fields">要显示的字段列表，可以用逗号隔开如：“ID,Sender,Title”，所有字段则用*</param>
        /// <param name="conditions">条件语句，如：“where name='SelneVex' and title='dotnet中国'”</param>
        /// <param name="orderField">用于排序的字段</param>
        /// <param name="isDesc">是否降序排序</param>
        /// <returns>一个泛型列表</returns>  
        public DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
            return dal.GetPageDataTable(pageIndex, pageSize, fields, conditions, orderField, isDesc);
        }

    }
}
