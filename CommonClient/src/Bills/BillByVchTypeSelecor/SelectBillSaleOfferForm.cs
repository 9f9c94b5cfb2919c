/*
 * Binds the controls declared in SelectBillSaleOffer.gaml to fields by name and connects their
 * events to SelectBillSaleOfferAction, whose handlers read these fields. The action's wheel
 * handling detaches and later reattaches the SelectionChanged subscription made here, so both must
 * keep using the same DoSelectionChanged handler.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Common;
using Galbenia.Windows.Common;
using CommonClient.Bills;
using CommonClient.PlugIn;
using ClientCommonLibrary;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 选择报价单界面
    /// </summary>
    public class SelectBillSaleOfferForm : Form
    {
        internal HiddenField retRecords;
        internal CMToolButton btnQuery;
        internal CMToolButton btnPitch;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMXWGrid ndxGrid;
        internal CMXWGrid detailGrid;

        protected override void InitializeAction()
        {
            retRecords = GetControl<HiddenField>("retRecords");
            btnQuery = GetControl<CMToolButton>("btnQuery");
            btnPitch = GetControl<CMToolButton>("btnPitch");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblCondition = GetControl<Label>("lblCondition");
            ndxGrid = GetControl<CMXWGrid>("ndxGrid");
            // The checkbox columns are fetched only to hook their Change events. Checking a bill
            // row goes to DoSelectChange, and checking a detail row goes to DoDetailSelectChange,
            // which updates the picks of the highlighted bill.
            MultiSelectColumn ndxSelectColumn = GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
            detailGrid = GetControl<CMXWGrid>("detailGrid");
            MultiSelectColumn detailSelectColumn = GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
            SelectBillSaleOfferAction action = (SelectBillSaleOfferAction)Action;
            Loading += new EventHandler(action.DoLoading);
            btnQuery.Click += new EventHandler(action.BtnQueryConditonClick);
            btnPitch.Click += new EventHandler(action.DoBtnSeleceClassClick);
            btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
            btnClose.Click += new EventHandler(action.BtnCloseClick);
            // The wheel handler removes this subscription and the timer tick restores it. A second
            // subscription of the same handler would run the detail refresh twice per selection
            // change.
            ndxGrid.SelectionChanged += new EventHandler(action.DoSelectionChanged);
            ndxSelectColumn.Change += new EventHandler<ColumnChangeEventArgs>(action.DoSelectChange);
            detailSelectColumn.Change += new EventHandler<ColumnChangeEventArgs>(action.DoDetailSelectChange);
        }
    }
}
