/*
 * Builds an XML list of per-column grouping flags from the settings grid and saves it through the
 * service under the Vchtype page parameter. On success, it hands the chosen group field names back
 * through page parameters and closes with OK. PackageXml fills GroupFields as a side effect, so
 * btnOKClick calls it before the save callback reads that field. The grid handlers let only the
 * isgroup cell of rows whose canset is 1 be edited, and shade every other cell grey.
 */
using System;
using System.Linq;
using System.Text;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.PtypeBatchPrint.Proxy;
using Galbenia.Windows.Common;
using Carpa.Collections;
using System.Windows.Browser;

namespace CommonClient.PtypeBatchPrint
{
    public class PtypeBatchPrintSettingAction : PageAction<PtypeBatchPrintSettingForm, PtypeBatchPrintSettingServiceProxy>
    {
        /// <summary>
        /// Semicolon-delimited field names, rebuilt on each PackageXml call; for example ";a;b;"
        /// when two rows are grouped, or just ";" when none are.
        /// </summary>
        private string GroupFields;
        public override void Initialize()
        {
            base.Initialize();
        }

        private string PackageXml()
        {
            GroupFields = ";";
            StringBuilder sb = new StringBuilder();
            sb.Append("<Root>");
            IHashObject row;
            // Empty and null rows are skipped; each remaining row becomes one Record element with
            // its id as ColumnID and its isgroup as Value.
            for (int i = 0; i <= this.Form.grid.RowCount - 1; i++)
            {
                if (this.Form.grid.IsEmptyRow(i))
                    continue;
                row = this.Form.grid.GetRowData(i);
                if (row == null) continue;
                sb.Append("<Record ");
                sb.Append(ReplaceSpecialChar("ColumnID=\"{0}\"{1}", row.GetValue<int>("id"), " "));
                sb.Append(ReplaceSpecialChar("Value=\"{0}\"{1}", row.GetValue<int>("isgroup"), " "));
                sb.Append("/>");
                if (row.GetValue<int>("isgroup") == 1)
                    GroupFields += row.GetValue<string>("fieldname") + ";";
            }
            sb.Append("</Root>");
            return sb.ToString();
        }

        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // Formats first, then escapes the whole formatted text; replacing "&" before "<" keeps
            // an inserted "&lt;" from turning into "&amp;lt;".
            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }

        internal void btnOKClick(object sender, EventArgs e)
        {
            // The callback runs after the save returns; only a true result publishes GroupFields
            // and closes, otherwise the form stays open and shows the failure message.
            this.Service.SaveSetting(this.Form.PageParams.GetValue<int>("Vchtype"), PackageXml(), result =>
            {
                if (result)
                {
                    this.Form.PageParams["GroupFields"] = GroupFields;
                    this.Form.DoOk();
                }
                else
                    MessageBox.Show("设置保存失败。");
            });
        }

        internal void btnCancelClick(object sender, EventArgs e)
        {
            this.Form.DoCancel();
        }

        internal void CellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            IHashObject row = (IHashObject)e.RowData;
            if (!ColumnCanModify(e.Column, row))
                e.Cancel = true;
        }

        private bool ColumnCanModify(Column column, IHashObject data)
        {
            // A null row always yields false, so such cells cannot be edited.
            if (column.DataField.Equals("isgroup") && data != null && data.GetValue<int>("canset") == 1)
                return true;
            return false;
        }

        internal void GridCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            if (e.RowData != null && (e.RowData as HashObject).Count > 0)
            {
                // Only non-empty rows are shaded: cells that are read-only, show replacement text,
                // or fail ColumnCanModify turn grey.
                if (e.Column.IsReadOnly || !string.IsNullOrEmpty(e.Column.ReplaceText) || !ColumnCanModify(e.Column, e.RowData as HashObject))
                    e.BackColor = "#e6e6e6";
            }
        }

        internal void GridLoaded(object sender, EventArgs e)
        {
            // Sets the grid's maximum row count to the number of loaded rows.
            this.Form.grid.MaxRowCount = this.Form.grid.DataSource.Count;
        }
        public PtypeBatchPrintSettingAction(PtypeBatchPrintSettingForm form)
            : base(form)
        {
        }

        public PtypeBatchPrintSettingAction()
            : base()
        {
        }

        protected override PtypeBatchPrintSettingForm CreateForm()
        {
            // The form layout is read from this gaml path when the action needs its form.
            return GamlReader.LoadForm<PtypeBatchPrintSettingForm>("PtypeBatchPrint/PtypeBatchPrintSetting.gaml");
        }
    }
}
