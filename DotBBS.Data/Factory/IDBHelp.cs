/*
 * IDBHelp is the contract that a data helper such as AccHelp fulfils. It covers raw queries,
 * parameterised scalar and non-query commands, existence and count checks, a first-row string
 * list, and two ways of fetching a page of rows for the same arguments.
 */
using System.Collections.Generic;
using System.Data;

namespace DotBBS.Data.Factory
{
    public interface IDBHelp
    {
        DataTable GetDataTable(string commandText);
        DataSet GetDataSet(string commandText);

        string GetConnString();

        // values: the parameters @p0, @p1 ... that the command text names, in that order (null as empty text)
        object ExecuteScalar(string commandText, params object[] values);

        int ExecuteNonQuery(string commandText, params object[] values);

        bool IsExists(string commandText, params object[] values);

        int GetRecordCount(string commandText);
        IList<string> GetList(string commandText);

        /// <summary>
        /// Both paging methods take the same arguments. conditions is appended to a where clause.
        /// </summary>
        DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string tableName, string conditions, string orderField, bool isDesc);

        DataTable GetMPageDataTable(int pageIndex, int pageSize, string fields, string tableName, string conditions, string orderField, bool isDesc);
    }
}
