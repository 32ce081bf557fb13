// Stand-in for Microsoft SQL Server: T-SQL tokens and the split of a batch into statements.

using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServer
{
    internal enum TokenKind
    {
        Space,
        Comment,
        Word,
        /// <summary>
        /// [identifier] or "identifier".
        /// </summary>
        Quoted,
        /// <summary>
        /// 'literal'.
        /// </summary>
        String,
        /// <summary>
        /// N'literal'.
        /// </summary>
        NString,
        Number,
        Symbol
    }

    /// <summary>
    /// One token; the statement text is the concatenation of its tokens' texts.
    /// </summary>
    internal class Token
    {
        public TokenKind Kind;
        public string Text;

        public Token(TokenKind kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        public bool IsSignificant
        {
            get { return Kind != TokenKind.Space && Kind != TokenKind.Comment; }
        }

        /// <summary>
        /// A name: a word that is no variable, or a quoted identifier.
        /// </summary>
        public bool IsIdentifier
        {
            get { return (Kind == TokenKind.Word && Text[0] != '@') || Kind == TokenKind.Quoted; }
        }

        /// <summary>
        /// The name without its brackets or quotes.
        /// </summary>
        public string Identifier
        {
            get
            {
                if (Kind != TokenKind.Quoted)
                {
                    return Text;
                }
                string inner = Text.Substring(1, Text.Length - 2);
                return Text[0] == '[' ? inner.Replace("]]", "]") : inner.Replace("\"\"", "\"");
            }
        }

        /// <summary>
        /// The value of a string literal.
        /// </summary>
        public string StringValue
        {
            get
            {
                string text = Kind == TokenKind.NString ? Text.Substring(1) : Text;
                return text.Substring(1, text.Length - 2).Replace("''", "'");
            }
        }

        public bool IsWord(string word)
        {
            return Kind == TokenKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsSymbol(string symbol)
        {
            return Kind == TokenKind.Symbol && Text == symbol;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// T-SQL tokenizer and statement splitter.
    /// </summary>
    internal static class SqlTokenizer
    {
        #region Constants

        private static readonly string[] statementStarts =
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "EXEC", "EXECUTE", "CREATE", "DROP", "ALTER",
            "BEGIN", "COMMIT", "ROLLBACK"
        };

        private static readonly string[] twoCharSymbols = { "<>", "!=", "<=", ">=", "!<", "!>", "||" };

        #endregion

        #region Public Methods

        /// <summary>
        /// Splits the text into tokens; an unclosed literal is error 105.
        /// </summary>
        public static List<Token> Tokenize(string sql)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i]))
                    {
                        i++;
                    }
                    tokens.Add(new Token(TokenKind.Space, sql.Substring(start, i - start)));
                }
                else if (c == '-' && At(sql, i + 1) == '-')
                {
                    while (i < sql.Length && sql[i] != '\n')
                    {
                        i++;
                    }
                    tokens.Add(new Token(TokenKind.Comment, sql.Substring(start, i - start)));
                }
                else if (c == '/' && At(sql, i + 1) == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 2;
                    tokens.Add(new Token(TokenKind.Comment, sql.Substring(start, i - start)));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && At(sql, i + 1) == '\''))
                {
                    i = c == '\'' ? i + 1 : i + 2;
                    i = ScanQuoted(sql, i, '\'', start);
                    tokens.Add(new Token(c == '\'' ? TokenKind.String : TokenKind.NString, sql.Substring(start, i - start)));
                }
                else if (c == '[')
                {
                    i = ScanQuoted(sql, i + 1, ']', start);
                    tokens.Add(new Token(TokenKind.Quoted, sql.Substring(start, i - start)));
                }
                else if (c == '"')
                {
                    i = ScanQuoted(sql, i + 1, '"', start);
                    tokens.Add(new Token(TokenKind.Quoted, sql.Substring(start, i - start)));
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(sql, i + 1))))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.'))
                    {
                        i++;
                    }
                    if (i < sql.Length && (sql[i] == 'e' || sql[i] == 'E') &&
                        (char.IsDigit(At(sql, i + 1)) || ((At(sql, i + 1) == '-' || At(sql, i + 1) == '+') && char.IsDigit(At(sql, i + 2)))))
                    {
                        i += 2;
                        while (i < sql.Length && char.IsDigit(sql[i]))
                        {
                            i++;
                        }
                    }
                    tokens.Add(new Token(TokenKind.Number, sql.Substring(start, i - start)));
                }
                else if (IsWordChar(c))
                {
                    while (i < sql.Length && (IsWordChar(sql[i]) || char.IsDigit(sql[i]) || sql[i] == '$'))
                    {
                        i++;
                    }
                    tokens.Add(new Token(TokenKind.Word, sql.Substring(start, i - start)));
                }
                else
                {
                    string two = i + 1 < sql.Length ? sql.Substring(i, 2) : null;
                    if (two != null && Array.IndexOf(twoCharSymbols, two) >= 0)
                    {
                        i += 2;
                    }
                    else
                    {
                        i++;
                    }
                    tokens.Add(new Token(TokenKind.Symbol, sql.Substring(start, i - start)));
                }
            }
            return tokens;
        }

        /// <summary>
        /// Splits a batch at ';' and where a new statement starts at paren depth 0.
        /// </summary>
        public static List<List<Token>> Split(List<Token> tokens)
        {
            List<List<Token>> statements = new List<List<Token>>();
            List<Token> current = new List<Token>();
            string kind = null;
            bool sawValues = false;
            bool sawSet = false;
            Token previous = null;
            int depth = 0;

            foreach (Token token in tokens)
            {
                if (token.IsSymbol("("))
                {
                    depth++;
                }
                else if (token.IsSymbol(")"))
                {
                    depth--;
                }
                else if (depth <= 0 && token.IsSymbol(";"))
                {
                    Flush(statements, ref current, ref kind);
                    previous = null;
                    continue;
                }

                if (depth <= 0 && token.Kind == TokenKind.Word && kind != null && StartsStatement(token, kind, previous, sawValues, sawSet))
                {
                    Flush(statements, ref current, ref kind);
                }

                current.Add(token);
                if (!token.IsSignificant)
                {
                    continue;
                }
                if (kind == null)
                {
                    kind = token.Text.ToUpperInvariant();
                    sawValues = false;
                    sawSet = false;
                }
                else if (depth <= 0 && token.IsWord("VALUES"))
                {
                    sawValues = true;
                }
                else if (depth <= 0 && token.IsWord("SET"))
                {
                    sawSet = true;
                }
                previous = token;
            }
            Flush(statements, ref current, ref kind);
            return statements;
        }

        /// <summary>
        /// The significant tokens of a statement.
        /// </summary>
        public static List<Token> Significant(List<Token> tokens)
        {
            return tokens.FindAll(t => t.IsSignificant);
        }

        public static string Join(IEnumerable<Token> tokens)
        {
            StringBuilder text = new StringBuilder();
            foreach (Token token in tokens)
            {
                text.Append(token.Text);
            }
            return text.ToString();
        }

        #endregion

        #region Private Methods

        private static bool StartsStatement(Token token, string kind, Token previous, bool sawValues, bool sawSet)
        {
            string word = token.Text.ToUpperInvariant();
            if (Array.IndexOf(statementStarts, word) < 0)
            {
                return false;
            }
            if (word == "SELECT")
            {
                if (previous != null && (previous.IsWord("UNION") || previous.IsWord("ALL") || previous.IsWord("EXCEPT") ||
                    previous.IsWord("INTERSECT") || previous.IsWord("AS")))
                {
                    return false;
                }
                if (kind == "INSERT" && !sawValues)
                {
                    return false;
                }
            }
            if (word == "SET" && kind == "UPDATE" && !sawSet)
            {
                return false;
            }
            return true;
        }

        private static void Flush(List<List<Token>> statements, ref List<Token> current, ref string kind)
        {
            if (current.Exists(t => t.IsSignificant))
            {
                statements.Add(current);
            }
            current = new List<Token>();
            kind = null;
        }

        private static int ScanQuoted(string sql, int i, char close, int start)
        {
            while (i < sql.Length)
            {
                if (sql[i] == close)
                {
                    if (At(sql, i + 1) == close)
                    {
                        i += 2;
                        continue;
                    }
                    return i + 1;
                }
                i++;
            }
            throw new ServerError(105, 15, string.Format("Unclosed quotation mark after the character string '{0}'.",
                sql.Substring(start + 1)));
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetter(c) || c == '_' || c == '@' || c == '#';
        }

        private static char At(string text, int index)
        {
            return index < text.Length ? text[index] : '\0';
        }

        #endregion
    }
}
