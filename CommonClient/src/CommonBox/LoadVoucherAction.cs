/*
 * Drives a voucher display form: it builds the form from a GAML layout, loads one voucher by its
 * VchCode page parameter, and fills the header labels and a status mark. The internal handlers
 * then react to grid events. Row selection fills the detail labels for the chosen entry. Before
 * binding, rows with a negative debit or credit total are sign-flipped. Amount cells are coloured
 * red from separate sign fields. The total row's amounts are shown as uppercase number text.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls.Extensions;
using CommonServer.CommonBox.Proxy;
using Carpa.Net;
using Carpa.Common;
using Galbenia.Windows.Gaml;

namespace CommonClient.CommonBox
{
    /// <summary>
    /// 加载凭证功能
    /// </summary>
    public class LoadVoucherAction : PageAction<LoadVoucherForm, LoadVoucherServiceProxy>
    {
        public LoadVoucherAction(LoadVoucherForm form)
            : base(form)
        {
        }

        public LoadVoucherAction()
        {
        }

        protected override LoadVoucherForm CreateForm()
        {
            return GamlReader.LoadForm<LoadVoucherForm>("CommonBox/LoadVoucher.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // VchCode comes from the page parameters; the callback fills the header labels first
            // and then applies the status mark.
            int vchCode = PageParams.GetValue<int>("VchCode");
            Service.InitData(vchCode, result =>
            {
                BudData(result);
                Mark(result);
            });

            Form.grid.AllowReorder = false;
        }

        /// <summary>
        /// Only the first matching status is shown, checked in this order: void (non-empty
        /// cancelmanno), marked in error (non-empty checkerror), then red reversal (redword "T");
        /// if none match, the panel visibility is left as it was.
        /// </summary>
        private void Mark(IHashObject result)
        {
            if (result.GetValue<string>("cancelmanno") != string.Empty)
            {
                this.Form.pnlMark.IsVisible = true;
                this.Form.lblMark.Text = "作   废";
            }
            else if (result.GetValue<string>("checkerror") != string.Empty)
            {
                this.Form.pnlMark.IsVisible = true;
                this.Form.lblMark.Text = "标   错";
            }
            else if (result.GetValue<string>("redword") == "T")
            {
                this.Form.pnlMark.IsVisible = true;
                this.Form.lblMark.Text = "红   冲";
            }
        }

        /// <summary>
        /// Voucher fields default to empty text when missing, while the manager and the four people
        /// IDs are turned into names by separate service calls, one per label.
        /// </summary>
        private void BudData(Carpa.Collections.IHashObject result)
        {
            this.Form.lblSummary.Text = result.GetValue<string>("summary", "");
            this.Form.lblVchType.Text = result.GetValue<string>("vtname", "");
            // For example, vtshortname "记" and voucherno "5" give "记字：5".
            this.Form.lblVchId.Text = string.Format("{0}字：{1}", result.GetValue<string>("vtshortname", ""), result.GetValue<string>("voucherno", ""));
            this.Form.lblDate.Text = string.Format("制单日期：{0}", result.GetValue<string>("date", ""));
            this.Form.lblAffCount.Text = string.Format("附件张数：{0}", result.GetValue<string>("attach", ""));
            this.Form.lblAcuManger.Text = string.Format("会计主管：{0}", this.Service.GetManager());
            this.Form.lblAcount.Text = string.Format("记账：{0}", this.Service.GetFullName(result.GetValue<string>("accounte"), "employee"));
            this.Form.lblAudit.Text = string.Format("审核：{0}", this.Service.GetFullName(result.GetValue<string>("checke"),"employee"));
            this.Form.lblCashier.Text = string.Format("出纳：{0}", this.Service.GetFullName(result.GetValue<string>("casherid"), "employee"));
            this.Form.lblBill.Text = string.Format("制单人：{0}", this.Service.GetFullName(result.GetValue<string>("inputno"), "employee"));
        }

        internal void OnSelectionChanged(object sender, EventArgs e)
        {
            HashObject currRow = (HashObject)this.Form.grid.SelectedRowData;
            // lblProv1 is shown for client rows (isclient "1") or rows without a bfullname;
            // otherwise lblProv2 is shown, and both sit next to the same lblProvider text.
            if (currRow.GetValue<string>("isclient") == "1" || currRow.GetValue<string>("bfullname", "") == string.Empty)
            {
                this.Form.lblProv1.IsVisible = true;
                this.Form.lblProv2.IsVisible = false;
            }
            else 
            {
                this.Form.lblProv1.IsVisible = false;
                this.Form.lblProv2.IsVisible = true;
            }
            this.Form.lblProvider.Text = currRow.GetValue<string>("bfullname", "");
            this.Form.lblProject.Text = this.Service.GetFullName(currRow.GetValue<string>("mtypeid"), "Mtype");
           
            this.Form.lblBType.Text = currRow.GetValue<string>("dfullname", "");
            this.Form.lblIndividual.Text =currRow.GetValue<string>("efullname", "");

            string JBillNo = "";
            // The bill number is appended after a full-width colon only when present, e.g. type
            // name "X" with jbillno "B01" gives "X：B01", while an empty jbillno gives just "X".
            JBillNo = currRow.GetValue<string>("jbillno", "") == "" ? "" : string.Format("：{0}", currRow.GetValue<string>("jbillno", ""));
            this.Form.lblJBillNo.Text = string.Format("{0}{1}", this.Service.GetFullName(currRow.GetValue<string>("jtypeid"), "Jtype"), JBillNo);
                   
            this.Form.lblJBillDate.Text = currRow.GetValue<string>("jdate","");
            // Quantity shows debitqty if non-zero, else lendqty if non-zero, else "0".
            if (currRow.GetValue<double>("debitqty",0) != 0)
                this.Form.lblQty.Text = string.Format("{0}", currRow.GetValue<double>("debitqty"));
            else if (currRow.GetValue<double>("lendqty", 0) != 0)
                this.Form.lblQty.Text = string.Format("{0}", currRow.GetValue<double>("lendqty"));
            else
                this.Form.lblQty.Text = "0";

            // A non-zero price is shown with four decimals and group separators, e.g. 1234.5
            // becomes "1,234.5000" in a culture using commas.
            if (currRow.GetValue<float>("price", 0) == 0)
                this.Form.lblPrice.Text = "0";
            else
                this.Form.lblPrice.Text = string.Format("{0:N4}", currRow.GetValue<double>("price", 0));
        }

        internal void DoCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            string fieldName = e.Column.DataField;

            if (fieldName == "debittotal" || fieldName == "lendtotal")
            {
                HashObject rowData = e.RowData as HashObject;

                // Colour depends on debittotal2 and lendtotal2 rather than the displayed totals,
                // which OnBeforeDataBind may already have negated.
                if (rowData.GetValue<double>("debittotal2") < 0 || rowData.GetValue<double>("lendtotal2") < 0)
                    e.TextColor = "red";
            }
        }
        internal void OnBeforeDataBind(object sender, EventArgs e)
        {
            System.Collections.IList result = Form.grid.DataSource;

            for (int i = 0; i < result.Count; i++)
            {
                HashObject record = (HashObject)result[i];

                // If either total is negative, both are negated together in the grid's own
                // records, e.g. debittotal -100 with lendtotal 0 becomes 100 and zero.
                if (record.GetValue<double>("debittotal") < 0 || record.GetValue<double>("lendtotal") < 0)
                {
                    record["debittotal"] = -1 * record.GetValue<double>("debittotal");
                    record["lendtotal"] = -1 * record.GetValue<double>("lendtotal");
                }
            }
        }

        internal void DoGetDisplayTextAccout(object sender, ColumnGetDisplayTextEventArgs e)
        {
            HashObject rowData = e.RowData as HashObject;
            // Applies only to the total row, which has no atypeid and the comment "合计"; cells that
            // already have text are left alone.
            if (String.IsNullOrEmpty(rowData.GetValue<string>("atypeid")) && rowData.GetValue<string>("comment") == "合计")
            {
                if (String.IsNullOrEmpty(e.Text))
                {
                    // The column must be an XWNumberColumn, since its DecimalDigits and
                    // UpperCaseKind drive the uppercase conversion of the field's numeric value.
                    XWNumberColumn col = e.Column as XWNumberColumn;
                 
                    double dValue = rowData.GetValue<double>(e.Column.DataField,0);
                    e.Text = NumberUtils.GetUpperCase(dValue, col.DecimalDigits, col.UpperCaseKind);
                }
            }
        }
    }
}
