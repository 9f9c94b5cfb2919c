/*
 * Drives the purchase in-stock bill screen on top of the shared bill base class. It sets the bill
 * type to INSTOCK and binds the form's editors and grid to base-class slots. It works out which
 * buttons and menu items are enabled from the edit state, the bill state, permission flags and
 * per-bill flags. When a saved bill is loaded, its header and detail rows go into the editors and
 * grid. Before a save, every detail row is rewritten to base units, rounded and stripped of tax,
 * and serial-number records are rebuilt. Rows can also be pulled from a purchase order or purchase
 * check bill, or from a dialog of stock batches, through chains of modal forms whose Ok/OnSelected
 * handlers carry the flow forward. The supplier id held in oldBTypeId and the source bill held in
 * BillSourceInfo are shared between these paths, so that changing the supplier can drop rows
 * linked to the old source.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using IndustryTradeClient.BuyManage.Bills.BillSelector;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using CommonServer.Selector.Proxy;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Selector;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonClient.Bills;
using IndustryTradeClient.BuyManage.Bills.BillCheck;
using CommonClient.Message;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// 采购入库单Action
    /// </summary>
    public class BillInstockAction : BillParentAction<BillInstockForm, BillInstockServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Supplier id as it was before the latest change. It is written by DoBtypeSelectorInit,
        /// SetBillNdx and LoadBillDataFromOther, and read by DoBTypeSelected and
        /// DeleteOrderVchRelation to detect a supplier switch. An empty value means no earlier
        /// supplier, so DeleteOrderVchRelation(false) then deletes nothing.
        /// </summary>
        private string oldBTypeId = "";

        /// <summary>
        /// True when the loaded bill's "hasbuyvchtype" field equals 1. SetButtonEnable then
        /// disables Modify and Delete whatever else allows them. ClearBillData resets it so a
        /// cleared bill does not inherit the lock.
        /// </summary>
        private bool hasBuyVchtype = false;

        #region [ Construction ... ]

        public BillInstockAction() { }

        public BillInstockAction(BillInstockForm form) : base(form) { }

        #endregion [ Construction ... ]

        #region [ Overrides ... ]
        /// <summary>
        /// Implement creating form by Action
        /// </summary>

        protected override BillInstockForm CreateForm()
        {
            // The form and its named controls (edtBType, MainGrid, btnSave and so on) come from
            // the GAML layout at this path. Every Form.xxx reference in this class depends on that
            // layout.
            return GamlReader.LoadForm<BillInstockForm>("BuyManage/Bills/BillInstock.gaml");
        }

        #endregion [ Overrides ... ]

        public override void Initialize()
        {
            // The bill type is set before base.Initialize and before GetBillName reads it. This
            // way the title and everything the base builds during initialization see INSTOCK.
            FBills.vchtype = (int)VchType.INSTOCK;
            base.Initialize();
            this.Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            this.Form.LbTitle.Text = this.Form.Title;
            this.Form.LbTitle.Tag = TLabelWordColor.WorkSpace;
            // A fresh screen starts in NewBill. In SetButtonEnable this keeps Print disabled and
            // LoadFromOther enabled until a bill is saved or loaded.
            this.BillModifyState = TBillModifyState.NewBill;
            base.CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // ProcessBillOpenType runs before AutoBuildSelf, because AutoBuildSelf only acts when
            // the resulting open type is BuildBill.
            ProcessBillOpenType();
            AutoBuildSelf();
        }

        private void AutoBuildSelf()
        {
            // Resetting openType to Normal first makes the build run once only, even if Initialize
            // is reached again.
            if (FBills.openType == TBillOpenType.BuildBill)
            {
                FBills.openType = TBillOpenType.Normal;
                // BeginInvoke queues the load on the form's dispatcher, so it runs after the
                // current initialization returns. The second argument becomes isBuild. Example:
                // PageParams with sourcevchtype = STOCKORDER gives isBuild = true, so the header
                // is filled from ndxData[0] and the grid is neither cleared nor checked for
                // duplicate source rows. Any other source type without "usestitledata" gives
                // false.
                this.Form.Dispatcher.BeginInvoke(delegate { this.LoadBillDataFromOther(this.PageParams, (this.PageParams.GetValue<int>("sourcevchtype") == (int)VchType.STOCKORDER || this.PageParams.GetValue<bool>("usestitledata", false))); });
            }
        }

        protected override void SetControlRelation()
        {
            // The base setup runs first; the assignments that follow then point the shared base
            // fields at this form's own number, date, audit and print-count controls.
            base.SetControlRelation();

            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }

        protected override void ClearBillData()
        {
            base.ClearBillData();
            // A new or cleared bill must not keep a Modify/Delete lock left over from a bill
            // loaded earlier.
            hasBuyVchtype = false;
        }

        protected override void SetBillClass()
        {
            base.SetBillClass();
            // FBillXml is created for the current vchtype. It is later fed in LoadBillData
            // (SetBackDetailData) and FormatBillXml (FormatAllXml), so this must run before
            // either.
            FBillXml = new BillInstockXml(FBills.vchtype);
            //单据检测构造
            FBillChecker = new BillInstockChecker(FBills, this.Form);
        }

        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // && binds tighter than ||. Save is therefore enabled with the save permission when
            // the state is Modify, whatever the bill state. It is also enabled in NewModify when
            // the bill is bsHasSaveNoValid, bsHasCheck or bsHasPass. Example: NewModify on an
            // unsaved bsNoSave bill leaves Save disabled.
            this.Form.btnSave.IsEnabled = PowerDetail.Detail[FuncDetailPowers.STOCK_EDIT_SAVE] && (BillModifyState == TBillModifyState.Modify || BillModifyState == TBillModifyState.NewModify && (BillState == TBillState.bsHasSaveNoValid
                || BillState == TBillState.bsHasCheck || BillState == TBillState.bsHasPass));
            this.Form.btnSave.MainBtnEnable = this.Form.btnSave.IsEnabled;

            // Cancel is live only while editing. Later lines use !btnCancel.IsEnabled as shorthand
            // for "not editing" when enabling Modify and Delete.
            this.Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.NewModify || BillModifyState == TBillModifyState.Modify;
            //审核
            if (BillUseAuditing)
            {
                //修改按钮
                this.Form.btnModify.IsEnabled = BillState == TBillState.bsHasCheck && PowerDetail.Detail[FuncDetailPowers.STOCK_EDIT_AUDIT_UNAUDIT] || BillState == TBillState.bsHasSaveNoValid
                    && PowerDetail.Detail[FuncDetailPowers.STOCK_EDIT_MODIFY];
                // The next two lines narrow the first result. Modify also needs the bill not to be
                // in edit, not to be in an end state, and to sit in NoModify in one of those two
                // states.
                this.Form.btnModify.IsEnabled = !this.Form.btnCancel.IsEnabled && this.Form.btnModify.IsEnabled && !FBills.isEndState;
                this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && (BillState == TBillState.bsHasCheck || BillState == TBillState.bsHasSaveNoValid) && BillModifyState == TBillModifyState.NoModify;
                //是否期末
                if (BillState == TBillState.bsHasPass)
                    this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else  //不启用审核
            {
                //修改按钮有效性
                this.Form.btnModify.IsEnabled = (BillState == TBillState.bsHasCheck || BillState == TBillState.bsHasPass) && PowerDetail.Detail[FuncDetailPowers.STOCK_EDIT_AUDIT_UNAUDIT] || BillState == TBillState.bsHasSaveNoValid
                    && PowerDetail.Detail[FuncDetailPowers.STOCK_EDIT_MODIFY];
                // The candidate is then narrowed again: the bill must not be in edit, must not be
                // in an end state, the user needs either permission, and the bill must be
                // bsHasPass or bsHasSaveNoValid in NoModify. A passed bill is further blocked when
                // isEndPeriod is set.
                this.Form.btnModify.IsEnabled = !this.Form.btnCancel.IsEnabled && this.Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.STOCK_EDIT_AUDIT_UNAUDIT] || PowerDetail.Detail[FuncDetailPowers.STOCK_EDIT_MODIFY]) && !FBills.isEndState;
                this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && (BillState == TBillState.bsHasPass || BillState == TBillState.bsHasSaveNoValid) && BillModifyState == TBillModifyState.NoModify;
                //是否期末
                if (BillState == TBillState.bsHasPass)
                    this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !isEndPeriod;
            }
            //删除按钮
            this.Form.btnDelete.IsEnabled = !this.Form.btnCancel.IsEnabled && (BillState == TBillState.bsHasCheck || BillState == TBillState.bsHasSaveNoValid || BillState == TBillState.bsRefuseCheck || BillState == TBillState.bsHasPass || BillState == TBillState.bsCompleted) && PowerDetail.Detail[FuncDetailPowers.STOCK_EDIT_DELETE];
            // Loading rows from another bill is allowed in every editing state, including a
            // brand-new bill.
            this.Form.btnLoadFromOther.IsEnabled = BillModifyState == TBillModifyState.NewModify || BillModifyState == TBillModifyState.Modify || BillModifyState == TBillModifyState.NewBill;
            // Printing needs a bill that already exists, which rules out the NewBill and None
            // states.
            this.Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.STOCK_EDIT_PRINT] && BillModifyState != TBillModifyState.NewBill && BillModifyState != TBillModifyState.None;

            // Both menu items need their own permission, a passed bill, no pending edit and no end
            // state. DobtnEsTurnClick and DobtnEsTurnBackClick carry out these two operations.
            this.Form.meEsTurn.IsEnabled = PowerDetail.Detail[FuncDetailPowers.STOCK_EDIT_BUILD_OTHERVCH] && BillState == TBillState.bsHasPass && BillModifyState != TBillModifyState.NewModify && BillModifyState != TBillModifyState.Modify && !FBills.isEndState;
            this.Form.meEsTurnBack.IsEnabled = PowerDetail.Detail[FuncDetailPowers.STOCK_EDIT_BACK_OTHERVCH] && BillState == TBillState.bsHasPass && BillModifyState != TBillModifyState.NewModify && BillModifyState != TBillModifyState.Modify && !FBills.isEndState;
            // Viewing the voucher is limited to stored bills in a posted or transfer-related state
            // while nothing is being edited.
            this.Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.STOCK_EDIT_VIEW_VOUCHER] && BillModifyState == TBillModifyState.NoModify && (BillState == TBillState.bsHasPass || BillState == TBillState.bsHasValid || BillState == TBillState.bsHasTransfer || BillState == TBillState.bsTransfering || BillState == TBillState.bsWarningNoPass);
            if (BillUseAuditing)
            {
                // The audit button itself stays enabled. Only its main part (MainBtnEnable) and
                // the menu entries below depend on the state, so the drop-down remains reachable.
                this.Form.btnAuditing.IsVisible = true;
                this.Form.btnAuditing.IsEnabled = true;
                this.Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.NoModify && (BillState == TBillState.bsHasCheck || BillState == TBillState.bsRefuseCheck) && !FBills.isEndState;
                this.Form.meAuditBill.IsEnabled = this.Form.btnAuditing.MainBtnEnable;
                //反审核按钮有效性
                this.Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.NoModify && (BillState == TBillState.bsHasPass || BillState == TBillState.bsRefuseCheck) && !FBills.isEndState;
                this.Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.NoModify && (BillState == TBillState.bsHasCheck || BillState == TBillState.bsHasPass || BillState == TBillState.bsRefuseCheck) && !FBills.isEndState;
            }
            else
                this.Form.btnAuditing.IsVisible = false;

            // These final vetoes run after every branch above and must stay last. The last-year
            // flag, the rejected flag and hasBuyVchtype can only turn items off, never back on.
            this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !FIsLastYear;
            this.Form.btnAuditing.IsEnabled = this.Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            this.Form.meUnAuditBill.IsEnabled = this.Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            this.Form.meReAuditBill.IsEnabled = this.Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !hasBuyVchtype;
            this.Form.btnDelete.IsEnabled = this.Form.btnDelete.IsEnabled && !hasBuyVchtype;
        }

        /// <summary>
        /// 窗体设置
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            // userDefinedBlock is handed to the base before the title slots are bound below.
            userDefinedBlock = Form.blkUserDefined;
            // Each bill title property is bound to the editor that shows it, so base-class title
            // logic can read and write header values through FBills.BillTitles. ProjectID maps to
            // edtDType and WhType to edtKType, which matches the fields LoadBillData fills.
            FBills.BillTitles[TBillTitleProperty.BillDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.BillNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.BType].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.SettleBType].Controls = Form.edtSettleBType;
            FBills.BillTitles[TBillTitleProperty.ProjectID].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.EType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.WhType].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.Summary].Controls = Form.edtSummary;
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

        protected override void SetImageButton()
        {
            base.SetImageButton();
            //顶部图片按钮
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(this.topImageBtnPanel);
            else
                this.Form.hbImgBtn1.Items.Add(this.topImageBtnPanel);
        }

        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            //表头自定义名称
            this.Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.UserDefined01].displayName;
            this.Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.UserDefined02].displayName;
            this.Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.UserDefined03].displayName;
            this.Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.UserDefined04].displayName;
            this.Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.UserDefined05].displayName;
            this.Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.UserDefined06].displayName;
            this.Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.UserDefined07].displayName;
            this.Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.UserDefined08].displayName;
            this.Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.UserDefined09].displayName;
            this.Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.UserDefined10].displayName;
            this.Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.UserDefined11].displayName;
            this.Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.UserDefined12].displayName;
            this.Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.UserDefined13].displayName;
            this.Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.UserDefined14].displayName;
            this.Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.UserDefined15].displayName;
            this.Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.UserDefined16].displayName;
        }

        protected override void DoMainGridPopopMenuLoading(Object sender, XWGridPopopMenuEventArgs e)
        {
            // The context menu is rebuilt on every open. Each item's Tag carries a TBillPopupItem
            // value, and DoMainGridPopopMenuLoaded switches on that Tag to set state, so a new
            // item needs a Tag to be managed there.
            MenuItem menuItem = new MenuItem();
            //菜单
            menuItem.Text = "存货";
            menuItem.Tag = TBillPopupItem.PType;
            // BeginGroup starts a new visual group; the menu is split into product, row, split,
            // fill and stock groups.
            menuItem.BeginGroup = true;
            menuItem.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(menuItem);
            //菜单
            menuItem = new MenuItem();
            menuItem.Text = "存货图片";
            // This item shares the PType tag with the item above. Both fall into the no-op case in
            // DoMainGridPopopMenuLoaded and stay enabled in every state.
            menuItem.Tag = TBillPopupItem.PType;
            menuItem.Click += new EventHandler(DoPtypePictureMenuClick);//存货图片
            e.PopupMenu.Items.Add(menuItem);
            //菜单
            menuItem = new MenuItem();
            menuItem.Text = "序列号";
            menuItem.Tag = TBillPopupItem.SerialNo;
            menuItem.Click += new EventHandler(DobtnSerialNoClick);
            e.PopupMenu.Items.Add(menuItem);
            //菜单
            menuItem = new MenuItem();
            menuItem.Text = "前插一行";
            menuItem.Tag = TBillPopupItem.AddOneRowUp;
            menuItem.BeginGroup = true;
            menuItem.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(menuItem);
            //菜单
            menuItem = new MenuItem();
            menuItem.Text = "后插一行";
            menuItem.Tag = TBillPopupItem.AddOneRowDown;
            menuItem.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(menuItem);
            //菜单
            menuItem = new MenuItem();
            menuItem.Text = "删除一行";
            menuItem.Tag = TBillPopupItem.DeleteOneRow;
            menuItem.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(menuItem);

            //菜单
            menuItem = new MenuItem();
            menuItem.Text = "拆分成两行";
            menuItem.BeginGroup = true;
            menuItem.Tag = TBillPopupItem.DoSplitTwoRow;
            menuItem.Click += DoSplitTwoRow;
            e.PopupMenu.Items.Add(menuItem);
            //菜单
            menuItem = new MenuItem();
            menuItem.Text = "拆分成多行";
            menuItem.Tag = TBillPopupItem.DoSplitRow;
            menuItem.Click += DoSplitRow;
            e.PopupMenu.Items.Add(menuItem);
            //菜单
            menuItem = new MenuItem();
            menuItem.Text = "整列填充";
            menuItem.BeginGroup = true;
            menuItem.Tag = TBillPopupItem.FillAllRow;
            menuItem.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(menuItem);
            //菜单
            menuItem = new MenuItem();
            menuItem.Text = "空白填充";
            menuItem.Tag = TBillPopupItem.FillEmptyRow;
            menuItem.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(menuItem);
            //菜单
            menuItem = new MenuItem();
            menuItem.Text = "整列清空";
            menuItem.Tag = TBillPopupItem.ClearAllRow;
            menuItem.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(menuItem);
            //菜单
            menuItem = new MenuItem();
            menuItem.Text = "当前库存";
            menuItem.BeginGroup = true;
            menuItem.Tag = TBillPopupItem.CurrGoodsStock;
            menuItem.Click += new EventHandler(DoCurrGoodsStockMenuClick);
            e.PopupMenu.Items.Add(menuItem);
        }

        protected override void DoMainGridPopopMenuLoaded(Object sender, XWGridPopopMenuEventArgs e)
        {
            // The base runs first; the loop below then sets the final state. Items whose Tag is
            // not a TBillPopupItem are skipped, and tags with no case here (SerialNo,
            // CurrGoodsStock) keep their default state.
            base.DoMainGridPopopMenuLoaded(sender, e);
            //设置所有菜单的状态
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        case TBillPopupItem.PType:
                        case TBillPopupItem.PTypePic:
                            break;
                        case TBillPopupItem.AddOneRowUp:
                        case TBillPopupItem.AddOneRowDown:
                            // Row insertion needs the bill to be in edit and system option 146 to
                            // be off. The same option also locks the product columns in
                            // ColumnCanModify.
                            item.IsEnabled = this.BillModifyState != TBillModifyState.NoModify && !(GlobalStaticParams.CheckSysCon(146));
                            break;
                        case TBillPopupItem.DeleteOneRow:
                            item.IsEnabled = !(this.BillModifyState == TBillModifyState.NoModify);
                            break;
                        case TBillPopupItem.FillAllRow:
                        case TBillPopupItem.FillEmptyRow:
                        case TBillPopupItem.ClearAllRow:
                            item.IsVisible = true;
                            item.IsEnabled = true;
                            // Fill and clear commands are shown again on each open and then hidden
                            // when the focused column is read-only, belongs to the basic group, is
                            // a hidden fill column, or the bill is not in edit. This reads
                            // FocusedColumn, so the grid must have a focused column when the menu
                            // opens.
                            if ((((DataGrid)Form.MainGrid).FocusedColumn.IsReadOnly)
                                || this.BillModifyState == TBillModifyState.NoModify
                                || BillFunction.IsBasicColumn(((DataGrid)Form.MainGrid).FocusedColumn)//基本组不能填充清除
                                || BillFunction.AllHideFillColumn(((DataGrid)Form.MainGrid).FocusedColumn))//隐藏列
                            {
                                item.IsVisible = false;
                                item.IsEnabled = false;
                            }
                            break;
                        case TBillPopupItem.DoSplitTwoRow:
                        case TBillPopupItem.DoSplitRow:
                            // Splitting needs the bill in edit and a real selected row holding
                            // data that the grid does not treat as empty.
                            item.IsEnabled = this.BillModifyState != TBillModifyState.NoModify && billMainGrid.SelectedRowIndex >= 0 && billMainGrid.SelectedRowData != null && !billMainGrid.IsEmptyRow(billMainGrid.SelectedRowIndex);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 装载单据数据
        /// </summary>
        /// <param name="billData"></param>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // The header comes from the first element of "ndxData", so the loaded data must hold
            // at least one header row.
            HashObject m = (HashObject)billData.GetValue<IList>("ndxData")[0];
            Form.edtBillDate.Text = m.GetValue<string>("date");
            Form.edtBillNumber.Text = m.GetValue<string>("number");

            // An id is kept only when its full name came back non-empty; otherwise the editor's
            // Value is blanked. Example: btypeid "B01" with an empty bfullname leaves Value "" and
            // Text empty, so the bill is treated as having no supplier. The same rule applies to
            // the settle, employee, project and warehouse editors.
            Form.edtBType.Value = string.IsNullOrEmpty(m.GetValue<string>("bfullname")) ? "" : m.GetValue<string>("btypeid");
            Form.edtBType.Text = m.GetValue<string>("bfullname");
            Form.edtSettleBType.Value = string.IsNullOrEmpty(m.GetValue<string>("settlebfullname")) ? "" : m.GetValue<string>("settlebtypeid");
            Form.edtSettleBType.Text = m.GetValue<string>("settlebfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(m.GetValue<string>("efullname")) ? "" : m.GetValue<string>("etypeid");
            Form.edtEType.Text = m.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(m.GetValue<string>("dfullname")) ? "" : m.GetValue<string>("projectid");
            Form.edtDType.Text = m.GetValue<string>("dfullname");
            Form.edtKType.Value = string.IsNullOrEmpty(m.GetValue<string>("kfullname")) ? "" : m.GetValue<string>("ktypeid");
            Form.edtKType.Text = m.GetValue<string>("kfullname");

            Form.edtSummary.Text = m.GetValue<string>("summary");

            LoadUserDefineData(m);

            // inputno is kept on FBills so DisposeBillData can write it back when the bill is
            // saved again from a stored state.
            FBills.inputno = m.GetValue<string>("inputno");

            // Recomputed on every load, because it feeds the final Modify/Delete veto in
            // SetButtonEnable.
            hasBuyVchtype = m.GetValue<int>("hasbuyvchtype") == 1;
            // These values describe the stored bill. The timestamp is sent back by FormatBillXml
            // for any state other than bsHasSaveNoValid.
            BillOldBillInfo.obDate = m.GetValue<string>("date");
            BillOldBillInfo.obNumber = m.GetValue<string>("number");
            BillOldBillInfo.obInputName = m.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = m.GetValue<int>("timestamp");
            AuditLeveal = m.GetValue<int>("auditleveal");

            // Both red flags are true only when the stored text is "T", compared without regard to
            // case.
            FBillRedInfo.RedOld = m.GetValue<string>("redold").ToUpper() == "T";
            FBillRedInfo.RedWord = m.GetValue<string>("redword").ToUpper() == "T";

            //该过状态要单据刷新状态前赋值
            ReSetBillState(m.GetValue<int>("draft"));
            IList details = billData.GetValue<IList>("details");

            // The XML helper receives the original detail list before the grid displays it.
            FBillXml.SetBackDetailData(details);//设置详细信息记录
            DataGrid g = Form.MainGrid;
            g.Refresh(details);

            // Serial data is optional; when "serialdata" is absent, null is passed.
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true);

            // Unit fields are refreshed only after the grid holds its rows and before
            // AfterLoadBill, so any later step sees recomputed unit values.
            this.RefreshGridData();
            AfterLoadBill(m.GetValue<int>("draft"));
        }
        //刷新单位
        private void RefreshGridData()
        {
            // Goes through every grid record. Rows without a product id are skipped. Each other
            // row has ResetUnit recompute its unit-dependent fields in place, and the result is
            // written back with ModifyRowData.
            for (int i = 0; i < this.Form.MainGrid.RecordCount; i++)
            {
                IHashObject rowData = this.Form.MainGrid.GetRowData(i);
                if ((rowData == null) || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.pTypeID].szDataBaseName)))
                {
                    continue;
                }
                this.ResetUnit(Form.MainGrid, rowData);
                this.Form.MainGrid.ModifyRowData(i, rowData, true);
            }
        }

        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = this.BillState;
            // A bill in bsHasSaveNoValid sends timestamp 0. Every other state sends the timestamp
            // captured at load time.
            if (this.BillState != TBillState.bsHasSaveNoValid)
                FBillXml.TimeStamp = this.BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            // The serial list is rebuilt from the current details on each format through
            // LoadBillSerialInfo, so serial records always match the rows being saved.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            List<TBillSerialInfo> l = base.LoadBillSerialInfo(billData);
            // Whatever the base returned is discarded; the list is rebuilt only from
            // FBillSerialNo, keyed by each detail's serialguid.
            l.Clear();
            foreach (BillDetail detail in billData.Details)
            {
                // A detail produces serial records only when it has a serialguid, manages serial
                // numbers (manageserialno non-zero) and has an entry in FBillSerialNo. Any other
                // detail is skipped silently.
                if (string.IsNullOrEmpty(detail.serialguid))
                {
                    continue;
                }
                if (detail.manageserialno == 0)
                {
                    continue;
                }
                if (FBillSerialNo.ContainsKey(detail.serialguid))
                {
                    List<TBillSerialNo> listSerialNo = FBillSerialNo[detail.serialguid];
                    // One TBillSerialInfo is produced per serial number, each copying the detail's
                    // keys. Example: a detail with three serial numbers yields three records that
                    // share its dlyorder, ptypeid and ktypeid.
                    for (int i = 0; i < listSerialNo.Count; i++)
                    {
                        //序列号录入信息
                        TBillSerialNo serial = listSerialNo[i];
                        TBillSerialInfo serialInfo = new TBillSerialInfo();
                        //单据类型
                        serialInfo.VchCode = billData.vchcode;
                        serialInfo.VchType = FBills.vchtype;
                        serialInfo.DlyOrder = detail.dlyorder;//单据主键
                        //物资编号
                        serialInfo.PtypeId = detail.ptypeid;
                        //仓库编号
                        serialInfo.KtypeId = detail.ktypeid;
                        //自定义1
                        serialInfo.Custom1 = detail.ftypeid;
                        serialInfo.Custom2 = detail.stypeid;
                        serialInfo.Custom3 = detail.c3typeid;
                        serialInfo.Custom4 = detail.c4typeid;
                        //批号
                        serialInfo.BlockNo = detail.blockno;//批号
                        //生产日期
                        serialInfo.ProDate = detail.prodate;//生产日期
                        serialInfo.Position = detail.position;
                        //序列号
                        serialInfo.SN = serial.SerialNo;//序列号
                        serialInfo.Comment = serial.Comment;
                        // Only a positive quantity counts as inbound (1); zero and negative
                        // quantities both give -1.
                        if (detail.qty > 0)
                            serialInfo.InOut = 1;//出入库标记
                        else
                            serialInfo.InOut = -1;
                        serialInfo.RowNo = detail.rowNo;//行号
                        serialInfo.UsedType = detail.usedtype;
                        //源单单据类型
                        serialInfo.SourceVchType = detail.sourcevchtype;
                        //源单单据号
                        serialInfo.SourceVchCode = detail.sourcevchcode;
                        //源单行号
                        serialInfo.SourceDlyOrder = detail.sourcedlyorder;

                        l.Add(serialInfo);
                    }
                }

            }
            return l;
        }

        protected override BillData DisposeBillData(BillData billData)
        {
            // Works on the detail objects of billData; data is the base's result, and its header
            // supplies btypeid and ktypeid.
            BillData data = base.DisposeBillData(billData);
            // The period is the month number of the bill date, 1 to 12.
            data.period = data.billdate.Month;//期间
            // inputno is copied back only for bills already stored in a state other than
            // bsNotCheck, bsNoSave and bsHasSaveNoValid.
            if (this.BillState != TBillState.bsNotCheck && this.BillState != TBillState.bsNoSave && BillState != TBillState.bsHasSaveNoValid)
                data.inputno = FBills.inputno;

            // The header total is SumTaxTotal; appoint and attach are always 1 for this bill.
            data.total = this.SumTaxTotal;
            data.appoint = 1;//指定
            data.attach = 1;

            // rowNum gives each detail a 1-based sequence in custom5. firstKtypeId/firstKtypeName
            // record the first row warehouse, and emptyKIndex counts rows still without a
            // warehouse after the header default is applied.
            int rowNum = 0;
            string firstKtypeId = "";
            string firstKtypeName = "";
            int emptyKIndex = 0;
            bool bExsitKtype = BillFunction.CheckKtypeColExists(Form.MainGrid);
            foreach (BillDetail detail in billData.Details)//行序号
            {
                rowNum++;
                detail.custom5 = rowNum.ToString();
                // The grid-entered prices are kept in the grid* fields before the unit conversion
                // below divides them.
                detail.gridprice = detail.price;
                detail.griddiscountprice = detail.discountprice;
                detail.gridtaxprice = detail.taxprice;
                // This bill stores no tax. taxprice takes the discounted price and tax totals are
                // zeroed; tax_total is set again from discounttotal further down.
                detail.taxprice = detail.discountprice;
                detail.taxtotal = 0;
                detail.tax_total = detail.total;
                detail.btypeid = data.btypeid;
                // While editing with no warehouse column in the grid, row warehouses are dropped.
                // The next line then fills any empty warehouse from the header.
                detail.ktypeid = (bExsitKtype || BillModifyState == TBillModifyState.NoModify) ? detail.ktypeid : "";
                detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? data.ktypeid : detail.ktypeid;
                detail.usedtype = 1;
                detail.groupId = 0;
                // A zero first conversion rate becomes 1 so the unit-2 division below cannot
                // divide by zero.
                detail.unitrate1 = (detail.unitrate1 == 0) ? 1 : detail.unitrate1;
                // Bills in bsHasSaveNoValid have every row's dlyorder reset to 0.
                if (this.BillState == TBillState.bsHasSaveNoValid)
                    detail.dlyorder = 0;
                // The *_unit fields keep the per-entered-unit prices before conversion.
                // taxprice_unit therefore holds the discounted price set just above.
                detail.price_unit = detail.price;
                detail.discountprice_unit = detail.discountprice;
                detail.taxprice_unit = detail.taxprice;
                // Unit 2 converts to base units with unitrate1. Example: 2 boxes at price 120 with
                // rate 12 become 24 units at 10. Cost price is replaced only when the converted
                // value exceeds 0.00001, so a zero cost stays untouched.
                if (detail.unit == 2)
                {
                    detail.qty = detail.qty.ToQty() * detail.unitrate1;
                    detail.price = detail.price / detail.unitrate1;
                    detail.discountprice = detail.discountprice / detail.unitrate1;
                    detail.taxprice = detail.taxprice / detail.unitrate1;
                    double cost = detail.costprice / detail.unitrate1;
                    if (cost > 0.00001)
                        detail.costprice = cost;
                }
                else if (detail.unit == 3)
                {
                    detail.qty = detail.qty.ToQty() * detail.unitrate2;
                    detail.price = detail.price / detail.unitrate2;
                    detail.discountprice = detail.discountprice / detail.unitrate2;
                    detail.taxprice = detail.taxprice / detail.unitrate2;
                    double cost = detail.costprice / detail.unitrate2;
                    if (cost > 0.00001)
                        detail.costprice = cost;
                }

                // Counts rows still missing a warehouse and records the first row that has one;
                // both feed the header default after the loop.
                if (detail.ktypeid.Equals(string.Empty))
                    emptyKIndex++;
                else if (firstKtypeId.Equals(string.Empty))
                {
                    firstKtypeId = detail.ktypeid;
                    firstKtypeName = detail.kfullname;
                }
                // The saved qty is the row's baseqty rounded by ToQty. This replaces the qty
                // computed in the unit branches, while prices keep their converted values.
                detail.qty = detail.baseqty.ToQty();
                detail.fzqty = detail.fzqty.ToQty();
                detail.fzqty2 = detail.fzqty2.ToQty();
                detail.toqty = detail.toqty.ToQty();
                detail.total = detail.total.ToTotal();
                detail.discounttotal = detail.discounttotal.ToTotal();
                detail.tax = 0;
                detail.taxtotal = 0;
                // The tax-inclusive total is set to the discounted total, replacing the value
                // assigned from total earlier.
                detail.tax_total = detail.discounttotal;
                detail.costtotal = detail.costtotal.ToTotal();
                detail.invoicetotal = detail.invoicetotal.ToTotal();
                detail.vchtotal = detail.vchtotal.ToTotal();
                detail.gatheringtotal = detail.gatheringtotal.ToTotal();
                detail.freedom14 = detail.freedom14.ToNumFreeDom();
                detail.freedom15 = detail.freedom15.ToNumFreeDom();
                detail.freedom16 = detail.freedom16.ToNumFreeDom();
                //判断是否动态物资，价格金额小数位数
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    detail.price = detail.price.ToTaxPrice();
                    detail.discountprice = detail.discountprice.ToTaxPrice();
                    detail.taxprice = detail.taxprice.ToTaxPrice();
                    detail.price_unit = detail.price_unit.ToTaxPrice();
                    detail.discountprice_unit = detail.discountprice_unit.ToTaxPrice();
                    detail.taxprice_unit = detail.taxprice_unit.ToTaxPrice();
                }
                else
                {
                    detail.price = detail.price.ToPrice();
                    detail.discountprice = detail.discountprice.ToPrice();
                    detail.taxprice = detail.taxprice.ToPrice();
                    detail.price_unit = detail.price_unit.ToPrice();
                    detail.discountprice_unit = detail.discountprice_unit.ToPrice();
                    detail.taxprice_unit = detail.taxprice_unit.ToPrice();
                }
            }

            // When the header has no warehouse and every row has one, the first row's warehouse
            // becomes the header warehouse, both in the saved data and in the editor. Example:
            // rows with A, A, B and no empty row give A. A single empty row leaves the header
            // unchanged.
            if ((data.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(Form.edtKType.Text)) && emptyKIndex == 0 && !string.IsNullOrEmpty(firstKtypeId))
            {
                Form.edtKType.Value = firstKtypeId;
                Form.edtKType.Text = firstKtypeName;
                data.ktypeid = firstKtypeId;
            }
            return data;
        }

        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            // A new BillInstockGridSelector is built on every init and applies this bill's
            // product-column selection setup to the grid that owns the column.
            new BillInstockGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, Form).DoPtypColumnSelected(sender);
        }

        /// <summary>
        /// 仓库查询参数
        /// </summary>
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);
            SelectorColumn column = sender as SelectorColumn;
            IHashObject data = this.Form.MainGrid.SelectedRowData;
            // The warehouse selector is filtered by the current row's product, or by an empty id
            // when no row is selected.
            column.SelectorPageParams["PTypeID"] = data == null ? string.Empty : data.GetValue<string>("ptypeid");
        }

        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;

            // Product code/name columns on an empty row get the full option set (stock check,
            // default, normal); on a filled row they get only the default option. Both add refresh
            // and quick-radio. Every other column gets only the default option.
            if (((Column)column).DataField == "pusercode" || ((Column)column).DataField == "pfullname")
            {
                //存货选择器运行状态
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.STOCK_CHECK, BaseSelectOption.DEFAULT, BaseSelectOption.NORMAL };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.DEFAULT };
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.REFRESH);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.QUICK_RADIO);
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.DEFAULT };
            column.SelectorPageParams["vchtype"] = this.FBills.vchtype;
            column.SelectorPageParams["billDate"] = this.billDateEdit.Text;
            // The warehouse sent is the row's own warehouse when the grid has a warehouse column
            // and the row holds one; otherwise it is the header warehouse.
            column.SelectorPageParams["ktypeid"] = BillFunction.CheckKtypeColExists(Form.MainGrid) && (rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid"))) ? rowData.GetValue<string>("ktypeid") : this.Form.edtKType.Value;
            column.SelectorPageParams["btypeid"] = this.Form.edtBType.Value;
            // The selector filters by the typed text only when the user actually changed the text.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            column.SelectorPageParams["realvchtype"] = this.FBills.realvchtype;
            // The bill date is sent under both "billDate" and "billdate".
            column.SelectorPageParams["billdate"] = this.billDateEdit.Text;
        }

        /// <summary>
        /// 设置禁用和启用的列
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string dataField = e.Column.DataField;
            IHashObject rowData = (IHashObject)e.RowData;
            // Editing a cell is vetoed whenever ColumnCanModify rejects it, so all edit rules live
            // in that one method.
            if (!ColumnCanModify(e.Column, e.RowIndex, rowData))
                e.Cancel = true;
        }

        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // Rejected first by the base rules. After that, only product and warehouse columns may
            // be edited on a row that has no product yet.
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            string dataField = column.DataField;
            if (dataField != "pusercode" && dataField != "pfullname" && dataField != "kusercode" && dataField != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }
            //单据禁止录入物资仓库（直接记账、直接凭证）
            if (GlobalStaticParams.CheckSysCon(146))
            {
                if (dataField.Equals("pusercode") || dataField.Equals("pfullname"))
                {
                    return false;
                }
                if (dataField.Equals("kusercode") || dataField.Equals("kfullname"))
                {
                    if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    {
                        return false;
                    }
                }
            }
            // The two auxiliary quantity columns defer to BillFunction checks on the current grid
            // row.
            if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.ptoQty].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                    return false;
            }
            if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.ptoFZQty].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                    return false;
            }
            // Batch number, production date and the toQty_1 column are locked on rows whose
            // batch-type field is 0. Each custom type column is locked when its type flag is 0.
            // Anything that passes every check is editable.
            if ((dataField.Equals(FBills.BillMainFields[TBillColumnNumField.blockNo].szDataBaseName)
                || dataField.Equals(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName) //允许修改
                || dataField.Equals(FBills.BillMainFields[TBillColumnNumField.toQty_1].szDataBaseName)) && data != null
                && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.BatchType].szDataBaseName, 0) == 0)
                return false;
            else if (dataField.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.CustomType1Type].szDataBaseName, 0) == 0)
                return false;
            else if (dataField.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.CustomType2Type].szDataBaseName, 0) == 0)
                return false;
            else if (dataField.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.CustomType3Type].szDataBaseName, 0) == 0)
                return false;
            else if (dataField.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.CustomType4Type].szDataBaseName, 0) == 0)
                return false;
            else
                return true;
        }

        //自动匹配！
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // isSelector marks a change that came from a selector pick. It is consumed here once,
            // so only the next change skips the checks below.
            if (isSelector)
            {
                isSelector = false;
            }
            else
            {
                SelectorColumn column = sender as SelectorColumn;
                XWGrid grid = ((Column)column).OwningGrid as XWGrid;
                switch (((Column)column).DataField)
                {
                    case "pusercode":
                    case "pfullname":
                        // When the user clears the product code or name on a row that had a
                        // product, the whole row is cleared by writing null.
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(((Column)column).DataField)))
                                grid.ModifySelectedRowData(null);
                        }
                        break;
                    case "kusercode":
                    case "kfullname":
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                        {
                            // Clearing a warehouse code or name blanks all three warehouse fields.
                            // The row is kept if it still has a product, and cleared entirely
                            // otherwise.
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(((Column)column).DataField)))
                            {
                                IHashObject rowData = grid.SelectedRowData;
                                rowData["ktypeid"] = "";
                                rowData["kusercode"] = "";
                                rowData["kfullname"] = "";
                                if (!string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                                    grid.ModifySelectedRowData(rowData);
                                else
                                    grid.ModifySelectedRowData(null);
                            }
                        }
                        break;
                    case "ct1fullname":
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                        {
                            // Clearing the custom type 1 or type 2 name blanks both its id and its
                            // name but keeps the rest of the row.
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(((Column)column).DataField)))
                            {
                                IHashObject rowData = grid.SelectedRowData;
                                rowData["ftypeid"] = "";
                                rowData["ct1fullname"] = "";
                                grid.ModifySelectedRowData(rowData);
                            }
                        }
                        break;
                    case "ct2fullname":
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(((Column)column).DataField)))
                            {
                                IHashObject rowData = grid.SelectedRowData;
                                rowData["stypeid"] = "";
                                rowData["ct2fullname"] = "";
                                grid.ModifySelectedRowData(rowData);
                            }
                        }
                        break;
                }
            }
        }

        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            MultiRadioBoxAction mutliqueryForm = new MultiRadioBoxAction();
            IHashObject pageParams = new HashObject();
            // Offers two source types. The chosen index comes back as "result": 0 is purchase
            // order, 1 is purchase check.
            pageParams["items"] = new string[] { "采购订单", "采购检验单" };
            pageParams["title"] = "请选择单据类型";
            mutliqueryForm.PageParams = pageParams;
            mutliqueryForm.Form.ShowModal();
            // The rest of the flow runs inside the Ok handler of each modal form, chaining
            // chooser, query form, selector, and finally the load into this bill.
            mutliqueryForm.Form.Ok += delegate(object senderOk, CancelEventArgs eOk)
            {
                int result = mutliqueryForm.Form.PageParams.GetValue<int>("result");
                ClientCommonLibrary.Common.TBasicParams baseParam = new ClientCommonLibrary.Common.TBasicParams();
                baseParam.UserDefined01 = this.Form.edtUserDefined01.Text;
                baseParam.UserDefined02 = this.Form.edtUserDefined02.Text;
                baseParam.UserDefined03 = this.Form.edtUserDefined03.Text;
                baseParam.UserDefined04 = this.Form.edtUserDefined04.Text;
                baseParam.UserDefined05 = this.Form.edtUserDefined05.Text;
                baseParam.UserDefined06 = this.Form.edtUserDefined06.Text;
                baseParam.UserDefined07 = this.Form.edtUserDefined07.Text;
                baseParam.UserDefined08 = this.Form.edtUserDefined08.Text;
                baseParam.UserDefined09 = this.Form.edtUserDefined09.Text;
                baseParam.UserDefined10 = this.Form.edtUserDefined10.Text;
                baseParam.UserDefined11 = this.Form.edtUserDefined11.Text;
                baseParam.UserDefined12 = this.Form.edtUserDefined12.Text;
                baseParam.UserDefined13 = this.Form.edtUserDefined13.Text;
                baseParam.UserDefined14 = (this.Form.edtUserDefined14.Value).ToDouble();
                baseParam.UserDefined15 = (this.Form.edtUserDefined15.Value).ToDouble();
                baseParam.UserDefined16 = (this.Form.edtUserDefined16.Value).ToDouble();
                // The supplier editor's value goes into STypeId. It is passed on as the BTypeId
                // filter for the source bills, so only the current supplier's bills are offered
                // when one is set.
                baseParam.STypeId = String.IsNullOrEmpty(this.Form.edtBType.Value.ToString()) ? "" : this.Form.edtBType.Value.ToString();//客户
                baseParam.ETypeId = String.IsNullOrEmpty(this.Form.edtEType.Value.ToString()) ? "" : this.Form.edtEType.Value.ToString();//业务员
                baseParam.MTypeId = String.IsNullOrEmpty(this.Form.edtMType.Value.ToString()) ? "" : this.Form.edtMType.Value.ToString();//部门
                CommonClient.Common.ReportQueryCondition condition = new CommonClient.Common.ReportQueryCondition(baseParam);
                if (result == 0)//采购订单
                {
                    Condition cond = condition.CondDateBuyRanges();
                    BaseQueryFormAction queryform = new CommonClient.CommonBox.BaseQueryFormAction(cond);
                    queryform.Form.ShowModal();
                    queryform.Form.Ok += delegate(object sen, CancelEventArgs ee)
                    {
                        queryform.Form.PageParams["vchtype"] = (int)VchType.STOCKORDER;
                        queryform.Form.PageParams["isbuysalevchtype"] = 1;
                        queryform.Form.PageParams["sourcevchtype"] = this.FBills.vchtype;
                        queryform.Form.PageParams["resulttype"] = ResultType.Detail;
                        queryform.Form.PageParams["BTypeId"] = baseParam.STypeId;
                        JxcOrderBillAction selectord = new JxcOrderBillAction();
                        selectord.PageParams = queryform.Form.PageParams;
                        selectord.Form.ShowModal();
                        selectord.OnSelected += result2 =>
                        {
                            // The order's lines are fetched asynchronously. In the callback the
                            // grid is first cleared of rows from a different source type or
                            // supplier and the hooks run. The lines are then loaded with isBuild =
                            // false, and the bill is marked Modify.
                            this.Service.LoadOtherBillData(result2.GetValue<string>("VchCode"), result2.GetValue<string>("SelectList"), loadresult =>
                                {
                                    this.ClearGridWhenDifferentSource(this.billMainGrid, (int)VchType.STOCKORDER, 0);
                                    this.ClearGridWhenDifferentBtype(this.billMainGrid, loadresult.GetValue<IList>("details"));
                                    ClientCommonLibrary.Common.HookObject.HookBillClearGridAfterSelectBill(this.FBills, this.billMainGrid, loadresult.GetValue<IList>("details"));
                                    HookObject.HookBillBuildBillDataTable((int)VchType.STOCKORDER, this.FBills.vchtype, 0, null, loadresult.GetValue<IList>("details"));
                                    LoadBillDataFromOther(loadresult, false);
                                    this.BillModifyState = TBillModifyState.Modify;
                                }
                            );
                        };
                    };
                }
                else if (result == 1)//采购检验单
                {
                    BaseQueryFormAction queryform = new CommonClient.CommonBox.BaseQueryFormAction(condition.GetBillQMCheckQueryCond());
                    queryform.Form.ShowModal();
                    queryform.Form.Ok += delegate(object sen, CancelEventArgs ee)
                    {
                        queryform.Form.PageParams["vchtype"] = (int)VchType.BUYCHECK;
                        queryform.Form.PageParams["sourcevchtype"] = this.FBills.vchtype;
                        queryform.Form.PageParams["resulttype"] = ResultType.Detail;
                        queryform.Form.PageParams["BTypeId"] = baseParam.STypeId;
                        GetBillQMCheckAction selectord = new GetBillQMCheckAction();
                        selectord.PageParams = queryform.Form.PageParams;
                        selectord.Form.ShowModal();
                        selectord.OnSelected += result2 =>
                        {
                            IHashObject loadresult;
                            // A hook can supply the check-bill data through its out parameter.
                            // Only when it returns false are the lines fetched synchronously from
                            // the service for the current bill date.
                            if (!HookObject.HookBillLoadFromOtherGetData(147, 34, 0, result2.GetValue<string>("VchCode"), result2.GetValue<string>("SelectList"), this.FBills,
                                    out loadresult))
                                loadresult = this.Service.LoadBillQMCheckData(this.billDateEdit.Text, result2.GetValue<string>("VchCode"), result2.GetValue<string>("SelectList"));
                            this.ClearGridWhenDifferentSource(this.billMainGrid, (int)VchType.STOCKORDER, (int)VchType.BUYCHECK);
                            this.ClearGridWhenDifferentBtype(this.billMainGrid, loadresult.GetValue<IList>("details"));
                            ClientCommonLibrary.Common.HookObject.HookBillClearGridAfterSelectBill(this.FBills, this.billMainGrid, loadresult.GetValue<IList>("details"));
                            // Marking the result with BUYCHECK makes LoadBillDataFromOther derive
                            // unit prices from orderqty instead of qty.
                            loadresult["sourcevchtype"] = (int)VchType.BUYCHECK;
                            LoadBillDataFromOther(loadresult, false);
                            this.BillModifyState = TBillModifyState.Modify;
                        };
                    };
                }
            };
        }

        public void LoadBillDataFromOther(IHashObject data, bool isBuild)
        {
            // The current supplier is recorded before anything changes; SetBillNdx overwrites it
            // with the source supplier.
            oldBTypeId = this.Form.edtBType.Value.ToString();
            string endInfo = "";
            IList details = data.GetValue<IList>("details");
            // With no detail list the method returns after that capture and leaves the grid and
            // header untouched.
            if (details == null)
                return;
            if (isBuild)
                SetBillNdx(data.GetValue<IList>("ndxData")[0] as HashObject, isBuild);
            int selectRow = -1;
            // When not building, the grid is cleared first unless the service reports that
            // selections for this bill type are additive.
            if (!isBuild && !Service.SelectBillUseAdditional(FBills.realvchtype))
                this.Form.MainGrid.Clear();
            for (int i = 0; i < details.Count; i++)
            {
                HashObject obj = details[i] as HashObject;
                // When not building, the header comes from the first detail, with the source bill
                // number put in front of its summary. This happens once, on the first row only.
                if (i == 0 && !isBuild)
                {
                    if (obj.GetValue<int>("realsourcevchtype") == (int)VchType.STOCKORDER)
                        obj["summary"] = string.Format("订单号：【{0}】{1}", obj.GetValue<string>("number"), obj.GetValue<string>("summary"));
                    else
                        obj["summary"] = string.Format("检验单号：【{0}】{1}", obj.GetValue<string>("number"), obj.GetValue<string>("summary"));
                    SetBillNdx(obj, isBuild);
                }
                // Rows already linked to the same source line are skipped so a repeated selection
                // adds nothing twice. Order lines match on orderdlyorder; check lines match on
                // orderdlyorder together with sourcedlyorder2.
                if (!isBuild)
                {
                    if (obj.GetValue<int>("realsourcevchtype") == (int)VchType.STOCKORDER)
                    {
                        if (this.HasSameSourceBillDetail(this.billMainGrid, obj.GetValue<int>("orderdlyorder")))
                            continue;
                    }
                    else if (this.HasSameSourceBillDetail(this.billMainGrid, obj.GetValue<int>("orderdlyorder"), obj.GetValue<int>("sourcedlyorder2")))
                        continue;
                }
                //赋值单位
                obj[FBills.BillMainFields[TBillColumnNumField.blockUnit].szDataBaseName] = obj.GetValue<string>("baseunit");
                //源单子表行标识
                obj[FBills.BillMainFields[TBillColumnNumField.SourceDlyOrder].szDataBaseName] = obj.GetValue<int>("orderdlyorder");
                //源单子表凭证号
                obj[FBills.BillMainFields[TBillColumnNumField.SourceVchcode].szDataBaseName] = obj.GetValue<int>("ordervchcode");
                //源单子表类型
                obj[FBills.BillMainFields[TBillColumnNumField.SourceVchType].szDataBaseName] = 150;
                //关联源单子表行标识
                obj[FBills.BillMainFields[TBillColumnNumField.SourceDlyOrder2].szDataBaseName] = obj.GetValue<int>("sourcedlyorder2");
                //关联源单子表凭证号
                obj[FBills.BillMainFields[TBillColumnNumField.SourceVchCode2].szDataBaseName] = obj.GetValue<int>("sourcevchcode2");
                //关联源单子表类型
                obj[FBills.BillMainFields[TBillColumnNumField.SourceVchType2].szDataBaseName] = obj.GetValue<int>("sourcevchtype2");
                obj[FBills.BillMainFields[TBillColumnNumField.BillUsedType].szDataBaseName] = 0;
                //如果单据序号为空；复制源单序号
                if (obj.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.BillID].szDataBaseName).Equals(string.Empty))
                {
                    //获取源单名称
                    endInfo = GlobalStaticParams.GetBillName(obj.GetValue<int>("realsourcevchtype"));
                    obj[FBills.BillMainFields[TBillColumnNumField.BillID].szDataBaseName] = endInfo + "：" + obj.GetValue<string>("number");
                }
                obj["tax"] = 0;
                //金额单位
                double d_qty = obj.GetValue<double>("qty");
                if (data.GetValue<int>("sourcevchtype").In(new int[] { (int)VchType.BUYCHECK }))
                    d_qty = obj.GetValue<double>("orderqty");
                double d_QTy = obj.GetValue<double>("qty") - obj.GetValue<double>("toqty");
                double d_Total = obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName);
                double d_DisTotal = d_Total;
                if (Math.Abs(d_qty) > 0)
                {
                    d_Total = obj.GetValue<double>("total") / d_qty;
                    d_DisTotal = obj.GetValue<double>("discounttotal") / d_qty;
                }
                else
                {
                    d_Total = 0;
                    d_DisTotal = 0;
                }
                // toQty_1 is reset and both quantity columns take the remaining quantity. The
                // amount columns are remaining × unit price, rounded by ToTotal, and tax is zero.
                obj[FBills.BillMainFields[TBillColumnNumField.ToQty_1].szDataBaseName] = 0;
                //基本
                obj[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = d_QTy;
                obj[FBills.BillMainFields[TBillColumnNumField.blockToQty].szDataBaseName] = d_QTy;
                obj[FBills.BillMainFields[TBillColumnNumField.fzQty].szDataBaseName] = (d_QTy * d_Total).ToTotal();
                obj[FBills.BillMainFields[TBillColumnNumField.disFZQty].szDataBaseName] = (d_QTy * d_DisTotal).ToTotal();
                obj[FBills.BillMainFields[TBillColumnNumField.TaxFZQty].szDataBaseName] = 0;
                obj[FBills.BillMainFields[TBillColumnNumField.TotalFZQty].szDataBaseName] = (d_QTy * d_DisTotal).ToTotal();
                //单位
                if (obj.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Unit].szDataBaseName).In(new int[] { 2, 3 }))
                {
                    obj[FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName] = d_Total;
                    obj[FBills.BillMainFields[TBillColumnNumField.unitDiscountPrice].szDataBaseName] = d_DisTotal;
                    obj[FBills.BillMainFields[TBillColumnNumField.fzDiscountPrice].szDataBaseName] = d_DisTotal;
                }
                //单位切换进行计算
                this.ResetUnit(Form.MainGrid, obj);
                // Each row lands in the next empty grid row after the previous one, checked on
                // ptypeid and ktypeid. It is written in place when that row lies before the last
                // grid row, and appended otherwise.
                selectRow = billMainGrid.GetNextEmptyRow(selectRow, "ptypeid;ktypeid");
                if (selectRow < this.Form.MainGrid.RowCount - 1)
                {
                    this.Form.MainGrid.ModifyRowData(selectRow, obj, true);
                }
                else
                {
                    this.Form.MainGrid.AppendRowData(obj);
                }
                // For rows from a purchase check whose discount differs from the order discount,
                // the discount-change calculation is run on the row so its amounts follow the new
                // discount.
                if ((BillSourceInfo.bsiVchtype == (int)VchType.BUYCHECK || PageParams.GetValue<int>("sourcevchtype") == (int)VchType.BUYCHECK)
                    && obj.GetValue<double>("discount") != obj.GetValue<double>("orderdiscount"))
                {
                    Column column = this.Form.MainGrid.FindColumn("discount");
                    BillCalc.GridDiscountColumnChange(column, null, selectRow, true, obj);
                }
            }
            //重置自由
            this.ResetBillFreedomField();
            this.FBillSerialNo.Clear();
        }

        private void SetBillNdx(HashObject obj, bool isBuild)
        {
            //供货单位
            Form.edtBType.Value = obj.GetValue<string>("btypeid");
            Form.edtBType.Text = obj.GetValue<string>("bfullname");
            //业务员
            Form.edtEType.Value = obj.GetValue<string>("etypeid");
            Form.edtEType.Text = obj.GetValue<string>("efullname");
            //项目档案
            Form.edtDType.Value = obj.GetValue<string>("projectid");
            Form.edtDType.Text = obj.GetValue<string>("dfullname");
            //默认仓库
            if (!isBuild)
            {
                //拷贝时带仓库
                Form.edtKType.Value = obj.GetValue<string>("ndxktypeid", "");
                Form.edtKType.Text = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", obj.GetValue<string>("ndxktypeid", ""));
            }
            else if (obj.GetValue<int>("realsourcevchtype") == (int)VchType.STOCKORDER && !string.IsNullOrEmpty(obj.GetValue<string>("ndxktypeid")))
            {
                Form.edtKType.Value = obj.GetValue<string>("ktypeid");
                Form.edtKType.Text = obj.GetValue<string>("kfullname");
            }
            else
            {
                Form.edtKType.Value = "";
                Form.edtKType.Text = "";
            }
            //摘要
            Form.edtSummary.Text = obj.GetValue<string>("summary");

            //自定义文本
            LoadUserDefineData(obj);

            //结算单位
            if (!string.IsNullOrEmpty(obj.GetValue<string>("settlebtypeid")))
            {
                Form.edtSettleBType.Value = obj.GetValue<string>("settlebtypeid");
                Form.edtSettleBType.Text = obj.GetValue<string>("settlebfullname");
            }
            else
            {
                IHashObject data = this.Service.GetSettleBtype(this.Form.edtBType.Value.ToString());
                Form.edtSettleBType.Value = data.GetValue<string>("btypeid", "");
                Form.edtSettleBType.Text = data.GetValue<string>("bfullname", "");
            }
            //第一次保存用源单信息
            BillSourceInfo.bsiVchCode = obj.GetValue<int>("realsourcevchcode");
            BillSourceInfo.bsiVchtype = obj.GetValue<int>("realsourcevchtype");
            oldBTypeId = this.Form.edtBType.Value.ToString();
        }

        //切换供货单位需要删除有订单或检验的信息
        public void DeleteOrderVchRelation(bool clearAll)
        {
            // Walks backwards so deleting a row does not shift rows still to be visited.
            for (int i = this.Form.MainGrid.RecordCount - 1; i >= 0; i--)
            {
                IHashObject rowData = this.Form.MainGrid.GetRowData(i);
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    continue;
                // Only source-linked rows (SourceDlyOrder > 0) are considered. clearAll deletes
                // every one of them. Otherwise they are deleted only when the supplier differs
                // from a non-empty oldBTypeId.
                if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.SourceDlyOrder].szDataBaseName) > 0)
                {
                    if (clearAll)
                        this.Form.MainGrid.DeleteRow(i);
                    else
                    {
                        if (this.Form.edtBType.Value.ToString() != oldBTypeId && !oldBTypeId.Equals(string.Empty))
                            this.Form.MainGrid.DeleteRow(i);
                    }
                }
            }
        }

        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject gridData = this.Form.MainGrid.SelectedRowData;
            // The column's existing parameter object is reused and modified when present; a new
            // one is made only when it is null.
            IHashObject ret = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (((Column)column).DataField == "pusercode" || ((Column)column).DataField == "pfullname")
            {
                //存货选择器运行状态
                if (gridData == null || string.IsNullOrEmpty(gridData.GetValue<string>("ptypeid")))
                    ret["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.STOCK_CHECK, BaseSelectOption.DEFAULT, BaseSelectOption.NORMAL };
                else
                    ret["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.DEFAULT };

                (ret["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.REFRESH);
                (ret["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.QUICK_RADIO);
            }
            else
                ret["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.DEFAULT };

            ret["vchtype"] = this.FBills.vchtype;
            // Unlike the button-click path, the row warehouse is preferred whenever the row has
            // one, without checking that a warehouse column exists.
            ret["ktypeid"] = gridData != null && !string.IsNullOrEmpty(gridData.GetValue<string>("ktypeid")) ? gridData.GetValue<string>("ktypeid") : this.Form.edtKType.Value;
            ret["btypeid"] = this.Form.edtBType.Value;
            ret["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return ret;
        }

        internal void DobtnEsTurnClick(object sender, EventArgs e)
        {
            // The operation is refused with this message when the current account set is not a
            // formal one.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行单据操作。");

            MessageBox.ConfirmOk(string.Format("你确定要把这张［{0}］转为采购单？", this.Form.Title), delegate
            {
                // Build data is loaded asynchronously for this bill. The header row, when present,
                // is stamped with this bill as its real source, and the transfer is addressed to
                // BUILD_BARGAIN.
                this.Service.LoadBuildData(this.FBills.vchcode, this.FBills.vchtype, delegate(IHashObject result)
                {
                    IHashObject transferBill = result;
                    if ((transferBill.GetValue<IList>("ndxData").Count) != 0)
                    {
                        (transferBill.GetValue<IList>("ndxData")[0] as HashObject)["realsourcevchtype"] = this.FBills.vchtype;
                        (transferBill.GetValue<IList>("ndxData")[0] as HashObject)["realsourcevchcode"] = this.FBills.vchcode;
                    }
                    transferBill["sourcevchtype"] = this.FBills.vchtype;
                    transferBill["sourcevchcode"] = this.FBills.vchcode;
                    transferBill["dvchtype"] = (int)VchType.BUILD_BARGAIN;

                    IList dstDetails = result.GetValue<IList>("details");
                    // An empty detail list stops the transfer with a message naming the target
                    // bill type.
                    UIUtils.CheckError(dstDetails.Count == 0, string.Format("没有可以转{0}的明细。", GlobalStaticParams.GetBillName((int)VchType.BUILD_BARGAIN)));

                    //估价转入账前处理
                    HookObject.HookBillBuildBillDataTable(this.FBills.vchtype, (int)VchType.BUILD_BARGAIN, 0, (transferBill.GetValue<IList>("ndxData").Count != 0 ? (transferBill.GetValue<IList>("ndxData")[0] as HashObject) : null), dstDetails);

                    BillInterFace bill = new BillInterFace();
                    bill.AllBuildBill(transferBill);
                });
            });
        }

        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            // Batch selection applies only while editing, on a row with a product whose batch-type
            // field is non-zero.
            if (BillModifyState == TBillModifyState.NoModify)
                return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.BatchType].szDataBaseName) == 0)
                return;
            int AOldRow = ARow;
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;
            // The stock query uses the header warehouse. When the grid has a warehouse column and
            // the row holds a warehouse, the row's warehouse is used instead.
            string key = this.Form.edtKType.Value.ToString();
            bool bExsitKtype = BillFunction.CheckKtypeColExists(AGrid);
            if (bExsitKtype)
                key = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? key : data.GetValue<string>("ktypeid");
            IHashObject pageParams = new HashObject();
            pageParams["style"] = TSelectPStyle.PTypeOrKType;
            pageParams["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.pTypeID].szDataBaseName);
            pageParams["ktypeid"] = key;
            pageParams["btypeid"] = "";
            pageParams["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ftypeID].szDataBaseName);
            pageParams["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.stypeID].szDataBaseName);
            pageParams["custom3"] = data.GetValue<string>("c3typeid", "");
            pageParams["custom4"] = data.GetValue<string>("c4typeid", "");
            pageParams["pstypeid"] = "";
            pageParams["vchtype"] = FBills.realvchtype;
            pageParams["billdate"] = this.billDateEdit.Text;
            pageParams["qty"] = data.GetValue<double>("baseqty", 0);
            StocksGoodsAction action = new StocksGoodsAction();
            action.PageParams = pageParams;
            action.Form.ShowModal();
            action.OnSelected += delegate(HiddenField result)
            {
                //拆分行数据
                HashObjectList r = (HashObjectList)result.Value;
                IHashObject oldData;
                Column column;
                ColumnChangeEventArgs e1;
                // A single chosen batch is written straight into the current row. The
                // base-quantity change is then recalculated against a clone taken after the write,
                // followed by the quantity, batch and date formulas. inputqty replaces the
                // quantity only when it is non-zero.
                if (r.Count == 1)
                {
                    //只有一条数据的时候直接附值给实体数据
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = r[0].GetValue<string>("ktypeid");
                        data["kusercode"] = r[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = r[0].GetValue<string>("ktypeid_kfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ftypeID].szDataBaseName))
                    {
                        data["ftypeid"] = r[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = r[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.stypeID].szDataBaseName))
                    {
                        data["stypeid"] = r[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = r[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.C3type].szDataBaseName))
                        data["c3typeid"] = r[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.C4type].szDataBaseName))
                        data["c4typeid"] = r[0].GetValue<string>("c4typeid");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.blockNo].szDataBaseName] = r[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = r[0].GetValue<string>("prodate");
                    SetProduceDate(AGrid, data);
                    if (Math.Abs(r[0].GetValue<double>("inputqty")) > 0.00001)
                        data[AGrid.CMVchNumbers[TBillColumnNumField.blockToQty].szDataBaseName] = r[0].GetValue<double>("inputqty");
                    AGrid.ModifySelectedRowData(data);
                    oldData = data.Clone();
                    column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.blockToQty].szDataBaseName);
                    e1 = new ColumnChangeEventArgs(data, ARow, column, data.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                    BillCalc.GridBaseQtyColumnChange(column, e1, -1, true, oldData);
                    if (Math.Abs(r[0].GetValue<double>("inputqty")) > 0.00001)
                        this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockToQty].szDataBaseName, AGrid.SelectedRowIndex, false);
                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockNo].szDataBaseName, AGrid.SelectedRowIndex, false);
                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    //多条数据拆分为多行写
                    for (int i = 0; i < r.Count; i++)
                    {
                        bool add = false;
                        // Each clone starts with dlyorder 0 so a row inserted later is saved as a
                        // new line.
                        IHashObject cloneData = data.Clone();
                        cloneData["dlyorder"] = 0;
                        IHashObject tmp = r[i];
                        TBillBlockNoInfo info = new TBillBlockNoInfo();
                        info.PtypeId = tmp.GetValue<string>("ptypeid", "");
                        info.KtypeId = tmp.GetValue<string>("ktypeid", "");
                        info.UserDefined01 = tmp.GetValue<string>("ftypeid", "");
                        info.UserDefined02 = tmp.GetValue<string>("stypeid", "");
                        info.UserDefined03 = tmp.GetValue<string>("c3typeid", "");
                        info.UserDefined04 = tmp.GetValue<string>("c4typeid", "");
                        for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                        {
                            IHashObject rd = AGrid.GetRowData(j);
                            if (rd == null)
                                continue;
                            string ptypid = rd.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.pTypeID].szDataBaseName, "");
                            string ktypeid = rd.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.wExit].szDataBaseName, "");
                            if (string.IsNullOrEmpty(ktypeid))
                                ktypeid = this.Form.edtKType.Value.ToString();
                            string blockno = rd.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.blockNo].szDataBaseName, "");
                            string prodate = rd.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, "");
                            string ftype = rd.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ftypeID].szDataBaseName, "");
                            string stype = rd.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.stypeID].szDataBaseName, "");
                            string c3type = rd.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.C3type].szDataBaseName, "");
                            string c4type = rd.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.C4type].szDataBaseName, "");
                            if (info.PtypeId.Equals(ptypid) && info.KtypeId.Equals(ktypeid)
                                && info.UserDefined01.Equals(ftype) && info.UserDefined02.Equals(stype) && info.UserDefined03.Equals(c3type) && info.UserDefined04.Equals(c4type) && tmp.GetValue<string>("blockno").Equals(blockno) && tmp.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(prodate) ? "" : prodate))
                            {
                                oldData = rd.Clone();
                                if (Math.Abs(tmp.GetValue<double>("inputqty")) > 0.00001)
                                    rd[AGrid.CMVchNumbers[TBillColumnNumField.blockToQty].szDataBaseName] = tmp.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(j, rd, true);
                                column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.blockToQty].szDataBaseName);
                                e1 = new ColumnChangeEventArgs(rd, j, column, rd.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange((Column)column, e1, j, true, oldData);
                                if (Math.Abs(tmp.GetValue<double>("inputqty")) > 0.00001)
                                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockToQty].szDataBaseName, j, false);
                                add = true;
                                // A match on the originally selected row counts as having used
                                // that row, so no later batch overwrites it.
                                if (j == selectRow)
                                    hasRefreshSelectRow = true;
                                break;
                            }
                        }
                        if (!add)
                        {
                            //行号>选中行后当作新增处理
                            if (!hasRefreshSelectRow)
                            {
                                IHashObject rInfo = AGrid.GetRowData(selectRow);
                                rInfo[AGrid.CMVchNumbers[TBillColumnNumField.blockNo].szDataBaseName] = tmp.GetValue<string>("blockno");
                                rInfo[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = tmp.GetValue<string>("prodate");
                                SetProduceDate(AGrid, rInfo);
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    rInfo["ktypeid"] = tmp.GetValue<string>("ktypeid");
                                    rInfo["kusercode"] = tmp.GetValue<string>("ktypeid_kusercode");
                                    rInfo["kfullname"] = tmp.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ftypeID].szDataBaseName))
                                {
                                    rInfo["ftypeid"] = tmp.GetValue<string>("ftypeid");
                                    rInfo["ct1fullname"] = tmp.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.stypeID].szDataBaseName))
                                {
                                    rInfo["stypeid"] = tmp.GetValue<string>("stypeid");
                                    rInfo["ct2fullname"] = tmp.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.C3type].szDataBaseName))
                                    rInfo["c3typeid"] = tmp.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.C4type].szDataBaseName))
                                    rInfo["c4typeid"] = tmp.GetValue<string>("c4typeid");
                                oldData = rInfo.Clone();
                                if (Math.Abs(tmp.GetValue<double>("inputqty")) > 0.00001)
                                    rInfo[AGrid.CMVchNumbers[TBillColumnNumField.blockToQty].szDataBaseName] = tmp.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(selectRow, rInfo, true);
                                column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.blockToQty].szDataBaseName);
                                e1 = new ColumnChangeEventArgs(rInfo, selectRow, column, rInfo.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange((Column)column, e1, selectRow, true, oldData);
                                if (Math.Abs(tmp.GetValue<double>("inputqty")) > 0.00001)
                                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockToQty].szDataBaseName, selectRow, false);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockNo].szDataBaseName, selectRow, false);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, selectRow, false);
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    cloneData["ktypeid"] = tmp.GetValue<string>("ktypeid");
                                    cloneData["kusercode"] = tmp.GetValue<string>("ktypeid_kusercode");
                                    cloneData["kfullname"] = tmp.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ftypeID].szDataBaseName))
                                {
                                    cloneData["ftypeid"] = tmp.GetValue<string>("ftypeid");
                                    cloneData["ct1fullname"] = tmp.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.stypeID].szDataBaseName))
                                {
                                    cloneData["stypeid"] = tmp.GetValue<string>("stypeid");
                                    cloneData["ct2fullname"] = tmp.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.C3type].szDataBaseName))
                                    cloneData["c3typeid"] = tmp.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.C4type].szDataBaseName))
                                    cloneData["c4typeid"] = tmp.GetValue<string>("c4typeid");
                                cloneData[AGrid.CMVchNumbers[TBillColumnNumField.blockNo].szDataBaseName] = tmp.GetValue<string>("blockno");
                                cloneData[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = tmp.GetValue<string>("prodate");
                                SetProduceDate(AGrid, cloneData);
                                // An inserted row gets usedtype 0 and a fresh Guid in its
                                // blockProType column, which sets it apart from the row it was
                                // cloned from.
                                cloneData[AGrid.CMVchNumbers[TBillColumnNumField.BillUsedType].szDataBaseName] = 0;
                                cloneData[AGrid.CMVchNumbers[TBillColumnNumField.blockProType].szDataBaseName] = System.Guid.NewGuid().ToString();
                                AGrid.InsertForceRowData(AOldRow, cloneData);
                                oldData = cloneData.Clone();
                                if (Math.Abs(tmp.GetValue<double>("inputqty")) > 0.00001)
                                    cloneData[AGrid.CMVchNumbers[TBillColumnNumField.blockToQty].szDataBaseName] = tmp.GetValue<double>("inputqty");
                                column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.blockToQty].szDataBaseName);
                                // The new row is treated as sitting at AOldRow + 1. AOldRow then
                                // advances so the next inserted batch follows it and the grid
                                // keeps the selection order.
                                e1 = new ColumnChangeEventArgs(cloneData, AOldRow + 1, column, cloneData.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, e1, AOldRow + 1, true, oldData);
                                if (Math.Abs(tmp.GetValue<double>("inputqty")) > 0.00001)
                                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockToQty].szDataBaseName, AOldRow + 1, false);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockNo].szDataBaseName, AOldRow + 1, false);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AOldRow + 1, false);
                                AOldRow = AOldRow + 1;
                            }
                        }
                    }
                }
                //选择下一个列
                if (ASelectNextCol)
                {
                    Column nextCol = this.BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (nextCol != null)
                        nextCol.Focus();
                }
                // Every selection, single or multiple, leaves the bill in Modify state.
                this.BillModifyState = TBillModifyState.Modify;
            };
        }

        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);
            // Switching units needs the bill in edit, a row with a product, a base unit name, and
            // at least one of the second or third unit names; otherwise a double-click does
            // nothing.
            if (BillModifyState == TBillModifyState.NoModify)
                return;
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            // The row is cloned before any change so the recalculation can compare old and new
            // values.
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                return;
            string unitname = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.blockUnit].szDataBaseName, "");
            string unitname2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.unitName2].szDataBaseName, "");
            string unitname3 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.UnitName3].szDataBaseName, "");
            if (unitname.Equals(String.Empty) || (unitname2.Equals(String.Empty) && unitname3.Equals(String.Empty)))
                return;
            IHashObject pageParams = new HashObject();
            pageParams["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            SelectUnitAction selectUnit = new SelectUnitAction();
            selectUnit.PageParams = pageParams;
            selectUnit.Form.ShowModal();
            selectUnit.OnSelected += delegate(IHashObject result)
            {
                //数量单位发生切换的时候发生，应该要重新计算相关数量和金额
                int unit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Unit].szDataBaseName, 1);
                int newUnit = result.GetValue<int>("unit", 1);
                if (unit != newUnit)
                {
                    ChangeUnit(rowData, oldData, unit, newUnit, result);
                }
            };
        }

        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            //切换过程中如果金额为0，避免单价计算为n/a
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName, 0)) < 0.0000001)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.blockToQty].szDataBaseName] = 0;
            }
            rowData["unit"] = newUnit;
            // The unit column change is recalculated against the clone taken before the switch.
            // AfterChangeUnit then adjusts the row, and the result is written back to the selected
            // row.
            BillCalc.GridUnitColumnChange(this.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Unit].szDataBaseName), null, -1, true, oldData);
            this.AfterChangeUnit(this.Form.MainGrid, rowData);
            this.Form.MainGrid.ModifySelectedRowData(rowData);
        }

        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Records the supplier before the selector can change it, trimmed, so DoBTypeSelected
            // can tell whether a new one was picked.
            string bType = this.Form.edtBType.Value.ToString().Trim();
            if (string.IsNullOrEmpty(bType))
                oldBTypeId = "";
            else
                oldBTypeId = bType;
        }

        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            DoDataChange(sender, e);
            string bTypeId = this.Form.edtBType.Value.ToString().Trim();
            // Choosing a different supplier forgets the source bill and deletes every
            // source-linked row (clearAll true) before the base reacts to the selection.
            if (!bTypeId.Equals(this.oldBTypeId))
            {
                this.BillSourceInfo.bsiVchCode = 0;
                this.BillSourceInfo.bsiVchtype = (int)VchType.UNKNOW;
                DeleteOrderVchRelation(true);
            }
            base.DoBTypeSelected(sender, e);
        }

        public override void DoFormLoading(object sender, EventArgs e)
        {
            //每个单据可能不一样
            FBills.vchtype = (int)VchType.INSTOCK;

            // The grid, serial grid and navigation controls are handed to the base before
            // base.DoFormLoading, which relies on them.
            billMainGrid = Form.MainGrid;
            MainSerialGrid = Form.SerialGrid;
            imgBtnMainSerialNo = Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject data = grid.GetRowData(nRow);
            // A row counts as empty when it has no data or no product id; the grid and
            // focus-column arguments do not change this rule.
            return data == null || string.IsNullOrEmpty(data.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField.pTypeID].szDataBaseName));
        }

        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill types listed in AllNoCalcVchTypes use the no-calculation row calculator; all
            // others use the normal one.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(this.FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        internal void DobtnEsTurnBackClick(object sender, EventArgs e)
        {
            // Refused with this message when the account set is not a formal one, as with the
            // forward turn.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行单据操作。");

            MessageBox.ConfirmOk(string.Format("你确定要把这张［{0}］估价退回？", this.Form.Title), () =>
            {
                // The server first checks whether the turn-back is allowed. A check error is split
                // into hard errors (msg1) and questions (msg2). Any other negative code shows
                // errMessage, and a non-negative code proceeds directly.
                this.Service.InStockTurnBackCheck(this.FBills.vchcode, delegate(IHashObject result)
                {
                    int retCode = result.GetValue<int>("retCode");
                    if (retCode == (int)TErrorCode.ecCheckError)
                    {
                        BillBatchMessageComm msg1 = new BillBatchMessageComm();
                        BillBatchMessageComm msg2 = new BillBatchMessageComm();
                        //区分提示方式和询问方式
                        this.FormatDBMsg(msg1, msg2, result.GetValue<IHashObject>("rethash"));
                        // Hard errors are shown and stop the turn-back. Questions are asked, and
                        // the turn-back runs only when the answer settles as mrNone.
                        if (msg1.HasMsg())
                        {
                            if (FBillChecker.ShowMsgModaless)
                                msg1.ShowErrorMsgModaless();
                            else
                                msg1.ShowErrorMsg();
                        }
                        else
                            if (msg2.HasMsg())
                            {
                                if (FBillChecker.ShowMsgModaless)
                                    msg2.ConfirmYesNoModaless();
                                else
                                    msg2.ConfirmYesNo();
                                msg2.OnSettled += delegate(TMessageResult confirmResult)
                                    {
                                        if (confirmResult == TMessageResult.mrNone)
                                        {
                                            DoTurnBack();
                                        }
                                    };
                            }
                    }
                    else if (retCode < 0)
                        MessageBox.Show(result.GetValue<string>("errMessage"));
                    else
                    {
                        DoTurnBack();
                    }
                });
            });
        }

        private void DoTurnBack()
        {
            // After a successful turn-back the bill is reloaded, and the success message with the
            // bill number is shown only when the reload returns bslOk.
            this.Service.InStockTurnBack(this.FBills.vchcode, delegate(string errMsg)
            {
                if (!string.IsNullOrEmpty(errMsg))
                    MessageBox.Show(errMsg);
                else
                    this.Load(delegate(TBillLoadState loadResult)
                    {
                        if (loadResult == TBillLoadState.bslOk)
                            MessageBox.Show(string.Format("［{0}］【{1}】估价退回成功。", this.Form.Title, this.Form.edtBillNumber.Text));
                    }, false);
            });
        }

        /// <summary>
        /// Explicit BillFillFuncs implementation that returns the base class's bill description.
        /// </summary>
        ClientCommonLibrary.Bills.Common.TBills BillFillFuncs.GetBills()
        {
            return base.GetBills();
        }
    }
}
