// Stand-in for Microsoft SQL Server: the SQL side of one client session. Runs the statements on the
// session's SQLite connection and answers with SQL Server's result tokens and types.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServer
{
    /// <summary>
    /// One logged-in session: its database, SET options, transaction and attached databases.
    /// </summary>
    internal class SqlSession : IDisposable
    {
        #region Constants

        private const ushort CmdSelect = 0xC1;
        private const ushort CmdInsert = 0xC3;
        private const ushort CmdDelete = 0xC4;
        private const ushort CmdUpdate = 0xC5;

        /// <summary>
        /// Longest nvarchar sent with a length; longer values go as nvarchar(max).
        /// </summary>
        private const int MaxNVarCharLength = 4000;

        #endregion

        #region Private Members

        private static long lastTransaction;

        private readonly DataFolder folder;
        private readonly bool verbose;
        private readonly Dictionary<string, string> attached = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private SqliteConnection connection;
        private bool noCount;
        private bool fmtOnly;
        private byte[] transaction;

        #endregion

        #region Constructors

        /// <summary>
        /// Opens the stored database (master in memory).
        /// </summary>
        public SqlSession(DataFolder folder, string database, bool verbose)
        {
            this.folder = folder;
            this.verbose = verbose;
            Database = database;
            connection = DataFolder.Open(folder.FilePath(database));
        }

        #endregion

        #region Properties

        public string Database { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// RESETCONNECTION: SET options off; for a full reset an open transaction rolled back.
        /// </summary>
        public void Reset(bool rollback)
        {
            noCount = false;
            fmtOnly = false;
            if (rollback && transaction != null)
            {
                Run("ROLLBACK");
                transaction = null;
            }
        }

        /// <summary>
        /// A SQL batch; on error ERROR and a final DONE with DONE_ERROR.
        /// </summary>
        public void ExecuteBatch(string sql, TokenWriter writer)
        {
            try
            {
                RunBatch(sql, null, writer, TokenWriter.TokenDone);
                if (writer.Length == 0)
                {
                    writer.Done(TokenWriter.TokenDone, 0, 0, 0);
                }
            }
            catch (ServerError e)
            {
                WriteError(writer, e);
                writer.Done(TokenWriter.TokenDone, TokenWriter.DoneError | TokenWriter.DoneMore, 0, 0);
            }
        }

        /// <summary>
        /// Sp_executesql: the statements with their parameters, each closed by DONEINPROC, then
        /// RETURNSTATUS and DONEPROC.
        /// </summary>
        public void ExecuteSql(string sql, Dictionary<string, object> parameters, TokenWriter writer)
        {
            try
            {
                RunBatch(sql, parameters, writer, TokenWriter.TokenDoneInProc);
                writer.ReturnStatus(0);
                writer.Done(TokenWriter.TokenDoneProc, TokenWriter.DoneMore, 0, 0);
            }
            catch (ServerError e)
            {
                WriteError(writer, e);
                writer.Done(TokenWriter.TokenDoneProc, TokenWriter.DoneError | TokenWriter.DoneMore, 0, 0);
            }
        }

        /// <summary>
        /// Transaction manager request: 5 begin, 7 commit, 8 rollback.
        /// </summary>
        public void TransactionRequest(int request, TokenWriter writer)
        {
            try
            {
                switch (request)
                {
                    case 5:
                        Begin(writer);
                        break;
                    case 7:
                        End(true, writer);
                        break;
                    case 8:
                        End(false, writer);
                        break;
                    default:
                        throw new ServerError(50000, 16, string.Format("Transaction manager request {0} is not supported.", request));
                }
                writer.Done(TokenWriter.TokenDone, TokenWriter.DoneMore, 0, 0);
            }
            catch (ServerError e)
            {
                WriteError(writer, e);
                writer.Done(TokenWriter.TokenDone, TokenWriter.DoneError | TokenWriter.DoneMore, 0, 0);
            }
        }

        /// <summary>
        /// An error as ERROR token.
        /// </summary>
        public static void WriteError(TokenWriter writer, ServerError e)
        {
            writer.Error(e.Number, 1, e.Class, e.Message, "");
        }

        public void Dispose()
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        #endregion

        #region Statements

        private void RunBatch(string sql, Dictionary<string, object> parameters, TokenWriter writer, byte doneToken)
        {
            foreach (List<Token> statement in SqlTokenizer.Split(SqlTokenizer.Tokenize(sql)))
            {
                RunStatement(statement, parameters, writer, doneToken);
            }
        }

        private void RunStatement(List<Token> statement, Dictionary<string, object> parameters, TokenWriter writer, byte doneToken)
        {
            List<Token> significant = SqlTokenizer.Significant(statement);
            string first = significant[0].Text.ToUpperInvariant();
            if (verbose)
            {
                Program.Log("[{0}] {1}", Database, SqlTokenizer.Join(statement).Trim());
            }

            switch (first)
            {
                case "SET":
                    RunSet(significant);
                    writer.Done(doneToken, TokenWriter.DoneMore, 0, 0);
                    return;

                case "EXEC":
                case "EXECUTE":
                    string literal = SqlTranslator.ExecLiteral(significant);
                    if (literal != null)
                    {
                        RunBatch(literal, null, writer, doneToken);
                        return;
                    }
                    string procedure;
                    string page = SqlTranslator.PagingCursor(significant, out procedure);
                    if (page == null)
                    {
                        throw new ServerError(2812, 16, string.Format("Could not find stored procedure '{0}'.", procedure));
                    }
                    RunSql(SqlTokenizer.Tokenize(page), null, writer, doneToken, CmdSelect);
                    return;

                case "CREATE":
                    if (significant.Count > 1 && significant[1].IsWord("DATABASE"))
                    {
                        if (!fmtOnly)
                        {
                            folder.Create(SqlTranslator.CreateDatabaseName(significant));
                        }
                        writer.Done(doneToken, TokenWriter.DoneMore, 0, 0);
                        return;
                    }
                    break;

                case "BEGIN":
                    if (significant.Count < 2 || !(significant[1].IsWord("TRAN") || significant[1].IsWord("TRANSACTION")))
                    {
                        throw new ServerError(102, 15, "Incorrect syntax near 'BEGIN'.");
                    }
                    Begin(writer);
                    writer.Done(doneToken, TokenWriter.DoneMore, 0, 0);
                    return;

                case "COMMIT":
                case "ROLLBACK":
                    End(first == "COMMIT", writer);
                    writer.Done(doneToken, TokenWriter.DoneMore, 0, 0);
                    return;
            }

            ushort curCmd = first == "SELECT" ? CmdSelect : first == "INSERT" ? CmdInsert : first == "DELETE" ? CmdDelete :
                first == "UPDATE" ? CmdUpdate : (ushort)0;
            RunSql(statement, parameters, writer, doneToken, curCmd);
        }

        /// <summary>
        /// SET NOCOUNT / SET FMTONLY are honoured, other SETs acknowledged.
        /// </summary>
        private void RunSet(List<Token> significant)
        {
            if (significant.Count < 3)
            {
                return;
            }
            bool on = significant[2].IsWord("ON");
            if (significant[1].IsWord("NOCOUNT"))
            {
                noCount = on;
            }
            else if (significant[1].IsWord("FMTONLY"))
            {
                fmtOnly = on;
            }
        }

        /// <summary>
        /// A statement for SQLite: names resolved, DATETIME comparisons and CREATE TABLE translated.
        /// </summary>
        private void RunSql(List<Token> statement, Dictionary<string, object> parameters, TokenWriter writer, byte doneToken, ushort curCmd)
        {
            if (fmtOnly && curCmd != CmdSelect)
            {
                writer.Done(doneToken, TokenWriter.DoneMore, 0, 0);
                return;
            }

            List<Token> tokens = SqlTranslator.ResolveNames(statement, Attach);
            if (SqlTranslator.HasNumberComparison(tokens))
            {
                tokens = SqlTranslator.DateTimeComparisons(tokens, DateTimeColumns(tokens));
            }
            List<Token> significant = SqlTokenizer.Significant(tokens);
            if (significant.Count > 1 && significant[0].IsWord("CREATE") && significant[1].IsWord("TABLE"))
            {
                tokens = SqlTranslator.CreateTable(tokens);
            }
            string text = SqlTokenizer.Join(tokens).Trim();

            try
            {
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = text;
                    command.CommandTimeout = 10;
                    AddParameters(command, significant, parameters);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.FieldCount > 0)
                        {
                            WriteResult(reader, writer, doneToken);
                            return;
                        }
                        ushort status = TokenWriter.DoneMore;
                        long count = 0;
                        if (curCmd != 0 && !noCount)
                        {
                            status |= TokenWriter.DoneCount;
                            count = Math.Max(reader.RecordsAffected, 0);
                        }
                        writer.Done(doneToken, status, curCmd, count);
                    }
                }
            }
            catch (SqliteException e)
            {
                throw ServerError.FromSqlite(e);
            }
        }

        /// <summary>
        /// Binds the @names the statement uses (case-insensitively, as SQL Server matches them).
        /// </summary>
        private static void AddParameters(SqliteCommand command, List<Token> significant, Dictionary<string, object> parameters)
        {
            HashSet<string> added = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Token token in significant)
            {
                if (token.Kind != TokenKind.Word || token.Text[0] != '@' || token.Text.StartsWith("@@", StringComparison.Ordinal) ||
                    !added.Add(token.Text))
                {
                    continue;
                }
                object value;
                if (parameters == null || !parameters.TryGetValue(token.Text, out value))
                {
                    throw new ServerError(137, 15, string.Format("Must declare the scalar variable \"{0}\".", token.Text));
                }
                command.Parameters.Add(new SqliteParameter(token.Text, value ?? DBNull.Value));
            }
        }

        #endregion

        #region Results

        /// <summary>
        /// COLMETADATA, ROWs (none under FMTONLY) and DONE with CurCmd SELECT.
        /// </summary>
        private void WriteResult(SqliteDataReader reader, TokenWriter writer, byte doneToken)
        {
            int count = reader.FieldCount;
            ResultColumn[] columns = new ResultColumn[count];
            ColumnKind?[] declared = new ColumnKind?[count];
            for (int i = 0; i < count; i++)
            {
                string declaredType;
                try
                {
                    declaredType = reader.GetDataTypeName(i);
                }
                catch (Exception)
                {
                    declaredType = "";
                }
                columns[i] = new ResultColumn { Name = reader.GetName(i) };
                declared[i] = DeclaredKind(declaredType);
            }

            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] row = new object[count];
                for (int i = 0; i < count; i++)
                {
                    try
                    {
                        row[i] = reader.GetValue(i);
                    }
                    catch (Exception e)
                    {
                        if (e is SqliteException)
                        {
                            throw;
                        }
                        throw ServerError.Conversion(columns[i].Name, declared[i].HasValue ? declared[i].Value.ToString().ToLowerInvariant() : "sql_variant");
                    }
                }
                rows.Add(row);
            }

            for (int i = 0; i < count; i++)
            {
                columns[i].Kind = declared[i] ?? KindFromValues(rows, i);
                int longest = 0;
                foreach (object[] row in rows)
                {
                    row[i] = Convert(row[i], columns[i].Kind);
                    string text = row[i] as string;
                    if (text != null)
                    {
                        longest = Math.Max(longest, text.Length);
                    }
                }
                columns[i].MaxBytes = longest > MaxNVarCharLength ? 0xFFFF : MaxNVarCharLength * 2;
            }

            writer.ColMetadata(columns);
            if (!fmtOnly)
            {
                foreach (object[] row in rows)
                {
                    writer.Row(columns, row);
                }
            }
            ushort status = TokenWriter.DoneMore;
            if (!noCount)
            {
                status |= TokenWriter.DoneCount;
            }
            writer.Done(doneToken, status, CmdSelect, fmtOnly || noCount ? 0 : rows.Count);
        }

        /// <summary>
        /// SQL type of a column taken from a table: its declared type (null for an expression).
        /// </summary>
        private static ColumnKind? DeclaredKind(string declaredType)
        {
            string name = (declaredType ?? "").ToUpperInvariant();
            int paren = name.IndexOf('(');
            if (paren >= 0)
            {
                name = name.Substring(0, paren);
            }
            switch (name.Trim())
            {
                case "INT":
                case "INTEGER":
                case "SMALLINT":
                case "TINYINT":
                    return ColumnKind.Int;
                case "BIGINT":
                    return ColumnKind.BigInt;
                case "BIT":
                    return ColumnKind.Bit;
                case "DATETIME":
                case "SMALLDATETIME":
                case "DATE":
                    return ColumnKind.DateTime;
                case "FLOAT":
                case "REAL":
                case "DOUBLE":
                    return ColumnKind.Float;
                case "NVARCHAR":
                case "NCHAR":
                case "NTEXT":
                case "VARCHAR":
                case "CHAR":
                case "TEXT":
                    return ColumnKind.NVarChar;
                default:
                    return null;
            }
        }

        /// <summary>
        /// SQL type of an expression column from its values: text, else real, else integer (int when all fit).
        /// </summary>
        private static ColumnKind KindFromValues(List<object[]> rows, int i)
        {
            bool hasReal = false;
            bool hasLarge = false;
            foreach (object[] row in rows)
            {
                object value = row[i];
                if (value is string || value is byte[] || value is DateTime)
                {
                    return ColumnKind.NVarChar;
                }
                if (value is double || value is float || value is decimal)
                {
                    hasReal = true;
                }
                else if (value is long && ((long)value > int.MaxValue || (long)value < int.MinValue))
                {
                    hasLarge = true;
                }
            }
            return hasReal ? ColumnKind.Float : hasLarge ? ColumnKind.BigInt : ColumnKind.Int;
        }

        /// <summary>
        /// A value as its column's .NET type; 245 when it does not convert.
        /// </summary>
        private static object Convert(object value, ColumnKind kind)
        {
            if (value == null || value is DBNull)
            {
                return DBNull.Value;
            }
            CultureInfo invariant = CultureInfo.InvariantCulture;
            try
            {
                switch (kind)
                {
                    case ColumnKind.Int:
                        return value is bool ? ((bool)value ? 1 : 0) : System.Convert.ToInt32(value, invariant);
                    case ColumnKind.BigInt:
                        return value is bool ? ((bool)value ? 1L : 0L) : System.Convert.ToInt64(value, invariant);
                    case ColumnKind.Float:
                        return System.Convert.ToDouble(value, invariant);
                    case ColumnKind.Bit:
                        return ToBoolean(value);
                    case ColumnKind.DateTime:
                        DateTime date = value is DateTime ? (DateTime)value : DateTime.Parse(System.Convert.ToString(value, invariant), invariant);
                        if (!TokenWriter.IsSendableDate(date))
                        {
                            throw new ServerError(242, 16, "The conversion of a nvarchar data type to a datetime data type resulted in an out-of-range value.");
                        }
                        return date;
                    default:
                        if (value is DateTime)
                        {
                            return ((DateTime)value).ToString(SqlTranslator.DateTimeFormat, invariant);
                        }
                        if (value is double)
                        {
                            return ((double)value).ToString("R", invariant);
                        }
                        if (value is byte[])
                        {
                            return BitConverter.ToString((byte[])value).Replace("-", "");
                        }
                        return System.Convert.ToString(value, invariant);
                }
            }
            catch (FormatException)
            {
                throw ServerError.Conversion(value, kind.ToString().ToLowerInvariant());
            }
            catch (InvalidCastException)
            {
                throw ServerError.Conversion(value, kind.ToString().ToLowerInvariant());
            }
            catch (OverflowException)
            {
                throw ServerError.Conversion(value, kind.ToString().ToLowerInvariant());
            }
        }

        /// <summary>
        /// Bit: 1/0, true/false.
        /// </summary>
        private static bool ToBoolean(object value)
        {
            if (value is bool)
            {
                return (bool)value;
            }
            string text = value as string;
            if (text == null)
            {
                return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
            }
            text = text.Trim();
            if (text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (text == "0" || text.Equals("false", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            throw new FormatException();
        }

        #endregion

        #region Databases and Schema

        /// <summary>
        /// The schema alias of a database named in a three-part name: "main" for this session's own
        /// database, otherwise the database ATTACHed under its name.
        /// </summary>
        private string Attach(string name)
        {
            if (string.Equals(name, Database, StringComparison.OrdinalIgnoreCase))
            {
                return "main";
            }
            if (attached.ContainsKey(name))
            {
                return name;
            }
            string stored = folder.Find(name);
            if (stored == null || DataFolder.IsMaster(stored))
            {
                throw new ServerError(208, 16, string.Format("Invalid object name '{0}'.", name));
            }
            try
            {
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "ATTACH DATABASE @file AS [" + name.Replace("]", "]]") + "]";
                    command.Parameters.Add(new SqliteParameter("@file", folder.FilePath(stored)));
                    command.ExecuteNonQuery();
                }
            }
            catch (SqliteException e)
            {
                throw ServerError.FromSqlite(e);
            }
            attached[name] = stored;
            return name;
        }

        /// <summary>
        /// The DATETIME columns (upper case) of the tables the statement names, in this and the attached databases.
        /// </summary>
        private HashSet<string> DateTimeColumns(List<Token> tokens)
        {
            HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Token token in tokens)
            {
                if (token.IsIdentifier)
                {
                    foreach (string part in token.Identifier.Split('.'))
                    {
                        names.Add(part.Trim('[', ']'));
                    }
                }
            }

            HashSet<string> columns = new HashSet<string>();
            List<string> schemas = new List<string> { "main" };
            schemas.AddRange(attached.Keys);
            try
            {
                foreach (string schema in schemas)
                {
                    string quoted = "[" + schema.Replace("]", "]]") + "]";
                    List<string> tables = new List<string>();
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT name FROM " + quoted + ".sqlite_master WHERE type = 'table'";
                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string table = reader.GetString(0);
                                if (names.Contains(table))
                                {
                                    tables.Add(table);
                                }
                            }
                        }
                    }
                    foreach (string table in tables)
                    {
                        using (SqliteCommand command = connection.CreateCommand())
                        {
                            command.CommandText = "PRAGMA " + quoted + ".table_info([" + table.Replace("]", "]]") + "])";
                            using (SqliteDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    if (DeclaredKind(System.Convert.ToString(reader["type"])) == ColumnKind.DateTime)
                                    {
                                        columns.Add(System.Convert.ToString(reader["name"]).ToUpperInvariant());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (SqliteException e)
            {
                throw ServerError.FromSqlite(e);
            }
            return columns;
        }

        #endregion

        #region Transactions

        private void Begin(TokenWriter writer)
        {
            if (transaction != null)
            {
                throw new ServerError(50000, 16, "Nested transactions are not supported.");
            }
            Run("BEGIN IMMEDIATE");
            transaction = BitConverter.GetBytes(Interlocked.Increment(ref lastTransaction));
            writer.EnvChange(8, transaction, null);
        }

        private void End(bool commit, TokenWriter writer)
        {
            if (transaction == null)
            {
                throw commit
                    ? new ServerError(3902, 16, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.")
                    : new ServerError(3903, 16, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            }
            byte[] old = transaction;
            Run(commit ? "COMMIT" : "ROLLBACK");
            transaction = null;
            writer.EnvChange(commit ? (byte)9 : (byte)10, null, old);
        }

        private void Run(string sql)
        {
            try
            {
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.CommandTimeout = 10;
                    command.ExecuteNonQuery();
                }
            }
            catch (SqliteException e)
            {
                throw ServerError.FromSqlite(e);
            }
        }

        #endregion
    }
}
