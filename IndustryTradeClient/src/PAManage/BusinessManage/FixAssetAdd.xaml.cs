/*
 * Connects this entry window's controls to FixAssetAddAction. InitializeAction fetches each
 * control by its markup name, including four grid columns kept only as locals, then casts the
 * form's Action and subscribes handlers. Selector buttons report through ButtonClick, the numeric
 * fields, the date and the grid columns through LostFocus, the BeOldWay drop-down through Change,
 * and the print action asks the action for master data. The four bottom buttons each map to a
 * handler whose name differs from the button's.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.PAManage.BusinessManage
{
    public class FixAssetAddForm : Form
    {
        /// <summary>
        /// title, chkIsDec, btnQRCode and text fields such as FixUserCode, FixName, FixStandard,
        /// FixGUnite and ZW are fetched below but get no handler in this form.
        /// </summary>
        internal CMTitleLable title;
        internal CheckBox chkIsDec;
        internal CMQRCodeImageButton btnQRCode;
        internal TextEdit FixUserCode;
        internal TextEdit FixName;
        internal SelectorEdit FixClass;
        internal TextEdit FixStandard;
        internal SelectorEdit FixEmployee;
        internal SelectorEdit FixDepartment;
        internal SelectorEdit FixMoreOrLessMode;
        internal SelectorEdit FixUserStatus;
        internal NumberEdit FixOriTotal;
        internal NumberEdit FixHisdep;
        internal NumberEdit FixLess;
        internal NumberEdit FixNetValue;
        internal TextEdit FixStockPlace;
        internal DateEdit InDate;
        internal NumberEdit FixPValRate;
        internal NumberEdit FixPValue;
        internal DropDownEdit BeOldWay;
        internal NumberEdit FixPMonth;
        internal NumberEdit FixAMonth;
        internal TextEdit FixGUnite;
        internal TextEdit ZW;
        internal NumberEdit FixMonthRate;
        internal NumberEdit FixMontnDep;
        internal SelectorEdit FixAtype;
        internal NumberEdit InputTax;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTextEdit FixDepartmentRec;
        /// <summary>
        /// The grid itself has no handler; only four of its columns are wired.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal XWPrintButton btnPrint;
        internal CMReportAction printAction;
        internal Button Save;
        internal Button ViewBill;
        internal Button AddOk;
        internal Button BtnCancel;

        #region "Constructor"

        /// <summary>
        /// DebuggerNonUserCode makes the debugger treat this wiring as non-user code and step over
        /// it by default.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.title = this.GetControl<CMTitleLable>("title");
            this.chkIsDec = this.GetControl<CheckBox>("chkIsDec");
            this.btnQRCode = this.GetControl<CMQRCodeImageButton>("btnQRCode");
            this.FixUserCode = this.GetControl<TextEdit>("FixUserCode");
            this.FixName = this.GetControl<TextEdit>("FixName");
            this.FixClass = this.GetControl<SelectorEdit>("FixClass");
            this.FixStandard = this.GetControl<TextEdit>("FixStandard");
            this.FixEmployee = this.GetControl<SelectorEdit>("FixEmployee");
            this.FixDepartment = this.GetControl<SelectorEdit>("FixDepartment");
            this.FixMoreOrLessMode = this.GetControl<SelectorEdit>("FixMoreOrLessMode");
            this.FixUserStatus = this.GetControl<SelectorEdit>("FixUserStatus");
            this.FixOriTotal = this.GetControl<NumberEdit>("FixOriTotal");
            this.FixHisdep = this.GetControl<NumberEdit>("FixHisdep");
            this.FixLess = this.GetControl<NumberEdit>("FixLess");
            this.FixNetValue = this.GetControl<NumberEdit>("FixNetValue");
            this.FixStockPlace = this.GetControl<TextEdit>("FixStockPlace");
            this.InDate = this.GetControl<DateEdit>("InDate");
            this.FixPValRate = this.GetControl<NumberEdit>("FixPValRate");
            this.FixPValue = this.GetControl<NumberEdit>("FixPValue");
            this.BeOldWay = this.GetControl<DropDownEdit>("BeOldWay");
            this.FixPMonth = this.GetControl<NumberEdit>("FixPMonth");
            this.FixAMonth = this.GetControl<NumberEdit>("FixAMonth");
            this.FixGUnite = this.GetControl<TextEdit>("FixGUnite");
            this.ZW = this.GetControl<TextEdit>("ZW");
            this.FixMonthRate = this.GetControl<NumberEdit>("FixMonthRate");
            this.FixMontnDep = this.GetControl<NumberEdit>("FixMontnDep");
            this.FixAtype = this.GetControl<SelectorEdit>("FixAtype");
            this.InputTax = this.GetControl<NumberEdit>("InputTax");
            this.FixDepartmentRec = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTextEdit>("FixDepartmentRec");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The columns are looked up by their generated markup names and held only in locals,
            // because they are needed just to attach the LostFocus handlers further down; nothing
            // else in the form can reach them afterwards.
            TextColumn SBMCColumn = this.GetControl<TextColumn>("__卍grid卍textColumn1");
            XWNumberColumn SBSLColumn = this.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn1");
            XWNumberColumn SBJEColumn = this.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn2");
            DateColumn userdate = this.GetControl<DateColumn>("__卍grid卍dateColumn1");
            this.btnPrint = this.GetControl<XWPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.Save = this.GetControl<Button>("Save");
            this.ViewBill = this.GetControl<Button>("ViewBill");
            this.AddOk = this.GetControl<Button>("AddOk");
            this.BtnCancel = this.GetControl<Button>("BtnCancel");
            // The cast throws InvalidCastException unless Action is a FixAssetAddAction; all
            // handlers below come from that instance.
            FixAssetAddAction action = (FixAssetAddAction)(this.Action);
            // Each selector's ButtonClick goes to its own handler; FixAtype is wired the same way
            // further down, after the numeric fields.
            this.FixClass.ButtonClick += new System.EventHandler(action.btnShowStandard);
            this.FixEmployee.ButtonClick += new System.EventHandler(action.BtnShowEmployee);
            this.FixDepartment.ButtonClick += new System.EventHandler(action.BtnShowDepartment);
            this.FixMoreOrLessMode.ButtonClick += new System.EventHandler(action.btnShowFixMoreOrLessMode);
            this.FixUserStatus.ButtonClick += new System.EventHandler(action.btnShowUserStatus);
            // The numeric fields and the date report only when focus leaves them, so each handler
            // sees a value after the user has moved on, not on every keystroke.
            this.FixOriTotal.LostFocus += new System.EventHandler(action.FixOritotalLost);
            this.FixHisdep.LostFocus += new System.EventHandler(action.FixHisdepLost);
            this.FixLess.LostFocus += new System.EventHandler(action.LessFixLost);
            this.FixNetValue.LostFocus += new System.EventHandler(action.NetValueFixLost);
            this.InDate.LostFocus += new System.EventHandler(action.DoTimeLostFocus);
            this.FixPValRate.LostFocus += new System.EventHandler(action.PValRateLost);
            this.FixPValue.LostFocus += new System.EventHandler(action.PValueLost);
            // BeOldWay is the only field wired to Change rather than LostFocus, so its handler
            // runs as soon as the selection changes.
            this.BeOldWay.Change += new System.EventHandler(action.BeOldWayChange);
            this.FixPMonth.LostFocus += new System.EventHandler(action.PMonthLost);
            this.FixAMonth.LostFocus += new System.EventHandler(action.AMonthLost);
            this.FixAtype.ButtonClick += new System.EventHandler(action.BtnShowAtype);
            // Grid cell edits are reported per column, again on LostFocus, with each of the four
            // columns going to its own handler.
            SBMCColumn.LostFocus += new System.EventHandler(action.SBMCLost);
            SBSLColumn.LostFocus += new System.EventHandler(action.SBSLLost);
            SBJEColumn.LostFocus += new System.EventHandler(action.SBJELost);
            userdate.LostFocus += new System.EventHandler(action.userdate_LostFocus);
            // The typed ReportGetMasterDataEventArgs lets the action's handler supply the report's
            // master data when the print action asks for it.
            this.printAction.GetMasterData += new System.EventHandler<Galbenia.Windows.Controls.ReportGetMasterDataEventArgs>(action.OnGetMasterData);
            // Button and handler names differ: Save goes to BtnSave, ViewBill to BtnViewVoucher,
            // AddOk to BtnOK and BtnCancel to BtnClose.
            this.Save.Click += new System.EventHandler(action.BtnSave);
            this.ViewBill.Click += new System.EventHandler(action.BtnViewVoucher);
            this.AddOk.Click += new System.EventHandler(action.BtnOK);
            this.BtnCancel.Click += new System.EventHandler(action.BtnClose);
        }

        #endregion
    }
}
