/*
 * The class binds a personal tax calculation form to GZPersonTaxCalcAction. A base-point number
 * edit and a tax-group tree sit beside a grid of bracket rows, whose columns each raise change
 * events. Add, modify, delete and save buttons go with a money field and an OK button for a trial
 * calculation. InitializeAction fetches each control by name, casts Action and attaches handlers.
 * Load and closing are included, with DoCloseQuery receiving CancelEventArgs so it can cancel the
 * close.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    public class GZPersonTaxCalcForm : Form
    {
        internal CMTitleLable lbTitle;
        internal NumberEdit txtBasePoint;
        internal TreeView tvTaxGroup;
        internal CMXWGrid grid;
        internal Button btnAdd;
        internal Button btnModify;
        internal Button btnDelete;
        internal TextEdit txtMoney;
        internal Button btnOK;
        internal Button btnSave;

        #region - InitializeAction -----------------------------------------------------------
        protected override void InitializeAction()
        {
            this.lbTitle = this.GetControl<CMTitleLable>("lbTitle");
            this.txtBasePoint = this.GetControl<NumberEdit>("txtBasePoint");
            this.tvTaxGroup = this.GetControl<TreeView>("tvTaxGroup");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // These three columns are held only in locals, fetched under their generated names so
            // their Change events can be hooked. No field keeps them afterward.
            TextColumn maxColumn = this.GetControl<TextColumn>("__卍grid卍textColumn1");
            TextColumn rateColumn = this.GetControl<TextColumn>("__卍grid卍textColumn2");
            NumberColumn taxColumn = this.GetControl<NumberColumn>("__卍grid卍numberColumn1");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnModify = this.GetControl<Button>("btnModify");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.txtMoney = this.GetControl<TextEdit>("txtMoney");
            this.btnOK = this.GetControl<Button>("btnOK");
            this.btnSave = this.GetControl<Button>("btnSave");
            GZPersonTaxCalcAction action = (GZPersonTaxCalcAction)this.Action;
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoCloseQuery);
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // Editing txtBasePoint raises Change, which runs DoTaxStartChanged.
            this.txtBasePoint.Change += new System.EventHandler(action.DoTaxStartChanged);
            this.tvTaxGroup.SelectionChanged += new System.EventHandler(action.tvTaxGroup_SelectionChanged);
            maxColumn.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoMaxColumnChanged);
            rateColumn.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoRateColumnChanged);
            taxColumn.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoTaxColumnChanged);
            // The number column also forwards Enter presses, separately from its Change event.
            taxColumn.EnterPress += new System.EventHandler<NumberColumnEnterPressEventArgs>(action.DoEnterPress);
            this.btnAdd.Click += new System.EventHandler(action.btnAddClick);
            // The modify button is wired to btnUpdateClick; its handler name differs from the
            // button name.
            this.btnModify.Click += new System.EventHandler(action.btnUpdateClick);
            this.btnDelete.Click += new System.EventHandler(action.btnDeleteClick);
            // Pressing Enter in txtMoney and clicking btnOK run the same DoPersonTaxCalc. That
            // works because both delegate types can bind to that method.
            this.txtMoney.EnterPress += new System.EventHandler<EnterPressEventArgs>(action.DoPersonTaxCalc);
            this.btnOK.Click += new System.EventHandler(action.DoPersonTaxCalc);
            this.btnSave.Click += new System.EventHandler(action.btnSaveClick);
        }
        #endregion - InitializeAction -

    }
}
