/*
 * Runs the sales invoicing bill (vchtype 81) in one of two modes, read from the page parameter
 * "billtypemode": 0 invoices whole source bills, any other value invoices item lines. Initialize
 * and DoFormLoading set the bill type, the mode, the grid configuration and the column change
 * handlers for that mode. Source rows arrive through DobtnLoadFromOtherClick, or through
 * AutoBuildSelf when the form opens as boNewModify, and both paths end in LoadBillDataFromOther,
 * which maps each source record into grid columns. The header invoice total is shared state: it is
 * refreshed from SumTotal after loads, row deletes and saves, DobtnAutoClick spreads it across
 * rows, and DisposeBillData copies it and the header values into every detail before saving. The
 * reSettled and oldBTypeId fields carry state between button and selector events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Carpa.Collections;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Common;
using CommonClient.CommonBox;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using System.Windows.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using IndustryTradeClient.SaleManage.Bills.BillCheck;

namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// 销售开票
    /// </summary>
    public class BillSaleInvoiceAction : BillParentAction<BillSaleInvoiceForm, BillSaleInvoiceServiceProxy>, BillFillFuncs,IPrintSetReportName
    {
        /// <summary>
        /// Set to true by DobtnReJieClick and reset to false by ClearBillData; while it is true,
        /// SetButtonEnable keeps btnReJie hidden.
        /// </summary>
        private bool reSettled = false;
        /// <summary>
        /// Holds the customer id seen when the customer selector opens. DoBTypeSelected compares
        /// against it to decide whether to clear the grid. If the box was empty when the selector
        /// opened, the field keeps its earlier value, so the comparison is against the last
        /// non-empty id seen.
        /// </summary>
        private string oldBTypeId = "";

        public BillSaleInvoiceAction(BillSaleInvoiceForm form)
            : base(form)
        {

        }

        public BillSaleInvoiceAction()
        {
        }

        protected override BillSaleInvoiceForm CreateForm()
        {
            // The form layout is read from this gaml path, so moving or renaming the file breaks
            // form creation.
            return GamlReader.LoadForm<BillSaleInvoiceForm>("SaleManage/Bills/BillSaleInvoice.gaml");
        }
        public override void Initialize()
        {
            // The bill type and the invoicing mode are assigned before the base Initialize call
            // runs. SetBillClass passes BillTypeMode on to the checker.
            FBills.vchtype = 81;
            this.BillTypeMode = this.PageParams.GetValue<int>("billtypemode");
            base.Initialize();

            // The window title and the title label both come from the global bill name for vchtype
            // 81.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.TlwcNormal; //标签文字颜色

            // A newly opened form starts in browse state, in which SetButtonEnable disables
            // printing.
            this.BillModifyState = TBillModifyState.msBrowse; //状态标识开始为浏览

            XWNumberColumn numCol;
            // In bill mode only the input price column drives calculation. In item mode the input
            // price, input quantity and invoice price columns each get their own BillInvoiceCalc
            // handler. The "as XWNumberColumn" cast yields null if a column is not a number
            // column, and the += that follows would then throw.
            if (this.BillTypeMode == 0)
            {//单据开票
                Form.lbInvoiceMode.Text = "按单据";
                numCol = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName) as XWNumberColumn;
                numCol.Change+=new EventHandler<ColumnChangeEventArgs>(BillInvoiceCalc.GridTotalColumnChange);
            }
            else
            {
                Form.lbInvoiceMode.Text = "按存货";
                numCol = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName) as XWNumberColumn;
                numCol.Change += new EventHandler<ColumnChangeEventArgs>(BillInvoiceCalc.GridBTotalColumnChange);

                numCol = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcInputQty].szDataBaseName) as XWNumberColumn;
                numCol.Change += new EventHandler<ColumnChangeEventArgs>(BillInvoiceCalc.GridQtyColumnChange);

                numCol = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcInvoicePrice].szDataBaseName) as XWNumberColumn;
                numCol.Change += new EventHandler<ColumnChangeEventArgs>(BillInvoiceCalc.GridPriceColumnChange);

            }


            // Pressing Enter in the invoice total box replaces the typed value with the grid sum,
            // as handled in InvoiceTotalKeyDown.
            Form.invoiceTotal.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(InvoiceTotalKeyDown);

            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // ProcessBillOpenType runs before AutoBuildSelf, and AutoBuildSelf reads
            // FBills.openType.
            ProcessBillOpenType();
            AutoBuildSelf();

        }

        /// <summary>
        /// 自动构建当前的单据信息
        /// </summary>
        private void AutoBuildSelf()
        {
            // A boNewModify open becomes a plain new bill, and the page parameters themselves are
            // loaded as source data. The load is queued on the dispatcher so that it runs after
            // Initialize returns. Because isBuild is true, the grid is not cleared, duplicates are
            // not checked, and the header comes from ndxData.
            if (FBills.openType == TBillOpenType.boNewModify)
            {
                FBills.openType = TBillOpenType.boNew;
                this.Form.Dispatcher.BeginInvoke(delegate()
                {
                    LoadBillDataFromOther(this.PageParams, true);
                });
            }

        }

        /// <summary>
        /// Copies the employee, the project (shown in the edtDType box), the summary and the
        /// user-defined fields from one record into the header. A null record changes nothing. The
        /// customer box is not touched here; LoadBillDataFromOther sets it separately.
        /// </summary>
        private void SetBillNdx(HashObject obj)
        {

            if (obj != null)
            {
                Form.edtEType.Value = obj.GetValue<string>("etypeid", "");
                Form.edtEType.Text = obj.GetValue<string>("efullname", "");
                Form.edtDType.Value = obj.GetValue<string>("projectid", "");
                Form.edtDType.Text = obj.GetValue<string>("dfullname", "");
                Form.edtSummary.Text = obj.GetValue<string>("summary", "");

                LoadUserDefineData(obj);
            }
        }

        protected override void ClearBillData()
        {
            base.ClearBillData();

            // Clearing this flag lets btnReJie show again for the next bill.
            reSettled = false;

        }

        protected override void SetBillClass()
        {
            base.SetBillClass();

            // Creates the XML formatter and the checker for this bill type. The checker receives
            // BillTypeMode, so the mode has to be set before this runs.
            FBillXml = new CommonClient.Bills.BillsXml.SaleManage.BillSaleInvoiceXml(FBills.vchtype);
            FBillChecker = new BillSaleInvoiceChecker(FBills, Form, BillTypeMode);

        }

        protected override void SetControlRelation()
        {
            base.SetControlRelation();

            //用于输入单据信息临时对象
            billNumberEdit = Form.edtBillNumber;
            // Hands the form's header controls to the base class fields that it manages.
            billDateEdit = Form.edtBillDate;
            //下面三个的顺序不应改变，这3个都是处理审核状态的控件
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;

        }

        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();

            //对保存按钮细分
            Form.btnSave.IsEnabled = (PowerDetail.Detail[FuncDetailPowers.fpSave]//保存操作权限
                && (BillModifyState == TBillModifyState.msModify//新开
                || (BillModifyState == TBillModifyState.msSave
                && (BillState == TBillState.bsCanPass//未审核
                || BillState == TBillState.bsExamine //已审核
                || BillState == TBillState.bsDraft))));

            //主工具条的保存按钮是否禁用
            Form.btnSave.MainBtnEnable = Form.btnSave.IsEnabled;

            //作废按钮
            Form.btnCancel.IsEnabled = (BillModifyState == TBillModifyState.msSave
                || BillModifyState == TBillModifyState.msModify);

            //修改按钮
            Form.btnModify.IsEnabled = ((BillState == TBillState.bsExamine
                || BillState == TBillState.bsDraft)
                && PowerDetail.Detail[FuncDetailPowers.fpModifyExamine])
                || (BillState == TBillState.bsCanPass && PowerDetail.Detail[FuncDetailPowers.fpModifyUnAudit]);
            // This second pass narrows the modify button. btnCancel is enabled in both msSave and
            // msModify, so modify is off in those states. It also needs either modify permission
            // and a bill that is not in its end state.
            Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled
                && Form.btnModify.IsEnabled
                && (PowerDetail.Detail[FuncDetailPowers.fpModifyExamine]
                || PowerDetail.Detail[FuncDetailPowers.fpModifyUnAudit])
                && !FBills.isEndState;

            // Drafts pass the first test but are dropped here: only audited or unaudited bills in
            // msNormality can be modified. Example: an unaudited bill in msNormality, with
            // fpModifyUnAudit granted and not in end state, passes all three tests.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled
                && (BillState == TBillState.bsExamine || BillState == TBillState.bsCanPass)
                && BillModifyState == TBillModifyState.msNormality;
            // Audited bills also lose the modify button once the period is closed.
            if (BillState == TBillState.bsExamine) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;

            //删除按钮
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled
                && (BillState == TBillState.bsDraft || BillState == TBillState.bsCanPass
                || BillState == TBillState.bsAlreadyUsed || BillState == TBillState.bsExamine
                || BillState == TBillState.bsOldBill)
                && PowerDetail.Detail[FuncDetailPowers.fpDelete];

            //关联开票按钮
            Form.btnLoadFromOther.IsEnabled = BillModifyState == TBillModifyState.msSave
                || BillModifyState == TBillModifyState.msModify
                || BillModifyState == TBillModifyState.msBrowse;

            //打印按钮
            Form.btnPrint.IsEnabled = (PowerDetail.Detail[FuncDetailPowers.fpPrint]
                && BillModifyState != TBillModifyState.msBrowse
                && BillModifyState != TBillModifyState.msNone
                && PowerDetail.Detail[FuncDetailPowers.fpPrint]);

            // The auto-distribute button exists only in bill mode, and only for a new or empty
            // bill or while the bill is being saved or edited.
            Form.btnAuto.IsVisible = BillTypeMode == 0 && (BillState == TBillState.bsNew
                || BillState == TBillState.bsNone
                || BillModifyState == TBillModifyState.msSave
                || BillModifyState == TBillModifyState.msModify);


            // Re-settle is offered only in bill mode, only for an audited bill that is being saved
            // or edited, and only until it has been used once (reSettled).
            Form.btnReJie.IsVisible = BillTypeMode == 0 && (BillState == TBillState.bsExamine)
                && Form.btnAuto.IsVisible && !reSettled
                && (BillModifyState == TBillModifyState.msModify || BillModifyState == TBillModifyState.msSave);
            //按单据开票部分控件状态处理
            //开票方式文本框
            Form.lbInvoiceMode.IsReadOnly = true;
            // Applied last, so a bill from the previous year can never be modified, whatever the
            // earlier tests gave.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
        }

        protected override void IniSetControl()
        {
            base.IniSetControl();

            // Gives the base class the panel that holds the user-defined fields.
            userDefinedBlock = Form.blkUserDefined;

            // Binds each header title property to its control so that the base title logic reads
            // and writes these boxes. The department title is bound to edtDType, which loading
            // fills from "projectid".
            FBills.BillTitles[TBillTitleProperty.tpDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.tpNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.tpBTypeName].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.tpDTypeName].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.tpETypeName].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.tpSummary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.tpInvNumber].Controls = Form.edtRelationBillNo;
            FBills.BillTitles[TBillTitleProperty.tpInvTotal].Controls = Form.invoiceTotal;


            // All sixteen user-defined title slots are bound one to one to their edit boxes;
            // SetBillTitle labels them from the same slots.
            FBills.BillTitles[TBillTitleProperty.tpUserDef01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.tpUserDef02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.tpUserDef03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.tpUserDef04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.tpUserDef05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.tpUserDef06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.tpUserDef07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.tpUserDef08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.tpUserDef09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.tpUserDef10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.tpUserDef11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.tpUserDef12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.tpUserDef13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.tpUserDef14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.tpUserDef15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.tpUserDef16].Controls = Form.edtUserDefined16;


        }

        protected override void SetImageButton()
        {
            base.SetImageButton();

            // The image button panel goes into the user-defined panel when one exists; otherwise
            // it goes into the first image button bar of the form.
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        protected override void SetBillTitle()
        {
            base.SetBillTitle();

            // Each user-defined box takes the display name of its title slot, which the base
            // SetBillTitle call has just prepared.
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.tpUserDef16].displayName;
        }

        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {

            // The base method is not called, so the menu holds only the items built here. Each
            // item is tagged with a TBillPopupItem so that DoMainGridPopopMenuLoaded can enable or
            // hide it by tag.
            MenuItem me = new MenuItem();
            // Item-mode rows refer to inventory items, so only that mode gets the item and
            // item-picture entries, placed at the top of the menu.
            if (this.BillTypeMode == 1)
            {
                me.Text = "存货";
                me.Tag = TBillPopupItem.bpiPtype;
                me.BeginGroup = true;
                me.Click += new EventHandler(DoPtypeMenuClick);
                e.PopupMenu.Items.Add(me);

                me = new MenuItem();
                me.Text = "存货图片";
                me.Tag = TBillPopupItem.bpiPtypePicture;
                me.Click += new EventHandler(DoPtypePictureMenuClick);
                e.PopupMenu.Items.Add(me);

            }

            me = new MenuItem();
            me.Text = "删除一行";
            me.Tag = TBillPopupItem.bpiDeleteRow;
            me.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(me);

            me = new MenuItem();
            me.Text = "整列填充";
            me.BeginGroup = true;
            me.Tag = TBillPopupItem.bpiAllFill;
            me.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(me);

            me = new MenuItem();
            me.Text = "空白填充";
            me.Tag = TBillPopupItem.bpiNullFill;
            me.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(me);

            me = new MenuItem();
            me.Text = "整列清空";
            me.Tag = TBillPopupItem.bpiAllClear;
            me.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(me);

        }

        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);

            // After the base method runs, each tagged item is enabled or hidden from the current
            // state. The item and search entries are left as they are.
            foreach (MenuItem me in e.PopupMenu.Items)
            {
                if (me.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)me.Tag)
                    {
                        case TBillPopupItem.bpiPtype:
                            break;
                        case TBillPopupItem.bpiPtypePicture:
                            break;
                        case TBillPopupItem.bpiBTypeFullNameSearch:
                            break;
                        case TBillPopupItem.bpiPTypeFullNameSearch:
                            break;
                        case TBillPopupItem.bpiDeleteRow:
                        case TBillPopupItem.bpiCopyRow:
                        case TBillPopupItem.bpiInsertRow:
                            // Row edit entries are disabled while the bill is in msNormality, and
                            // enabled in every other modify state.
                            me.IsEnabled = !(BillModifyState == TBillModifyState.msNormality);
                            break;

                        case TBillPopupItem.bpiAllFill:
                        case TBillPopupItem.bpiNullFill:
                        case TBillPopupItem.bpiAllClear:
                            me.IsVisible = true;
                            me.IsEnabled = true;

                            // The fill and clear entries are shown only when the focused column is
                            // editable, the bill is not in msNormality, and the column is neither
                            // a basic column nor one listed for hidden fills.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly
                                || BillModifyState == TBillModifyState.msNormality
                                || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn)
                                || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                me.IsVisible = false;
                                me.IsEnabled = false;
                            }

                            break;

                    }
                }
            }
        }
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);

            // The header comes from the first record of the "ndxData" list; the detail rows come
            // from "details".
            HashObject Ndxdata = (billData.GetValue<IList>("ndxData")[0] as HashObject);

            Form.edtBillDate.Text = Ndxdata.GetValue<string>("date");
            Form.edtBillNumber.Text = Ndxdata.GetValue<string>("number");
            // Each id is kept only when its full name is present, so the lookup boxes never hold
            // an id with a blank name.
            Form.edtBType.Value = (string.IsNullOrEmpty(Ndxdata.GetValue<string>("bfullname")) ? "" : Ndxdata.GetValue<string>("btypeid"));
            Form.edtBType.Text = Ndxdata.GetValue<string>("bfullname");
            Form.edtEType.Value = (string.IsNullOrEmpty(Ndxdata.GetValue<string>("efullname")) ? "" : Ndxdata.GetValue<string>("etypeid"));
            Form.edtEType.Text = Ndxdata.GetValue<string>("efullname");
            Form.edtDType.Value = (string.IsNullOrEmpty(Ndxdata.GetValue<string>("dfullname")) ? "" : Ndxdata.GetValue<string>("projectid"));
            Form.edtDType.Text = Ndxdata.GetValue<string>("dfullname");
            Form.edtSummary.Text = Ndxdata.GetValue<string>("summary");
            LoadUserDefineData(Ndxdata);
            Form.invoiceTotal.Text = Ndxdata.GetValue<string>("total");
            Form.edtRelationBillNo.Text = Ndxdata.GetValue<string>("invoicenumber");
            // inputno is kept on the bill so that DisposeBillData can send it back for bills that
            // already exist.
            FBills.inputno = Ndxdata.GetValue<string>("inputno");
            // The original date, number, input name and timestamp are stored. FormatBillXml sends
            // this timestamp for any bill that is not unaudited.
            BillOldBillInfo.obDate = Ndxdata.GetValue<string>("date");
            BillOldBillInfo.obNumber = Ndxdata.GetValue<string>("number");
            BillOldBillInfo.obInputName = Ndxdata.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = Ndxdata.GetValue<int>("timestamp");

            // The "draft" flag sets the bill state before the grid loads, and the same flag is
            // passed to AfterLoadBill afterwards.
            ReSetBillState(Ndxdata.GetValue<int>("draft"));

            IList items = billData.GetValue<IList>("details");
            // The formatter expects an array of detail lists, so the single list is wrapped in a
            // one-element array before the grid shows it.
            FBillXml.SetBackDetailData((new IList[] { items }));
            Form.MainGrid.Refresh(items);

            AfterLoadBill(Ndxdata.GetValue<int>("draft"));
        }

        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);

            FBillXml.BillState = BillState;

            // Unaudited bills are formatted with timestamp 0; every other state uses the timestamp
            // recorded when the bill was loaded.
            if (BillState == TBillState.bsCanPass)//对于未审核单据
                FBillXml.TimeStamp = 0;
            else
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;

            // Full formatting runs after the state and timestamp are set, together with the serial
            // information read from the same bill data.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        //函数说明: 对提交过来的data进行再处理(如公式计算带回的字段等),此函数一般都不重载
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData obj = base.DisposeBillData(billData);

            // The period is the month of the bill date; a date in March gives period 3.
            obj.period = obj.billdate.Month;
            // New, empty and unaudited bills do not keep the loaded input number; other states
            // send it back unchanged.
            if(BillState!=TBillState.bsNew && BillState!=TBillState.bsNone && BillState!=TBillState.bsCanPass)
                obj.inputno = FBills.inputno;

            // The related invoice number and the header total come from the form. The total is
            // parsed from the text box, which SaveData has just refreshed from SumTotal.
            obj.invoicenumber = Form.edtRelationBillNo.Text;
            obj.total = ClientCommonLibrary.Common.AppUtils.ToDouble(Form.invoiceTotal.Text);
            obj.billtype = this.BillTypeMode;
            obj.attach =  1;

            // Every detail row takes the header customer, usedtype 1 and group 0. This keeps rows
            // in line with a customer change made after they were loaded.
            foreach (BillDetail item in billData.Details)
            {
                item.btypeid = obj.btypeid;
                item.usedtype = 1;
                item.groupId = 0;

                if (this.BillTypeMode == 0)
                {
                    // In bill mode a row carries only amounts: the source voucher total and the
                    // amount invoiced this time.
                    item.total = item.vchtotal;
                    item.invoicetotal = item.btotal;
                }
                else
                {
                    // In item mode the invoice price and invoice quantity are also copied, into
                    // discountprice and qty2.
                    item.total = item.vchtotal;
                    item.discountprice = item.invoiceprice;
                    item.invoicetotal = item.btotal;
                    item.qty2 = item.invoiceqty;
                }
            }

            return obj;
        }

        protected override void SaveData(ClientCommonLibrary.Common.BillSaveAuditingHanlder OnSaveAudited)
        {
            // Any typed invoice total is replaced with the grid sum before the base save runs.
            Form.invoiceTotal.Text = SumTotal.ToString();

            base.SaveData(OnSaveAudited);
        }

        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);

            // The grid, column name and row data are read here, but only the row data and column
            // are used, and only to veto the edit.
            XWGrid grid = (XWGrid)sender;
            string columnName = e.Column.DataField;
            IHashObject data = (IHashObject)e.RowData;

            //不让修改的单元格，注销掉，不让它进入编辑状态
            if (!ColumnCanModify(e.Column, e.RowIndex, data))
                e.Cancel = true;
        }
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // The base veto wins first. Rows without a positive source vchcode are placeholders,
            // and none of their cells can be edited.
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;

            string columnName = column.DataField;
            //无订单行号的数据不能进行编辑
            if (data == null || data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcVchCode].szDataBaseName, 0) <= 0)
                return false;

            // The invoice price is locked while the input quantity is exactly zero. For example,
            // quantity 0 locks it, while quantity -2 or 3 leaves it editable.
            if (Math.Abs(data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcInputQty].szDataBaseName, 0)) <= 0
                && columnName == FBills.BillMainFields[TBillColumnNumField.bcInvoicePrice].szDataBaseName)
                return false;
            return true;
        }

        /// <summary>
        /// 关联开票
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            // The query filter starts with voucher type "0" and the current customer and MType
            // ids, so the source bills offered belong to that customer.
            TBasicParams basicParams = new TBasicParams();
            basicParams.VchType = "0";
            basicParams.CTypeId = Form.edtBType.Value.ToString();
            basicParams.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            ReportQueryCondition queryCond = new ReportQueryCondition(basicParams);

            BaseQueryFormAction queryform = new BaseQueryFormAction(queryCond.InvoiceCondGetQueryCond(0, this.BillTypeMode));
            queryform.Form.ShowModal();

            // The OK handler passes the chosen voucher type, this bill's type (81) and the
            // invoicing mode on to the selection form.
            queryform.Form.Ok += (sen, ee) =>
            {
                queryform.Form.PageParams["cMode"] = 0;
                queryform.Form.PageParams["vchtype"] = queryform.Form.PageParams.GetValue<int>("VchType");
                queryform.Form.PageParams["sourcevchtype"] = this.FBills.vchtype;
                queryform.Form.PageParams["LMode"] = this.BillTypeMode;
                
                InvoiceBillByVchTypeAction invoiceBill = new InvoiceBillByVchTypeAction();
                invoiceBill.PageParams = queryform.Form.PageParams;
                invoiceBill.Form.ShowModal();
                

                invoiceBill.OnSelected += result =>
                {
                    // In bill mode an empty code list means nothing was picked, and nothing is
                    // loaded; item mode goes on to the load even with an empty list.
                    string vchcodeList = result.GetValue<string>("VchCodeList", "");
                    if (BillTypeMode == 0 && vchcodeList.Trim().Equals(string.Empty))
                        return;

                    IHashObject lfdata;
                    // A hook can supply the source data first. Only when it returns false is the
                    // data fetched from the service, using the code list, line order list, mode
                    // and selected vchcode.
                    if (!HookObject.HookBillLoadFromOtherGetData(11, FBills.vchtype, BillTypeMode, vchcodeList, result.GetValue<string>("DlyOrderList"), FBills,out lfdata))
                        lfdata = Service.LoadOtherBill(vchcodeList, result.GetValue<string>("DlyOrderList", ""), BillTypeMode, result.GetValue<int>("VchCode", 0));
                    // The voucher type chosen in the query is recorded as the source type before
                    // the rows are merged.
                    BillSourceInfo.bsiVchtype = queryform.Form.PageParams.GetValue<int>("VchType");
                    // isBuild is false here, so the grid is cleared or merged and duplicate source
                    // rows are skipped; the bill then counts as being edited.
                    LoadBillDataFromOther(lfdata, false);
                    BillModifyState = TBillModifyState.msModify;
                };
            };
        }
        /// <summary>
        /// 加载其它数据到当前单据中
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isBuild"></param>
        public void LoadBillDataFromOther(IHashObject data,bool isBuild)
        {
            // Data without a "details" list is ignored entirely, and the header is not touched
            // either.
            IList items = data.GetValue<IList>("details");
            if (items == null)
                return;

            if (!isBuild)
            {
                // When additional selection is off, a new load replaces every existing row. When
                // it is on, existing rows stay unless they belong to a different customer, as
                // decided by ClearGridWhenDifferentBtype.
                if (Service.SelectBillUseAdditional(FBills.realvchtype)==false)
                    Form.MainGrid.Clear();
                else
                    ClearGridWhenDifferentBtype(billMainGrid, items);
            }

            // -1 makes GetNextEmptyRow search from the top; each found row index becomes the
            // starting point for the next record.
            int lastRow = -1;
            // When building, the header comes from ndxData. Otherwise it comes from the first
            // detail record, as done inside the loops below.
            if (isBuild) SetBillNdx(data.GetValue<IList>("ndxData")[0] as HashObject);

            if (this.BillTypeMode == 0)
            {//单据
                for (int i = 0; i < items.Count; i++)
                {
                    HashObject item = items[i] as HashObject;
                    // The customer of the whole bill is taken from the first source record only.
                    if (i == 0)
                    {
                        Form.edtBType.Value = item.GetValue<string>("btypeid");
                        Form.edtBType.Text = item.GetValue<string>("bfullname");
                    }
                    if (i == 0 && !isBuild) SetBillNdx(item);

                    if (!isBuild && HasSameSourceBillDetail(billMainGrid, item.GetValue<int>("vchtype"), item.GetValue<int>("vchcode"), 0))
                        continue;

                    item[FBills.BillMainFields[TBillColumnNumField.bcSourceBillNum].szDataBaseName] = item.GetValue<string>("number");
                    item[FBills.BillMainFields[TBillColumnNumField.bcSourceBillDate].szDataBaseName] = item.GetValue<string>("date");
                    item[FBills.BillMainFields[TBillColumnNumField.bcSummary].szDataBaseName] = item.GetValue<string>("summary");
                    item[FBills.BillMainFields[TBillColumnNumField.bcTotal].szDataBaseName] = item.GetValue<double>("billtotal");
                    item[FBills.BillMainFields[TBillColumnNumField.bcInvoiceTotal].szDataBaseName] = item.GetValue<double>("invoicetotal");
                    item[FBills.BillMainFields[TBillColumnNumField.bcUninvoicedTotal].szDataBaseName] = item.GetValue<double>("uninvoicetotal");
                    // The amount invoiced this time starts at 0, while the input amount defaults
                    // to the whole uninvoiced remainder. Example: billtotal 1000 with 400 invoiced
                    // and uninvoicetotal 600 gives input 600.
                    item[FBills.BillMainFields[TBillColumnNumField.bcThisInvoicedTotal].szDataBaseName] = 0;

                    item[FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName] = item.GetValue<double>("uninvoicetotal");
                    item[FBills.BillMainFields[TBillColumnNumField.bcVchCode].szDataBaseName] = item.GetValue<int>("vchcode");
                    item[FBills.BillMainFields[TBillColumnNumField.bcSourceVchType].szDataBaseName] = item.GetValue<int>("vchtype");
                    // Bill-mode rows use line order 0, which matches the key passed to the
                    // duplicate check above.
                    item[FBills.BillMainFields[TBillColumnNumField.bcDlyOrder].szDataBaseName] = 0;
                    item[FBills.BillMainFields[TBillColumnNumField.bcGeneralInvoiced].szDataBaseName] = 0;
                    item[FBills.BillMainFields[TBillColumnNumField.bcSourceBillBCode].szDataBaseName] = item.GetValue<string>("receivebusercode");
                    item[FBills.BillMainFields[TBillColumnNumField.bcSourceBillBFullName].szDataBaseName] = item.GetValue<string>("receivebfullname");
                    // A found empty row that lies before the last grid row is overwritten in
                    // place; otherwise the record is appended as a new row.
                    lastRow = billMainGrid.GetNextEmptyRow(lastRow, "number");
                    if (lastRow < Form.MainGrid.RowCount - 1)
                        Form.MainGrid.ModifyRowData(lastRow, item, true);
                    else
                        Form.MainGrid.AppendRowData(item);
                }
            }
            else
            {//存货
                for (int i = 0; i < items.Count; i++)
                {
                    HashObject item = items[i] as HashObject;
                    if (i == 0)
                    {
                        Form.edtBType.Value = item.GetValue<string>("btypeid");
                        Form.edtBType.Text = item.GetValue<string>("bfullname");
                    }
                    if (i == 0 && !isBuild) SetBillNdx(item);

                    // Item lines are matched on line order too, so two lines of the same source
                    // bill are both kept, while a repeated line is skipped.
                    if (!isBuild && HasSameSourceBillDetail(billMainGrid, item.GetValue<int>("vchtype"), item.GetValue<int>("vchcode"), item.GetValue<int>("dlyorder")))
                        continue;
                    double qty = item.GetValue<double>("qty");
                    double total = item.GetValue<double>("total");
                    double uninvoiceTotal = item.GetValue<double>("uninvoicetotal");
                    double invoiceQty = item.GetValue<double>("invoiceqty");
                    double uninvoiceQty = item.GetValue<double>("uninvoiceqty");

                    item[FBills.BillMainFields[TBillColumnNumField.bcSourceBillBFullName].szDataBaseName] = item.GetValue<string>("number");
                    item[FBills.BillMainFields[TBillColumnNumField.bcSourceBillNum].szDataBaseName] = item.GetValue<string>("date");
                    item[FBills.BillMainFields[TBillColumnNumField.bcSourceBillBCode].szDataBaseName] = item.GetValue<string>("summary");
                    item[FBills.BillMainFields[TBillColumnNumField.bcPtypeId].szDataBaseName] = item.GetValue<string>("ptypeid");
                    // The unit is looked up in the locally cached item data, keyed by ptypeid.
                    item[FBills.BillMainFields[TBillColumnNumField.bcUnit1].szDataBaseName] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "unit1", item.GetValue<string>("ptypeid"));
                    item[FBills.BillMainFields[TBillColumnNumField.bcSourceBillDate].szDataBaseName] = item.GetValue<string>("pusercode");
                    item[FBills.BillMainFields[TBillColumnNumField.bcSummary].szDataBaseName] = item.GetValue<string>("pfullname");
                    item[FBills.BillMainFields[TBillColumnNumField.bcPtypeStandard].szDataBaseName] = item.GetValue<string>("pstandard");
                    item[FBills.BillMainFields[TBillColumnNumField.bcPtype].szDataBaseName] = item.GetValue<string>("ptype");
                    item[FBills.BillMainFields[TBillColumnNumField.bcQty].szDataBaseName] = qty;
                    item[FBills.BillMainFields[TBillColumnNumField.bcPrice].szDataBaseName] = item.GetValue<string>("price");
                    item[FBills.BillMainFields[TBillColumnNumField.bcInvoiceQty].szDataBaseName] = invoiceQty;
                    // The uninvoiced quantity column is qty minus invoiced quantity, so qty 10
                    // with 4 invoiced shows 6. The input quantity further down takes the server's
                    // "uninvoiceqty" instead.
                    item[FBills.BillMainFields[TBillColumnNumField.bcUninvoiceQty].szDataBaseName] = qty - invoiceQty;
                    item[FBills.BillMainFields[TBillColumnNumField.bcTotal].szDataBaseName] = total;
                    item[FBills.BillMainFields[TBillColumnNumField.bcInvoiceTotal].szDataBaseName] = item.GetValue<string>("invoicetotal");
                    item[FBills.BillMainFields[TBillColumnNumField.bcUninvoicedTotal].szDataBaseName] = uninvoiceTotal;
                    item[FBills.BillMainFields[TBillColumnNumField.bcThisInvoicedTotal].szDataBaseName] = 0;
                    item[FBills.BillMainFields[TBillColumnNumField.bcInputQty].szDataBaseName] = uninvoiceQty;
                    // The invoice price is the uninvoiced amount divided by the uninvoiced
                    // quantity, so 600 over 6 gives 100. A quantity within 0.00001 of zero gives
                    // price 0 instead of a division by zero.
                    if (Math.Abs(uninvoiceQty) > 0.00001)
                        item[FBills.BillMainFields[TBillColumnNumField.bcInvoicePrice].szDataBaseName] = uninvoiceTotal / uninvoiceQty;
                    else
                        item[FBills.BillMainFields[TBillColumnNumField.bcInvoicePrice].szDataBaseName] = 0;
                    // As in bill mode, the input amount defaults to the full uninvoiced amount of
                    // the line.
                    item[FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName] = uninvoiceTotal;
                    item[FBills.BillMainFields[TBillColumnNumField.bcVchCode].szDataBaseName] = item.GetValue<int>("vchcode");
                    item[FBills.BillMainFields[TBillColumnNumField.bcSourceVchType].szDataBaseName] = item.GetValue<int>("vchtype");
                    item[FBills.BillMainFields[TBillColumnNumField.bcDlyOrder].szDataBaseName] = item.GetValue<int>("dlyorder");
                    item[FBills.BillMainFields[TBillColumnNumField.bcGeneralInvoiced].szDataBaseName] = 0;
                    item[FBills.BillMainFields[TBillColumnNumField.bcReceiveBUserCode].szDataBaseName] = item.GetValue<string>("receivebusercode");
                    item[FBills.BillMainFields[TBillColumnNumField.bcReceiveBFullName].szDataBaseName] = item.GetValue<string>("receivebfullname");
                    lastRow = billMainGrid.GetNextEmptyRow(lastRow, "number");
                    if (lastRow < Form.MainGrid.RowCount - 1)
                        Form.MainGrid.ModifyRowData(lastRow, item, true);
                    else
                        Form.MainGrid.AppendRowData(item);
                }
            }
            ResetBillFreedomField();
            // The header total is recalculated on the dispatcher, so it runs after the grid has
            // processed the row changes above.
            Form.MainGrid.Dispatcher.BeginInvoke(() =>
                {
                    Form.invoiceTotal.Text = SumTotal.ToString();
                });
        }

        internal void InvoiceTotalKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter replaces the typed total with the grid sum, except in msNormality. This also
            // overwrites any amount typed for DobtnAutoClick to distribute.
            if (e.Key == System.Windows.Input.Key.Enter && BillModifyState != ClientCommonLibrary.Bills.Common.TBillModifyState.msNormality)
                Form.invoiceTotal.Text = SumTotal.ToString();
        }


        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Only a non-empty customer id is remembered, so opening the selector on an empty box
            // keeps the earlier id.
            string btypeid = Form.edtBType.Value.ToString().Trim();
            if (!btypeid.Equals(string.Empty))
                oldBTypeId = btypeid;
        }

        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            AfterRelationCustomBaseInfo(sender);

            // Picking a different customer than the one remembered at selector open clears every
            // row and resets the total to "0", because the loaded rows belong to the previous
            // customer.
            if (!oldBTypeId.Equals(Form.edtBType.Value.ToString()))
            {
                Form.MainGrid.Clear();
                Form.invoiceTotal.Text = "0";
            }
        }

        /// <summary>
        /// 按金额式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnAutoClick(object sender, EventArgs e)
        {
            // Spreads the typed invoice total over the rows. A first pass handles rows with a
            // negative uninvoiced amount and zeroes the rest; a second pass fills positive rows in
            // grid order until the total runs out. Example: total 500 with rows -100, 300 and 400
            // gives inputs -100, 300 and 300. The first pass raises the total to 600, and the
            // second leaves 0.
            if (ReadOnly) return;
            double total = ClientCommonLibrary.Common.AppUtils.ToDouble(Form.invoiceTotal.Text);
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject row = Form.MainGrid.GetRowData(i);
                if (row == null || row.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcVchCode].szDataBaseName, 0) <= 0)
                    continue;

                double disable = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcUninvoicedTotal].szDataBaseName, 0);
                // A negative row gets the whole negative amount when the total is positive or more
                // negative, and the remaining total grows by its size. When the total is negative
                // but smaller in size, such as -30 against -50, the row takes -30 and the total
                // drops to 0.
                if (disable < 0)
                {
                    if (Math.Abs(total) > 0.0000001)
                    {
                        if (total < 0)
                        {

                            if (total > disable)
                            {
                                row[FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName] = total;
                                total = 0;
                            }
                            else
                            {
                                row[FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName] = disable;
                                total -= disable;
                            }
                        }
                        else
                        {
                            row[FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName] = disable;
                            total -= disable;
                        }

                    }
                    else
                        row[FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName] = 0;
                }
                else
                    row[FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName] = 0;

                // The this-invoiced column is always the uninvoiced amount minus the input amount,
                // and the row formula is re-run after each row changes.
                row[FBills.BillMainFields[TBillColumnNumField.bcThisInvoicedTotal].szDataBaseName] = disable - row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName, 0);
                Form.MainGrid.ModifyRowData(i, row, true);
                CalcGridFormula(Form.MainGrid, Form.MainGrid.CMVchNumbers[TBillColumnNumField.bcInputPrice].szDataBaseName, i, false);
            }
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject row = Form.MainGrid.GetRowData(i);
                if (row == null || row.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcVchCode].szDataBaseName, 0) <= 0)
                    continue;

                double disable = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcUninvoicedTotal].szDataBaseName, 0);
                // Negative rows were settled in the first pass, so they are left alone here.
                if (disable < 0) continue;
                // A positive row takes its full uninvoiced amount while the total covers it; the
                // first row it cannot cover takes what is left, and later rows get 0.
                if (total > disable)
                {
                    row[FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName] = disable;
                    total -= disable;
                }
                else
                {
                    row[FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName] = total;
                    total = 0;
                }

                row[FBills.BillMainFields[TBillColumnNumField.bcThisInvoicedTotal].szDataBaseName] = disable - row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName, 0);
                Form.MainGrid.ModifyRowData(i, row, true);
                CalcGridFormula(Form.MainGrid, Form.MainGrid.CMVchNumbers[TBillColumnNumField.bcInputPrice].szDataBaseName, i, false);
            }
            BillModifyState = TBillModifyState.msModify;
        }
        internal void DobtnReJieClick(object sender, EventArgs e)
        {
            // Re-settle sets every row's input amount to 0 and its this-invoiced column to the
            // full uninvoiced amount. Unlike auto-distribute, it does not check vchcode and does
            // not run the row formula.
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject row = Form.MainGrid.GetRowData(i);
                if (row == null)
                    continue;

                row[FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName] = 0;
                row[FBills.BillMainFields[TBillColumnNumField.bcThisInvoicedTotal].szDataBaseName] = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcUninvoicedTotal].szDataBaseName, 0);
                Form.MainGrid.ModifyRowData(i, row, true);
            }
            BillModifyState = TBillModifyState.msModify;
            // Marking re-settled and hiding the button means this can run only once per bill,
            // until ClearBillData resets the flag.
            reSettled = true;
            this.Form.btnReJie.IsVisible = false;
        }

        public override void DoDeleteOneRow(object sender, EventArgs e)
        {
            base.DoDeleteOneRow(sender, e);

            // After the base delete, the header total is refreshed from the remaining rows.
            Form.invoiceTotal.Text = SumTotal.ToString();
        }

        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The bill type and the main grid are set before the base loading code runs.
            FBills.vchtype = 81;
            billMainGrid = Form.MainGrid;
            menuViewPrevBill = Form.meViewPrevBill;

            base.DoFormLoading(sender, e);

            // The grid configuration id is offset by 10 in bill mode and by 20 otherwise, so the
            // two modes keep separate grid settings.
            if (this.PageParams.GetValue<int>("billtypemode") == 0)
                Form.MainGrid.ConfigID = Form.MainGrid.ConfigID + 10;
            else
                Form.MainGrid.ConfigID = Form.MainGrid.ConfigID + 20;
        }



        public new void SetReportName(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action)
        {
            // The report name includes the mode label set in Initialize, so the two modes print
            // under different names.
            action.CMReportName = string.Format("销售{0}开票", Form.lbInvoiceMode.Text);
        }


        public bool IsRowEmpty(int nRow, Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A missing row counts as empty.
            IHashObject obj = grid.GetRowData(nRow);

            if (obj == null)
                return true;

            if (checkFocusColumn)
            {
                if (grid.FocusedColumn != null)
                {
                    string colName = grid.FocusedColumn.DataField;
                    //当前行如果数量为0 ,就认为是空行
                    if (colName == FBills.BillMainFields[TBillColumnNumField.bcInvoicePrice].szDataBaseName)
                    {
                        // With the invoice price column focused, a row whose input quantity is
                        // exactly zero counts as empty, in line with ColumnCanModify locking that
                        // cell.
                        if (Math.Abs(obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcInputQty].szDataBaseName, 0)) <= 0)
                            return true;
                    }
                }

            }

            //对于有效行, 行上都会有一个订单行号
            return obj == null || !(AppUtils.ToInt32(obj.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcVchCode].szDataBaseName)) > 0);
        }



        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill-mode changes to the input amount use the invoice calculation. Any other column
            // uses the no-calc grid when vchtype 81 is listed in AllNoCalcVchTypes, and the
            // standard bill calculation otherwise.
            if (this.BillTypeMode == 0)
            {
                if (column.DataField == FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName)
                    BillInvoiceCalc.CalcBillRow(nRow, column, e, oldData);
                else
                {
                    if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                        BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
                    else
                        BillCalc.CalcBillRow(nRow, column, e, oldData);
                }
            }
            else
            {
                // In item mode the quantity, invoice price and input amount columns all use the
                // item-line invoice calculation; other columns follow the same fallback as bill
                // mode.
                if (column.DataField == FBills.BillMainFields[TBillColumnNumField.bcInputPrice].szDataBaseName ||
                    column.DataField == FBills.BillMainFields[TBillColumnNumField.bcInputQty].szDataBaseName ||
                    column.DataField == FBills.BillMainFields[TBillColumnNumField.bcInvoicePrice].szDataBaseName)
                    BillInvoiceCalc.CalcBillPtypeRow(nRow, column, e, oldData);
                else
                {
                    if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                        BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
                    else
                        BillCalc.CalcBillRow(nRow, column, e, oldData);
                }
            }
        }

        protected override void SetGridBillNumberColumnTextAndCursor()
        {
            base.SetGridBillNumberColumnTextAndCursor();
            Column col;
            // The number column of each grid, where present, is shown blue with a hand cursor to
            // mark it as clickable; the CellClick handlers below act on it.
            if (billMainGrid != null)
            {
                col = billMainGrid.FindColumn("number", false);
                if (col != null)
                    billMainGrid.SetColumnTextColorAndCursor(col, "Blue", System.Windows.Input.Cursors.Hand);
            }

            if (billOtherGrid != null)
            {
                col = billOtherGrid.FindColumn("number", false);
                if (col != null)
                    billOtherGrid.SetColumnTextColorAndCursor(col, "Blue", System.Windows.Input.Cursors.Hand);
            }
        }

        /// <summary>
        /// 单据，点击单据编号【直接打开，右键打开源单】 生成原单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void billMainGrid_CellClick(object sender, DataGridCellClickEventArgs e)
        {
            base.billMainGrid_CellClick(sender, e);

            HashObject dr = e.RowData as HashObject;
            if (dr == null)
                return;

            // The column match ignores case. A click on a non-empty number opens the source bill
            // identified by the row's "sourcevchtype" and "sourcevchcode" values.
            if (String.Equals(e.Column.DataField, "number", StringComparison.CurrentCultureIgnoreCase))
            {
                if (string.IsNullOrEmpty(dr.GetValue<string>("number"))) return;
                FunParams funParams = new FunParams();
                funParams.vchtype = dr.GetValue<int>("sourcevchtype");
                funParams.vchcode = dr.GetValue<int>("sourcevchcode");

                BillInterFace money = new BillInterFace();
                money.AllLoadBill(funParams);
            }
        }
        protected override void billOtherGrid_CellClick(object sender, DataGridCellClickEventArgs e)
        {
            base.billOtherGrid_CellClick(sender, e);

            HashObject dr = e.RowData as HashObject;
            if (dr == null)
                return;

            // The second grid uses the same rule: a non-empty number opens its source bill.
            if (String.Equals(e.Column.DataField, "number", StringComparison.CurrentCultureIgnoreCase))
            {
                if (string.IsNullOrEmpty(dr.GetValue<string>("number"))) return;
                FunParams funParams = new FunParams();
                funParams.vchtype = dr.GetValue<int>("sourcevchtype");
                funParams.vchcode = dr.GetValue<int>("sourcevchcode");

                BillInterFace money = new BillInterFace();
                money.AllLoadBill(funParams);
            }
        }

        protected override void SetGridCalcGroup(CMXWGrid grid)
        {
            // Existing groups are cleared first, so repeated calls leave exactly one group.
            grid.GridSelfCalcColumnGroup.Clear();

            List<string> list;

            // Bill mode groups the input amount with the uninvoiced and this-invoiced amounts;
            // item mode also adds the input quantity and the invoice price, matching the columns
            // CalcOneRow routes to BillInvoiceCalc.
            if (this.BillTypeMode == 0)
            {//按单据开票
                list = new List<string>();
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcInputPrice].szDataBaseName, ref list);
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcUninvoicedTotal].szDataBaseName, ref list);
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcThisInvoicedTotal].szDataBaseName, ref list);
                grid.GridSelfCalcColumnGroup.Add(list);
            }
            else
            {//按存货开票
                list = new List<string>();
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcInputQty].szDataBaseName, ref list);
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcInvoicePrice].szDataBaseName, ref list);
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcInputPrice].szDataBaseName, ref list);
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcUninvoicedTotal].szDataBaseName, ref list);
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcThisInvoicedTotal].szDataBaseName, ref list);

                grid.GridSelfCalcColumnGroup.Add(list);
            }
        }
        /// <summary>
        /// This implements the interface member by returning the base class bill object.
        /// </summary>
        ClientCommonLibrary.Bills.Common.TBills BillFillFuncs.GetBills()
        {
            return base.GetBills();
        }
    }
}
