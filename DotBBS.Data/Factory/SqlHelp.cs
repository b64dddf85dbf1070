/*
 * Runs SQL Server queries and commands for the data layer, opening a new connection from the
 * SqlConnString setting on each round trip and closing it before returning. Reads come back as
 * disconnected DataTable or DataSet objects. IsExists and GetRecordCount build on ExecuteScalar,
 * while GetDataSet and GetList build on GetDataTable. Extra values are bound by position as @p0,
 * @p1 and so on, but table names, conditions and ordering for the two paging methods are pasted
 * into the SQL text. Failures in the query methods are rethrown as a plain Exception, prefixed
 * with the SQL only when ShowSql is on.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using DotBBS.Common;

namespace DotBBS.Data.Factory
{
    public class SqlHelp : IDBHelp
    {
        /// <summary>
        /// An empty ShowSql setting means off; any other value goes through Convert.ToBoolean, so
        /// text other than true or false (in any case) throws a FormatException.
        /// </summary>
        private static bool IsShowSql()
        {
            bool bResult = false;
            if (DotConfig.GetAppSettingsValue("ShowSql") != "")
            {
                bResult = Convert.ToBoolean(DotConfig.GetAppSettingsValue("ShowSql"));
            }
            return bResult;
        }

        /// <summary>
        /// Evaluated once per instance while the object is built, so a bad ShowSql value makes
        /// construction itself throw.
        /// </summary>
        private bool bShowSql = IsShowSql();

        /// <summary>
        /// 执行查询并返回 DataTable
        /// </summary>
        /// <param name="commandText">命令字符串</param>
        /// <returns>DataTable</returns>
        public DataTable GetDataTable(string commandText)
        {
            try
            {
                // The using block closes the connection on return, which leaves the result intact
                // because Fill has already copied every row into the DataTable.
                using (SqlConnection sqlConn = new SqlConnection(GetConnString()))
                {
                    sqlConn.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(commandText, sqlConn);
                    DataTable dt = new DataTable();
                    adapter.Fill(dt);
                    return dt;
                }
            }
            catch (Exception ex)
            {
                // The new message is the SQL text plus the driver's message when ShowSql is on,
                // otherwise a leading space plus the message; the original exception type and
                // stack trace are not carried over.
                string msg = "";
                if (bShowSql) { msg = commandText; }
                throw new Exception(msg + " " + ex.Message);
            }
        }

        /// <summary>
        /// 执行查询并返回 DataSet
        /// </summary>
        /// <param name="commandText">命令字符串</param>
        /// <returns>DataSet</returns>
        public DataSet GetDataSet(string commandText)
        {
            try
            {
                DataSet ds = new DataSet();
                // GetDataTable already wraps its own errors, so with ShowSql on a failure reads
                // "select x select x " followed by the driver's message, with the SQL appearing
                // twice.
                ds.Tables.Add(GetDataTable(commandText));
                return ds;
            }
            catch (Exception ex)
            {
                string msg = "";
                if (bShowSql) { msg = commandText; }
                throw new Exception(msg + " " + ex.Message);
            }
        }

        /// <summary>
        /// 获取数据库名和连接字符串地址
        /// </summary>
        public string GetConnString()
        {
            // Each query calls this afresh rather than keeping the string in a field.
            return DotConfig.GetConnString("SqlConnString");
        }

        // binds values to the parameters @p0, @p1 ... of the command (null as empty text)
        private static void AddValues(SqlCommand cmd, object[] values)
        {
            // With no extra arguments the params array is empty and nothing is bound; placeholders
            // match by position, e.g. values ("x", 5) bind @p0 = "x" and @p1 = 5.
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? "");
            }
        }

        /// <summary>
        /// 执行查询并返回首行首列
        /// </summary>
        /// <param name="commandText">命令字符串</param>
        /// <returns>object</returns>
        public object ExecuteScalar(string commandText, params object[] values)
        {
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(GetConnString()))
                {
                    sqlConn.Open();
                    SqlCommand cmd = new SqlCommand(commandText, sqlConn);
                    AddValues(cmd, values);
                    // Gives the first column of the first row; ADO.NET returns null when there is
                    // no row and DBNull.Value when that cell is NULL.
                    return cmd.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                string msg = "";
                if (bShowSql) { msg = commandText; }
                throw new Exception(msg + " " + ex.Message);
            }
        }

        /// <summary>
        /// 执行增删改命令
        /// </summary>
        /// <param name="commandText">命令字符串</param>
        /// <returns>int</returns>
        public int ExecuteNonQuery(string commandText, params object[] values)
        {
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(GetConnString()))
                {
                    sqlConn.Open();
                    SqlCommand cmd = new SqlCommand(commandText, sqlConn);
                    AddValues(cmd, values);
                    // The result is the number of rows affected, as reported by SQL Server.
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                string msg = "";
                if (bShowSql) { msg = commandText; }
                throw new Exception(msg + " " + ex.Message);
            }
        }

        /// <summary>
        /// 判断是否存在这样的记录
        /// </summary>
        /// <param name="commandText"></param>
        /// <returns>bool</returns>
        public bool IsExists(string commandText, params object[] values)
        {
            bool bResult = false;
            try
            {
                object result = ExecuteScalar(commandText, values);
                // For a query such as select count(1), a result of 3 gives true, while 0 or no row
                // gives false; any value whose text is not exactly "0" counts as existing.
                if (result != null && result.ToString() != "0")
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                string msg = "";
                if (bShowSql) { msg = commandText; }
                throw new Exception(msg + " " + ex.Message);
            }
            return bResult;

        }

        /// <summary>
        /// 获得记录总数
        /// </summary>
        /// <param name="commandText"></param>
        /// <returns></returns>
        public int GetRecordCount(string commandText)
        {
            // No catch of its own: ExecuteScalar errors arrive already wrapped, a first cell whose
            // text is not an integer makes int.Parse throw FormatException, and no row gives 0.
            object result = ExecuteScalar(commandText);
            if (result != null)
            {
                return int.Parse(result.ToString());
            }
            return 0;
        }

        /// <summary>
        /// 返回某个字段的列表
        /// </summary>
        /// <param name="commandText"></param>
        /// <returns></returns>
        public IList<string> GetList(string commandText)
        {
            // Reads only the first row and turns each of its columns into text, e.g. a row (5,
            // "abc") gives ["5", "abc"]; no rows gives an empty list and NULL cells become empty
            // strings.
            DataTable dt = GetDataTable(commandText);
            List<string> strList = new List<string>();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows[0].ItemArray.Length; i++)
                    {
                        strList.Add(dt.Rows[0].ItemArray.GetValue(i).ToString());
                    }
                }
                return strList;
            }
            return null;
        }

        /// <summary>
        /// 分页查询数据
        /// </summary>
        /// <param name="pageIndex">当前页</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="fields">队列字段</param>
        /// <param name="tableName">表名称</param>
        /// <param name="conditions">条件</param>
        /// <param name="orderField">排序字段</param>
        /// <param name="isDesc">是否降序</param>
        /// <returns>DataTable</returns>
        public DataTable GetPageDataTable(int pageIndex, int pageSize, string fields, string tableName, string conditions, string orderField, bool isDesc)
        {
            string strSql = "";
            try
            {
                int totalRecord = 0;
                // conditions is appended after the always-true "where 1 > 0", so it must be empty
                // or begin with a connective such as " and ...".
                object obj = ExecuteScalar("select count(1) from " + tableName + " where 1 > 0 " + conditions + "");
                if (obj != null) { totalRecord = int.Parse(obj.ToString()); }

                // Row count of the final page: 23 records with pageSize 10 give 3, while 20
                // records give a full 10; a pageSize of 0 fails here with DivideByZeroException.
                int lastPageRecordCount = (totalRecord % pageSize == 0) ? pageSize : totalRecord % pageSize;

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
                // Ceiling division: 23 records in pages of 10 give 3 pages, 20 give 2 and 0 give
                // 0.
                int totalPage = (totalRecord % pageSize == 0 ? totalRecord / pageSize : (totalRecord / pageSize + 1));

                // Page 1 or below takes the first pageSize rows in the requested order; with 0
                // records this branch is taken as well.
                if (pageIndex <= 1)
                {
                    strSql = @"select top " + pageSize + " " + fields + " from " + tableName + " where 1 > 0 " + conditions
                        + " order by " + orderField + " " + order;
                }
                else if (pageIndex >= totalPage)
                {
                    // The last page, or any page past it, reads the final lastPageRecordCount rows
                    // in reverse order and then sorts them back; with 23 records and size 10 this
                    // returns records 21 to 23.
                    strSql = @"select * from (select top " + lastPageRecordCount + " " + fields + " from " + tableName + @" where 1 > 0 " + conditions
                        + @" order by " + orderField + " " + orderReverse
                        + @")table1 order by " + orderField + " " + order;
                }
                else
                {
                    // A middle page takes the first pageIndex * pageSize rows, keeps the last
                    // pageSize of them by reversing, then restores the order; page 2 of size 10
                    // reads 20 rows and returns rows 11 to 20. The outer queries sort the derived
                    // tables by orderField, so that column must be among fields.
                    strSql = @"select * from (select top " + pageSize + @" * from (select top " + (pageIndex * pageSize) + " " + fields + " from " + tableName + @" where 1 > 0 " + conditions
                        + @" order by " + orderField + " " + order + @")table1 order by " + orderField + " " + orderReverse + @")table2 order by " + orderField + " " + order + @" ";
                }
                return GetDataTable(strSql);
            }
            catch (Exception ex)
            {
                string msg = "";
                // strSql is still empty if the count query or the page arithmetic failed, so only
                // the inner message appears then.
                if (bShowSql) { msg = strSql; }
                throw new Exception(msg + " " + ex.Message);
            }
        }

        /// <summary>
        /// 分页查询数据(按行号分页, 排序字段可为多个字段, 也可不在队列字段中)
        /// </summary>
        /// <param name="pageIndex">当前页</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="fields">队列字段</param>
        /// <param name="tableName">表名称</param>
        /// <param name="conditions">条件</param>
        /// <param name="orderField">排序字段</param>
        /// <param name="isDesc">是否降序</param>
        /// <returns>DataTable</returns>
        public DataTable GetMPageDataTable(int pageIndex, int pageSize, string fields, string tableName, string conditions, string orderField, bool isDesc)
        {
            // Page numbers below 1 are treated as page 1.
            if (pageIndex < 1) { pageIndex = 1; }
            // Rows are numbered from 1 in the requested order inside the subquery, so orderField
            // may be any column of the table, even one not in fields; conditions must again begin
            // with a connective such as " and".
            string strSql = @"select * from (select row_number() over (order by " + orderField + " " + (isDesc ? "desc" : "asc") + ") as RowNum, " + fields
                + " from " + tableName + " where 1 > 0 " + conditions + @")table1 where RowNum between @StartRow and @EndRow order by RowNum";
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(GetConnString()))
                {
                    sqlConn.Open();
                    SqlCommand cmd = new SqlCommand(strSql, sqlConn);
                    // Only the row bounds are parameters: page 3 of size 10 asks for RowNum 21 to
                    // 30, and a page past the end returns an empty table.
                    cmd.Parameters.AddWithValue("@StartRow", (pageIndex - 1) * pageSize + 1);
                    cmd.Parameters.AddWithValue("@EndRow", pageIndex * pageSize);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    DataTable dt = new DataTable();
                    adapter.Fill(dt);
                    return dt;
                }
            }
            catch (Exception ex)
            {
                string msg = "";
                if (bShowSql) { msg = strSql; }
                throw new Exception(msg + " " + ex.Message);
            }
        }
    }
}
