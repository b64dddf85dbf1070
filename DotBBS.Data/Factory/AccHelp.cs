/*
 * AccHelp runs SQL text against a Jet OLE DB database and returns the results as a DataTable,
 * DataSet, scalar, row count, string list or one page of rows. Each call opens its own connection
 * from GetConnString and disposes it when the call ends, so calls share no open state. The only
 * shared state is bShowSql, which is read once per instance. Failures are rethrown as a plain
 * Exception whose message is prefixed with the SQL text when ShowSql is on. That new exception
 * keeps only the message and not the original exception.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
using DotBBS.Common;

namespace DotBBS.Data.Factory
{
    public class AccHelp : IDBHelp
    {
        /// <summary>
        /// Read when the instance is built. A ShowSql value other than empty text or "true"/"false"
        /// makes Convert.ToBoolean throw, so construction fails.
        /// </summary>
        private bool bShowSql = IsShowSql();

        private static bool IsShowSql()
        {
            bool bIsShowSql = false;
            // An empty or absent setting leaves SQL text out of error messages.
            if (DotConfig.GetAppSettingsValue("ShowSql") != "")
            {
                bIsShowSql = Convert.ToBoolean(DotConfig.GetAppSettingsValue("ShowSql"));
            }
            return bIsShowSql;
        }


        #region IDBHelp 成员

        public DataTable GetDataTable(string commandText)
        {
            try
            {
                // The connection is disposed when the method leaves this block, whether it returns
                // the filled table or throws.
                using (OleDbConnection conn = new OleDbConnection(GetConnString()))
                {
                    conn.Open();
                    OleDbDataAdapter da = new OleDbDataAdapter(commandText, conn);
                    DataTable table = new DataTable();
                    da.Fill(table);
                    return table;
                }
            }
            catch (Exception ex)
            {
                string strException = "";
                if (bShowSql)
                {
                    strException = commandText;
                }
                throw new Exception(strException + " " + ex.Message);
            }
        }

        public DataSet GetDataSet(string commandText)
        {
            try
            {
                DataSet data = new DataSet();
                // A failure inside GetDataTable is already wrapped once, and this catch wraps it
                // again.
                data.Tables.Add(GetDataTable(commandText));
                return data;
            }
            catch (Exception ex)
            {
                string strException = "";
                if (bShowSql)
                {
                    strException = commandText;
                }
                throw new Exception(strException + " " + ex.Message);
            }
        }

        public string GetConnString()
        {
            // The database file path is the result of CommUtil.GetAppPath(1) followed directly by
            // the AccConnString setting, with no separator added here.
            return "provider=Microsoft.jet.OLEDB.4.0;data Source=" + CommUtil.GetAppPath(1) + DotConfig.GetConnString("AccConnString");
        }

        // binds values to the parameters @p0, @p1 ... of the command (null as empty text)
        private static void AddValues(OleDbCommand cmd, object[] values)
        {
            // OLE DB binds parameters by position, so value i must match the i-th parameter in the
            // command text, whatever it is named.
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? "");
            }
        }

        public object ExecuteScalar(string commandText, params object[] values)
        {
            try
            {
                using (OleDbConnection conn = new OleDbConnection(GetConnString()))
                {
                    conn.Open();
                    OleDbCommand cmd = new OleDbCommand(commandText, conn);
                    AddValues(cmd, values);
                    return cmd.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                string strException = "";
                if (bShowSql)
                {
                    strException = commandText;
                }
                throw new Exception(strException + " " + ex.Message);
            }
        }

        public int ExecuteNonQuery(string commandText, params object[] values)
        {
            try
            {
                using (OleDbConnection conn = new OleDbConnection(GetConnString()))
                {
                    conn.Open();
                    OleDbCommand cmd = new OleDbCommand(commandText, conn);
                    AddValues(cmd, values);
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (InvalidOperationException ex1)
            {
                string strException = "";
                if (bShowSql)
                {
                    strException = commandText;
                }
                throw new Exception(strException + " " + ex1.Message);
            }
            catch (OleDbException ex2)
            {
                string strException = "";
                if (bShowSql)
                {
                    strException = commandText;
                }
                throw new Exception(strException + " " + ex2.Message);
            }
        }

        public bool IsExists(string commandText, params object[] values)
        {
            bool bIsExists = false;
            try
            {
                object Obj = ExecuteScalar(commandText, values);
                // Any non-null result whose text is not "0" counts as existing. For example, a
                // count of 3 gives true. A DBNull result has empty text and also gives true.
                if ((Obj != null) && (Obj.ToString() != "0"))
                {
                    bIsExists = true;
                }
            }
            catch (Exception ex)
            {
                string strException = "";
                if (bShowSql)
                {
                    strException = commandText;
                }
                throw new Exception(strException + " " + ex.Message);
            }
            return bIsExists;
        }

        public int GetRecordCount(string commandText)
        {
            object Obj = ExecuteScalar(commandText);
            if (Obj != null)
            {
                // A null result, meaning no rows, gives 0. A result whose text is not an integer
                // makes int.Parse throw.
                return int.Parse(Obj.ToString());
            }
            return 0;
        }

        public IList<string> GetList(string commandText)
        {
            DataTable dataTable = GetDataTable(commandText);
            List<string> list = new List<string>();
            if (dataTable != null)
            {
                if (dataTable.Rows.Count > 0)
                {
                    // Only the first row is read. Each of its columns becomes one string, so an
                    // empty result gives an empty list.
                    for (int i = 0; i < dataTable.Rows[0].ItemArray.Length; i++)
                    {
                        list.Add(dataTable.Rows[0].ItemArray.GetValue(i).ToString());
                    }
                }
                return list;
            }
            return null;
        }

        public DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string tableName, string conditions, string orderField, bool isDesc)
        {
            string pageCmdText = "";
            try
            {
                int totalRecord = 0;
                // Every conditions string is appended after "where 1 > 0", so it must begin with a
                // connective such as "and". Empty text means no filter.
                object obj = ExecuteScalar("select count(1) from " + tableName + " where 1 > 0 " + conditions);
                if (obj != null)
                {
                    totalRecord = int.Parse(obj.ToString());
                }
                // Example: 23 records with pageSize 10 gives a last page of 3 rows and 3 pages. 20
                // records gives a last page of 10 rows and 2 pages. A pageSize of 0 throws
                // DivideByZeroException, which the catch below wraps.
                int lastPageRecordCount = totalRecord % pageSize == 0 ? pageSize : totalRecord % pageSize;
                string order = "";
                string orderReverse = "";
                if (isDesc)
                {
                    order = "desc";
                    orderReverse = "asc";
                }
                else
                {
                    order = "asc";
                    orderReverse = "desc";
                }
                int totalPage = totalRecord % pageSize == 0 ? (totalRecord / pageSize) : totalRecord / pageSize + 1;
                //pageIndex 第一页时
                if (pageIndex <= 1)
                {
                    // Page 1 and any index below it take the first pageSize rows in the requested
                    // order.
                    pageCmdText = "select top " + pageSize + " " + fields + " from " + tableName + " where 1 > 0 " + conditions + " order by " + orderField + " " + order;

                }
                //pageIndex 最后一页时
                else if (pageIndex >= totalPage)
                {
                    // Any index at or past the last page returns the last page. It takes the final
                    // lastPageRecordCount rows in reverse order, then sorts them back. With 0
                    // records, totalPage is 0, so any pageIndex above 1 lands here.
                    pageCmdText = "select * from (select top " + lastPageRecordCount + " " + fields + " from " + tableName + " where 1 > 0 " + conditions + " order by " + orderField + " " + orderReverse + ")table1 order by " + orderField + " " + order;

                }
                else //中间页
                {
                    // Example: page 2 of 23 rows with size 10 first takes the top 20 rows. From
                    // those it takes the top 10 in reverse order (rows 11–20) and re-sorts them
                    // forward. This relies on orderField giving a stable order.
                    pageCmdText = "select * from (select top " + pageSize + " * from (select top " + (pageIndex) * pageSize + " " + fields + " from " + tableName + " where 1 > 0 " + conditions + " order by " + orderField + " " + order + ")table1 order by " + orderField + " " + orderReverse + ")table2 order by " + orderField + " " + order;
                }
                return GetDataTable(pageCmdText);
            }
            catch (Exception ex)
            {
                string strException = "";
                if (bShowSql)
                {
                    // pageCmdText is still empty if the count query failed, so the message then
                    // holds no SQL.
                    strException = pageCmdText;
                }
                throw new Exception(strException + " " + ex.Message);
            }
        }

        public DataTable GetMPageDataTable(int pageIndex, int pageSize, string fields, string tableName, string conditions, string orderField, bool isDesc)
        {
            if (pageIndex < 1)
            {
                // A pageIndex below 1 is clamped to 1, so the method returns the first page.
                pageIndex = 1;
            }
            //取前 pageIndex * pageSize 条, 只填充最后一页
            string pageCmdText = "select top " + pageIndex * pageSize + " " + fields + " from " + tableName + " where 1 > 0 " + conditions + " order by " + orderField + " " + (isDesc ? "desc" : "asc");
            try
            {
                using (OleDbConnection conn = new OleDbConnection(GetConnString()))
                {
                    conn.Open();
                    OleDbDataAdapter da = new OleDbDataAdapter(pageCmdText, conn);
                    DataTable table = new DataTable();
                    // The query returns every row up to the end of the requested page, and Fill
                    // skips the earlier pages on the client. Example: pageIndex 3 with size 10
                    // selects the top 30 rows and keeps rows 21–30. A page past the end gives an
                    // empty table.
                    da.Fill((pageIndex - 1) * pageSize, pageSize, table);
                    return table;
                }
            }
            catch (Exception ex)
            {
                string strException = "";
                if (bShowSql)
                {
                    strException = pageCmdText;
                }
                throw new Exception(strException + " " + ex.Message);
            }
        }
        #endregion
    }
}
