/*
 * Wires a selection dialog to a VchCodeSelectAction. A period change, a grid row double-click, the
 * view-voucher button, the cbkListSelected check box and the select and cancel buttons each reach
 * the action. The hidden retRecords field is only fetched here, so the action works with it
 * directly through the field.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.GeneralManage.Report
{
    public class VchCodeSelectForm : Form
    {
        internal HiddenField retRecords;
        internal DropDownEdit period;
        internal CMXWGrid grid;
        internal Button btnViewVoucher;
        internal CheckBox cbkListSelected;
        internal Button btnSelect;
        internal Button btnCancel;

        protected override void InitializeAction()
        {
            this.retRecords = this.GetControl<HiddenField>("retRecords");
            this.period = this.GetControl<DropDownEdit>("period");
            this.grid = this.GetControl<CMXWGrid>("grid");
            this.btnViewVoucher = this.GetControl<Button>("btnViewVoucher");
            this.cbkListSelected = this.GetControl<CheckBox>("cbkListSelected");
            this.btnSelect = this.GetControl<Button>("btnSelect");
            this.btnCancel = this.GetControl<Button>("btnCancel");
            // The cast throws InvalidCastException unless Action is a VchCodeSelectAction.
            VchCodeSelectAction act = (VchCodeSelectAction)this.Action;
            this.period.Change += new EventHandler(act.OnPeriodChange);
            // A row double-click and btnSelect go to different handlers, DoRowDblClick and
            // BtnSelectClick.
            this.grid.RowDoubleClick += new EventHandler(act.DoRowDblClick);
            this.btnViewVoucher.Click += new EventHandler(act.DobtnViewVoucherClick);
            this.cbkListSelected.Change += new EventHandler(act.CBKChange);
            this.btnSelect.Click += new EventHandler(act.BtnSelectClick);
            this.btnCancel.Click += new EventHandler(act.BtnCancelClick);
        }
    }
}
