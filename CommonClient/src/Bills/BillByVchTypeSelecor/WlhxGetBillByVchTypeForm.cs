/*
 * Binds this dialog's controls to fields by name and connects their events to
 * WlhxGetBillByVchTypeAction. It pairs a bill grid with a detail grid, each with a checkbox
 * column, and adds the chkAdditional checkbox and the lblStatus label. Both Loading and Loaded are
 * handled, so the action gets one call as loading starts and another once it has finished.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class WlhxGetBillByVchTypeForm : Form
    {
        internal HiddenField retRecords;
        internal CMToolButton btnQuery;
        internal CMToolButton btnPitch;
        internal CMToolButton btnClose;
        internal CheckBox chkAdditional;
        internal Label lblCondition;
        internal CMXWGrid ndxGrid;
        internal CMXWGrid detailGrid;
        internal Label lblStatus;

        protected override void InitializeAction()
        {
            retRecords = GetControl<HiddenField>("retRecords");
            btnQuery = GetControl<CMToolButton>("btnQuery");
            btnPitch = GetControl<CMToolButton>("btnPitch");
            btnClose = GetControl<CMToolButton>("btnClose");
            chkAdditional = GetControl<CheckBox>("chkAdditional");
            lblCondition = GetControl<Label>("lblCondition");
            ndxGrid = GetControl<CMXWGrid>("ndxGrid");
            MultiSelectColumn ndxSelectColumn = GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
            detailGrid = GetControl<CMXWGrid>("detailGrid");
            MultiSelectColumn detailSelectColumn = GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
            lblStatus = GetControl<Label>("lblStatus");
            // The cast requires Action to be a WlhxGetBillByVchTypeAction. Any other action type
            // makes InitializeAction fail with an invalid cast exception.
            WlhxGetBillByVchTypeAction action = (WlhxGetBillByVchTypeAction)Action;
            Loading += new EventHandler(action.DoLoading);
            Loaded += new EventHandler(action.DoLoaded);
            btnQuery.Click += new EventHandler(action.BtnQueryConditonClick);
            btnPitch.Click += new EventHandler(action.DoBtnSeleceClassClick);
            btnClose.Click += new EventHandler(action.BtnCloseClick);
            chkAdditional.Click += new EventHandler(action.DoAdditionalClick);
            // The checkbox columns are fetched only to hook their Change events to the action's
            // checked-change handlers, one for bill rows and one for detail rows.
            ndxSelectColumn.Change += new EventHandler<ColumnChangeEventArgs>(action.DoNdxCheckedChange);
            detailSelectColumn.Change += new EventHandler<ColumnChangeEventArgs>(action.DoDetailCheckedChange);
        }
    }
}
