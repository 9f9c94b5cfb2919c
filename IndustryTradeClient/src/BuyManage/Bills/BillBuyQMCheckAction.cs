/*
 * Drives the purchase quality-inspection bill screen. A main grid holds inspected lines, each with
 * a sampled (qty2), accepted (qty) and rejected (qty3) quantity, and a detail grid holds the
 * rejection lines of whichever main row is selected. Rejection lines live in otherGridData, keyed
 * by the main row's sourcedlyorder. DoSelectionChanged writes the outgoing row's visible lines
 * back into that cache, with otherGridModified deciding whether a write-back happens, then shows
 * clones of the incoming row's lines. Lines arrive from inspection request bills through
 * DobtnLoadFromOtherClick or AutoBuildSelf into LoadBillDataFromOther, or from a saved bill
 * through LoadBillData. On save, DisposeBillData(IHashObject) flushes the visible lines and
 * gathers every cached line into details2, and DisposeBillData(BillData) derives each usedtype 1
 * row's saved qty from its cached rejections.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonClient.Common;
using CommonClient.CommonBox;
using IndustryTradeClient.BuyManage.Bills.BillCheck;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ExtendFuc = ClientCommonLibrary.Common.ExtendFuc;
using System.Windows.Input;

#endregion

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// 采购部分：采购质检报告单
    /// </summary>
    public class BillBuyQMCheckAction :
        BillParentAction
            <BillBuyQMCheckForm,
                BillBuyQMCheckServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Supplier id as it stood before the latest supplier pick. DoBTypeSelected compares the
        /// newly picked id against it to decide whether all lines must be discarded. SetBillNdx,
        /// LoadBillDataFromOther and DoBtypeSelectorInit refresh it, so a supplier set by import or
        /// shown when the selector opens does not count as a change.
        /// </summary>
        private string oldBTypeId = "";

        /// <summary>
        /// Builds the action around a form the caller already created. The parameterless
        /// constructor below leaves the form to the base class.
        /// </summary>
        public BillBuyQMCheckAction(BillBuyQMCheckForm form)
            : base(form)
        {
        }

        public BillBuyQMCheckAction()
        {
        }

        /// <summary>
        /// Supplies this screen's form, loaded from the bill's gaml layout under BuyManage/Bills.
        /// </summary>
        protected override BillBuyQMCheckForm CreateForm()
        {
            return GamlReader.LoadForm<BillBuyQMCheckForm>("BuyManage/Bills/BillBuyQMCheck.gaml");
        }

        public override void Initialize()
        {
            // The voucher type is set before base.Initialize runs, so the base initialization
            // already sees the quality-inspection type. The title lookup just below reads the same
            // value.
            FBills.vchtype = (int)TVchType.BillBuyQMCheck;
            base.Initialize();
            // The window title and the big title label both show the bill name registered for this
            // voucher type.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;

            Form.LbTitle.Tag = TLabelWordColor.lwcOther;
            // The bill starts with no modify state. In SetButtonEnable, bbmsNull keeps
            // load-from-other enabled and print disabled until a bill is loaded or started.
            BillModifyState = TBillModifyState.bbmsNull;

            // The rejection-reason column is found by the database name mapped to bcnQMReason, and
            // double-clicking it opens the summary selector through DoOtherGridQMReasonDblClick.
            Form.OtherGrid.FindColumn(Form.OtherGrid.CMVchNumbers[TBillColumnNumField.bcnQMReason].szDataBaseName).DoubleClick += DoOtherGridQMReasonDblClick;
            #region 单据接口
            // Builds the bill interface popup menu and attaches it to the common interface button.
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            #region 带参数打开初始化单据界面
            // The open type is read from FBills as it stands when Initialize runs. The two
            // branches below handle opening straight into unaudit and into audit. Any other open
            // type falls through to AutoBuildSelf.
            if (FBills.openType == TBillOpenType.botUnAudit)
            {
                // An unaudit open only loads the bill, then switches the open type to browse.
                Load(loadResult => { FBills.openType = TBillOpenType.botBrowse; });
            }

            if (FBills.openType == TBillOpenType.botAudit)
            {
                // Audit open: the bill is loaded, audited, then the dialog closes through DoOk and
                // the settle state goes to any OnSettled subscriber.
                Load(loadResult =>
                         {
                             // If loading fails, auditing is skipped, but the dialog still closes
                             // and reports an audited settle state.
                             if (loadResult == TBillLoadState.blsOk)
                                 Auditing((auditResult) =>
                                              {
                                                  TBillSettleState settleState = TBillSettleState.bssAudit;
                                                  // A failed audit is reported as an unknown settle
                                                  // state rather than audited.
                                                  if (auditResult == TBillSaveAuditState.bsaFalse)
                                                      settleState = TBillSettleState.bssUnKnow;
                                                  // In both branches DoOk is called before OnSettled
                                                  // is raised, and OnSettled is checked for null
                                                  // because nobody may have subscribed.
                                                  Form.DoOk();
                                                  if (OnSettled != null)
                                                      OnSettled(settleState);
                                              });
                             else
                             {
                                 Form.DoOk();
                                 if (OnSettled != null) OnSettled(TBillSettleState.bssAudit);
                             }
                         });
            }
            #endregion
            #endregion
            // 调用参数关联后单据进入初始化状态
            AutoBuildSelf();
        }

        /// <summary>
        /// Lets the user pick a rejection reason from the summary selector. The chosen entry's full
        /// name is written into the reason column of the selected detail row, or of a new row when
        /// none is selected.
        /// </summary>
        void DoOtherGridQMReasonDblClick(object sender, EventArgs e)
        {
            // View mode is read-only, so the selector is not opened at all.
            if (BillModifyState == TBillModifyState.bbmsView) return;
            // Records which main row the new or edited detail line belongs to. InitOtherGridData
            // reads mainGridCurrIndex to copy that row's source links onto the line.
            mainGridCurrIndex = Form.MainGrid.SelectedRowIndex;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // A rejection reason can only be picked for a main row that has a rejected quantity.
            // Rows with a zero qty3 do not open the selector.
            if (rowData == null || rowData.GetValue<double>("qty3") == 0)
                return;

            // Selector parameters: BaseMode is passed as it stands, filterStr is empty and
            // isFilter is false, so no filter text is sent to the list.
            IHashObject pageParams = new HashObject();
            pageParams["BaseMode"] = "JTC";
            pageParams["filterStr"] = "";
            pageParams["isFilter"] = false;
            // Opens the common summary selector page modally with the parameters above. Its result
            // is read in the Ok handler.
            Form form = PageManager.ShowModal(string.Format("{0}/Selector/SummaryList.gaml", "Common"), pageParams);
            form.Ok += (sender1, e1) =>
                           {
                               //选择结果
                               HiddenField retRecords = (HiddenField)form.FindControl("retRecords");
                               // A selector page without a retRecords control yields nothing, and
                               // the detail grid stays unchanged.
                               if (retRecords == null) return;

                               // Only the first selected summary entry's full name is used as the
                               // reason.
                               if (((List<BaseInfo>)retRecords.Value).Count == 0)
                                   return;
                               DataGrid _DgGrid = (DataGrid)Form.OtherGrid;
                               // The target is the detail grid's current row, so a reason picked
                               // while another detail line is selected replaces that line's
                               // reason.
                               IHashObject retRecord = _DgGrid.SelectedRowData;
                               // If no detail row is selected, a fresh row is created, so the
                               // reason always has a row to go into.
                               if (retRecord == null) retRecord = _DgGrid.CreateRowData();
                               //设置QMReason
                               retRecord[Form.OtherGrid.CMVchNumbers[TBillColumnNumField.bcnQMReason].szDataBaseName] =
                                   ((List<BaseInfo>)retRecords.Value)[0].FullName;
                               // Fills in the source links from the current main row before the
                               // row is written, so the new line gets a non-zero sourcedlyorder
                               // and is not dropped on save.
                               InitOtherGridData(retRecord);
                               // Writes the updated row back at the detail grid's selected
                               // position, after InitOtherGridData has filled its links.
                               _DgGrid.ModifySelectedRowData(retRecord);
                               // Reruns the grid formulas for the reason column on the edited row
                               // so dependent columns follow the new value.
                               CalcGridFormula(Form.OtherGrid, Form.OtherGrid.CMVchNumbers[TBillColumnNumField.bcnQMReason].szDataBaseName, _DgGrid.SelectedRowIndex, false);
                               // Marks the detail grid dirty, so the next row switch or save
                               // copies it into otherGridData. Without this the reason would stay
                               // only in the visible grid and be lost when the selection moves.
                               otherGridModified = true;
                           };
        }

        /// <summary>
        /// Handles an auto-build open. The source bill code comes from the sourcevchcode page
        /// parameter, and its lines are imported the same way as load-from-other, with isBuild
        /// false, so the first line fills the header.
        /// </summary>
        private void AutoBuildSelf()
        {
            if (FBills.openType == TBillOpenType.botAutoBuild)
            {
                // The open type is switched to browse before the deferred load is queued, so the
                // bill is no longer marked as auto-build when the import runs.
                FBills.openType = TBillOpenType.botBrowse;
                // The load is deferred through the dispatcher so it runs after initialization has
                // finished.
                Form.Dispatcher.BeginInvoke(
                    () =>
                    Service.LoadOtherBillData(PageParams.GetValue<string>("sourcevchcode"), "",
                                              loadresult => LoadBillDataFromOther(loadresult, false)));
            }
        }

        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);
            // Passes the selected main row's product id to the warehouse selector, or an empty
            // string when no row is selected, so the selector can work per product.
            SelectorColumn sender1 = sender as SelectorColumn;
            IHashObject hashObject = Form.MainGrid.SelectedRowData;

            sender1.SelectorPageParams["PTypeID"] = hashObject == null ? string.Empty : hashObject.GetValue<string>("ptypeid");
        }

        //为某些单据自己的控件进行赋值（包括工具栏上的按钮）
        protected override void SetControlRelation()
        {
            // Hands this form's header controls to base-class fields, so base code that uses those
            // fields reads and updates this form's bill number, date, audit and mark images,
            // auditor label, print count and pop-tip checkbox.
            base.SetControlRelation();
            //指定某些单据指定的编辑框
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
            // Clearing the bill also empties the rejection-line cache, so lines from the previous
            // bill cannot reappear under a main row that happens to have the same sourcedlyorder.
            otherGridData.Clear();
        }

        // 设置单据处理类
        protected override void SetBillClass()
        {
            base.SetBillClass();
            // The XML formatter is built for this voucher type and later receives state and
            // timestamp in FormatBillXml.
            FBillXml = new BillBuyQMCheckXml(FBills.vchtype);
            // The checker receives the otherGridData dictionary itself, a reference and not a
            // copy, so it sees the cache as it stands at check time.
            FBillChecker = new BillBuyQMCheckChecker(FBills, Form, otherGridData);
        }

        // 根据操作状态处理按钮
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            #region 
            // Save needs the save permission and either a new bill or an edit of a bill in modify,
            // audit or import-unaudit state. Example: editing an audited bill with save permission
            // enables Save, but merely viewing it does not.
            Form.btnSave.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdpSave] &&
                                     (BillModifyState == TBillModifyState.bbmsAdd ||
                                      (BillModifyState == TBillModifyState.bbmsModify &&
                                       (BillState == TBillState.bsModify ||
                                        BillState == TBillState.bsAudit || BillState == TBillState.bsImportUnAudit)));
            // The split button's main part follows the same rule as the button itself.
            Form.btnSave.MainBtnEnable = Form.btnSave.IsEnabled;
            // Cancel is enabled exactly while adding or modifying. The Modify and Delete rules
            // below use it as the editing-in-progress flag.
            Form.btnCancel.IsEnabled =
                BillModifyState == TBillModifyState.bbmsModify ||
                BillModifyState == TBillModifyState.bbmsAdd;

            // With auditing in use, the audit button is always visible and enabled. Its main
            // action and the audit menu item need view mode, an import-unaudit or browse state,
            // and a bill not in end state.
            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.bbmsView &&
                                                 (BillState == TBillState.bsImportUnAudit ||
                                                  BillState == TBillState.bsBrowse) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Unaudit is offered from audit or browse state, and reaudit from import-unaudit,
                // audit or browse. Both need view mode and a bill not in end state.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.bbmsView &&
                                               (BillState == TBillState.bsAudit || BillState == TBillState.bsBrowse) && !FBills.isEndState;
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.bbmsView &&
                                               ExtendFuc.In(BillState, TBillState.bsImportUnAudit, TBillState.bsAudit, TBillState.bsBrowse) && !FBills.isEndState;
            }
            else Form.btnAuditing.IsVisible = false;


            if (BillUseAuditing)
            {
                // Under auditing, import-unaudit bills need the modify-unaudited permission and
                // bills in modify state need the modify-audited permission.
                Form.btnModify.IsEnabled = (BillState == TBillState.bsImportUnAudit &&
                                            PowerDetail.Detail[FuncDetailPowers.fdpModifyUnAudited]) ||
                                           (BillState == TBillState.bsModify && PowerDetail.Detail[FuncDetailPowers.fdpModifyAudited]);
                // Modify stays off while cancel is available, meaning during editing, and for
                // end-state bills.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                // Only import-unaudit or modify states in view mode remain modifiable here, so an
                // audited bill is not modifiable under auditing.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled &&
                                           (BillState == TBillState.bsImportUnAudit ||
                                            BillState == TBillState.bsModify) &&
                                           BillModifyState == TBillModifyState.bbmsView;
                // Audited bills also cannot be modified after period end.
                if (BillState == TBillState.bsAudit)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Without auditing, both import-unaudit and audit states fall under the
                // modify-unaudited permission, and modify state under modify-audited.
                Form.btnModify.IsEnabled = ((BillState == TBillState.bsImportUnAudit || BillState == TBillState.bsAudit) &&
                                            PowerDetail.Detail[FuncDetailPowers.fdpModifyUnAudited]) ||
                                           (BillState == TBillState.bsModify && PowerDetail.Detail[FuncDetailPowers.fdpModifyAudited]);

                
                // This also requires one of the two modify permissions and a bill not in end
                // state, and Modify is turned off while Cancel shows an edit in progress.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled &&
                                           (PowerDetail.Detail[FuncDetailPowers.fdpModifyUnAudited] ||
                                            PowerDetail.Detail[FuncDetailPowers.fdpModifyAudited]) && !FBills.isEndState;
                // Last, only modify or audit states in view mode qualify, so import-unaudit drops
                // out at this step in the no-auditing branch.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled &&
                                           (BillState == TBillState.bsModify ||
                                            BillState == TBillState.bsAudit) &&
                                           BillModifyState == TBillModifyState.bbmsView;
                if (BillState == TBillState.bsAudit)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }

            // Delete needs the delete permission, no edit in progress and one of the listed
            // states. Otherwise it is disabled regardless of permission.
            Form.btnDelete.IsEnabled = (!Form.btnCancel.IsEnabled && ExtendFuc.In(BillState, TBillState.bsImportUnAudit,
                                                                         TBillState.bsModify, TBillState.bsBrowse,
                                                                         TBillState.bsAudit, TBillState.bsDelete))
                    ? PowerDetail.Detail[FuncDetailPowers.fdpDelete]
                    : false;
            // Loading from an inspection request is allowed while adding, while modifying, or when
            // no bill is open yet.
            Form.btnLoadFromOther.IsEnabled = (BillModifyState == TBillModifyState.bbmsModify ||
                                               BillModifyState == TBillModifyState.bbmsAdd) ||
                                              BillModifyState == TBillModifyState.bbmsNull;
            Form.btnBuildBill.IsEnabled = BillState == TBillState.bsAudit &&
                                          BillModifyState == TBillModifyState.bbmsView &&
                                          BillState == TBillState.bsAudit;
            // Print needs the preview permission and a modify state other than bbmsNull and
            // bbmsNone, so it is off until a bill is shown.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdpPreview] &&
                                      BillModifyState != TBillModifyState.bbmsNull &&
                                     BillModifyState != TBillModifyState.bbmsNone;
            // Report stays off while editing, and also whenever the report button has been hidden,
            // for example by the plugin rule below.
            Form.btnReport.IsEnabled = Form.btnReport.IsVisible && BillModifyState == TBillModifyState.bbmsView;


            //新添加，如果界面为灰色，则进行判断是否是时间不够，单据被锁定的情况 ,否则不予较验
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            // Auditing, unaudit and reaudit are blocked for rejected bills (FIsRejected) as well
            // as last-year ones, while Modify is blocked only for last-year bills.
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;

            //插件使用的方式,直接删除相关功能
            if (FPlugDisableButton.Contains("checkreport"))
            {
                // When a plugin disables checkreport, both the operation and report buttons are
                // hidden. Because btnReport.IsEnabled was computed above from IsVisible, it only
                // turns off on the next pass through this method.
                Form.btnOperation.IsVisible = false;
                Form.btnReport.IsVisible = false;
            }
            #endregion
        }
        //初始化控件赋值
        protected override void IniSetControl()
        {
            // Maps each header title property to the form control that edits it, so title-driven
            // base logic reaches the right editor. The supplier editor is registered under
            // btpContractNumber and the department editor under btpDeptID.
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.btpPlanDate].Controls = Form.edtBillDate;// 单据日期
            FBills.BillTitles[TBillTitleProperty.btpBillCode].Controls = Form.edtBillNumber; // 单据编号
            FBills.BillTitles[TBillTitleProperty.btpContractNumber].Controls = Form.edtBType; // 供应商
            FBills.BillTitles[TBillTitleProperty.btpDeptID].Controls = Form.edtDType; // 部门
            FBills.BillTitles[TBillTitleProperty.btpEmpID].Controls = Form.edtEType; // 职员
            FBills.BillTitles[TBillTitleProperty.btpSummary].Controls = Form.edtSummary; // 摘要
            // Sixteen user-defined slots are bound. Slots 14 to 16 are read as numbers in
            // DobtnLoadFromOtherClick, the others as text.
            FBills.BillTitles[TBillTitleProperty.btpUserdefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined03].Controls = Form.edtUserDefined03;
            //自定义表头字段
            FBills.BillTitles[TBillTitleProperty.btpUserdefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.btpUserdefined16].Controls = Form.edtUserDefined16;
            
        }
        protected override void SetImageButton()
        {
            base.SetImageButton();
            // The top image buttons go into the user-defined panel when one exists, and otherwise
            // into the form's first image button bar.
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }
        // 设置自定义文件的表头字段的标题
        protected override void SetBillTitle()
        {
            // Labels each user-defined editor with the display name configured for its title slot,
            // after the base has set its own titles.
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.btpUserdefined16].displayName;
        }
        // 主表格弹出菜单子项目的是否可见属性
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            //基本选项           
            MenuItem tempItem = new MenuItem();
            // Builds the main grid's context menu. Each item's Tag holds its TBillPopupItem kind,
            // which DoMainGridPopopMenuLoaded switches on every time the menu opens to enable or
            // hide the item.
            tempItem.Text = "存货";
            // Both product items share bpcViewType, and the Loaded handler leaves that kind as
            // created, so both stay enabled in every mode.
            tempItem.Tag = TBillPopupItem.bpcViewType;
            tempItem.BeginGroup = true;
            tempItem.Click += DoPtypeMenuClick;
            e.PopupMenu.Items.Add(tempItem);

            tempItem = new MenuItem();
            tempItem.Text = "存货图片";
            tempItem.Tag = TBillPopupItem.bpcViewType;
            tempItem.Click += DoPtypePictureMenuClick;
            e.PopupMenu.Items.Add(tempItem);

            tempItem = new MenuItem();
            tempItem.Text = "删除一行";
            // Tagged bpcDeleteRow, so it is disabled in view mode by the Loaded handler.
            tempItem.Tag = TBillPopupItem.bpcDeleteRow;
            tempItem.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(tempItem);

            tempItem = new MenuItem();
            tempItem.Text = "整列填充";
            // BeginGroup starts a new separator group for the three fill and clear items.
            tempItem.BeginGroup = true;
            tempItem.Tag = TBillPopupItem.bpcFillAll;
            tempItem.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(tempItem);

            tempItem = new MenuItem();
            tempItem.Text = "空白填充";
            tempItem.Tag = TBillPopupItem.bpcFillEqual;
            tempItem.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(tempItem);

            tempItem = new MenuItem();
            tempItem.Text = "整列清空";
            tempItem.Tag = TBillPopupItem.bpcClearAll;
            tempItem.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(tempItem);
        }
        // 主表格弹出菜单子项目弹出事件处理
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            // Adjusts every item carrying a TBillPopupItem tag each time the menu opens. Items
            // without such a tag, or with a kind not listed below, keep their current state.
            foreach (MenuItem tempItem in e.PopupMenu.Items)
            {
                if (tempItem.Tag is TBillPopupItem)
                    switch ((TBillPopupItem)tempItem.Tag)
                    {
                        // These kinds need no change and keep whatever state they were created or
                        // left with.
                        case TBillPopupItem.bpcViewType:
                            break;
                        case TBillPopupItem.bpcHiddenBtnPicture:
                            break;
                        case TBillPopupItem.bpcSelColumn:
                            break;
                        case TBillPopupItem.bpcNeedSelectColumn:
                            break;
                        case TBillPopupItem.bpcInsertRowBefore:
                        case TBillPopupItem.bpcInsertRowAfter:
                            // Insert is blocked in view mode and also whenever the
                            // bseBillAddColumn system constant is on.
                            tempItem.IsEnabled = BillModifyState != TBillModifyState.bbmsView && !GlobalStaticParams.CheckSysCon((int)TSysConstEnum.bseBillAddColumn);
                            break;
                        case TBillPopupItem.bpcDeleteRow:
                            tempItem.IsEnabled = BillModifyState != TBillModifyState.bbmsView;
                            break;
                        case TBillPopupItem.bpcFillAll:
                        case TBillPopupItem.bpcFillEqual:
                        case TBillPopupItem.bpcClearAll:
                            tempItem.IsVisible = true;
                            tempItem.IsEnabled = true;
                            // Fill and clear are hidden for read-only, basic and fill-hidden
                            // columns, for qty2 and mode, and in view mode. Example: with focus on
                            // the mode column, all three items disappear even while editing.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly ||
                                BillModifyState == TBillModifyState.bbmsView ||
                                BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) ||
                                 BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn) ||
                                Form.MainGrid.FocusedColumn.DataField == "qty2" ||
                                Form.MainGrid.FocusedColumn.DataField == "mode")
                            {
                                tempItem.IsVisible = false;
                                tempItem.IsEnabled = false;
                            }
                            break;
                    }
            }
        }
        // 明细表格弹出菜单子项目的是否可见属性
        protected override void DoOtherGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Detail-grid menu. Unlike the main grid, it calls the base first and offers inserting
            // a line before or after the current one.
            base.DoOtherGridPopopMenuLoading(sender, e);
            MenuItem tempItem = new MenuItem();
            tempItem.Text = "前插一行";
            tempItem.Tag = TBillPopupItem.bpcInsertRowBefore;
            tempItem.BeginGroup = true;
            tempItem.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(tempItem);

            tempItem = new MenuItem();
            tempItem.Text = "后插一行";
            tempItem.Tag = TBillPopupItem.bpcInsertRowAfter;
            tempItem.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(tempItem);

            tempItem = new MenuItem();
            tempItem.Text = "删除一行";
            tempItem.Tag = TBillPopupItem.bpcDeleteRow;
            tempItem.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(tempItem);

            tempItem = new MenuItem();
            tempItem.Text = "整列填充";
            tempItem.BeginGroup = true;
            tempItem.Tag = TBillPopupItem.bpcFillAll;
            tempItem.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(tempItem);

            tempItem = new MenuItem();
            tempItem.Text = "空白填充";
            tempItem.Tag = TBillPopupItem.bpcFillEqual;
            tempItem.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(tempItem);

            tempItem = new MenuItem();
            tempItem.Text = "整列清空";
            tempItem.Tag = TBillPopupItem.bpcClearAll;
            tempItem.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(tempItem);
        }
        // 明细表格弹出菜单子项目弹出事件处理
        protected override void DoOtherGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoOtherGridPopopMenuLoaded(sender, e);
            foreach (MenuItem tempItem in e.PopupMenu.Items)
            {
                if (tempItem.Tag is TBillPopupItem)
                    switch ((TBillPopupItem)tempItem.Tag)
                    {
                        case TBillPopupItem.bpcInsertRowBefore:
                        case TBillPopupItem.bpcInsertRowAfter:
                        case TBillPopupItem.bpcDeleteRow:
                            // Insert and delete in the detail grid only need a non-view state; no
                            // system constant is checked here.
                            tempItem.IsEnabled = BillModifyState != TBillModifyState.bbmsView;
                            break;
                        case TBillPopupItem.bpcFillAll:
                        case TBillPopupItem.bpcFillEqual:
                        case TBillPopupItem.bpcClearAll:
                            tempItem.IsVisible = true;
                            tempItem.IsEnabled = true;
                            // In the detail grid, fill and clear are hidden for discount, mode and
                            // qty, besides read-only, basic and fill-hidden columns and view mode.
                            if (billOtherGrid.FocusedColumn.IsReadOnly ||
                                BillModifyState == TBillModifyState.bbmsView ||
                                BillFunction.IsBasicColumn(billOtherGrid.FocusedColumn) ||
                                BillFunction.AllHideFillColumn(billOtherGrid.FocusedColumn) ||
                                billOtherGrid.FocusedColumn.DataField == "discount" ||
                                billOtherGrid.FocusedColumn.DataField == "mode" ||
                                billOtherGrid.FocusedColumn.DataField == "qty")
                            {
                                tempItem.IsVisible = false;
                                tempItem.IsEnabled = false;
                            }
                            break;
                    }
            }
        }
        // 读取当前单据的数据并显示
        protected override void LoadBillData(IHashObject billData)
        {
            // Fills header editors and both grids from a loaded bill. ndxData must hold at least
            // one header row, since its first element is read unguarded.
            base.LoadBillData(billData);
            HashObject ndx = (HashObject)billData.GetValue<IList>("ndxData")[0];
            Form.edtBillDate.Text = ndx.GetValue<string>("date");
            Form.edtBillNumber.Text = ndx.GetValue<string>("number");
            // The id is set only when the matching name is present, so a missing name also blanks
            // the selector value. The same rule holds for employee and project.
            Form.edtBType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("bfullname")) ? "" : ndx.GetValue<string>("btypeid");
            Form.edtBType.Text = ndx.GetValue<string>("bfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("efullname")) ? "" : ndx.GetValue<string>("etypeid");
            Form.edtEType.Text = ndx.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("dfullname")) ? "" : ndx.GetValue<string>("projectid");
            Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            Form.edtSummary.Text = ndx.GetValue<string>("summary");
            LoadUserDefineData(ndx);
            // The input operator number is kept on FBills, and DisposeBillData restores it on save
            // for bills not being added or modified.
            FBills.inputno = ndx.GetValue<string>("inputno");
            // BillOldBillInfo keeps the loaded date, number, operator and timestamp. FormatBillXml
            // sends the timestamp back when the bill is saved.
            BillOldBillInfo.obDate = ndx.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndx.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndx.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndx.GetValue<int>("timestamp");
            AuditLeveal = ndx.GetValue<int>("auditleveal");
            // The draft value sets the bill state before the grids are filled, and AfterLoadBill
            // receives it again at the end.
            ReSetBillState(ndx.GetValue<int>("draft"));
            Form.MainGrid.Refresh(billData.GetValue<IList>("details"));
            // Rejection lines are cached per source row instead of being shown directly. The
            // selection change just below shows the first row's lines.
            SaveOtherGridDataFromSource(billData.GetValue<IList>("details2"));
            // Selecting row 0 and raising the selection change by hand makes the first main row's
            // rejection lines appear. otherGridModified was just cleared, so that call writes
            // nothing back.
            Form.MainGrid.SelectedRowIndex = 0;
            DoSelectionChanged(Form.MainGrid, EventArgs.Empty);
            AfterLoadBill(ndx.GetValue<int>("draft"));
        }

        // 保存其它弹出区域的数据
        readonly Dictionary<int, IHashObjectList> otherGridData = new Dictionary<int, IHashObjectList>();
        /// <summary>
        /// True when the visible detail grid holds edits not yet copied into the otherGridData
        /// cache above. SaveOtherGridData(int) does nothing while it is false, and
        /// LoadOtherGridData, SaveOtherGridDataFromSource and the save path reset it.
        /// </summary>
        bool otherGridModified = false;

        /// <summary>
        /// Rebuilds the cache of rejection lines, keyed by sourcedlyorder, from the loaded details2
        /// list. Several lines may share one key and are kept in load order.
        /// </summary>
        private void SaveOtherGridDataFromSource(IList list)
        {
            // All previous cache content is dropped, including keys that are absent from the new
            // list.
            otherGridData.Clear();
            foreach (HashObject hashObject in list)
            {
                int sourcedlyorder = hashObject.GetValue<int>("sourcedlyorder");
                IHashObjectList otherGridDatas;
                // Only the first occurrence of a key creates its list. Later lines with the same
                // key are appended to that list.
                if (!otherGridData.TryGetValue(sourcedlyorder, out otherGridDatas))
                {
                    otherGridDatas = new HashObjectList();
                    otherGridData.Add(sourcedlyorder, otherGridDatas);
                }
                otherGridDatas.Add(hashObject);
            }
            // The rebuilt cache matches the loaded bill, so nothing is pending.
            otherGridModified = false;
        }

        // 设置单据格式并保存到FBillXml
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            // Base formatting runs first. State and timestamp are then set on FBillXml before
            // FormatAllXml, so the formatted data carries them.
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState; // 设置单据的修改状态
            FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp; // 格式化单据保存数据时,使用的时间戳(修改数据时的更新判断)
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData)); // 格式化单据保存数据
        }

        /// <summary>
        /// Sums qty over every cached rejection line for one source row; a key with no entry gives
        /// 0. Example: lines of 3 and 5 give 8. Only otherGridData is read, so lines still in the
        /// visible grid count only after a flush.
        /// </summary>
        private double GetOtherGridQty(int sourcedlyorder)
        {

            IHashObjectList otherGridDatas;
            double ret = 0;
            if (otherGridData.TryGetValue(sourcedlyorder, out otherGridDatas))
            {
                foreach (IHashObject hashObject in otherGridDatas)
                {
                    ret += hashObject.GetValue<double>("qty");
                }
            }
            return ret;
        }
        //保存单据数据
        protected override BillData DisposeBillData(BillData billData)
        {
            // Adjusts the base-built save data: period from the bill date, operator number, row
            // positions, rounding of quantities and free items, and the usedtype 1 quantity rule.
            BillData result = base.DisposeBillData(billData);
            // The saved period is the bill date's month, from 1 to 12.
            result.period = result.billdate.Month;

            if (BillState != TBillState.bsAdd && BillState != TBillState.bsNull && BillState != TBillState.bsModify)
            {
                // An existing bill keeps its original input operator number. New and modifying
                // bills do not copy it here.
                result.inputno = FBills.inputno;
            }
            // index counts every detail in save order, so the first detail gets 1.
            int index = 0;
            foreach (BillDetail hashObject in billData.Details)
            {
                index++;
                // custom5 holds each detail's 1-based position in save order.
                hashObject.custom5 = index.ToString();
                hashObject.qty = hashObject.qty.ToQty();//精度
                hashObject.fzqty = hashObject.fzqty.ToQty();//精度，不加会出现2.619999或2.6300001
                hashObject.fzqty2 = hashObject.fzqty2.ToQty();//精度
                //自由项
                hashObject.freedom14 = Func.ToNumFreeDom(hashObject.freedom14);
                hashObject.freedom15 = Func.ToNumFreeDom(hashObject.freedom15);
                hashObject.freedom16 = Func.ToNumFreeDom(hashObject.freedom16);

                // Only usedtype 1 rows are rewritten. Other rows keep the qty as entered, already
                // rounded above.
                if (hashObject.usedtype == 1)
                {
                    hashObject.qty4 = hashObject.qty;
                    // For usedtype 1 rows the saved qty becomes the source quantity minus the
                    // rejected quantities recorded for that row, and the entered qty is kept in
                    // qty4. Example: sumqty 100 with rejection lines of 3 and 5 saves qty 92. The
                    // result is clamped at 0, so rejections larger than sumqty never produce a
                    // negative quantity.
                    hashObject.qty = (hashObject.sumqty - GetOtherGridQty(hashObject.sourcedlyorder)).ToQty();
                    if (hashObject.qty < 0)
                        hashObject.qty = 0;
                }
            }
            return result;
        }

        //客户端判断某一列是否可编辑
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Runs the base checks, then cancels editing on an empty main-grid row or whenever
            // ColumnCanModify refuses the column.
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string fieldName = (e.Column as Column).DataField;
            IHashObject data = (IHashObject)e.RowData;

            //当没有数据时，除了制单日期能被编辑，其余的都不能被编辑
            if ((grid == billMainGrid && data == null) || !ColumnCanModify(e.Column as Column, e.RowIndex, data))
                e.Cancel = true;
        }

        /// <summary>
        /// Decides per column and grid whether a cell is editable. A refusal from the base wins,
        /// and this override can only narrow it further.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data)) return false; //基类已优先判断

            string fieldName = column.DataField;
            if (column.OwningGrid == Form.MainGrid)
            {
                // Product code and name, auxiliary quantity, batch and production date are never
                // editable on main rows.
                if (fieldName == "pusercode" ||
                    fieldName == "pfullname" ||
                    fieldName.Equals("fzqty") || fieldName.Equals("blockno") || fieldName.Equals("prodate"))
                {
                    return false;
                }
                // The sampled quantity can be edited only under sampling inspection. Under full
                // inspection it follows sumqty.
                if (fieldName == "qty2")
                    return data != null && data.GetValue<string>("mode") == "抽检";
                #region 辅助单位抽检数量
                // The auxiliary quantity columns follow BillFunction's rules for the row's units,
                // checked on the main grid.
                if (fieldName.Equals(FBills.BillMainFields[TBillColumnNumField.bcnFzQty].szDataBaseName))
                {
                    if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                        return false;
                }
                if (fieldName.Equals(FBills.BillMainFields[TBillColumnNumField.bcnFzQty2].szDataBaseName))
                {
                    if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                        return false;
                }
                #endregion

                // Auxiliary unit quantities 1 to 3 are locked when the field mapped to
                // bcnAuxUnitField reads 0 on the row.
                if ((fieldName.Equals(FBills.BillMainFields[TBillColumnNumField.bcnAuxUnitQty1].szDataBaseName) ||
                     fieldName.Equals(FBills.BillMainFields[TBillColumnNumField.bcnAuxUnitQty2].szDataBaseName) ||
                     fieldName.Equals(FBills.BillMainFields[TBillColumnNumField.bcnAuxUnitQty3].szDataBaseName))
                    && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcnAuxUnitField].szDataBaseName, 0) == 0)
                    return false;
#region 固定项目不允许编辑

                // The four custom type columns are never editable on the main grid, although
                // DoMainGridColumnChange still pushes their changes to cached lines.
                if (fieldName.Equals("ct1fullname"))
                    return false;
                if (fieldName.Equals("ct2fullname"))
                    return false;
                if (fieldName.Equals("c3typeid"))
                    return false;
                if (fieldName.Equals("c4typeid"))
                    return false;
#endregion
            }
            else
            {
                // Detail cells are editable only while the selected main row has a rejected
                // quantity.
                IHashObject parent = Form.MainGrid.SelectedRowData;
                if (parent == null || parent.GetValue<double>("qty3") == 0)
                    return false;
                // Discount is editable only on concession-acceptance lines.
                // DoOtherGridColumnChange sets it to 0 when a line switches to rejection.
                if (fieldName == "discount")
                {
                    if (data != null && data.GetValue<string>("mode") == "让步接收") return true;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Builds query conditions from the header, lets the user pick inspection request bills,
        /// and imports the chosen lines as a new bill through LoadBillDataFromOther.
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {

            // Header user fields and the supplier, employee and MType ids seed the query; user
            // fields 14 to 16 are passed as numbers.
            TBasicParams _mainParams = new TBasicParams();
            _mainParams.UserDefined01 = Form.edtUserDefined01.Text;
            _mainParams.UserDefined02 = Form.edtUserDefined02.Text;
            _mainParams.UserDefined03 = Form.edtUserDefined03.Text;
            _mainParams.UserDefined04 = Form.edtUserDefined04.Text;
            _mainParams.UserDefined05 = Form.edtUserDefined05.Text;
            _mainParams.UserDefined06 = Form.edtUserDefined06.Text;
            _mainParams.UserDefined07 = Form.edtUserDefined07.Text;
            _mainParams.UserDefined08 = Form.edtUserDefined08.Text;
            _mainParams.UserDefined09 = Form.edtUserDefined09.Text;
            _mainParams.UserDefined10 = Form.edtUserDefined10.Text;
            _mainParams.UserDefined11 = Form.edtUserDefined11.Text;
            _mainParams.UserDefined12 = Form.edtUserDefined12.Text;
            _mainParams.UserDefined13 = Form.edtUserDefined13.Text;
            _mainParams.UserDefined14 = Form.edtUserDefined14.Value.ToDouble();
            _mainParams.UserDefined15 = Form.edtUserDefined15.Value.ToDouble();
            _mainParams.UserDefined16 = Form.edtUserDefined16.Value.ToDouble();
            _mainParams.STypeId = string.IsNullOrEmpty(Form.edtBType.Value.ToString()) ? "" : Form.edtBType.Value.ToString();
            _mainParams.ETypeId = string.IsNullOrEmpty(Form.edtEType.Value.ToString()) ? "" : Form.edtEType.Value.ToString();
            _mainParams.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            ReportQueryCondition condition = new ReportQueryCondition(_mainParams);
            BaseQueryFormAction queryform = new BaseQueryFormAction(condition.GetBillCheckQueryCond());

            queryform.Form.ShowModal();
            // On Ok, the query page's parameters are extended to target inspection request bills
            // in total result mode and then passed to the bill selection page.
            queryform.Form.Ok +=
                (sen, ee) =>
                {                    
                    queryform.Form.PageParams["vchtype"] = (int)TVchType.BillBuySendCheck;
                    queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
                    queryform.Form.PageParams["resulttype"] = ResultType.rtTotal;
                    SelectBillBuySendCheckAction action = new SelectBillBuySendCheckAction();
                    action.PageParams = queryform.Form.PageParams;
                    action.Form.ShowModal();
                    action.OnSelected += (result) =>
                        {
                            // The selected bill ids arrive as SelectList and are loaded from the
                            // server. The result is imported with isBuild false, so the first line
                            // fills the header.
                            Service.LoadOtherBillData("", result.GetValue<string>("SelectList"),
                                 (LoadResult) =>
                                 {
                                     LoadBillDataFromOther(LoadResult, false);
                                     // Import leaves the bill in add mode, which the Save rule in
                                     // SetButtonEnable accepts without checking the bill state.
                                     BillModifyState = TBillModifyState.bbmsAdd;
                                 });
                        };
                };
           
        }
        /// <summary>
        /// Replaces both grids and the cache with lines from inspection request data. With isBuild
        /// the header comes from ndxData; otherwise it comes from the first detail line.
        /// </summary>
        public void LoadBillDataFromOther(IHashObject data, bool isBuild)
        {
            // The current supplier is remembered before import so that a later supplier pick can
            // be compared with it.
            oldBTypeId = Form.edtBType.Value.ToString();
            IList list = data.GetValue<IList>("details");
            // Without a details list the grids and cache are left as they were; only oldBTypeId
            // has been refreshed.
            if (list == null) return;
            if (isBuild)
                SetBillNdx(data.GetValue<IList>("ndxData")[0] as HashObject);
            // index starts at -1 so the first line can be recognised, then counts the grid
            // position each line goes to.
            int index = -1;
            ((XWGrid)Form.MainGrid).Clear();
            ((XWGrid)Form.OtherGrid).Clear();
            otherGridData.Clear();
            foreach (HashObject obj in list)
            {
                // For imports (isBuild is false) only the first source line fills the header. Its
                // summary is prefixed with the request bill number.
                if (index == -1 && !isBuild) //不是新建
                {
                    obj["summary"] = string.Format("送检单号：【{0}】{1}", obj.GetValue<string>("number"), obj.GetValue<string>("summary"));
                    SetBillNdx(obj);
                }
                // The request number is kept in checknumber, which the cell-click handlers use to
                // open the source bill.
                obj["checknumber"] = obj["number"];
                // Imported lines start as full inspection. All of the request quantity is used as
                // the sum, sampled base and source quantity.
                obj["mode"] = "全检";
                obj[FBills.BillMainFields[TBillColumnNumField.bcnUnit].szDataBaseName] = obj.GetValue<string>("baseunit");
                // The request line's dlyorder and vchcode are stored as the source detail order
                // and second source voucher code of the new line.
                obj[FBills.BillMainFields[TBillColumnNumField.bcnSourceDlyOrder].szDataBaseName] = obj.GetValue<int>("dlyorder");
                obj[FBills.BillMainFields[TBillColumnNumField.bcnSourceVchcode2].szDataBaseName] = obj.GetValue<int>("vchcode");
                // The request line's discount value is written into the column mapped to
                // bcnTaxRate.
                obj[FBills.BillMainFields[TBillColumnNumField.bcnTaxRate].szDataBaseName] = obj.GetValue<double>("discount");
                // In both paths SetBillNdx runs before this line for the first row, so
                // BillSourceInfo already holds the request voucher type.
                obj[FBills.BillMainFields[TBillColumnNumField.bcnSourceVchtype].szDataBaseName] = BillSourceInfo.bsiVchtype;
                obj[FBills.BillMainFields[TBillColumnNumField.bcnForStandard].szDataBaseName] = 0;
                // An empty arrival number is filled with a label followed by the request number.
                if (obj.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcnArriveNumber].szDataBaseName).Equals(string.Empty))
                    obj[FBills.BillMainFields[TBillColumnNumField.bcnArriveNumber].szDataBaseName] = "送检单：" + obj.GetValue<string>("number");
                double tempQty = obj.GetValue<double>("qty");
                double tempQty2 = obj.GetValue<double>("qty");
                double qty = tempQty2;
                /*
                 * 采购质量检验单中的数量应该是送检单的数量。
                 */
                obj[FBills.BillMainFields[TBillColumnNumField.bcnQty].szDataBaseName] = tempQty2;
                obj[FBills.BillMainFields[TBillColumnNumField.bcnSumQty].szDataBaseName] = tempQty2;
                //自定义字段
                obj[FBills.BillMainFields[TBillColumnNumField.bcnFromPerUseQty].szDataBaseName] = tempQty2;
                obj[FBills.BillMainFields[TBillColumnNumField.bcnSumQty2].szDataBaseName] = tempQty2;
                //单位信息
                ResetUnit(Form.MainGrid, obj);

                index++;
                // Existing grid rows are overwritten in place, except the last one. Additional
                // lines are appended.
                if (index < (Form.MainGrid).RowCount - 1)
                    Form.MainGrid.ModifyRowData(index, obj, true);
                else
                    Form.MainGrid.AppendRowData(obj);
            }
            // Free-item fields are reset once, after every line is in the grid.
            ResetBillFreedomField();            
        }

        /// <summary>
        /// Copies supplier, employee, project, summary and user fields into the header, and records
        /// the request bill as this bill's source.
        /// </summary>
        private void SetBillNdx(HashObject obj)
        {
            Form.edtBType.Value = obj.GetValue<string>("btypeid");
            Form.edtBType.Text = obj.GetValue<string>("bfullname");
            Form.edtEType.Value = obj.GetValue<string>("etypeid");
            Form.edtEType.Text = obj.GetValue<string>("efullname");
            Form.edtDType.Value = obj.GetValue<string>("projectid");
            Form.edtDType.Text = obj.GetValue<string>("dfullname");
            Form.edtSummary.Text = obj.GetValue<string>("summary");
            #region 导入自定义
            LoadUserDefineData(obj);
            #endregion
            #region 当前的单据的单据类型和单据ID
            BillSourceInfo.bsiVchCode = obj.GetValue<int>("vchcode");
            //单据来源
            BillSourceInfo.bsiVchtype = (int)TVchType.BillBuySendCheck;
            #endregion

            // oldBTypeId is refreshed, so the supplier set by import is not treated as a change on
            // the next pick.
            oldBTypeId = Form.edtBType.Value.ToString();

        }
        /// <summary>
        /// 选择器配套数据字段
        /// </summary>
        /// <param name="column">选择器Column</param>
        /// <param name="edit">选择器文本框控件</param>
        /// <returns></returns>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            // Builds selector parameters for selector cells from the selected main row and the
            // header supplier.
            IHashObject data = Form.MainGrid.SelectedRowData;
            // The column's own parameter object is reused when present, so the values set here
            // remain on it.
            IHashObject selectorPageParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" ||
                column.DataField == "pfullname")
            {
                // A row without a product may use manage, replace and auxiliary options. A row
                // that already has a product may only be replaced.
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    selectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.bsoManage, BaseSelectOption.bsoReplace, BaseSelectOption.bsoAuxiliary };
                else
                    selectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.bsoReplace };

                (selectorPageParams["SelectOption"] as List<BaseSelectOption>).AddRange(
                    new[] { BaseSelectOption.bsoGift, BaseSelectOption.bsoNotCalcQty });
            }
            else
                selectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.bsoReplace }; //默认选项

            // vchtype, warehouse id and supplier id go to every selector. The filter is the typed
            // text only when the editor text changed, and empty otherwise.
            selectorPageParams["vchtype"] = FBills.vchtype;
            selectorPageParams["ktypeid"] = data != null ? data.GetValue<string>("ktypeid") : ""; //仓库
            selectorPageParams["btypeid"] = Form.edtBType.Value; //供应商
            selectorPageParams["filterStr"] = edit.IsTextChanged ? edit.Text : ""; //是否打开定位
            return selectorPageParams;
        }
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // The supplier id is trimmed and recorded when the selector opens, so DoBTypeSelected
            // compares the pick against the value shown at that moment.
            String currvalue = Form.edtBType.Value.ToString().Trim();
            if (String.IsNullOrEmpty(currvalue))
                oldBTypeId = "";
            else
                oldBTypeId = currvalue;
        }
        
        //选择供应商后，如果不是同一个供应商则清空数据
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // DoDataChange runs first, and the base handler runs last, after any clearing.
            DoDataChange(sender, e);
            //选择的不是同一个商家：要清空所有数据
            String currvalue = Form.edtBType.Value.ToString().Trim();
            // When a different supplier is picked, the source link and all lines are discarded,
            // because the imported request lines belong to the previous supplier.
            if (!currvalue.Equals(oldBTypeId))
            {
                // Zeroing BillSourceInfo detaches the bill from the previous request bill, so a
                // later save carries no source link.
                BillSourceInfo.bsiVchCode = 0;
                BillSourceInfo.bsiVchtype = 0;
                // Set before the grids are cleared so the resulting selection change does not
                // write the old detail data back into the cache.
                disableChange = true;
                ((XWGrid)Form.MainGrid).Clear();
                ((XWGrid)Form.OtherGrid).Clear();
                otherGridData.Clear();
            }
            base.DoBTypeSelected(sender, e);
        }

        public override void DoFormLoading(object sender, EventArgs e)
        {
            //单据类型
            FBills.vchtype = (int)TVchType.BillBuyQMCheck;
            // The grids and navigation menus are handed to base fields before base.DoFormLoading
            // runs, and the voucher type is set first as in Initialize.
            billMainGrid = Form.MainGrid;
            billOtherGrid = Form.OtherGrid;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }
        //判断行是否为空行
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A row counts as empty when GetRowData returns null or a row with no fields.
            return grid.GetRowData(nRow) == null || grid.GetRowData(nRow).Count == 0;
        }
        // 根据列的发生的变化来计算相关列的值(编辑引起数量/单价/金额列变化)(重新计算当前行和相关联列的值)
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Routes a column change to the main or detail change handler according to the grid
            // that owns the column.
            if (column.OwningGrid == billMainGrid)
                DoMainGridColumnChange(column, e);
            else
                DoOtherGridColumnChange(column, e);
        }

        /// <summary>
        /// 转供应商询价
        /// </summary>
        internal void DopmiToBillBuyClick(object sender, EventArgs e)
        {
            // Builds a supplier inquiry bill from this bill through DoBuildBill.
            DoBuildBill((int)TVchType.BillBuyInquiry);
        }
        /// <summary>
        /// 转单
        /// </summary>
        /// <param name="vchtype"></param>
        private void DoBuildBill(int vchtype)
        {
            IHashObject data;
            // A hook may supply the build data. When it returns false, the server supplies the
            // data through LoadBuildData.
            if (!HookObject.HookBillBuildBillGetData(FBills.vchtype, FBills.vchcode, vchtype, 0,
                                                                 out data))
                //如果钩子返回false就正常传递数据给单据插件,如果返回true则由钩子函数传递其他数据
                data = Service.LoadBuildData(FBills.vchcode, FBills.vchtype, vchtype);

            // The target bill's first header row records this bill as its real source. ndxData
            // must therefore hold at least one row.
            IList ndxDatas = data.GetValue<IList>("ndxData");
            //设置真正来源单据ID和来源单据类型
            ((ndxDatas[0] as IHashObject))["realsourcevchcode"] = FBills.vchcode;
            ((ndxDatas[0] as IHashObject))["realsourcevchtype"] = FBills.vchtype;

            // Target type, source type and source id are also set on the data root before
            // AllBuildBill opens the target bill.
            data["dvchtype"] = vchtype;                         // 目标单据类型
            data["sourcevchtype"] = FBills.vchtype;                   // 来源单据类型
            data["sourcevchcode"] = FBills.vchcode;
            BillInterFace billInterFace = new BillInterFace();
            billInterFace.AllBuildBill(data);
        }

        /// <summary>
        /// Copies the detail grid's saved rows into a cache list. Each kept row is stamped with the
        /// owning main row's product, warehouse, batch, date and custom types, plus its line and
        /// main-row numbers.
        /// </summary>
        private void SaveOtherGridData(IHashObjectList list, string ptypeid, int mainRow
            ,string ktypeid, string blockno, string prodate, string custom1, string custom2
            , string custom3,string custom4)
        {
            // The SaveData output is wrapped in a new list, but the row objects themselves are
            // added to the cache.
            Carpa.Collections.ArrayList retdata = new Carpa.Collections.ArrayList(Form.OtherGrid.SaveData());
            int rowNo = 0;
            foreach (HashObject hashObject in retdata)
            {
                // Grid rows without a source detail order are blank or unlinked and are skipped.
                // rowNo therefore counts only kept lines, starting at 1.
                if (hashObject == null || hashObject.GetValue<int>("sourcedlyorder", 0) == 0)
                    continue;
                rowNo++;
                hashObject["ptypeid"] = ptypeid;
                hashObject["ktypeid"] = ktypeid;
                hashObject["blockno"] = blockno;            
                hashObject["prodate"] = prodate;
                // custom1 and custom2 land in ftypeid and stypeid, and the caller passes the main
                // row's ftypeid and stypeid for them.
                hashObject["ftypeid"] = custom1;
                hashObject["stypeid"] = custom2;
                hashObject["c3typeid"] = custom3;
                hashObject["c4typeid"] = custom4;
                hashObject["rowNo"] = rowNo;
                // _mainRowNo is 1-based, while mainRow is the 0-based grid index.
                hashObject["_mainRowNo"] = mainRow + 1;
                list.Add(hashObject);
            }
        }

        private void LoadOtherGridData(IHashObjectList list)
        {
            IHashObjectList showList = new HashObjectList();
            foreach (IHashObject data in list)
            {
                // The grid gets clones, so edits stay out of the cache until SaveOtherGridData
                // copies them back.
                showList.Add(data.Clone());
            }
            // Showing a row's clones resets the dirty flag below, because the grid now matches the
            // cache.
            Form.OtherGrid.DataSource = showList;
            otherGridModified = false;
        }


        // 创建明细表格的下拉框列和主表格的下拉框列
        // 容器自身动态创建的表格列在这里创建
        protected override void CreateDynamicGrid()
        {
            // Fills the main grid's inspection-mode list with sampling and full inspection, and
            // the detail grid's assessment list with concession acceptance and rejection. These
            // values must match the strings compared in ColumnCanModify and both column-change
            // handlers.
            base.CreateDynamicGrid();
            #region 主表格:检验方式
            DropDownColumn dropDownColumn = (DropDownColumn)Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnMode].szDataBaseName);
            IHashObjectList dropDownDatas = new HashObjectList();
            HashObject dropDownData = new HashObject();
            dropDownData[dropDownColumn.DataValueField] = "抽检";
            dropDownData[dropDownColumn.DataTextField] = "抽检";
            dropDownDatas.Add(dropDownData);
            dropDownData = new HashObject() { };
            dropDownData[dropDownColumn.DataValueField] = "全检";
            dropDownData[dropDownColumn.DataTextField] = "全检";
            dropDownDatas.Add(dropDownData);
            dropDownColumn.DataSource = dropDownDatas;
            #endregion

            #region 明细表格:质量评定
            dropDownColumn = ((DropDownColumn)Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.bcnMode].szDataBaseName));
            dropDownDatas = new HashObjectList();
            dropDownData = new HashObject();
            dropDownData[dropDownColumn.DataValueField] = "让步接收";
            dropDownData[dropDownColumn.DataTextField] = "让步接收";
            dropDownDatas.Add(dropDownData);
            dropDownData = new HashObject();
            dropDownData[dropDownColumn.DataValueField] = "拒收";
            dropDownData[dropDownColumn.DataTextField] = "拒收";
            dropDownDatas.Add(dropDownData);
            dropDownColumn.DataSource = dropDownDatas;
            #endregion

            // Every column of each grid gets a change handler, and the handlers filter by
            // DataField themselves.
            foreach (Column column in Form.MainGrid.Columns)
                column.Change += DoMainGridColumnChange;
            foreach (Column column in Form.OtherGrid.Columns)
                column.Change += DoOtherGridColumnChange;
            #region 设置qmreason为256字符
            ((TextColumn)Form.OtherGrid.FindColumn("qmreason")).MaxLength = 256;
            #endregion
        }
        /// <summary>
        /// One-shot flag set in DoBTypeSelected. DoSelectionChanged consumes it and returns early
        /// on the next call.
        /// </summary>
        private bool disableChange = false;
        /// <summary>
        /// Main-grid row that detail edits belong to, or -1 until first set. It is set on a detail
        /// cell edit start and on a reason double-click, and read by InitOtherGridData and the mode
        /// branch of DoOtherGridColumnChange.
        /// </summary>
        int mainGridCurrIndex = -1;
        /// <summary>
        /// Swaps the detail grid content when the main-grid selection moves: the old row's lines
        /// are flushed, the grid is cleared, and the new row's cached lines are loaded.
        /// </summary>
        internal void DoSelectionChanged(object sender, System.EventArgs e)
        {
            // disableChange swallows exactly one selection change, the one raised after the grids
            // are cleared on a supplier change, so that no stale detail data is saved.
            if (disableChange)
            {
                disableChange = false;
                return;
            }
            //获取当前列
            Column column = (this.Form.OtherGrid).FocusedColumn;
            // Focus moves to the detail grid's ordernumber column, and the previously focused
            // column is restored in finally even if moving fails.
            try
            {
                //把当前焦点设置在第一列
                (this.Form.OtherGrid).FocusSelectedRowColumn("ordernumber");
            }
            finally
            {
                //恢复OtherGrid列状态
                if (column != null) { (this.Form.OtherGrid).FocusedColumn = column; }
            }
            // The outgoing row's detail lines must be written back into otherGridData before the
            // detail grid is cleared. Reversing these two steps loses unsaved rejection lines.
            SaveOtherGridData(this.Form.MainGrid.OldSelectedRowIndex);
            (this.Form.OtherGrid).Clear();
            // With no selected row, or with a row whose sourcedlyorder is 0, the detail grid stays
            // empty and focus returns to the main grid.
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            if (rowData == null)
            {
                column = Form.MainGrid.FocusedColumn;
                try
                {
                    Form.MainGrid.Focus();
                }
                finally
                {
                    if (column != null) { Form.MainGrid.FocusedColumn = column; }
                }
            }
            else
            {
                int sourceDlyOrder = rowData.GetValue<int>("sourcedlyorder");
                if (sourceDlyOrder == 0)
                {
                    column = Form.MainGrid.FocusedColumn;
                    try
                    {
                        Form.MainGrid.Focus();
                    }
                    finally
                    {
                        if (column != null) { Form.MainGrid.FocusedColumn = column; }
                    }
                }
                else
                {
                    IHashObjectList datas;
                    // A row with no cache entry leaves the detail grid empty.
                    if (otherGridData.TryGetValue(sourceDlyOrder, out datas))
                        LoadOtherGridData(datas);
                    column = Form.MainGrid.FocusedColumn;
                    try
                    {
                        Form.MainGrid.Focus();
                    }
                    finally
                    {
                        if (column != null) { Form.MainGrid.FocusedColumn = column; }
                    }
                }
            }
        }

        /// <summary>
        /// Flushes the visible detail grid into the cache entry of the main row at rowindex,
        /// replacing that entry's lines.
        /// </summary>
        private void SaveOtherGridData(int rowindex)
        {
            // Nothing is written back unless the detail grid was edited and the index is a real
            // main-grid row. Main rows without a source detail order (0) never own detail lines.
            if (!otherGridModified || rowindex < 0 || rowindex > Form.MainGrid.RecordCount - 1)
                return;
            IHashObject rowData = Form.MainGrid.GetRowData(rowindex);
            if (rowData == null) return;
            int dlyOrder = rowData.GetValue<int>("sourcedlyorder");
            if (dlyOrder == 0) return;
            IHashObjectList datas;
            // An existing entry is cleared and refilled rather than replaced, so the list object
            // held in the dictionary stays the same.
            if (!otherGridData.TryGetValue(dlyOrder, out datas))
            {
                datas = new HashObjectList();
                otherGridData.Add(dlyOrder, datas);
            }
            else
                datas.Clear();
            SaveOtherGridData(datas, rowData.GetValue<string>("ptypeid"), rowindex, rowData.GetValue<string>("ktypeid"), rowData.GetValue<string>("blockno"),
                          rowData.GetValue<string>("prodate"), rowData.GetValue<string>("ftypeid"), rowData.GetValue<string>("stypeid")
                , rowData.GetValue<string>("c3typeid"), rowData.GetValue<string>("c4typeid"));
        }
        /// <summary>
        /// True when no visible detail row carries a positive sourcedlyorder, and blank rows are
        /// ignored. The change handler uses it so that a default rejection line is added only once.
        /// </summary>
        private bool IsOtherGridEmpty()
        {
            for (int i = 0; i < billOtherGrid.RecordCount; i++)
            {
                IHashObject otherData = billOtherGrid.GetRowData(i); //获取数据行
                if (otherData == null || otherData.Count == 0)
                    continue;
                if (otherData.GetValue<int>("sourcedlyorder") > 0)
                    return false;
            }
            return true;
        }
        //主表格列值改变事件处理
        private void DoMainGridColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // Only quantity and mode changes recalculate the accepted, sampled and rejected
            // values; warehouse, batch, date and custom-type changes take the second branch.
            if (e.Column.DataField == "qty"
                || e.Column.DataField == "qty3"
                || e.Column.DataField == "qty2"
                || e.Column.DataField == "mode")
            {
                IHashObject rowData = (IHashObject)e.RowData;
                // qty2 is the sampled quantity as it stands after the edit. It caps both accepted
                // and rejected.
                double qty2 = rowData.GetValue<double>("qty2");
                if (e.Column.DataField == "qty")
                {
                    double value = rowData.GetValue<double>("qty");
                    if (value > qty2)
                    {
                        value = Convert.ToDouble(e.OldValue);
                        rowData["qty"] = value;
                    }
                    // Rejected (qty3) is kept as sampled (qty2) minus accepted. If accepted
                    // exceeds sampled, the old value is restored first. Example: sampled 20,
                    // accepted typed as 25, old value 18, so accepted stays 18 and rejected
                    // becomes 2.
                    rowData["qty3"] = (qty2 - value);
                    // A default rejection line is added only when there is something rejected, the
                    // detail grid holds no line tied to a source row yet, and the edited row is
                    // the selected one. Otherwise the line would land under a different main row's
                    // details.
                    if ((qty2 - value) > 0 && IsOtherGridEmpty() && e.RowIndex == Form.MainGrid.SelectedRowIndex)
                        SetOtherGridDefaultData(rowData, (qty2 - value));
                }
                else if (e.Column.DataField == "qty3")
                {
                    double value = rowData.GetValue<double>("qty3");
                    if (value > qty2)
                    {
                        value = Convert.ToDouble(e.OldValue);
                        rowData["qty3"] = value;
                    }
                    // This mirrors the accepted branch: accepted is sampled minus rejected, after
                    // rejected is capped at the sampled quantity.
                    rowData["qty"] = qty2 - value;
                    // Example: sampled 20 and rejected typed as 4 give accepted 16. If the detail
                    // grid has no linked line and this row is selected, a rejection line of 4 is
                    // added.
                    if (value > 0 && e.Column.DataField == "qty3" && IsOtherGridEmpty() && e.RowIndex == Form.MainGrid.SelectedRowIndex)
                        SetOtherGridDefaultData(rowData, value);
                }
                else if (e.Column.DataField == "qty2")
                {
                    // Changing the sampled quantity resets the row to fully accepted. Accepted
                    // equals sampled and rejected is zero.
                    rowData["qty"] = qty2;
                    rowData["qty2"] = qty2;
                    rowData["qty3"] = 0;
                }
                else if (e.Column.DataField == "mode" && rowData.GetValue<string>("mode") == "全检")
                {
                    // Switching to full inspection makes the whole source quantity (sumqty) the
                    // sampled and accepted amount, with nothing rejected.
                    qty2 = rowData.GetValue<double>("sumqty");
                    rowData["qty"] = qty2;
                    rowData["qty2"] = qty2;
                    rowData["qty3"] = 0;
                }
                // The recalculated row is written back to the grid before the cache is touched.
                Form.MainGrid.ModifyRowData(e.RowIndex, rowData, true);
                // With nothing rejected, the row's rejection lines are dropped from the cache. The
                // visible detail grid is cleared only if it currently shows this row.
                if (rowData.GetValue<double>("qty3") == 0)
                {
                    if (e.RowIndex == Form.MainGrid.SelectedRowIndex)
                        Form.OtherGrid.Clear();
                    // Keyed by the source detail order, so every cached line for that source row
                    // is removed together.
                    otherGridData.Remove(rowData.GetValue<int>("sourcedlyorder"));
                }
                // After a manual mode change, not one made by a fill action, focus stays on the
                // mode column.
                if (e.Column.DataField == "mode" && !isFillActionExecute)
                    ((XWGrid)billMainGrid).FocusedColumn = e.Column;

                // A mode change reruns the formulas for mode and for the sampled quantity column,
                // while other quantity changes rerun the qty formulas.
                if (e.Column.DataField == "mode")
                {
                    CalcGridFormula((CMXWGrid)Form.MainGrid, e.Column.DataField, e.RowIndex);
                    CalcGridFormula((CMXWGrid) Form.MainGrid,
                                    Form.MainGrid.CMVchNumbers[TBillColumnNumField.bcnSumQty2].szDataBaseName, e.RowIndex);
                }
                else
                    CalcGridFormula((CMXWGrid)Form.MainGrid, Form.MainGrid.CMVchNumbers[TBillColumnNumField.bcnQty].szDataBaseName, e.RowIndex);
            }
            else if (e.Column.DataField == "kusercode" ||
                e.Column.DataField == "kfullname"
                || e.Column.DataField == "blockno"
                || e.Column.DataField == "prodate"
                || e.Column.DataField == "ct1fullname"
                || e.Column.DataField == "ct2fullname"
                || e.Column.DataField == "c3typeid"
                || e.Column.DataField == "c4typeid")
            {
                IHashObject rowData = (IHashObject)e.RowData;
                IHashObjectList datas;

                // Batch, date, warehouse and custom-type changes on a main row are pushed down to
                // its cached rejection lines so that they match on save.
                if (otherGridData.TryGetValue(rowData.GetValue<int>("sourcedlyorder"), out datas))
                {
                    foreach (IHashObject hashObject in datas)
                    {
                        // Only cached lines are updated here. Lines still only in the visible
                        // detail grid get these values from SaveOtherGridData on the next flush.
                        hashObject["ktypeid"] = rowData["ktypeid"];
                        hashObject["blockno"] = rowData["blockno"];
                        hashObject["prodate"] = rowData["prodate"];
                        hashObject["ftypeid"] = rowData["ftypeid"];
                        hashObject["stypeid"] = rowData["stypeid"];
                        hashObject["c3typeid"] = rowData["c3typeid"];
                        hashObject["c4typeid"] = rowData["c4typeid"];
                    }
                }
            }
        }
        /// <summary>
        /// 统一处理
        /// </summary>
        private void SetOtherGridDefaultData(IHashObject data, double qty)
        {
            // Appends one rejection line for the whole rejected quantity, copying the main row's
            // source links and numbers, with discount 0 and the rejection mode.
            HashObject rowdatat2 = new HashObject();
            rowdatat2["qty"] = qty;
            rowdatat2["sourcevchcode"] = data.GetValue<int>("sourcevchcode");
            rowdatat2["sourcevchtype"] = data.GetValue<int>("sourcevchtype");
            rowdatat2["sourcedlyorder"] = data.GetValue<int>("sourcedlyorder");
            rowdatat2["sourcevchcode2"] = data.GetValue<int>("sourcevchcode2");
            rowdatat2["sourcevchtype2"] = data.GetValue<int>("sourcevchtype2");
            rowdatat2["sourcedlyorder2"] = data.GetValue<int>("sourcedlyorder2");
            rowdatat2["ordernumber"] = data.GetValue<string>("ordernumber");
            rowdatat2["checknumber"] = data.GetValue<string>("checknumber");
            rowdatat2["discount"] = 0;
            rowdatat2["mode"] = "拒收";
            ((XWGrid)billOtherGrid).AppendRowData(rowdatat2);
            // The new line exists only in the visible grid until the next flush copies it into
            // otherGridData.
            otherGridModified = true;
        }
        //明细表格列值改变事件处理
        private void DoOtherGridColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // Reads the edited detail row, adjusts it by column, writes it back, and marks the
            // grid dirty.
            IHashObject rowData = ((DataGrid)Form.OtherGrid).GetRowData(e.RowIndex);
            if ((e.Column.DataField == "qty") && Convert.ToDouble(e.Value) <= 0)
            {
                // A quantity of zero or less empties the row so the grid discards it, which
                // removes the rejection line.
                rowData.Clear(); //DataGridControl若添加空行将自动删除(但凡不是新建空行都被自动删除)		
            }
            else
            {
                if (rowData != null)
                {
                    // Unlinked lines get the owning main row's links first, which may also set
                    // discount and a default mode.
                    InitOtherGridData(rowData);
                    if (e.Column.DataField == "mode")
                    {
                        // A rejected line carries no concession value. Any other assessment copies
                        // orderdiscount from the main row being edited.
                        if (rowData.GetValue<string>("mode") == "拒收") rowData["discount"] = 0;
                        else
                        {
                            // mainGridCurrIndex is set when a detail cell starts editing, so the
                            // discount comes from the main row that owns the line.
                            IHashObject rowData2 = ((DataGrid)Form.MainGrid).GetRowData(mainGridCurrIndex);
                            rowData["discount"] = rowData2.GetValue<double>("orderdiscount");
                        }
                    }
                    // Example: typing 12 stores 10, typing -3 stores 1, and 8.5 stays 8.5.
                    if (e.Column.DataField == "discount")
                    {
                        // The discount value is kept within (0, 10]. Values above 10 become 10,
                        // and zero or negative values become 1.
                        if (e.Value.ToQty() > 10)
                            e.Value = 10;
                        else if (e.Value.ToQty() <= 0)
                            e.Value = 1;
                    }
                }
            }
            ((DataGrid)Form.OtherGrid).ModifyRowData(e.RowIndex, rowData, true); //以此来调用ChangeMainRow更新金额行
            // The flag is set on every change, including the zero-quantity case that empties the
            // row.
            otherGridModified = true;
        }

        private void InitOtherGridData(IHashObject data)
        {
            // When no main row comes back for mainGridCurrIndex, nothing is copied and the line
            // stays unlinked.
            IHashObject orderRow = ((DataGrid)Form.MainGrid).GetRowData(mainGridCurrIndex);
            // Source links are copied only onto lines not yet tied to a main row. Lines that are
            // already linked keep their owner.
            if (data.GetValue<int>("sourcedlyorder") == 0 && orderRow != null)
            {
                data["sourcevchcode"] = orderRow.GetValue<int>("sourcevchcode");
                data["sourcevchtype"] = orderRow.GetValue<int>("sourcevchtype");
                data["sourcedlyorder"] = orderRow.GetValue<int>("sourcedlyorder");
                data["sourcevchcode2"] = orderRow.GetValue<int>("sourcevchcode2");
                data["sourcevchtype2"] = orderRow.GetValue<int>("sourcevchtype2");
                data["sourcedlyorder2"] = orderRow.GetValue<int>("sourcedlyorder2");
                data["ordernumber"] = orderRow.GetValue<string>("ordernumber");
                data["checknumber"] = orderRow.GetValue<string>("checknumber");
                data["discount"] = orderRow.GetValue<double>("orderdiscount");
                // An empty assessment defaults to concession acceptance. The automatically added
                // default line instead uses rejection.
                if(string.IsNullOrEmpty(data.GetValue<string>("mode")))
                    data["mode"] = "让步接收";
            }
        }
        //保存单据数据
        protected override void DisposeBillData(IHashObject data)
        {
            // The modified flag is forced on so that the currently shown detail lines are always
            // flushed into the cache before all cached lines are collected into details2.
            otherGridModified = true;
            // Flushes the selected row's lines, then refreshes the detail grid with its own saved
            // data.
            SaveOtherGridData(Form.MainGrid.SelectedRowIndex);
            ((XWGrid)billOtherGrid).Refresh(((XWGrid)billOtherGrid).SaveData());
            // details2 holds lines from every main row in the dictionary's enumeration order, not
            // in grid order.
            List<IHashObject> details2 = new List<IHashObject>();
            foreach (IHashObjectList hashObjectList in otherGridData.Values)
            {
                details2.AddRange(hashObjectList);
            }
            data["details2"] = details2;
            // Cleared because the cache and the grid now agree.
            otherGridModified = false;
        }

        /// <summary>
        /// 判断主表单元格事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoMainGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Cancels any main-grid edit that ColumnCanModify refuses for this row.
            DoCellBeginEdit(sender, e);
            if (!ColumnCanModify(e.Column as Column, e.RowIndex, e.RowData as IHashObject))
                e.Cancel = true;
        }

        /// <summary>
        /// 判断明细表单元格事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoOtherGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Only an allowed detail edit records the selected main row in mainGridCurrIndex, the
            // owner that InitOtherGridData later uses.
            DoCellBeginEdit(sender, e);
            if (!ColumnCanModify(e.Column as Column, e.RowIndex, e.RowData as IHashObject))
                e.Cancel = true;
            else
                mainGridCurrIndex = Form.MainGrid.SelectedRowIndex;
        }

        #region 删除行
        protected override void DeleteMainOneRow(CMXWGrid grid, IHashObject rowData)
        {
            // Lines with sourcedlyorder 0 have no cache entry, so only the detail grid is cleared
            // for them.
            base.DeleteMainOneRow(grid, rowData);
            // Deleting a main row also drops its cached rejection lines and clears the visible
            // detail grid.
            if (rowData != null && rowData.GetValue<int>("sourcedlyorder") != 0)
                otherGridData.Remove(rowData.GetValue<int>("sourcedlyorder"));
            ((XWGrid)Form.OtherGrid).Clear();
        }

        protected override void DeleteOtherOneRow(CMXWGrid grid, IHashObject rowData)
        {
            base.DeleteOtherOneRow(grid, rowData);
            // Marks the detail grid as changed so that the deletion is written back to the cache
            // on the next row switch or save.
            otherGridModified = true;
        }
        #endregion
        internal void DobtnReportClick(object sender, EventArgs e)
        {
            // Viewing the testing report requires the detail permission checked here. The message
            // uses the clicked menu item's text, so the sender must be a MenuItem.
            UIUtils.CheckError(!CheckDetailLimit(FuncDetailPowers.fdpViewShipmentPlan),
                               string.Format("你没有{0}{1}的权限，不能继续。", Form.Title, (sender as MenuItem).Text));
            IHashObject rowData = ((XWGrid)billMainGrid).SelectedRowData;
            // The report is tied to a saved detail row. Rows without dlyorder open nothing.
            if (rowData == null || rowData.GetValue<int>("dlyorder", 0) == 0) return;
            // Opens the testing report for this bill, keyed by voucher type, voucher code and the
            // row's dlyorder.
            IHashObject pageParams = new HashObject();
            pageParams["SourceVchtype"] = FBills.vchtype;
            pageParams["SourceVchcode"] = FBills.vchcode;
            pageParams["SourceDlyorder"] = rowData.GetValue<int>("dlyorder");
            PageManager.ShowModal(
                string.Format("{0}/BuyManage/BusinessManage/BuyTestingReport.gaml", "IndustryTrade"),
                pageParams);
        }
        internal void DoAfterProcessSort(object sender, System.EventArgs e)
        {
            // Sorting changes row order, so the detail grid is treated as changed and written
            // back.
            otherGridModified = true;
        }

        /// <summary>
        /// 设置单号的列的文本设置为蓝色，并且鼠标的样式设置为小手状态
        /// </summary>
        protected override void SetGridBillNumberColumnTextAndCursor()
        {
            // Styles the order-number and check-number columns in both grids as blue hand-cursor
            // links. Columns that are missing are skipped, and they match the cell-click handlers
            // below.
            base.SetGridBillNumberColumnTextAndCursor();
            if (billMainGrid != null)
            {
                Column column = billMainGrid.FindColumn("ordernumber", false);
                if (column != null)
                    billMainGrid.SetColumnTextColorAndCursor(column, "Blue", Cursors.Hand);
                column = billMainGrid.FindColumn("checknumber", false);
                if (column != null)
                    billMainGrid.SetColumnTextColorAndCursor(column, "Blue", Cursors.Hand);
            }
            if (billOtherGrid != null)
            {
                Column column = billOtherGrid.FindColumn("ordernumber", false);
                if (column != null)
                    billOtherGrid.SetColumnTextColorAndCursor(column, "Blue", Cursors.Hand);
                column = billOtherGrid.FindColumn("checknumber", false);
                if (column != null)
                    billOtherGrid.SetColumnTextColorAndCursor(column, "Blue", Cursors.Hand);
            }
        }

        /// <summary>
        /// Clicking ordernumber opens the bill in sourcevchtype2 and sourcevchcode2. Clicking
        /// checknumber opens the one in sourcevchtype and sourcevchcode. Empty numbers open
        /// nothing, and the column name match ignores case.
        /// </summary>
        protected override void billMainGrid_CellClick(object sender, DataGridCellClickEventArgs e)
        {
            base.billMainGrid_CellClick(sender, e);
            HashObject tempRow = e.RowData as HashObject;
            if (tempRow == null) return;
            if (string.Equals(e.Column.DataField, "ordernumber",
                              StringComparison.CurrentCultureIgnoreCase))
            {
                if (string.IsNullOrEmpty(tempRow.GetValue<string>("ordernumber")))
                    return;

                FunParams funParams = new FunParams();
                funParams.vchtype = tempRow.GetValue<int>("sourcevchtype2");
                funParams.vchcode = tempRow.GetValue<int>("sourcevchcode2");
                BillInterFace billInterFace = new BillInterFace();
                billInterFace.AllLoadBill(funParams);
            }
            else if (string.Equals(e.Column.DataField, "checknumber",
                                   StringComparison.CurrentCultureIgnoreCase))
            {
                if (string.IsNullOrEmpty(tempRow.GetValue<string>("checknumber")))
                    return;

                FunParams funParams = new FunParams();
                funParams.vchtype = tempRow.GetValue<int>("sourcevchtype");
                funParams.vchcode = tempRow.GetValue<int>("sourcevchcode");
                BillInterFace billInterFace = new BillInterFace();
                billInterFace.AllLoadBill(funParams);
            }
        }
        /// <summary>
        /// Works like the main-grid handler. Detail lines carry the same source fields, copied by
        /// InitOtherGridData or SetOtherGridDefaultData.
        /// </summary>
        protected override void billOtherGrid_CellClick(object sender, DataGridCellClickEventArgs e)
        {
            base.billOtherGrid_CellClick(sender, e);
            HashObject tempRow = e.RowData as HashObject;
            if (tempRow == null) return;
            if (string.Equals(e.Column.DataField, "ordernumber",
                              StringComparison.CurrentCultureIgnoreCase))
            {
                if (string.IsNullOrEmpty(tempRow.GetValue<string>("ordernumber")))
                    return;

                FunParams funParams = new FunParams();
                funParams.vchtype = tempRow.GetValue<int>("sourcevchtype2");
                funParams.vchcode = tempRow.GetValue<int>("sourcevchcode2");
                BillInterFace billInterFace = new BillInterFace();
                billInterFace.AllLoadBill(funParams);
            }
            else if (string.Equals(e.Column.DataField, "checknumber",
                                   StringComparison.CurrentCultureIgnoreCase))
            {
                if (string.IsNullOrEmpty(tempRow.GetValue<string>("checknumber")))
                    return;

                FunParams funParams = new FunParams();
                funParams.vchtype = tempRow.GetValue<int>("sourcevchtype");
                funParams.vchcode = tempRow.GetValue<int>("sourcevchcode");
                BillInterFace billInterFace = new BillInterFace();
                billInterFace.AllLoadBill(funParams);
            }
        }

        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // After base handling, blanks related ids when a selector cell's text is emptied on a
            // row that had a value.
            base.DoSelectionColumnChange(sender, e);
            // A change raised by the selector itself is skipped once and the flag is reset.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            SelectorColumn column = (sender as SelectorColumn);
            XWGrid grid = (column.OwningGrid as XWGrid);
            switch (column.DataField)
            {
                case "pusercode":
                case "pfullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            // Clearing the product text on a row that has a product empties the
                            // whole row.
                            grid.ModifySelectedRowData(null);
                        }
                    }
                    break;
                case "kusercode":
                case "kfullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject aData = grid.SelectedRowData;
                            aData["ktypeid"] = "";
                            aData["kusercode"] = "";
                            aData["kfullname"] = "";
                            // Clearing the warehouse empties the row when it has no product.
                            // Otherwise only the warehouse fields are blanked.
                            if (string.IsNullOrEmpty(aData.GetValue<string>("ptypeid")))
                                grid.ModifySelectedRowData(null);
                            else
                                grid.ModifySelectedRowData(aData);
                        }
                    }
                    break;
                case "ct1fullname":
                    // Clearing a custom type's text blanks its id and name but keeps the row,
                    // unlike clearing the product.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject aData = grid.SelectedRowData;
                            aData["ftypeid"] = "";
                            aData["ct1fullname"] = "";
                            grid.ModifySelectedRowData(aData);
                        }
                    }
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject aData = grid.SelectedRowData;
                            aData["stypeid"] = "";
                            aData["ct2fullname"] = "";
                            grid.ModifySelectedRowData(aData);
                        }
                    }
                    break;
            }
        }
        internal void DopmiToBillInStockClick(object sender, EventArgs e)
        {
            // Builds a purchase check-entry bill from this bill through DoBuildBill.
            DoBuildBill((int)TVchType.BillBuyCheckEntry);
        }

        protected override void SetGridCalcGroup(CMXWGrid grid)
        {
            // Replaces the grid's self-calculation groups with a single group of quantity, price,
            // amount, tax, discount and source quantity fields.
            grid.GridSelfCalcColumnGroup.Clear();
            List<string> calcGroup = new List<string>();
            // The main grid leaves qty out of its self-calculation group, because accepted,
            // sampled and rejected quantities are kept in step by hand in DoMainGridColumnChange.
            if (!grid.Name.Equals("MainGrid"))
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnQty].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnFzQty].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnFzQty2].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnPrice].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnTotal].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnTaxRate].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnTaxPrice].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnTaxAmount].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnDiscount].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnDiscountAmount].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnDiscountPrice].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnPlanPrice].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnPlanAmount].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnTax].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnCostPrice].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnSumQty].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnFromPerUseQty].szDataBaseName, ref calcGroup);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnFromPerUseTotal].szDataBaseName, ref calcGroup);

            //抽检数量作为基准数量的计算范围。
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bcnSumQty2].szDataBaseName, ref calcGroup);

            // All fields are registered as one group list on the grid.
            grid.GridSelfCalcColumnGroup.Add(calcGroup);
        }
    }
}
