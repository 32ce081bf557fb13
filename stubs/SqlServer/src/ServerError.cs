// Stand-in for Microsoft SQL Server: errors as SQL Server numbers them, and SQLite failures mapped to them.

using System;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
    /// <summary>
    /// An error sent to the client as an ERROR token.
    /// </summary>
    internal class ServerError : Exception
    {
        #region Properties

        public int Number { get; private set; }

        public byte Class { get; private set; }

        #endregion

        #region Constructors

        public ServerError(int number, byte errorClass, string message)
            : base(message)
        {
            Number = number;
            Class = errorClass;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A SQLite failure as the SQL Server error of the same cause.
        /// </summary>
        public static ServerError FromSqlite(SqliteException e)
        {
            string message = e.Message ?? "";
            int newLine = message.IndexOf('\n');
            string detail = newLine >= 0 ? message.Substring(newLine + 1) : message;
            Match match;

            if (e.ErrorCode == SQLiteErrorCode.Busy || e.ErrorCode == SQLiteErrorCode.Locked ||
                detail.StartsWith("database is locked", StringComparison.Ordinal))
            {
                return new ServerError(1222, 16, "Lock request time out period exceeded.");
            }
            if ((match = Regex.Match(detail, @"^no such table: (.+)$")).Success)
            {
                return new ServerError(208, 16, string.Format("Invalid object name '{0}'.", match.Groups[1].Value));
            }
            if ((match = Regex.Match(detail, @"^no such column: (.+)$")).Success)
            {
                string name = match.Groups[1].Value;
                if (name.IndexOf('.') >= 0)
                {
                    return new ServerError(4104, 16, string.Format("The multi-part identifier \"{0}\" could not be bound.", name));
                }
                return new ServerError(207, 16, string.Format("Invalid column name '{0}'.", name));
            }
            if ((match = Regex.Match(detail, @"^ambiguous column name: (.+)$")).Success)
            {
                return new ServerError(209, 16, string.Format("Ambiguous column name '{0}'.", match.Groups[1].Value));
            }
            if ((match = Regex.Match(detail, "^near \"(.*)\": syntax error$")).Success)
            {
                return new ServerError(102, 15, string.Format("Incorrect syntax near '{0}'.", match.Groups[1].Value));
            }
            if (detail.StartsWith("incomplete input", StringComparison.Ordinal))
            {
                return new ServerError(102, 15, "Incorrect syntax near the end of the statement.");
            }
            if ((match = Regex.Match(detail, "^unrecognized token: \"(.*)\"$")).Success)
            {
                string token = match.Groups[1].Value;
                if (token.StartsWith("'", StringComparison.Ordinal))
                {
                    return new ServerError(105, 15, string.Format("Unclosed quotation mark after the character string '{0}'.", token.Substring(1)));
                }
                return new ServerError(102, 15, string.Format("Incorrect syntax near '{0}'.", token));
            }
            if ((match = Regex.Match(detail, @"^(UNIQUE|PRIMARY KEY) constraint failed: (\w+)")).Success)
            {
                return new ServerError(2627, 14, string.Format("Violation of PRIMARY KEY or UNIQUE constraint. Cannot insert duplicate key in object '{0}'.", match.Groups[2].Value));
            }
            if ((match = Regex.Match(detail, @"^NOT NULL constraint failed: (\w+)\.(\w+)")).Success)
            {
                return new ServerError(515, 16, string.Format("Cannot insert the value NULL into column '{1}', table '{0}'; column does not allow nulls. INSERT fails.",
                    match.Groups[1].Value, match.Groups[2].Value));
            }
            return new ServerError(50000, 16, detail);
        }

        /// <summary>
        /// A value that does not convert to its column's type.
        /// </summary>
        public static ServerError Conversion(object value, string type)
        {
            return new ServerError(245, 16, string.Format("Conversion failed when converting the value '{0}' to data type {1}.", value, type));
        }

        #endregion
    }
}
