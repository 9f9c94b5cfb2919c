/*
 * The class wires a query dialog for stock distribution to a StockDistributingMyQueryAction. A
 * group list has add and delete buttons, a select-all check box drives a check box list, and a
 * product selector and an end date are followed by a confirm button. InitializeAction fetches each
 * control by name, casts the form's Action and attaches one handler per event. Form load and
 * closing are handled too.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using System.ComponentModel;

namespace IndustryTradeClient.StockManage.Report
{
    public class StockDistributingMyQueryForm : Form
    {
        internal ListBox lstGroup;
        internal Button btnAdd;
        internal Button btnDelete;
        internal CheckBox ckSelectAll;
        internal CheckBoxList ckbChoosed;
        internal XWSelectorEdit edtPType;
        internal DateEdit szEndDate;
        internal Button btnConfrim;

        #region - InitializeAction -----------------------------------------------------------
        protected override void InitializeAction()
        {
            this.lstGroup = this.GetControl<ListBox>("lstGroup");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.ckSelectAll = this.GetControl<CheckBox>("ckSelectAll");
            this.ckbChoosed = this.GetControl<CheckBoxList>("ckbChoosed");
            this.edtPType = this.GetControl<XWSelectorEdit>("edtPType");
            this.szEndDate = this.GetControl<DateEdit>("szEndDate");
            this.btnConfrim = this.GetControl<Button>("btnConfrim");
            // If Action is not a StockDistributingMyQueryAction, this cast throws and none of the
            // handlers below get attached.
            StockDistributingMyQueryAction action = (StockDistributingMyQueryAction)this.Action;
            this.Loaded += new System.EventHandler(action.DoLoaded);
            // Closing carries CancelEventArgs, so DoClosing can set Cancel to keep the dialog
            // open.
            this.Closing += new System.EventHandler<CancelEventArgs>(action.DoClosing);
            this.lstGroup.Change += new System.EventHandler(action.lstGroup_OnChange);
            this.btnAdd.Click += new System.EventHandler(action.btnAdd_OnClick);
            this.btnDelete.Click += new System.EventHandler(action.btnDelete_OnClick);
            this.ckSelectAll.Click += new System.EventHandler(action.ckSelectAllClick);
            // EventHandler and System.EventHandler name the same delegate type here, since System
            // is imported.
            this.ckbChoosed.Change += new EventHandler(action.ckbChoosed_OnChange);
            // SelectorInit hands SelectorInitEventArgs to DoPtypeSelectorInit, letting the action
            // configure the product selector.
            this.edtPType.SelectorInit += new System.EventHandler<SelectorInitEventArgs>(action.DoPtypeSelectorInit);
            // The end date reacts on LostFocus, not on a change event, so DoDateLostFocus runs
            // only when focus leaves the field.
            this.szEndDate.LostFocus += new System.EventHandler(action.DoDateLostFocus);
            this.btnConfrim.Click += new System.EventHandler(action.btnConfrim_OnClick);
        }
        #endregion - InitializeAction -

    }
}
