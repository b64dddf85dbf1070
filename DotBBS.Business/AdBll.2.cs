using System.Collections.Generic;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    /// <summary>
    /// 广告管理业务层
    /// </summary>
    public class AdBll
    {
        private readonly AdDal dal = new AdDal();

        //广告管理构造函数
        public AdBll(){}


        /// <summary>
        /// 判断一个指定广告是否已经存在
        /// </summary>
        /// <param name="ID">待判断的ID</param>
        /// <returns>是否存在</returns>
        public bool Exists(int ID)
        {
            return dal.Exists(ID);
        }


        /// <summary>
        /// 判断一个指定名称的广告是否已经存在
        /// </summary>
        /// <param name="name">待判断的广告名称</param>
        /// <returns>是否存在</returns>
        public bool Exists(string name)
        {
            return dal.Exists(name);
        }


        /// <summary>
        /// 增加一个新的广告信息
        /// </summary>
        /// <param name="model">广告的类实例</param>
        public void Add(Ad model)
        {
            dal.Add(model);
        }


        /// <summary>
        /// 修改一个广告信息
        /// </summary>
        /// <param name="model">广告模型实例</param>
        public void Update(Ad model)
        {
            dal.Update(model);
        }


        /// <summary>
        /// 删除一个广告
        /// </summary>
        /// <param name="ID">广告ID</param>
        public void Delete(int ID)
        {
          dal.Delete(ID);
        }


        /// <summary>
        /// 根据ID返回一个广告实例
        /// </summary>
        /// <param name="ID">广告ID</param>
        /// <returns>广告类实例，如果不存在则返回空</returns>
        public Ad GetModel (int ID)
        {
           return dal.GetModel(ID);
        }


        /// <summary>
        /// 根据广告的条件得到一个广告实例
        /// </summary>
        /// <param name="where">条件语句</param>
        /// <returns>广告类实例，如果不存在则返回空</returns>
        public Ad GetModel(string where)
        {
            return dal.GetModel(where);
        }

        
        /// <summary>
        /// 根据条件获取记录列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>列表</returns>
        public IList<Ad> GetList(string strWhere)
        {

            return DotConvert.DataTableToList<Ad>(dal.GetList(strWhere).Tables[0]);
        }


        /// <summary>
        /// 查询数据库中有多少条记录
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>条数</returns>
        public int GetRecordCount(string strWhere)
        {
            return dal.GetRecordCount(strWhere);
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
        public IList<T> GetPageList<T>(int pageIndex, int pageSize, string fields, string conditions, string orderField, bool isDesc)
        {
           return dal.GetPageList<T>(pageIndex, pageSize, fields, conditions,orderField, isDesc);
        }    
	}
}
