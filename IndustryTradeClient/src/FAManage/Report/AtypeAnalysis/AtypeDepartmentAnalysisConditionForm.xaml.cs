/*
 * Prepares a query-condition form for an Atype department analysis. InitializeAction resolves each
 * named control from the layout into an internal field, in the order the fields are declared. Only
 * after that does it cast the form's Action to AtypeDepartmentAnalysisConditionAction and
 * subscribe two handlers, one for changes to the rblTimeBy radio list and one for the OK button.
 * The form holds an account-book tree and an Xtype tree, several check boxes, period and date
 * range editors, level pickers and a selected-items list. It keeps no state of its own beyond
 * these control references.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using System.ServiceModel;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
	public class AtypeDepartmentAnalysisConditionForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.TreeView accountBook;
		internal Galbenia.Windows.Controls.Button btnAdd;
		internal Galbenia.Windows.Controls.Button btnSave;
		internal Galbenia.Windows.Controls.Button btnDelete;
		internal Galbenia.Windows.Controls.CheckBox chkInit;
		internal Galbenia.Windows.Controls.CheckBox chkDebit;
		internal Galbenia.Windows.Controls.CheckBox chkLend;
		internal Galbenia.Windows.Controls.CheckBox chkBalance;
		/// <summary>
		/// rblTimeBy, pnlPeriod and pnlDate are separate fields. This method ties only rblTimeBy's
		/// Change event to the action and leaves the two panels reachable through their fields.
		/// </summary>
		internal Galbenia.Windows.Controls.RadioButtonList rblTimeBy;
		internal Galbenia.Windows.Controls.VPanel pnlPeriod;
		internal Galbenia.Windows.Controls.DropDownEdit cmbBeginPeriod;
		internal Galbenia.Windows.Controls.DropDownEdit cmbEndPeriod;
		internal Galbenia.Windows.Controls.VPanel pnlDate;
		internal Galbenia.Windows.Controls.DateEdit edtBeginDate;
		internal Galbenia.Windows.Controls.DateEdit edtEndDate;
		internal Galbenia.Windows.Controls.CheckBox chkUnAccountVoucher;
		internal Galbenia.Windows.Controls.DropDownEdit cmbLevel;
		/// <summary>
		/// edtLevel is a SpinEdit and cmbLevel is a DropDownEdit; both are looked up, but neither
		/// gets a handler here.
		/// </summary>
		internal Galbenia.Windows.Controls.SpinEdit edtLevel;
		internal Galbenia.Windows.Controls.TreeView tvXtype;
		/// <summary>
		/// The select, remove, select-all and remove-all buttons, like add, save and delete above,
		/// get no handler here; only their fields are set.
		/// </summary>
		internal Galbenia.Windows.Controls.Button btnSelect;
		internal Galbenia.Windows.Controls.Button btnRemove;
		internal Galbenia.Windows.Controls.Button btnSelectAll;
		internal Galbenia.Windows.Controls.Button btnRemoveAll;
		internal Galbenia.Windows.Controls.ListBox lbSelected;
		internal Galbenia.Windows.Controls.Button btnOK;

		protected override void InitializeAction()
		{
            accountBook = base.GetControl<Galbenia.Windows.Controls.TreeView>("accountBook");
            btnAdd = base.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            btnSave = base.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            btnDelete = base.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            chkInit = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkInit");
            chkDebit = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkDebit");
            chkLend = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkLend");
            chkBalance = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkBalance");
            rblTimeBy = base.GetControl<Galbenia.Windows.Controls.RadioButtonList>("rblTimeBy");
            pnlPeriod = base.GetControl<Galbenia.Windows.Controls.VPanel>("pnlPeriod");
            cmbBeginPeriod = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbBeginPeriod");
            cmbEndPeriod = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbEndPeriod");
            pnlDate = base.GetControl<Galbenia.Windows.Controls.VPanel>("pnlDate");
            edtBeginDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBeginDate");
            edtEndDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtEndDate");
            chkUnAccountVoucher = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkUnAccountVoucher");
            cmbLevel = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbLevel");
            edtLevel = base.GetControl<Galbenia.Windows.Controls.SpinEdit>("edtLevel");
            tvXtype = base.GetControl<Galbenia.Windows.Controls.TreeView>("tvXtype");
            btnSelect = base.GetControl<Galbenia.Windows.Controls.Button>("btnSelect");
            btnRemove = base.GetControl<Galbenia.Windows.Controls.Button>("btnRemove");
            btnSelectAll = base.GetControl<Galbenia.Windows.Controls.Button>("btnSelectAll");
            btnRemoveAll = base.GetControl<Galbenia.Windows.Controls.Button>("btnRemoveAll");
            lbSelected = base.GetControl<Galbenia.Windows.Controls.ListBox>("lbSelected");
            btnOK = base.GetControl<Galbenia.Windows.Controls.Button>("btnOK");

            // Every control must already be resolved at this point, because the subscriptions
            // below dereference the fields. The cast throws InvalidCastException if Action is of
            // another type.
            AtypeDepartmentAnalysisConditionAction action = (AtypeDepartmentAnalysisConditionAction)base.Action;
            rblTimeBy.Change += action.rblTimeBy_Change;
            // OK_Click receives the OK button's Click event, and it is the only button handler
            // this method attaches.
            btnOK.Click += action.OK_Click;
		}
	}
}
