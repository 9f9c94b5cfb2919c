/*
 * Drives the sale-offer bill form on top of the generic bill action base. It picks this bill
 * type's XML builder and checker, links the base class's shared control fields and bill title
 * entries to this form's editors, and turns buttons and menus on or off from the modify state, the
 * bill state, the auditing switch and the user's detail powers. Loaded server data goes into the
 * header editors and the grid. When saving, DisposeBillData rewrites each grid row into the
 * quantities, prices and totals that FormatBillXml sends. The row menu, selector parameters, unit
 * switching, the price-formula dialog, order generation and stop/resume all act on the selected
 * MainGrid row and the shared FBills, BillOldBillInfo and BillState values. Initialize and
 * DoFormLoading each set FBills.vchtype before calling their base method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.SaleManage;
using CommonClient.Selector;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.SaleManage.BusinessManage;
using IndustryTradeClient.SaleManage.Bills.BillSelector;
using IndustryTradeClient.SaleManage.Bills.BillCheck;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using IndustryTradeServer.SaleManage.Bills.Proxy;

namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// 报价单
    /// </summary>
    public class BillSaleOfferAction : BillParentAction<BillSaleOfferForm, BillSaleOfferServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // The bill type is assigned before base.Initialize runs, so anything the base setup
            // reads from FBills.vchtype sees the sale-offer type. The title lookup two lines below
            // depends on the same value.
            FBills.vchtype = TVchType.BillSaleOffer;
            base.Initialize();
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            // The title label's Tag carries a TLabelWordColor value rather than text. Here it
            // marks the label for blue wording.
            Form.LbTitle.Tag = TLabelWordColor.BLUE;
            // The action starts in STATE_ORIGINAL. SetButtonEnable disables printing in this state
            // and in STATE_NULL, so nothing can be printed until a bill is loaded or created.
            BillModifyState = TBillModifyState.STATE_ORIGINAL;
            Form.edtClostDate.MinValue = new DateTime(1989, 12, 30);
            //创建通用菜单
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);

            // Runs last, after the common interface menu exists, so whatever the open-type
            // handling triggers can use that menu.
            ProcessBillOpenType();
        }

        /// <summary>
        /// 清空单据数据
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();
        }

        /// <summary>
        /// 设置单据特定类
        /// </summary>
        protected override void SetBillClass()
        {
            // The base sets up its defaults first, and this override then replaces the XML builder
            // and checker with sale-offer versions. The builder is created from FBills.vchtype, so
            // the type must already be set, as Initialize and DoFormLoading ensure. The checker
            // takes FBills and Form, so both must exist at this point.
            base.SetBillClass();
            FBillXml = new BillSaleOfferXml(FBills.vchtype);
            FBillChecker = new BillSaleOfferChecker(FBills, Form);
        }

        /// <summary>
        /// 设置控件关系
        /// </summary>
        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // These assignments point the base class's shared fields at this form's controls. Base
            // logic that fills the bill number, date, audit image, auditor or print count then
            // drives these editors.
            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }

        ///<summary>
        ///设置按钮的可用性
        ///</summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // The first pass at Save: it is allowed while modifying, or while in the new-bill
            // modify state with the bill new, draft or audited. The SAVE power is applied near the
            // end of the method, so this value is not final yet.
            Form.btnSave.MainBtnEnable = (BillModifyState == TBillModifyState.STATE_MODIFY ||
                                          (BillModifyState == TBillModifyState.STATE_NEW_BILL &&
                                           (BillState == TBillState.BILL_NEW ||
                                            BillState == TBillState.BILL_DRAFT ||
                                            BillState == TBillState.BILL_AUDITED)));
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            // Cancel is available only while a bill is being entered or changed. Modify and Delete
            // below both require Cancel to be off, so neither is offered during editing.
            Form.btnCancel.IsEnabled = (BillModifyState == TBillModifyState.STATE_NEW_BILL ||
                                        BillModifyState == TBillModifyState.STATE_MODIFY);
            // The two branches differ in which bill state counts as editable. With auditing on,
            // Modify works on draft or new bills. With auditing off, it works on audited or new
            // bills, and audited bills need the EDIT_AUDIT_BILL power.
            if (BillUseAuditing)
            {
                // With auditing on, save-to-draft follows the save menu, and it is also allowed
                // outright in any listed state, including draft-audit, end and finished.
                Form.meSaveToDraft.IsEnabled = (Form.meSaveBill.IsEnabled || BillState.In(TBillState.BILL_NEW, TBillState.BILL_AUDITED, TBillState.BILL_DRAFT_AUDIT, TBillState.BILL_DRAFT, TBillState.BILL_END, TBillState.BILL_FINISHED));
                // Modify is narrowed in three passes: first state plus edit power, then not
                // editing and not in end state, then the allowed states while viewing. Example: a
                // draft bill, a user with EDIT_AUDIT_BILL, cancel off, not in end state, modify
                // state STATE_LOOK_VARIABILITY gives true through all three passes.
                Form.btnModify.IsEnabled = ((BillState == TBillState.BILL_DRAFT && PowerDetail.Detail[FuncDetailPowers.EDIT_AUDIT_BILL]) ||
                                            (BillState == TBillState.BILL_NEW && PowerDetail.Detail[FuncDetailPowers.EDIT_NO_AUDIT_BILL]));
                Form.btnModify.IsEnabled = Form.btnCancel.IsEnabled == false && Form.btnModify.IsEnabled && (FBills.isEndState == false);
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.BILL_DRAFT || BillState == TBillState.BILL_NEW) && BillModifyState == TBillModifyState.STATE_LOOK_VARIABILITY;
            }
            else
            {
                // With auditing off, a draft-audit bill gets save-to-draft only from the state
                // list, and that list excludes draft-audit. The save-menu path is blocked for that
                // state too, so such a bill never gets it here.
                Form.meSaveToDraft.IsEnabled = ((Form.meSaveBill.IsEnabled && BillState != TBillState.BILL_DRAFT_AUDIT) || BillState.In(TBillState.BILL_NEW, TBillState.BILL_AUDITED, TBillState.BILL_END, TBillState.BILL_FINISHED));
                // Draft or audited bills need EDIT_AUDIT_BILL, and new bills need
                // EDIT_NO_AUDIT_BILL. The next two passes then require cancel off, at least one
                // edit power, no end state, an audited or new bill, and the viewing state.
                Form.btnModify.IsEnabled = ((BillState == TBillState.BILL_DRAFT || BillState == TBillState.BILL_AUDITED) && PowerDetail.Detail[FuncDetailPowers.EDIT_AUDIT_BILL]) ||
                                              (BillState == TBillState.BILL_NEW && PowerDetail.Detail[FuncDetailPowers.EDIT_NO_AUDIT_BILL]);
                Form.btnModify.IsEnabled = Form.btnCancel.IsEnabled == false && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.EDIT_AUDIT_BILL] || PowerDetail.Detail[FuncDetailPowers.EDIT_NO_AUDIT_BILL]) && (FBills.isEndState == false);
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.BILL_AUDITED || BillState == TBillState.BILL_NEW) && BillModifyState == TBillModifyState.STATE_LOOK_VARIABILITY;
            }

            // The SAVE power is applied last, so Save needs both the state rules above and this
            // permission. The save menu item is then re-synced to the final button value.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.SAVE];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            // Delete needs no edit in progress (Cancel off), a bill in one of the listed states,
            // and the DELETE power. Finished bills are not in the list, so they cannot be deleted
            // here.
            Form.btnDelete.IsEnabled = Form.btnCancel.IsEnabled == false && BillState.In(TBillState.BILL_DRAFT, TBillState.BILL_NEW, TBillState.BILL_DRAFT_AUDIT, TBillState.BILL_AUDITED, TBillState.BILL_END) && PowerDetail.Detail[FuncDetailPowers.DELETE];
            // Printing needs the PRINT power and a bill that has been loaded or started.
            // STATE_ORIGINAL and STATE_NULL both block it.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.PRINT] && BillModifyState != TBillModifyState.STATE_ORIGINAL && BillModifyState != TBillModifyState.STATE_NULL && PowerDetail.Detail[FuncDetailPowers.PRINT];

            // The price-formula menu needs the FORMULA_SETTING detail limit and a state other than
            // read-only viewing. This matches the guards in DobtnOfferCastClick and
            // DoMainGridPriceDblClick.
            Form.meOfferCast.IsEnabled = BillModifyState != TBillModifyState.STATE_LOOK_VARIABILITY && CheckDetailLimit(FuncDetailPowers.FORMULA_SETTING);

            // Building a downstream order is offered only for an audited bill that is being
            // viewed, not edited.
            Form.btnBuildBill.IsEnabled = BillState == TBillState.BILL_AUDITED && BillModifyState == TBillModifyState.STATE_LOOK_VARIABILITY && BillState == TBillState.BILL_AUDITED;

            // The stop/resume menu is one item for both actions. It is enabled for audited (stop)
            // or finished (resume) bills while viewing, outside end state, and with the
            // FORCE_CLOSE power. SetBillState changes its caption to match.
            Form.meForceClose.IsEnabled = PowerDetail.Detail[FuncDetailPowers.FORCE_CLOSE] &&
                                       (BillState == TBillState.BILL_AUDITED || BillState == TBillState.BILL_FINISHED) && !FBills.isEndState && BillModifyState == TBillModifyState.STATE_LOOK_VARIABILITY;
            // When auditing is off the audit button is hidden outright. When it is on, the button
            // stays enabled and only its main part follows the draft or draft-audit viewing
            // condition.
            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.STATE_LOOK_VARIABILITY && (BillState == TBillState.BILL_DRAFT || BillState == TBillState.BILL_DRAFT_AUDIT) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.STATE_LOOK_VARIABILITY && (BillState == TBillState.BILL_AUDITED || BillState == TBillState.BILL_DRAFT_AUDIT) && !FBills.isEndState;
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.STATE_LOOK_VARIABILITY && BillState.In(TBillState.BILL_DRAFT, TBillState.BILL_AUDITED, TBillState.BILL_DRAFT_AUDIT) && !FBills.isEndState;
            }
            else
                Form.btnAuditing.IsVisible = false;
            // The customer code, e-mail, phone and fax editors are display-only.
            // RefrehsDisplayFields fills them from the customer cache, and DoBTypeListFocus clears
            // them.
            Form.edtBCode.IsEnabled = false;
            Form.edtBMail.IsEnabled = false;
            Form.edtBPhone.IsEnabled = false;
            Form.edtBTax.IsEnabled = false;
            // A loaded bill whose period is 0 and whose state is not new loses modify, unaudit and
            // reaudit, whatever the earlier rules decided.
            if (BillOldBillInfo.obPeriod == 0 && BillState != TBillState.BILL_NEW)
            {
                Form.btnModify.IsEnabled = false;
                Form.meUnAuditBill.IsEnabled = false;
                Form.meReAuditBill.IsEnabled = false;
            }
            // These final overrides run after every other rule. A last-year bill can never be
            // modified, and neither a last-year nor a rejected bill can be audited, unaudited or
            // reaudited. A new rule added above cannot re-enable these buttons.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected; 
        }

        /// <summary>
        /// 初始化设置控件
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            // Hands the form's user-defined block to the base so it can lay out the custom header
            // fields.
            userDefinedBlock = Form.blkUserDefined;
            // Each bill title property is tied to its editor, so base code that reads, writes or
            // checks a title entry works on that control. The sixteen user-defined entries map
            // one-to-one onto edtUserDefined01 to 16.
            FBills.BillTitles[TBillTitleProperty.DATE].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.NUMBER].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.BTYPEID].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.DTYPEID].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.ETYPEID].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.SUMMARY].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.CLOSEDATE].Controls = Form.edtClostDate;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.USERDEFINED16].Controls = Form.edtUserDefined16;
        }

        /// <summary>
        /// 右上角按钮设置
        /// </summary>
        protected override void SetImageButton()
        {
            // The base prepares topImageBtnPanel. It is then placed in the user-defined panel when
            // one exists, and in hbImgBtn1 otherwise, so it appears in exactly one container.
            base.SetImageButton();
            //报价单独立面，所以指定全部插入到finance的hbImgBtn1控件
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        ///<summary>
        ///设置单据标题
        ///</summary>
        protected override void SetBillTitle()
        {
            // Runs after the base has set the titles, so each user-defined editor's label takes
            // the display name configured for its title entry, numbers 01 to 16.
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.USERDEFINED16].displayName;
        }

        /// <summary>
        /// 设置单据状态
        /// </summary>
        /// <param name="value"></param>
        protected override void SetBillState(TBillState value)
        {
            // After the base stores the state, the stop/resume menu caption is switched: "恢复执行"
            // for a finished bill, "中止执行" otherwise. DobtnForceClose uses the same BILL_FINISHED
            // test to choose its action, so the caption and the action always match.
            base.SetBillState(value);
            if(BillState == TBillState.BILL_FINISHED)
                Form.meForceClose.Text = "恢复执行";
            else
                Form.meForceClose.Text = "中止执行";
        }

        /// <summary>
        /// 主表格右键菜单加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Every item carries a TBillPopupItem tag. DoMainGridPopopMenuLoaded switches on that
            // tag, not on the text, to enable or hide items. Insert-above uses REALLOCATION,
            // insert-below uses CHCOST and delete-row uses INVALIDATE, so changing a tag changes
            // which rule applies.
            MenuItem Mi = new MenuItem();
            Mi.Text = "存货";
            Mi.Tag = TBillPopupItem.PTYPE;
            // BeginGroup starts a visual group. The menu falls into four groups: product, row
            // insertion and deletion, column fill, and current stock.
            Mi.BeginGroup = true;
            Mi.Click += DoPtypeMenuClick;
            e.PopupMenu.Items.Add(Mi);

            Mi = new MenuItem();
            Mi.Text = "存货图片";
            Mi.Tag = TBillPopupItem.PTYPE;
            Mi.Click += DoPtypePictureMenuClick;
            e.PopupMenu.Items.Add(Mi);

            Mi = new MenuItem();
            Mi.Text = "前插一行";
            Mi.Tag = TBillPopupItem.REALLOCATION;
            Mi.BeginGroup = true;
            Mi.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(Mi);

            Mi = new MenuItem();
            Mi.Text = "后插一行";
            Mi.Tag = TBillPopupItem.CHCOST;
            Mi.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(Mi);

            Mi = new MenuItem();
            Mi.Text = "删除一行";
            Mi.Tag = TBillPopupItem.INVALIDATE;
            Mi.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(Mi);

            Mi = new MenuItem();
            Mi.Text = "整列填充";
            Mi.BeginGroup = true;
            Mi.Tag = TBillPopupItem.FILLALLROW;
            Mi.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(Mi);

            Mi = new MenuItem();
            Mi.Text = "空白填充";
            Mi.Tag = TBillPopupItem.FILLEMPTYROW;
            Mi.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(Mi);

            Mi = new MenuItem();
            Mi.Text = "整列清空";
            Mi.Tag = TBillPopupItem.CLEARROW;
            Mi.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(Mi);

            Mi = new MenuItem();
            Mi.Text = "当前库存";
            Mi.BeginGroup = true;
            Mi.Tag = TBillPopupItem.CURRGOODSSTOCK;
            Mi.Click += DoCurrGoodsStockMenuClick;
            e.PopupMenu.Items.Add(Mi);
        }

        /// <summary>
        /// 主表格右键菜单加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // The base runs its own adjustment first, and this loop then overrides items by tag.
            // Each entry is cast directly to MenuItem, and entries whose Tag is not a
            // TBillPopupItem are left untouched.
            base.DoMainGridPopopMenuLoaded(sender, e);
            MenuItem Mi;
            foreach (object item in e.PopupMenu.Items)
            {
                Mi = (MenuItem)item;
                if (Mi.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)Mi.Tag)
                    {
                        // The product, product-all, agent-price and measured entries are left as
                        // they are.
                        case TBillPopupItem.PTYPE:
                            break;
                        case TBillPopupItem.PTYPEALL:
                            break;
                        case TBillPopupItem.AGENPRICE:
                            break;
                        case TBillPopupItem.MEASURED:
                            break;
                        case TBillPopupItem.REALLOCATION:
                        case TBillPopupItem.CHCOST:
                        case TBillPopupItem.INVALIDATE:
                            // Row insertion and deletion are disabled while the bill is only being
                            // viewed.
                            Mi.IsEnabled = BillModifyState != TBillModifyState.STATE_LOOK_VARIABILITY;
                            break;
                        case TBillPopupItem.FILLALLROW:
                        case TBillPopupItem.FILLEMPTYROW:
                        case TBillPopupItem.CLEARROW:
                            // Both flags are reset to true first, so the condition below alone
                            // decides each time the menu opens, whatever column was focused last
                            // time.
                            Mi.IsVisible = true;
                            Mi.IsEnabled = true;
                            // Fill and clear are hidden when the focused column is read-only, when
                            // the bill is being viewed, when the column is a basic column, or when
                            // it is excluded from filling. This reads FocusedColumn directly.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.STATE_LOOK_VARIABILITY || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                Mi.IsVisible = false;
                                Mi.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 加载单据数据
        /// </summary>
        /// <param name="billData"></param>
        protected override void LoadBillData(IHashObject billData)
        {
            // The base handles its part of the load first. The header is then read from the first
            // element of the "ndxData" list, so an empty list fails at this point.
            base.LoadBillData(billData);
            /*=============================
     单据标头赋值
 =============================*/
            HashObject hmTitle = (HashObject)billData.GetValue<IList>("ndxData")[0];
            //单据日期
            Form.edtBillDate.Text = hmTitle.GetValue<string>("date");
            //单据号
            Form.edtBillNumber.Text = hmTitle.GetValue<string>("number");
            //客户
            Form.edtBType.Value = string.IsNullOrEmpty(hmTitle.GetValue<string>("bfullname")) ? "" : hmTitle.GetValue<string>("btypeid");
            Form.edtBType.Text = hmTitle.GetValue<string>("bfullname");
            //部门
            Form.edtEType.Value = string.IsNullOrEmpty(hmTitle.GetValue<string>("efullname")) ? "" : hmTitle.GetValue<string>("etypeid");
            Form.edtEType.Text = hmTitle.GetValue<string>("efullname");
            //项目
            Form.edtDType.Value = string.IsNullOrEmpty(hmTitle.GetValue<string>("dfullname")) ? "" : hmTitle.GetValue<string>("projectid");
            Form.edtDType.Text = hmTitle.GetValue<string>("dfullname");
            //摘要
            Form.edtSummary.Text = hmTitle.GetValue<string>("summary");
            //自定义项1-16
            LoadUserDefineData(hmTitle);
            // inputno is kept on FBills so that DisposeBillData can send it back when an existing
            // bill is saved again.
            Form.edtClostDate.Value = hmTitle.GetValue<string>("closedate");
            FBills.inputno = hmTitle.GetValue<string>("inputno");
            //客户相关信息显示设置
            RefrehsDisplayFields();
            //备份原始单据数据,用于单据是否修改的判断
            BillOldBillInfo.obDate = hmTitle.GetValue<string>("date");
            BillOldBillInfo.obNumber = hmTitle.GetValue<string>("number");
            BillOldBillInfo.obInputName = hmTitle.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = hmTitle.GetValue<int>("timestamp");
            BillOldBillInfo.obPeriod = hmTitle.GetValue<int>("period");
            //审批级别
            AuditLeveal = hmTitle.GetValue<int>("auditleveal");
            // The order-over and user-over flags are copied into FBillOverInfo.
            FBillOverInfo.OrderOver = hmTitle.GetValue<bool>("orderover");
            FBillOverInfo.UserOver = hmTitle.GetValue<bool>("userover");
            //单据状态
            ReSetBillState(hmTitle.GetValue<int>("draft"));

            /*=============================
     单据表身赋值
 =============================*/
            IList billDetails = billData.GetValue<IList>("details");
            // The raw detail list goes to the XML builder first, and then the grid is refreshed
            // with the same list.
            FBillXml.SetBackDetailData(billDetails);

            Form.MainGrid.Refresh(billDetails);

            /*==================================================================
              刷新表格数据
      按设置组件的时候先加载明细数据，此时的明细数据还不知道调用unit。
      需要在加载完毕的时候再进行一次处理
            ==================================================================*/
            RefreshGridData();

            // AfterLoadBill runs last, after the grid units have been corrected, and receives the
            // same "draft" value that set the bill state.
            AfterLoadBill(hmTitle.GetValue<int>("draft"));
        }

        /// <summary>
        /// 刷新表格数据
        /// 按设置组件的时候先加载明细数据，此时的明细数据还不知道调用unit。
        /// 需要在加载完毕的时候再进行一次处理
        /// </summary>
        private void RefreshGridData()
        {
            // Each row is reprocessed through ResetUnit and written back with ModifyRowData. Rows
            // that have no data or no product id are skipped, matching the IsRowEmpty test.
            IHashObject rowData;
            for (int nRow = 0; nRow < Form.MainGrid.RecordCount; nRow++)
            {
                rowData = Form.MainGrid.GetRowData(nRow);
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTYPEID].szDataBaseName)))
                    continue;
                ResetUnit(Form.MainGrid, rowData);
                Form.MainGrid.ModifyRowData(nRow, rowData);
            }
        }

        /// <summary>
        /// 格式化单据XML
        /// </summary>
        /// <param name="FBillProcessType"></param>
        /// <param name="ABillData"></param>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            // The base formats first. The builder then gets the current state and a timestamp of 0
            // for new bills, or the loaded obTimeStamp otherwise, before FormatAllXml receives the
            // data and the serial info.
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            FBillXml.TimeStamp = (BillState == TBillState.BILL_NEW) ? 0 : BillOldBillInfo.obTimeStamp; //第一次保存时间戳为0
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// 单据数据处理
        /// </summary>
        /// <param name="billData"></param>
        protected override BillData DisposeBillData(BillData billData)
        {
            // The base produces the header data. Its period becomes the month of the bill date, so
            // a date in March gives 3, and the value is always between 1 and 12.
            BillData DBillData = base.DisposeBillData(billData);
            DBillData.period = DBillData.billdate.Month;
            // The stored inputno is sent back only for bills that are not new, not saving without
            // audit and not needing audit. In those three states the field keeps whatever the base
            // set.
            if (BillState != TBillState.BILL_SAVING_NOT_AUDIT && BillState != TBillState.BILL_NEED_AUDIT && BillState != TBillState.BILL_NEW)
                DBillData.inputno = FBills.inputno;

            // The header total is the tax-inclusive sum, and attach is always 1.
            DBillData.total = SumTaxTotal;
            DBillData.attach = 1;

            /*  单据生成时源单据的信息，必须传回至宽表 */
            DBillData.sourcevchcode = BillSourceInfo.bsiVchCode;
            DBillData.sourcevchtype = BillSourceInfo.bsiVchtype;

            //用自定义项5传递行号
            int Num = 0;
            // Rows are numbered from 1 in Details order: the counter increments before it is
            // written into custom5, so the first detail gets "1".
            foreach (BillDetail BillData in billData.Details)
            {
                Num++;
                BillData.custom5 = Num.ToString();
                // The grid-side prices are copied before any unit conversion. gridprice,
                // griddiscountprice and gridtaxprice therefore keep the values as entered in the
                // row's chosen unit.
                BillData.gridprice = BillData.price;
                BillData.griddiscountprice = BillData.discountprice;
                BillData.gridtaxprice = BillData.taxprice;
                // Every row takes the header's customer and store ids, along with fixed usedtype 1
                // and groupId 0.
                BillData.btypeid = DBillData.btypeid;
                BillData.ktypeid = DBillData.ktypeid;
                BillData.usedtype = 1;
                BillData.groupId = 0;
                // A zero unitrate1 becomes 1, so the unit-2 branch below never divides by zero.
                // Existing non-zero rates are left as they are.
                BillData.unitrate1 = (BillData.unitrate1 == 0) ? 1 : BillData.unitrate1;
                if (BillState == TBillState.BILL_NEW) //新单据状态下清楚待订数量
                    BillData.dlyorder = 0;
                //报价单需要将金额还原成起订量单价
                if (BillData.unit == 2)
                {
                    BillData.qty = Func.ToQty(BillData.qty) * BillData.unitrate1;
                    BillData.price = Func.ToTaxPrice(BillData.price / BillData.unitrate1); //含税单价
                    BillData.discountprice = Func.ToTaxPrice(BillData.discountprice / BillData.unitrate1); //折后含税单价
                    BillData.taxprice = Func.ToTaxPrice(BillData.taxprice / BillData.unitrate1); //折后含税单价),
                    double tmpCostPrice = Func.ToTaxPrice(BillData.costprice / BillData.unitrate1);
                    BillData.costprice = tmpCostPrice > 0.00001 ? tmpCostPrice : BillData.costprice;
                }
                else if (BillData.unit == 3)
                {
                    // Unit 3 does the same conversion with unitrate2. For example, unitrate2 6
                    // with taxprice 60 gives 10.
                    BillData.qty = Func.ToQty(BillData.qty) * BillData.unitrate2;
                    BillData.price = Func.ToTaxPrice(BillData.price / BillData.unitrate2); //含税单价
                    BillData.discountprice = Func.ToTaxPrice(BillData.discountprice / BillData.unitrate2); //折后含税单价
                    BillData.taxprice = Func.ToTaxPrice(BillData.taxprice / BillData.unitrate2); //折后含税单价),
                    double tmpCostPrice = Func.ToTaxPrice(BillData.costprice / BillData.unitrate2);
                    BillData.costprice = tmpCostPrice > 0.00001 ? tmpCostPrice : BillData.costprice;
                }
                // Whatever quantity the unit branch computed, qty is finally taken from baseqty
                // rounded to quantity precision, so the saved quantity is always the row's
                // base-unit quantity.
                BillData.qty = Func.ToQty(BillData.baseqty);
                BillData.fzqty = Func.ToQty(BillData.fzqty);
                BillData.fzqty2 = Func.ToQty(BillData.fzqty2);
                BillData.toqty = Func.ToQty(BillData.toqty);
                // The monetary fields are rounded to total precision, and the numeric freedom
                // fields 14 to 16 use their own rounding.
                BillData.total = Func.ToTotal(BillData.total);
                BillData.discounttotal = Func.ToTotal(BillData.discounttotal);

                BillData.taxtotal = Func.ToTotal(BillData.taxtotal);

                BillData.tax_total = Func.ToTotal(BillData.tax_total);
                BillData.costtotal = Func.ToTotal(BillData.costtotal);
                BillData.invoicetotal = Func.ToTotal(BillData.invoicetotal);
                BillData.vchtotal = Func.ToTotal(BillData.vchtotal);
                BillData.gatheringtotal = Func.ToTotal(BillData.gatheringtotal);
                BillData.freedom14 = Func.ToNumFreeDom(BillData.freedom14);
                BillData.freedom15 = Func.ToNumFreeDom(BillData.freedom15);
                BillData.freedom16 = Func.ToNumFreeDom(BillData.freedom16);
                // The final price rounding depends on the bill type. Types listed in
                // DynamicPriceBitVchtypes keep tax-price precision, and the rest use ordinary
                // price precision. This runs after the unit conversion, so converted prices are
                // rounded again here.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    BillData.price = Func.ToTaxPrice(BillData.price);
                    BillData.discountprice = Func.ToTaxPrice(BillData.discountprice);
                    BillData.taxprice = Func.ToTaxPrice(BillData.taxprice);
                }
                else
                {
                    BillData.price = Func.ToPrice(BillData.price);
                    BillData.discountprice = Func.ToPrice(BillData.discountprice);
                    BillData.taxprice = Func.ToPrice(BillData.taxprice);
                }
            }
            return DBillData;
        }

        /// <summary>
        /// 存货选择器加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // After the base handling, an offer-specific grid selector is built for the grid that
            // owns the column and applies the chosen product to it.
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            var selector =
                 new BillSaleOfferGridSelector(((Column)sender).OwningGrid as CMXWGrid,
                     FBills, Form);
            selector.DoPtypColumnSelected(sender);
        }

        /// <summary>
        /// 选择器页面参数
        /// </summary>
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            // The product code and name columns get their options from the selected row. An empty
            // row gets FORCINC, ENABLE and ONLY_DH, a row with a product gets ENABLE only, and
            // both then add CUSTOMID and VENDID. Other columns get ENABLE only. SelectorPageParams
            // repeats these rules, so keep the two in step.
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.FORCINC, BaseSelectOption.ENABLE, BaseSelectOption.ONLY_DH };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.ENABLE };
                //报价单供应商选择器只有供应商
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.CUSTOMID);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.VENDID);
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.ENABLE };
            // The selector also receives the bill type, the bill date under both "billDate" and
            // "billdate", the current customer id and realvchtype. A filter is passed only when
            // the user typed in the editor; otherwise it is an empty string.
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            column.SelectorPageParams["btypeid"] = Form.edtBType.Value;

            column.SelectorPageParams["realvchtype"] = FBills.realvchtype; //此参数是为了满足组装部件时，选择配套件行数最多的子母件
            //明细的默认日期为单据的日期
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        /// <summary>
        /// 单元格开始编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string pFieldStr = e.Column.DataField;
            IHashObject RowData = (IHashObject)e.RowData;
            // After the base handling, editing is vetoed whenever ColumnCanModify rejects the
            // column for this row.
            if (!ColumnCanModify(e.Column, e.RowIndex, RowData))
                e.Cancel = true;
        }

        /// <summary>
        /// 判断明细的列是否可以编辑
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // A base veto wins outright. The offer-specific rules below can only narrow the result
            // further.
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;

            string fieldName = column.DataField;
            // Only the product and store code or name columns can be edited on a row without a
            // product id. Every other column needs a product chosen first, so a blank row only
            // accepts a product or a store.
            if (fieldName != "pusercode" && fieldName != "pfullname" &&
                fieldName != "kusercode" && fieldName != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }

            // The two auxiliary quantity columns are each gated by their own BillFunction check
            // against the grid and row.
            if (fieldName.Equals(FBills.BillMainFields[TBillColumnNumField.FZQTY].szDataBaseName) && !BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                return false;

            if (fieldName.Equals(FBills.BillMainFields[TBillColumnNumField.FZQTY2].szDataBaseName) && !BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                return false;

            // CUST01 and CUST02 are editable only when the row's BATCH_IND value is non-zero. A
            // missing value reads as 0, which locks them.
            if ((fieldName.Equals(FBills.BillMainFields[TBillColumnNumField.CUST01].szDataBaseName) || fieldName.Equals(FBills.BillMainFields[TBillColumnNumField.CUST02].szDataBaseName))
                && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.BATCH_IND].szDataBaseName, 0) == 0)
                return false;

            // Each of these columns is gated by a separate per-row flag field: ct1fullname by
            // NTAXRATE, ct2fullname by NSORTER1, c3typeid by NCOSTLVL1 and c4typeid by NCOSTLVL2.
            // A flag of 0 or a missing flag blocks editing.
            if (fieldName.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.NTAXRATE].szDataBaseName, 0) == 0)
                return false;

            if (fieldName.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.NSORTER1].szDataBaseName, 0) == 0)
                return false;

            if (fieldName.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.NCOSTLVL1].szDataBaseName, 0) == 0)
                return false;

            if (fieldName.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.NCOSTLVL2].szDataBaseName, 0) == 0)
                return false;

            return true;
        }

        /// <summary>
        /// 明细供应商选择时清空没有带出供应商已带出的信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // When isSelector is set, it is cleared and this one change is ignored, so the
            // clearing logic below is skipped exactly once.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = column.OwningGrid as XWGrid;
            switch (column.DataField)
            {
                case "pusercode":
                case "pfullname":
                    // If a row that had a product now has an empty code or name, the whole
                    // selected row is cleared by passing null.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;

                case "kusercode":
                case "kfullname":
                    // For the store columns, a row without a store id is left alone. A blanked
                    // store column clears all three store fields, and the row is kept only if it
                    // still has a product; otherwise it is cleared completely.
                    if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                        return;
                    if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                    {
                        IHashObject pobjPuAfterChange = grid.SelectedRowData;
                        pobjPuAfterChange["ktypeid"] = "";
                        pobjPuAfterChange["kusercode"] = "";
                        pobjPuAfterChange["kfullname"] = "";

                        if (!string.IsNullOrEmpty(pobjPuAfterChange.GetValue<string>("ptypeid")))
                            grid.ModifySelectedRowData(pobjPuAfterChange);
                        else
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "ct1fullname":
                    // For these two columns, blanking the name also clears the linked id (ftypeid
                    // or stypeid), but only when an id was present. The rest of the row stays.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject pobjT1fullnameAfterChange = grid.SelectedRowData;
                            pobjT1fullnameAfterChange["ftypeid"] = "";
                            pobjT1fullnameAfterChange["ct1fullname"] = "";
                            grid.ModifySelectedRowData(pobjT1fullnameAfterChange);
                        }
                    }
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject pobjT2fullnameAfterChange = grid.SelectedRowData;
                            pobjT2fullnameAfterChange["stypeid"] = "";
                            pobjT2fullnameAfterChange["ct2fullname"] = "";
                            grid.ModifySelectedRowData(pobjT2fullnameAfterChange);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// 组装单位双击时修改数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);
            // Ignored while viewing. oldData is cloned before any change, so ChangeUnit can pass
            // the row's prior values to the unit recalculation.
            if (BillModifyState == TBillModifyState.STATE_LOOK_VARIABILITY) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            //判断是否有换算率
            string rate1 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.UNITRATE1].szDataBaseName, "");
            string rate2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.UNITRATE2].szDataBaseName, "");
            string rate2_1 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.UNITRATE2_1].szDataBaseName, "");
            if (rate1.Equals(string.Empty) || (rate2.Equals(string.Empty) && rate2_1.Equals(string.Empty))) return;

            IHashObject param = new HashObject();
            param["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            // The dialog receives only the product id. The selection handler defaults both the old
            // and new unit to 1 when missing, and calls ChangeUnit only when they differ, for
            // example when moving from unit 1 to unit 2.
            SelectUnitAction Action = new SelectUnitAction();
            Action.PageParams = param;
            Action.Form.ShowModal();
            Action.OnSelected += delegate(IHashObject result)
            {
                int iOldUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.UNIT].szDataBaseName, 1);
                int iNewUnit = result.GetValue<int>("unit", 1);
                if (iOldUnit != iNewUnit)
                {
                    ChangeUnit(rowData, oldData, iOldUnit, iNewUnit, result);
                }
            };
        }
        /// <summary>
        /// 切换数量单位
        /// </summary>
        /// <param name="rowData"></param>
        /// <param name="oldData"></param>
        /// <param name="oldUnit"></param>
        /// <param name="newUnit"></param>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {

            // A quantity within 0.0000001 of zero is stored as exactly 0 in both qty and baseqty
            // before the unit recalculation, so tiny floating remainders are not carried into it.
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.QTY].szDataBaseName, 0)) < 0.0000001)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.QTY].szDataBaseName] = 0; //数量
                rowData[FBills.BillMainFields[TBillColumnNumField.BASEQTY].szDataBaseName] = 0; //基本数量
            }
            // The new unit is written first. The unit column recalculation then runs with no event
            // args, row index -1 and the pre-change oldData, then AfterChangeUnit, and finally the
            // row is written back to the grid.
            rowData["unit"] = newUnit;
            BillCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.UNIT].szDataBaseName), null, -1, true, oldData);
            AfterChangeUnit(Form.MainGrid, rowData);
            Form.MainGrid.ModifySelectedRowData(rowData);
        }

        #region ColumnSelectorPageParams 成员 与页面参翻译相关的接口方法
        /// <summary>
        /// 获取选择器页面参数
        /// </summary>
        /// <returns></returns>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            // The column's existing parameter object is reused and changed in place when there is
            // one, and a fresh one is created only otherwise. The SelectOption rules match
            // DoMainGridPtypeColumnButtonClick, but this path does not add the bill date or
            // realvchtype keys.
            IHashObject currRecord = Form.MainGrid.SelectedRowData;
            IHashObject param = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (currRecord == null || string.IsNullOrEmpty(currRecord.GetValue<string>("ptypeid")))
                    param["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.FORCINC, BaseSelectOption.ENABLE, BaseSelectOption.ONLY_DH };
                else
                    param["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.ENABLE };
                //报价单供应商选择器只有供应商
                (param["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.CUSTOMID);
                (param["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.VENDID);
            }
            else
                param["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.ENABLE };
            param["vchtype"] = FBills.vchtype;
            param["btypeid"] = Form.edtBType.Value;
            param["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return param;
        }

        #endregion

        /// <summary>
        /// 生成订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnBuildOrderClick(object sender, EventArgs e)
        {
            // The callback adds the source bill type and code and the order target type to the
            // returned object itself, since ndxData and result are the same reference. An empty
            // detail list is reported with the message naming the order bill.
            Service.LoadBuildData(FBills.vchcode, delegate(IHashObject result)
            {
                IHashObject ndxData = result;
                ndxData["sourcevchtype"] = FBills.vchtype;
                ndxData["sourcevchcode"] = FBills.vchcode;
                ndxData["dvchtype"] = TVchType.BillVouchOrder;
                IList details = result.GetValue<IList>("details");
                UIUtils.CheckError(details.Count == 0, string.Format("没有可以生成{0}的明细数据。",
                        GlobalStaticParams.GetBillName(TVchType.BillVouchOrder)));
                //服务器生成下游单据接口Hook
                HookObject.HookBillBuildBillDataTable(FBills.vchtype, TVchType.BillVouchOrder, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));
                //传到生单界面
                CommonClient.Bills.BillInterFace BillInterFace = new CommonClient.Bills.BillInterFace();
                BillInterFace.AllBuildBill(ndxData);
            });
        }

        /// <summary>
        /// 计算公式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnOfferCastClick(object sender, EventArgs e)
        {

            // Silently ignored while viewing. A selected row with a product id is required, and
            // the message asks the user to select one.
            if (BillModifyState == TBillModifyState.STATE_LOOK_VARIABILITY) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            UIUtils.CheckError(rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTYPEID].szDataBaseName)), "请先选中有存货的行。");
            // The formula dialog receives the product, the customer, the print permission, the
            // row's unit and its BITID value, which marks tax-inclusive or tax-exclusive.
            IHashObject oldData = rowData.Clone();
            IHashObject param = new HashObject();
            param["ptypeid"] = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTYPEID].szDataBaseName);
            param["btypeid"] = Form.edtBType.Value.ToString();
            //打印权限
            param["hasPrint"] = PowerDetail.Detail[FuncDetailPowers.PRINT];
            //数量单位
            param["unit"] = oldData["unit"];
            //含税/不含税
            param["tax"] = (rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.BITID].szDataBaseName));
            QuoteFormulaAction Action = new QuoteFormulaAction();
            Action.PageParams = param;
            Action.Form.ShowModal();
            // A non-null result's "value" goes through HookBillPrice into the price field. The
            // price recalculation runs with no args and row index -1. The row is written back, the
            // bill is marked modified, and the grid formulas for the price column are evaluated
            // for the selected row.
            Action.OnSelected += delegate(HashObject result)
            {
                if (result != null)
                {
                    rowData[FBills.BillMainFields[TBillColumnNumField.PRICE].szDataBaseName] = HookObject.HookBillPrice(FBills, billMainGrid, result.GetValue<double>("value"));
                    BillCalc.GridPriceColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.PRICE].szDataBaseName), null, -1, true, oldData);
                    Form.MainGrid.ModifySelectedRowData(rowData);
                    BillModifyState = TBillModifyState.STATE_MODIFY;
                    CalcGridFormula(Form.MainGrid, Form.MainGrid.CMVchNumbers[TBillColumnNumField.PRICE].szDataBaseName, Form.MainGrid.SelectedRowIndex, false);
                }
            };
        }

        /// <summary>
        /// 价格双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridPriceDblClick(object sender, EventArgs e)
        {
            base.DoMainGridPriceDblClick(sender, e);
            // Unlike the menu path, a double-click also needs FORMULA_SETTING and returns silently
            // on an empty row instead of showing an error.
            if (BillModifyState == TBillModifyState.STATE_LOOK_VARIABILITY) return;
            if (!CheckDetailLimit(FuncDetailPowers.FORMULA_SETTING)) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTYPEID].szDataBaseName))) return;
            IHashObject oldData = rowData.Clone();
            IHashObject param = new HashObject();
            param["ptypeid"] = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTYPEID].szDataBaseName);
            param["btypeid"] = Form.edtBType.Value.ToString();
            //打印权限
            param["hasPrint"] = PowerDetail.Detail[FuncDetailPowers.PRINT];
            //数量单位
            param["unit"] = oldData["unit"];
            //含税/不含税
            param["tax"] = (rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.BITID].szDataBaseName));
            QuoteFormulaAction Action = new QuoteFormulaAction();
            Action.PageParams = param;
            Action.Form.ShowModal();
            Action.OnSelected += delegate(HashObject result)
            {
                if (result != null)
                {
                    // A second clone, priceOldData, is taken in the callback so the change args
                    // carry the new value and the previous price. The recalculation then uses the
                    // real selected row index instead of -1.
                    IHashObject priceOldData = rowData.Clone();
                    rowData[FBills.BillMainFields[TBillColumnNumField.PRICE].szDataBaseName] = HookObject.HookBillPrice(FBills, billMainGrid, result.GetValue<double>("value"));
                    Column priceColumn = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.PRICE].szDataBaseName);
                    ColumnChangeEventArgs changeArgs = new ColumnChangeEventArgs(rowData, Form.MainGrid.SelectedRowIndex, priceColumn, result.GetValue<double>("value"), priceOldData.GetValue<double>("price"));
                    BillCalc.GridPriceColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.PRICE].szDataBaseName), changeArgs, Form.MainGrid.SelectedRowIndex, false, oldData);
                    Form.MainGrid.ModifySelectedRowData(rowData);
                    BillModifyState = TBillModifyState.STATE_MODIFY;
                    CalcGridFormula(Form.MainGrid, Form.MainGrid.CMVchNumbers[TBillColumnNumField.PRICE].szDataBaseName, Form.MainGrid.SelectedRowIndex, false);
                }
            };
        }


        ///<summary>
        ///强制关闭
        ///</summary>
        ///<param name="sender"></param>
        ///<param name="e"></param>
        internal void DobtnForceClose(object sender, EventArgs e)
        {
            // Blocked in a query account. A finished bill is resumed with flag 0 and no
            // confirmation. Any other bill asks for confirmation and then stops it with flag 1.
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能进行单据操作。");
            if (BillState == TBillState.BILL_FINISHED)
            {
                Service.UserFinishBill(FBills.vchcode, 0, delegate(IHashObject result)
                {
                    // The timestamp is updated from "rethash" before retCode is checked, so even a
                    // call that returns a negative code refreshes obTimeStamp. The state changes
                    // only after a successful call, once the success message is closed.
                    BillOldBillInfo.obTimeStamp = result.GetValue<HashObject>("rethash").GetValue<int>("timestamp");
                    if (result.GetValue<int>("retCode") < 0)
                        return;
                    string strMsg = string.Format("恢复单据【{0}】成功。", Form.edtBillNumber.Text);
                    MessageBox.Show(strMsg, delegate { BillState = TBillState.BILL_AUDITED; });
                });
            }
            else
            {
                UIUtils.CheckError(BillState == TBillState.BILL_FINISHED, "单据已中止执行。");
                string strMsg = "请你确认是否中止当前单据？";
                MessageBox.ConfirmOk(strMsg, delegate
                {
                    Service.UserFinishBill(FBills.vchcode, 1, delegate(IHashObject result)
                    {
                        // The stop path follows the same order: the timestamp is refreshed first,
                        // a negative retCode returns early, and BILL_FINISHED is set when the
                        // message closes. That state change also switches the menu caption through
                        // SetBillState.
                        BillOldBillInfo.obTimeStamp = result.GetValue<HashObject>("rethash").GetValue<int>("timestamp");
                        if (result.GetValue<int>("retCode") < 0)
                            return;
                        string strMsg1 = string.Format("中止单据【{0}】成功。", Form.edtBillNumber.Text);
                        MessageBox.Show(strMsg1, delegate { BillState = TBillState.BILL_FINISHED; });
                    });
                });
            }
        }

        /// <summary>
        /// 事件绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The type, main grid and next-bill menu are assigned before base.DoFormLoading, so
            // the base's load-time wiring finds them set.
            FBills.vchtype = TVchType.BillSaleOffer;
            billMainGrid = Form.MainGrid;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        /// <summary>
        /// 判断行是否为空
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="grid"></param>
        /// <param name="checkFocusColumn">是否只看当前列的值（明细列都为空，则认为是空行）</param>
        /// <returns></returns>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject rowData = grid.GetRowData(nRow);
            // A row counts as empty when it has no data or no product id. RefreshGridData and the
            // formula guards use the same test.
            return rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTYPEID].szDataBaseName));
        }

        /// <summary>
        /// 计算一行的字段
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="column"></param>
        /// <param name="e"></param>
        /// <param name="oldData"></param>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill types listed in AllNoCalcVchTypes use the no-calculation routine for the row.
            // All others use the normal BillCalc row calculation.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        /// <summary>
        /// 选择客户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Runs after the base has applied the selected customer, so the display lookup sees
            // the new id.
            base.DoBTypeSelected(sender, e);
            //客户相关信息显示设置
            RefrehsDisplayFields();
        }

        /// <summary>
        /// 显示供应商相关信息
        /// </summary>
        private void RefrehsDisplayFields()
        {
            // Looks up the customer in the client cache under "bctype". When there is no entry,
            // the display fields keep their current text.
            IHashObject hmData = Galbenia.Windows.Common.XWClientBaseInfoCache.GetRowData("bctype", Form.edtBType.Value.ToString());
            if (hmData == null)
                return;
            //客户编码
            Form.edtBCode.Text = hmData.GetValue<string>("bcbusercode");
            //客户联系电话
            Form.edtBPhone.Text = hmData.GetValue<string>("bcmophone");
            //客户传真号码
            Form.edtBTax.Text = hmData.GetValue<string>("bcfax");
            //客户EMAIL
            Form.edtBMail.Text = hmData.GetValue<string>("bcemail");
        }

        /// <summary>
        /// 供应商获取焦点清空相关信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBTypeListFocus(object sender, EventArgs e)
        {
            // The display fields are cleared only when the customer text is empty. Otherwise they
            // are left as they are.
            if (string.IsNullOrEmpty(Form.edtBType.Text))
            {
                //客户编码
                Form.edtBCode.Text = "";
                //客户联系电话
                Form.edtBPhone.Text = "";
                //客户传真号码
                Form.edtBTax.Text = "";
                //客户EMAIL
                Form.edtBMail.Text = "";
            }

        }

        /// <summary>
        /// 设置表格计算组
        /// </summary>
        /// <param name="grid"></param>
        protected override void SetGridCalcGroup(CMXWGrid grid)
        {
            // The groups are cleared and rebuilt, so repeated calls do not pile up groups.
            // Quantities, prices, discounts, tax, cost and base quantity all go into one group
            // that the grid uses for its own calculation.
            grid.GridSelfCalcColumnGroup.Clear();
            var mainCalcGroup = new List<string>();
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.QTY].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.FZQTY].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.FZQTY2].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.PRICE].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.TOTAL].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.DISCOUNT].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.DISCOUNTPRICE].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.DISCOUNTTOTAL].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.BITID].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.TAXPRICE].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.TAXRATE].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.TAXTOTAL].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.TAX_TOTAL].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.COSTPRICE].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.COSTTOTAL].szDataBaseName, ref mainCalcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.BASEQTY].szDataBaseName, ref mainCalcGroup);
            grid.GridSelfCalcColumnGroup.Add(mainCalcGroup);
        }

        /// <summary>
        /// This constructor passes a ready-made form to the base. The parameterless one leaves the
        /// form to the base, which can call CreateForm.
        /// </summary>
        public BillSaleOfferAction(BillSaleOfferForm form)
            : base(form)
        {
        }

        public BillSaleOfferAction(){ }

        protected override BillSaleOfferForm CreateForm()
        {
            // The form is built from the GAML layout at the given relative path.
            return GamlReader.LoadForm<BillSaleOfferForm>("SaleManage/Bills/BillSaleOffer.gaml");
        }

        protected override bool GetBillUseBaseQtyColumnForInputQty(string dataField)
        {
            // Every input column except "offerqty" answers true, so only the offer-quantity column
            // reports that it should not use the base-quantity column for input quantity.
            return dataField != "offerqty";
        }

        /// <summary>
        /// Explicit BillFillFuncs implementation that returns the base class's bills object.
        /// </summary>
        TBills BillFillFuncs.GetBills() => base.GetBills();
    }
}
