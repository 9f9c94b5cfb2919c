/*
 * Collects the controls of a department-level Mtype analysis condition form. InitializeAction
 * looks up each named control from the layout into an internal field; these are the same controls
 * as in AtypeDepartmentAnalysisConditionForm, plus an edtAtype selector, with the OK button named
 * btnOk. It then casts the form's Action to DepartmentMtypeAnalysisConditionAction. Unlike that
 * form, it subscribes no event handler at all, so nothing this method sets up connects the
 * rblTimeBy radio list or the OK button to the action.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using System.ServiceModel;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
	public class DepartmentMtypeAnalysisConditionForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.TreeView accountBook;
		internal Galbenia.Windows.Controls.Button btnAdd;
		internal Galbenia.Windows.Controls.Button btnSave;
		internal Galbenia.Windows.Controls.Button btnDelete;
		/// <summary>
		/// edtAtype is the one control this form has that AtypeDepartmentAnalysisConditionForm
		/// lacks. It is a selector editor and is stored like the rest.
		/// </summary>
		internal Galbenia.Windows.Controls.XWSelectorEdit edtAtype;
		internal Galbenia.Windows.Controls.CheckBox chkInit;
		internal Galbenia.Windows.Controls.CheckBox chkDebit;
		internal Galbenia.Windows.Controls.CheckBox chkLend;
		internal Galbenia.Windows.Controls.CheckBox chkBalance;
		/// <summary>
		/// rblTimeBy, pnlPeriod and pnlDate, along with the begin and end period and date editors,
		/// are stored as fields, but nothing in this method reacts to a change of rblTimeBy.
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
		internal Galbenia.Windows.Controls.SpinEdit edtLevel;
		internal Galbenia.Windows.Controls.TreeView tvXtype;
		internal Galbenia.Windows.Controls.Button btnSelect;
		internal Galbenia.Windows.Controls.Button btnRemove;
		internal Galbenia.Windows.Controls.Button btnSelectAll;
		internal Galbenia.Windows.Controls.Button btnRemoveAll;
		internal Galbenia.Windows.Controls.ListBox lbSelected;
		internal Galbenia.Windows.Controls.Button btnOk;

		/// <summary>
		/// Every field in this class is null until this method runs, since only this method assigns
		/// them.
		/// </summary>
		protected override void InitializeAction()
		{
            accountBook = base.GetControl<Galbenia.Windows.Controls.TreeView>("accountBook");
            btnAdd = base.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            btnSave = base.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            btnDelete = base.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            edtAtype = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAtype");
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
            // This button is looked up under the key "btnOk", while
            // AtypeDepartmentAnalysisConditionForm uses "btnOK", so keep each key exactly as it
            // stands when copying code between the two forms.
            btnOk = base.GetControl<Galbenia.Windows.Controls.Button>("btnOk");

            // The explicit cast still checks the action type. Any Action that is not a
            // DepartmentMtypeAnalysisConditionAction throws InvalidCastException here, before the
            // method returns.
            DepartmentMtypeAnalysisConditionAction action = (DepartmentMtypeAnalysisConditionAction)base.Action;
		}
	}
}
