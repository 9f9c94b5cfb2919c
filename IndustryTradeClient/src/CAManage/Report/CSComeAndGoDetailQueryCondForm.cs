/*
 * Wires the date-range condition window to a CSComeAndGoDetailQueryCondAction. Controls are
 * fetched by name first. The range drop-down, both date edits, chkCash and the OK and Cancel
 * buttons are then given action handlers. The other check boxes and the panels get no handler
 * here.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.CAManage.Report
{
    /// <summary>
    /// 收付款日报条件窗体
    /// </summary>
    public class CSComeAndGoDetailQueryCondForm : Form
    {
        internal VPanel vControlParent;
        internal HPanel DateSpacePanel;
        internal CMDateEdit edtBeginDate;
        internal CMDateEdit edtEndDate;
        internal CheckBox chkPre;
        internal CheckBox chkARAP;
        internal CheckBox chkCash;
        internal CheckBox chkSaveDate;
        internal Button btnOK;
        internal Button btnCancel;

        protected override void InitializeAction()
        {
            vControlParent = this.GetControl<VPanel>("vControlParent");
            // The range drop-down is kept only in a local, since it is needed just to attach
            // DoDateRangeChange.
            DropDownEdit dd = this.GetControl<DropDownEdit>("__dropDownEdit1");
            DateSpacePanel = this.GetControl<HPanel>("DateSpacePanel");
            edtBeginDate = this.GetControl<CMDateEdit>("edtBeginDate");
            edtEndDate = this.GetControl<CMDateEdit>("edtEndDate");
            chkPre = this.GetControl<CheckBox>("chkPre");
            chkARAP = this.GetControl<CheckBox>("chkARAP");
            chkCash = this.GetControl<CheckBox>("chkCash");
            chkSaveDate = this.GetControl<CheckBox>("chkSaveDate");
            btnOK = this.GetControl<Button>("btnOK");
            btnCancel = this.GetControl<Button>("btnCancel");

            // Action must be a CSComeAndGoDetailQueryCondAction, or the cast throws before any
            // handler is attached.
            CSComeAndGoDetailQueryCondAction condAction = (CSComeAndGoDetailQueryCondAction)this.Action;
            dd.Change += new System.EventHandler(condAction.DoDateRangeChange);
            // Both date edits share DoDateEditLostFocus, so the same handler runs whichever of the
            // two edits loses focus.
            this.edtBeginDate.LostFocus += new System.EventHandler(condAction.DoDateEditLostFocus);
            this.edtEndDate.LostFocus += new System.EventHandler(condAction.DoDateEditLostFocus);
            this.chkCash.Change += new System.EventHandler(condAction.DochkCashChange);
            this.btnOK.Click += new System.EventHandler(condAction.DobtnOKClick);
            this.btnCancel.Click += new System.EventHandler(condAction.DobtnCancelClick);
        }
    }
}
