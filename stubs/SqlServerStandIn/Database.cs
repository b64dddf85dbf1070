/*
 * Executes T-SQL batches on one in-memory SQLite database shared by the process. Execute has
 * SqlRewriter.Translate turn the batch into statements, and Run executes each with the given
 * parameters and then its extra statements. ReadRows buffers every row before TypeOf picks a SQL
 * Server column type and Convert coerces the values to it. Dates are kept as text in DateFormat,
 * and the registered SQLite functions parse, compare and produce that form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public enum ColType { Int, BigInt, Bit, DateTime, Float, NVarChar, NVarCharMax }

    public class Column
    {
        public string Name;
        public ColType Type;
    }

    /// <summary>What one statement gave: a result set (Columns not null) or a count of changed rows.</summary>
    public class Result
    {
        public List<Column> Columns;
        public List<object[]> Rows = new List<object[]>();
        public bool HasCount;
        public long Count;
        public ushort Command;   // TDS current-command code for DONE: 0xC1 select, 0xC3 insert, ...
    }

    public class Outcome
    {
        public List<Result> Results = new List<Result>();
        public string Error;     // set when a statement failed; the statements after it did not run
    }

    /// <summary>
    /// The one SQLite database of the process (in memory), shared by all connections;
    /// a batch runs under a lock, one at a time.
    /// </summary>
    public class Database
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        private readonly SqliteConnection conn;

        public Database()
        {
            SqliteFunction.RegisterFunction(typeof(DateOrderCollation));
            SqliteFunction.RegisterFunction(typeof(DateDiffFunction));
            SqliteFunction.RegisterFunction(typeof(GetDateFunction));
            SqliteFunction.RegisterFunction(typeof(ToSqlDateFunction));
            SqliteFunction.RegisterFunction(typeof(ToSqlBitFunction));
            conn = new SqliteConnection("Data Source=:memory:");
            conn.Open();
        }

        /// <summary>Runs a T-SQL batch; parameters are (@name, value) pairs or null.</summary>
        public Outcome Execute(string batch, List<KeyValuePair<string, object>> parameters)
        {
            Outcome outcome = new Outcome();
            // All callers share one connection and wait on this lock, so batches never overlap,
            // unlike SQL Server, which runs sessions concurrently.
            lock (conn)
            {
                try
                {
                    foreach (SqlRewriter.Statement st in SqlRewriter.Translate(batch))
                        outcome.Results.Add(Run(st, parameters));
                }
                catch (Exception e)
                {
                    // The first failing statement ends the whole batch and the results so far are
                    // kept, whereas SQL Server goes on after many statement-level errors.
                    outcome.Error = Message(e);
                }
            }
            return outcome;
        }

        private Result Run(SqlRewriter.Statement st, List<KeyValuePair<string, object>> parameters)
        {
            Result result = new Result();
            // SET statements are skipped, unlike SQL Server: SET NOCOUNT ON does not stop the row
            // counts below, and SET IDENTITY_INSERT changes nothing.
            if (st.Verb == "set")
                return result;   // SET NOCOUNT, SET IDENTITY_INSERT ...: nothing to do here
            using (SqliteCommand cmd = new SqliteCommand(st.Sql, conn))
            {
                if (parameters != null)
                    foreach (KeyValuePair<string, object> p in parameters)
                        cmd.Parameters.Add(new SqliteParameter(p.Key, p.Value ?? DBNull.Value));
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.FieldCount > 0)
                    {
                        ReadRows(reader, result);
                    }
                    else
                    {
                        result.Count = reader.RecordsAffected;
                        result.HasCount = st.Verb == "insert" || st.Verb == "update" || st.Verb == "delete";
                        result.Command = (ushort)(st.Verb == "insert" ? 0xC3 : st.Verb == "delete" ? 0xC4 : st.Verb == "update" ? 0xC5 : 0);
                    }
                }
            }
            foreach (string sql in st.Extra)
                using (SqliteCommand cmd = new SqliteCommand(sql, conn))
                    cmd.ExecuteNonQuery();
            return result;
        }

        private static void ReadRows(SqliteDataReader reader, Result result)
        {
            int n = reader.FieldCount;
            List<object[]> raw = new List<object[]>();
            while (reader.Read())
            {
                object[] row = new object[n];
                for (int i = 0; i < n; i++)
                {
                    object v;
                    try { v = reader.GetValue(i); }
                    catch (Exception) { v = reader.IsDBNull(i) ? null : reader.GetString(i); }
                    row[i] = v is DBNull ? null : v;
                }
                raw.Add(row);
            }
            result.Columns = new List<Column>();
            for (int i = 0; i < n; i++)
                result.Columns.Add(new Column { Name = reader.GetName(i), Type = TypeOf(reader.GetDataTypeName(i), raw, i) });
            foreach (object[] row in raw)
            {
                for (int i = 0; i < n; i++)
                    row[i] = Convert(row[i], result.Columns[i].Type);
                result.Rows.Add(row);
            }
            result.HasCount = true;
            result.Count = raw.Count;
            result.Command = 0xC1;
        }

        /// <summary>The column's SQL Server type: from its declared type in the schema, else from its values.</summary>
        private static ColType TypeOf(string decl, List<object[]> rows, int i)
        {
            decl = (decl ?? "").ToLowerInvariant();
            bool anyLong = false, anyDouble = false, anyString = false, allDates = true, wide = false, big = false;
            foreach (object[] row in rows)
            {
                object v = row[i];
                if (v == null) continue;
                if (v is string)
                {
                    string s = (string)v;
                    anyString = true;
                    if (s.Length > 4000) wide = true;
                    DateTime d;
                    if (!DateTime.TryParseExact(s, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) allDates = false;
                }
                else if (v is double || v is float || v is decimal) anyDouble = true;
                else if (v is long || v is int || v is bool || v is short || v is byte)
                {
                    anyLong = true;
                    long l = System.Convert.ToInt64(v);
                    if (l > int.MaxValue || l < int.MinValue) big = true;
                }
                else if (!(v is DateTime)) anyString = true;
            }
            if (decl.Contains("bigint")) return ColType.BigInt;
            if (decl.Contains("int")) return big ? ColType.BigInt : ColType.Int;
            if (decl.Contains("bit")) return ColType.Bit;
            if (decl.Contains("date") || decl.Contains("time")) return ColType.DateTime;
            if (decl.Contains("char") || decl.Contains("text") || decl.Contains("clob")) return wide ? ColType.NVarCharMax : ColType.NVarChar;
            if (decl.Contains("real") || decl.Contains("floa") || decl.Contains("doub") || decl.Contains("dec") || decl.Contains("num")) return ColType.Float;
            if (anyString) return allDates && !anyLong && !anyDouble ? ColType.DateTime : wide ? ColType.NVarCharMax : ColType.NVarChar;
            if (anyDouble) return ColType.Float;
            return big ? ColType.BigInt : ColType.Int;
        }

        private static object Convert(object v, ColType type)
        {
            if (v == null) return null;
            CultureInfo inv = CultureInfo.InvariantCulture;
            switch (type)
            {
                case ColType.Int: return System.Convert.ToInt32(v, inv);
                case ColType.BigInt: return System.Convert.ToInt64(v, inv);
                case ColType.Float: return System.Convert.ToDouble(v, inv);
                case ColType.Bit:
                    object b = ToSqlBitFunction.ToBit(v);
                    if (b == null) throw new FormatException("Conversion failed when converting the value '" + v + "' to data type bit.");
                    return (long)b != 0;
                case ColType.DateTime:
                    DateTime d;
                    if (!TryParseDate(v, out d)) throw new FormatException("Conversion failed when converting date and/or time from character string.");
                    return d;
                default:
                    if (v is DateTime) return ((DateTime)v).ToString(DateFormat, inv);
                    return System.Convert.ToString(v, inv);
            }
        }

        /// <summary>A date as SQL Server reads one: the stored form, the current culture, then the invariant one.</summary>
        public static bool TryParseDate(object v, out DateTime d)
        {
            d = DateTime.MinValue;
            if (v is DateTime)
                d = (DateTime)v;
            else if (v is string)
            {
                string s = ((string)v).Trim();
                if (!DateTime.TryParseExact(s, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                    && !DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
                    && !DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                    && !DateTime.TryParseExact(s, new[] { "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss.fff" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    return false;
            }
            else if (v is long && (long)v >= 17530101 && (long)v <= 99991231)
            {
                // A long from 17530101 to 99991231 is read here as yyyyMMdd digits, whereas SQL
                // Server converts an integer to datetime as a count of days after 1900-01-01.
                if (!DateTime.TryParseExact(v.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    return false;
            }
            else
                return false;
            return d.Year >= 1753;
        }

        private static string Message(Exception e)
        {
            string m = e.Message.Replace("\r", "");
            int nl = m.IndexOf('\n');
            if (e is SqliteException && nl >= 0 && nl < m.Length - 1)
                m = m.Substring(nl + 1);
            return m.Replace("\n", " ");
        }
    }

    /// <summary>Orders datetime column values as dates, whatever text form the other side of a comparison has.</summary>
    [SqliteFunction(Name = "DATEORDER", FuncType = FunctionType.Collation)]
    public class DateOrderCollation : SqliteFunction
    {
        public override int Compare(string a, string b)
        {
            DateTime x, y;
            bool stored = a.Length == Database.DateFormat.Length && b.Length == Database.DateFormat.Length && a[4] == '-' && b[4] == '-';
            if (!stored && Database.TryParseDate(a, out x) && Database.TryParseDate(b, out y))
                return DateTime.Compare(x, y);
            return string.CompareOrdinal(a, b);
        }
    }

    /// <summary>datediff(part, a, b): the number of part boundaries crossed from a to b, as SQL Server counts them.</summary>
    [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
    public class DateDiffFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime a, b;
            if (args[0] == null || !Database.TryParseDate(args[1], out a) || !Database.TryParseDate(args[2], out b))
                return null;
            switch (args[0].ToString().ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return (long)(b.Year - a.Year);
                case "month": case "mm": case "m": return (long)((b.Year - a.Year) * 12 + b.Month - a.Month);
                case "day": case "dd": case "d": return (long)(b.Date - a.Date).Days;
                case "hour": case "hh": return Whole(b, a, TimeSpan.TicksPerHour);
                case "minute": case "mi": case "n": return Whole(b, a, TimeSpan.TicksPerMinute);
                case "second": case "ss": case "s": return Whole(b, a, TimeSpan.TicksPerSecond);
                // Other date parts, such as week, quarter or millisecond, give null here, whereas
                // SQL Server counts them and rejects an unrecognized part.
                default: return null;
            }
        }

        private static long Whole(DateTime b, DateTime a, long unit)
        {
            return b.Ticks / unit - a.Ticks / unit;
        }
    }

    [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
    public class GetDateFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            // Returns local time as text at whole milliseconds, whereas SQL Server's GETDATE
            // returns a datetime rounded to 1/300-second steps.
            return DateTime.Now.ToString(Database.DateFormat, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The stored form of a datetime value (null if it is no date).</summary>
    [SqliteFunction(Name = "TO_SQLDATE", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class ToSqlDateFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime d;
            if (!Database.TryParseDate(args[0], out d))
                return null;
            return d.ToString(Database.DateFormat, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The stored form of a bit value, 1 or 0 (null if it is no bit).</summary>
    [SqliteFunction(Name = "TO_SQLBIT", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class ToSqlBitFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return ToBit(args[0]);
        }

        public static object ToBit(object v)
        {
            if (v is bool) return (bool)v ? 1L : 0L;
            if (v is long || v is int) return System.Convert.ToInt64(v) != 0 ? 1L : 0L;
            if (v is double) return (double)v != 0 ? 1L : 0L;
            string s = v as string;
            if (s == null) return null;
            s = s.Trim();
            if (string.Equals(s, "true", StringComparison.OrdinalIgnoreCase)) return 1L;
            if (string.Equals(s, "false", StringComparison.OrdinalIgnoreCase)) return 0L;
            double n;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out n)) return n != 0 ? 1L : 0L;
            return null;
        }
    }
}
