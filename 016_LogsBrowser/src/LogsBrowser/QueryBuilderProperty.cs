/*
 * Edits one log query as a property page: a name, a description and an ordered list of condition
 * lines, each with brackets, an optional negation, a field, an operator, a value and a logical
 * link to the next line. The list view runs in virtual mode, so each row's text is built on demand
 * from queryInformation.queryLines, and every edit changes that list in place, then refreshes the
 * view and sets IsDirty. Field and operator metadata come from FieldsList and FieldsDictionary,
 * and QueryFilter is walked to check for duplicate names. Validation runs when the form closes
 * with OK and blocks empty queries, missing or duplicate names and unbalanced brackets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CommonUtils.PropertyPage;
using CommonUtils;
using System.Globalization;
using LogsBrowser.Properties;
using ESECCrmi;

namespace LogsBrowser
{
    public sealed partial class QueryBuilderProperty : PropertyPageBase
    {        
        /// <summary>
        /// The query being edited; every handler reads and writes its queryLines directly, so a
        /// Query assigned through QueryInformation is changed in place.
        /// </summary>
        Query queryInformation = new Query();

        /// <summary>
        /// Maps a line's FieldDescription to an index into fieldsList; rendering a row does both
        /// lookups in turn.
        /// </summary>
        Dictionary<string, int> fieldsDictionary;
        List<QueryField> fieldsList;
        QueryFilter queryFilter;
        /// <summary>
        /// Holds the four link keywords in the same order as the four cbLogicalLink entries, so a
        /// combo index and a list index mean the same link.
        /// </summary>
        List<string> internalOperatorsList = new List<string>();       //to preserve the order...
        /// <summary>
        /// The name the page treats as the stored one, captured on Shown and after each save;
        /// duplicate checks skip names that match it.
        /// </summary>
        string initialQueryName;
        /// <summary>
        /// A writable copy of the current culture's number format with "." and "," separators, so
        /// changing it does not touch the culture itself.
        /// </summary>
        NumberFormatInfo formatInfo;

        bool isAddOperation = false;
        /// <summary>
        /// Stays false while Load fills the view, so SetVirtualListSize in Load leaves IsDirty
        /// false; handlers assign IsDirty = initialized.
        /// </summary>
        bool initialized = false;           //used to determine "IsDirty" status while adding/changing properties

        /// <summary>
        /// Set around code that pushes a line's values into cbNot and cbLogicalLink, so their
        /// change handlers skip the IsDirty update for those syncs.
        /// </summary>
        bool ignoreDataStatus = false;

        public Dictionary<string, int> FieldsDictionary
        {
            set
            {
                fieldsDictionary = value;
            }
        }

        public List<QueryField> FieldsList
        {
            get
            {
                return fieldsList;
            }
            set
            {
                fieldsList = value;
            }
        }

        public QueryFilter QueryFilter
        {
            get
            {
                return queryFilter;
            }
            set
            {
                queryFilter = value;
            }
        }

        public Query QueryInformation
        {
            get
            {
                return queryInformation;
            }
            set
            {
                queryInformation = value;                
            }
        }

        public QueryBuilderProperty()
        {
            InitializeComponent();
            internalOperatorsList.Clear();
            internalOperatorsList.AddRange(new string[] {"AND", "OR", "AND NOT", "OR NOT"});

            formatInfo = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            formatInfo.NumberDecimalSeparator = ".";
            formatInfo.NumberGroupSeparator = ",";
        }

        public bool IsAddOperation
        {
            get
            {
                return isAddOperation;
            }
            set
            {
                // The gap is measured from the current OK and Cancel positions, so toggling keeps
                // it. For example, with OK at 200, Cancel at 281, width 75 and Apply at 362, the
                // gap is 6; add mode puts OK at 281 and Cancel at 362, and the other branch puts
                // them back at 200 and 281.
                isAddOperation = value;
                if (isAddOperation)
                {
                    btnApply.Visible = false;
                    int spaceBetweenControls = btnCancel.Left - btnOK.Left - btnOK.Width;
                    btnOK.Left = btnApply.Left - btnApply.Width - spaceBetweenControls;
                    btnCancel.Left = btnApply.Left;                    
                }
                else
                {
                    btnApply.Visible = true;
                    int spaceBetweenControls = btnCancel.Left - btnOK.Left - btnOK.Width;
                    btnOK.Left = btnApply.Left - btnApply.Width * 2 - spaceBetweenControls * 2;
                    btnCancel.Left = btnApply.Left - btnApply.Width - spaceBetweenControls;
                }
            }
        }

        private void QueryBuilder_Load(object sender, EventArgs e)
        {
            // Called before initialized is set, so any IsDirty it assigns comes out false.
            SetVirtualListSize(queryInformation.queryLines.Count);

            // Runs the selection handler with no selection, which disables the per-line controls
            // and arms the timer.
            lvConditions_SelectedIndexChanged(null, null);

            initialized = true;

            // initialized is already true, so these assignments mark the page dirty; the Shown
            // handler clears that again.
            edDescription.Text = queryInformation.Description;
            edName.Text = queryInformation.Name;            
        }

        void lvConditions_QueryItemText(int item, int subItem, out string text)
        {
            // Builds the row text from brackets, negation, field, operator, value and link. With
            // two left brackets, no right ones, a String value x that is not in the operator's
            // value table and a link of AND, it gives "((", then the field, operator and 'x', an
            // empty bracket slot and the first combo entry.
            text = "";

            QueryLine ql = queryInformation.queryLines[item];

            StringBuilder leftBrackets = new StringBuilder();
            for (int i = 0; i < ql.LeftBrackets; i++)
            {
                leftBrackets.Append("(");
            }

            StringBuilder rightBrackets = new StringBuilder();
            for (int i = 0; i < ql.RightBrackets; i++)
            {
                rightBrackets.Append(")");
            }

            string negation = "";
            if (ql.Negated)
            {
                negation = Resources.NegationOperatorDesc + " ";                
            }

            // Throws if the line names a field absent from fieldsDictionary or an operator absent
            // from that field's table.
            QueryField field = fieldsList[fieldsDictionary[ql.FieldDescription]];
            FieldOperator op = field.operatorsList[field.operators[ql.Operator]];

            FieldType fieldType = field.FieldIconType;
          
            string valueStr = "";
            if (fieldType == FieldType.Numeric)
            {
                valueStr = ql.Value.ToString();
            }
            else if (fieldType == FieldType.String)
            {
                valueStr = "'" + ql.Value.ToString() + "'";
                if (op.valuesDictionary.ContainsKey(ql.Value.ToString()))
                {
                    int opValIndex = op.valuesDictionary[ql.Value.ToString()];
                    if (opValIndex >= 0 && opValIndex < op.valuesList.Count)
                    {
                        valueStr = "'" + op.valuesList[opValIndex].LocalizedDescription + "'";
                    }
                }
            }                          
            else if (fieldType == FieldType.Date || fieldType == FieldType.Time)
            {                
                FieldOperator opDate = field.operatorsList[field.operators[ql.Operator]];
                // When the operator has no fixed value list, the stored value is read as an OLE
                // Automation date number, so 0.5 shows as midday in Time mode and the integer part
                // selects the day in Date mode.
                if (opDate.valuesList.Count == 0)
                {
                    if (fieldType == FieldType.Date)
                    {
                        DateTime dt = DateTime.FromOADate(ESECCrmi.Utils.SafeConvertToDouble(ql.Value.ToString()));
                        valueStr = dt.ToShortDateString();
                    }
                    else if (fieldType == FieldType.Time)
                    {
                        DateTime dt = DateTime.FromOADate(ESECCrmi.Utils.SafeConvertToDouble(ql.Value.ToString()));
                        valueStr = dt.ToLongTimeString();
                    }
                }
                else
                {
                    valueStr = ql.Value.ToString();
                    if (opDate.valuesDictionary.ContainsKey(ql.Value.ToString()))
                    {
                        int opValIndex = opDate.valuesDictionary[ql.Value.ToString()];
                        if (opValIndex >= 0 && opValIndex < opDate.valuesList.Count)
                        {
                            valueStr = opDate.valuesList[opValIndex].LocalizedDescription;
                        }
                    }
                }
            }

            string logLink = "";
            // Lines without a recognised link, such as the last one whose link is empty, get no
            // link text.
            if (IndexOfLogicalOpLink(ql) != -1)
            {
                logLink = cbLogicalLink.Items[IndexOfLogicalOpLink(ql)].ToString();
            }

            text = String.Format("{0} {1}{2} {3} {4} {5} {6}", leftBrackets.ToString(), negation, field.LocalizedDescription,
                op.LocalizedDescription, valueStr, rightBrackets.ToString(), logLink);            
        }

        private int IndexOfLogicalOpLink(QueryLine ql)
        {
            // Upper-cases the stored link before lookup, so "or not" gives 3 and an empty or
            // unknown link gives -1.
            return internalOperatorsList.IndexOf(ql.LogicalLink.ToUpper());                          
        }

        private void cbNot_CheckedChanged(object sender, EventArgs e)
        {
            // Reads the first selected index, so it relies on exactly one row being selected;
            // ToggleEnabledControls disables the checkbox otherwise.
            QueryLine ql = queryInformation.queryLines[lvConditions.SelectedIndices[0]];
            if (!ignoreDataStatus)
            {
                // Compares before the assignment below, so IsDirty is true only when the value
                // really changes after Load.
                IsDirty = initialized && ql.Negated != cbNot.Checked;
            }
            ql.Negated = cbNot.Checked;
            lvConditions.Refresh();            
        }

        private void lvConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty selection also occurs while the selection moves between rows, so the timer
            // re-reads the state once it has settled.
            if (lvConditions.SelectedItems.Count == 0)
            {
                timerConditions.Enabled = true;
            }
            ToggleEnabledControls(lvConditions.SelectedItems.Count == 1);            
            if (lvConditions.SelectedItems.Count == 1)
            {
                QueryLine ql = queryInformation.queryLines[lvConditions.SelectedIndices[0]];
                ignoreDataStatus = true;
                cbNot.Checked = ql.Negated;
                ignoreDataStatus = false;
                // The last line links to nothing, so its link combo stays disabled and is not
                // synced.
                if (lvConditions.VirtualListSize - 1 == lvConditions.SelectedIndices[0])
                {
                    cbLogicalLink.Enabled = false;
                }
                else
                {
                    ignoreDataStatus = true;
                    cbLogicalLink.SelectedIndex = IndexOfLogicalOpLink(ql);
                    ignoreDataStatus = false;
                }

                UpdateBracketButtons(ql);
            }

            // Up needs a row above and Down a row below; both need a single selection.
            btnUp.Enabled = lvConditions.SelectedIndices.Count == 1 && lvConditions.SelectedIndices[0] > 0;
            btnDown.Enabled = lvConditions.SelectedIndices.Count == 1 && lvConditions.SelectedIndices[0] < lvConditions.VirtualListSize - 1;
            btnEdit.Enabled = lvConditions.SelectedItems.Count == 1;
            btnDelete.Enabled = lvConditions.SelectedItems.Count > 0;
        }

        private void UpdateBracketButtons(QueryLine ql)
        {
            btnRemLeft.Enabled = ql.LeftBrackets > 0;
            btnRemRight.Enabled = ql.RightBrackets > 0;
        }

        private void ToggleEnabledControls(bool enable)
        {
            cbLogicalLink.Enabled = enable;
            cbNot.Enabled = enable;
            btnAddLeft.Enabled = enable;
            btnAddRight.Enabled = enable;
            btnRemLeft.Enabled = enable;
            btnRemRight.Enabled = enable;
        }
              
        private void cbLogicalLink_SelectedIndexChanged(object sender, EventArgs e)
        {
            // As with cbNot, needs a single selected row; the old and new link index are compared
            // before the link is replaced.
            QueryLine ql = queryInformation.queryLines[lvConditions.SelectedIndices[0]];
            if (!ignoreDataStatus)
            {
                IsDirty = initialized && IndexOfLogicalOpLink(ql) != cbLogicalLink.SelectedIndex;
            }
            ql.LogicalLink = internalOperatorsList[cbLogicalLink.SelectedIndex];
            lvConditions.Refresh();
        }

        private void btnAddLeft_Click(object sender, EventArgs e)
        {
            QueryLine ql = queryInformation.queryLines[lvConditions.SelectedIndices[0]];
            // Bracket counts are not bounded here; balance is only checked in ValidateData, and
            // the remove buttons are disabled at zero by UpdateBracketButtons.
            ql.LeftBrackets++;
            UpdateBracketButtons(ql);
            lvConditions.Refresh();

            IsDirty = initialized;
        }

        private void btnAddRight_Click(object sender, EventArgs e)
        {
            QueryLine ql = queryInformation.queryLines[lvConditions.SelectedIndices[0]];
            ql.RightBrackets++;
            UpdateBracketButtons(ql);
            lvConditions.Refresh();

            IsDirty = initialized;
        }

        private void btnRemLeft_Click(object sender, EventArgs e)
        {
            QueryLine ql = queryInformation.queryLines[lvConditions.SelectedIndices[0]];
            ql.LeftBrackets--;
            UpdateBracketButtons(ql);
            lvConditions.Refresh();

            IsDirty = initialized;
        }

        private void btnRemRight_Click(object sender, EventArgs e)
        {
            QueryLine ql = queryInformation.queryLines[lvConditions.SelectedIndices[0]];
            ql.RightBrackets--;
            UpdateBracketButtons(ql);
            lvConditions.Refresh();

            IsDirty = initialized;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {            
            EditQueryLine editQueryLine = new EditQueryLine();                        
            editQueryLine.Fields = fieldsList;
            editQueryLine.FieldsDictionary = fieldsDictionary;
            // A null QueryLine makes the dialog create a new line; the result is copied so the
            // list holds its own instance.
            editQueryLine.QueryLine = null;

            if (editQueryLine.ShowDialog() == DialogResult.OK)
            {
                QueryLine ql = new QueryLine();
                ql.CopyFrom(editQueryLine.QueryLine);

                List<int> positions = new List<int>();
                // The new line gets the highest existing Position plus one, so positions 3, 7 and
                // 5 give 8; with no lines the copied Position is kept.
                for (int i = 0; i < queryInformation.queryLines.Count; i++) positions.Add(queryInformation.queryLines[i].Position);
                positions.Sort();
                if (positions.Count > 0) ql.Position = positions[positions.Count - 1] + 1;

                // The former last line had an empty link; it gets "AND" so it joins the new line.
                if (queryInformation.queryLines.Count > 0 && queryInformation.queryLines[queryInformation.queryLines.Count - 1].LogicalLink == "")
                {
                    queryInformation.queryLines[queryInformation.queryLines.Count - 1].LogicalLink = internalOperatorsList[0];
                }
                queryInformation.queryLines.Add(ql);

                SetVirtualListSize(queryInformation.queryLines.Count);
                lvConditions.Refresh();
                // Refreshes button states for the current selection after the row count changes.
                lvConditions_SelectedIndexChanged(null, null);
                IsDirty = initialized;
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            EditQueryLine editQueryLine = new EditQueryLine();
            editQueryLine.Fields = fieldsList;
            editQueryLine.FieldsDictionary = fieldsDictionary;

            // The dialog edits a copy, so cancelling leaves the line untouched; only OK copies the
            // result back.
            QueryLine ql = queryInformation.queryLines[lvConditions.SelectedIndices[0]];
            editQueryLine.QueryLine = new QueryLine();
            editQueryLine.QueryLine.CopyFrom(ql);
            if (editQueryLine.ShowDialog() == DialogResult.OK)
            {
                ql.CopyFrom(editQueryLine.QueryLine);
                lvConditions.Refresh();
                IsDirty = initialized;
            }
        }

        /// <summary>
        /// One-shot recheck armed by the selection handler: it repeats the per-line sync, leaves Up
        /// and Down alone and disables itself at the end.
        /// </summary>
        private void timerConditions_Tick(object sender, EventArgs e)
        {
            ToggleEnabledControls(lvConditions.SelectedItems.Count == 1);
            if (lvConditions.SelectedItems.Count == 1)
            {
                QueryLine ql = queryInformation.queryLines[lvConditions.SelectedIndices[0]];
                // These sets are wrapped in ignoreDataStatus. Their change handlers therefore
                // leave IsDirty untouched here.
                ignoreDataStatus = true;
                cbNot.Checked = ql.Negated;
                ignoreDataStatus = false;
                if (lvConditions.VirtualListSize - 1 == lvConditions.SelectedIndices[0])
                {
                    cbLogicalLink.Enabled = false;
                }
                else
                {
                    ignoreDataStatus = true;
                    cbLogicalLink.SelectedIndex = IndexOfLogicalOpLink(ql);
                    ignoreDataStatus = false;
                }
                UpdateBracketButtons(ql);
            }
            btnEdit.Enabled = lvConditions.SelectedItems.Count == 1;
            btnDelete.Enabled = lvConditions.SelectedItems.Count > 0;
            timerConditions.Enabled = false;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            queryInformation.queryLines.Clear();
            SetVirtualListSize(0);
            lvConditions.Refresh();
            IsDirty = initialized;
        }

        /// <summary>
        /// Resizes the virtual list and enables Clear, Delete and Edit only when rows exist, and
        /// the link combo only when there are at least two.
        /// </summary>
        private void SetVirtualListSize(int newSize)
        {
            lvConditions.VirtualListSize = newSize;
            btnClear.Enabled = newSize > 0;
            btnDelete.Enabled = newSize > 0;
            btnEdit.Enabled = newSize > 0;
            cbLogicalLink.Enabled = newSize > 1;
            // A single line has nothing to link to, so its link is cleared; IsDirty is set from
            // whether a link was there, and that can also set it to false.
            if (newSize == 1)
            {
                QueryLine ql = queryInformation.queryLines[0];
                IsDirty = initialized && ql.LogicalLink != "";
                ql.LogicalLink = "";
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Lines are collected first and removed by reference, so deleting one does not shift
            // the indices of the others still to be read.
            List<QueryLine> queryLinesToDelete = new List<QueryLine>();

            int maxIndex = 0;
            for (int i = 0; i < lvConditions.SelectedIndices.Count; i++)
            {
                maxIndex = Math.Max(maxIndex, lvConditions.SelectedIndices[i]);
                QueryLine ql = queryInformation.queryLines[lvConditions.SelectedIndices[i]];                
                queryLinesToDelete.Add(ql);
            }

            for (int i = 0; i < queryLinesToDelete.Count; i++)
            {
                queryInformation.queryLines.Remove(queryLinesToDelete[i]);
            }

            SetVirtualListSize(queryInformation.queryLines.Count);
            
            if (queryInformation.queryLines.Count <= 1)
            {
                btnUp.Enabled = false;
                btnDown.Enabled = false;
                btnAddRight.Enabled = false;
                btnAddLeft.Enabled = false;
                btnRemRight.Enabled = false;
                btnRemLeft.Enabled = false;
                cbNot.Enabled = false;
            }            

            // If the highest deleted index is now past the end, the new last row is selected:
            // deleting row 4 of 5 leaves 4 rows and selects row 3.
            if (maxIndex >= queryInformation.queryLines.Count && queryInformation.queryLines.Count > 0)
            {
                lvConditions.SelectedIndices.Clear();
                lvConditions.SelectItem(queryInformation.queryLines.Count - 1, true);
            }

            // The line now at the end must not link onward, so its link is cleared.
            if (queryInformation.queryLines.Count > 0 && queryInformation.queryLines[queryInformation.queryLines.Count - 1].LogicalLink != "")
            {
                queryInformation.queryLines[queryInformation.queryLines.Count - 1].LogicalLink = "";
            }

            lvConditions.Refresh();            
            IsDirty = initialized;            
        }

        private void QueryBuilder_SaveData(bool isNew, PropertyPageBase sender)
        {                                           
            // After a save the saved name becomes the reference for later duplicate checks, so
            // pressing Apply again does not flag it as a duplicate of itself.
            initialQueryName = edName.Text;
        }

        private void edName_TextChanged(object sender, EventArgs e)
        {
            // Stored trimmed; validation compares trimmed text too.
            queryInformation.Name = edName.Text.Trim();            
            IsDirty = initialized;
        }

        private void edDescription_TextChanged(object sender, EventArgs e)
        {
            queryInformation.Description = edDescription.Text.Trim();            
            IsDirty = initialized;
        }

        private bool QueryBuilderProperty_ValidateData()
        {
            // Checks run in order: empty query, missing name, duplicate name, then brackets; the
            // first failure shows a warning and stops.
            if (queryInformation.queryLines.Count == 0)
            {
                MsgBox.Show(Resources.QueryBuilderEmptyQuery, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (edName.Text.Trim() == "")
            {
                MsgBox.Show(Resources.QueryBuilderNoName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                edName.Focus();
                return false;
            }

            bool originalQueryNameChanged = false;
            // A name equal to the reference name, ignoring case, skips the duplicate lookup, so
            // renaming only by case is allowed.
            if (String.Compare(initialQueryName, edName.Text.Trim(), true) == 0) 
            {
                originalQueryNameChanged = true;
            }

            // Otherwise the filter is searched when adding a query, or when the name differs from
            // the reference name.
            if (!originalQueryNameChanged && (IsAddOperation && QueryNameExists(edName.Text.Trim()) ||  
                initialQueryName != edName.Text.Trim() && QueryNameExists(edName.Text.Trim())))
            {
                MsgBox.Show(Resources.DuplicateQueryName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                edName.Focus();
                return false;
            }

            // Running balance of open brackets: lines with (left, right) of (2,0), (0,1), (0,1)
            // give 2, 1, 0 and pass, while a first line of (0,1) drops to -1 and fails at once.
            int bracketDifference = 0;            
            for (int i = 0; i < queryInformation.queryLines.Count; i++)
            {
                bracketDifference += queryInformation.queryLines[i].LeftBrackets - queryInformation.queryLines[i].RightBrackets;
                if (bracketDifference < 0)
                {
                    MsgBox.Show(Resources.QueryBuilderInvalidBrackets, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }                
            }

            // Brackets still open after the last line also fail.
            if (bracketDifference != 0)
            {
                MsgBox.Show(Resources.QueryBuilderInvalidBrackets, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }
     
        private void btnUp_Click(object sender, EventArgs e)
        {
            // Needs a selected row that is not the first; btnUp is enabled only then.
            QueryLine current = queryInformation.queryLines[lvConditions.SelectedIndices[0]];
            int position = queryInformation.queryLines.IndexOf(current);
            QueryLine prev = queryInformation.queryLines[position - 1];
            //swap line link operators
            string logicalLink = current.LogicalLink;
            current.LogicalLink = prev.LogicalLink;
            prev.LogicalLink = logicalLink;
            //swap brackets            
            int leftBrackets = current.LeftBrackets;
            int rightBrackets = current.RightBrackets;
            current.LeftBrackets = prev.LeftBrackets;
            current.RightBrackets = prev.RightBrackets;
            prev.LeftBrackets = leftBrackets;
            prev.RightBrackets = rightBrackets;
            //swap lines            
            queryInformation.queryLines.Remove(current);
            queryInformation.queryLines.Insert(position - 1, current);

            lvConditions.Refresh();
            IsDirty = initialized;
            // Moves the selection along with the line, so repeated clicks keep moving the same
            // condition.
            lvConditions.SelectItem(position, false);
            lvConditions.SelectItem(position - 1, true);
            btnUp.Focus();
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            // Mirror of btnUp_Click towards the end; needs a selected row that is not the last.
            QueryLine current = queryInformation.queryLines[lvConditions.SelectedIndices[0]];
            int position = queryInformation.queryLines.IndexOf(current);
            QueryLine after = queryInformation.queryLines[position + 1];
            //swap line link operators
            string logicalLink = current.LogicalLink;
            current.LogicalLink = after.LogicalLink;
            after.LogicalLink = logicalLink;
            //swap brackets            
            int leftBrackets = current.LeftBrackets;
            int rightBrackets = current.RightBrackets;
            current.LeftBrackets = after.LeftBrackets;
            current.RightBrackets = after.RightBrackets;
            after.LeftBrackets = leftBrackets;
            after.RightBrackets = rightBrackets;
            //swap lines            
            queryInformation.queryLines.Remove(current);
            queryInformation.queryLines.Insert(position + 1, current);

            lvConditions.Refresh();
            IsDirty = initialized;
            lvConditions.SelectItem(position, false);
            lvConditions.SelectItem(position + 1, true);
            btnDown.Focus();
        }

        private void QueryBuilderProperty_Shown(object sender, EventArgs e)
        {            
            // Runs after Load, so the name loaded into the text box becomes the reference and the
            // dirty flag set by loading is cleared.
            initialQueryName = edName.Text;            
            IsDirty = false;
        }
        
        private void QueryBuilderProperty_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Keeps the form open only when closing with OK and validation fails; other results
            // close without checks.
            e.Cancel = DialogResult == DialogResult.OK && !QueryBuilderProperty_ValidateData();
        }

        private bool QueryNameExists(string newQueryName)
        {
            // Walks every query the filter returns and compares the "name" property ignoring case;
            // the first match ends the search.
            bool moveFirstResult = queryFilter.MoveFirstQuery();
            while (moveFirstResult)
            {
                if (String.Compare(queryFilter.GetQueryProperty("name"), newQueryName, true) == 0)
                {
                    return true;
                }
                moveFirstResult = queryFilter.MoveNextQuery();
            }
            return false;
        }

        private void lvConditions_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Reuses the Edit button handler, which reads the first selected row.
            btnEdit_Click(sender, null);
        }                  
    }
}
