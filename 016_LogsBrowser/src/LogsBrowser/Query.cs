/*
 * Models saved log filters and turns them into a filter expression string. QueryField and
 * FieldOperator describe the configured fields, and each keeps a list plus a name-to-index
 * dictionary that must stay in step. A Query owns ordered QueryLine rows. AddNewQuery or EditQuery
 * writes those rows into a QueryFilter store, and GetQuery resolves each row against the field
 * configuration to build the expression. Any row that fails to resolve makes GetQuery return an
 * empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ESECCrmi;
using LandetroLogging;
using System.Globalization;

namespace LogsBrowser
{
    /// <summary>
    /// Set per field; GetQuery uses it to decide how a row's value is quoted, checked or converted.
    /// String is 0, so it is also the default of a field that was never set.
    /// </summary>
    public enum FieldType
    {
        String = 0,
        Date = 1,
        Time = 2,
        Numeric = 3
    }

    public class QueryField
    {
        public string LocalizedDescription = "";
        public string Description = "";
        public string FieldName = "";
        public FieldType FieldIconType;

        /// <summary>
        /// The operators dictionary maps an operator name to its index in this list, and
        /// AddOperator fills both together.
        /// </summary>
        public List<FieldOperator> operatorsList = new List<FieldOperator>();
        public Dictionary<string, int> operators = new Dictionary<string, int>();

        public void AddOperator(string name, FieldOperator fo)
        {
            // The index is taken before the Add, so the first operator gets 0 and the second 1. A
            // duplicate name makes Dictionary.Add throw ArgumentException.
            int index = operatorsList.Count;
            operatorsList.Add(fo);

            operators.Add(name, index);
        }
    }
    
    public class FieldOperator
    {
        public string LocalizedDescription = "";
        public string Description = "";
        public string Operator = "";

        /// <summary>
        /// Fixed value choices for this operator, indexed by name through valuesDictionary. When
        /// this list is non-empty, GetQuery expects the row's value to be one of these names.
        /// </summary>
        public List<CustomValues> valuesList = new List<CustomValues>();
        public Dictionary<string, int> valuesDictionary = new Dictionary<string, int>();
        public void AddValue(string name, CustomValues cv)
        {
            int index = valuesList.Count;
            valuesList.Add(cv);

            valuesDictionary.Add(name, index);
        }
    }

    public class CustomValues
    {
        public string LocalizedDescription = "";
        public string Description = "";
        public string Operator = "";
        public string Value = "";
    }

    public class Query
    {
        public string Name = "";
        public string Description = "";
        public string Id = "";

        public List<QueryLine> queryLines = new List<QueryLine>();

        /// <summary>
        /// Parses numbers with '.' as the decimal separator and ',' as the group separator
        /// regardless of the user's culture, so "3.5" reads as 3.5 even where the culture uses a
        /// comma.
        /// </summary>
        private NumberFormatInfo formatInfo;
        
        public Query()
        {
            Utils crmiUtils = new Utils();
            Id = crmiUtils.GenerateGUID();

            // The current culture's NumberFormat can be read-only, so it is cloned before its
            // separators are changed.
            formatInfo = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            formatInfo.NumberDecimalSeparator = ".";
            formatInfo.NumberGroupSeparator = ",";
        }

        public void EditQuery(QueryFilter queryFilter, string parentId)
        {
            if (queryFilter.MoveToQuery(Id))
            { 
            
                // Clears every stored line first by repeatedly removing the first one, so the rows
                // below replace the stored ones instead of merging with them.
                while (queryFilter.MoveFirstLine())
	            {
                     string id = queryFilter.GetLineProperty("position");
                     queryFilter.RemoveLine(id);
	            }

                queryFilter.SetQueryProperty("name", Name);
                queryFilter.SetQueryProperty("description", Description);
                queryFilter.SetQueryProperty("parent", parentId);

                for (int i = 0; i < queryLines.Count; i++)
                {
                    // Position, as a string, is the key passed to AddLine. A null Value makes the
                    // ToString call below throw NullReferenceException.
                    queryFilter.AddLine(Convert.ToString(queryLines[i].Position));
                    queryFilter.SetLineProperty("logicalLink", queryLines[i].LogicalLink);
                    queryFilter.SetLineProperty("negated", Convert.ToString(queryLines[i].Negated));
                    queryFilter.SetLineProperty("leftBrackets", Convert.ToString(queryLines[i].LeftBrackets));
                    queryFilter.SetLineProperty("rightBrackets", Convert.ToString(queryLines[i].RightBrackets));
                    queryFilter.SetLineProperty("fieldDescription", queryLines[i].FieldDescription);
                    queryFilter.SetLineProperty("operator", queryLines[i].Operator);
                    queryFilter.SetLineProperty("value", queryLines[i].Value.ToString());

                }

                queryFilter.Save();
            
            }
        }


        public void AddNewQuery(QueryFilter queryFilter, string parentId)
        {
            queryFilter.AddQuery(Id);
            queryFilter.SetQueryProperty("name", Name);
            queryFilter.SetQueryProperty("description", Description);
            queryFilter.SetQueryProperty("parent", parentId);

            for (int i = 0; i < queryLines.Count; i++)
            {
                queryFilter.AddLine(Convert.ToString(queryLines[i].Position));
                queryFilter.SetLineProperty("logicalLink", queryLines[i].LogicalLink);
                queryFilter.SetLineProperty("negated", Convert.ToString(queryLines[i].Negated));
                queryFilter.SetLineProperty("leftBrackets", Convert.ToString(queryLines[i].LeftBrackets));
                queryFilter.SetLineProperty("rightBrackets", Convert.ToString(queryLines[i].RightBrackets));
                queryFilter.SetLineProperty("fieldDescription", queryLines[i].FieldDescription);
                queryFilter.SetLineProperty("operator", queryLines[i].Operator);
                queryFilter.SetLineProperty("value", queryLines[i].Value.ToString());
            }

            queryFilter.Save();
        }

        // Values end up inside a quoted literal that is itself nested in a quoted string.
        private static string EscapeLiteral(string value)
        {
            // Each single quote becomes four: it is doubled once for the inner literal and again
            // for the outer string, so it's becomes it''''s.
            return value.Replace("'", "''''");
        }

        /// <summary>
        /// NumberStyles.Float allows surrounding whitespace, a leading sign, a decimal point and an
        /// exponent but no group separator, so "1e3" passes while "1,000" fails.
        /// </summary>
        private bool IsNumber(string value)
        {
            double parsed;
            return double.TryParse(value, NumberStyles.Float, formatInfo, out parsed);
        }

        public string GetQuery(Dictionary<string, int> fieldsDictionary, List<QueryField> fieldsList)
        {
            // Each row adds a leading space, its brackets, an optional NOT, the condition, then
            // LogicalLink with no separator. For example, one left and one right bracket, field
            // Size, operator >, value 10 and link AND give " (Size > 10)AND".
            string filterQuery = "";
            for (int i = 0; i < queryLines.Count; i++)
            {
                QueryLine ql = queryLines[i];

                StringBuilder leftBraces = new StringBuilder();
                for (int l = 0; l < ql.LeftBrackets; l++)
                {
                    leftBraces.Append("(");
                }

                StringBuilder rightBraces = new StringBuilder();
                for (int r = 0; r < ql.RightBrackets; r++)
                {
                    rightBraces.Append(")");
                }

                // An unknown field or operator logs an error and returns an empty string, which
                // discards the rows already built.
                if (!fieldsDictionary.ContainsKey(ql.FieldDescription))
                {
                    LandetroLogging.LANDETROLog.LogError("The fields configuration does not contain definition for {0}", ql.FieldDescription);
                    return "";
                }
                QueryField qf = fieldsList[fieldsDictionary[ql.FieldDescription]];
                if (!qf.operators.ContainsKey(ql.Operator))
                {
                    LandetroLogging.LANDETROLog.LogError("The field {0} in configuration does not contain operator {1}", qf.Description, ql.Operator);
                    return "";
                }

                string not = "";
                if (ql.Negated)
                {
                    not = "NOT ";
                }

                FieldOperator op = qf.operatorsList[qf.operators[ql.Operator]];
                string opArg = op.Operator;
                // The match is case-insensitive and builds three LIKE tests: starts with, contains
                // and ends with. The doubled quotes form the literal inside the outer string, so
                // value ab on field F gives (F LIKE ''ab%'' OR F LIKE ''%ab%'' OR F LIKE ''%ab'').
                if (string.Compare(opArg, "@Contains", true) == 0)
                {
                    filterQuery = filterQuery + " " + leftBraces.ToString() + not +
                        string.Format("({0} LIKE ''{1}%'' OR {0} LIKE ''%{1}%'' OR {0} LIKE ''%{1}'')",
                        qf.FieldName, EscapeLiteral(ql.Value.ToString())) +
                        rightBraces + ql.LogicalLink;
                }
                else if (opArg.StartsWith("@Custom=", StringComparison.OrdinalIgnoreCase))
                {
                    // The text after the marker is a format string whose {0} receives the escaped
                    // value. Any other braces in it must be doubled, or string.Format throws
                    // FormatException.
                    string customFormat = opArg.Replace("@Custom=", "");
                    filterQuery = filterQuery + " " + leftBraces.ToString() + not +
                        string.Format(customFormat, EscapeLiteral(ql.Value.ToString())) + " " +
                        rightBraces + ql.LogicalLink;
                }
                else
                {
                    string val = "";
                    if (op.valuesList.Count > 0)
                    {
                        // The row's value must be a key of valuesDictionary; a name that is not
                        // configured throws KeyNotFoundException.
                        CustomValues cv = op.valuesList[op.valuesDictionary[ql.Value.ToString()]];
                        val = cv.Value;
                        if (cv.Operator != "")
                        {
                            opArg = cv.Operator;
                        }
                        // A value whose operator is exactly @Custom is inserted as the whole
                        // condition, without field name or operator, and continue skips the
                        // generic append below.
                        if (cv.Operator == "@Custom")
                        {
                            filterQuery = filterQuery + " " + leftBraces.ToString() + not +
                                cv.Value + rightBraces + ql.LogicalLink;
                            continue;
                        }
                    }
                    else
                    {
                        if (qf.FieldIconType == FieldType.String)
                        {
                            val = "''" + EscapeLiteral(ql.Value.ToString()) + "''";
                        }
                        else if (qf.FieldIconType == FieldType.Numeric)
                        {
                            // Numeric and Time values are checked and then inserted as typed. A
                            // value that fails the check ends the whole query with an empty
                            // string.
                            val = ql.Value.ToString();
                            if (!IsNumber(val))
                            {
                                LandetroLogging.LANDETROLog.LogError("The value {0} for field {1} is not a number", val, qf.Description);
                                return "";
                            }
                        }
                        else if (qf.FieldIconType == FieldType.Date)
                        {
                            int days = (int)Math.Floor(Convert.ToDouble(ql.Value, formatInfo)) - 2;
                            val = days.ToString();
                        }
                        else if (qf.FieldIconType == FieldType.Time)
                        {
                            val = ql.Value.ToString();
                            if (!IsNumber(val))
                            {
                                LandetroLogging.LANDETROLog.LogError("The value {0} for field {1} is not a number", val, qf.Description);
                                return "";
                            }
                        }
                    }
                    filterQuery = filterQuery + " " + leftBraces.ToString() + not +
                        qf.FieldName + " " + opArg + " " + val + rightBraces + ql.LogicalLink;
                }
            }
            return filterQuery;
        }

        /// <summary>
        /// The Id is copied too, so the copy has the same identity. Lines are copied into new
        /// QueryLine objects, but each Value object reference is shared.
        /// </summary>
        public void CopyFrom(Query query)
        {
            this.Description = query.Description;
            this.Id = query.Id;
            this.Name = query.Name;
            this.queryLines.Clear();
            for (int i = 0; i < query.queryLines.Count; i++)
            {
                QueryLine ql = query.queryLines[i];
                QueryLine ql2 = new QueryLine();
                ql2.CopyFrom(ql);
                queryLines.Add(ql2);
            }
        }
    }

    /// <summary>
    /// One condition row of a Query. Value is an object that is turned into text with ToString
    /// wherever it is written or used, so it must not be null.
    /// </summary>
    public class QueryLine
    {
        public int Position = 0;
        public string LogicalLink = "";
        public bool Negated = false;
        public int LeftBrackets = 0;
        public int RightBrackets = 0;
        public string FieldDescription = "";
        public string Operator = "";
        public object Value = null;

        public void CopyFrom(QueryLine ql)
        {
            this.Position = ql.Position;
            this.LogicalLink = ql.LogicalLink;
            this.Negated = ql.Negated;
            this.LeftBrackets = ql.LeftBrackets;
            this.RightBrackets = ql.RightBrackets;
            this.FieldDescription = ql.FieldDescription;
            this.Operator = ql.Operator;
            this.Value = ql.Value;
        }
    }
}
