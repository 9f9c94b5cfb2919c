/*
 * Binds a bill-selection form's markup controls to fields and routes the form's Loading event, the
 * four toolbar buttons, one grid's selection changes and both grids' checkbox columns to a
 * SelectBillBuySendCheckAction. The form has no logic of its own. InitializeAction looks up each
 * control by its markup name, casts the form's Action to that action type, and then attaches the
 * handlers. So the markup must define every named control, and the Action must be of that type,
 * before InitializeAction runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa.Collections;
using Galbenia.Windows.Gaml;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class SelectBillBuySendCheckForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPitch;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid ndxGrid;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid detailGrid;

        public SelectBillBuySendCheckForm()
        {
        }

        /// <summary>
        /// Every lookup runs before any handler is attached, because each subscription below uses
        /// the reference that its lookup stored.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        protected override void InitializeAction()
        {
            this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.btnPitch = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPitch");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.ndxGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("ndxGrid");
            // The multi-select columns are held only as locals. Each composite name joins the
            // owning grid's name and the column name. They are needed just long enough to
            // subscribe their Change events below.
            Galbenia.Windows.Controls.MultiSelectColumn getControl1 = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
            this.detailGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("detailGrid");
            Galbenia.Windows.Controls.MultiSelectColumn getControl2 = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
            // This cast throws InvalidCastException if the form's Action has another type, so this
            // form works only with that action.
            CommonClient.Bills.BillByVchTypeSelecor.SelectBillBuySendCheckAction thisAction = ((CommonClient.Bills.BillByVchTypeSelecor.SelectBillBuySendCheckAction)(this.Action));
            this.Loading += new System.EventHandler(thisAction.DoLoading);
            this.btnPitch.Click += new System.EventHandler(thisAction.DoBtnSeleceClassClick);
            this.btnQuery.Click += new System.EventHandler(thisAction.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(thisAction.BtnRefreshClick);
            this.btnClose.Click += new System.EventHandler(thisAction.BtnCloseClick);
            // Selection changes on ndxGrid and checkbox ticks in each grid's multi-select column
            // go to separate handlers, one for each grid.
            this.ndxGrid.SelectionChanged += new System.EventHandler(thisAction.DoSelectionChanged);
            getControl1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(thisAction.DoSelectChange);
            getControl2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(thisAction.DoDetailSelectChange);

        }
    }
}
