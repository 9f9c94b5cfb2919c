/*
 * Fetches a toolbar, a title, a period label and a grid from the form by name and connects their
 * events to a GZPieceWorkInputAction. InitializeAction fills the fields, casts the form's Action,
 * then subscribes handlers, so all button behaviour lives in the action. Double-clicking a grid
 * row and clicking btnUpdate lead to one handler, so both go through the same update path.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using IndustryTradeClient.WAManage.BusinessManage.Data;

namespace IndustryTradeClient.WAManage.BusinessManage.Data
{
    public class GZPieceWorkInputForm : Form
    {
        /// <summary>
        /// queryParams, btnPrint, printAction, lbltitle and txtPeriod are looked up and stored, but
        /// none of them receives a handler here.
        /// </summary>
        internal HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAddByTemplate;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAdd;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnUpdate;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbltitle;
        internal Label txtPeriod;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.queryParams = base.GetControl<HiddenField>("queryParams");
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnAddByTemplate = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAddByTemplate");
            this.btnAdd = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAdd");
            this.btnUpdate = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnUpdate");
            this.btnDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            // This button is kept only in a local variable, so nothing else in this class can
            // reach it; its sole role here is to run btnCloseClick.
            Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton1 = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton1");
            this.lbltitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbltitle");
            this.txtPeriod = base.GetControl<Label>("txtPeriod");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // If Action holds any other type, this cast throws InvalidCastException before any
            // handler is attached.
            GZPieceWorkInputAction _action = (GZPieceWorkInputAction)this.Action;
            this.btnQuery.Click += _action.btnQueryClick;
            this.btnAddByTemplate.Click += _action.btnAddByTemplateClick;
            this.btnAdd.Click += _action.BtnAddClick;
            this.btnUpdate.Click += _action.btnUpdateClick;
            this.btnDelete.Click += _action.btnDeleteClick;
            this.btnHelp.Click += _action.btnHelp_Click;
            __cMToolButton1.Click += _action.btnCloseClick;
            // btnUpdateClick is subscribed a second time, here to RowDoubleClick, so its parameter
            // list has to fit both the button's Click delegate type and the grid's RowDoubleClick
            // delegate type.
            this.grid.RowDoubleClick += _action.btnUpdateClick;
        }
    }
}
