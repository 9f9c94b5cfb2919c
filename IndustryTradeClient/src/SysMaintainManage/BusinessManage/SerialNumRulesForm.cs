/*
 * Hooks up a serial-number rule editor with a tree, add, modify, delete, default, save and cancel
 * buttons, and a tab holding ten drop-downs beside lblSimple. InitializeAction fetches every
 * control by name into internal fields, casts Action to SerialNumRulesAction, and routes Loaded,
 * the button clicks, tree node clicks and every drop-down change to that action. The fields are
 * assigned only inside InitializeAction, so the action can rely on them only after it has run.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class SerialNumRulesForm : Form
    {
        internal HPanel hpanel1;
        internal Button btnAdd;
        internal Button btnModify;
        internal Button btnDelete;
        internal Button btnDefault;
        internal Button btnSave;
        internal Button btnCancel;
        internal CMTitleLable lblBillName;
        internal TreeView tvTree;
        internal PageControl pgMain;
        internal TabPage tpmode;
        /// <summary>
        /// The ten drop-downs dp1 to dp10 are fetched odd-numbered first, then even. That order
        /// affects only the lookups, because all ten get the same handler.
        /// </summary>
        internal DropDownEdit dp1;
        internal DropDownEdit dp3;
        internal DropDownEdit dp5;
        internal DropDownEdit dp7;
        internal DropDownEdit dp9;
        internal DropDownEdit dp2;
        internal DropDownEdit dp4;
        internal DropDownEdit dp6;
        internal DropDownEdit dp8;
        internal DropDownEdit dp10;
        internal Label lblSimple;
        internal TabPage tpSetnumber;
        internal RadioButtonList radioList2;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.hpanel1 = this.GetControl<HPanel>("hpanel1");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnModify = this.GetControl<Button>("btnModify");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.btnDefault = this.GetControl<Button>("btnDefault");
            this.btnSave = this.GetControl<Button>("btnSave");
            this.btnCancel = this.GetControl<Button>("btnCancel");
            this.lblBillName = this.GetControl<CMTitleLable>("lblBillName");
            this.tvTree = this.GetControl<TreeView>("tvTree");
            this.pgMain = this.GetControl<PageControl>("pgMain");
            this.tpmode = this.GetControl<TabPage>("tpmode");
            this.dp1 = this.GetControl<DropDownEdit>("dp1");
            this.dp3 = this.GetControl<DropDownEdit>("dp3");
            this.dp5 = this.GetControl<DropDownEdit>("dp5");
            this.dp7 = this.GetControl<DropDownEdit>("dp7");
            this.dp9 = this.GetControl<DropDownEdit>("dp9");
            this.dp2 = this.GetControl<DropDownEdit>("dp2");
            this.dp4 = this.GetControl<DropDownEdit>("dp4");
            this.dp6 = this.GetControl<DropDownEdit>("dp6");
            this.dp8 = this.GetControl<DropDownEdit>("dp8");
            this.dp10 = this.GetControl<DropDownEdit>("dp10");
            this.lblSimple = this.GetControl<Label>("lblSimple");
            this.tpSetnumber = this.GetControl<TabPage>("tpSetnumber");
            // radioList2, the labels, the panel and the tab pages get no handler here, so the
            // action can reach them only through these fields.
            this.radioList2 = this.GetControl<RadioButtonList>("radioList2");
            SerialNumRulesAction action = ((SerialNumRulesAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            btnAdd.Click += new System.EventHandler(action.DoAddClick);
            btnModify.Click += new System.EventHandler(action.DoModifyClick);
            btnDelete.Click += new System.EventHandler(action.DoDeleteClick);
            btnDefault.Click += new System.EventHandler(action.DoDefaultClick);
            btnSave.Click += new System.EventHandler(action.DoSaveClick);
            // btnCancel is routed to DoCloseClick, so cancelling runs the action's close handler
            // rather than a separate cancel method.
            btnCancel.Click += new System.EventHandler(action.DoCloseClick);
            tvTree.TreeNodeClick += new System.EventHandler(action.OnTreeNodeClick);
            // All ten Change events share DPOnchange, so one handler sees every drop-down edit,
            // and anything that must differ per drop-down has to come from the sender argument. An
            // eleventh drop-down would need its own field, lookup and subscription here.
            dp1.Change += new System.EventHandler(action.DPOnchange);
            dp3.Change += new System.EventHandler(action.DPOnchange);
            dp5.Change += new System.EventHandler(action.DPOnchange);
            dp7.Change += new System.EventHandler(action.DPOnchange);
            dp9.Change += new System.EventHandler(action.DPOnchange);
            dp2.Change += new System.EventHandler(action.DPOnchange);
            dp4.Change += new System.EventHandler(action.DPOnchange);
            dp6.Change += new System.EventHandler(action.DPOnchange);
            dp8.Change += new System.EventHandler(action.DPOnchange);
            dp10.Change += new System.EventHandler(action.DPOnchange);
        }
    }
}
