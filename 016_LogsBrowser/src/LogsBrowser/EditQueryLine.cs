using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace LogsBrowser
{
    /// <summary>
    /// Edits one condition of a query: a field of the catalogue, one of its operators and the
    /// value (typed, picked from the operator's values, or a date or time). The condition's link,
    /// negation and brackets are kept as they were.
    /// </summary>
    public partial class EditQueryLine : Form
    {
        #region Private Members

        private List<QueryField> fields;
        private Dictionary<string, int> fieldsDictionary;
        private QueryLine queryLine;
        private NumberFormatInfo formatInfo;

        /// <summary>
        /// The value editor shown: edValue, cbValue or dtValue (a Visible test fails before the
        /// dialog is shown).
        /// </summary>
        private Control valueEditor;

        #endregion

        #region Constructor

        public EditQueryLine()
        {
            InitializeComponent();

            formatInfo = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The fields of the catalogue.
        /// </summary>
        public List<QueryField> Fields
        {
            get { return fields; }
            set { fields = value; }
        }

        /// <summary>
        /// The index in Fields of each field description.
        /// </summary>
        public Dictionary<string, int> FieldsDictionary
        {
            get { return fieldsDictionary; }
            set { fieldsDictionary = value; }
        }

        /// <summary>
        /// The condition edited; null for a new one. After OK, the condition entered: the field
        /// and operator descriptions, and the value (the description of a value picked from the
        /// operator's values, a date or time as OLE Automation date text, else the text typed).
        /// </summary>
        public QueryLine QueryLine
        {
            get { return queryLine; }
            set { queryLine = value; }
        }

        #endregion

        #region Private Methods

        private QueryField SelectedField
        {
            get { return cbField.SelectedIndex < 0 ? null : fields[cbField.SelectedIndex]; }
        }

        private FieldOperator SelectedOperator
        {
            get
            {
                QueryField field = SelectedField;
                if (field == null || cbOperator.SelectedIndex < 0)
                {
                    return null;
                }
                return field.operatorsList[cbOperator.SelectedIndex];
            }
        }

        /// <summary>
        /// Shows the value editor that fits the field and operator.
        /// </summary>
        private void ShowValueEditor()
        {
            QueryField field = SelectedField;
            FieldOperator op = SelectedOperator;

            bool hasValues = op != null && op.valuesList.Count > 0;
            bool isDate = !hasValues && field != null && field.FieldIconType == FieldType.Date;
            bool isTime = !hasValues && field != null && field.FieldIconType == FieldType.Time;

            cbValue.Items.Clear();
            if (hasValues)
            {
                for (int i = 0; i < op.valuesList.Count; i++)
                {
                    cbValue.Items.Add(op.valuesList[i].LocalizedDescription);
                }
                cbValue.SelectedIndex = 0;
            }

            dtValue.Format = isTime ? DateTimePickerFormat.Time : DateTimePickerFormat.Short;
            dtValue.ShowUpDown = isTime;

            valueEditor = hasValues ? (Control)cbValue : (isDate || isTime ? (Control)dtValue : edValue);
            cbValue.Visible = valueEditor == cbValue;
            dtValue.Visible = valueEditor == dtValue;
            edValue.Visible = valueEditor == edValue;

            UpdateOK();
        }

        /// <summary>
        /// OK is enabled when the value fits the field: typed text must not be empty, and a number
        /// field takes a number.
        /// </summary>
        private void UpdateOK()
        {
            bool valid = SelectedOperator != null;
            if (valid && valueEditor == edValue)
            {
                string text = edValue.Text.Trim();
                if (SelectedField.FieldIconType == FieldType.Numeric || SelectedField.FieldIconType == FieldType.Time)
                {
                    double number;
                    valid = double.TryParse(text, NumberStyles.Float, formatInfo, out number);
                }
                else
                {
                    valid = text != "";
                }
            }
            btnOK.Enabled = valid;
        }

        #endregion

        #region Event Handlers

        private void EditQueryLine_Load(object sender, EventArgs e)
        {
            cbField.Items.Clear();
            for (int i = 0; i < fields.Count; i++)
            {
                cbField.Items.Add(fields[i].LocalizedDescription);
            }

            if (queryLine == null || !fieldsDictionary.ContainsKey(queryLine.FieldDescription))
            {
                if (cbField.Items.Count > 0)
                {
                    cbField.SelectedIndex = 0;
                }
                UpdateOK();
                return;
            }

            // an existing condition: its field, operator and value
            QueryField field = fields[fieldsDictionary[queryLine.FieldDescription]];
            cbField.SelectedIndex = fieldsDictionary[queryLine.FieldDescription];
            if (field.operators.ContainsKey(queryLine.Operator))
            {
                cbOperator.SelectedIndex = field.operators[queryLine.Operator];
            }

            FieldOperator op = SelectedOperator;
            string value = queryLine.Value == null ? "" : queryLine.Value.ToString();
            if (valueEditor == cbValue)
            {
                if (op.valuesDictionary.ContainsKey(value))
                {
                    cbValue.SelectedIndex = op.valuesDictionary[value];
                }
            }
            else if (valueEditor == dtValue)
            {
                double oleDate = ESECCrmi.Utils.SafeConvertToDouble(value);
                if (field.FieldIconType == FieldType.Time)
                {
                    dtValue.Value = DateTime.Today + TimeSpan.FromDays(oleDate - Math.Floor(oleDate));
                }
                else if (oleDate > 0)
                {
                    dtValue.Value = DateTime.FromOADate(oleDate);
                }
            }
            else
            {
                edValue.Text = value;
            }
            UpdateOK();
        }

        private void cbField_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbOperator.Items.Clear();
            QueryField field = SelectedField;
            if (field != null)
            {
                for (int i = 0; i < field.operatorsList.Count; i++)
                {
                    cbOperator.Items.Add(field.operatorsList[i].LocalizedDescription);
                }
            }

            if (cbOperator.Items.Count > 0)
            {
                cbOperator.SelectedIndex = 0;
            }
            else
            {
                ShowValueEditor();
            }
        }

        private void cbOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowValueEditor();
        }

        private void edValue_TextChanged(object sender, EventArgs e)
        {
            UpdateOK();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            QueryField field = SelectedField;
            FieldOperator op = SelectedOperator;

            QueryLine result = new QueryLine();
            if (queryLine != null)
            {
                result.CopyFrom(queryLine);
            }

            result.FieldDescription = field.Description;
            result.Operator = op.Description;

            if (valueEditor == cbValue)
            {
                result.Value = op.valuesList[cbValue.SelectedIndex].Description;
            }
            else if (valueEditor == dtValue && field.FieldIconType == FieldType.Time)
            {
                result.Value = dtValue.Value.TimeOfDay.TotalDays.ToString(formatInfo);
            }
            else if (valueEditor == dtValue)
            {
                result.Value = dtValue.Value.Date.ToOADate().ToString(formatInfo);
            }
            else
            {
                result.Value = edValue.Text.Trim();
            }

            queryLine = result;
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
