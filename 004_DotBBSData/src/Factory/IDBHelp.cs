using System.Collections.Generic;
using System.Data;

namespace DotBBS.Data.Factory
{
    public interface IDBHelp
    {
        DataTable GetDataTable(string commandText);
        DataSet GetDataSet(string commandText);

        string GetConnString();

        object ExecuteScalar(string commandText);

        int ExecuteNonQuery(string commandText);

        bool IsExists(string commandText);

        int GetRecordCount(string commandText);
        IList<string> GetList(string commandText);

        DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string tableName, string conditions, string orderField, bool isDesc);

        DataTable GetMPageDataTable(int pageIndex, int pageSize, string fields, string tableName, string conditions, string orderField, bool isDesc);
    }
}
