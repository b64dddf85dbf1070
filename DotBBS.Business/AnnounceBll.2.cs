using System.Collections.Generic;
using DotBBS.Model;
using DotBBS.Data;
using DotBBS.Common;

namespace DotBBS.Business
{
    /// <summary>
    /// 公告管理业务层
    /// </summary>
    public class AnnounceBll
    {
        private readonly AnnounceDal dal = new AnnounceDal();

        //公告，构造函数
        public AnnounceBll(){}


        /// <summary>
        /// 判断一个指定公告是否已经存在
        /// </summary>
        /// <param name="ID">待判断的ID</param>
        /// <returns>是否存在</returns>
        public bool Exists(int ID)
        {
            return dal.Exists(ID);
        }


        /// <summary>
        /// 判断一个指定标题的公告是否已经存在
        /// </summary>
        /// <param name="title">待判断的公告标题</param>
        /// <returns>是否存在</returns>
        public bool Exists(string title)
        {
            return dal.Exists(title);
        }


        /// <summary>
        /// 增加一个新的公告信息
        /// </summary>
        /// <param name="model">公告的类实例</param>
        public void Add(Announce model)
        {
            dal.Add(model);

            CacheUtil.Remove("DotBBS_Announce_3");
        }


        /// <summary>
        /// 修改一个公告信息
        /// </summary>
        /// <param name="model">公告模型实例</param>
        public void Update(Announce model)
        {
            dal.Update(model);

            CacheUtil.Remove("DotBBS_Announce_3");
        }

        
        /// <summary>
        /// 删除一个公告
        /// </summary>
        /// <param name="ID">公告ID</param>
        public void Delete(int ID)
        {
          dal.Delete(ID);

          CacheUtil.Remove("DotBBS_Announce_3");
        }


        /// <summary>
        /// 根据ID返回一个公告实例
        /// </summary>
        /// <param name="ID">公告ID</param>
        /// <returns>公告类实例，如果不存在则返回空</returns>
        public Announce GetModel (int ID)
        {
           return dal.GetModel(ID);
        }
        

        /// <summary>
        /// 根据条件获取记录列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <returns>列表</returns>
        public IList<Announce> GetList(string topNum,string where)
        {
            if (!CacheUtil.IsExist("DotBBS_Announce_3"))
            {
                CacheUtil.Insert("DotBBS_Announce_3", DotConvert.DataTableToList<Announce>(dal.GetList(topNum, where).Tables[0]), 864000);
            }

            return CacheUtil.Read("DotBBS_Announce_3") as IList<Announce>;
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
