/*
 * Looks up each named control of the InOutVoucher form once, keeps the reusable ones in internal
 * fields, and subscribes their events to handlers on the form's InOutVoucherAction. All behaviour
 * lives in that action; the form only holds references. Lookups must run before subscriptions,
 * because each subscription dereferences the field or local assigned above it. The form wires
 * three panels, two grids with their columns, step buttons and a grid popup menu. Grid columns are
 * kept only as locals because only the subscriptions in this method use them.
 */
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    using System.Diagnostics;

    public class InOutVoucherForm : Form
    {
        /// <summary>
        /// PeriodStartDate, PeriodEndDate and hfUserId are only looked up here; none of them has an
        /// event subscribed.
        /// </summary>
        internal HiddenField PeriodStartDate;
        internal HiddenField PeriodEndDate;
        /// <summary>
        /// The three VPanel fields get no handlers. Moving between steps is driven by upButton and
        /// nextButton, which call GoToOldStep and GoToNextStep.
        /// </summary>
        internal VPanel firstInPage;
        internal FileUpload fileUpload;
        internal FileEdit edit;
        internal HiddenField hfUserId;
        internal VPanel secoundInPage;
        internal RadioButton rbUseParallelism;
        internal RadioButton rbNotUseParallelism;
        internal CMXWGrid grid;
        internal VPanel thirdInPage;
        internal Label lbFileTitl;
        internal ProgressBar proBar;
        internal RadioButton rbGridVoucher;
        internal RadioButton rbErrorList;
        internal CheckBox cbModify;
        internal MemoEdit edtErrorList;
        internal CMXWGrid gridVoucher;
        internal Button btnHelp;
        internal Button checkData;
        internal HPanel checkSpacer;
        internal Button upButton;
        internal Button nextButton;
        internal Button startInVoucher;
        internal CloseButton btnClose;
        internal PopupMenu groupMenu;
        internal MenuItem addOneRecord;
        internal MenuItem deleteOneRecord;
        internal MenuItem deleteAllRecord;
        internal MenuItem refreshRecord;

        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method, so breakpoints belong in
        /// the action's handlers, where every event subscribed here ends up.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.PeriodStartDate = base.GetControl<HiddenField>("PeriodStartDate");
            this.PeriodEndDate = base.GetControl<HiddenField>("PeriodEndDate");
            this.firstInPage = base.GetControl<VPanel>("firstInPage");
            this.fileUpload = base.GetControl<FileUpload>("fileUpload");
            this.edit = base.GetControl<FileEdit>("edit");
            this.hfUserId = base.GetControl<HiddenField>("hfUserId");
            this.secoundInPage = base.GetControl<VPanel>("secoundInPage");
            this.rbUseParallelism = base.GetControl<RadioButton>("rbUseParallelism");
            this.rbNotUseParallelism = base.GetControl<RadioButton>("rbNotUseParallelism");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // Column lookups use a key that joins the owning grid's name with the column name, so
            // a column that is renamed or moved to another grid needs its key changed here. column
            // is grid's first text column, and column2 and column3 are its two selector columns.
            TextColumn column = base.GetControl<TextColumn>("__卍grid卍textColumn1");
            XWSelectorColumn column2 = base.GetControl<XWSelectorColumn>("__卍grid卍xWSelectorColumn1");
            XWSelectorColumn column3 = base.GetControl<XWSelectorColumn>("__卍grid卍xWSelectorColumn2");
            this.thirdInPage = base.GetControl<VPanel>("thirdInPage");
            this.lbFileTitl = base.GetControl<Label>("lbFileTitl");
            this.proBar = base.GetControl<ProgressBar>("proBar");
            this.rbGridVoucher = base.GetControl<RadioButton>("rbGridVoucher");
            this.rbErrorList = base.GetControl<RadioButton>("rbErrorList");
            this.cbModify = base.GetControl<CheckBox>("cbModify");
            this.edtErrorList = base.GetControl<MemoEdit>("edtErrorList");
            this.gridVoucher = base.GetControl<CMXWGrid>("gridVoucher");
            // column4 through column19 map gridVoucher's textColumn1 through textColumn16 in
            // order, so column4 is textColumn1 and column19 is textColumn16. Each new column needs
            // its own local and subscription below.
            TextColumn column4 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn1");
            TextColumn column5 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn2");
            TextColumn column6 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn3");
            TextColumn column7 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn4");
            TextColumn column8 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn5");
            TextColumn column9 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn6");
            TextColumn column10 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn7");
            TextColumn column11 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn8");
            TextColumn column12 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn9");
            TextColumn column13 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn10");
            TextColumn column14 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn11");
            TextColumn column15 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn12");
            TextColumn column16 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn13");
            TextColumn column17 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn14");
            TextColumn column18 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn15");
            TextColumn column19 = base.GetControl<TextColumn>("__卍gridVoucher卍textColumn16");
            this.btnHelp = base.GetControl<Button>("btnHelp");
            this.checkData = base.GetControl<Button>("checkData");
            this.checkSpacer = base.GetControl<HPanel>("checkSpacer");
            this.upButton = base.GetControl<Button>("upButton");
            this.nextButton = base.GetControl<Button>("nextButton");
            this.startInVoucher = base.GetControl<Button>("startInVoucher");
            this.btnClose = base.GetControl<CloseButton>("btnClose");
            this.groupMenu = base.GetControl<PopupMenu>("groupMenu");
            this.addOneRecord = base.GetControl<MenuItem>("addOneRecord");
            this.deleteOneRecord = base.GetControl<MenuItem>("deleteOneRecord");
            this.deleteAllRecord = base.GetControl<MenuItem>("deleteAllRecord");
            this.refreshRecord = base.GetControl<MenuItem>("refreshRecord");
            // The cast throws InvalidCastException if the form's Action is of any other type, so
            // this form has to be paired with an InOutVoucherAction. Every handler below is a
            // method on that one instance.
            InOutVoucherAction action = (InOutVoucherAction) base.Action;
            this.rbUseParallelism.Click += new EventHandler(action.OnUseParallelism);
            this.rbNotUseParallelism.Click += new EventHandler(action.OnNotUseParallelism);
            // One OnParallelismChangeClick handler serves the text column and both selector
            // columns, so it has to tell the three apart from its sender or ColumnChangeEventArgs.
            // column2 and column3 also share OnOtherSelectorInit and OnParallelismButtonClick.
            column.Change += new EventHandler<ColumnChangeEventArgs>(action.OnParallelismChangeClick);
            column2.SelectorInit += new EventHandler<SelectorInitEventArgs>(action.OnOtherSelectorInit);
            column2.Change += new EventHandler<ColumnChangeEventArgs>(action.OnParallelismChangeClick);
            column2.ButtonClick += new EventHandler<SelectorButtonClickEventArgs>(action.OnParallelismButtonClick);
            column3.SelectorInit += new EventHandler<SelectorInitEventArgs>(action.OnOtherSelectorInit);
            column3.Change += new EventHandler<ColumnChangeEventArgs>(action.OnParallelismChangeClick);
            column3.ButtonClick += new EventHandler<SelectorButtonClickEventArgs>(action.OnParallelismButtonClick);
            // Both radio buttons call UseGridVoucherOrErrorList, so that handler has to decide
            // between the grid view and the error list by itself.
            this.rbGridVoucher.Click += new EventHandler(action.UseGridVoucherOrErrorList);
            this.rbErrorList.Click += new EventHandler(action.UseGridVoucherOrErrorList);
            // gridVoucher columns use LostFocus for column4 and column6 to column11, and
            // DoubleClick for column5 and column12 to column19. A column that needs both events
            // needs two subscriptions.
            column4.LostFocus += new EventHandler(action.OnDateLostFocus);
            column5.DoubleClick += new EventHandler(action.Atype_DoubleClick);
            column6.LostFocus += new EventHandler(action.OnJFTOTALLostFocus);
            column7.LostFocus += new EventHandler(action.OnDFTOTALLostFocus);
            column8.LostFocus += new EventHandler(action.OnwJFTOTALLostFocus);
            column9.LostFocus += new EventHandler(action.OnwDFTOTALLostFocus);
            column10.LostFocus += new EventHandler(action.OnjfqytLostFocus);
            column11.LostFocus += new EventHandler(action.OndfqtyLostFocus);
            column12.DoubleClick += new EventHandler(action.Zdtype_DoubleClick);
            column13.DoubleClick += new EventHandler(action.Dtype_DoubleClick);
            column14.DoubleClick += new EventHandler(action.Etype_DoubleClick);
            column15.DoubleClick += new EventHandler(action.Bvtype_DoubleClick);
            column16.DoubleClick += new EventHandler(action.Bctype_DoubleClick);
            column17.DoubleClick += new EventHandler(action.Mtype_DoubleClick);
            column18.DoubleClick += new EventHandler(action.Jtype_DoubleClick);
            column19.DoubleClick += new EventHandler(action.Foreign_DoubleClick);
            this.btnHelp.Click += new EventHandler(action.HClick);
            this.checkData.Click += new EventHandler(action.OnDataCheckClick);
            // Each of the four toolbar actions has its own handler. upButton and nextButton step
            // backward and forward, checkData calls OnDataCheckClick, and startInVoucher calls
            // OnRunClick.
            this.upButton.Click += new EventHandler(action.GoToOldStep);
            this.nextButton.Click += new EventHandler(action.GoToNextStep);
            this.startInVoucher.Click += new EventHandler(action.OnRunClick);
            // groupMenu gets an Opening handler, and each of its four menu items is subscribed
            // separately with its own Click handler.
            this.groupMenu.Opening += new EventHandler(action.groupMenu_OnOpening);
            this.addOneRecord.Click += new EventHandler(action.OnAddOneRecord);
            this.deleteOneRecord.Click += new EventHandler(action.DoDeleteOneRecord);
            this.deleteAllRecord.Click += new EventHandler(action.DoDeleteAllRecord);
            this.refreshRecord.Click += new EventHandler(action.DoRefreshRecord);
        }
    }
}
