/*
 * Runs the purchase invoice bill screen for vchtype 82 in one of two modes, taken from the
 * billtypemode page parameter: 0 invoices whole source bills, and any other value invoices per
 * stock item. Initialize sets the type and mode before base initialization, then wires the grid
 * column change handlers that fit the mode. Source rows come in through DobtnLoadFromOtherClick,
 * which goes from a query form to a selector to a hook or the service, and then into
 * LoadBillDataFromOther. That method maps each source record onto the grid's column fields. The
 * invoice total box is refilled from SumTotal after loads, row deletes, the Enter key and before
 * saving, and DisposeBillData copies mode-specific values onto each detail. DobtnAutoClick and
 * DobtnReJieClick spread the invoice amount over the rows, and reSettled records a settlement
 * until ClearBillData resets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonClient.Common;
using CommonClient.CommonBox;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BuyManage.Bills.BillCheck;
using IndustryTradeServer.BuyManage.Bills.Proxy;

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// 采购发票界面
    /// </summary>
    public class BillBuyInvoiceAction : BillParentAction<BillBuyInvoiceForm, BillBuyInvoiceServiceProxy>, BillFillFuncs, IPrintSetReportName
    {
        #region 初始化

        /// <summary>
        /// Set to true only by DobtnReJieClick and reset to false by ClearBillData. While it is
        /// true, SetButtonEnable keeps btnReJie hidden, so the settlement can run once per loaded
        /// bill.
        /// </summary>
        private bool reSettled = false;//冲欠结算过

        #region 构造函数、入口函数
        /// <summary>
        /// Both constructors only forward to the base class, and no field here depends on which one
        /// is used.
        /// </summary>
        public BillBuyInvoiceAction(BillBuyInvoiceForm form) : base(form) { }
        public BillBuyInvoiceAction() : base() { }

        /// <summary>
        /// 创建表实例，必须重载
        /// </summary>
        protected override BillBuyInvoiceForm CreateForm()
        {
            // The layout is read from the relative gaml path. CreateForm must return the typed
            // BillBuyInvoiceForm, because every Form member used below is accessed through that
            // type.
            return GamlReader.LoadForm<BillBuyInvoiceForm>("BuyManage/Bills/BillBuyInvoice.gaml");
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        public override void Initialize()
        {
            // 初始化表参数，这些参数必须在基类初始化前初始化
            FBills.vchtype = 82;
            // Mode 0 takes the per-bill branches throughout this class. Every other value takes
            // the per-item branches, except in the popup menu, which tests for exactly 1.
            BillTypeMode = PageParams.GetValue<int>("billtypemode");
            base.Initialize();

            // The title comes from the name registered for vchtype 82 and is repeated on the
            // orange title label.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.Orange;

            //界面初始化时单据修改状态处理
            BillModifyState = TBillModifyState.Init;

            // In per-bill mode only the BTotal column gets a change handler. In per-item mode
            // BTotal, BQty and BPrice each get their own BillInvoiceCalc handler, so editing a
            // quantity or a price also triggers a recalculation. Each column must exist in the
            // grid as an XWNumberColumn for its handler to attach.
            if (BillTypeMode == 0)
            {
                Form.lbInvoiceMode.Text = "按单据";
                var numobj = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName) as XWNumberColumn;
                numobj.Change += new EventHandler<ColumnChangeEventArgs>(BillInvoiceCalc.GridTotalColumnChange);
            }
            else
            {
                Form.lbInvoiceMode.Text = "按存货";
                var numobj = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName) as XWNumberColumn;
                numobj.Change += new EventHandler<ColumnChangeEventArgs>(BillInvoiceCalc.GridBTotalColumnChange);
                numobj = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BQtyColumn].szDataBaseName) as XWNumberColumn;
                numobj.Change += new EventHandler<ColumnChangeEventArgs>(BillInvoiceCalc.GridQtyColumnChange);
                numobj = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BPriceColumn].szDataBaseName) as XWNumberColumn;
                numobj.Change += new EventHandler<ColumnChangeEventArgs>(BillInvoiceCalc.GridPriceColumnChange);
            }

            // Pressing Enter in this box replaces whatever was typed with the current SumTotal;
            // see InvoiceTotalKeyDown.
            Form.invoiceTotal.KeyDown += new EventHandler<KeyEventArgs>(InvoiceTotalKeyDown);//发票金额

            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // ProcessBillOpenType runs first because AutoBuildSelf, called next, checks
            // FBills.openType.
            ProcessBillOpenType();

            AutoBuildSelf();
        }

        /// <summary>
        /// Handles bills opened in AutoBuild mode. Their source data arrives through PageParams
        /// rather than through the load-from-other dialog.
        /// </summary>
        private void AutoBuildSelf()
        {
            //判断是否是直接生成的购货发票，进行必要的特殊处理
            if (FBills.openType == TBillOpenType.AutoBuild)
            {
                // BeginInvoke puts the load on the dispatcher queue so it runs after Initialize
                // returns. PageParams is passed as the data, with isBuild true so that header
                // fields come from its ndxData. openType is switched to New at once, before the
                // queued load runs.
                Form.Dispatcher.BeginInvoke(() => LoadBillDataFromOther(PageParams, true));
                FBills.openType = TBillOpenType.New;
            }
        }

        //设置发票非正常数据
        private void SetBillNdx(HashObject obj)
        {
            // A null object leaves the header untouched. Otherwise employee, project (taken from
            // projectid), summary and user-defined fields are overwritten, and missing keys become
            // empty strings.
            if (obj != null)
            {
                Form.edtEType.Value = obj.GetValue("etypeid", "");
                Form.edtEType.Text = obj.GetValue("efullname", "");
                Form.edtDType.Value = obj.GetValue("projectid", "");
                Form.edtDType.Text = obj.GetValue("dfullname", "");
                Form.edtSummary.Text = obj.GetValue("summary", "");
                //用户自定义项
                LoadUserDefineData(obj);
            }
        }

        //清除表数据
        protected override void ClearBillData()
        {
            base.ClearBillData();
            // The flag is cleared after the base clear, so a new or reloaded bill can show the
            // settle button again.
            reSettled = false;
        }
        #endregion

        #region 加载
        /// <summary>
        /// 设置单据类
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            // The XML formatter is tied to vchtype 82. The checker receives FBills, the form and
            // the current BillTypeMode.
            FBillXml = new BillBuyInvoiceXml(FBills.vchtype);
            FBillChecker = new BillBuyInvoiceChecker(FBills, Form, BillTypeMode);
        }
        #endregion

        #region 设置界面关联信息
        /// <summary>
        /// 设置表控件之间的关联
        /// </summary>
        protected override void SetControlRelation()
        {
            base.SetControlRelation();

            //设置表标题的关联栏
            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }

        /// <summary>
        /// 设置按钮控制状态
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();

            // Saving needs the Save power plus one of these: the bill is being modified, or it is
            // new and its BillState is New, IntfChecking or Audited. The double negation reduces
            // to BillState == New or IntfChecking. For example, a New edit of an Audited bill with
            // Save power enables the button.
            Form.btnSave.IsEnabled = PowerDetail.Detail[FuncDetailPowers.Save] &&
                    (BillModifyState == TBillModifyState.Modify || (
                        BillModifyState == TBillModifyState.New && (!(BillState != TBillState.New && BillState != TBillState.IntfChecking) || BillState == TBillState.Audited)
                ));
            // The split button's main part follows the plain enabled state.
            Form.btnSave.MainBtnEnable = Form.btnSave.IsEnabled;
            // 判断是否可以撤消
            Form.btnCancel.IsEnabled = (BillModifyState == TBillModifyState.New || BillModifyState == TBillModifyState.Modify);
            //判断是否可以修改
            Form.btnModify.IsEnabled = (BillState == TBillState.IntfChecking || BillState == TBillState.Audited) && PowerDetail.Detail[FuncDetailPowers.Check]
                || BillState == TBillState.New && PowerDetail.Detail[FuncDetailPowers.Audit];
            // Modify is then allowed only when not editing (Cancel is disabled), when Check or
            // Audit power is held, and when the bill is not in its end state. Later lines add the
            // period and last-year limits.
            Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled
                && (PowerDetail.Detail[FuncDetailPowers.Check] || PowerDetail.Detail[FuncDetailPowers.Audit]) && !FBills.isEndState;
            Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled
                && !FBills.isEndState;
            //回退时需要单据处于建账期间内
            if (BillState == TBillState.Audited)
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;

            // Delete needs the bill to be out of editing, in one of the five listed states, and
            // the Delete power.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && (
                BillState == TBillState.IntfChecking || BillState == TBillState.Audited
                || BillState == TBillState.Checking || BillState == TBillState.New
                || BillState == TBillState.Close
            ) && PowerDetail.Detail[FuncDetailPowers.Delete];
            // The double negation reduces to New or Modify, so loading from other bills is
            // possible while editing and also in Init.
            Form.btnLoadFromOther.IsEnabled = !(BillModifyState != TBillModifyState.New && BillModifyState != TBillModifyState.Modify) || BillModifyState == TBillModifyState.Init;
            //打印相关
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.Print] && BillModifyState != TBillModifyState.Init && !(BillModifyState == TBillModifyState.None);
            // 自动按照先进先出开票
            Form.btnAuto.IsVisible = (BillTypeMode == 0)
                && (BillState == TBillState.Recover || BillState == TBillState.None || BillModifyState == TBillModifyState.New || BillModifyState == TBillModifyState.Modify);
            //冲欠结算
            Form.btnReJie.IsVisible = (BillTypeMode == 0)
                && BillState == TBillState.Audited && Form.btnAuto.IsVisible && !reSettled
                && (BillModifyState == TBillModifyState.New || BillModifyState == TBillModifyState.Modify);
            Form.lbInvoiceMode.IsReadOnly = true;
            // Applied last, so a last-year bill can never be modified whatever the earlier stages
            // decided.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
        }

        /// <summary>
        /// 设置重要界面控件
        /// </summary>
        protected override void IniSetControl()
        {
            // Binding each BillTitles entry to a control lets the base code read and write header
            // values through the bindings. All 16 user-defined slots are bound here, and
            // SetBillTitle labels the same 16 controls.
            base.IniSetControl();

            //非标准表控件
            userDefinedBlock = Form.blkUserDefined;

            //给表头关键信息绑定输入框控件
            FBills.BillTitles[TBillTitleProperty.Date].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.Number].Controls = Form.edtBillNumber;

            FBills.BillTitles[TBillTitleProperty.BType].Controls = Form.edtBType;

            FBills.BillTitles[TBillTitleProperty.DType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.EType].Controls = Form.edtEType;

            FBills.BillTitles[TBillTitleProperty.Summary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.Reference].Controls = Form.edtRelationBillNo;

            FBills.BillTitles[TBillTitleProperty.InvoiceTotal].Controls = Form.invoiceTotal;

            //绑定用户自定义项输入控件
            FBills.BillTitles[TBillTitleProperty.UserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.UserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.UserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.UserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.UserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.UserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.UserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.UserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.UserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.UserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.UserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.UserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.UserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.UserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.UserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.UserDefined16].Controls = Form.edtUserDefined16;
        }

        //设置图片小按钮集（主表）
        protected override void SetImageButton()
        {
            base.SetImageButton();

            // The small image-button panel goes into the user-defined panel when the base provided
            // one, and otherwise into hbImgBtn1.
            if (userDefinedPanel != null)
            {
                userDefinedPanel.Items.Add(topImageBtnPanel);
            }
            else
            {
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
            }
        }

        //设置表头名称
        protected override void SetBillTitle()
        {
            // Each user-defined control is cast to EditBase to set its caption from the configured
            // displayName. Every one of the 16 controls must derive from EditBase.
            base.SetBillTitle();

            ((EditBase)Form.edtUserDefined01).Label = FBills.BillTitles[TBillTitleProperty.UserDefined01].displayName;
            ((EditBase)Form.edtUserDefined02).Label = FBills.BillTitles[TBillTitleProperty.UserDefined02].displayName;
            ((EditBase)Form.edtUserDefined03).Label = FBills.BillTitles[TBillTitleProperty.UserDefined03].displayName;
            ((EditBase)Form.edtUserDefined04).Label = FBills.BillTitles[TBillTitleProperty.UserDefined04].displayName;
            ((EditBase)Form.edtUserDefined05).Label = FBills.BillTitles[TBillTitleProperty.UserDefined05].displayName;
            ((EditBase)Form.edtUserDefined06).Label = FBills.BillTitles[TBillTitleProperty.UserDefined06].displayName;
            ((EditBase)Form.edtUserDefined07).Label = FBills.BillTitles[TBillTitleProperty.UserDefined07].displayName;
            ((EditBase)Form.edtUserDefined08).Label = FBills.BillTitles[TBillTitleProperty.UserDefined08].displayName;
            ((EditBase)Form.edtUserDefined09).Label = FBills.BillTitles[TBillTitleProperty.UserDefined09].displayName;
            ((EditBase)Form.edtUserDefined10).Label = FBills.BillTitles[TBillTitleProperty.UserDefined10].displayName;
            ((EditBase)Form.edtUserDefined11).Label = FBills.BillTitles[TBillTitleProperty.UserDefined11].displayName;
            ((EditBase)Form.edtUserDefined12).Label = FBills.BillTitles[TBillTitleProperty.UserDefined12].displayName;
            ((EditBase)Form.edtUserDefined13).Label = FBills.BillTitles[TBillTitleProperty.UserDefined13].displayName;
            ((EditBase)Form.edtUserDefined14).Label = FBills.BillTitles[TBillTitleProperty.UserDefined14].displayName;
            ((EditBase)Form.edtUserDefined15).Label = FBills.BillTitles[TBillTitleProperty.UserDefined15].displayName;
            ((EditBase)Form.edtUserDefined16).Label = FBills.BillTitles[TBillTitleProperty.UserDefined16].displayName;
        }

        /// <summary>
        /// The stock and stock-picture items appear only when BillTypeMode is exactly 1, and both
        /// carry the GoodType tag. The row and fill items follow in every mode. Their enabled and
        /// visible state is set later in DoMainGridPopopMenuLoaded.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // 存货与存货图片
            MenuItem menuItem = new MenuItem();
            if (BillTypeMode == 1)
            {
                menuItem.Text = "存货";
                menuItem.Tag = TBillPopupItem.GoodType;
                menuItem.BeginGroup = true;
                menuItem.Click += new EventHandler(DoPtypeMenuClick);
                e.PopupMenu.Items.Add(menuItem);

                menuItem = new MenuItem();
                menuItem.Text = "存货图片";
                menuItem.Tag = TBillPopupItem.GoodType;
                menuItem.Click += new EventHandler(DoPtypePictureMenuClick);
                e.PopupMenu.Items.Add(menuItem);
            }
            // 删除一行
            menuItem = new MenuItem();
            menuItem.Text = "删除一行";
            menuItem.Tag = TBillPopupItem.DeleteOneRow;
            menuItem.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(menuItem);
            //整列填充
            menuItem = new MenuItem();
            menuItem.Text = "整列填充";
            menuItem.BeginGroup = true;
            menuItem.Tag = TBillPopupItem.FillAllRow;
            menuItem.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(menuItem);
            //空白填充
            menuItem = new MenuItem();
            menuItem.Text = "空白填充";
            menuItem.Tag = TBillPopupItem.FillEmptyRow;
            menuItem.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(menuItem);
            //整列清空
            menuItem = new MenuItem();
            menuItem.Text = "整列清空";
            menuItem.Tag = TBillPopupItem.ClearAllRow;
            menuItem.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(menuItem);
        }

        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            // Items without a TBillPopupItem tag are skipped, and GoodType and the Set* tags are
            // left as they were built. Delete and batch items are disabled in Browse. Fill and
            // clear items are hidden and disabled when the focused column is read-only, basic or
            // hide-fill, or when the bill is in Browse. This requires Form.MainGrid.FocusedColumn
            // to be non-null whenever such an item is present.
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        case TBillPopupItem.GoodType:
                            break;
                        case TBillPopupItem.SetBTypeId:
                            break;
                        case TBillPopupItem.SetMemoName:
                            break;
                        case TBillPopupItem.SetETypeId:
                            break;
                        case TBillPopupItem.CreateBatch:
                        case TBillPopupItem.SetBatch:
                        case TBillPopupItem.DeleteOneRow:
                            item.IsEnabled = BillModifyState != TBillModifyState.Browse;
                            break;
                        case TBillPopupItem.FillAllRow:
                        case TBillPopupItem.FillEmptyRow:
                        case TBillPopupItem.ClearAllRow:
                            item.IsVisible = true;
                            item.IsEnabled = true;
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.Browse ||
                                BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                item.IsVisible = false;
                                item.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }
        #endregion

        #region 加载数据方法
        /// <summary>
        /// 调货对象数据到界面控件上
        /// </summary>
        /// <param name="billData"></param>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);

            // The first element of ndxData holds the header, so the list must have at least one
            // element.
            HashObject ndxData = (HashObject)billData.GetValue<IList>("ndxData")[0];

            //加载表头数据
            Form.edtBillDate.Text = ndxData.GetValue<string>("date");
            Form.edtBillNumber.Text = ndxData.GetValue<string>("number");
            // The id is stored only when the matching full name is non-empty. With an empty name,
            // Value becomes "" and the control does not hold an id without visible text. The same
            // rule applies to employee and project.
            Form.edtBType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("bfullname")) ? "" : ndxData.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxData.GetValue<string>("bfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("efullname")) ? "" : ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("dfullname")) ? "" : ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            // 用户自定义项
            LoadUserDefineData(ndxData);
            Form.invoiceTotal.Text = ndxData.GetValue<string>("total");
            Form.edtRelationBillNo.Text = ndxData.GetValue<string>("invoicenumber");

            // 输入编号
            FBills.inputno = ndxData.GetValue<string>("inputno");
            // 保存单据原始数据
            this.BillOldBillInfo.obDate = ndxData.GetValue<string>("date");
            this.BillOldBillInfo.obNumber = ndxData.GetValue<string>("number");
            this.BillOldBillInfo.obInputName = ndxData.GetValue<string>("inputname");
            this.BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>("timestamp");
            // The draft flag sets the bill state here and is passed again to AfterLoadBill once
            // the grid is filled.
            ReSetBillState(ndxData.GetValue<int>("draft"));

            //数据信息（加载表体数据）
            IList details = billData.GetValue<IList>("details");

            // The details list goes through FBillXml.SetBackDetailData before the grid is
            // refreshed with that same list object.
            FBillXml.SetBackDetailData(details);
            Form.MainGrid.Refresh(details);
            AfterLoadBill(ndxData.GetValue<int>("draft"));
        }
        #endregion

        #region 保存
        /// <summary>
        /// 开始格式化单据XML数据（加载、新建、修改、复制时）
        /// </summary>
        /// <param name="FBillProcessType"></param>
        /// <param name="ABillData"></param>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);

            // A new bill sends time stamp 0. Any other state sends the obTimeStamp captured when
            // the bill was loaded.
            FBillXml.BillState = BillState;// 处理回退标识
            if (BillState != TBillState.New)  // 非新单时要用到时间戳
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;

            // FormatAllXml runs last so that the state and time stamp set just above are already
            // in place.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// 处理保存的链接数据（保存时进行数据异常等的处理）
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            var _billData = base.DisposeBillData(billData);

            // The period is the month number of the bill date, so a bill dated in March gets
            // period 3.
            _billData.period = _billData.billdate.Month;
            // Only existing bills, meaning states other than Recover, None and New, keep their
            // loaded input number.
            if (BillState != TBillState.Recover && BillState != TBillState.None && BillState != TBillState.New)
                _billData.inputno = FBills.inputno;//输入编号
            _billData.invoicenumber = Form.edtRelationBillNo.Text;
            // The header total is parsed from the text box. SaveData first overwrites that text
            // with SumTotal.
            _billData.total = AppUtils.ToDouble(Form.invoiceTotal.Text);
            _billData.billtype = BillTypeMode;//区分按单据开和按存货开
            _billData.attach = 1;
            // The loop walks the details of the incoming billData. Every detail gets the header
            // supplier, usedtype 1 and groupId 0.
            foreach (BillDetail item in billData.Details)
            {
                item.btypeid = _billData.btypeid;
                item.usedtype = 1;//供应商往来核销
                item.groupId = 0;//只有存货的数量有用
                if (BillTypeMode == 0)
                {//按交货单结算的开票表设置发票
                    // In per-bill mode the detail total is the source vchtotal and the invoiced
                    // amount is this row's btotal.
                    item.total = item.vchtotal;
                    item.invoicetotal = item.btotal;
                }
                else
                {
                    //按存货开票表设置交易表
                    item.total = item.vchtotal;
                    // In per-item mode price and quantity also move: invoiceprice becomes
                    // discountprice and invoiceqty becomes qty2.
                    item.discountprice = item.invoiceprice;
                    item.invoicetotal = item.btotal;
                    item.qty2 = item.invoiceqty;
                }
            }
            return _billData;
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        protected override void SaveData(BillSaveAuditingHanlder OnSaveAudited)
        {
            // The box is refreshed from the row sum before the base save, so any amount typed by
            // hand is replaced by SumTotal.
            Form.invoiceTotal.Text = SumTotal.ToString();
            base.SaveData(OnSaveAudited);
        }

        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string key = e.Column.DataField;
            IHashObject rowData = (IHashObject)e.RowData;
            // Editing is cancelled whenever ColumnCanModify refuses the column for this row.
            if (!ColumnCanModify(e.Column, e.RowIndex, rowData))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The base rules are checked first. After that, a row must exist and hold a positive
        /// VchCode, meaning a linked source bill. The price column is refused when BQty is zero.
        /// For example, a row with vchcode 15 and BQty 0 may edit its total but not its price.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data))
            {
                return false;
            }
            String seField = column.DataField;

            if (data == null || data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.VchCodeColumn].szDataBaseName,0) <= 0)
            {
                return false;
            }

            if (Math.Abs(data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.BQtyColumn].szDataBaseName,0)) <= 0
                && seField == FBills.BillMainFields[TBillColumnNumField.BPriceColumn].szDataBaseName)
            {
                return false;
            }
            return true;
        }

        #endregion

        #endregion

        #region 界面事件



        /// <summary>
        /// 载入购货订单
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            // The query is built with VchType "0", the supplier from edtBType and the edtMType
            // value, which becomes "" when empty.
            TBasicParams VBasicParams;
            VBasicParams = new TBasicParams();
            VBasicParams.VchType = "0";
            VBasicParams.STypeId = Form.edtBType.Value.ToString();
            VBasicParams.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            ReportQueryCondition queryparams = new ReportQueryCondition(VBasicParams);

            // Query conditions for invoices are built with 1 and the current mode.
            var queryform = new BaseQueryFormAction(queryparams.InvoiceCondGetQueryCond(1, BillTypeMode));
            queryform.Form.ShowModal();
            // Inside the Ok handler, the chosen VchType is copied to vchtype and the fixed cMode,
            // the source type 82 and the mode are added. The selector page then receives the same
            // PageParams.
            queryform.Form.Ok += delegate(Object sen, CancelEventArgs ee)
            {
                queryform.Form.PageParams["cMode"] = 1;
                queryform.Form.PageParams["vchtype"] = queryform.Form.PageParams.GetValue<int>("VchType");
                queryform.Form.PageParams["sourcevchtype"] = this.FBills.vchtype;
                queryform.Form.PageParams["LMode"] = this.BillTypeMode;
                InvoiceBillByVchTypeAction vbillaction = new InvoiceBillByVchTypeAction();
                vbillaction.PageParams = queryform.Form.PageParams;
                vbillaction.Form.ShowModal();
                vbillaction.OnSelected += delegate(HashObject result)
                {
                    String vchCodeList = result.GetValue<String>("VchCodeList", "");
                    // In per-bill mode an empty source code list abandons the load. Per-item mode
                    // goes on even then, since DlyOrderList is passed as well.
                    if (BillTypeMode == 0 && vchCodeList.Trim().Equals(string.Empty))
                        return;

                    IHashObject hobj;
                    // A hook gets the first chance to supply the data, called with 34, 82 and the
                    // selection. The service's LoadOtherBill is used only when the hook returns
                    // false.
                    if (!HookObject.HookBillLoadFromOtherGetData(34, 82, BillTypeMode, vchCodeList, result.GetValue<string>("DlyOrderList"), FBills, out hobj))
                        hobj = Service.LoadOtherBill(vchCodeList, result.GetValue<string>("DlyOrderList", ""), BillTypeMode, result.GetValue<int>("VchCode", 0));
                    BillSourceInfo.bsiVchtype = queryform.Form.PageParams.GetValue<int>("VchType");
                    LoadBillDataFromOther(hobj, false);
                    // The source type is recorded and the rows are loaded. The bill is then marked
                    // as modified so it can be saved or cancelled.
                    BillModifyState = TBillModifyState.Modify;
                };
            };
        }

        //从其他单据载入数据
        public void LoadBillDataFromOther(IHashObject data, bool isBuild)
        {
            // A null details list returns before any change to the header or the grid.
            IList details = data.GetValue<IList>("details");
            if (details == null)
                return;

            // Outside build mode, the grid is fully cleared when the service reports that
            // additional selection is off for realvchtype. Otherwise ClearGridWhenDifferentBtype
            // gets the grid and the new details.
            if (false == isBuild)
            {
                //是否可以连续选单（连续选单将原有明细数据进行累计）
                if (!Service.SelectBillUseAdditional(this.FBills.realvchtype))
                    this.Form.MainGrid.Clear();
                else
                    ClearGridWhenDifferentBtype(billMainGrid, details);
            }

            // rowCount starts at -1 and is handed to GetNextEmptyRow with the "number" field for
            // each added row. An index below RowCount - 1 is overwritten in place, and any other
            // index is appended, so the grid's last row is never overwritten.
            int rowCount = -1;//主表行数
            if (isBuild)
                SetBillNdx(data.GetValue<IList>("ndxData")[0] as HashObject);

            //根据发票的统计方式分别处理--------
            if (BillTypeMode == 0)
            {
                for (int i = 0; i < details.Count; i++)
                {
                    //给表头关键字段赋值
                    if (i == 0)
                    {
                        // The first detail sets the header supplier. Outside build mode it also
                        // fills employee, project and summary through SetBillNdx.
                        Form.edtBType.Value = ((HashObject)details[i]).GetValue<string>("btypeid");
                        Form.edtBType.Text = ((HashObject)details[i]).GetValue<string>("bfullname");
                    }
                    var baseInfo = details[i] as HashObject;
                    if (i == 0 && isBuild == false)
                        SetBillNdx(baseInfo);
                    // Outside build mode, a source bill already in the grid is skipped. Per-bill
                    // rows are matched on vchtype, vchcode and dlyorder 0.
                    if (isBuild == false && this.HasSameSourceBillDetail(this.billMainGrid, baseInfo.GetValue<int>("vchtype"),
                        baseInfo.GetValue<int>("vchcode"), 0))
                    {
                        continue;
                    }
                    //交货单信息
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.DateNSColumn].szDataBaseName] = baseInfo.GetValue<string>("number");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.PUserCodeColumn].szDataBaseName] = baseInfo.GetValue<string>("date");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.PFullNameColumn].szDataBaseName] = baseInfo.GetValue<string>("summary");
                    //单据余额
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.TotalColumn].szDataBaseName] = baseInfo.GetValue<double>("billtotal");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.InvoiceTotalColumn].szDataBaseName] = baseInfo.GetValue<double>("invoicetotal");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.UnInvoiceTotalColumn].szDataBaseName] = baseInfo.GetValue<double>("uninvoicetotal");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.InvoiceDebitColumn].szDataBaseName] = 0;
                    // 开票余额和本次原币余额一样
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName] = baseInfo.GetValue<double>("uninvoicetotal");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.VchCodeColumn].szDataBaseName] = baseInfo.GetValue<int>("vchcode");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.VchTypeColumn].szDataBaseName] = baseInfo.GetValue<int>("vchtype");
                    // Detail order and group are 0, so each per-bill row stands for one whole
                    // source bill.
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.DlyOrderColumn].szDataBaseName] = 0;
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.GroupID].szDataBaseName] = 0;
                    //载入数据
                    rowCount = billMainGrid.GetNextEmptyRow(rowCount, "number");
                    if (rowCount < Form.MainGrid.RowCount - 1)
                    {
                        Form.MainGrid.ModifyRowData(rowCount, baseInfo, true);
                    }
                    else
                    {
                        Form.MainGrid.AppendRowData(baseInfo);
                    }
                }
            }
            else
            {
                for (int i = 0; i < details.Count; i++)
                {
                    //给表头关键字段赋值
                    if (i == 0)
                    {
                        Form.edtBType.Value = ((HashObject)details[i]).GetValue<string>("btypeid");
                        Form.edtBType.Text = ((HashObject)details[i]).GetValue<string>("bfullname");
                    }
                    var baseInfo = details[i] as HashObject;
                    if (i == 0 && isBuild == false)
                        SetBillNdx(baseInfo);
                    // Per-item rows are matched for duplicates on vchtype, vchcode and the
                    // detail's dlyorder, so two lines of the same source bill can coexist.
                    if (isBuild == false && this.HasSameSourceBillDetail(this.billMainGrid, baseInfo.GetValue<int>("vchtype"),
                        baseInfo.GetValue<int>("vchcode"), baseInfo.GetValue<int>("dlyorder")))
                    {
                        continue;
                    }
                    var qty = baseInfo.GetValue<double>("qty");//数量
                    var total = baseInfo.GetValue<double>("total");//金额
                    var uninvoiceTotal = baseInfo.GetValue<double>("uninvoicetotal");
                    var invoiceQty = baseInfo.GetValue<double>("invoiceqty");
                    var unInvoiceQty = baseInfo.GetValue<double>("uninvoiceqty");
                    //交货单信息
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.QtyNSColumn].szDataBaseName] = baseInfo.GetValue<string>("number");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.DateNSColumn].szDataBaseName] = baseInfo.GetValue<string>("date");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.SummaryNSColumn].szDataBaseName] = baseInfo.GetValue<string>("summary");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.PTypeIdColumn].szDataBaseName] = baseInfo.GetValue<string>("ptypeid");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.Unit01Column].szDataBaseName] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "unit1", baseInfo.GetValue<string>("ptypeid"));
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.PUserCodeColumn].szDataBaseName] = baseInfo.GetValue<string>("pusercode");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.PFullNameColumn].szDataBaseName] = baseInfo.GetValue<string>("pfullname");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.PStandardColumn].szDataBaseName] = baseInfo.GetValue<string>("pstandard");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.PTypeColumn].szDataBaseName] = baseInfo.GetValue<string>("ptype");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.QtyColumn].szDataBaseName] = qty;
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.PriceColumn].szDataBaseName] = baseInfo.GetValue<string>("price");


                    //单据余额
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.InvoiceQtyColumn].szDataBaseName] = invoiceQty;
                    // The displayed uninvoiced quantity is computed as qty minus invoiceqty, while
                    // BQty below takes the source uninvoiceqty. With qty 10 and invoiceqty 4, the
                    // column shows 6.
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.UnInvoiceQtyColumn].szDataBaseName] = qty- invoiceQty;
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.TotalColumn].szDataBaseName] = total;
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.InvoiceTotalColumn].szDataBaseName] = baseInfo.GetValue<string>("invoicetotal");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.UnInvoiceTotalColumn].szDataBaseName] = uninvoiceTotal;
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.InvoiceDebitColumn].szDataBaseName] = 0;
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.BQtyColumn].szDataBaseName] = unInvoiceQty;
                    // The starting price is the uninvoiced amount divided by the uninvoiced
                    // quantity, for example 700 / 7 = 100. When the quantity is within 0.00001 of
                    // zero, the price is 0 to avoid dividing by zero.
                    if(Math.Abs(unInvoiceQty) > 0.00001)
                        baseInfo[FBills.BillMainFields[TBillColumnNumField.BPriceColumn].szDataBaseName] = uninvoiceTotal/ unInvoiceQty;
                    else
                        baseInfo[FBills.BillMainFields[TBillColumnNumField.BPriceColumn].szDataBaseName] = 0;
                    // 开票余额和本次原币余额一样
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName] = uninvoiceTotal;
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.VchCodeColumn].szDataBaseName] = baseInfo.GetValue<int>("vchcode");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.VchTypeColumn].szDataBaseName] = baseInfo.GetValue<int>("vchtype");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.DlyOrderColumn].szDataBaseName] = baseInfo.GetValue<int>("dlyorder");
                    baseInfo[FBills.BillMainFields[TBillColumnNumField.GroupID].szDataBaseName] = 0;
                    //载入数据
                    rowCount = billMainGrid.GetNextEmptyRow(rowCount, "number");
                    if (rowCount < Form.MainGrid.RowCount - 1)
                    {
                        Form.MainGrid.ModifyRowData(rowCount, baseInfo, true);
                    }
                    else
                    {
                        Form.MainGrid.AppendRowData(baseInfo);
                    }
                }
            }
            // The total box is updated through BeginInvoke, so SumTotal is read only after the
            // grid has processed the rows added above.
            ResetBillFreedomField();
            Form.MainGrid.Dispatcher.BeginInvoke(delegate { Form.invoiceTotal.Text = SumTotal.ToString(); });
        }

        //手动输入发票总金额
        internal void InvoiceTotalKeyDown(object sender, KeyEventArgs e)
        {
            // Enter replaces the typed amount with SumTotal outside Browse. An amount meant for
            // DobtnAutoClick must therefore be used before Enter is pressed.
            if (e.Key == Key.Enter && BillModifyState != TBillModifyState.Browse)
            {
                Form.invoiceTotal.Text = SumTotal.ToString();
            }
        }

        //记录发票类型变化前的往来单位ID
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // An empty current supplier does not overwrite the id already remembered.
            string tmp = Form.edtBType.Value.ToString().Trim();
            if (!tmp.Equals(string.Empty))
                oldBTypeId = tmp;
        }

        /// <summary>
        /// Starts empty. It is compared against the selected supplier in DoBTypeSelected.
        /// </summary>
        private string oldBTypeId = "";//记录往来单位ID变化前原往来单位ID

        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            AfterRelationCustomBaseInfo(sender);
            // When the selected supplier differs from the remembered one, the rows are cleared and
            // the amount is set to 0. With nothing remembered (""), any non-empty selection
            // clears.
            if (!oldBTypeId.Equals(Form.edtBType.Value.ToString()))
            {
                Form.MainGrid.Clear();
                Form.invoiceTotal.Text = "0";//本次开票金额
            }
        }

        //自动按先进先出开票
        internal void DobtnAutoClick(object sender, EventArgs e)
        {
            if (ReadOnly) return;
            // The typed invoice amount is the sum to distribute. Only rows with a positive VchCode
            // take part in either pass.
            double curValue = AppUtils.ToDouble(Form.invoiceTotal.Text);//发票数据同步到明细表格
            //设置本次原币为0
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                var rowIndex = i;
                var data = Form.MainGrid.GetRowData(i);
                if (data == null || data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.VchCodeColumn].szDataBaseName, 0) <= 0)
                {
                    continue;
                }
                double unInvoiceTotal = data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.UnInvoiceTotalColumn].szDataBaseName, 0);
                // The first pass handles credit rows, meaning a negative uninvoiced balance, and
                // sets BTotal to 0 on every other row. With a zero amount a credit row also gets
                // 0. With a positive amount it takes its full balance, which raises the remainder.
                // For example, 500 and a balance of -200 give BTotal -200 and a remainder of 700.
                if (unInvoiceTotal < 0)
                {
                    if (Math.Abs(curValue) > 0.0000001)
                    {
                        if (curValue < 0)
                        {
                            // With a negative amount, a less negative amount is used whole and the
                            // remainder drops to 0. Otherwise the row takes its full balance and
                            // the remainder moves toward zero. For example, -300 and a balance of
                            // -500 give BTotal -300.
                            if (curValue > unInvoiceTotal)
                            {
                                data[FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName] = curValue;
                                curValue = 0;
                            }
                            else
                            {
                                data[FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName] = unInvoiceTotal;
                                curValue = curValue - unInvoiceTotal;
                            }
                        }
                        else
                        {
                            data[FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName] = unInvoiceTotal;
                            curValue = curValue - unInvoiceTotal;
                        }
                    }
                    else
                        data[FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName] = 0;
                }
                else
                    data[FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName] = 0;
                //冲欠调整数
                data[FBills.BillMainFields[TBillColumnNumField.InvoiceDebitColumn].szDataBaseName] =
                    unInvoiceTotal - data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName, 0);
                Form.MainGrid.ModifyRowData(rowIndex, data, true);
                CalcGridFormula(Form.MainGrid, Form.MainGrid.CMVchNumbers[TBillColumnNumField.BTotalColumn].szDataBaseName, rowIndex, false);
            }
            //本次原币>=0的数据置为本次开票
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                var rowIndex = i;
                var data = Form.MainGrid.GetRowData(i);
                if (data == null || data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.VchCodeColumn].szDataBaseName, 0) <= 0)
                {
                    continue;
                }
                double unInvoiceTotal = data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.UnInvoiceTotalColumn].szDataBaseName, 0);
                if (unInvoiceTotal < 0)
                    continue;
                // The second pass fills non-negative rows in grid order. Each row takes the
                // smaller of the remainder and its balance. For example, a remainder of 700 over
                // balances 400 and 600 gives 400 and then 300, and debits of 0 and 300.
                if (curValue > unInvoiceTotal)
                {
                    data[FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName] = unInvoiceTotal;
                    curValue = curValue - unInvoiceTotal;
                }
                else
                {
                    data[FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName] = curValue;
                    curValue = 0;
                }
                //冲欠调整数
                data[FBills.BillMainFields[TBillColumnNumField.InvoiceDebitColumn].szDataBaseName] =
                    unInvoiceTotal - data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName, 0);
                Form.MainGrid.ModifyRowData(rowIndex, data, true);
                CalcGridFormula(Form.MainGrid, Form.MainGrid.CMVchNumbers[TBillColumnNumField.BTotalColumn].szDataBaseName, rowIndex, false);
            }

            // The bill is marked as modified so the new amounts can be saved.
            BillModifyState = TBillModifyState.Modify;
        }

        internal void DobtnReJieClick(object sender, EventArgs e)
        {
            // Every non-null row, with or without a VchCode, is set to invoice nothing. Its whole
            // uninvoiced balance moves into the debit column.
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                var rowIndex = i;
                var data = Form.MainGrid.GetRowData(i);
                if (data == null)
                {
                    continue;
                }
                data[FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName] = 0;
                //冲欠调整数
                data[FBills.BillMainFields[TBillColumnNumField.InvoiceDebitColumn].szDataBaseName] =
                    data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.UnInvoiceTotalColumn].szDataBaseName, 0);
                Form.MainGrid.ModifyRowData(rowIndex, data, true);
            }
            // The flag and the hidden button keep the settlement from showing again until
            // ClearBillData runs.
            BillModifyState = TBillModifyState.Modify;
            reSettled = true;
            Form.btnReJie.IsVisible = false;
        }

        public override void DoDeleteOneRow(object sender, EventArgs e)
        {
            base.DoDeleteOneRow(sender, e);
            // The total box follows the sum after a row is removed.
            Form.invoiceTotal.Text = SumTotal.ToString();
        }
        #endregion

        public override void DoFormLoading(object sender, EventArgs e)
        {
            // vchtype and the grid references are set before base.DoFormLoading.
            FBills.vchtype = 82;
            billMainGrid = Form.MainGrid;
            menuViewPrevBill = Form.meViewPrevBill;
            base.DoFormLoading(sender, e);
            // Mode 0 adds 10 to the grid's ConfigID and every other mode adds 20, so the two modes
            // keep separate grid configurations.
            if (PageParams.GetValue<int>("billtypemode") == 0)
                Form.MainGrid.ConfigID = Form.MainGrid.ConfigID + 10;
            else
                Form.MainGrid.ConfigID = Form.MainGrid.ConfigID + 20;
        }

        #region "IPrintSetReportName 成员"

        /// <summary>
        /// 重命名报表名称
        /// </summary>
        /// <param name="action"></param>
        public void SetReportName(CMReportAction action)
        {
            // The report name takes the mode label set in Initialize, which is 按单据 or 按存货.
            action.CMReportName = string.Format("采购{0}开票", Form.lbInvoiceMode.Text);
        }

        #endregion

        /// <summary>
        /// A row counts as empty when it is missing, when the focused column is the price column
        /// and BQty is zero, or when its VchCode, read as a string and converted, is not positive.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject VRowData = grid.GetRowData(nRow);
            if (VRowData == null)
            {
                return true;
            }
            if (grid.FocusedColumn != null)
            {
                string seDataSourceCode = grid.FocusedColumn.DataField;

                if (seDataSourceCode == FBills.BillMainFields[TBillColumnNumField.BPriceColumn].szDataBaseName)
                {
                    if (Math.Abs(VRowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.BQtyColumn].szDataBaseName,0)) <= 0)
                    {
                        return true;
                    }
                }
            }
            if (VRowData == null || AppUtils.ToInt32(VRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.VchCodeColumn].szDataBaseName)) <= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Per-bill mode sends BTotal edits to BillInvoiceCalc.CalcBillRow. Per-item mode sends
        /// BTotal, BQty and BPrice edits to CalcBillPtypeRow. Any other column goes to BillCalc,
        /// unless vchtype 82 is listed in AllNoCalcVchTypes, in which case BillNotCalcGridCalc is
        /// used.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            if (BillTypeMode == 0)
            {
                if (column.DataField == FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName)
                {
                    BillInvoiceCalc.CalcBillRow(nRow, column, e, oldData);
                    return;
                }
                if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                {
                    BillCalc.CalcBillRow(nRow, column, e, oldData);
                    return;                
                }
                else
                {
                    BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
                    return;
                }
            }
            else
            {
                if (column.DataField == FBills.BillMainFields[TBillColumnNumField.BTotalColumn].szDataBaseName ||
                    column.DataField == FBills.BillMainFields[TBillColumnNumField.BQtyColumn].szDataBaseName ||
                    column.DataField == FBills.BillMainFields[TBillColumnNumField.BPriceColumn].szDataBaseName)
                {
                    BillInvoiceCalc.CalcBillPtypeRow(nRow, column, e, oldData);
                    return;
                }
                if (!BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                {
                    BillCalc.CalcBillRow(nRow, column, e, oldData);
                    return;
                }
                else
                {
                    BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
                    return;
                }
            }
        }

        #region
        protected override void SetGridBillNumberColumnTextAndCursor()
        {
            base.SetGridBillNumberColumnTextAndCursor();


            // The number column, where present, is shown blue with a hand cursor on both grids.
            // This marks it as the link that the CellClick handlers below follow.
            if (this.billMainGrid != null)
            {
                Column column = this.billMainGrid.FindColumn("number", false);
                if (column != null)
                {
                    this.billMainGrid.SetColumnTextColorAndCursor(column, "Blue", Cursors.Hand);
                }
            }
            if (this.billOtherGrid != null)
            {
                Column column = this.billOtherGrid.FindColumn("number", false);
                if (column != null)
                {
                    this.billOtherGrid.SetColumnTextColorAndCursor(column, "Blue", Cursors.Hand);
                }
            }
        }

        protected override void billMainGrid_CellClick(object sender, DataGridCellClickEventArgs e)
        {
            base.billMainGrid_CellClick(sender, e);

            HashObject curObj = e.RowData as HashObject;
            if (curObj == null)
                return;

            // The field match ignores case. A click on a non-empty number opens the source bill
            // identified by the row's sourcevchtype and sourcevchcode.
            if (string.Equals(e.Column.DataField, "number", StringComparison.CurrentCultureIgnoreCase))
            {
                if (string.IsNullOrEmpty(curObj.GetValue<string>("number")))
                    return;
                FunParams para = new FunParams();
                para.vchtype = curObj.GetValue<int>("sourcevchtype");
                para.vchcode = curObj.GetValue<int>("sourcevchcode");
                BillInterFace irec = new BillInterFace();
                irec.AllLoadBill(para);
            }
        }

        protected override void billOtherGrid_CellClick(object sender, DataGridCellClickEventArgs e)
        {
            base.billOtherGrid_CellClick(sender, e);

            HashObject curObj = e.RowData as HashObject;
            if (curObj == null)
                return;

            // This behaves the same as the main grid handler, here for the other grid.
            if (string.Equals(e.Column.DataField, "number", StringComparison.CurrentCultureIgnoreCase))
            {
                if (string.IsNullOrEmpty(curObj.GetValue<string>("number")))
                    return;
                FunParams para = new FunParams();
                para.vchtype = curObj.GetValue<int>("sourcevchtype");
                para.vchcode = curObj.GetValue<int>("sourcevchcode");
                BillInterFace irec = new BillInterFace();
                irec.AllLoadBill(para);
            }
        }

        protected override void SetGridCalcGroup(CMXWGrid grid)
        {
            // The groups are rebuilt from scratch each time, and one group is registered per call.
            grid.GridSelfCalcColumnGroup.Clear();
            List<String> tempGroup;
            // Per-bill mode groups BTotal, the uninvoiced amount and the write-off debit. Per-item
            // mode puts BQty and BPrice in front of the same three.
            if (BillTypeMode == 0)
            {
                tempGroup = new List<String>();//金额
                this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.BTotalColumn].szDataBaseName, ref tempGroup);
                this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.UnInvoiceTotalColumn].szDataBaseName, ref tempGroup);
                this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.InvoiceDebitColumn].szDataBaseName, ref tempGroup);
                grid.GridSelfCalcColumnGroup.Add(tempGroup);
            }
            else
            {
                tempGroup = new List<String>();//金额
                this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.BQtyColumn].szDataBaseName, ref tempGroup);
                this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.BPriceColumn].szDataBaseName, ref tempGroup);
                this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.BTotalColumn].szDataBaseName, ref tempGroup);
                this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.UnInvoiceTotalColumn].szDataBaseName, ref tempGroup);
                this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.InvoiceDebitColumn].szDataBaseName, ref tempGroup);
                grid.GridSelfCalcColumnGroup.Add(tempGroup);
            }
        }
        #endregion
    }
}
