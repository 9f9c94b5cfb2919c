/*
 * Binds a report form that has a hidden queryParams field, a print button and print action,
 * condition, card, copy and close tool buttons, a filter box with a search button, and a grid.
 * After storing the controls, it casts base.Action to FixedAssetBillAction. It then forwards
 * button clicks, the filter box's KeyDown and the grid's RowDoubleClick to that action.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.PAManage.Report
{
    public class FixedAssetBillForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnCondition;
        internal CMToolButton btnCard;
        internal CMToolButton btnCopy;
        internal CMToolButton btnClose;
        internal Label lbl;
        internal TextEdit edtFilter;
        internal SpeedButton btnSearch;
        internal CMXWGrid grid;
        protected override void InitializeAction()
        {
            this.queryParams = base.GetControl<HiddenField>("queryParams");
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            this.btnCondition = base.GetControl<CMToolButton>("btnCondition");
            this.btnCard = base.GetControl<CMToolButton>("btnCard");
            this.btnCopy = base.GetControl<CMToolButton>("btnCopy");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.lbl = base.GetControl<Label>("lbl");
            this.edtFilter = base.GetControl<TextEdit>("edtFilter");
            this.btnSearch = base.GetControl<SpeedButton>("btnSearch");
            this.grid = base.GetControl<CMXWGrid>("grid");
            FixedAssetBillAction fixedAssetBillAction = (FixedAssetBillAction)base.Action;
            this.btnCondition.Click += new System.EventHandler(fixedAssetBillAction.BtnQueryConditonClick);
            // Card is subscribed twice, for this toolbar button and for grid row double-clicks, so
            // both gestures run the same method and any change to Card affects both.
            this.btnCard.Click += new System.EventHandler(fixedAssetBillAction.Card);
            this.btnCopy.Click += new System.EventHandler(fixedAssetBillAction.Copy);
            this.btnClose.Click += new System.EventHandler(fixedAssetBillAction.btnClose);
            // KeyDown uses the generic EventHandler with System.Windows.Input.KeyEventArgs, so
            // edtFilter_KeyDown must accept that argument type rather than plain EventArgs.
            this.edtFilter.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(fixedAssetBillAction.edtFilter_KeyDown);
            this.btnSearch.Click += new System.EventHandler(fixedAssetBillAction.btnSearch_Click);
            this.grid.RowDoubleClick += new System.EventHandler(fixedAssetBillAction.Card);
        }
    }
}
