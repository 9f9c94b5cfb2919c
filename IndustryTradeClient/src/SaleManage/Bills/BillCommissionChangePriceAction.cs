/*
 * Drives one bill-entry screen: it loads the form layout, fixes the bill's vchtype, binds header
 * controls to bill-title slots, and turns buttons and grid menus on or off by bill state, modify
 * state and permissions. Server data comes in through LoadBillData, which fills the header editors
 * and the grid. It goes out through DisposeBillData, which rewrites each detail line to a rounded
 * plan price with zero quantities and tax, and then FormatBillXml, which adds state and timestamp.
 * isAutoBuild is shared state: LoadBillData sets it, ClearBillData clears it, SetButtonEnable
 * reads it. Batch numbers come from a modal picker whose handler fills the current row or adds
 * copies of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills;
using CommonClient.Selector;
using CommonServer.Selector.Proxy;
using CommonClient;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using IndustryTradeClient.SaleManage.Bills.BillSelector;

namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// 委托成本变价单
    /// </summary>
    public class BillCommissionChangePriceAction : BillParentAction<BillCommissionChangePriceForm, BillCommissionChangePriceServiceProxy>, ColumnSelectorPageParams, BillFillFuncs, IPrintSetReportName
    {
        //是否自动生成
        private bool isAutoBuild = false;

        #region======构造函数 ======
        /// <summary>
        /// Wraps a form that the caller has already created and hands it to the base.
        /// </summary>
        public BillCommissionChangePriceAction(BillCommissionChangePriceForm form)
            : base(form)
        {
        }
        public BillCommissionChangePriceAction()
            : base()
        {
        }
        #endregion======   构造函数结束 ======

        #region======CreateForm方法 ======
        /// <summary>
        /// Supplies the form from its GAML layout; the result is typed as
        /// BillCommissionChangePriceForm, so controls used throughout this class, such as MainGrid
        /// and edtOType, must exist in that layout.
        /// </summary>
        protected override BillCommissionChangePriceForm CreateForm()
        {
            return GamlReader.LoadForm<BillCommissionChangePriceForm>("SaleManage/Bills/BillCommissionChangePrice.gaml");
        }
        #endregion====CreateForm方法结束======

        #region======窗口加载 ======

        /// <summary>
        /// Runs setup in a fixed order: vchtype first, then the base setup, then the title, modify
        /// state, contract selector parameters and interface menu, and last ProcessBillOpenType,
        /// once all the state above is in place.
        /// </summary>
        public override void Initialize()
        {
            // vchtype must be set before base.Initialize, and the title below is looked up from
            // it. DoFormLoading sets it to 57 instead.
            FBills.vchtype = 32;
            //基础类
            base.Initialize();

            //加载标题
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            // The large title label repeats the window title, so it must be set after Title.
            Form.LbTitle.Text = Form.Title;
            // The label colour is stored in Tag as the int value of the enum, not as the enum
            // itself.
            Form.LbTitle.Tag = (int)TLabelWordColor.CL_Color_1;

            //变动单状态
            BillModifyState = TBillModifyState.bmsCreate;

            #region ======委托合同选择页面参数设置======
            // The contract selector is always opened with vchtype 57, whatever this bill's own
            // vchtype is.
            Form.edtOType.SelectorPageParams["vchtype"] = 57;
            // realvchtype is forwarded beside the fixed 57, so the selector receives both values.
            Form.edtOType.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            // A fresh options list is assigned, so any options set earlier on this editor are
            // replaced rather than extended.
            Form.edtOType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectCurState, BaseSelectOption.Detail, BaseSelectOption.ViewBill };

            #endregion ======委托合同选择页面参数设置结束======

            //创建接口
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);

            //处理打开方式
            ProcessBillOpenType();
        }
        #endregion======窗口加载 ======

        #region======页面窗体初始化 ======
        /// <summary>
        /// 清空单据数据
        /// </summary>
        protected override void ClearBillData()
        {
            // The flag is cleared before the base clears the rest, so a new bill started after
            // viewing an auto-built one is no longer locked against modification.
            isAutoBuild = false;
            base.ClearBillData();
        }

        /// <summary>
        /// 初始化票据数据类
        /// </summary>
        protected override void SetBillClass()
        {
            // The base classes are set up first, and the XML builder and checker are then replaced
            // with this bill's own types.
            base.SetBillClass();
            // The builder receives the current FBills.vchtype as an int value, so vchtype must
            // already be set when this runs; a later change to vchtype does not reach the builder.
            FBillXml = new CommonClient.Bills.BillsXml.SaleManage.BillCommissionChangePriceXml(FBills.vchtype);
            // The checker gets references to the bill definition and the form, not snapshots of
            // them.
            FBillChecker = new BillCheck.BillCommissionChangePriceChecker(FBills, Form);
        }

        /// <summary>
        /// 设置关联控件
        /// </summary>
        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // These base fields are pointed at this form's header controls; later methods read
            // billDateEdit.Text for selector and batch parameters, so they depend on this mapping.
            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }
        #endregion ======  页面窗体初始化  ======

        #region======按钮控制方法 ======
        /// <summary>
        /// 设置按钮可用性
        /// </summary>
        protected override void SetButtonEnable()
        {
            // The base enables its buttons first; each assignment below overrides the base result
            // for that control.
            base.SetButtonEnable();
            //保存
            Form.btnSave.IsEnabled = PowerDetail.Detail[FuncDetailPowers.add_modify] && (BillModifyState == TBillModifyState.bmsModify || BillModifyState == TBillModifyState.bmsNew && (BillState == TBillState.bsTempSave || BillState == TBillState.bsNoAudit || BillState == TBillState.bsAudited));
            // Because && binds tighter than ||, the save rule above reads as: permission
            // add_modify and either modify mode, or new mode with a temp-saved, unaudited or
            // audited bill. For example, a new bill in bsCancel state cannot be saved. The main
            // part of the save button follows the same result.
            Form.btnSave.MainBtnEnable = Form.btnSave.IsEnabled;

            // 作废 放弃
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.bmsNew || BillModifyState == TBillModifyState.bmsModify;

            // With auditing on, only unaudited or rejected bills in view mode can be modified.
            // With auditing off, audited or rejected bills can be, and audited ones only while
            // isEndPeriod is false.
            if (BillUseAuditing)
            {
                // Each of the next three assignments ANDs a new condition into the previous
                // result, so the value can only go from true to false.
                Form.btnModify.IsEnabled = (BillState == TBillState.bsNoAudit && PowerDetail.Detail[FuncDetailPowers.modify_audited_bill]) ||
                    (BillState == TBillState.bsTempSave && PowerDetail.Detail[FuncDetailPowers.modify_reject_bill]);
                // !btnCancel.IsEnabled stands for being neither in new nor in modify mode, since
                // Cancel was just enabled in exactly those two modes; a bill in end state can
                // never be modified.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled &&
                    (BillState == TBillState.bsNoAudit || BillState == TBillState.bsTempSave) && BillModifyState == TBillModifyState.bmsView;
                // The end-period check applies only to audited bills; other states ignore
                // isEndPeriod.
                if (BillState == TBillState.bsAudited)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && isEndPeriod == false;
            }
            else
            {
                // Worked case with auditing off: an audited bill in view mode, with
                // modify_audited_bill granted, not in end state and with isEndPeriod false, passes
                // every step and can be modified. The same bill in modify mode fails the view-mode
                // step.
                Form.btnModify.IsEnabled = ((BillState == TBillState.bsNoAudit || BillState == TBillState.bsAudited) && PowerDetail.Detail[FuncDetailPowers.modify_audited_bill]) ||
          (BillState == TBillState.bsTempSave && PowerDetail.Detail[FuncDetailPowers.modify_reject_bill]);
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled
                    && (PowerDetail.Detail[FuncDetailPowers.modify_audited_bill] || PowerDetail.Detail[FuncDetailPowers.modify_reject_bill]) && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled &&
                    (BillState == TBillState.bsAudited || BillState == TBillState.bsTempSave) && BillModifyState == TBillModifyState.bmsView;
                if (BillState == TBillState.bsAudited)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && isEndPeriod == false;
            }

            //删除
            Form.btnDelete.IsEnabled = (!Form.btnCancel.IsEnabled && BillState.In(TBillState.bsNoAudit, TBillState.bsTempSave, TBillState.bsAuditing, TBillState.bsAudited, TBillState.bsCancel)) && PowerDetail.Detail[FuncDetailPowers.delete_bill];

            //打印
            Form.btnPrint.IsEnabled = (PowerDetail.Detail[FuncDetailPowers.print] && BillModifyState != TBillModifyState.bmsCreate && BillModifyState != TBillModifyState.bmsNone && PowerDetail.Detail[FuncDetailPowers.print]);

            //查凭证
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.show_vch] && BillModifyState == TBillModifyState.bmsView &&
                (BillState == TBillState.bsAudited || BillState == TBillState.bsEndday || BillState == TBillState.bsLock || BillState == TBillState.bsTally || BillState == TBillState.bsSendBack);

            //审核
            if (BillUseAuditing)
            {
                // With auditing on, the button is always shown and enabled here; only its main
                // part and the menu entries depend on state.
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // Auditing is offered only in view mode, for a bill that is unaudited or partway
                // through auditing, and never once the bill is in end state.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.bmsView && (BillState == TBillState.bsNoAudit || BillState == TBillState.bsAuditing) && !FBills.isEndState;
                // The audit menu entry mirrors the main audit button.
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Un-audit needs a bill that is audited or still in auditing, in view mode and not
                // in end state.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.bmsView && (BillState == TBillState.bsAudited || BillState == TBillState.bsAuditing) && !FBills.isEndState;
                // Re-audit accepts unaudited, audited and in-auditing bills under the same
                // view-mode and end-state conditions.
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.bmsView && BillState.In(TBillState.bsNoAudit, TBillState.bsAudited, TBillState.bsAuditing) && !FBills.isEndState;
            }
            else
                Form.btnAuditing.IsVisible = false;

            // Last-year bills can never be modified or audited, and rejected bills cannot be
            // audited, un-audited or re-audited. These checks override the rules above.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            // These narrowings run whether or not auditing is on, so btnAuditing.IsEnabled is
            // cleared for last-year or rejected bills even while the button is hidden.
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;

            //自动生成的单据不允许修改
            if (isAutoBuild)
                Form.btnModify.IsEnabled = false;
        }

        /// <summary>
        /// Binds BillTitles slots to this form's header editors, so code that walks the title list
        /// by slot reaches the matching control.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            // The slot names do not describe their controls: SrvChgRate1 carries the contract
            // editor edtOType, and the slots from outPuts onward carry the sixteen custom editors.
            FBills.BillTitles[TBillTitleProperty.UserDefined01].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.UserDefined02].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.UserDefined03].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.UserDefined05].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.UserDefined06].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.UserDefined09].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.SrvChgRate1].Controls = Form.edtOType;
            // The sixteen custom editors are bound in the same slot order that SetBillTitle uses
            // for their labels; if one list changes and the other does not, an editor shows
            // another slot's caption.
            FBills.BillTitles[TBillTitleProperty.outPuts].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.int4s1].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.int4s2].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.int4s3].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.int4s4].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.number1].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.number2].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.number3].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.number4].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.dynamicrate].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.staticrate].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.int2s1].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.int2s2].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.int2s3].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.int2s4].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.int2s5].Controls = Form.edtUserDefined16;
        }  

        //设置按钮图片
        protected override void SetImageButton()
        {
            // The base runs first. The shared topImageBtnPanel then goes into userDefinedPanel
            // when that panel exists, and otherwise into the form's first image-button bar.
            base.SetImageButton();
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        /// <summary>
        /// 设置单据标题
        /// </summary>
        protected override void SetBillTitle()
        {
            // After the base titles are set, each custom editor takes its label from the
            // displayName of the slot it was bound to in IniSetControl.
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.outPuts].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.int4s1].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.int4s2].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.int4s3].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.int4s4].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.number1].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.number2].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.number3].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.number4].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.dynamicrate].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.staticrate].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.int2s1].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.int2s2].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.int2s3].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.int2s4].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.int2s5].displayName;
        }
        #endregion======按钮控制方法结束 ======

        #region========明细表格事件方法=========
        /// <summary>
        /// 明细表格右键菜单
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // The base is not called here. This method adds eight items in three groups, each
            // started by BeginGroup: goods, row editing, and column fill. Click handlers are
            // attached to new items every time the menu loads.
            MenuItem lPtypeMenu = new MenuItem();
            lPtypeMenu.Text = "存货";
            lPtypeMenu.Tag = TBillPopupItem.ipi_Ptype;
            lPtypeMenu.BeginGroup = true;
            lPtypeMenu.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(lPtypeMenu);

            lPtypeMenu = new MenuItem();
            lPtypeMenu.Text = "存货图片";
            // The picture item shares the ipi_Ptype tag with the goods item, so the loaded handler
            // treats both the same way.
            lPtypeMenu.Tag = TBillPopupItem.ipi_Ptype;
            lPtypeMenu.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(lPtypeMenu);

            lPtypeMenu = new MenuItem();
            lPtypeMenu.Text = "前插一行";
            lPtypeMenu.Tag = TBillPopupItem.ipi_AddOneRowUp;
            lPtypeMenu.BeginGroup = true;
            lPtypeMenu.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(lPtypeMenu);

            lPtypeMenu = new MenuItem();
            lPtypeMenu.Text = "后插一行";
            lPtypeMenu.Tag = TBillPopupItem.ipi_AddOneRowDown;
            lPtypeMenu.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(lPtypeMenu);

            lPtypeMenu = new MenuItem();
            lPtypeMenu.Text = "删除一行";
            lPtypeMenu.Tag = TBillPopupItem.ipi_DeleteOneRow;
            lPtypeMenu.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(lPtypeMenu);

            lPtypeMenu = new MenuItem();
            lPtypeMenu.Text = "整列填充";
            lPtypeMenu.BeginGroup = true;
            lPtypeMenu.Tag = TBillPopupItem.ipi_FillAllRow;
            lPtypeMenu.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(lPtypeMenu);

            lPtypeMenu = new MenuItem();
            lPtypeMenu.Text = "空白填充";
            lPtypeMenu.Tag = TBillPopupItem.ipi_FillEmptyRow;
            lPtypeMenu.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(lPtypeMenu);

            lPtypeMenu = new MenuItem();
            lPtypeMenu.Text = "整列清空";
            lPtypeMenu.Tag = TBillPopupItem.ipi_ClearAllRow;
            lPtypeMenu.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(lPtypeMenu);
        }

        /// <summary>
        /// 表格的右键菜单加载完毕后进行事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // Runs after the menu is built: the base adjusts items first, then this loop sets each
            // item's state by its TBillPopupItem tag.
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem lMenu in e.PopupMenu.Items)
            {
                // Items whose Tag is not a TBillPopupItem are left as the base set them.
                if (lMenu.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)lMenu.Tag)
                    {
                        // The goods, batch-confirm, view-vchtype and price temp-save cases break
                        // without changes, so those items keep the base's state.
                        case TBillPopupItem.ipi_Ptype:
                            break;
                        case TBillPopupItem.ipi_BatchComform:
                            break;
                        case TBillPopupItem.ipi_ViewVchtype:
                            break;

                        case TBillPopupItem.ipi_DynamicPriceTempSave:
                            break;
                        case TBillPopupItem.ipi_AddOneRowUp:
                        case TBillPopupItem.ipi_AddOneRowDown:
                        case TBillPopupItem.ipi_DeleteOneRow:
                            // Row insert and delete are disabled only in view mode; in every other
                            // modify state they are enabled, whatever the base set.
                            lMenu.IsEnabled = !(BillModifyState == TBillModifyState.bmsView);
                            break;
                        case TBillPopupItem.ipi_FillAllRow:
                        case TBillPopupItem.ipi_FillEmptyRow:
                        case TBillPopupItem.ipi_ClearAllRow:
                            // Visible and enabled are set first, so only the condition below can
                            // hide these three items.
                            lMenu.IsVisible = true;
                            lMenu.IsEnabled = true;
                            // The fill and clear items are hidden when the focused column is
                            // read-only, basic, or hidden-for-fill, or when the bill is only being
                            // viewed.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.bmsView || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) ||
                                 BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                lMenu.IsVisible = false;
                                lMenu.IsEnabled = false;
                            }

                            break;
                    }
                }
            }
        }
        #endregion=====基础资料表格事件方法结束=====

        #region ======数据加载方法 ======
        /// <summary>
        /// Fills the header editors and the grid from one server result: ndxData supplies the
        /// header row and details supplies the grid lines.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            // The base handles its part of the data first; the fields below then overwrite the
            // header controls.
            base.LoadBillData(billData);
            // Only the first row of ndxData is read as the bill header; an empty list throws here.
            IHashObject lMain = (billData.GetValue<IList>("ndxData"))[0] as HashObject;

            //单据日期
            Form.edtBillDate.Text = lMain.GetValue<string>("date");
            //单据号
            Form.edtBillNumber.Text = lMain.GetValue<string>("number");
            //往来单位
            Form.edtBType.Value = (string.IsNullOrEmpty(lMain.GetValue<string>("bfullname"))) ? "" : lMain.GetValue<string>("btypeid");
            // The partner, salesperson and project ids are kept only when a full name came with
            // them; an id with an empty name loads as an empty selection. The contract below
            // follows the same rule.
            Form.edtBType.Text = lMain.GetValue<string>("bfullname");
            //业务员
            Form.edtEType.Value = (string.IsNullOrEmpty(lMain.GetValue<string>("efullname"))) ? "" : lMain.GetValue<string>("etypeid");
            Form.edtEType.Text = lMain.GetValue<string>("efullname");
            //项目
            Form.edtDType.Value = (string.IsNullOrEmpty(lMain.GetValue<string>("dfullname"))) ? "" : lMain.GetValue<string>("projectid");
            Form.edtDType.Text = lMain.GetValue<string>("dfullname");
            //摘要
            Form.edtSummary.Text = lMain.GetValue<string>("summary");
            //自定义
            LoadUserDefineData(lMain);

            //委托合同
            Form.edtOType.Value = (string.IsNullOrEmpty(lMain.GetValue<string>("ofullname"))) ? "" : lMain.GetValue<string>("otypeid");
            Form.edtOType.Text = lMain.GetValue<string>("ofullname");
            // The contract tag holds difatype, or "0" when there is no contract; DisposeBillData
            // turns it into an int when saving.
            Form.edtOType.Tag = (string.IsNullOrEmpty(lMain.GetValue<string>("ofullname"))) ? "0" : lMain.GetValue<string>("difatype");
            // inputno is held on FBills so that DisposeBillData can send it back on later saves.
            FBills.inputno = lMain.GetValue<string>("inputno");

            // BillOldBillInfo keeps the loaded date, number, input name and timestamp;
            // FormatBillXml later sends obTimeStamp with saves that are not temporary.
            BillOldBillInfo.obDate = lMain.GetValue<string>("date");
            BillOldBillInfo.obNumber = lMain.GetValue<string>("number");
            BillOldBillInfo.obInputName = lMain.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = lMain.GetValue<int>("timestamp");

            // Auto-built bills can never be modified; SetButtonEnable reads this flag.
            isAutoBuild = lMain.GetValue<int>("isautobuild") == 1;

            // The audit level from the header row is stored before the bill state is set.
            AuditLeveal = lMain.GetValue<int>("auditleveal");
            // The bill state is set from draft before the details load, and AfterLoadBill gets the
            // same draft value last.
            ReSetBillState(lMain.GetValue<int>("draft"));

            //明细数据
            IList ndxDetail = billData.GetValue<IList>("details");
            // The detail list is handed to the XML builder before the grid is refreshed with it.
            FBillXml.SetBackDetailData(new IList[] { ndxDetail });
            // The grid shows the same list object that was handed to the XML builder.
            Form.MainGrid.Refresh(ndxDetail);

            // AfterLoadBill runs only once the header, the state and the grid are all filled.
            AfterLoadBill(lMain.GetValue<int>("draft"));
        }
        #endregion ======   数据加载方法 ======

        #region ======数据提交方法 ======
        /// <summary>
        /// 格式化XML文件
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            // The base formats first. State and timestamp are then set on the builder, and
            // FormatAllXml runs last so that it sees them.
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            // A temporary save sends timestamp 0. Every other state sends the timestamp read when
            // the bill was loaded, so the server can compare it against its own copy.
            if (BillState != TBillState.bsTempSave)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;

            // The serial info is computed from ABillData at call time and passed along with the
            // process type and the data.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));

        }

        /// <summary>
        /// Turns the grid data into what is sent on save: the base builds the bill, then header
        /// fields are set and every detail line is rewritten in place.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData lBilldata = base.DisposeBillData(billData);
            // The period is always the month of the bill date, from 1 to 12, whatever the
            // accounting period setup.
            lBilldata.period = lBilldata.billdate.Month;
            // A bill that is new, has had its audit cancelled, or is temp-saved does not send the
            // stored inputno, so the value loaded from the server is reused only for other states.
            if (BillState != TBillState.bsNew &&
                BillState != TBillState.bsCancelAudit && BillState != TBillState.bsTempSave)
                lBilldata.inputno = FBills.inputno;            
            // The total is the base SumTotal at the moment of saving.
            lBilldata.total = base.SumTotal;
            // attach and appoint are always sent as 1 for this bill.
            lBilldata.attach = 1;

            lBilldata.appoint = 1;


            // The contract type and id are sent only when a contract is chosen; with no contract,
            // difatype and atypeid are left as the base set them.
            if (!Form.edtOType.Value.ToString().Equals(string.Empty))
            {
                // The tag holds difatype as it was loaded; AppUtils.ToInt32 turns it into the int
                // the bill expects.
                lBilldata.difatype = AppUtils.ToInt32(Form.edtOType.Tag);
                // The contract id is sent as atypeid.
                lBilldata.atypeid = Form.edtOType.Value.ToString();
            }

            // Lines are numbered from 1 in grid order into custom5, so deleting or reordering rows
            // renumbers them on every save.
            int lno = 0;
            // The changes below are made in place on the detail objects of the incoming billData.
            foreach (BillDetail details in billData.Details)
            {
                // lno counts from 1, so for three rows custom5 becomes "1", "2" and "3".
                ++lno;
                details.custom5 = lno.ToString();
                // The grid prices are copied before price, discountprice and taxprice are
                // overwritten below, so the values the user saw are kept alongside the stored
                // ones.
                details.gridprice = details.price;
                details.griddiscountprice = details.discountprice;
                details.gridtaxprice = details.taxprice;
                if (BillState == TBillState.bsTempSave)
                    details.dlyorder = 0;
                // Every line carries the header partner id, so no line can name a different
                // partner.
                details.btypeid = lBilldata.btypeid;
                // usedtype, pdetail and groupId are written as fixed values on every line.
                details.usedtype = 1;
                details.pdetail = 2;
                details.groupId = 0;
                // A unit rate of 0 is stored as 1, so the line is never saved with a zero rate.
                details.unitrate1 = (details.unitrate1 == 0) ? 1 : details.unitrate1;
                // This document keeps no price of its own: the line price is taken from planprice
                // and then rounded below, with the rounding rule chosen by vchtype.
                details.price = details.planprice;
                // discountprice is also set to planprice here, before either is rounded; taxprice
                // is set only in the rounding step below.
                details.discountprice = details.planprice;
                //数量置零
                details.qty = 0;
                // All three quantities are zeroed, so saved lines carry no quantity.
                details.fzqty = 0;
                details.toqty = 0;
                //总价取含税成本总价
                details.total = Func.ToTotal(details.total);
                //折扣率
                details.discount = 1;
                //含税/折扣金额
                details.discounttotal = details.total;
                //税率
                details.tax = 0;
                // With tax at 0 and discount at 1, discounttotal and tax_total both equal the
                // rounded total.
                details.taxtotal = 0;
                //计算含税金额
                details.tax_total = details.total;
                //金额、总价、含税成本总价、含税开票总价、核算总价
                details.costtotal = Func.ToTotal(details.costtotal) ;
                // Each of these totals is rounded by Func.ToTotal, and the three numeric free
                // fields by Func.ToNumFreeDom.
                details.invoicetotal = Func.ToTotal(details.invoicetotal);
                details.vchtotal = Func.ToTotal(details.vchtotal);
                details.gatheringtotal =Func.ToTotal(details.gatheringtotal);
                details.freedom14 = Func.ToNumFreeDom(details.freedom14);
                details.freedom15 = Func.ToNumFreeDom(details.freedom15);
                details.freedom16 = Func.ToNumFreeDom(details.freedom16);

                // Vchtypes listed in DynamicPriceBitVchtypes round the price with the tax-price
                // rule, and all others with the plain price rule; either way discountprice and
                // taxprice end up equal to price.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    // Example: planprice was copied into price above and is rounded here, and
                    // discountprice and taxprice receive the rounded value; planprice itself stays
                    // unrounded.
                    details.price = Func.ToTaxPrice(details.price);
                    details.discountprice = details.price;
                    details.taxprice = details.price;
                }
                else
                {
                    details.price = Func.ToPrice(details.price);
                    details.discountprice = details.price;
                    details.taxprice = details.price;
                }
            }
            // The returned object is the one the base built, now carrying the header changes made
            // here.
            return lBilldata;
        }

        #endregion ======   数据提交方法 ======

        #region ======明细表格事件方法======
        /// <summary>
        /// 初始化存货参照
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // The base sets up the goods selector column first.
            base.DoMainGridPtypeSelectorColumnInit(sender, e);

            // Built only for its side effect on the selector column; the instance is not kept.
            BillCommissionChangePriceColumnSelector lSelector = new BillCommissionChangePriceColumnSelector(((sender as SelectorColumn).OwningGrid) as CMXWGrid, FBills, Form);

            //选择存货列的设置
            lSelector.DoPtypColumnSelected(sender);
        }

        /// <summary>
        /// Rebuilds the goods selector's parameters each time its button is clicked, so the options
        /// match the current row.
        /// </summary>
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            //重新设置选择页面
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // sender must be a SelectorColumn; otherwise column is null and the DataField check
            // throws.
            SelectorColumn column = sender as SelectorColumn;
            // Goods columns on an empty row get search and browse options, while rows that already
            // have goods keep the current state only; barcode and platform SKU are always added.
            // Every column gets batch selection.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                // A null selected row is treated like a row without goods.
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.CSPTW, BaseSelectOption.SelectCurState, BaseSelectOption.PSearch };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectCurState };
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.Barcode);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.PlatFormSKU);
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectCurState };
            (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.BatchSelect);
            // vchtype is sent alongside realvchtype, so the selector receives both.
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The header partner's id is passed as btypeid.
            column.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            // The filter is sent only when the user typed in the editor; otherwise the selector
            // opens unfiltered.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            // The date is sent under both the "billDate" and "billdate" keys, with the same text.
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        /// <summary>
        /// After the base handler, every edit attempt goes through ColumnCanModify, and a false
        /// result cancels the edit.
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid lGrid = (XWGrid)sender;
            String lDataField = e.Column.DataField;
            IHashObject lRowData = e.RowData as IHashObject;
            if (!ColumnCanModify(e.Column, e.RowIndex, lRowData))
                e.Cancel = true;
        }

        /// <summary>
        /// 单元格是否可以修改
        /// </summary>
        /// <param name="Column"></param>
        /// <param name="RowIndex"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // The base can refuse first; this override only adds further locks and never unlocks a
            // column the base refused.
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            string lfieldName = column.DataField;
            // Every column other than the goods code and name is locked until the row has a
            // ptypeid.
            if (lfieldName != "pusercode" && lfieldName != "pfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }
            // The two assisted-quantity columns are found by their database names in
            // BillMainFields and checked by BillFunction against the grid and the row.
            if (lfieldName.Equals(FBills.BillMainFields[TBillColumnNumField.BigQtyUnitRateTemp].szDataBaseName))
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                    return false;
            if (lfieldName.Equals(FBills.BillMainFields[TBillColumnNumField.SmallQtyUnitRateTemp].szDataBaseName))
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                    return false;

            // A null row skips this check, but a null row only gets this far on pusercode or
            // pfullname, because every other column has already returned false for it. A missing
            // usedtype reads as 0 and locks blockno and ftypeid.
            if ((lfieldName.Equals(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName) || lfieldName.Equals(FBills.BillMainFields[TBillColumnNumField.ftypeid].szDataBaseName))
                && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.usedtype].szDataBaseName, 0) != 3)
                return false;

            // These columns can be edited only when the row's matching flag is non-zero; a missing
            // flag reads as 0, which keeps the column locked.
            if (lfieldName.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.ct1flag].szDataBaseName, 0) == 0)
                return false;
            if (lfieldName.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.ct2flag].szDataBaseName, 0) == 0)
                return false;
            if (lfieldName.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.int7c3flag].szDataBaseName, 0) == 0)
                return false;
            if (lfieldName.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.int7c4flag].szDataBaseName, 0) == 0)
                return false;


            // Any column not stopped by a check above is editable.
            return true;
        }
        /// <summary>
        /// Reacts to a change in a selector column by clearing related data when the user empties a
        /// goods or category cell.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // The flag is consumed once: the change that follows a selector pick is skipped and
            // the flag is reset.
            if (isSelector)
            {
                // Resetting isSelector here means only the one change that follows it is skipped.
                isSelector = false;
                return;
            }
            // sender is expected to be a SelectorColumn whose owning grid is an XWGrid.
            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = (column.OwningGrid) as XWGrid;
            switch (column.DataField)
            {
                case "pusercode":
                case "pfullname":
                    // Clearing the goods code or name on a row that has goods clears the whole
                    // row, since null is passed as the new row data.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        // Example: on a row with goods, clearing pfullname to empty calls
                        // ModifySelectedRowData(null). A row without a ptypeid is left alone.
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "ct1fullname":
                    // Clearing ct1fullname also clears ftypeid, so the id and the name never
                    // disagree. The ct2 case below does the same for stypeid.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            // The selected row object is edited and handed back, so the grid gets
                            // a single update with both fields cleared.
                            IHashObject lHash = grid.SelectedRowData;
                            lHash["ftypeid"] = "";
                            lHash["ct1fullname"] = "";
                            grid.ModifySelectedRowData(lHash);
                        }
                    }
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject lHash = grid.SelectedRowData;
                            lHash["stypeid"] = "";
                            lHash["ct2fullname"] = "";
                            grid.ModifySelectedRowData(lHash);
                        }
                    }
                    break;
            }
        }


        #endregion ======明细表格事件方法结束=====

        #region ======批号功能 ======

        //批号功能
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            // The base batch handling runs first; this override does nothing more in view mode,
            // for rows without goods, or for goods that fail the batch test below.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            if (BillModifyState == TBillModifyState.bmsView)
                return;
            if ((data == null) || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return;
            // Batches are offered only for goods that use batch numbers and whose usedtype is 3;
            // ColumnCanModify applies the same usedtype rule to the blockno and ftypeid columns.
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.isblockno].szDataBaseName) == 0 ||
                data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.usedtype].szDataBaseName) != 3)
                return;

            #region======选择批号界面设置======
            // AOldRow moves down as rows are inserted, while selectRow stays fixed at the starting
            // row.
            int AOldRow = ARow;
            int selectRow = AOldRow;//选择批号时行
            // hasRefreshSelectRow records whether the starting row has already received a batch.
            bool hasRefreshSelectRow = false;
            IHashObject ASelectBlockParms = new HashObject();
            // Only style, ptypeid, vchtype and date carry real filters; the other keys are sent
            // empty, and stock quantity display is turned off.
            ASelectBlockParms["style"] = TSelectPStyle.psSaleBuyPlanPriceAdjust;
            ASelectBlockParms["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName);
            ASelectBlockParms["ktypeid"] = "";
            ASelectBlockParms["btypeid"] = "";
            ASelectBlockParms["custom1"] = "";
            ASelectBlockParms["custom2"] = "";
            ASelectBlockParms["custom3"] = "";
            ASelectBlockParms["custom4"] = "";
            ASelectBlockParms["pstypeid"] = "";
            ASelectBlockParms["ShowInputQty"] = false;//是否显示同单据库存信息
            // The picker gets realvchtype, not vchtype.
            ASelectBlockParms["vchtype"] = FBills.realvchtype;
            ASelectBlockParms["billdate"] = billDateEdit.Text;
            CommissionGoodsAction action = new CommissionGoodsAction();
            action.PageParams = ASelectBlockParms;
            // The handler below is attached to action and captures data, AGrid, the row variables
            // and the flag declared above, so it works on them whenever the selection arrives.
            action.Form.ShowModal();

            // With one batch chosen, the current row is updated in place. With several, a batch
            // already on another row of the same goods refreshes that row; the first new batch
            // goes into the row the selection started from, and each later one is inserted as a
            // copy of that row.
            action.OnSelected += delegate(HiddenField result)
            {
                // An empty list takes the multi-batch branch, whose loop does nothing, yet the
                // bill is still marked as modified at the end.
                HashObjectList list = result.Value as HashObjectList;
                if (list.Count == 1)
                {
                    // Each optional category pair is written only when the grid defines that
                    // column, which shows as a non-empty database name.
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct1].szDataBaseName))
                    {
                        data["ftypeid"] = list[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = list[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct2].szDataBaseName))
                    {
                        data["stypeid"] = list[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = list[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.int7c3].szDataBaseName))
                        data["c3typeid"] = list[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.int7c4].szDataBaseName))
                        data["c4typeid"] = list[0].GetValue<string>("c4typeid");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = list[0].GetValue<string>("blockno");
                    // For a single batch, the captured row object is written back to the selected
                    // row, and formulas are recalculated from the blockno column.
                    AGrid.ModifySelectedRowData(data);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    // Each later batch is inserted just below the previous insert, because AOldRow
                    // moves down by one every time. For example, starting at row 2, the inserts
                    // are recalculated at rows 3, 4, and so on.
                    for (int i = 0; i < list.Count; i++)
                    {
                        bool ahasCheckSameBatch = false;//已经存在选择的批号结果
                        // A fresh copy of the starting row's data is made for each batch, so
                        // inserted rows do not share one object.
                        IHashObject newRowData = data.Clone();
                        // A copied row gets dlyorder 0 so it does not carry the original line's
                        // dlyorder.
                        newRowData["dlyorder"] = 0;
                        IHashObject batchResult = list[i];
                        TBillBlockNoInfo blockNoInfo = new TBillBlockNoInfo();
                        blockNoInfo.PtypeId = batchResult.GetValue<string>("ptypeid", "");
                        blockNoInfo.UserDefined01 = "";
                        blockNoInfo.UserDefined02 = "";
                        blockNoInfo.UserDefined03 = "";
                        blockNoInfo.UserDefined04 = "";
                        // The whole grid is scanned for a row with the same goods and batch; the
                        // first match ends the scan.
                        for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                        {
                            IHashObject rowData = AGrid.GetRowData(j);
                            if (rowData == null)
                                continue;
                            string Ptypeid = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName, "");
                            string Blockno = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, "");
                            if (blockNoInfo.PtypeId.Equals(Ptypeid) && batchResult.GetValue<string>("blockno").Equals(Blockno))
                            {
                                // A matching row is written back with its own data, which
                                // refreshes it without changing its values.
                                AGrid.ModifyRowData(j, rowData, true);
                                ahasCheckSameBatch = true;
                                // If the duplicate is the starting row itself, that row counts as
                                // used, so no later batch overwrites it.
                                if (j == selectRow)
                                    hasRefreshSelectRow = true;
                                break;
                            }
                        }
                        if (!ahasCheckSameBatch)
                        {
                            if (!hasRefreshSelectRow)
                            {
                                // Worked case: batches A, B and C, none of them on the grid,
                                // starting at row 2. A overwrites row 2 and sets
                                // hasRefreshSelectRow; B and C are then inserted as copies.
                                IHashObject ls_datarow = AGrid.GetRowData(selectRow);
                                ls_datarow[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = batchResult.GetValue<string>("blockno");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct1].szDataBaseName))
                                {
                                    ls_datarow["ftypeid"] = batchResult.GetValue<string>("ftypeid");
                                    ls_datarow["ct1fullname"] = batchResult.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct2].szDataBaseName))
                                {
                                    ls_datarow["stypeid"] = batchResult.GetValue<string>("stypeid");
                                    ls_datarow["ct2fullname"] = batchResult.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.int7c3].szDataBaseName))
                                    ls_datarow["c3typeid"] = batchResult.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.int7c4].szDataBaseName))
                                    ls_datarow["c4typeid"] = batchResult.GetValue<string>("c4typeid");
                                // The starting row is written and recalculated at selectRow, not
                                // at the moving AOldRow.
                                AGrid.ModifyRowData(selectRow, ls_datarow, true);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, selectRow, false);
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct1].szDataBaseName))
                                {
                                    newRowData["ftypeid"] = batchResult.GetValue<string>("ftypeid");
                                    newRowData["ct1fullname"] = batchResult.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct2].szDataBaseName))
                                {
                                    newRowData["stypeid"] = batchResult.GetValue<string>("stypeid");
                                    newRowData["ct2fullname"] = batchResult.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.int7c3].szDataBaseName))
                                    newRowData["c3typeid"] = batchResult.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.int7c4].szDataBaseName))
                                    newRowData["c4typeid"] = batchResult.GetValue<string>("c4typeid");
                                newRowData[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = batchResult.GetValue<string>("blockno");
                                // InsertForceRowData places the copy at AOldRow, and formulas are
                                // then run on row AOldRow + 1.
                                AGrid.InsertForceRowData(AOldRow, newRowData);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AOldRow + 1, false);
                                AOldRow += 1;
                            }
                        }
                    }
                }

                if (ASelectNextCol)
                {
                    // When ASelectNextCol is set, focus moves to the next editable column after
                    // the batch column; a null result leaves focus where it is.
                    Column lCol = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (lCol != null)
                        lCol.Focus();
                }
                // Picking batches always marks the bill as modified, even if every chosen batch
                // was already on the grid.
                BillModifyState = TBillModifyState.bmsModify;
            };
            #endregion======设置结束======
        }
        #endregion ======   委托成本变价单批号功能 ======

        #region ======列表选择页面参数设置======

        /// <summary>
        /// Supplies selector parameters for a selector column of this grid; when the column already
        /// has a SelectorPageParams object, that object is reused and changed in place.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject parameters = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            // Goods columns get the same options as in DoMainGridPtypeColumnButtonClick, but this
            // path adds no BatchSelect option and no date, partner or realvchtype.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    parameters["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.CSPTW, BaseSelectOption.SelectCurState, BaseSelectOption.PSearch };
                else
                    parameters["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectCurState };
                (parameters["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.Barcode);
                (parameters["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.PlatFormSKU);
            }
            else
                parameters["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectCurState };
            parameters["vchtype"] = FBills.vchtype;
            // Typed text becomes the filter only when the editor reports a change.
            parameters["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return parameters;
        }

        #endregion  ===============================

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The form-loading vchtype is 57, which Initialize later replaces with its own value.
            FBills.vchtype = 57;
            // The grid reference is in place before base.DoFormLoading runs.
            billMainGrid = Form.MainGrid;
            base.DoFormLoading(sender, e);
        }

        #region ======打印调用方法======
        /// <summary>
        /// 设置打印报表名称--作为备用可以进行自定义名称
        /// </summary>
        /// <param name="action"></param>
        public void SetReportName(CMReportAction action)
        {
            // The printed report name is fixed and does not change with vchtype.
            action.CMReportName = "委托成本调价单";
        }
        #endregion ======   打印调用方法结束 ======

        /// <summary>
        /// 判断指定行是否空行
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="grid"></param>
        /// <param name="checkFocusColumn"></param>
        /// <returns></returns>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // GetRowData may give null for the index, and a null row counts as empty.
            IHashObject data = grid.GetRowData(nRow);
            // A row counts as empty when it has no ptypeid, whatever else it holds;
            // checkFocusColumn is not used.
            return data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName));
        }

        /// <summary>
        /// Recalculates one row through BillNotCalcGridCalc.CalcBillRow, passing the row index, the
        /// changed column, the event and the old data straight through.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            BillNotCalcGridCalc.CalcBillRow(nRow, column, e,oldData);
        }
    }
}
