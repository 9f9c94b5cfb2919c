/*
 * Drives a stock gain bill screen: it supplies the form layout, binds header editors and grids to
 * the shared bill machinery, and fills the grid from a saved bill, from another bill or from a
 * copy. SetButtonEnable and DoMainGridPopopMenuLoaded enable commands from BillModifyState,
 * BillState, the auditing switch and detail permissions. Grid handlers gate cell editing, clear
 * dependent ids when selector cells are emptied, and open batch and unit pickers whose callbacks
 * rewrite rows and re-run BillCalc. On save, DisposeBillData normalizes each detail, and
 * FormatBillXml adds serial records built from FBillSerialNo; FBills.vchtype is set before each
 * base initialization step.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Bills.BillsXml.StockManage;
using CommonClient.Bills;
using CommonClient.Selector;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using IndustryTradeClient.StockManage.Bills.BillSelector;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.StockManage.Bills.Proxy;
#endregion

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// Binds the generic bill action to this form type and its service proxy. It also implements
    /// the selector-parameter and grid-fill contracts, so other grid code can call
    /// SelectorPageParams, IsRowEmpty and CalcOneRow on it. Most members are overrides that call
    /// the base first and then add gain-bill specifics. Shared state lives in FBills (bill type,
    /// fields, titles), BillModifyState and BillState, which nearly every method reads.
    /// </summary>
    public class BillGainAction : BillParentAction<BillGainForm, BillGainServiceProxy>,
                                  ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Wraps an already built form; the base class keeps it as Form, and every override below
        /// reaches controls through that property.
        /// </summary>
        public BillGainAction(BillGainForm form)
            : base(form)
        {
        }

        /// <summary>
        /// No form is passed in here; CreateForm below is the override that builds one from the
        /// layout file.
        /// </summary>
        public BillGainAction()
        {
        }

        protected override BillGainForm CreateForm()
        {
            // The path is relative to the layout resources; renaming or moving the layout file
            // requires changing this string, or loading fails when the form is first needed.
            return GamlReader.LoadForm<BillGainForm>("StockManage/Bills/BillGain.gaml");
        }

        public override void Initialize()
        {
            // The bill type is assigned before base.Initialize so that base setup, GetBillName,
            // SetBillClass (which passes it to BillGainXml) and the selector parameters below all
            // see the same value. DoFormLoading assigns the same value again for the load path.
            FBills.vchtype = 14;
            base.Initialize();
            // The window title and the large caption label both show the bill name looked up from
            // the bill type; the Tag on the caption carries the colour choice for that label.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.blue;

            // initGrid is the starting modify state; SetButtonEnable keeps Print disabled while
            // the state is initGrid or tmNone.
            BillModifyState = TBillModifyState.initGrid;

            // 单据往来单位类型处理
            ((IDictionary<string, object>)Form.edtOType.SelectorPageParams)["vchtype"] = FBills.vchtype;
            ((IDictionary<string, object>)Form.edtOType.SelectorPageParams)["SelectOption"] = new List<BaseSelectOption>
                                                                                  {
                                                                                      BaseSelectOption.eGeneral,
                                                                                      BaseSelectOption.eCustomer,
                                                                                      BaseSelectOption.eProvider
                                                                                  };

            //自定义界面菜单初始化
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);

            //只在打开方式修改一次
            ProcessBillOpenType();
            // Both run after ProcessBillOpenType, so they see the open type it leaves behind;
            // AutoBuildSelf only acts when that type is still AutoBuild.
            AutoBuildSelf();
            AutoCopySelf();
        }

        private void AutoBuildSelf()
        {
            // Only bills opened in AutoBuild mode are filled from another bill's data; any other
            // open type leaves the form as base initialization left it.
            if (FBills.openType == TBillOpenType.AutoBuild)
            {
                // The open type is switched to BillInfo before the deferred load is queued, so a
                // second pass through this method does not queue another load.
                FBills.openType = TBillOpenType.BillInfo;

                // BeginInvoke defers the load until the dispatcher is free, after Initialize and
                // the rest of the current setup have finished and the grid is ready to receive
                // rows.
                Form.Dispatcher.BeginInvoke(() =>
                {
                    LoadBillDataFromOther(PageParams);
                    // Serial numbers travel in the optional "serialdata" list of PageParams; when
                    // the key is absent a null list is passed.
                    LoadSerialInfo(PageParams.GetValue("serialdata", (IList)null),true);
                });
            }
        }

        /// <summary>
        /// Expects data with a "details" list of row records and an "ndxData" list whose first
        /// record is the source bill header. Header editors are filled from that record, the source
        /// bill code and type are remembered in BillSourceInfo, and each detail is rewritten to
        /// carry only the quantity still open on the source before being placed in the grid.
        /// </summary>
        private void LoadBillDataFromOther(IHashObject data)
        {
            var details = data.GetValue<IList>("details");
            // With no details the method returns before the grid is cleared, so the form keeps
            // whatever it showed before.
            if (details == null) return;
            int nRow = -1;
            Form.MainGrid.Clear();
            // Assumes "ndxData" is present and holds at least one header record; only the first
            // record is read.
            var ndx = data.GetValue<IList>("ndxData")[0] as HashObject;
            Form.edtEType.Value = ndx.GetValue<string>("etypeid");
            Form.edtEType.Text = ndx.GetValue<string>("efullname");
            Form.edtDType.Value = ndx.GetValue<string>("projectid");
            Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            Form.edtKType.Value = ndx.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndx.GetValue<string>("kfullname");
            Form.edtSummary.Text = ndx.GetValue<string>("summary");
            //其他来源处理
            BillSourceInfo.bsiVchCode = ndx.GetValue<int>("vchcode");
            BillSourceInfo.bsiVchtype = ndx.GetValue<int>("vchtype");
            //表头自定义
            LoadUserDefineData(ndx);
            //表体处理
            foreach (HashObject rowData in details)
            {
                // Maps source field names onto this bill's column names: the base unit becomes the
                // row unit, the source row order and bill code become link fields, and the goods
                // sequence is reset to 0 so the row is treated as new.
                rowData[FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName] = rowData.GetValue<string>("baseunit");
                rowData[FBills.BillMainFields[TBillColumnNumField.vchdlyorder].szDataBaseName] = rowData.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.gatheringvchcode].szDataBaseName] = rowData.GetValue<int>("vchcode");
                rowData[FBills.BillMainFields[TBillColumnNumField.bizvchtype].szDataBaseName] =
                    BillSourceInfo.bsiVchtype;
                rowData[FBills.BillMainFields[TBillColumnNumField.ngoodsno].szDataBaseName] = 0;
                // When the row has no business bill code of its own, the source bill number is
                // used in its place.
                if (rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.dcBizVchCode].szDataBaseName)
                    .Equals(String.Empty))
                    rowData[FBills.BillMainFields[TBillColumnNumField.dcBizVchCode].szDataBaseName] =
                        rowData.GetValue<string>("number");

                double nQty = rowData.GetValue<double>("qty");
                // Only the part not yet carried forward is loaded. For example qty 10 with toqty 4
                // gives a load quantity of 6, and base quantity is set to the same 6.
                double nSaleQty = rowData.GetValue<double>("qty") - rowData.GetValue<double>("toqty");
                double nBaseQty = nSaleQty;
                var price = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName);
                var discountprice = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName);
                var taxPrice = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName);
                // Unit prices are re-derived from the source totals rather than trusted from the
                // price fields. For example total 100 over qty 10 gives price 10; with the open
                // quantity of 6 the new total becomes ToTotal(6 × 10) = 60.
                if (Math.Abs(nQty) > 0)
                {
                    price = rowData.GetValue<double>("total") / nQty;
                    discountprice = rowData.GetValue<double>("discounttotal") / nQty;
                    taxPrice = rowData.GetValue<double>("tax_total") / nQty;
                }
                else
                {
                    // A zero source quantity would divide by zero, so all three prices are forced
                    // to 0 and every derived total below also comes out 0.
                    price = 0;
                    discountprice = 0;
                    taxPrice = 0;
                }
                rowData[FBills.BillMainFields[TBillColumnNumField.goodsno].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = nSaleQty;
                rowData[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = nBaseQty;
                rowData[FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName] = Func.ToTotal(nSaleQty * price);
                rowData[FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName] = Func.ToTotal(nSaleQty * discountprice);
                // This column receives the difference between the taxed and the discounted
                // amounts. For example open qty 6, discount price 10 and tax price 11.3 give
                // ToTotal(67.8) − ToTotal(60) = 7.8, while taxtotal gets 67.8.
                rowData[FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName] = Func.ToTotal(nSaleQty * taxPrice) - Func.ToTotal(nSaleQty * discountprice);
                rowData[FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName] = Func.ToTotal(nSaleQty * taxPrice);
                // Only rows whose unit group is 2 or 3 get the derived unit prices written back;
                // other rows keep the price fields they arrived with, though their totals were
                // still recomputed from the derived prices.
                if (ExtendFuc.In(rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unitgroup].szDataBaseName), new int[] { 2, 3 }))
                {
                    rowData[FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName] = price;
                    rowData[FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName] = discountprice;
                    rowData[FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName] = taxPrice;
                }
                // ResetUnit adjusts the row's unit-related columns for the grid before it is
                // stored.
                ResetUnit(Form.MainGrid, rowData);
                nRow++;
                // nRow starts at −1, so the first detail targets index 0. Indices below RowCount −
                // 1 overwrite an existing grid row; from there on rows are appended.
                if (nRow < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(nRow, rowData);
                else
                    Form.MainGrid.AppendRowData(rowData);
            }
            // Runs once after all rows are in the grid, so the free-field reset sees the complete
            // detail set.
            ResetBillFreedomField();
        }

        protected override void ClearBillData()
        {
            base.ClearBillData();
        }

        protected override void SetBillClass()
        {
            base.SetBillClass();
            // The XML builder and the checker are created per bill type and form; both need
            // FBills.vchtype already set, which Initialize and DoFormLoading do before calling the
            // base.
            FBillXml = new BillGainXml(FBills.vchtype);
            FBillChecker = new BillGainChecker(FBills, Form);
        }

        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // Hands the base class the concrete editors, images and labels for number, date, audit
            // mark, bill mark, auditor, print count and pop-tip option, so shared code can update
            // them without knowing this form's layout.
            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }

        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // Save is allowed for a new bill, or for one being edited while it is a draft,
            // awaiting audit or rechecked. The save-power check is applied further down, after the
            // other flags are worked out.
            Form.btnSave.MainBtnEnable =
                BillModifyState == TBillModifyState.tmNew
                ||
                (BillModifyState == TBillModifyState.tmEdit &&
                 (BillState == TBillState.bsDraft || BillState == TBillState.bsAudit ||
                  BillState == TBillState.bsReCheck));
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Cancel is available only while the bill is being created or edited; several rules
            // below require Cancel to be disabled, tying Modify and Delete to browse-like states.
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.tmEdit ||
                                        BillModifyState == TBillModifyState.tmNew;
            // Two rule sets follow: one when bill auditing is switched on and one when it is off.
            // They differ in which bill states allow saving to draft and modifying.
            if (BillUseAuditing)
            {
                // Expanding the negation: save-to-draft is enabled when Save is enabled, when the
                // state is draft, recheck or the vildate state, or when the state is audit.
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && (BillState != TBillState.bsDraft && BillState != TBillState.bsReCheck && BillState != TBillState.bsVildate))
                    || BillState == TBillState.bsAudit;
                
                // Modify starts as enabled for an audit-state bill when the user has the
                // re-operate power, or for a draft when the user has the operate power.
                Form.btnModify.IsEnabled = !(BillState != TBillState.bsAudit || !PowerDetail.Detail[FuncDetailPowers.eReOperate]) || BillState == TBillState.bsDraft && PowerDetail.Detail[FuncDetailPowers.eOperate];
                // Modify is then narrowed: Cancel must be disabled (not editing) and the bill must
                // not be in its end state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                // Finally Modify needs browse mode and an audit or draft state; after this line a
                // recheck-state bill already has Modify disabled.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsAudit || BillState == TBillState.bsDraft) && BillModifyState == TBillModifyState.tmBrwose;
                if (BillState == TBillState.bsReCheck) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Expanding the negation: save-to-draft is enabled when Save is enabled and the
                // state is not vildate, when the bill is a draft, or when it is rechecked.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || BillState == TBillState.bsVildate) && BillState != TBillState.bsDraft) ||
                                         BillState == TBillState.bsReCheck;

                // Without auditing, Modify starts enabled for an audit or recheck bill with the
                // re-operate power, or a draft with the operate power.
                Form.btnModify.IsEnabled = !((BillState != TBillState.bsAudit && BillState != TBillState.bsReCheck)
                        || !PowerDetail.Detail[FuncDetailPowers.eReOperate]) || BillState == TBillState.bsDraft
                       && PowerDetail.Detail[FuncDetailPowers.eOperate];

                // Narrowed to: not editing, at least one of the two powers, and not in the end
                // state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.eReOperate] || PowerDetail.Detail[FuncDetailPowers.eOperate])
                                                                               && !FBills.isEndState;
                // Modify also needs browse mode and a recheck or draft state; a rechecked bill is
                // further blocked once the period has ended.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsReCheck || BillState == TBillState.bsDraft) &&
                                           BillModifyState == TBillModifyState.tmBrwose;
                if (BillState == TBillState.bsReCheck) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }

            // The save permission is applied last, so it can only switch off what the state rules
            // allowed; the menu entry mirrors the button.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.eSavePower];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Delete works only outside editing, in any of the five listed states, and only with
            // the delete permission.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled &&
                                       (BillState == TBillState.bsAudit || BillState == TBillState.bsDraft ||
                                        BillState == TBillState.bsVildate ||
                                        BillState == TBillState.bsReCheck || BillState == TBillState.bsReject)
                                       && PowerDetail.Detail[FuncDetailPowers.eDeletePower];

            // Print needs the print permission and a bill that is past the initGrid and tmNone
            // states, i.e. one that has been loaded or started.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.ePrintPower]
                                      && BillModifyState != TBillModifyState.initGrid
                                      && BillModifyState != TBillModifyState.tmNone
                                      && PowerDetail.Detail[FuncDetailPowers.ePrintPower];
            // Generating another bill from this one is possible only for a visible button, while
            // browsing, on a rechecked bill.
            Form.btnBuildBill.IsEnabled = Form.btnBuildBill.IsVisible
                                          && BillModifyState == TBillModifyState.tmBrwose
                                          && BillState == TBillState.bsReCheck;

            // Viewing the accounting voucher needs the voucher permission, browse mode and one of
            // the posted or modified states listed.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.eVouchVisiblePower]
                    && BillModifyState == TBillModifyState.tmBrwose
                    &&
                     (BillState == TBillState.bsReCheck
                    || BillState == TBillState.bsModify
                    || BillState == TBillState.bsReModify
                    || BillState == TBillState.bsLastYear
                    || BillState == TBillState.bsHaveCheck);

            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // Audit applies to bills waiting for audit or in the vildate state, while browsing
                // and before the end state; the menu entry mirrors it.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.tmBrwose &&
                                                 (BillState == TBillState.bsAudit ||
                                                  BillState == TBillState.bsVildate) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Un-audit works on rechecked or vildate bills; re-audit also accepts audit-state
                // bills; both need browse mode and no end state.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.tmBrwose &&
                                               (BillState == TBillState.bsReCheck ||
                                                BillState == TBillState.bsVildate) &&
                                                !FBills.isEndState;
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.tmBrwose &&
                                               (BillState == TBillState.bsAudit ||
                                                BillState == TBillState.bsReCheck ||
                                                BillState == TBillState.bsVildate) && !FBills.isEndState;
            }
            else
                Form.btnAuditing.IsVisible = false;

            // These masks run last and override all earlier rules: bills flagged last-year cannot
            // be modified or audited, and rejected bills cannot be audited, un-audited or
            // re-audited.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }

        protected override void IniSetControl()
        {
            base.IniSetControl();
            // Each title slot in FBills.BillTitles is tied to the editor that shows it, so base
            // code can read and write header values through the slots instead of the form.
            userDefinedBlock = Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.btDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.btNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.btDType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.btEType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.btKType].Controls = Form.edtKType;

            FBills.BillTitles[TBillTitleProperty.btSummary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.btOType].Controls = Form.edtOType;
            //自定义字段区域化改变。
            FBills.BillTitles[TBillTitleProperty.btUserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.btUserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.btUserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.btUserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.btUserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.btUserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.btUserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.btUserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.btUserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.btUserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.btUserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.btUserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.btUserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.btUserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.btUserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.btUserDefined16].Controls = Form.edtUserDefined16;
        }

        protected override void SetImageButton()
        {
            base.SetImageButton();
            // Runs after the base method; the top image-button panel is placed in the user-defined
            // panel when that panel exists, otherwise in the hbImgBtn1 bar.
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            // Each user-defined editor's label takes the display name held in its title slot; the
            // slots were linked to these editors in IniSetControl.
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined16].displayName;
        }

        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Builds the grid's context menu from scratch; the base method is not called. Each
            // item's Tag holds a TBillPopupItem value, which DoMainGridPopopMenuLoaded switches on
            // to enable or hide items, so a new item needs a Tag to be managed there.
            var menuPtype = new MenuItem
            {
                Text = "存货",
                Tag = TBillPopupItem.menuPtype,
                BeginGroup = true
            };
            menuPtype.Click += DoPtypeMenuClick;
            e.PopupMenu.Items.Add(menuPtype);
            menuPtype = new MenuItem
            {
                Text = "存货图片",
                Tag = TBillPopupItem.menuPtype,
            };
            // This item carries the same menuPtype tag as the first item, so the Loaded handler
            // treats both alike and leaves them unchanged.
            menuPtype.Click += DoPtypePictureMenuClick;
            e.PopupMenu.Items.Add(menuPtype);
            menuPtype = new MenuItem
            {
                Text = "序列号",
                Tag = TBillPopupItem.menuSerialNo,
            };
            menuPtype.Click += DobtnSerialNoClick;
            e.PopupMenu.Items.Add(menuPtype);
            // BeginGroup starts a new group in the menu, giving five groups: goods info, row
            // insert and delete, column fill, current stock, and cost import.
            menuPtype = new MenuItem
            {
                Text = "前插一行",
                Tag = TBillPopupItem.menuInsertF,
                BeginGroup = true
            };
            menuPtype.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(menuPtype);

            menuPtype = new MenuItem
            {
                Text = "后插一行",
                Tag = TBillPopupItem.menuInsertL
            };
            menuPtype.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(menuPtype);

            menuPtype = new MenuItem
            {
                Text = "删除一行",
                Tag = TBillPopupItem.menuDelete
            };
            menuPtype.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(menuPtype);

            // The three fill and clear items act on the focused column; the Loaded handler hides
            // them whenever that column may not be filled.
            menuPtype = new MenuItem
            {
                Text = "整列填充",
                BeginGroup = true,
                Tag = TBillPopupItem.menuColAllFill
            };
            menuPtype.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(menuPtype);

            menuPtype = new MenuItem
            {
                Text = "空白填充",
                Tag = TBillPopupItem.menuColEmptyFill
            };
            menuPtype.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(menuPtype);
            menuPtype = new MenuItem
            {
                Text = "整列清空",
                Tag = TBillPopupItem.menuColAllEmpty
            };
            menuPtype.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(menuPtype);
            menuPtype = new MenuItem
            {
                Text = "当前库存",
                BeginGroup = true,
                Tag = TBillPopupItem.menuBCCurrStock
            };
            menuPtype.Click += DoCurrGoodsStockMenuClick;
            e.PopupMenu.Items.Add(menuPtype);
            // The cost items import cost or recent purchase prices into the rows; they are enabled
            // only while editing and with the goods-cost detail permission.
            menuPtype = new MenuItem
            {
                Text = "成本计算并导入",
                Tag = TBillPopupItem.menuCostInsert,
                BeginGroup = true
            };
            menuPtype.Click += DoCostCalculate;
            e.PopupMenu.Items.Add(menuPtype);
            menuPtype = new MenuItem
            {
                Text = "导入参考成本",
                Tag = TBillPopupItem.menuRefCostImport
            };
            menuPtype.Click += DoImportRefPrice;
            e.PopupMenu.Items.Add(menuPtype);
            menuPtype = new MenuItem
            {
                Text = "导入最近采购价",
                Tag = TBillPopupItem.menuNewPurchaseCost
            };
            menuPtype.Click += DoImportRecPrice;
            e.PopupMenu.Items.Add(menuPtype);
        }
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (var item in e.PopupMenu.Items)
            {
                // Every menu item is cast to MenuItem, so the menu must hold only MenuItem objects
                // or the cast throws.
                var menu = (MenuItem)item;

                if (menu.Tag != null && menu.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)menu.Tag)
                    {
                        // Goods, spelling, goods query and picture items are left exactly as
                        // created.
                        case TBillPopupItem.menuPtype:
                            break;
                        case TBillPopupItem.menuWordSpell:
                            break;
                        case TBillPopupItem.menuPtypeQuery:
                            break;
                        case TBillPopupItem.menuPtypePicture:
                            break;

                        case TBillPopupItem.menuInsertF:
                        case TBillPopupItem.menuInsertL:
                        case TBillPopupItem.menuDelete:

                            // Inserting or deleting rows is blocked while browsing and allowed in
                            // any other modify state.
                            menu.IsEnabled = !(BillModifyState == TBillModifyState.tmBrwose);
                            break;
                        case TBillPopupItem.menuColAllFill:
                        case TBillPopupItem.menuColEmptyFill:
                        case TBillPopupItem.menuColAllEmpty:
                            // The fill items are first reset to visible and enabled, because the
                            // same menu objects may keep flags from an earlier opening; they are
                            // hidden and disabled when the focused column is read-only, the bill
                            // is browsed, or BillFunction marks the column basic or always hidden
                            // for filling.
                            menu.IsVisible = true;
                            menu.IsEnabled = true;
                            if (Form.MainGrid.FocusedColumn.IsReadOnly ||
                                BillModifyState == TBillModifyState.tmBrwose ||
                                BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) ||
                                BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                menu.IsVisible = false;
                                menu.IsEnabled = false;
                            }
                            break;
                        case TBillPopupItem.menuCostInsert:
                        case TBillPopupItem.menuRefCostImport:
                        case TBillPopupItem.menuNewPurchaseCost:
                            // The cost import items need a non-browse state and the goods-cost
                            // detail permission checked through CheckDetailLimit.
                            menu.IsEnabled = BillModifyState != TBillModifyState.tmBrwose &&
                                             CheckDetailLimit(FuncDetailPowers.eBillGoodsCost);
                            break;
                    }
                }
            }
        }

        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // The bill header is the first record of "ndxData"; all header editors, the old-bill
            // snapshot and the bill state come from it.
            var GridMaster = (HashObject)billData.GetValue<IList>("ndxData")[0];
            Form.edtBillDate.Text = GridMaster.GetValue<string>("date");
            Form.edtBillNumber.Text = GridMaster.GetValue<string>("number");
            // An id is kept only when its display name is present; a header with an id but no name
            // leaves the editor value empty so it does not point at an entry without a name.
            Form.edtEType.Value = string.IsNullOrEmpty(GridMaster.GetValue<string>("efullname")) ? "" : GridMaster.GetValue<string>("etypeid");
            Form.edtEType.Text = GridMaster.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(GridMaster.GetValue<string>("dfullname")) ? "" : GridMaster.GetValue<string>("projectid");
            Form.edtDType.Text = GridMaster.GetValue<string>("dfullname");
            Form.edtKType.Value = string.IsNullOrEmpty(GridMaster.GetValue<string>("kfullname")) ? "" : GridMaster.GetValue<string>("ktypeid");
            Form.edtKType.Text = GridMaster.GetValue<string>("kfullname");
            Form.edtSummary.Text = GridMaster.GetValue<string>("summary");
            LoadUserDefineData(GridMaster);
            Form.edtOType.Value = string.IsNullOrEmpty(GridMaster.GetValue<string>("ofullname")) ? "" : GridMaster.GetValue<string>("otypeid");
            Form.edtOType.Text = GridMaster.GetValue<string>("ofullname");
            // The counterpart editor's Tag carries the counterpart kind, "0" when there is none;
            // DisposeBillData converts this Tag back to an int for difatype.
            Form.edtOType.Tag = string.IsNullOrEmpty(GridMaster.GetValue<string>("ofullname")) ? "0" : GridMaster.GetValue<string>("difatype");
            // The input operator number is kept so DisposeBillData can write it back when an
            // existing bill is saved.
            FBills.inputno = GridMaster.GetValue<string>("inputno");
            BillOldBillInfo.obDate = GridMaster.GetValue<string>("date");
            BillOldBillInfo.obNumber = GridMaster.GetValue<string>("number");
            BillOldBillInfo.obInputName = GridMaster.GetValue<string>("inputname");
            // The loaded date, number, input name and timestamp are kept as the old-bill snapshot;
            // FormatBillXml sends the timestamp for every non-draft save.
            BillOldBillInfo.obTimeStamp = GridMaster.GetValue<int>("timestamp");
            AuditLeveal = GridMaster.GetValue<int>("auditleveal");
            // The "draft" value selects BillState, which the button rules and FormatBillXml read;
            // the same value is passed on to AfterLoadBill at the end.
            ReSetBillState(GridMaster.GetValue<int>("draft"));

            var focusDetail = billData.GetValue<IList>("details");
            var MainGridList = focusDetail;
            // The XML builder receives the loaded detail list as its back-detail data, and the
            // grid is refreshed from the same list object.
            FBillXml.SetBackDetailData(new[] { MainGridList });
            Form.MainGrid.Refresh(MainGridList);
            // Serial numbers load after the grid holds the detail rows, and RefreshGridData then
            // redoes the unit columns of every filled row.
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null),true);
            RefreshGridData();
            AfterLoadBill(GridMaster.GetValue<int>("draft"));
        }

        private void RefreshGridData()
        {
            // Walks every record, skips empty rows or rows without a goods id, and passes the rest
            // through ResetUnit before writing them back, so unit columns match each row's unit
            // setting after a load.
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                var data = Form.MainGrid.GetRowData(i);
                if (data == null ||
                    string.IsNullOrEmpty(
                        data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.fitemid].szDataBaseName)))
                    continue;
                ResetUnit(Form.MainGrid, data);
                Form.MainGrid.ModifyRowData(i, data);
            }
        }

        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            // The XML builder gets the current state; non-draft bills send the timestamp recorded
            // when the bill was loaded, while drafts send 0.
            FBillXml.BillState = BillState;
            if (BillState != TBillState.bsDraft)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else FBillXml.TimeStamp = 0;
            // Serial records are rebuilt from the given bill data at the moment the XML is
            // formatted, so they reflect the final detail rows.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            // The base result is used only as the list object and emptied at once; every record in
            // the returned list is built below.
            List<TBillSerialInfo> serialInfos = base.LoadBillSerialInfo(billData);
            serialInfos.Clear();
            foreach (BillDetail detail in billData.Details)
            {
                // Rows without a serial guid, or whose goods do not manage serial numbers
                // (manageserialno 0), produce no records.
                if (string.IsNullOrEmpty(detail.serialguid))
                    continue;
                if (detail.manageserialno == 0)
                    continue;
                List<TBillSerialNo> serialNos = null;
                // Serial numbers are looked up in FBillSerialNo by the row's serial guid; a guid
                // with no entry yields no records for that row.
                if (FBillSerialNo.TryGetValue(detail.serialguid, out serialNos))
                {
                    for (int j = 0; j < serialNos.Count; j++)
                    {
                        TBillSerialNo serialNo = serialNos[j];
                        // One record is produced per serial number, copying the row's bill links,
                        // goods, warehouse, custom types, batch, date, position and source-bill
                        // fields.
                        TBillSerialInfo serialInfo = new TBillSerialInfo();
                        serialInfo.VchCode = billData.vchcode;
                        serialInfo.VchType = FBills.vchtype;
                        serialInfo.DlyOrder = detail.dlyorder;
                        serialInfo.PtypeId = detail.ptypeid;
                        serialInfo.KtypeId = detail.ktypeid;
                        serialInfo.Custom1 = detail.ftypeid;
                        serialInfo.Custom2 = detail.stypeid;
                        serialInfo.Custom3 = detail.c3typeid;
                        serialInfo.Custom4 = detail.c4typeid;
                        serialInfo.BlockNo = detail.blockno;
                        serialInfo.ProDate = detail.prodate;
                        serialInfo.Position = detail.position;
                        serialInfo.SN = serialNo.SerialNo;
                        serialInfo.Comment = serialNo.Comment;
                        // Positive quantities mark the serial as coming in (1); zero or negative
                        // quantities mark it as going out (−1).
                        if (detail.qty > 0)
                            serialInfo.InOut = 1;
                        else
                            serialInfo.InOut = -1;
                        serialInfo.RowNo = detail.rowNo;
                        serialInfo.UsedType = detail.usedtype;
                        serialInfo.SourceVchCode = detail.sourcevchcode;
                        serialInfo.SourceVchType = detail.sourcevchtype;
                        serialInfo.SourceDlyOrder = detail.sourcedlyorder;
                        serialInfos.Add(serialInfo);
                    }
                }
            }
            return serialInfos;
        }

        protected override BillData DisposeBillData(BillData billData)
        {
            BillData dataBill = base.DisposeBillData(billData);
            // The period is the month of the bill date, so a bill dated in March gets period 3.
            dataBill.period = dataBill.billdate.Month;
            // New, copied and draft bills keep whatever inputno the base set; only other states
            // reuse the input number loaded with the bill.
            if (BillState != TBillState.bsCopy && BillState != TBillState.bsNew &&
                BillState != TBillState.bsDraft)
                dataBill.inputno = FBills.inputno;
            // The bill total is taken from SumTotal, and appoint and attach are fixed at 1 for
            // this bill type.
            dataBill.total = SumTotal;
            dataBill.appoint = 1;
            dataBill.attach = 1;
            // Counterpart fields are written only when a counterpart is chosen; difatype comes
            // from the editor Tag set in LoadBillData.
            if (!Form.edtOType.Value.ToString().Equals(String.Empty))
            {
                dataBill.difatype = Form.edtOType.Tag.ToInt32();
                dataBill.atypeid = Form.edtOType.Value.ToString();
            }

            int nRow = 0;
            foreach (BillDetail tmpDetail in billData.Details)
            {
                // custom5 gets the 1-based position of the row in the detail list, so the first
                // row holds "1" and the third "3".
                nRow ++;
                tmpDetail.custom5 = nRow.ToString();
                // The grid prices are saved before any unit conversion, so the grid-price fields
                // keep the values as entered per chosen unit.
                tmpDetail.gridprice = tmpDetail.price;
                tmpDetail.griddiscountprice = tmpDetail.discountprice;
                tmpDetail.gridtaxprice = tmpDetail.taxprice;
                // The header counterpart and warehouse are copied onto every row, replacing any
                // per-row warehouse value.
                tmpDetail.btypeid = dataBill.btypeid;
                tmpDetail.ktypeid = dataBill.ktypeid;
                tmpDetail.usedtype = 1;
                tmpDetail.groupId = 0;
                // A zero first unit rate is treated as 1, so the unit-2 division below never
                // divides by zero.
                tmpDetail.unitrate1 = tmpDetail.unitrate1 == 0 ? 1 : tmpDetail.unitrate1;
                // Drafts save with row order 0.
                if (BillState == TBillState.bsDraft) tmpDetail.dlyorder = 0;
                if (tmpDetail.unit == 2)
                {
                    // Unit 2 prices are divided by the first unit rate to get base-unit prices.
                    // For example 120 per box with rate 12 gives 10. The cost price is replaced
                    // only when the converted value is above 0.00001.
                    tmpDetail.qty = ClientCommonLibrary.Common.Func.ToQty(tmpDetail.qty) * tmpDetail.unitrate1;
                    tmpDetail.price = tmpDetail.price / tmpDetail.unitrate1;
                    tmpDetail.discountprice = tmpDetail.discountprice / tmpDetail.unitrate1;
                    tmpDetail.taxprice = tmpDetail.taxprice / tmpDetail.unitrate1;
                    var tmpCostTotal = tmpDetail.costprice / tmpDetail.unitrate1;
                    if (tmpCostTotal > 0.00001)
                        tmpDetail.costprice = tmpCostTotal;
                }
                else if (tmpDetail.unit == 3)
                {
                    // Unit 3 follows the same steps using the second unit rate.
                    tmpDetail.qty = ClientCommonLibrary.Common.Func.ToQty(tmpDetail.qty) * tmpDetail.unitrate2;
                    tmpDetail.price = tmpDetail.price / tmpDetail.unitrate2;
                    tmpDetail.discountprice = tmpDetail.discountprice / tmpDetail.unitrate2;
                    tmpDetail.taxprice = tmpDetail.taxprice / tmpDetail.unitrate2;
                    var tmpCostTotal = tmpDetail.costprice / tmpDetail.unitrate2;
                    if (tmpCostTotal > 0.00001)
                        tmpDetail.costprice = tmpCostTotal;
                }
                // New and copied bills reset the goods sequence to 0; other states keep the
                // existing value.
                tmpDetail.goodsno = (BillState == TBillState.bsNew || BillState == TBillState.bsCopy) ? 0 : tmpDetail.goodsno;
                // The saved quantity is the rounded base quantity; the assistant quantities and
                // toqty go through the same quantity rounding.
                tmpDetail.qty = ClientCommonLibrary.Common.Func.ToQty(tmpDetail.baseqty);
                tmpDetail.fzqty = ClientCommonLibrary.Common.Func.ToQty(tmpDetail.fzqty);
                tmpDetail.fzqty2 = ClientCommonLibrary.Common.Func.ToQty(tmpDetail.fzqty2);
                tmpDetail.toqty = ClientCommonLibrary.Common.Func.ToQty(tmpDetail.toqty);
                tmpDetail.total = ClientCommonLibrary.Common.Func.ToTotal(tmpDetail.total);
                // Saved rows carry no discount or tax: discount is 1, the discounted and
                // tax-inclusive totals equal the rounded total, and tax amounts are 0.
                tmpDetail.discount = 1;
                tmpDetail.discounttotal = tmpDetail.total;
                tmpDetail.tax = 0;
                tmpDetail.taxtotal = 0;
                tmpDetail.tax_total = tmpDetail.total;
                tmpDetail.costtotal = ClientCommonLibrary.Common.Func.ToTotal(tmpDetail.costtotal);
                tmpDetail.invoicetotal = ClientCommonLibrary.Common.Func.ToTotal(tmpDetail.invoicetotal);
                tmpDetail.vchtotal = ClientCommonLibrary.Common.Func.ToTotal(tmpDetail.vchtotal);
                tmpDetail.gatheringtotal = ClientCommonLibrary.Common.Func.ToTotal(tmpDetail.gatheringtotal);
                tmpDetail.freedom14 = ClientCommonLibrary.Common.Func.ToNumFreeDom(tmpDetail.freedom14);
                tmpDetail.freedom15 = ClientCommonLibrary.Common.Func.ToNumFreeDom(tmpDetail.freedom15);
                tmpDetail.freedom16 = ClientCommonLibrary.Common.Func.ToNumFreeDom(tmpDetail.freedom16);
                // The rounding precision for price depends on whether this bill type is listed in
                // DynamicPriceBitVchtypes. In both branches the discount and tax prices are then
                // set equal to the rounded price.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    tmpDetail.price = Func.ToTaxPrice(tmpDetail.price);
                    tmpDetail.discountprice = tmpDetail.price;
                    tmpDetail.taxprice = tmpDetail.price;
                }
                else
                {
                    tmpDetail.price = Func.ToPrice(tmpDetail.price);
                    tmpDetail.discountprice = tmpDetail.price;
                    tmpDetail.taxprice = tmpDetail.price;
                }
            }
            return dataBill;
        }

        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            // After the base handler runs, a BillGainGridSelector built for the owning grid,
            // FBills and the form handles the goods selection for the column that raised the
            // event.
            var billFunctions = new BillGainGridSelector(((SelectorColumn)sender).OwningGrid as CMXWGrid, FBills,
                                                         Form);
            billFunctions.DoPtypColumnSelected(sender);
        }

        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject data = Form.MainGrid.SelectedRowData; var column = (SelectorColumn)sender;
            // For the goods code or name columns, an empty row gets service query, general and
            // price options, while a row that already has goods gets only the general option. Both
            // cases then add the barcode options; every other column gets the general option only.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    ((IDictionary<string, object>)column.SelectorPageParams)["SelectOption"] = new List<BaseSelectOption>
                                                                                                   {
                                                                                                       BaseSelectOption.
                                                                                                           eSrvQuery,
                                                                                                       BaseSelectOption.
                                                                                                           eGeneral,
                                                                                                       BaseSelectOption.
                                                                                                           ePrvPrice
                                                                                                   };
                else
                    ((IDictionary<string, object>)column.SelectorPageParams)["SelectOption"] = new List<BaseSelectOption>
                                                                                                   {
                                                                                                       BaseSelectOption.
                                                                                                           eGeneral
                                                                                                   };
                (((IDictionary<string, object>)column.SelectorPageParams)[
                    "SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.eBarCode);
                (((IDictionary<string, object>)column.SelectorPageParams)[
                    "SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.eHasBarCode);
            }
            else ((IDictionary<string, object>)column.SelectorPageParams)["SelectOption"] = new List<BaseSelectOption>
                                                                                                {
                                                                                                    BaseSelectOption.
                                                                                                        eGeneral
                                                                                                };
            ((IDictionary<string, object>)column.SelectorPageParams)["vchtype"] = FBills.vchtype;
            ((IDictionary<string, object>)column.SelectorPageParams)["billDate"] = billDateEdit.Text;
            ((IDictionary<string, object>)column.SelectorPageParams)["ktypeid"] =
                BillFunction.CheckKtypeColExists(Form.MainGrid) && data != null &&
                !string.IsNullOrEmpty(data.GetValue<string>("ktypeid"))
                    ? data.GetValue<string>("ktypeid")
                    : Form.edtKType.Value;
            ((IDictionary<string, object>)column.SelectorPageParams)["filterStr"] = e.Edit.IsTextChanged
                                                                                        ? e.Edit.Text
                                                                                        : "";
            ((IDictionary<string, object>)column.SelectorPageParams)["realvchtype"] = FBills.realvchtype;
            ((IDictionary<string, object>)column.SelectorPageParams)["billdate"] = billDateEdit.Text;
        }

        /// <summary>
        /// Editing of any cell is cancelled when ColumnCanModify rejects the column for that row,
        /// so the same rules apply to direct edits and to other callers of ColumnCanModify.
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            var grid = (XWGrid)sender;
            var tmpField = e.Column.DataField;
            var rowData = (IHashObject)e.RowData;
            if (!ColumnCanModify(e.Column, e.RowIndex, rowData)) e.Cancel = true;

        }

        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // The base rules run first; a base rejection stands, and the checks below can only add
            // further rejections.
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;

            var tmpField = column.DataField;
            // Except for the goods and warehouse code or name columns, no cell may be edited until
            // the row has a goods id.
            if (tmpField != "pusercode" && tmpField != "pfullname" && tmpField != "kusercode" &&
                tmpField != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return false;
            }

            // The two assistant-quantity columns are editable only when BillFunction allows
            // assistant-unit input for this row.
            if (tmpField.Equals(FBills.BillMainFields[TBillColumnNumField.nCurrFZUnit].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data)) return false;
            }
            if (tmpField.Equals(FBills.BillMainFields[TBillColumnNumField.nCurrFZUnit2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data)) return false;
            }

            // Batch number, production date and position may be edited only for goods that manage
            // batches; a missing flag reads as 0 and locks them.
            if ((tmpField.Equals(FBills.BillMainFields[TBillColumnNumField.bc_blockno].szDataBaseName)
                 || tmpField.Equals(FBills.BillMainFields[TBillColumnNumField.production_date].szDataBaseName) ||
                 tmpField.Equals(FBills.BillMainFields[TBillColumnNumField.position].szDataBaseName))
                && data != null &&
                data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.managebatchno].szDataBaseName, 0) == 0)
                return false;
            // The spec, packing and the third and fourth custom-type columns are each editable
            // only when the goods manage that attribute.
            if (tmpField.Equals("ct1fullname") &&
                data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.managespec].szDataBaseName, 0) == 0)
                return false;
            if (tmpField.Equals("ct2fullname") &&
              data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.managepacking].szDataBaseName, 0) == 0)
                return false;
            if (tmpField.Equals("c3typeid") &&
                data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.managec3type].szDataBaseName, 0) == 0)
                return false;
            if (tmpField.Equals("c4typeid") &&
                data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.managec4type].szDataBaseName, 0) == 0)
                return false;

            return true;
        }

        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // isSelector marks a change that came from a selector pick; the flag is cleared and
            // this one change is skipped, so a picked value is not treated as a manual clear.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            var column = sender as SelectorColumn;
            var grid = column.OwningGrid as XWGrid;

            switch (column.DataField)
            {
                case "pusercode":
                case "pfullname":
                    // When a goods cell is emptied on a row that had goods, the whole row is
                    // cleared by writing null.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "kusercode":
                case "kfullname":
                    // When a warehouse cell is emptied, its id, code and name are cleared; the row
                    // stays if it still has goods, otherwise it is cleared entirely.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField))) break;
                        var data = grid.SelectedRowData;
                        data["ktypeid"] = "";
                        data["kusercode"] = "";
                        data["kfullname"] = "";
                        if (!string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                            grid.ModifySelectedRowData(data);
                        else
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "ct1fullname":
                    // Clearing the spec or packing name also clears the matching id, so no stale
                    // id is saved without its name.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            var data = grid.SelectedRowData;
                            data["ftypeid"] = "";
                            data["ct1fullname"] = "";
                            grid.ModifySelectedRowData(data);
                        }
                    }
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            var data = grid.SelectedRowData;
                            data["stypeid"] = "";
                            data["ct2fullname"] = "";
                            grid.ModifySelectedRowData(data);
                        }
                    }
                    break;
            }
        }

        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto = false)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            // Batch selection is skipped while browsing, for rows with no goods, and for goods
            // that do not manage batches.
            if (BillModifyState == TBillModifyState.tmBrwose)
                return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.managebatchno].szDataBaseName) == 0) return;
            var AOldRow = ARow;
            var selectRow = AOldRow;
            var hasRefreshSelectRow = false;
            // The stock query uses the header warehouse, or the row's warehouse when the grid has
            // a warehouse column and the row has one.
            string ktypeid = Form.edtKType.Value.ToString();
            bool ktypeidHasCol = BillFunction.CheckKtypeColExists(AGrid);
            if (ktypeidHasCol)
                ktypeid = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? ktypeid : data.GetValue<string>("ktypeid");
            // The picker is asked for stock of this goods filtered by warehouse, the four custom
            // types, the real bill type and the bill date, with the row's base quantity passed
            // along.
            var param = new HashObject();
            param["style"] = TSelectPStyle.eStock;
            param["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fitemid].szDataBaseName);
            param["ktypeid"] = ktypeid;
            param["btypeid"] = "";
            param["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.nspecial].szDataBaseName);
            param["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.nubandle].szDataBaseName);
            param["custom3"] = data.GetValue<string>("c3typeid", "");
            param["custom4"] = data.GetValue<string>("c4typeid", "");
            param["pstypeid"] = "";
            param["vchtype"] = FBills.realvchtype;
            param["billdate"] = billDateEdit.Text;
            param["qty"] = data.GetValue<double>("baseqty", 0.0);
            var billSelector = new StocksGoodsAction();
            billSelector.PageParams = param;
            billSelector.Form.ShowModal();
            // The callback receives the picked stock entries as a HashObjectList; one entry fills
            // the selected row, several entries are matched against or added to the grid.
            billSelector.OnSelected += delegate(HiddenField result)
                                        {
                                            var preitems=((HashObjectList)result.Value);
                                            if(preitems.Count==1)
                                            {
                                                // Each attribute is copied only when the grid has
                                                // the matching column, so hidden attributes keep
                                                // their current row values.
                                                if (BillFunction.CheckKtypeColExists(AGrid))
                                                {
                                                    
                                                    data["ktypeid"] = preitems[0].GetValue<string>("ktypeid");
                                                    data["kusercode"] = preitems[0].GetValue<string>("ktypeid_kusercode");
                                                    data["kfullname"] = preitems[0].GetValue<string>("ktypeid_kfullname");
                                                        
                                                }
                                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.nspecial].szDataBaseName))
                                                {
                                                    data["ftypeid"] = preitems[0].GetValue<string>("ftypeid");
                                                    data["ct1fullname"] = preitems[0].GetValue<string>("ftypeid_ffullname");                                               
                                                }
                                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.nubandle].szDataBaseName))
                                                {
                                                    data["stypeid"] = preitems[0].GetValue<string>("stypeid");
                                                    data["ct2fullname"] = preitems[0].GetValue<string>("stypeid_sfullname");                                               
                                                }
                                                if(!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.field125].szDataBaseName))
                                                    data["c3typeid"] = preitems[0].GetValue<string>("c3typeid");
                                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.field126].szDataBaseName))
                                                    data["c4typeid"] = preitems[0].GetValue<string>("c4typeid");
                                                data[AGrid.CMVchNumbers[TBillColumnNumField.dcBcBlockNo].szDataBaseName] = preitems[0].GetValue<string>("blockno");
                                                data[AGrid.CMVchNumbers[TBillColumnNumField.dcProductDate].szDataBaseName] = preitems[0].GetValue<string>("prodate");
                                                SetProduceDate(AGrid, data);
                                                // A copy is taken before the quantity changes, so
                                                // GridBaseQtyColumnChange receives the old and new
                                                // base quantity and recomputes dependent amounts.
                                                var tmpOldData = data.Clone();
                                                // A picked quantity only replaces the base quantity
                                                // when it is non-zero beyond 0.00001; otherwise the
                                                // row keeps its quantity.
                                                if (Math.Abs(preitems[0].GetValue<double>("inputqty")) > 0.00001)
                                                    data[AGrid.CMVchNumbers[TBillColumnNumField.dcBaseQty].szDataBaseName] = preitems[0].GetValue<double>("inputqty");
                                                AGrid.ModifySelectedRowData(data);
                                                var tmpColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.dcBaseQty].szDataBaseName);
                                                var tmpColumnEventArgs = new ColumnChangeEventArgs(data, ARow, tmpColumn,
                                                                                                   data.GetValue<double>(
                                                                                                       tmpColumn.DataField),
                                                                                                   tmpOldData.GetValue<double>(
                                                                                                       tmpColumn.DataField));
                                                // Row index −1 is passed here, where the other
                                                // branches pass an explicit row index.
                                                BillCalc.GridBaseQtyColumnChange(tmpColumn, tmpColumnEventArgs,
                                                                                 -1,
                                                                                 true,
                                                                                 tmpOldData);
                                                // The quantity formula is recalculated only when the
                                                // quantity was replaced; batch number and production
                                                // date formulas are always recalculated.
                                                if (Math.Abs(preitems[0].GetValue<double>("inputqty")) > 0.00001)
                                                    CalcGridFormula(AGrid,
                                                                    AGrid.CMVchNumbers[TBillColumnNumField.dcBaseQty].szDataBaseName,
                                                                    AGrid.SelectedRowIndex, false);
                                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.dcBcBlockNo].szDataBaseName, AGrid.SelectedRowIndex, false);
                                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.dcProductDate].szDataBaseName, AGrid.SelectedRowIndex, false);
                                            }
                                            else
                                            {
                                                // Each picked entry is handled in turn, starting
                                                // from a copy of the original row with row order 0
                                                // as the template for any new row.
                                                for(int i=0;i<preitems.Count;i++)
                                                {
                                                    bool tmpFind = false;
                                                    var tmpData = data.Clone();
                                                    tmpData["dlyorder"] = 0;
                                                    var tmpValue = preitems[i];
                                                    #region 块号信息赋值
                                                    var blockInfo = new TBillBlockNoInfo();
                                                    blockInfo.PtypeId = tmpValue.GetValue<string>("ptypeid", "");
                                                    blockInfo.KtypeId = tmpValue.GetValue<string>("ktypeid", "");
                                                    blockInfo.UserDefined01 = tmpValue.GetValue<string>("ftypeid", "");
                                                    blockInfo.UserDefined02 = tmpValue.GetValue<string>("stypeid", "");
                                                    blockInfo.UserDefined03 = tmpValue.GetValue<string>("c3typeid", "");
                                                    blockInfo.UserDefined04 = tmpValue.GetValue<string>("c4typeid", "");
                                                    #endregion
                                                    // Searches the grid for a row with the same goods,
                                                    // warehouse (the header warehouse when the row has
                                                    // none), four custom values, batch number and
                                                    // production date; an empty date compares as "".
                                                    for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                                                    {
                                                        var iRowData = (IHashObject)(AGrid.GetRowData(j));
                                                        if (iRowData == null) continue;
                                                        #region 单据明细块号信息赋值

                                                        var ptypeid = iRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fitemid].szDataBaseName, "");
                                                        var ktypeid2 = iRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ninvnum].szDataBaseName, "");
                                                        if (string.IsNullOrEmpty(ktypeid2)) ktypeid2 = Form.edtKType.Value.ToString();

                                                        var bc_blockno = iRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.dcBcBlockNo].szDataBaseName,
                                                                                           "");
                                                        var production_date =
                                                            iRowData.GetValue<string>(
                                                                AGrid.CMVchNumbers[TBillColumnNumField.dcProductDate].szDataBaseName, "");
                                                        var ct1fullname = iRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.nspecial].szDataBaseName,
                                                                                           "");
                                                        var ct2fullname = iRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.nubandle].szDataBaseName,
                                                                                           "");
                                                        var c3typeid = iRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.field125].szDataBaseName,
                                                                                           "");
                                                        var c4typeid = iRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.field126].szDataBaseName,
                                                                                           "");
                                                        #endregion
                                                        var tmpBlockNoInfo = new TBillBlockNoInfo
                                                        {
                                                            PtypeId = ptypeid,
                                                            KtypeId = ktypeid2,
                                                            UserDefined01 = ct1fullname,
                                                            UserDefined02 = ct2fullname,
                                                            UserDefined03 = c3typeid,
                                                            UserDefined04 = c4typeid
                                                        };
                                                        // A matching row only gets its quantity updated and
                                                        // recalculated, so picking a batch already in the
                                                        // bill does not add a duplicate row.
                                                        if (blockInfo.PtypeId.Equals(tmpBlockNoInfo.PtypeId)
                                                            && blockInfo.KtypeId.Equals(tmpBlockNoInfo.KtypeId)
                                                            && blockInfo.UserDefined01.Equals(tmpBlockNoInfo.UserDefined01)
                                                            && blockInfo.UserDefined02.Equals(tmpBlockNoInfo.UserDefined02)
                                                            && blockInfo.UserDefined03.Equals(tmpBlockNoInfo.UserDefined03)
                                                            && blockInfo.UserDefined04.Equals(tmpBlockNoInfo.UserDefined04)
                                                            && tmpValue.GetValue<string>("blockno").Equals(bc_blockno)
                                                            && tmpValue.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(production_date) ? "" : production_date)
                                                            )
                                                        {
                                                            var tmpOldData = iRowData.Clone();
                                                            if (Math.Abs(tmpValue.GetValue<double>("inputqty")) > 0.00001)
                                                                iRowData[AGrid.CMVchNumbers[TBillColumnNumField.dcBaseQty].szDataBaseName] = tmpValue.GetValue<double>("inputqty");
                                                            AGrid.ModifyRowData(j, iRowData);
                                                            var tmpColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.dcBaseQty].szDataBaseName);
                                                            var tmpColumnEventArgs = new ColumnChangeEventArgs(iRowData, j, tmpColumn,
                                                                                                               iRowData.
                                                                                                                   GetValue
                                                                                                                   <double>(
                                                                                                                       tmpColumn
                                                                                                                           .
                                                                                                                           DataField),
                                                                                                               tmpOldData.
                                                                                                                   GetValue
                                                                                                                   <double>(
                                                                                                                       tmpColumn
                                                                                                                           .
                                                                                                                           DataField));
                                                            BillCalc.GridBaseQtyColumnChange(tmpColumn, tmpColumnEventArgs,
                                                                                             j,
                                                                                             true,
                                                                                             tmpOldData);
                                                            if (Math.Abs(tmpValue.GetValue<double>("inputqty")) > 0.00001)
                                                                CalcGridFormula(AGrid,
                                                                                AGrid.CMVchNumbers[
                                                                                    TBillColumnNumField.dcBaseQty].
                                                                                    szDataBaseName, j, false);
                                                            tmpFind = true;
                                                            // If the matched row is the row the user started
                                                            // from, that row counts as used, so later unmatched
                                                            // entries are inserted as new rows instead of
                                                            // overwriting it.
                                                            if (j == selectRow) hasRefreshSelectRow = true;
                                                            break;
                                                        }
                                                    }
                                                    if (!tmpFind)
                                                    {
                                                        // The first unmatched entry fills the row the user
                                                        // started from; later ones are inserted. For example
                                                        // three new batches picked from row 5 fill row 5 and
                                                        // insert rows 6 and 7.
                                                        if (!hasRefreshSelectRow)
                                                        {
                                                            var nCurrRowData = (IHashObject)
                                                                              (AGrid.GetRowData(selectRow));
                                                            nCurrRowData[AGrid.CMVchNumbers[TBillColumnNumField.dcBcBlockNo].szDataBaseName] =
                                                                tmpValue.GetValue<string>("blockno");
                                                            nCurrRowData[AGrid.CMVchNumbers[TBillColumnNumField.dcProductDate].szDataBaseName] = tmpValue.GetValue<string>("prodate");
                                                            SetProduceDate(AGrid, nCurrRowData);
                                                            if (BillFunction.CheckKtypeColExists(AGrid))
                                                            {
                                                                nCurrRowData["ktypeid"] = tmpValue.GetValue<string>("ktypeid");
                                                                nCurrRowData["kusercode"] = tmpValue.GetValue<string>("ktypeid_kusercode");
                                                                nCurrRowData["kfullname"] = tmpValue.GetValue<string>("ktypeid_kfullname");

                                                            }
                                                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.nspecial].szDataBaseName))
                                                            {
                                                                nCurrRowData["ftypeid"] = tmpValue.GetValue<string>("ftypeid");
                                                                nCurrRowData["ct1fullname"] = tmpValue.GetValue<string>("ftypeid_ffullname");
                                                            }
                                                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.nubandle].szDataBaseName))
                                                            {
                                                                nCurrRowData["stypeid"] = tmpValue.GetValue<string>("stypeid");
                                                                nCurrRowData["ct2fullname"] = tmpValue.GetValue<string>("stypeid_sfullname");
                                                            }
                                                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.field125].szDataBaseName))
                                                                nCurrRowData["c3typeid"] = tmpValue.GetValue<string>("c3typeid");
                                                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.field126].szDataBaseName))
                                                                nCurrRowData["c4typeid"] = tmpValue.GetValue<string>("c4typeid");
                                                            var tmpOldData = nCurrRowData.Clone();
                                                            if (Math.Abs(tmpValue.GetValue<double>("inputqty")) > 0.00001)
                                                                nCurrRowData[AGrid.CMVchNumbers[TBillColumnNumField.dcBaseQty].szDataBaseName] =
                                                                    tmpValue.GetValue<double>("inputqty");
                                                            AGrid.ModifyRowData(selectRow,
                                                                               nCurrRowData);
                                                            var tmpColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.dcBaseQty].szDataBaseName);
                                                            var tmpColumnEventArgs = new ColumnChangeEventArgs(nCurrRowData,
                                                                                                               selectRow,
                                                                                                               tmpColumn,
                                                                                                               nCurrRowData
                                                                                                                   .GetValue
                                                                                                                   <double>(
                                                                                                                       tmpColumn
                                                                                                                           .
                                                                                                                           DataField),
                                                                                                               tmpOldData
                                                                                                                   .GetValue
                                                                                                                   <double>(
                                                                                                                       tmpColumn
                                                                                                                           .
                                                                                                                           DataField));
                                                            BillCalc.GridBaseQtyColumnChange(tmpColumn,
                                                                                             tmpColumnEventArgs,
                                                                                             selectRow,
                                                                                             true,
                                                                                             tmpOldData);
                                                            if (Math.Abs(tmpValue.GetValue<double>("inputqty")) > 0.00001)
                                                                CalcGridFormula(AGrid,
                                                                                AGrid.CMVchNumbers[
                                                                                    TBillColumnNumField.dcBaseQty].
                                                                                    szDataBaseName,
                                                                                selectRow, false);
                                                            CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.dcBcBlockNo].szDataBaseName, selectRow, false);
                                                            CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.dcProductDate].szDataBaseName, selectRow, false);
                                                            hasRefreshSelectRow = true;
                                                        }
                                                        else
                                                        {
                                                            if (BillFunction.CheckKtypeColExists(AGrid))
                                                            {
                                                                tmpData["ktypeid"] = tmpValue.GetValue<string>("ktypeid");
                                                                tmpData["kusercode"] = tmpValue.GetValue<string>("ktypeid_kusercode");
                                                                tmpData["kfullname"] = tmpValue.GetValue<string>("ktypeid_kfullname");

                                                            }
                                                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.nspecial].szDataBaseName))
                                                            {
                                                                tmpData["ftypeid"] = tmpValue.GetValue<string>("ftypeid");
                                                                tmpData["ct1fullname"] = tmpValue.GetValue<string>("ftypeid_ffullname");
                                                            }
                                                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.nubandle].szDataBaseName))
                                                            {
                                                                tmpData["stypeid"] = tmpValue.GetValue<string>("stypeid");
                                                                tmpData["ct2fullname"] = tmpValue.GetValue<string>("stypeid_sfullname");
                                                            }
                                                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.field125].szDataBaseName))
                                                                tmpData["c3typeid"] = tmpValue.GetValue<string>("c3typeid");
                                                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.field126].szDataBaseName))
                                                                tmpData["c4typeid"] = tmpValue.GetValue<string>("c4typeid");
                                                            tmpData[AGrid.CMVchNumbers[TBillColumnNumField.dcBcBlockNo].szDataBaseName] =
                                                                tmpValue.GetValue<string>("blockno");
                                                            tmpData[AGrid.CMVchNumbers[TBillColumnNumField.dcProductDate].szDataBaseName] = tmpValue.GetValue<string>("prodate");
                                                            SetProduceDate(AGrid, tmpData);
                                                            // Inserted rows get goods sequence 0 and a fresh row
                                                            // guid, so they are not confused with the template
                                                            // row they were copied from.
                                                            tmpData[AGrid.CMVchNumbers[TBillColumnNumField.ngoodsno].szDataBaseName] = 0;
                                                            tmpData[AGrid.CMVchNumbers[TBillColumnNumField.dcRowGuid].szDataBaseName] = Guid.NewGuid().ToString();
                                                            // The new row is inserted after AOldRow, and the
                                                            // calculations that follow address it as AOldRow +
                                                            // 1. AOldRow then moves forward, so the next
                                                            // inserted row follows this one.
                                                            AGrid.InsertForceRowData(AOldRow, tmpData);
                                                            var tmpOldData = tmpData.Clone();
                                                            if (Math.Abs(tmpValue.GetValue<double>("inputqty")) > 0.00001)
                                                                tmpData[AGrid.CMVchNumbers[TBillColumnNumField.dcBaseQty].szDataBaseName] = tmpValue.GetValue<double>("inputqty");
                                                            var tmpColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.dcBaseQty].szDataBaseName);
                                                            var tmpColumnEventArgs = new ColumnChangeEventArgs(tmpData,
                                                                                                               AOldRow + 1,
                                                                                                               tmpColumn,
                                                                                                               tmpData.
                                                                                                                   GetValue
                                                                                                                   <double>(
                                                                                                                       tmpColumn
                                                                                                                           .
                                                                                                                           DataField),
                                                                                                               tmpOldData
                                                                                                                   .GetValue
                                                                                                                   <double>(
                                                                                                                       tmpColumn
                                                                                                                           .
                                                                                                                           DataField));
                                                            BillCalc.GridBaseQtyColumnChange(tmpColumn,
                                                                                             tmpColumnEventArgs,
                                                                                             AOldRow + 1,
                                                                                             true,
                                                                                             tmpOldData);
                                                            if (Math.Abs(tmpValue.GetValue<double>("inputqty")) > 0.00001)
                                                                CalcGridFormula(AGrid,
                                                                                AGrid.CMVchNumbers[
                                                                                    TBillColumnNumField.dcBaseQty].
                                                                                    szDataBaseName, AOldRow + 1, false);
                                                            CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.dcBcBlockNo].szDataBaseName, AOldRow + 1, false);
                                                            CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.dcProductDate].szDataBaseName, AOldRow + 1, false);
                                                            AOldRow++;

                                                        }

                                                    }
                                                }
                                            }
                                            // After selection, focus can move to the next editable
                                            // column after the one that was focused.
                                            if (ASelectNextCol)
                                            {
                                                
                                                var nextcol = BlockNoFindNextEditColumn(AGrid,
                                                                 ((DataGrid)AGrid).
                                                                     FocusedColumn.DataField);
                                                if (nextcol != null) nextcol.Focus();
                                            }

                                            // The bill is put into new-entry mode after the
                                            // selection, a state in which SetButtonEnable allows
                                            // Save.
                                            BillModifyState = TBillModifyState.tmNew;
                                        };
        }

        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);
            // Unit changes are blocked while browsing; the row copy is taken before any check so
            // ChangeUnit can hand the pre-change values to BillCalc.
            if (BillModifyState == TBillModifyState.tmBrwose)
                return;
            var rowData = Form.MainGrid.SelectedRowData;
            var oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            var baseUnit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.baseunit].szDataBaseName, "");
            var FzUnit1 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.iWgtUnit].szDataBaseName, "");
            var FzUnit2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.nWgtUnit2].szDataBaseName, "");

            // A unit picker is only useful when the goods have a base unit and at least one
            // assistant unit.
            if (baseUnit.Equals(string.Empty) || (FzUnit1.Equals(string.Empty) && FzUnit2.Equals(string.Empty))) return;
            // For bill types listed in CanUseQtyZeroVchTypes, rows whose quantity is effectively
            // zero do not open the unit picker.
            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) &&
                Math.Abs(rowData.GetValue(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0.0)) < 0.0000001) return;

            var param = new HashObject();
            param["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            var UnitSelectPage=new SelectUnitAction();
            UnitSelectPage.PageParams = param;
            UnitSelectPage.Form.ShowModal();
            UnitSelectPage.OnSelected += delegate(IHashObject result){
                                                     // A missing unit reads as 1 on both sides;
                                                     // ChangeUnit runs only when the picked unit differs
                                                     // from the current one.
                                                     var oldUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unitgroup].szDataBaseName, 1);
                                                     var newUnit = result.GetValue<int>("unit", 1);
                                                     if (!(oldUnit == newUnit))
                                                     {
                                                         ChangeUnit(rowData, oldData, oldUnit, newUnit, result);
                                                     }
                                                 };
        }
     

        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit,
                                IHashObject result)
        {
            // A quantity within 0.0000001 of zero is snapped to exactly 0 in both quantity fields,
            // so tiny rounding remainders do not flow into the unit conversion.
            if (Math.Abs(rowData.GetValue(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0.0)) < 0.00000010)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = 0;
            } 
            rowData["unit"] = newUnit;
            // BillCalc recomputes the row for the unit column with the pre-change copy, and
            // AfterChangeUnit runs before the row is written back to the selected grid row.
            BillCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.unitgroup].szDataBaseName), null, -1, true, oldData);
            AfterChangeUnit(Form.MainGrid, rowData);
            Form.MainGrid.ModifySelectedRowData(rowData);
        }

        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            var data = Form.MainGrid.SelectedRowData;
            // The column's own parameter object is reused and changed in place when it exists, so
            // the values set here persist on the column; a new object is used only when the column
            // has none.
            var selectorPageParams = column.SelectorPageParams != null
                                         ? column.SelectorPageParams
                                         : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                // Same option rules as DoMainGridPtypeColumnButtonClick, but the warehouse comes
                // from the row whenever it has one, without checking that the grid has a warehouse
                // column.
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    ((IDictionary<string, object>)selectorPageParams)["SelectOption"] = new List<BaseSelectOption>
                                                                 {
                                                                     BaseSelectOption.eSrvQuery,
                                                                     BaseSelectOption.eGeneral,
                                                                     BaseSelectOption.ePrvPrice
                                                                 };
                else
                    ((IDictionary<string, object>)selectorPageParams)["SelectOption"] = new List<BaseSelectOption>
                                                                 {
                                                                     BaseSelectOption.eGeneral
                                                                 };
                (((IDictionary<string, object>)selectorPageParams)["SelectOption"] as List<BaseSelectOption>).Add(
                    BaseSelectOption.eBarCode);
                (((IDictionary<string, object>)selectorPageParams)["SelectOption"] as List<BaseSelectOption>).Add(
                    BaseSelectOption.eHasBarCode);
            }
            else ((IDictionary<string, object>)selectorPageParams)["SelectOption"] = new List<BaseSelectOption>
                                                             {
                                                                 BaseSelectOption.eGeneral
                                                             };
            ((IDictionary<string, object>)selectorPageParams)["vchtype"] = FBills.vchtype;
            ((IDictionary<string, object>)selectorPageParams)["ktypeid"] = (
                data != null && !string.IsNullOrEmpty(data.GetValue<string>("ktypeid")))
                                                                ? data.GetValue<string>("ktypeid")
                                                                : Form.edtKType.Value;
            ((IDictionary<string, object>)selectorPageParams)["filterStr"] =
                edit.IsTextChanged
                    ? edit.Text
                    : "";
            return selectorPageParams;
        }

        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The bill type and the grid, serial grid, serial buttons and previous or next bill
            // menus are assigned before the base handler runs, so the base load sees them.
            FBills.vchtype = 14;
            billMainGrid = Form.MainGrid;
            MainSerialGrid = Form.SerialGrid;
            imgBtnMainSerialNo = Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        #region 自定义实现

        /// <summary>
        /// A row counts as empty when it does not exist or has no goods id; grid fill and row
        /// checks use this to skip blank rows.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            var data = grid.GetRowData(nRow);
            return data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.fitemid].szDataBaseName));
        }

        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill types listed in AllNoCalcVchTypes are recalculated by the no-calculation grid
            // engine; all others go through the full BillCalc row calculation.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }
        #endregion

        internal void DopmiToFactStockInLibClick(object sender, EventArgs e)
        {
            // Asks the service for the data needed to build a bill of type 46 from the current
            // bill, then tags the result with this bill as its source and 46 as the target type.
            this.Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 46,result =>
            {
                var data = result;
                data["sourcevchtype"] = FBills.vchtype;
                data["sourcevchcode"] = FBills.vchcode;
                data["dvchtype"] = 46;
                var details = result.GetValue<System.Collections.IList>("details");
                bool find = false;
                // Looks for at least one detail with a positive quantity; CheckError receives true
                // when there is none, with a message naming the target bill type.
                foreach (HashObject item in details)
                {
                    if (item.GetValue<double>("qty") > 0)
                    {
                        find = true;
                        break;
                    }
                }
                UIUtils.CheckError(!find, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(46)));
                BillInterFace service = new BillInterFace();
                // The prepared data goes to BillInterFace.AllBuildBill to create the target bill.
                service.AllBuildBill(data);
            });
        }

        protected override void LoadCopyData(IHashObject param)
        {
           base.LoadCopyData(param);
           var details = param.GetValue<IList>("details");
           // Nothing is loaded when the copy has no details; the header then stays as the base
           // copy left it.
           if (details == null || details.Count == 0) return;
           // The copy header comes from "ndx", and the department id from "dtypeid", unlike
           // LoadBillDataFromOther, which reads "ndxData" and "projectid".
           var ndx = param.GetValue<IHashObject>("ndx");
           Form.edtEType.Value = ndx.GetValue<string>("etypeid");
           Form.edtEType.Text = ndx.GetValue<string>("efullname");
           Form.edtDType.Value = ndx.GetValue<string>("dtypeid");
           Form.edtDType.Text = ndx.GetValue<string>("dfullname");
           Form.edtKType.Value = ndx.GetValue<string>("ktypeid");
           Form.edtKType.Text = ndx.GetValue<string>("kfullname");
           Form.edtSummary.Text = ndx.GetValue<string>("summary");
           LoadUserDefineData(ndx);
           int nRow = 0;
           Form.MainGrid.Clear();
           foreach (HashObject rowData in details)
           {
               rowData[FBills.BillMainFields[TBillColumnNumField.ngoodsno].szDataBaseName] = 0;
               if (rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.dcBizVchCode].szDataBaseName)
                   .Equals(String.Empty))
                   rowData[FBills.BillMainFields[TBillColumnNumField.dcBizVchCode].szDataBaseName] =
                       rowData.GetValue<string>("number");

               double nQty = rowData.GetValue<double>("qty");
               // A copy takes the full quantity of each row; unlike the auto-build load, toqty is
               // not subtracted.
               double nSaleQty = rowData.GetValue<double>("qty");
               double nBaseQty = nSaleQty;
               var price = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName);
               var discountprice = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName);
               var taxPrice = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName);
               // Prices are re-derived from the row totals the same way as in
               // LoadBillDataFromOther, with zero-quantity rows getting zero prices.
               if (Math.Abs(nQty) > 0)
               {
                   price = rowData.GetValue<double>("total") / nQty;
                   discountprice = rowData.GetValue<double>("discounttotal") / nQty;
                   taxPrice = rowData.GetValue<double>("tax_total") / nQty;
               }
               else
               {
                   price = 0;
                   discountprice = 0;
                   taxPrice = 0;
               }
               rowData[FBills.BillMainFields[TBillColumnNumField.goodsno].szDataBaseName] = 0;
               rowData[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = nSaleQty;
               rowData[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = nBaseQty;
               rowData[FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName] = Func.ToTotal(nSaleQty * price);
               rowData[FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName] = Func.ToTotal(nSaleQty * discountprice);
               rowData[FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName] = Func.ToTotal(nSaleQty * taxPrice) - Func.ToTotal(nSaleQty * discountprice);
               rowData[FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName] = Func.ToTotal(nSaleQty * taxPrice);
               // Only unit group 2 or 3 rows get the derived prices written back; the unit columns
               // are then reset before the row is placed in the grid.
               if (ExtendFuc.In(rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unitgroup].szDataBaseName), new int[] { 2, 3 }))
               {
                   rowData[FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName] = price;
                   rowData[FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName] = discountprice;
                   rowData[FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName] = taxPrice;
               }
               ResetUnit(Form.MainGrid, rowData);
               nRow++;
               if (nRow < Form.MainGrid.RowCount - 1)
                   Form.MainGrid.ModifyRowData(nRow, rowData);
               else
                   Form.MainGrid.AppendRowData(rowData);
           }
           // When the copy carries serial numbers, they replace FBillSerialNo; LoadBillSerialInfo
           // later finds them by each row's serial guid.
           if (param.ContainsKey("serialno"))
               this.FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }
    }
}
