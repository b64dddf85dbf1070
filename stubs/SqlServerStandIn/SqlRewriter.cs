/*
 * Translates each T-SQL batch into SQLite statements by tokenizing it, splitting it at semicolons,
 * dropping dbo prefixes and rewriting a few constructs, with CREATE TABLE rebuilt column by column
 * and given triggers. Other T-SQL syntax is passed to SQLite unchanged, so it works only where
 * SQLite accepts the same text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Turns the T-SQL that this project sends into SQLite SQL: splits a batch into
    /// statements and rewrites only what SQLite lacks (select top N, datediff(d, ...),
    /// N'..' literals, dbo. prefixes, and in CREATE TABLE the identity, datetime, bit
    /// and text columns).
    /// </summary>
    public static class SqlRewriter
    {
        /// <summary>One statement in SQLite form; CREATE TABLE also brings its triggers.</summary>
        public class Statement
        {
            public string Sql;
            public string Verb;                       // first word, lower case
            public List<string> Extra = new List<string>();
        }

        public static List<Statement> Translate(string batch)
        {
            List<Statement> result = new List<Statement>();
            List<string> current = new List<string>();
            foreach (string t in Tokenize(batch))
            {
                // Only a semicolon ends a statement; SQL Server also accepts statements separated
                // by whitespace alone, which here reach SQLite as one statement.
                if (t == ";")
                {
                    Add(result, current);
                    current = new List<string>();
                }
                else
                {
                    current.Add(t);
                }
            }
            Add(result, current);
            return result;
        }

        private static void Add(List<Statement> result, List<string> tokens)
        {
            tokens = DropDbo(tokens);
            int first = Next(tokens, -1);
            if (first >= tokens.Count)
                return;
            Statement st = new Statement();
            st.Verb = tokens[first].ToLowerInvariant();
            int second = Next(tokens, first);
            if (st.Verb == "create" && second < tokens.Count && Is(tokens[second], "table"))
                CreateTable(tokens, second, st);
            else
                st.Sql = Rewrite(tokens);
            result.Add(st);
        }

        // ---- tokens ----

        /// <summary>Words, 'strings', [names], "names", single punctuation and whitespace; comments become a space.</summary>
        public static List<string> Tokenize(string s)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                    tokens.Add(s.Substring(start, i - start));
                }
                else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
                {
                    while (i < s.Length && s[i] != '\n') i++;
                    tokens.Add(" ");
                }
                else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
                {
                    int end = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? s.Length : end + 2;
                    tokens.Add(" ");
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < s.Length && s[i + 1] == '\''))
                {
                    if (c != '\'') { i++; start = i; }  // N'..' is just '..' to SQLite
                    i++;
                    while (i < s.Length)
                    {
                        if (s[i] == '\'')
                        {
                            if (i + 1 < s.Length && s[i + 1] == '\'') { i += 2; continue; }
                            i++;
                            break;
                        }
                        i++;
                    }
                    tokens.Add(s.Substring(start, i - start));
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    int end = s.IndexOf(close, i + 1);
                    i = end < 0 ? s.Length : end + 1;
                    tokens.Add(s.Substring(start, i - start));
                }
                else if (IsWordChar(c))
                {
                    while (i < s.Length && (IsWordChar(s[i]) || (s[i] == '.' && char.IsDigit(c)))) i++;
                    tokens.Add(s.Substring(start, i - start));
                }
                else
                {
                    i++;
                    tokens.Add(c.ToString());
                }
            }
            return tokens;
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';
        }

        private static bool IsSpace(string t)
        {
            return t.Length > 0 && char.IsWhiteSpace(t[0]);
        }

        private static bool Is(string t, string word)
        {
            return string.Equals(t, word, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsBareWord(string t)
        {
            return t.Length > 0 && (char.IsLetter(t[0]) || t[0] == '_');
        }

        /// <summary>Index of the next token after i that is not whitespace (tokens.Count if none).</summary>
        private static int Next(List<string> tokens, int i)
        {
            i++;
            while (i < tokens.Count && IsSpace(tokens[i])) i++;
            return i;
        }

        private static string At(List<string> tokens, int i)
        {
            return i < tokens.Count ? tokens[i] : "";
        }

        private static string Unbracket(string name)
        {
            if (name.Length >= 2 && (name[0] == '[' || name[0] == '"'))
                return name.Substring(1, name.Length - 2);
            return name;
        }

        /// <summary>dbo.X and [dbo].[X] are X: the SQLite database has one schema.</summary>
        private static List<string> DropDbo(List<string> tokens)
        {
            // Other schema names are kept, and SQLite reads such a prefix as a database name.
            List<string> result = new List<string>();
            for (int i = 0; i < tokens.Count; i++)
            {
                if (Is(Unbracket(tokens[i]), "dbo") && At(tokens, i + 1) == ".")
                {
                    i++;
                    continue;
                }
                result.Add(tokens[i]);
            }
            return result;
        }

        // ---- select top N, datediff ----

        /// <summary>
        /// select [distinct] top N ... becomes select ... limit N, the limit placed at the end of
        /// the select's own level (before the parenthesis that closes its derived table, or at
        /// the end of the statement), after its ORDER BY; datediff(d, ...) gets its date-part quoted.
        /// A quoted date-part, or a bare True or False, fails as it does on SQL Server.
        /// </summary>
        private static string Rewrite(List<string> tokens)
        {
            StringBuilder sb = new StringBuilder();
            Dictionary<int, string> limits = new Dictionary<int, string>();
            int depth = 0;
            string limit;
            for (int i = 0; i < tokens.Count; i++)
            {
                string t = tokens[i];
                if (t == "(")
                {
                    depth++;
                }
                else if (t == ")")
                {
                    if (limits.TryGetValue(depth, out limit))
                    {
                        sb.Append(" limit ").Append(limit).Append(' ');
                        limits.Remove(depth);
                    }
                    depth--;
                }
                else if (Is(t, "select"))
                {
                    sb.Append(t);
                    int j = Next(tokens, i);
                    if (Is(At(tokens, j), "distinct") || Is(At(tokens, j), "all"))
                    {
                        sb.Append(' ').Append(tokens[j]);
                        i = j;
                        j = Next(tokens, i);
                    }
                    if (Is(At(tokens, j), "top"))
                    {
                        int k = Next(tokens, j);
                        if (At(tokens, k) == "(")
                        {
                            int level = 0;
                            StringBuilder expr = new StringBuilder();
                            for (; k < tokens.Count; k++)
                            {
                                if (tokens[k] == "(") level++;
                                if (tokens[k] == ")") level--;
                                expr.Append(tokens[k]);
                                if (level == 0) break;
                            }
                            limits[depth] = expr.ToString();
                        }
                        else
                        {
                            // Only the count is taken: TOP ... PERCENT and WITH TIES are left in
                            // the text as tokens, where SQL Server would honour them.
                            limits[depth] = At(tokens, k);
                        }
                        i = k;
                        sb.Append(' ');
                    }
                    continue;
                }
                else if (Is(t, "datediff"))
                {
                    int open = Next(tokens, i);
                    int part = Next(tokens, open);
                    int comma = Next(tokens, part);
                    if (At(tokens, open) == "(" && IsBareWord(At(tokens, part)) && At(tokens, comma) == ",")
                        tokens[part] = "'" + tokens[part] + "'";
                    else if (At(tokens, open) == "(" && At(tokens, part).StartsWith("'"))
                        throw new InvalidOperationException("Invalid parameter 1 specified for datediff.");
                }
                else if (Is(t, "true") || Is(t, "false"))
                {
                    // T-SQL has no such literals: a bare True or False is a column name, and no table has one
                    throw new InvalidOperationException("Invalid column name '" + t + "'.");
                }
                sb.Append(t);
            }
            if (limits.TryGetValue(0, out limit))
                sb.Append(" limit ").Append(limit);
            return sb.ToString();
        }

        // ---- create table ----

        /// <summary>
        /// CREATE TABLE with SQL Server's column types: identity becomes integer primary key
        /// autoincrement, text columns compare without case (COLLATE NOCASE), datetime columns
        /// compare and sort as dates (COLLATE DATEORDER) and, like bit columns, are brought to
        /// one stored form by triggers after insert and update.
        /// </summary>
        private static void CreateTable(List<string> tokens, int tableWord, Statement st)
        {
            int open = tableWord;
            while (open < tokens.Count && tokens[open] != "(") open++;
            StringBuilder sb = new StringBuilder();
            StringBuilder name = new StringBuilder();
            for (int i = Next(tokens, tableWord); i < open; i++)
                if (!IsSpace(tokens[i])) name.Append(tokens[i]);
            string table = name.ToString();
            sb.Append("CREATE TABLE ").Append(table).Append(" (");

            // the column definitions, split at the commas of the outer parenthesis
            List<List<string>> defs = new List<List<string>>();
            List<string> def = new List<string>();
            int level = 0, close = tokens.Count;
            for (int i = open + 1; i < tokens.Count; i++)
            {
                string t = tokens[i];
                if (t == "(") level++;
                if (t == ")")
                {
                    if (level == 0) { close = i; break; }
                    level--;
                }
                if (t == "," && level == 0)
                {
                    defs.Add(def);
                    def = new List<string>();
                }
                else if (!IsSpace(t))
                {
                    def.Add(t);
                }
            }
            defs.Add(def);

            List<string> identity = new List<string>();
            List<string> dates = new List<string>();
            List<string> bits = new List<string>();
            List<string> columns = new List<string>();
            foreach (List<string> d in defs)
            {
                if (d.Count == 0)
                    continue;
                if (Is(d[0], "constraint") || Is(d[0], "primary") || Is(d[0], "unique"))
                {
                    columns.Add(null);  // a table constraint, written below
                    continue;
                }
                columns.Add(Column(d, identity, dates, bits));
            }
            // table constraints: drop a primary key on the identity column (it is one already)
            int c = 0;
            List<string> parts = new List<string>();
            foreach (List<string> d in defs)
            {
                if (d.Count == 0)
                    continue;
                string col = columns[c++];
                if (col == null)
                {
                    List<string> kept = d.FindAll(x => !Is(x, "clustered") && !Is(x, "nonclustered"));
                    int p = kept.FindIndex(x => Is(x, "primary"));
                    if (p >= 0 && identity.Exists(x => kept.Exists(y => Is(Unbracket(y), x))))
                        continue;
                    col = string.Join(" ", kept);
                }
                parts.Add(col);
            }
            sb.Append(string.Join(", ", parts)).Append(")");
            for (int i = close + 1; i < tokens.Count; i++)
                sb.Append(tokens[i]);
            st.Sql = sb.ToString();

            string bare = Unbracket(table);
            if (dates.Count + bits.Count > 0)
            {
                StringBuilder body = new StringBuilder();
                foreach (string d in dates)
                    body.Append("SELECT RAISE(ABORT, 'Conversion failed when converting date and/or time from character string.') WHERE NEW.[" + d + "] IS NOT NULL AND TO_SQLDATE(NEW.[" + d + "]) IS NULL; ");
                foreach (string b in bits)
                    body.Append("SELECT RAISE(ABORT, 'Conversion failed when converting a value to data type bit.') WHERE NEW.[" + b + "] IS NOT NULL AND TO_SQLBIT(NEW.[" + b + "]) IS NULL; ");
                List<string> sets = new List<string>();
                foreach (string d in dates) sets.Add("[" + d + "] = TO_SQLDATE([" + d + "])");
                foreach (string b in bits) sets.Add("[" + b + "] = TO_SQLBIT([" + b + "])");
                body.Append("UPDATE [" + bare + "] SET " + string.Join(", ", sets) + " WHERE rowid = NEW.rowid; ");
                List<string> watched = new List<string>();
                foreach (string d in dates) watched.Add("[" + d + "]");
                foreach (string b in bits) watched.Add("[" + b + "]");
                st.Extra.Add("CREATE TRIGGER [" + bare + "_standin_insert] AFTER INSERT ON [" + bare + "] BEGIN " + body + "END");
                st.Extra.Add("CREATE TRIGGER [" + bare + "_standin_update] AFTER UPDATE OF " + string.Join(", ", watched) + " ON [" + bare + "] BEGIN " + body + "END");
            }
        }

        private static string Column(List<string> d, List<string> identity, List<string> dates, List<string> bits)
        {
            string name = d[0];
            string type = d.Count > 1 ? Unbracket(d[1]).ToLowerInvariant() : "";
            int i = 2;
            string size = "";
            if (At(d, i) == "(")
            {
                int end = d.IndexOf(")", i);
                for (int k = i; k <= end; k++) size += d[k];
                i = end + 1;
                if (Is(size, "(max)")) size = "";
            }
            bool isIdentity = d.Exists(x => Is(x, "identity"));
            List<string> rest = new List<string>();
            for (; i < d.Count; i++)
            {
                string t = d[i];
                if (isIdentity && Is(t, "identity"))
                {
                    // Seed and increment are dropped, so identity(100, 5) numbers rows 1, 2, 3 as
                    // AUTOINCREMENT does, instead of 100, 105, 110 as SQL Server would.
                    if (At(d, i + 1) == "(") i = d.IndexOf(")", i);
                    continue;
                }
                if (isIdentity && (Is(t, "primary") || Is(t, "key")))
                    continue;
                if (Is(t, "clustered") || Is(t, "nonclustered"))
                    continue;
                rest.Add(t);
            }
            string column = Unbracket(name);
            string decl;
            if (isIdentity)
            {
                identity.Add(column);
                decl = "INTEGER PRIMARY KEY AUTOINCREMENT";
            }
            else if (type == "datetime" || type == "smalldatetime" || type == "date")
            {
                dates.Add(column);
                decl = type + " COLLATE DATEORDER";
            }
            else if (type == "bit")
            {
                bits.Add(column);
                decl = type;
            }
            else if (type.Contains("char") || type.Contains("text"))
            {
                // NOCASE folds only ASCII letters, so 'É' and 'é' differ here though the
                // case-insensitive Latin1 collation treats them as equal; SQLite also does not
                // enforce the length in size, so a longer string is stored instead of failing as
                // on SQL Server.
                decl = type + size + " COLLATE NOCASE";
            }
            else
            {
                // SQLite uses the type name only for affinity, so values outside the declared
                // type's range or size are stored rather than rejected.
                decl = type + size;
            }
            return name + " " + decl + (rest.Count > 0 ? " " + string.Join(" ", rest) : "");
        }
    }
}
