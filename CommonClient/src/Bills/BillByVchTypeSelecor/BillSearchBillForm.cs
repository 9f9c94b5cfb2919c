/*
 * Binds the controls declared in BillSearchBill.gaml to fields by name and routes their events to
 * BillSearchBillAction, which reads these fields. The cast requires Action to be a
 * BillSearchBillAction. Loading is wired to DoLoading, which sets the grid configuration id from
 * vchtype.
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
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class BillSearchBillForm : Form
    {
        internal HiddenField retRecords;
        internal CMToolButton btnPitch;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMXWGrid ndxGrid;
        internal Label lblHint;

        protected override void InitializeAction()
        {
            retRecords = GetControl<HiddenField>("retRecords");
            btnPitch = GetControl<CMToolButton>("btnPitch");
            btnQuery = GetControl<CMToolButton>("btnQuery");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblCondition = GetControl<Label>("lblCondition");
            ndxGrid = GetControl<CMXWGrid>("ndxGrid");
            // This amount column is fetched only to attach the display-text handler that masks
            // totals for users without the amount permission.
            XWNumberColumn totalColumn = GetControl<XWNumberColumn>("__卍ndxGrid卍xWNumberColumn1");
            lblHint = GetControl<Label>("lblHint");
            BillSearchBillAction action = (BillSearchBillAction)Action;
            Loading += new EventHandler(action.DoLoading);
            btnPitch.Click += new EventHandler(action.DoBtnSeleceClassClick);
            btnQuery.Click += new EventHandler(action.BtnQueryConditonClick);
            btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
            btnClose.Click += new EventHandler(action.BtnCloseClick);
            // Double-clicking a row runs the same handler as btnPitch, so either action selects
            // the highlighted bill.
            ndxGrid.RowDoubleClick += new EventHandler(action.DoBtnSeleceClassClick);
            totalColumn.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
        }
    }
}
