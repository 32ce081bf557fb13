// Stand-in for Microsoft SQL Server: the few T-SQL forms the product sends, rewritten for SQLite.
// Nothing else is rewritten.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SqlServer
{
    /// <summary>
    /// Token rewriting from T-SQL to SQLite.
    /// </summary>
    internal static class SqlTranslator
    {
        #region Constants

        private static readonly string[] comparisons = { "=", "<>", "!=", "<", "<=", ">", ">=" };
        private static readonly string[] textTypes = { "NVARCHAR", "NCHAR", "NTEXT", "VARCHAR", "CHAR", "TEXT" };
        private static readonly DateTime sqlEpoch = new DateTime(1900, 1, 1);

        /// <summary>
        /// How DATETIME values are stored: sorts and compares as text.
        /// </summary>
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss.fff";

        #endregion

        #region Public Methods

        /// <summary>
        /// Exec ('literal'): the literal with its quotes undone, or null when the statement is not that form.
        /// </summary>
        public static string ExecLiteral(List<Token> significant)
        {
            if (significant.Count == 4 && significant[1].IsSymbol("(") && significant[3].IsSymbol(")") &&
                (significant[2].Kind == TokenKind.String || significant[2].Kind == TokenKind.NString))
            {
                return significant[2].StringValue;
            }
            return null;
        }

        /// <summary>
        /// Exec [dbo.]Paging_Cursor @Name = value, ...: the page as one SELECT; null when another procedure is named.
        /// </summary>
        public static string PagingCursor(List<Token> significant, out string procedure)
        {
            int i = 1;
            StringBuilder name = new StringBuilder();
            while (i < significant.Count && (significant[i].IsIdentifier || significant[i].IsSymbol(".")))
            {
                name.Append(significant[i].IsIdentifier ? significant[i].Identifier : ".");
                i++;
            }
            procedure = name.ToString();
            string[] parts = procedure.Split('.');
            if (!string.Equals(parts[parts.Length - 1], "Paging_Cursor", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            Dictionary<string, string> arguments = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            while (i < significant.Count)
            {
                if (significant[i].IsSymbol(","))
                {
                    i++;
                    continue;
                }
                if (i + 2 >= significant.Count || significant[i].Kind != TokenKind.Word || significant[i].Text[0] != '@' ||
                    !significant[i + 1].IsSymbol("="))
                {
                    throw new ServerError(102, 15, string.Format("Incorrect syntax near '{0}'.", significant[i].Text));
                }
                string argument = significant[i].Text.Substring(1);
                i += 2;
                string sign = "";
                if (significant[i].IsSymbol("-") && i + 1 < significant.Count)
                {
                    sign = "-";
                    i++;
                }
                Token value = significant[i];
                arguments[argument] = value.Kind == TokenKind.String || value.Kind == TokenKind.NString ? value.StringValue : sign + value.Text;
                i++;
            }

            string fields = Argument(arguments, "Fields");
            string tables = Argument(arguments, "Tables");
            string pk = Argument(arguments, "PK");
            string sort = Argument(arguments, "Sort");
            string filter = Argument(arguments, "Filter");
            int pageSize = IntArgument(arguments, "PageSize", 10);
            int pageNumber = IntArgument(arguments, "PageNumber", 1);
            if (fields.Trim().Length == 0)
            {
                fields = "*";
            }
            if (tables.Trim().Length == 0)
            {
                throw new ServerError(50000, 16, "Paging_Cursor: @Tables is empty.");
            }

            StringBuilder select = new StringBuilder();
            select.Append("SELECT ").Append(fields).Append(" FROM ").Append(tables);
            if (filter.Trim().Length > 0)
            {
                select.Append(" WHERE ").Append(filter);
            }
            List<string> order = new List<string>();
            if (sort.Trim().Length > 0)
            {
                order.Add(sort);
            }
            if (pk.Trim().Length > 0)
            {
                order.Add(pk);
            }
            if (order.Count > 0)
            {
                select.Append(" ORDER BY ").Append(string.Join(", ", order));
            }
            long offset = (long)(Math.Max(pageNumber, 1) - 1) * Math.Max(pageSize, 0);
            select.Append(" LIMIT ").Append(Math.Max(pageSize, 0)).Append(" OFFSET ").Append(offset);
            return select.ToString();
        }

        /// <summary>
        /// CREATE DATABASE [name]: the name.
        /// </summary>
        public static string CreateDatabaseName(List<Token> significant)
        {
            if (significant.Count < 3 || !significant[2].IsIdentifier)
            {
                throw new ServerError(102, 15, "Incorrect syntax near 'DATABASE'.");
            }
            return significant[2].Identifier;
        }

        /// <summary>
        /// Three-part names [db].dbo.T / db..T become [db].T (resolve gives the schema alias, "main" for the
        /// session's own database); dbo.T becomes T.
        /// </summary>
        public static List<Token> ResolveNames(List<Token> tokens, Func<string, string> resolve)
        {
            List<Token> result = new List<Token>();
            int i = 0;
            while (i < tokens.Count)
            {
                Token token = tokens[i];
                if (!token.IsIdentifier || (i > 0 && tokens[i - 1].IsSymbol(".")))
                {
                    result.Add(token);
                    i++;
                    continue;
                }

                // the chain name(.name)* with empty parts for ".."
                List<Token> parts = new List<Token> { token };
                int j = i + 1;
                while (j + 1 < tokens.Count && tokens[j].IsSymbol("."))
                {
                    if (tokens[j + 1].IsIdentifier)
                    {
                        parts.Add(tokens[j + 1]);
                        j += 2;
                    }
                    else if (tokens[j + 1].IsSymbol("."))
                    {
                        parts.Add(null);
                        j += 1;
                    }
                    else
                    {
                        break;
                    }
                }

                bool hasEmpty = parts.Contains(null);
                if (parts.Count >= 3 && (parts[1] == null || parts[1].Identifier.Equals("dbo", StringComparison.OrdinalIgnoreCase)) &&
                    parts.IndexOf(null, 2) < 0)
                {
                    string alias = resolve(parts[0].Identifier);
                    List<string> rest = new List<string>();
                    for (int k = 2; k < parts.Count; k++)
                    {
                        rest.Add(parts[k].Text);
                    }
                    string text = string.Join(".", rest);
                    if (!string.Equals(alias, "main", StringComparison.OrdinalIgnoreCase))
                    {
                        text = Bracket(alias) + "." + text;
                    }
                    result.Add(new Token(TokenKind.Word, text));
                    i = j;
                }
                else if (parts.Count >= 2 && !hasEmpty && parts[0].Identifier.Equals("dbo", StringComparison.OrdinalIgnoreCase))
                {
                    // drop "dbo" and its dot
                    i += 2;
                }
                else
                {
                    result.Add(token);
                    i++;
                }
            }
            return result;
        }

        /// <summary>
        /// Whether the statement compares a name with a number (so the DATETIME rule may apply).
        /// </summary>
        public static bool HasNumberComparison(List<Token> tokens)
        {
            List<Token> significant = SqlTokenizer.Significant(tokens);
            for (int i = 0; i + 2 < significant.Count; i++)
            {
                if (significant[i].IsIdentifier && IsComparison(significant[i + 1]) && IsNumberAt(significant, i + 2))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// &lt;datetime column&gt; &lt;op&gt; &lt;number&gt;: the number of days since 1900-01-01 becomes a date literal.
        /// </summary>
        public static List<Token> DateTimeComparisons(List<Token> tokens, ICollection<string> dateTimeColumns)
        {
            List<Token> result = new List<Token>(tokens);
            List<int> positions = new List<int>();
            for (int i = 0; i < result.Count; i++)
            {
                if (result[i].IsSignificant)
                {
                    positions.Add(i);
                }
            }
            for (int p = 0; p + 2 < positions.Count; p++)
            {
                Token name = result[positions[p]];
                Token op = result[positions[p + 1]];
                if (!name.IsIdentifier || !IsComparison(op) || !dateTimeColumns.Contains(name.Identifier.ToUpperInvariant()))
                {
                    continue;
                }
                int numberAt = p + 2;
                bool negative = false;
                if (result[positions[numberAt]].IsSymbol("-") && numberAt + 1 < positions.Count)
                {
                    negative = true;
                    numberAt++;
                }
                Token number = result[positions[numberAt]];
                double days;
                if (number.Kind != TokenKind.Number ||
                    !double.TryParse(number.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out days))
                {
                    continue;
                }
                if (negative)
                {
                    days = -days;
                    result[positions[p + 2]] = new Token(TokenKind.Space, "");
                }
                DateTime value;
                try
                {
                    value = sqlEpoch.AddDays(days);
                }
                catch (ArgumentOutOfRangeException)
                {
                    throw new ServerError(8115, 16, "Arithmetic overflow error converting expression to data type datetime.");
                }
                result[positions[numberAt]] = new Token(TokenKind.String, "'" + value.ToString(DateTimeFormat, CultureInfo.InvariantCulture) + "'");
            }
            return result;
        }

        /// <summary>
        /// CREATE TABLE: INT IDENTITY(1,1) ... PRIMARY KEY becomes INTEGER PRIMARY KEY, NVARCHAR(MAX) becomes
        /// NVARCHAR, text columns get COLLATE NOCASE; declared type names stay.
        /// </summary>
        public static List<Token> CreateTable(List<Token> tokens)
        {
            int open = tokens.FindIndex(t => t.IsSymbol("("));
            if (open < 0)
            {
                return tokens;
            }
            int close = -1;
            int depth = 0;
            for (int i = open; i < tokens.Count; i++)
            {
                if (tokens[i].IsSymbol("("))
                {
                    depth++;
                }
                else if (tokens[i].IsSymbol(")") && --depth == 0)
                {
                    close = i;
                    break;
                }
            }
            if (close < 0)
            {
                return tokens;
            }

            // the definitions between the outer parentheses, split at commas of depth 1
            List<List<Token>> definitions = new List<List<Token>>();
            List<Token> current = new List<Token>();
            depth = 0;
            for (int i = open + 1; i < close; i++)
            {
                Token token = tokens[i];
                if (token.IsSymbol("("))
                {
                    depth++;
                }
                else if (token.IsSymbol(")"))
                {
                    depth--;
                }
                if (depth == 0 && token.IsSymbol(","))
                {
                    definitions.Add(current);
                    current = new List<Token>();
                    continue;
                }
                current.Add(token);
            }
            definitions.Add(current);

            bool tableHasKey = false;
            foreach (List<Token> definition in definitions)
            {
                List<Token> significant = SqlTokenizer.Significant(definition);
                if (significant.Count > 0 && IsTableConstraint(significant[0]) && significant.Exists(t => t.IsWord("PRIMARY")))
                {
                    tableHasKey = true;
                }
            }

            List<Token> result = new List<Token>();
            result.AddRange(tokens.GetRange(0, open + 1));
            for (int d = 0; d < definitions.Count; d++)
            {
                if (d > 0)
                {
                    result.Add(new Token(TokenKind.Symbol, ","));
                }
                result.AddRange(ColumnDefinition(definitions[d], tableHasKey));
            }
            result.AddRange(tokens.GetRange(close, tokens.Count - close));
            return result;
        }

        #endregion

        #region Private Methods

        private static List<Token> ColumnDefinition(List<Token> definition, bool tableHasKey)
        {
            List<Token> significant = SqlTokenizer.Significant(definition);
            if (significant.Count < 2 || IsTableConstraint(significant[0]) || significant[1].Kind != TokenKind.Word)
            {
                return definition;
            }

            List<Token> result = new List<Token>(definition);
            Token type = significant[1];
            string typeName = type.Text.ToUpperInvariant();
            int typeAt = result.IndexOf(type);
            bool isText = Array.IndexOf(textTypes, typeName) >= 0;

            // the type's "(n)" / "(MAX)"
            int afterType = typeAt + 1;
            int next = NextSignificant(result, afterType);
            if (next >= 0 && result[next].IsSymbol("("))
            {
                int end = result.FindIndex(next, t => t.IsSymbol(")"));
                if (end >= 0)
                {
                    List<Token> inside = SqlTokenizer.Significant(result.GetRange(next + 1, end - next - 1));
                    if (inside.Count == 1 && inside[0].IsWord("MAX"))
                    {
                        result.RemoveRange(next, end - next + 1);
                        afterType = next;
                    }
                    else
                    {
                        afterType = end + 1;
                    }
                }
            }

            // IDENTITY[(seed, step)]: an INTEGER PRIMARY KEY numbers the rows
            int identity = result.FindIndex(t => t.IsWord("IDENTITY"));
            if (identity >= 0)
            {
                int end = identity;
                int paren = NextSignificant(result, identity + 1);
                if (paren >= 0 && result[paren].IsSymbol("("))
                {
                    end = result.FindIndex(paren, t => t.IsSymbol(")"));
                }
                result.RemoveRange(identity, end - identity + 1);
                result[typeAt] = new Token(TokenKind.Word, "INTEGER");
                if (!tableHasKey && !result.Exists(t => t.IsWord("PRIMARY")))
                {
                    result.Add(new Token(TokenKind.Word, " PRIMARY KEY"));
                }
            }

            if (isText)
            {
                int collate = result.FindIndex(t => t.IsWord("COLLATE"));
                if (collate >= 0)
                {
                    int collation = NextSignificant(result, collate + 1);
                    if (collation >= 0)
                    {
                        result[collation] = new Token(TokenKind.Word, "NOCASE");
                    }
                }
                else
                {
                    result.Insert(afterType, new Token(TokenKind.Word, " COLLATE NOCASE"));
                }
            }
            return result;
        }

        private static bool IsTableConstraint(Token token)
        {
            return token.IsWord("CONSTRAINT") || token.IsWord("PRIMARY") || token.IsWord("UNIQUE") || token.IsWord("FOREIGN") ||
                token.IsWord("CHECK") || token.IsWord("INDEX");
        }

        private static int NextSignificant(List<Token> tokens, int from)
        {
            for (int i = from; i < tokens.Count; i++)
            {
                if (tokens[i].IsSignificant)
                {
                    return i;
                }
            }
            return -1;
        }

        private static bool IsComparison(Token token)
        {
            return token.Kind == TokenKind.Symbol && Array.IndexOf(comparisons, token.Text) >= 0;
        }

        private static bool IsNumberAt(List<Token> significant, int i)
        {
            if (significant[i].IsSymbol("-") && i + 1 < significant.Count)
            {
                i++;
            }
            return significant[i].Kind == TokenKind.Number;
        }

        private static string Bracket(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        private static string Argument(Dictionary<string, string> arguments, string name)
        {
            string value;
            return arguments.TryGetValue(name, out value) && !string.Equals(value, "NULL", StringComparison.OrdinalIgnoreCase) ? value : "";
        }

        private static int IntArgument(Dictionary<string, string> arguments, string name, int fallback)
        {
            int value;
            return int.TryParse(Argument(arguments, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
        }

        #endregion
    }
}
