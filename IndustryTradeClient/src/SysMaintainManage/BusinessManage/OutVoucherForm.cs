/*
 * Wires a multi-panel form to OutVoucherAction. InitializeAction resolves each named control
 * through GetControl, either into an internal field or into a local, and then subscribes the
 * action's handlers. The controls include three VPanels, a begin and end date, five type
 * checkboxes, a radio button list, two standalone radio buttons, two grids, help, navigation,
 * export and close buttons, and a popup menu with four record commands. Every event wired here
 * calls into the action; this class itself holds no logic beyond lookup and subscription.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.XiWa;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// OutVoucherForm.xaml 的代码隐藏
    /// </summary>
    public class OutVoucherForm : Form
    {
        /// <summary>
        /// The three VPanels are fetched like any other control; no code in this class shows, hides
        /// or switches between them.
        /// </summary>
        internal Galbenia.Windows.Controls.VPanel firstOutPage;
        internal Galbenia.Windows.Controls.DateEdit beginDate;
        internal Galbenia.Windows.Controls.DateEdit endDate;
        internal Galbenia.Windows.Controls.VPanel secoundInPage;
        /// <summary>
        /// The five type checkboxes get no event handlers in InitializeAction. Code in the assembly
        /// can read their state through these internal fields.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox cBtype;
        internal Galbenia.Windows.Controls.CheckBox cEtype;
        internal Galbenia.Windows.Controls.CheckBox cDtype;
        internal Galbenia.Windows.Controls.CheckBox cMtype;
        internal Galbenia.Windows.Controls.CheckBox cJtype;
        /// <summary>
        /// rdoNumber is a RadioButtonList with no handler attached here. rbUseParallelism and
        /// rbNotUseParallelism are standalone RadioButtons, and each gets its own Click handler.
        /// </summary>
        internal Galbenia.Windows.Controls.RadioButtonList rdoNumber;
        internal Galbenia.Windows.Controls.RadioButton rbUseParallelism;
        internal Galbenia.Windows.Controls.RadioButton rbNotUseParallelism;
        /// <summary>
        /// grid has three column controls that InitializeAction fetches by name and keeps only as
        /// locals.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Galbenia.Windows.Controls.VPanel thirdInPage;
        internal Galbenia.Windows.Controls.Label lNumber;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid gridVoucher;
        internal Galbenia.Windows.Controls.Button btnHelp;
        /// <summary>
        /// checkData, checkSpacer and btnClose are stored but get no subscription from this class.
        /// btnClose is a CloseButton rather than a plain Button.
        /// </summary>
        internal Galbenia.Windows.Controls.Button checkData;
        internal Galbenia.Windows.Controls.HPanel checkSpacer;
        internal Galbenia.Windows.Controls.Button upButton;
        internal Galbenia.Windows.Controls.Button nextButton;
        internal Galbenia.Windows.Controls.Button export;
        internal Galbenia.Windows.Controls.CloseButton btnClose;
        /// <summary>
        /// groupMenu's Opening event and the Click events of the four MenuItem fields below are
        /// bound at the end of InitializeAction.
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu groupMenu;
        internal Galbenia.Windows.Controls.MenuItem addOneRecord;
        internal Galbenia.Windows.Controls.MenuItem deleteOneRecord;
        internal Galbenia.Windows.Controls.MenuItem deleteAllRecord;
        internal Galbenia.Windows.Controls.MenuItem refreshRecord;

        /// <summary>
        /// DebuggerNonUserCode marks the method as non-user code, so a debugger with Just My Code
        /// enabled steps over it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // The string passed to GetControl is the lookup key. Renaming a control means changing
            // both its string here and its field.
            this.firstOutPage = this.GetControl<Galbenia.Windows.Controls.VPanel>("firstOutPage");
            this.beginDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("beginDate");
            this.endDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("endDate");
            this.secoundInPage = this.GetControl<Galbenia.Windows.Controls.VPanel>("secoundInPage");
            this.cBtype = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cBtype");
            this.cEtype = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cEtype");
            this.cDtype = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cDtype");
            this.cMtype = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cMtype");
            this.cJtype = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cJtype");
            this.rdoNumber = this.GetControl<Galbenia.Windows.Controls.RadioButtonList>("rdoNumber");
            this.rbUseParallelism = this.GetControl<Galbenia.Windows.Controls.RadioButton>("rbUseParallelism");
            this.rbNotUseParallelism = this.GetControl<Galbenia.Windows.Controls.RadioButton>("rbNotUseParallelism");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // These three grid columns stay local: they are needed only for the Change and
            // ButtonClick subscriptions below and are not stored in any field.
            Galbenia.Windows.Controls.XWSelectorColumn __卍grid卍xWSelectorColumn1 = this.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn1");
            Galbenia.Windows.Controls.XWSelectorColumn __卍grid卍xWSelectorColumn2 = this.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn2");
            Galbenia.Windows.Controls.TextColumn __卍grid卍textColumn1 = this.GetControl<Galbenia.Windows.Controls.TextColumn>("__卍grid卍textColumn1");
            this.thirdInPage = this.GetControl<Galbenia.Windows.Controls.VPanel>("thirdInPage");
            this.lNumber = this.GetControl<Galbenia.Windows.Controls.Label>("lNumber");
            this.gridVoucher = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("gridVoucher");
            this.btnHelp = this.GetControl<Galbenia.Windows.Controls.Button>("btnHelp");
            this.checkData = this.GetControl<Galbenia.Windows.Controls.Button>("checkData");
            this.checkSpacer = this.GetControl<Galbenia.Windows.Controls.HPanel>("checkSpacer");
            this.upButton = this.GetControl<Galbenia.Windows.Controls.Button>("upButton");
            this.nextButton = this.GetControl<Galbenia.Windows.Controls.Button>("nextButton");
            this.export = this.GetControl<Galbenia.Windows.Controls.Button>("export");
            this.btnClose = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnClose");
            this.groupMenu = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("groupMenu");
            this.addOneRecord = this.GetControl<Galbenia.Windows.Controls.MenuItem>("addOneRecord");
            this.deleteOneRecord = this.GetControl<Galbenia.Windows.Controls.MenuItem>("deleteOneRecord");
            this.deleteAllRecord = this.GetControl<Galbenia.Windows.Controls.MenuItem>("deleteAllRecord");
            this.refreshRecord = this.GetControl<Galbenia.Windows.Controls.MenuItem>("refreshRecord");
            // The cast throws InvalidCastException if another action type is attached. The
            // subscriptions that follow go through casts to ToggleButton, Column, SelectorColumn
            // and ButtonBase, so they bind to the events as declared on those types. Both selector
            // columns and the text column share OnParallelismChangeClick for Change, and both
            // selector columns share OnParallelismButtonClick. btnHelp, upButton, nextButton and
            // export go to HClick, GoToOldStep, GoToNextStep and ExportClick.
            OutVoucherAction _action = ((OutVoucherAction)(this.Action));
            ((Galbenia.Windows.Controls.Primitives.ToggleButton)(this.rbUseParallelism)).Click+=new System.EventHandler(_action.OnUseParallelism);
            ((Galbenia.Windows.Controls.Primitives.ToggleButton)(this.rbNotUseParallelism)).Click+=new System.EventHandler(_action.OnNotUseParallelism);
            ((Galbenia.Windows.Controls.Column)(__卍grid卍xWSelectorColumn1)).Change+=new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(_action.OnParallelismChangeClick);
            ((Galbenia.Windows.Controls.SelectorColumn)(__卍grid卍xWSelectorColumn1)).ButtonClick+=new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(_action.OnParallelismButtonClick);
            ((Galbenia.Windows.Controls.Column)(__卍grid卍xWSelectorColumn2)).Change+=new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(_action.OnParallelismChangeClick);
            ((Galbenia.Windows.Controls.SelectorColumn)(__卍grid卍xWSelectorColumn2)).ButtonClick+=new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(_action.OnParallelismButtonClick);
            ((Galbenia.Windows.Controls.Column)(__卍grid卍textColumn1)).Change+=new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(_action.OnParallelismChangeClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnHelp)).Click+=new System.EventHandler(_action.HClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.upButton)).Click+=new System.EventHandler(_action.GoToOldStep);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.nextButton)).Click+=new System.EventHandler(_action.GoToNextStep);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.export)).Click+=new System.EventHandler(_action.ExportClick);
            // This line and the four menu-item lines use the fields directly, so they depend on
            // the lookups above having filled groupMenu and its items. Moving them above those
            // lookups would dereference fields that are still null.
            this.groupMenu.Opening+=new System.EventHandler(_action.groupMenu_OnOpening);
            // Each menu item gets its own handler: OnAddOneRecord, DoDeleteOneRecord,
            // DoDeleteAllRecord and DoRefreshRecord.
            this.addOneRecord.Click+=new System.EventHandler(_action.OnAddOneRecord);
            this.deleteOneRecord.Click+=new System.EventHandler(_action.DoDeleteOneRecord);
            this.deleteAllRecord.Click+=new System.EventHandler(_action.DoDeleteAllRecord);
            this.refreshRecord.Click+=new System.EventHandler(_action.DoRefreshRecord);
        }
    }
}
