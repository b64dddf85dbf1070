using System.Collections.Generic;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    /// <summary>
    /// 友情链接业务层
    /// </summary>
    public class LinkBll
    {
        private readonly LinkDal dal = new LinkDal();

        //友情链接，构造函数
        public LinkBll(){}


        /// <summary>
        /// 判断一个指定友情链接是否已经存在
        /// </summary>
        /// <param name="ID">待判断的ID</param>
        /// <returns>是否存在</returns>
        public bool Exists(int ID)
        {
            return dal.Exists(ID);
        }


        /// <summary>
        /// 增加一个新的友情链接信息
        /// </summary>
        /// <param name="model">友情链接的类实例</param>
        public void Add(Link model)
        {
            dal.Add(model);

            CacheUtil.Remove("DotBBS_Link_20");
        }


        /// <summary>
        /// 修改一个友情链接信息
        /// </summary>
        /// <param name="model">友情链接模型实例</param>
        public void Update(Link model)
        {
            dal.Update(model);

            CacheUtil.Remove("DotBBS_Link_20");
        }

        
        /// <summary>
        /// 删除一个友情链接
        /// </summary>
        /// <param name="ID">友情链接ID</param>
        public void Delete(int ID)
        {
          dal.Delete(ID);

          CacheUtil.Remove("DotBBS_Link_20");
        }


        /// <summary>
        /// 根据ID返回一个友情链接实例
        /// </summary>
        /// <param name="ID">友情链接ID</param>
        /// <returns>友情链接类实例，如果不存在则返回空</returns>
        public Link GetModel (int ID)
        {
           return dal.GetModel(ID);
        }
        
        
        /// <summary>
        /// 根据条件获取记录列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>列表</returns>
        public IList<Link> GetList(string strWhere)
        {

            return DotConvert.DataTableToList<Link>(dal.GetList(strWhere).Tables[0]);
        }

        /// <summary>
        /// 根据条件获取记录列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>列表</returns>
        public IList<Link> GetList(string top,string strWhere)
        {
            if (!CacheUtil.IsExist("DotBBS_Link_20"))
            {
                CacheUtil.Insert("DotBBS_Link_20", DotConvert.DataTableToList<Link>(dal.GetList(top,strWhere).Tables[0]), DotConstType.EXPIRATION_DAY);
            }

            return CacheUtil.Read("DotBBS_Link_20") as IList<Link>;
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
