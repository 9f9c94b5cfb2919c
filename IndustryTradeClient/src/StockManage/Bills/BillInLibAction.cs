/*
 * Drives the stock-in bill form (vchtype 140): it loads the form from gaml, binds header controls
 * and user-defined fields to the shared bill model FBills, and overrides the base bill-action
 * hooks that load, show, edit, check and package bill data. Data comes in three ways: from the
 * server (LoadBillData), from another bill passed in PageParams (LoadBillDataFromOther), or from a
 * copy package that PackageCopyData writes and LoadCopyData reads. On save, DisposeBillData,
 * LoadBillSerialInfo and FormatBillXml turn grid rows into base-unit values for the XML builder.
 * Grid events decide which cells can be edited and open modal selectors whose OnSelected callbacks
 * write back into grid rows, while SetButtonEnable recomputes every button and menu from
 * BillState, BillModifyState and detail powers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Bills;
using CommonClient.Bills.BillByStockNumberSelecor;
using CommonClient.Bills.BillSelector;
using CommonClient.Report.Template;
using CommonClient.Selector;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

using IndustryTradeClient.StockManage.Bills.BillCheck;
using IndustryTradeClient.StockManage.Bills.BillSelector;

using IndustryTradeServer.StockManage.Bills.Proxy;

using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;

using CommonClient.Bills.BillsXml.StockManage;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// Bill action for this form; it also implements ColumnSelectorPageParams and BillFillFuncs,
    /// served below by SelectorPageParams and the explicit BillFillFuncs.GetBills.
    /// </summary>
    public class BillInLibAction : BillParentAction<BillInLibForm, BillInLibServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Wraps a form instance that already exists and hands it to the base action.
        /// </summary>
        public BillInLibAction(BillInLibForm form)
            : base(form)
        {
        }

        public BillInLibAction()
        {
        }

        protected override BillInLibForm CreateForm()
        {
            // Builds the form from its gaml layout instead of in code, so renaming or moving the
            // layout file must be mirrored in this path.
            return GamlReader.LoadForm<BillInLibForm>("StockManage/Bills/BillInLib.gaml");
        }

        /// <summary>
        /// Explicit interface implementation: callers holding a BillFillFuncs reference get the
        /// base GetBills result, and no extra public member is added to the class.
        /// </summary>
        TBills BillFillFuncs.GetBills()
        {
            return base.GetBills();
        }

        /// <summary>
        /// 子类初始化方法。
        /// </summary>
        public override void Initialize()
        {
            // The bill type is set before base.Initialize so that everything running from there
            // on, including GetBillName and the selector parameters below, sees 140; DoFormLoading
            // assigns the same value.
            FBills.vchtype = 140;

            base.Initialize();


            // The window title comes from the bill type, and the header label repeats it in black.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.lwcBlack;


            // Starts in dmNone; SetButtonEnable treats this state as not printable and not in edit
            // mode.
            BillModifyState = TBillModifyState.dmNone;

            // The other-type selector receives the bill type, the text currently in the date edit
            // (billDateEdit is bound to edtBillDate in SetControlRelation) and the list of select
            // options it is allowed to offer.
            Form.edtOType.SelectorPageParams["vchtype"] = FBills.vchtype;
            Form.edtOType.SelectorPageParams["billDate"] = billDateEdit.Text;
            Form.edtOType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.boAll, BaseSelectOption.boOrderType, BaseSelectOption.boContractType };

            // The copy and interface menus are built on the form's popup menus before the open
            // type is processed.
            CreateBillCopyMenu(Form.pmCopyBill);

            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);

            // Order matters: the open type is handled first, then AutoBuildSelf and AutoCopySelf
            // check the resulting FBills.openType.
            ProcessBillOpenType();

            AutoBuildSelf();

            AutoCopySelf();
        }

        /// <summary>
        /// Loads another bill's data into this form when it was opened in boAutoCopy mode; it does
        /// nothing in any other mode.
        /// </summary>
        private void AutoBuildSelf()
        {

            // The mode is reset to boNormal before the load is queued, so the automatic load
            // happens only once and later checks see a normal bill.
            if (FBills.openType == TBillOpenType.boAutoCopy)
            {
                FBills.openType = TBillOpenType.boNormal;
                // BeginInvoke defers the load until the dispatcher is free, so it runs after
                // Initialize and the rest of form setup have finished; PageParams must then hold
                // details, ndxData and optionally serialdata.
                this.Form.Dispatcher.BeginInvoke(() =>
                {
                    // Header and rows are filled first so the serial numbers loaded next can
                    // attach to the detail rows now in the grid.
                    this.LoadBillDataFromOther(PageParams);
                    this.LoadSerialInfo(PageParams.GetValue<IList>("serialdata", null), true);
                });
            }
        }

        /// <summary>
        /// Fills the header and grid from another bill. Each detail line carries only its
        /// unexecuted remainder (qty minus toqty), priced at the source line's average unit prices.
        /// When "details" is missing the method returns and leaves the grid alone; otherwise
        /// ndxData must hold at least one entry, because its first element is read without a check.
        /// </summary>
        private void LoadBillDataFromOther(IHashObject data)
        {
            IList billDetailList = data.GetValue<IList>("details");
            if (billDetailList == null) return;
            int modifyIndex = -1;
            Form.MainGrid.Clear();

            // The first ndxData entry is the source header; note that its projectid, not a
            // dtypeid, fills edtDType.
            IHashObject ndxData = data.GetValue<IList>("ndxData")[0] as IHashObject;
            Form.edtBType.Value = ndxData.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxData.GetValue<string>("bfullname");
            Form.edtEType.Value = ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = ndxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");

            Form.edtSummary.Text = ndxData.GetValue<string>("summary");

            // The source bill's code and type are kept in BillSourceInfo; DisposeBillData copies
            // them into sourcevchcode and sourcevchtype when the bill is saved.
            BillSourceInfo.bsiVchCode = ndxData.GetValue<int>("vchcode");
            BillSourceInfo.bsiVchtype = ndxData.GetValue<int>("vchtype");

            LoadUserDefineData(ndxData);


            IHashObject rowData;
            double qty, unqty, oldprice, olddiscountprice, oldtaxprice;
            foreach (object Item in billDetailList)
            {
                rowData = Item as HashObject;
                // Each incoming row is remapped onto this grid's column names: unit comes from
                // baseunit, dlyorder and vchcode are copied, TypeValue takes the source bill type,
                // and UsedType starts at 0.
                rowData[FBills.BillMainFields[TBillColumnNumField.Unit].szDataBaseName] = rowData.GetValue<string>("baseunit");
                rowData[FBills.BillMainFields[TBillColumnNumField.DlyOrder].szDataBaseName] = rowData.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.VchCode].szDataBaseName] = rowData.GetValue<int>("vchcode");
                rowData[FBills.BillMainFields[TBillColumnNumField.TypeValue].szDataBaseName] = BillSourceInfo.bsiVchtype;
                rowData[FBills.BillMainFields[TBillColumnNumField.UsedType].szDataBaseName] = 0;
                // A Number already in the row is kept; only an empty one falls back to the
                // source's "number" field.
                if (rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Number].szDataBaseName).Equals(string.Empty))
                    rowData[FBills.BillMainFields[TBillColumnNumField.Number].szDataBaseName] = rowData.GetValue<string>("number");
                qty = rowData.GetValue<double>("qty");
                // unqty is what is still open on the source line. Example: qty 10 with toqty 4
                // gives unqty 6, and that 6 becomes both Qty and BaseQty below.
                unqty = rowData.GetValue<double>("qty") - rowData.GetValue<double>("toqty");
                oldprice = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Price].szDataBaseName);
                olddiscountprice = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.DiscountPrice].szDataBaseName);
                oldtaxprice = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.TaxPrice].szDataBaseName);
                // Average unit prices are rebuilt from the source totals; zero qty sets all three
                // to 0 to avoid dividing by zero. Example: qty 10, total 100, discounttotal 90,
                // tax_total 117 gives prices 10, 9 and 11.7; with unqty 6 the row gets Total 60,
                // DiscountTotal 54, Tax_Total 70.2 and TaxTotal 70.2 - 54 = 16.2, before
                // Func.ToTotal rounding.
                if (Math.Abs(qty) > 0)
                {
                    oldprice = rowData.GetValue<double>("total") / qty;
                    olddiscountprice = rowData.GetValue<double>("discounttotal") / qty;
                    oldtaxprice = rowData.GetValue<double>("tax_total") / qty;
                }
                else
                {
                    oldprice = 0;
                    olddiscountprice = 0;
                    oldtaxprice = 0;
                }
                // InNumber is reset so the new row does not carry a source-bill link number over
                // from the source line.
                rowData[FBills.BillMainFields[TBillColumnNumField.InNumber].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = unqty;
                rowData[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = unqty;

                rowData[FBills.BillMainFields[TBillColumnNumField.Total].szDataBaseName] = 
                        Func.ToTotal(unqty * oldprice);
                rowData[FBills.BillMainFields[TBillColumnNumField.DiscountTotal].szDataBaseName] =
                        Func.ToTotal(unqty * olddiscountprice);
                // TaxTotal is the difference of the two rounded totals, so DiscountTotal plus
                // TaxTotal always equals Tax_Total exactly after rounding.
                rowData[FBills.BillMainFields[TBillColumnNumField.TaxTotal].szDataBaseName] =
                        Func.ToTotal(unqty * oldtaxprice) - Func.ToTotal(unqty * olddiscountprice);
                rowData[FBills.BillMainFields[TBillColumnNumField.Tax_Total].szDataBaseName] =
                        Func.ToTotal(unqty * oldtaxprice);
                // Only rows whose MasterUnit is 2 or 3 have their price fields replaced by the
                // derived averages; other rows keep the prices they arrived with, even though
                // their totals above use the averages.
                if (ExtendFuc.In(rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.MasterUnit].szDataBaseName), 2, 3))
                {
                    rowData[FBills.BillMainFields[TBillColumnNumField.Price].szDataBaseName] = oldprice;
                    rowData[FBills.BillMainFields[TBillColumnNumField.DiscountPrice].szDataBaseName] = olddiscountprice;
                    rowData[FBills.BillMainFields[TBillColumnNumField.TaxPrice].szDataBaseName] = oldtaxprice;
                }
                // ResetUnit runs on the row data before it reaches the grid, so unit display
                // fields agree with MasterUnit when the row is written.
                ResetUnit(Form.MainGrid, rowData);
                modifyIndex++;
                // Grid rows with index below RowCount - 1 are overwritten in place and later
                // details are appended, so the row at RowCount - 1 at each check is never
                // overwritten by this loop.
                if (modifyIndex < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(modifyIndex, rowData, true);
                else
                    Form.MainGrid.AppendRowData(rowData);
            }
            // The freedom fields are reset once, after every detail has been written.
            ResetBillFreedomField();
        }

        protected override void ClearBillData()
        {
            base.ClearBillData();
        }

        /// <summary>
        /// 设置单据公用类。
        /// </summary>
        protected override void SetBillClass()
        {
            // Base classes are set first; then the XML builder for this bill type and the stock-in
            // checker, which works on FBills and the form, replace the defaults.
            base.SetBillClass();
            FBillXml = new BillInLibXml(FBills.vchtype);

            FBillChecker = new BillInLibChecker(FBills, Form);
        }

        /// <summary>
        /// 设置页面控件和数据对应关系
        /// </summary>
        protected override void SetControlRelation()
        {
            // After the base bindings, the base's generic header fields are pointed at this form's
            // concrete controls; later base logic reads and writes through these fields.
            base.SetControlRelation();
            //设置单据和表头控件关系
 			billNumberEdit = Form.edtBillNumber;
			billDateEdit = Form.edtBillDate;
			imageAudit = Form.imgAudit;
			imageBillMark = Form.imgBillMark;
			lbAuditor = Form.lbAuditor;
			lbPrintCount = Form.lbPrintCount;

			ckShowPopTip = Form.ckbShowPopTip;
		}

        /// <summary>
        /// 设置按钮状态。
        /// </summary>
        protected override void SetButtonEnable()
        {
            // The base states are computed first and then overwritten for the controls named
            // below. Save is on while inputting, or while modifying a bill that is draft, pass or
            // has-audit; this result is later ANDed with the SimpleSave power.
            base.SetButtonEnable();
            //编辑状态下 保存按钮状态
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.dmInput ||
                (BillModifyState == TBillModifyState.dmModify && (BillState == TBillState.dsDraft || BillState == TBillState.dsPass
                    || BillState == TBillState.dsHasAudit));
            // meSaveBill copies the save state now because meSaveToDraft below reads it before the
            // SimpleSave gate is applied.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            // Cancel is on only in edit states; Delete and Modify below use a disabled Cancel as
            // the test for "not editing".
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.dmModify || BillModifyState == TBillModifyState.dmInput;

            // Copying needs a finished-state bill in browse mode plus the AssginToSaleOut detail
            // power.
            Form.btnCopyBill.IsEnabled = ExtendFuc.In(BillState, TBillState.dsHasAudit, TBillState.dsPass,
                TBillState.dsNoPass, TBillState.dsColorAssed, TBillState.dsColorAss) && BillModifyState == TBillModifyState.dmBrowser
                && PowerDetail.Detail[FuncDetailPowers.AssginToSaleOut];

            // With auditing on, pass and draft bills are the ones that can be modified, and the
            // audit actions are shown.
            if (BillUseAuditing)
            {
                // Save-to-draft stays on unless save is off and the state is none of draft,
                // has-audit or no-pass; pass always turns it on. Example: a dsColorAss bill in
                // browse mode has save off, so the inner test is true and the item is disabled.
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && BillState != TBillState.dsDraft &&
                    BillState != TBillState.dsHasAudit && BillState != TBillState.dsNoPass) || BillState == TBillState.dsPass;

                // First pass at Modify: a pass bill needs UnauditedModifyBill and a draft bill
                // needs ModifyBillDraft.
                Form.btnModify.IsEnabled = (BillState == TBillState.dsPass && PowerDetail.Detail[FuncDetailPowers.UnauditedModifyBill])
                    || (BillState == TBillState.dsDraft && PowerDetail.Detail[FuncDetailPowers.ModifyBillDraft]);  //是否可修改;

                //如果是单据保存或者修改状态下，就无需判断修改状态
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;


                // Modify is then narrowed to browse mode on a pass or draft bill; earlier it was
                // also cut by edit mode and by FBills.isEndState.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.dsPass ||
                    BillState == TBillState.dsDraft) && BillModifyState == TBillModifyState.dmBrowser;
                if (BillState == TBillState.dsHasAudit)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;

            }
            else
            {
                //保存并审核
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || BillState == TBillState.dsNoPass) &&
                   BillState != TBillState.dsDraft) || BillState == TBillState.dsHasAudit;

                // Without auditing, has-audit and pass bills need UnauditedModifyBill, and drafts
                // need ModifyBillDraft.
                Form.btnModify.IsEnabled = ((BillState == TBillState.dsHasAudit || BillState == TBillState.dsPass)
                           && PowerDetail.Detail[FuncDetailPowers.UnauditedModifyBill])
                           || (BillState == TBillState.dsDraft && PowerDetail.Detail[FuncDetailPowers.ModifyBillDraft]);  //是否可修改;
                // Also requires not editing, at least one of the two modify powers, and a bill
                // that is not in an end state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.UnauditedModifyBill] || PowerDetail.Detail[FuncDetailPowers.ModifyBillDraft])
                    && !FBills.isEndState;
                // After this step only has-audit or draft bills in browse mode keep Modify.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.dsHasAudit ||
                    BillState == TBillState.dsDraft) && BillModifyState == TBillModifyState.dmBrowser;
                // A has-audit bill additionally cannot be modified when isEndPeriod is set.
                if (BillState == TBillState.dsHasAudit)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }

            // Final save gate: without the SimpleSave power nothing can be saved, and meSaveBill
            // follows.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.SimpleSave];

            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            // Delete needs not editing, one of the listed states and the Delete power.
            Form.btnDelete.IsEnabled = this.Form.btnCancel.IsEnabled == false && ExtendFuc.In(BillState, TBillState.dsPass,
            TBillState.dsDraft, TBillState.dsNoPass, TBillState.dsHasAudit, TBillState.dsColorAss) && PowerDetail.Detail[FuncDetailPowers.Delete];
            // Templates can be loaded in any state except browse.
            Form.meLoadTemplate.IsEnabled = BillModifyState != TBillModifyState.dmBrowser;

            // Printing needs the Print power and a real bill view, so it is off in dmNone and
            // dmOther.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.Print] && BillModifyState != TBillModifyState.dmNone
                 && BillModifyState != TBillModifyState.dmOther && PowerDetail.Detail[FuncDetailPowers.Print];

            // Building a follow-up bill needs an audited bill viewed in browse mode.
            Form.btnBuildBill.IsEnabled = BillState == TBillState.dsHasAudit && BillModifyState == TBillModifyState.dmBrowser
                && (BillState == TBillState.dsHasAudit);
            // The accounting voucher can be viewed only in browse mode, with the power, for
            // audited, assigned, partly assigned or closed bills.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.ShowAccountingVch] && BillModifyState == TBillModifyState.dmBrowser
                && (BillState == TBillState.dsHasAudit || BillState == TBillState.dsAssign || BillState == TBillState.dsAssigned
                    || BillState == TBillState.dsPartAssigned || BillState == TBillState.dsClosed);

            if (BillUseAuditing)
            {
                //审核
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;

                // The audit button works in browse mode on pass or no-pass bills that are not in
                // an end state; the audit menu item follows it.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.dmBrowser && (BillState == TBillState.dsPass ||
                    BillState == TBillState.dsNoPass) && !FBills.isEndState;

                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                //消审 
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.dmBrowser && (BillState == TBillState.dsHasAudit ||
                    BillState == TBillState.dsNoPass) && !FBills.isEndState;

                // Re-audit covers pass, has-audit and no-pass bills in browse mode, again
                // excluding end states.
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.dmBrowser &&
                    ExtendFuc.In(BillState, TBillState.dsPass, TBillState.dsHasAudit, TBillState.dsNoPass) && !FBills.isEndState;


            }
            else
            {
                // Without auditing the button is only hidden; its IsEnabled is still ANDed by the
                // final gates below.
                Form.btnAuditing.IsVisible = false;
            }

            // These final gates must stay last so they override everything above: last-year bills
            // cannot be modified or go through audit actions, and rejected bills lose the three
            // audit actions.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }

        /// <summary>
        /// 初始化设置单据控件。
        /// </summary>
        protected override void IniSetControl()
        {
            // Runs the base control setup, then binds the user-defined block and each header title
            // property to its editor.
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;

            // Each title property gets its control, so base code can move header values through
            // FBills.BillTitles without knowing this form's control names.
            FBills.BillTitles[TBillTitleProperty.BillDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.BillNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.BTypeName].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.DTypeName].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.ETypeName].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.KTypeName].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.Summary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.OtherTypeName].Controls = Form.edtOType;

            // All sixteen user-defined header fields are wired the same way; SetBillTitle sets
            // their labels from the same entries.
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

        /// <summary>
        /// 设置按钮。
        /// </summary>
        protected override void SetImageButton()
        {
            // The top image-button panel goes into the user-defined panel when one exists,
            // otherwise into hbImgBtn1, so it is added to exactly one container.
            base.SetImageButton();
            if (userDefinedPanel != null)
            {
                userDefinedPanel.Items.Add(topImageBtnPanel);
            }
            else
            {
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
            }
        }

        /// <summary>
        /// 设置单据字段和表头;
        /// </summary>
        protected override void SetBillTitle()
        {
            // After the base titles are set, each user-defined editor shows the display name
            // configured for its title property.
            base.SetBillTitle();

            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.UserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.UserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.UserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.UserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.UserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.UserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.UserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.UserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.UserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.UserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.UserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.UserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.UserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.UserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.UserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.UserDefined16].displayName;
        }

        /// <summary>
        /// 表格右键菜单将要显示项重新加载(存货列)
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        { 
             // Builds the grid's right-click menu. Each item gets a TBillPopupItem tag, which
             // DoMainGridPopopMenuLoaded switches on to enable or hide it; BeginGroup starts a new
             // visual group.
             MenuItem menuPtypeInfo = new MenuItem
             {
                 Text = "存货",
                 Tag = TBillPopupItem.Ptype,
                 BeginGroup = true
             };
             menuPtypeInfo.Click += DoPtypeMenuClick;
             e.PopupMenu.Items.Add(menuPtypeInfo);

             MenuItem menuPtypePictureInfo = new MenuItem
             {
                 Text = "存货图片",
                 Tag = TBillPopupItem.Ptype
             };
             menuPtypePictureInfo.Click += DoPtypePictureMenuClick;
             e.PopupMenu.Items.Add(menuPtypePictureInfo);

             MenuItem menuSerialNo = new MenuItem
             {
                 Text = "序列号",
                 Tag = TBillPopupItem.SerialNo
             };
             menuSerialNo.Click += DobtnSerialNoClick;
             e.PopupMenu.Items.Add(menuSerialNo);

            // Row insert and delete items are enabled only outside browse mode, as set in
            // DoMainGridPopopMenuLoaded.
            MenuItem menuFrontAddRow = new MenuItem
            {
                Text = "前插一行",
                Tag = TBillPopupItem.FrontAddRow,
                BeginGroup = true
            };//增加菜单
            menuFrontAddRow.Click += DoAddOneRowUp;//增加事件
            e.PopupMenu.Items.Add(menuFrontAddRow); //加入弹出菜单

            MenuItem menuAddRow = new MenuItem
            {
                Text = "后插一行",
                Tag = TBillPopupItem.AddRow
            };//增加菜单
            menuAddRow.Click += DoAddOneRowDown;//增菜单事件
            e.PopupMenu.Items.Add(menuAddRow); //增菜单加入

            MenuItem menuDelRow = new MenuItem
            {
                Text = "删除一行",
                Tag = TBillPopupItem.DelRow
            };//增加菜单
            menuDelRow.Click += DoDeleteOneRow;//增加事件
            e.PopupMenu.Items.Add(menuDelRow); //加入弹出菜单
 
            // Column fill and clear items act on the focused column and are hidden for read-only,
            // basic or hidden-fill columns.
            MenuItem menuFillAll = new MenuItem
            {
                Text = "整列填充",
                BeginGroup = true,
                Tag = TBillPopupItem.FillAll
            };//增加菜单
            menuFillAll.Click += DoFillAllRow;//增加事件
            e.PopupMenu.Items.Add(menuFillAll); //加入弹出菜单

            MenuItem menuFillEmpty = new MenuItem
            {
                Text = "空白填充",
                Tag = TBillPopupItem.FillEmpty
            };//增加菜单
            menuFillEmpty.Click += DoFillEmptyRow;//增加事件
            e.PopupMenu.Items.Add(menuFillEmpty); //加入弹出菜单 

            MenuItem menuClear = new MenuItem
            {
                Text = "整列清空",
                Tag = TBillPopupItem.Clear
            };//增加菜单
            menuClear.Click += DoClearAllRow;//增加事件
            e.PopupMenu.Items.Add(menuClear); //加入弹出菜单

            // Current-stock lookup for the row's product.
            MenuItem menuGoodsStock = new MenuItem
            {
                Text = "当前库存",
                BeginGroup = true,
                Tag = TBillPopupItem.GoodsStock
            };
            menuGoodsStock.Click += DoCurrGoodsStockMenuClick;
            e.PopupMenu.Items.Add(menuGoodsStock);

            // The three cost-import items are enabled only while editing and only with the
            // ImportCost detail power.
            MenuItem menuCostCalc = new MenuItem
            {
                Text = "成本计算并导入",
                Tag = TBillPopupItem.CostCalcu,
                BeginGroup = true
            };
            menuCostCalc.Click += DoCostCalculate;
            e.PopupMenu.Items.Add(menuCostCalc);

            MenuItem menuRefCost = new MenuItem
            {
                Text = "导入参考成本",
                Tag = TBillPopupItem.RefCost
            };
            menuRefCost.Click += DoImportRefPrice;
            e.PopupMenu.Items.Add(menuRefCost);

            MenuItem menuConRecCost = new MenuItem
            {
                Text = "导入最近采购价",
                Tag = TBillPopupItem.RecCost
            };
            menuConRecCost.Click += DoImportRecPrice;
            e.PopupMenu.Items.Add(menuConRecCost);
        }

        /// <summary>
        /// 表格右键菜单将要显示项重新加载（菜单启用项控制）
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // Runs the base enabling first, then adjusts only items tagged with a TBillPopupItem;
            // untagged items keep their base state.
            base.DoMainGridPopopMenuLoaded(sender, e);

             foreach (MenuItem mi in e.PopupMenu.Items)
             {
                 if (mi.Tag is TBillPopupItem)
                 {
                     switch ((TBillPopupItem)mi.Tag)
                     {
                         case TBillPopupItem.FrontAddRow:
                         case TBillPopupItem.AddRow:
                         case TBillPopupItem.DelRow:
                             // Inserting or deleting rows is blocked in browse mode.
                             mi.IsEnabled = BillModifyState != TBillModifyState.dmBrowser;
                             break;//菜单Item可插入
                         //控制 行 列操作菜单
                         case TBillPopupItem.FillAll:
                         case TBillPopupItem.FillEmpty:
                         case TBillPopupItem.Clear:
                             // Fill and clear items are reset to visible first and then hidden for
                             // a read-only column, browse mode, a basic column or a column
                             // AllHideFillColumn excludes.
                             mi.IsVisible = true;
                             mi.IsEnabled = true;
                             if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.dmBrowser
                                 || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                             {
                                 mi.IsVisible = false;
                                 mi.IsEnabled = false;
                             }
                             break;
                         case TBillPopupItem.CostCalcu:
                         case TBillPopupItem.RefCost:
                         case TBillPopupItem.RecCost:
                             // Cost imports need edit mode and the ImportCost detail limit.
                             mi.IsEnabled = BillModifyState != TBillModifyState.dmBrowser && CheckDetailLimit(FuncDetailPowers.ImportCost);
                             break;
                     }
                 }
             }
        }

        /// <summary>
        /// 加载单据数据。
        /// </summary>
        /// <param name="billData"></param>
        protected override void LoadBillData(IHashObject billData)
        {
            // Fills the form from a server bill. ndxData[0] is the header, "details" the rows and
            // "serialdata" the serial numbers; the state is restored from the draft flag and
            // AfterLoadBill runs last.
            base.LoadBillData(billData);
            HashObject ndxData = (HashObject)billData.GetValue<IList>("ndxData")[0];

            Form.edtBillDate.Text = ndxData.GetValue<string>("date");
            Form.edtBillNumber.Text = ndxData.GetValue<string>("number");
            // An id is kept only when its full name is non-empty. Example: btypeid "B1" with an
            // empty bfullname leaves edtBType.Value as "", so a stale id with no name is not
            // shown.
            Form.edtBType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("bfullname")) ? "" : ndxData.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxData.GetValue<string>("bfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("efullname")) ? "" : ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("dfullname")) ? "" : ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("kfullname")) ? "" : ndxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            LoadUserDefineData(ndxData);

            Form.edtOType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("ofullname")) ? "" : ndxData.GetValue<string>("otypeid");
            Form.edtOType.Text = ndxData.GetValue<string>("ofullname");
            // The other-type editor's Tag holds difatype, or "0" when no other type is named;
            // DisposeBillData converts it with AppUtils.ToInt32 on save.
            Form.edtOType.Tag = string.IsNullOrEmpty(ndxData.GetValue<string>("ofullname")) ? "0" : ndxData.GetValue<string>("difatype");

            // inputno is saved back by DisposeBillData only for bills past the new, none and draft
            // states.
            FBills.inputno = ndxData.GetValue<string>("inputno");
            BillSourceInfo.bsiVchtype = ndxData.GetValue<int>("sourcevchtype");
            BillSourceInfo.bsiVchCode = ndxData.GetValue<int>("sourcevchcode");
            // The loaded date, number, input name and timestamp are kept as old-bill info;
            // FormatBillXml sends obTimeStamp with non-draft saves.
            BillOldBillInfo.obDate = ndxData.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndxData.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndxData.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>("timestamp");
            AuditLeveal = ndxData.GetValue<int>("auditleveal");
            // The draft flag read from the header decides BillState, which the button rules depend
            // on.
            ReSetBillState(ndxData.GetValue<int>("draft"));

            IList details = billData.GetValue<IList>("details");
            // The original details are handed to the XML builder before the grid is refreshed with
            // the same list.
            FBillXml.SetBackDetailData(new IList[] { details });
            Form.MainGrid.Refresh(details);
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true);

            // Rows with a product get ResetUnit and are written back so their unit fields agree
            // with MasterUnit; rows without ptypeid are skipped.
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject rowData = Form.MainGrid.GetRowData(i);
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTypeIDValue].szDataBaseName)))
                    continue;
                ResetUnit(Form.MainGrid, rowData);
                Form.MainGrid.ModifyRowData(i, rowData, true);
            }
            AfterLoadBill(ndxData.GetValue<int>("draft"));
        }

        /// <summary>
        /// 格式化表格中的数据存储到Data对象中。
        /// </summary>
        /// <param name="FBillProcessType"></param>
        /// <param name="ABillData"></param>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            // Pushes the bill state and timestamp into the XML builder, then formats everything,
            // including serial numbers gathered at this point.
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            // Drafts send timestamp 0; other states send the timestamp read at load time.
            if (BillState != TBillState.dsDraft)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;

            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }
        /// <summary>
        /// Rebuilds the serial list from FBillSerialNo instead of using the base result: every
        /// serial of each detail becomes one TBillSerialInfo carrying the detail's bill, product,
        /// stock, custom, batch and source fields.
        /// </summary>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            List<TBillSerialInfo> serilInfoList = base.LoadBillSerialInfo(billData);
            // The base list is cleared, so only entries built here are returned.
            serilInfoList.Clear();
            foreach (BillDetail detail in billData.Details)
            {
                // Rows without a serial guid, or whose product does not manage serial numbers, add
                // nothing.
                if (string.IsNullOrEmpty(detail.serialguid))
                    continue;

                if (detail.manageserialno == 0)
                {
                    continue;
                }

                List<TBillSerialNo> serialNoList ;
                // Serial numbers are stored per row under the row's serialguid; a guid with no
                // entry adds nothing.
                if(FBillSerialNo.TryGetValue(detail.serialguid,out serialNoList))
                {
                    for (int i = 0; i < serialNoList.Count; i++)
                    {
                        TBillSerialNo serialNo = serialNoList[i];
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
                        // Direction comes from the quantity sign: positive qty is 1 (in), while
                        // zero or negative is -1.
                        if (detail.qty > 0)
                            serialInfo.InOut = 1;
                        else
                            serialInfo.InOut = -1;
                        serialInfo.RowNo = detail.rowNo;
                        serialInfo.UsedType = detail.usedtype;

                        serialInfo.SourceVchCode = detail.sourcevchcode;
                        serialInfo.SourceVchType = detail.sourcevchtype;
                        serialInfo.SourceDlyOrder = detail.sourcedlyorder;

                        serilInfoList.Add(serialInfo);
                    }
                }
            }
            return serilInfoList;
        }

        /// <summary>
        /// Finishes the bill data before formatting: sets header totals, source and other-type,
        /// then converts every detail to base-unit quantities and prices, rounds amounts and may
        /// fill the header stock from the rows.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData data = base.DisposeBillData(billData);
            // The period is the month of the bill date.
            data.period = data.billdate.Month;
            // inputno is carried over only for bills that already exist past draft; new, none and
            // draft bills keep the base value.
            if (BillState != TBillState.dsNew && BillState != TBillState.dsNone && BillState != TBillState.dsDraft)
                data.inputno = FBills.inputno;


            // The header total is the grid's SumTotal, not a tax-inclusive total.
            data.total = SumTotal;

            data.appoint = 1;
            data.attach = 1;

            data.sourcevchcode = BillSourceInfo.bsiVchCode;
            data.sourcevchtype = BillSourceInfo.bsiVchtype;

            // The other type is written only when one is selected; difatype comes from the
            // editor's Tag set on load or selection.
            if (!(Form.edtOType.Value).ToString().Equals(string.Empty))
            {
                data.difatype = AppUtils.ToInt32(Form.edtOType.Tag);
                data.atypeid = (Form.edtOType.Value).ToString();
            }

            // kType and kName record the first row stock found; kTypeNullCount counts rows that
            // still have no stock after header fallback.
            string kType = "", kName = "";
            int kTypeNullCount = 0;
            int j = 0;
            bool hasKtypeCol = BillFunction.CheckKtypeColExists(Form.MainGrid);
            foreach (BillDetail item in billData.Details)
            {
                // custom5 receives the 1-based row position as text, so the third detail gets "3".
                j++;
                item.custom5 = j.ToString();
                // Row stock is kept only when the grid has a stock column or the bill is being
                // browsed; otherwise it is blanked and then replaced by the header stock.
                item.ktypeid = hasKtypeCol || BillModifyState == TBillModifyState.dmBrowser ? item.ktypeid : "";
                // Grid prices are kept before the unit conversion below changes price,
                // discountprice and taxprice.
                item.gridprice = item.price;
                item.griddiscountprice = item.discountprice;
                item.gridtaxprice = item.taxprice;
                item.btypeid = data.btypeid;
                // A row with no stock takes the header stock.
                item.ktypeid = item.ktypeid.Equals(string.Empty) ? data.ktypeid : item.ktypeid;
                item.usedtype = 1;
                item.groupId = 0;
                // A unitrate1 of 0 becomes 1 so the unit-2 division below cannot divide by zero.
                item.unitrate1 = item.unitrate1 == 0 ? 1 : item.unitrate1;
                // Draft details are saved with dlyorder 0.
                if (BillState == TBillState.dsDraft) item.dlyorder = 0;
                //取价记录

                item.price_unit = item.price;
                item.discountprice_unit = item.price;
                item.taxprice_unit = item.price;

                // Unit 2 values are turned into base-unit values with unitrate1. Example:
                // unitrate1 12 and price 24 give price 2; costprice 36 becomes 3.
                if (item.unit == 2)
                {
                    item.qty = Func.ToQty(item.qty) * item.unitrate1;
                    item.price = item.price / item.unitrate1;
                    item.discountprice = item.discountprice / item.unitrate1;
                    item.taxprice = item.taxprice / item.unitrate1;

                    double FUnitprice = (item.costprice / item.unitrate1);
                    // Cost is replaced only when the converted value is above 0.00001; zero or
                    // negative costs stay as they were.
                    if (FUnitprice > 0.00001)
                        item.costprice = FUnitprice;
                }
                else if (item.unit == 3)
                {
                    // Unit 3 does the same with unitrate2.
                    item.qty = Func.ToQty(item.qty) * item.unitrate2;
                    item.price = item.price / item.unitrate2;
                    item.discountprice = item.discountprice / item.unitrate2;
                    item.taxprice = item.taxprice / item.unitrate2;
                    double FUnitprice = (item.costprice / item.unitrate2);
                    if (FUnitprice > 0.00001)
                        item.costprice = FUnitprice;
                }

                // Only the first row with a stock is remembered, and any row still without a stock
                // raises kTypeNullCount.
                if (item.ktypeid.Equals(string.Empty)) kTypeNullCount++;
                else if (kType.Equals(string.Empty))
                {
                    kType = item.ktypeid;
                    kName = item.kfullname;
                }
                // qty is set again here from the rounded base quantity, so the stored quantity is
                // always baseqty, whatever the unit branch wrote.
                item.qty = Func.ToQty(item.baseqty);
                item.fzqty = Func.ToQty(item.fzqty);
                item.fzqty2 = Func.ToQty(item.fzqty2);
                item.toqty = Func.ToQty(item.toqty);

                // These bills save no discount or tax: discount 1, tax 0, and discount total and
                // tax-inclusive total both equal the rounded total.
                item.total = Func.ToTotal(item.total);
                item.discount = 1;
				item.discounttotal = item.total;
                item.tax = 0;
                item.taxtotal = 0;
                item.tax_total = item.total;//含税金额

                item.costtotal = Func.ToTotal(item.costtotal);
                item.invoicetotal = Func.ToTotal(item.invoicetotal);
                item.vchtotal = Func.ToTotal(item.vchtotal);
                item.gatheringtotal = Func.ToTotal(item.gatheringtotal);
                item.freedom14 = Func.ToNumFreeDom(item.freedom14);
                item.freedom15 = Func.ToNumFreeDom(item.freedom15);
                item.freedom16 = Func.ToNumFreeDom(item.freedom16);

                // Bill types in DynamicPriceBitVchtypes round prices with ToTaxPrice, others with
                // ToPrice; discount and tax prices are set to the rounded price either way.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    item.price = Func.ToTaxPrice(item.price);
                    item.discountprice = item.price;
                    item.taxprice = item.price;
                }
                else
                {
                    item.price = Func.ToPrice(item.price);
                    item.discountprice = item.price;
                    item.taxprice = item.price;
                }
            }
            // When the header has no stock and every row has one, the header takes the first row's
            // stock. Example: rows K1 and K2 give header K1; one row without stock leaves the
            // header empty.
            if ((data.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(Form.edtKType.Text)) && kTypeNullCount == 0 && !string.IsNullOrEmpty(kType))
            {
                Form.edtKType.Value = kType;
                Form.edtKType.Text = kName;
                data.ktypeid = kType;
            }
            return data;
        }
        #region 表控件事件
        //表格
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // The stock selector column receives the selected row's product id, or an empty string
            // when no row is selected.
            base.DoMainGridKtypeSelectorColumnInit(sender, e);

            SelectorColumn column = sender as SelectorColumn;
            IHashObject RowData = Form.MainGrid.SelectedRowData;
            column.SelectorPageParams["PTypeID"] = (RowData == null ? string.Empty : RowData.GetValue<string>("ptypeid"));
        }

        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);

            // A new grid selector is built for each selection and handles the chosen product for
            // the owning grid.
            BillInLibGridSelector billSelector = new BillInLibGridSelector(((Column)sender).OwningGrid as CMXWGrid, this.FBills, Form);
            billSelector.DoPtypColumnSelected(sender);
        }

        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender,e);
            SelectorColumn column = sender as SelectorColumn;
            IHashObject data = this.Form.MainGrid.SelectedRowData;

            // Product columns on an empty row offer assembly, all and in-stock options; on a
            // filled row only all. Both cases add the stopped and not-stopped options, while other
            // columns offer only all.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if ((data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.boAssemble, BaseSelectOption.boAll, BaseSelectOption.boIsStock };
                else column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.boAll };

                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.boIsStop);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.boIsNotIsStop);
            }
            else column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.boAll };

            // The selector gets the bill type and date text; its stock is the row's stock when the
            // grid has a stock column and the row has one, otherwise the header stock.
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            //数据库操作中用到
            column.SelectorPageParams["billDate"] = billDateEdit.Text;

            //把仓库传参过去
            column.SelectorPageParams["ktypeid"] = BillFunction.CheckKtypeColExists(Form.MainGrid) && data != null && !string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ?
                (object)data.GetValue<string>("ktypeid") : Form.edtKType.Value;
            column.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            // Typed text is passed as a filter only when the edit text actually changed, so
            // opening the selector on an unchanged cell shows the full list.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";

            // Both realvchtype and a lowercase billdate key are sent, next to the billDate key set
            // above.
            column.SelectorPageParams["realvchtype"] = this.FBills.realvchtype;
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            IHashObject data = (IHashObject)e.RowData;
            // Editing is cancelled whenever ColumnCanModify rejects the cell.
            if (!ColumnCanModify(e.Column, e.RowIndex, data))
                e.Cancel = true;
        }
        /// <summary>
        /// 判断指定表格行列是否可以修改，基于单据基类判断逻辑，扩展了入库单业务特性
        /// </summary>
        /// <param name="column">列名</param>
        /// <param name="rowIndex">行号</param>
        /// <param name="data">行数据</param>
        /// <returns>单元格是否可以修改</returns>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // Checks run in order after the base rules: product and stock columns are open to rows
            // without a product, aux quantities follow BillFunction, and batch and custom columns
            // need their manage flag on the row.
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;

            string dataField = column.DataField;
            // Any column other than product code, product name, stock code and stock name needs a
            // chosen product on the row.
            if (dataField != "pusercode" && dataField != "pfullname" && dataField != "kusercode" && dataField != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return false;
            }
            // Aux quantity columns defer to BillFunction checks against the grid and row.
            if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.QtyFuZhu1].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data)) return false;
            }
            if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.QtyFuZhu2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data)) return false;
            }

            // Batch, production date and valid date need ManageBatchNo; each of ct1fullname,
            // ct2fullname, c3typeid and c4typeid needs its ManageCustom flag. A missing flag reads
            // as 0, which means not editable.
            if ((dataField.Equals(FBills.BillMainFields[TBillColumnNumField.BlockNo].szDataBaseName)
                || dataField.Equals(FBills.BillMainFields[TBillColumnNumField.ProdDate].szDataBaseName)
                || dataField.Equals(FBills.BillMainFields[TBillColumnNumField.ValidDate].szDataBaseName))
                && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.ManageBatchNo].szDataBaseName, 0) == 0) return false;
            else if (dataField.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.ManageCustom1].szDataBaseName, 0) == 0) return false;
            else if (dataField.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.ManageCustom2].szDataBaseName, 0) == 0) return false;
            else if (dataField.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.ManageCustom3].szDataBaseName, 0) == 0) return false;
            else if (dataField.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.ManageCustom4].szDataBaseName, 0) == 0) return false;
            return true;
        }
        #endregion


        /// <summary>
        /// 物流编辑栏项选择后发生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // isSelector marks a change that came from a selector pick; the flag is cleared and
            // that one change is ignored.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            var tempEdit = sender as SelectorColumn;

            var tempColumn = tempEdit.OwningGrid as XWGrid;

            switch (((SelectorColumn)sender).DataField)
            {
                // Clearing the product text on a row that has a product clears the whole row.
                case "pusercode":
                case "pfullname":
                    if (!string.IsNullOrEmpty(tempColumn.SelectedRowData.GetValue<string>("ptypeid"))
                        && string.IsNullOrEmpty(tempColumn.SelectedRowData.GetValue<string>(tempEdit.DataField)))
                        tempColumn.ModifySelectedRowData(null);
                    break;
                // Clearing the stock text clears the stock id, code and name; if the row has no
                // product, the whole row is cleared instead.
                case "kusercode":
                case "kfullname":
                    if (!string.IsNullOrEmpty(tempColumn.SelectedRowData.GetValue<string>("ktypeid"))
                        && string.IsNullOrEmpty(tempColumn.SelectedRowData.GetValue<string>(tempEdit.DataField)))
                    {
                        IHashObject data = tempColumn.SelectedRowData;
                        data["ktypeid"] = "";
                        data["kusercode"] = "";
                        data["kfullname"] = "";
                        if (!string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                            tempColumn.ModifySelectedRowData(data);
                        else
                            tempColumn.ModifySelectedRowData(null);
                    }
                    break;
                // Clearing a custom-1 or custom-2 name also clears its id so name and id stay in
                // step.
                case "ct1fullname":
                    if (!string.IsNullOrEmpty(tempColumn.SelectedRowData.GetValue<string>("ftypeid"))
                        && string.IsNullOrEmpty(tempColumn.SelectedRowData.GetValue<string>(tempEdit.DataField)))
                    {
                        IHashObject data = tempColumn.SelectedRowData;
                        data["ftypeid"] = "";
                        data["ct1fullname"] = "";
                        tempColumn.ModifySelectedRowData(data);
                    }
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(tempColumn.SelectedRowData.GetValue<string>("stypeid"))
                        && string.IsNullOrEmpty(tempColumn.SelectedRowData.GetValue<string>(tempEdit.DataField)))
                    {
                        IHashObject data = tempColumn.SelectedRowData;
                        data["stypeid"] = "";
                        data["ct2fullname"] = "";
                        tempColumn.ModifySelectedRowData(data);
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the template picker and rebuilds the grid from the chosen templates, scaling each
        /// template line by the entered quantity and pricing it through the bill's price procedure.
        /// </summary>
        internal void DobtnLoadTemplateClick(object sender, EventArgs e)
        {
            var action = new CallTemplateAction();
            IHashObject pageParams = new HashObject();
            pageParams["lMode"] = 0; //0调用模板，2模板维护
            pageParams["VchType"] = 140; //进库单
            pageParams["ModeNum"] = "";
            pageParams["ModeNam"] = "";
            pageParams["PTypeId"] = "";
            pageParams["Comment"] = "";
            pageParams["Custom3"] = 0;
            action.PageParams = pageParams;
            // The form size is fixed before the modal call; results arrive through the OnSelected
            // handler below.
            action.Form.Height = 500;
            action.Form.Width = 760;
            action.Form.ShowModal();
            action.OnSelected += delegate(IHashObjectList resultList)
            {
                // The grid is emptied once before any template rows are added.
                Form.MainGrid.Clear();

                foreach (IHashObject resultObj in resultList)
                {
                    // dNewQty is the multiplier applied to every line of that template.
                    double qty = resultObj.GetValue<double>("dNewQty");
                    double convertqty = 0;

                    // Template lines come from the service for the bill type, date, header stock,
                    // multiplier, template id and header partner.
                    IList detailList = Service.GetTemplateList(FBills.vchtype,Form.edtBillDate.Text,Form.edtKType.Value.ToString(),qty,resultObj.GetValue<int>("nID"),Form.edtBType.Value.ToString());

                    foreach (object detailItem in detailList)
                    {
                        HashObject detail = detailItem as HashObject;
                        IHashObject data = new HashObject();

                        // Price lookup uses the header partner and stock, no custom or batch data,
                        // discount 1 and tax rate 0.
                        TBillPtypePriceParam airParam1 = new TBillPtypePriceParam();
                        airParam1.VchType = FBills.vchtype;
                        airParam1.ProcName = FBills.BillPtypePriceProcName;
                        airParam1.BillDate = Form.edtBillDate.Text;
                        airParam1.BtypeId = Form.edtBType.Value.ToString();
                        airParam1.KtypeId = Form.edtKType.Value.ToString();
                        airParam1.PtypeId = detail.GetValue<string>("ptypeid");
                        airParam1.Custom1 = "";
                        airParam1.Custom2 = "";
                        airParam1.Custom3 = "";
                        airParam1.Custom4 = "";
                        airParam1.BlockNo = "";
                        airParam1.ProDate = "";
                        airParam1.Discount = 1;
                        airParam1.TaxRate = 0;

                        // Example: multiplier 2 and a template line qty of 3.5 give 7.
                        airParam1.Qty = qty * detail.GetValue<double>("qty");

                        // Quantities above 1E8 in absolute value are reported before the price
                        // lookup is made.
                        UIUtils.CheckError(Math.Abs(airParam1.Qty) > 1E8, "模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");

                        TBillPtypePriceInfo airInfo = new DataBaseSelector().GetBillPtypePrice(FBills, airParam1);

                        detail["price"] = airInfo.Price;

                        convertqty = Func.ToQty(qty * detail.GetValue<double>("qty"));

                        // The rounded quantity is checked again; the grid is cleared first so no
                        // partly built template remains when the error is reported.
                        if (convertqty < -100000000 || convertqty > 100000000)
                        {
                            Form.MainGrid.Clear();
                            Form.MainGrid.SelectedRowIndex = 0;
                            UIUtils.CheckError(true, "模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                        }

                        data["ptypeid"] = detail.GetValue<string>("ptypeid");

                        data[FBills.BillMainFields[TBillColumnNumField.Ktypeid].szDataBaseName] = detail.GetValue<string>("ktypeid").Trim();
                        data[FBills.BillMainFields[TBillColumnNumField.BaseUnit].szDataBaseName] = detail.GetValue<string>("unit"); // 基准单位
                        data[FBills.BillMainFields[TBillColumnNumField.Unit].szDataBaseName] = detail.GetValue<string>("unit"); // 计量单位1
                        data[FBills.BillMainFields[TBillColumnNumField.UnitFuZhu].szDataBaseName] = detail.GetValue<string>("unitfz"); // 辅助计量
                        data[FBills.BillMainFields[TBillColumnNumField.Unit2].szDataBaseName] = detail.GetValue<string>("unit2"); // 计量单位2
                        data[FBills.BillMainFields[TBillColumnNumField.Unit3].szDataBaseName] = detail.GetValue<string>("unit3"); // 计量单位3
                        data[FBills.BillMainFields[TBillColumnNumField.Rate1].szDataBaseName] = detail.GetValue<double>("unitrate1"); // 单位转化率1
                        data[FBills.BillMainFields[TBillColumnNumField.Rate2].szDataBaseName] = detail.GetValue<double>("unitrate2"); // 单位转化率2

                        data[FBills.BillMainFields[TBillColumnNumField.CostMode].szDataBaseName] = detail.GetValue<int>("costmode"); // 成本计算方式
                        data[FBills.BillMainFields[TBillColumnNumField.Standard].szDataBaseName] = detail.GetValue<string>("standard"); // 规格
                        data[FBills.BillMainFields[TBillColumnNumField.Model].szDataBaseName] = detail.GetValue<string>("type"); // 型号
                        data[FBills.BillMainFields[TBillColumnNumField.BarCode].szDataBaseName] = detail.GetValue<string>("barcode"); // 条形码
                        data[FBills.BillMainFields[TBillColumnNumField.MasterUnit].szDataBaseName] = 1; // 当前计量单位
                        data[FBills.BillMainFields[TBillColumnNumField.ManageBatchNo].szDataBaseName] = detail.GetValue<int>("manageblockno"); // 是否管理批次号
                        data[FBills.BillMainFields[TBillColumnNumField.ManageCustom1].szDataBaseName] = detail.GetValue<int>("managecustom1"); // 管理班组
                        data[FBills.BillMainFields[TBillColumnNumField.ManageCustom2].szDataBaseName] = detail.GetValue<int>("managecustom2"); // 管理类别
                        data[FBills.BillMainFields[TBillColumnNumField.ManageCustom3].szDataBaseName] = detail.GetValue<int>("managecustom3"); // 管理车间号
                        data[FBills.BillMainFields[TBillColumnNumField.ManageCustom4].szDataBaseName] = detail.GetValue<int>("managecustom4"); // 管理班次
                        data[FBills.BillMainFields[TBillColumnNumField.ManageSerialNo].szDataBaseName] = detail.GetValue<int>("manageserialno"); // 是否管理序列号
                        // Each row gets a fresh serial guid, the key LoadBillSerialInfo uses to
                        // find its serial numbers.
                        data[FBills.BillMainFields[TBillColumnNumField.SerialGUID].szDataBaseName] = Guid.NewGuid().ToString(); // 序列号
                        data["pusercode"] = detail.GetValue<string>("usercode"); // 存货编码
                        data["pfullname"] = detail.GetValue<string>("fullname"); // 存货名称
                        // The row's stock is chosen by GetAutoDefaultKtype from the product and
                        // header stock; code and name are read from local base info for that id.
                        data["ktypeid"] = GetAutoDefaultKtype("",detail.GetValue<string>("ptypeid"),Form.edtKType.Value.ToString(),""); // 仓库
                        data["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", data.GetValue<string>("ktypeid"));
                        data["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", data.GetValue<string>("ktypeid"));
                        data["parea"] = detail.GetValue<string>("area"); // 所属地区
                        data["pname"] = detail.GetValue<string>("pname"); // 存货品牌
                        data["pnamepy"] = detail.GetValue<string>("pnamepy"); // 品牌拼音
                        data["psafedaycount"] = detail.GetValue<string>("safedaycount"); // 安全天数
                        data["pcomment"] = detail.GetValue<string>("pcomment"); // 存货备注
                        data["punitother"] = detail.GetValue<string>("unitother"); // 其他数量单位
                        data["pbrandtypename"] = detail.GetValue<string>("pbrandtypename"); // 品牌分类
                        data["pcostmode"] = detail.GetValue<string>("pcostmode"); // 存货成本计算方式
                        data[FBills.BillMainFields[TBillColumnNumField.RetailPrice].szDataBaseName]= detail.GetValue<decimal>("retailprice"); // 零售价
                        data[FBills.BillMainFields[TBillColumnNumField.Price].szDataBaseName] = detail.GetValue<double>("price"); // 单价
                        // The row is cloned before qty is set, so GridQtyColumnChange receives the
                        // row as it was without a quantity.
                        var temp = data.Clone();
                        data[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = convertqty; // 数量

                        Form.MainGrid.AppendRowData(data);

                        // Quantity-change logic and the grid formulas then recalculate the new
                        // row's dependent columns.
                        BillCalc.GridQtyColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName), null, -1, true, temp);

                        CalcGridFormula(Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName, Form.MainGrid.SelectedRowIndex, true);
                        CalcGridFormula(Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName, Form.MainGrid.SelectedRowIndex, false);
                    }
                }

                // Partner-related codes are refreshed once, after all templates have been added.
                RefreshBtypeOtherCode(this.billMainGrid);
            };
        }
        #region 序列号

        public override void DoMainGridInNumberDblClick(object sender, EventArgs e)
        {
            // Lets the user pick a source bill line for the selected row; nothing happens in
            // browse mode, on an empty row, or when the row's CostMode is 0.
            base.DoMainGridInNumberDblClick(sender, e);

            if (BillModifyState == TBillModifyState.dmBrowser) return;
			IHashObject rowData = Form.MainGrid.SelectedRowData;
			if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")) || rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.CostMode].szDataBaseName, 0) == 0)
				return;

			// Stock for the lookup is the row's stock when a stock column exists and it is filled,
			// otherwise the header stock.
			bool hasKtypeCol = BillFunction.CheckKtypeColExists(Form.MainGrid);
			IHashObject data = new HashObject();
			((IDictionary<string, object>)data)["billDate"] = billDateEdit.Text;
			((IDictionary<string, object>)data)["vchtype"] = FBills.vchtype;
            ((IDictionary<string, object>)data)["vchcode"] = FBills.vchcode;
			((IDictionary<string, object>)data)["PTypeId"] = rowData.GetValue<string>("ptypeid");
			if (hasKtypeCol)
				((IDictionary<string, object>)data)["KTypeId"] = string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid"))? (Form.edtKType.Value).ToString() :  rowData.GetValue<string>("ktypeid");
			else
				((IDictionary<string, object>)data)["KTypeId"] = (Form.edtKType.Value).ToString();

            GetBookBillByStockNumberAction action = new GetBookBillByStockNumberAction();
			action.PageParams = data;
			action.ShowQueryModal(); //返回值在从句中，不在这
            action.OnSelected += (result) =>
			{
				// The chosen line's number, type, dlyorder and code are written into the source
				// fields of the row that was selected when the dialog opened.
				rowData[FBills.BillMainFields[TBillColumnNumField.SourceBillNumber].szDataBaseName] = result.GetValue<string>("number");
				rowData[FBills.BillMainFields[TBillColumnNumField.SourceBillType].szDataBaseName] = result.GetValue<int>("vchtype");
				rowData[FBills.BillMainFields[TBillColumnNumField.SourcedlyOrder].szDataBaseName] = result.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.SourceVchCode].szDataBaseName] = result.GetValue<int>("vchcode");
				Form.MainGrid.ModifySelectedRowData(rowData);
			};
        }
        #endregion

        #region BatchNo

        /// <summary>
        /// After the base batch selection, lets the user choose batches for the row's product; only
        /// in edit mode, for a row with a product that manages batch numbers.
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol,bool isAuto)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol,isAuto);

            if (BillModifyState == TBillModifyState.dmBrowser) return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.ManageBatchNo].szDataBaseName) == 0) return;

            // AOldRow is where new batch rows are inserted and moves down after each insert;
            // selectRow stays on the row that started the selection.
            int AOldRow = ARow; // 插入位置
            int selectRow = AOldRow; // 选择物料的当前行
            bool hasRefreshSelectRow = false;

            // Stock for the batch query is the row's stock when there is a stock column and it is
            // filled, otherwise the header stock.
            string ktypeid = (Form.edtKType.Value).ToString();
            bool hasKtypeCol = BillFunction.CheckKtypeColExists(AGrid);
            if (hasKtypeCol)
                ktypeid = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? ktypeid : data.GetValue<string>("ktypeid");

            var PageParams = new HashObject();
            PageParams["Style"] = TSelectPStyle.spBlockNo;
            PageParams["PTypeId"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.PTypeIDValue].szDataBaseName);
            PageParams["KTypeId"] = ktypeid;
            PageParams["BTypeId"] = "";
            PageParams["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Factory].szDataBaseName);
            PageParams["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ProviderClass].szDataBaseName);
            PageParams["custom3"] = data.GetValue<string>("c3typeid","");
            PageParams["custom4"] = data.GetValue<string>("c4typeid","");
            PageParams["pstypeid"] = "";
            PageParams["vchtype"] = this.FBills.realvchtype;
            PageParams["billdate"] = billDateEdit.Text;

            // The row's base quantity is passed so the selector can show it.
            PageParams["qty"] = data.GetValue<double>("baseqty",0);

            string baseQtyField = AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName;
            string blockNoField = AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName;
            string prodDateField = AGrid.CMVchNumbers[TBillColumnNumField.ProdDate].szDataBaseName;

            // 将批次选择结果中的仓库及自定义项写入行
            Action<IHashObject, IHashObject> fillBlockInfo = (row, source) =>
            {
                // Each value is copied only when its column is configured: stock id, code and name
                // when the grid has a stock column, and each custom field when its CMVchNumbers
                // entry names a column.
                if (BillFunction.CheckKtypeColExists(AGrid))
                {
                    row["ktypeid"] = source.GetValue<string>("ktypeid");
                    row["kusercode"] = source.GetValue<string>("ktypeid_kusercode");
                    row["kfullname"] = source.GetValue<string>("ktypeid_kfullname");
                }
                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Factory].szDataBaseName))
                {
                    row["ftypeid"] = source.GetValue<string>("ftypeid");
                    row["ct1fullname"] = source.GetValue<string>("ftypeid_ffullname");
                }
                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ProviderClass].szDataBaseName))
                {
                    row["stypeid"] = source.GetValue<string>("stypeid");
                    row["ct2fullname"] = source.GetValue<string>("stypeid_sfullname");
                }
                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom3].szDataBaseName))
                    row["c3typeid"] = source.GetValue<string>("c3typeid");
                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom4].szDataBaseName))
                    row["c4typeid"] = source.GetValue<string>("c4typeid");
            };

            StocksGoodsAction action = new StocksGoodsAction();
            action.PageParams = PageParams;
            action.Form.ShowModal();
            action.OnSelected += (HiddenField result) =>
            {
                HashObjectList resultList = (HashObjectList)result.Value;
                IHashObject oldRow;
                Column qtyColumn;
                ColumnChangeEventArgs args;

                // A single selected batch is written straight into the current row, with its input
                // quantity used when above 0.00001, then base-qty logic and formulas are rerun.
                if (resultList.Count == 1)
                {
                    IHashObject selected = resultList[0];
                    bool hasInputQty = Math.Abs(selected.GetValue<double>("inputqty")) > 0.00001;

                    fillBlockInfo(data, selected);
                    data[blockNoField] = selected.GetValue<string>("blockno");
                    data[prodDateField] = selected.GetValue<string>("prodate");
                    SetProduceDate(AGrid, data);
                    if (hasInputQty)
                        data[baseQtyField] = selected.GetValue<double>("inputqty");
                    AGrid.ModifySelectedRowData(data);

                    oldRow = data.Clone();
                    qtyColumn = AGrid.FindColumn(baseQtyField);
                    args = new ColumnChangeEventArgs(data, ARow, qtyColumn, data.GetValue<double>(qtyColumn.DataField), oldRow.GetValue<double>(qtyColumn.DataField));
                    BillCalc.GridBaseQtyColumnChange(qtyColumn, args, -1, true, oldRow);

                    if (hasInputQty)
                        CalcGridFormula(AGrid, baseQtyField, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, blockNoField, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, prodDateField, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    // For several batches, each one first looks for an existing row with the same
                    // product, stock, custom fields, batch and date and only updates its quantity.
                    // Example: row 3 picks A (matches row 5), B and C: A updates row 5, B fills
                    // row 3, and C is inserted at index 3 and then treated as index 4.
                    for (int i = 0; i < resultList.Count; i++)
                    {
                        bool found = false;
                        // The clone starts from the selected row with dlyorder 0, so an inserted
                        // row does not share the original's line order.
                        IHashObject newRow = data.Clone();
                        newRow["dlyorder"] = 0;
                        IHashObject selected = resultList[i];
                        bool hasInputQty = Math.Abs(selected.GetValue<double>("inputqty")) > 0.00001;

                        TBillBlockNoInfo blockInfo = new TBillBlockNoInfo();
                        blockInfo.PtypeId = selected.GetValue<string>("ptypeid", "");
                        blockInfo.KtypeId = selected.GetValue<string>("ktypeid", "");
                        blockInfo.UserDefined01 = selected.GetValue<string>("ftypeid", "");
                        blockInfo.UserDefined02 = selected.GetValue<string>("stypeid", "");
                        blockInfo.UserDefined03 = selected.GetValue<string>("c3typeid", "");
                        blockInfo.UserDefined04 = selected.GetValue<string>("c4typeid", "");

                        for (int rowIndex = 0; rowIndex <= AGrid.RecordCount - 1; rowIndex++)
                        {
                            IHashObject rowData = AGrid.GetRowData(rowIndex);
                            if (rowData == null) continue;

                            string rowPtypeId = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.PTypeIDValue].szDataBaseName, "");
                            string rowKtypeId = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Ktypeid].szDataBaseName, "");
                            // A row with no stock is compared using the header stock.
                            if (string.IsNullOrEmpty(rowKtypeId)) rowKtypeId = (Form.edtKType.Value).ToString();
                            string rowBlockNo = rowData.GetValue<string>(blockNoField, "");
                            string rowProDate = rowData.GetValue<string>(prodDateField, "");
                            string rowCustom1 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Factory].szDataBaseName, "");
                            string rowCustom2 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ProviderClass].szDataBaseName, "");
                            string rowCustom3 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Custom3].szDataBaseName, "");
                            string rowCustom4 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Custom4].szDataBaseName, "");

                            if (blockInfo.PtypeId.Equals(rowPtypeId) && blockInfo.KtypeId.Equals(rowKtypeId)
                                && blockInfo.UserDefined01.Equals(rowCustom1) && blockInfo.UserDefined02.Equals(rowCustom2)
                                && blockInfo.UserDefined03.Equals(rowCustom3) && blockInfo.UserDefined04.Equals(rowCustom4)
                                && selected.GetValue<string>("blockno").Equals(rowBlockNo)
                                && selected.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(rowProDate) ? "" : rowProDate))
                            {
                                oldRow = rowData.Clone();
                                if (hasInputQty)
                                    rowData[baseQtyField] = selected.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(rowIndex, rowData, true);

                                qtyColumn = AGrid.FindColumn(baseQtyField);
                                args = new ColumnChangeEventArgs(rowData, rowIndex, qtyColumn, rowData.GetValue<double>(qtyColumn.DataField), oldRow.GetValue<double>(qtyColumn.DataField));
                                BillCalc.GridBaseQtyColumnChange(qtyColumn, args, rowIndex, true, oldRow);
                                if (hasInputQty)
                                    CalcGridFormula(AGrid, baseQtyField, rowIndex, false);

                                found = true;
                                // If the match is the selected row itself, the selected row counts
                                // as already used, so the next unmatched batch becomes a new row.
                                if (rowIndex == selectRow) hasRefreshSelectRow = true;
                                break;
                            }
                        }

                        if (found) continue;

                        // The first unmatched batch fills the selected row, unless that row was
                        // already used.
                        if (!hasRefreshSelectRow)
                        {
                            IHashObject selectRowData = AGrid.GetRowData(selectRow);
                            selectRowData[blockNoField] = selected.GetValue<string>("blockno");
                            selectRowData[prodDateField] = selected.GetValue<string>("prodate");
                            SetProduceDate(AGrid, selectRowData);
                            fillBlockInfo(selectRowData, selected);

                            oldRow = selectRowData.Clone();
                            if (hasInputQty)
                                selectRowData[baseQtyField] = selected.GetValue<double>("inputqty");
                            AGrid.ModifyRowData(selectRow, selectRowData, true);

                            qtyColumn = AGrid.FindColumn(baseQtyField);
                            args = new ColumnChangeEventArgs(selectRowData, selectRow, qtyColumn, selectRowData.GetValue<double>(qtyColumn.DataField), oldRow.GetValue<double>(qtyColumn.DataField));
                            BillCalc.GridBaseQtyColumnChange(qtyColumn, args, selectRow, true, oldRow);

                            if (hasInputQty)
                                CalcGridFormula(AGrid, baseQtyField, selectRow, false);
                            CalcGridFormula(AGrid, blockNoField, selectRow, false);
                            CalcGridFormula(AGrid, prodDateField, selectRow, false);
                            hasRefreshSelectRow = true;
                        }
                        else
                        {
                            // Later unmatched batches become new rows with UsedType 0 and a fresh
                            // serial guid.
                            fillBlockInfo(newRow, selected);
                            newRow[blockNoField] = selected.GetValue<string>("blockno");
                            newRow[prodDateField] = selected.GetValue<string>("prodate");
                            SetProduceDate(AGrid, newRow);
                            newRow[AGrid.CMVchNumbers[TBillColumnNumField.UsedType].szDataBaseName] = 0;
                            newRow[AGrid.CMVchNumbers[TBillColumnNumField.SerialGUID].szDataBaseName] = Guid.NewGuid().ToString();
                            AGrid.InsertForceRowData(AOldRow, newRow);

                            oldRow = newRow.Clone();
                            if (hasInputQty)
                                newRow[baseQtyField] = selected.GetValue<double>("inputqty");

                            qtyColumn = AGrid.FindColumn(baseQtyField);
                            args = new ColumnChangeEventArgs(newRow, AOldRow + 1, qtyColumn, newRow.GetValue<double>(qtyColumn.DataField), oldRow.GetValue<double>(qtyColumn.DataField));
                            BillCalc.GridBaseQtyColumnChange(qtyColumn, args, AOldRow + 1, true, oldRow);

                            if (hasInputQty)
                                CalcGridFormula(AGrid, baseQtyField, AOldRow + 1, false);
                            CalcGridFormula(AGrid, blockNoField, AOldRow + 1, false);
                            CalcGridFormula(AGrid, prodDateField, AOldRow + 1, false);
                            // AOldRow moves forward so the next inserted batch follows the
                            // previous one.
                            AOldRow++;
                        }
                    }
                }

                // When asked, focus moves to the next editable column after the batch column.
                if (ASelectNextCol)
                {
                    Column nextColumn = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (nextColumn != null) nextColumn.Focus();
                }
                // Any batch selection puts the bill into input mode.
                BillModifyState = TBillModifyState.dmInput;
            };
        }
        #endregion
        /// <summary>
        /// 基础单位双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            // Opens the unit picker for the selected row when it is editable, has a product, a
            // first unit and at least a second or third unit.
            base.DoMainGridBaseUnitDblClick(sender, e);
            if (BillModifyState == TBillModifyState.dmBrowser) return;
            IHashObject rowData = ((DataGrid)Form.MainGrid).SelectedRowData;
            // The row is cloned before any change so ChangeUnit can give the unit calculation the
            // old values.
            var oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;

            string unit, unit2, unit3;
            unit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Unit].szDataBaseName, "");
            unit2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Unit2].szDataBaseName, "");
            unit3 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Unit3].szDataBaseName, "");
            if (unit.Equals(string.Empty) || (unit2.Equals(string.Empty) && unit3.Equals(string.Empty))) return;

            // Bill types in CanUseQtyZeroVchTypes cannot switch units while the quantity is zero.
            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName, 0)) < 0.0000001) return;
            IHashObject pageParams = new HashObject();
            pageParams["ptypeid"] = rowData.GetValue<string>("ptypeid", "");

            SelectUnitAction action2 = new SelectUnitAction();
            action2.PageParams = pageParams;
            action2.Form.ShowModal();
            // A switch happens only when the chosen unit differs from MasterUnit, which defaults
            // to 1 when missing.
            SelectorEventHander bHandler = (result) =>
            {
                int oldText = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.MasterUnit].szDataBaseName, 1);
                int newText = result.GetValue<int>("unit", 1);
                if (oldText != newText)
                {
                    //转换单位
                    ChangeUnit(rowData, oldData, oldText, newText, result);
                }
            };
            action2.OnSelected += bHandler;
        }

        #region 


        /// <summary>
        /// Applies a unit switch: near-zero quantities are set exactly to 0, the new unit is
        /// stored, unit-change logic runs against the old data, and the row is written back.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName, 0)) < 0.0000001)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = 0;
            }
            rowData["unit"] = newUnit;
            // Passing -1 and true follows the same call pattern used for other column-change calls
            // in this class.
            BillCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.MasterUnit].szDataBaseName), null, -1, true, oldData);

            AfterChangeUnit(Form.MainGrid, rowData);

            ((DataGrid)Form.MainGrid).ModifySelectedRowData(rowData);
        }

        #endregion

        /// <summary>
        /// Builds product selector parameters for a column and edit: it reuses the column's own
        /// parameter object when there is one, so the values are written into it.
        /// </summary>
        public Carpa.Collections.IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            Carpa.Collections.IHashObject data = Form.MainGrid.SelectedRowData;
            // Unlike DoMainGridPtypeColumnButtonClick, stock comes from the row whenever it is
            // filled, whether or not the grid has a stock column, and no dates are added.
            var selectorPageParams = column.SelectorPageParams != null ? column.SelectorPageParams : new Carpa.Collections.HashObject();

            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if ((data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))))
                    ((IDictionary<string, object>)(selectorPageParams))["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.boAssemble, BaseSelectOption.boAll, BaseSelectOption.boIsStock };
                else ((IDictionary<string, object>)(selectorPageParams))["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.boAll };

                (((IDictionary<string, object>)(selectorPageParams))["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.boIsStop);
                (((IDictionary<string, object>)(selectorPageParams))["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.boIsNotIsStop);
            }
            else ((IDictionary<string, object>)(selectorPageParams))["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.boAll };

            ((IDictionary<string, object>)(selectorPageParams))["vchtype"] = FBills.vchtype;

            //把仓库传参过去
            ((IDictionary<string, object>)(selectorPageParams))["ktypeid"] = data != null && !string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ?
                (object)data.GetValue<string>("ktypeid") : Form.edtKType.Value;
            ((IDictionary<string, object>)(selectorPageParams))["btypeid"] = Form.edtBType.Value;
            ((IDictionary<string, object>)(selectorPageParams))["filterStr"] = edit.IsTextChanged ? edit.Text : "";

            return selectorPageParams;
        }

        /// <summary>
        /// Sets the bill type and binds the grid, serial grid, serial buttons and previous/next
        /// menus before base.DoFormLoading, so the base loading sees these fields already set.
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            FBills.vchtype = 140;
            billMainGrid = Form.MainGrid;
            MainSerialGrid = Form.SerialGrid;
            imgBtnMainSerialNo = Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        /// <summary>
        /// 空行检查
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="grid"></param>
        /// <returns></returns>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A row counts as empty when it does not exist or has no product id.
            IHashObject data = grid.GetRowData(nRow);
            return data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTypeIDValue].szDataBaseName));
        }

        public void CalcOneRow(int nRow, Galbenia.Windows.Controls.Column column, Galbenia.Windows.Controls.ColumnChangeEventArgs e, Carpa.Collections.IHashObject oldData)
        {
            // Bill types in AllNoCalcVchTypes use the no-calculation row calculator; all others
            // use the normal one.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        internal void DopmiToFactStockInLibClick(object sender, EventArgs e)
        {
            // Builds a bill of target type 46 from this bill: loads build data, marks this bill as
            // the source, and reports an error when no detail has a positive quantity before
            // running the hook and the builder.
            this.Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 46, delegate(IHashObject result)
            {
                var pageParam = result;
                ((IDictionary<string, object>)pageParam)["sourcevchtype"] = FBills.vchtype;
                ((IDictionary<string, object>)pageParam)["sourcevchcode"] = FBills.vchcode;
                ((IDictionary<string, object>)pageParam)["dvchtype"] = 46;

                IList details = result.GetValue<IList>("details");
                bool exists = false;
                foreach (HashObject detail in details)
                {
                    if (detail.GetValue<double>("qty") > 0)
                    {
                        exists = true;
                        break;
                    }
                }
                UIUtils.CheckError(!exists, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(46)));

                // The hook gets source and target types, the first header entry and the details
                // before the builder runs.
                HookObject.HookBillBuildBillDataTable(FBills.vchtype, 46, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));
                var action = new BillInterFace();
                action.AllBuildBill(pageParam);
            });
        }

        internal void DopmiToFactStockOutLibClick(object sender, EventArgs e)
        {
            // Same build flow as above with target type 47.
            this.Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 47, delegate(IHashObject result)
            {
                var pageParam = result;
                ((IDictionary<string, object>)pageParam)["sourcevchtype"] = FBills.vchtype;
                ((IDictionary<string, object>)pageParam)["sourcevchcode"] = FBills.vchcode;
                ((IDictionary<string, object>)pageParam)["dvchtype"] = 47;

                IList details = result.GetValue<IList>("details");
                bool exists = false;
                foreach (HashObject detail in details)
                {
                    if (detail.GetValue<double>("qty") > 0)
                    {
                        exists = true;
                        break;
                    }
                }
                UIUtils.CheckError(!exists, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(47)));

                HookObject.HookBillBuildBillDataTable(FBills.vchtype, 47, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));
                var action = new BillInterFace();
                action.AllBuildBill(pageParam);
            });
        }

        /// <summary>
        /// 加载复制数据。
        /// </summary>
        /// <param name="param"></param>
        protected override void LoadCopyData(IHashObject param)
        {
            // Fills the form from a copy package written by PackageCopyData: header under "ndx",
            // rows under "details", serial numbers under "serialno". An empty or missing details
            // list leaves the form as the base left it.
            base.LoadCopyData(param);
            IList details;

            details = param.GetValue<IList>("details");
            if (details == null || details.Count == 0) return;
            IHashObject ndxData;
            ndxData = param.GetValue<IHashObject>("ndx");


            Form.edtBType.Value = ndxData.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxData.GetValue<string>("bfullname");
            Form.edtEType.Value = ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            // Copies carry dtypeid, while LoadBillDataFromOther reads projectid for the same
            // editor.
            Form.edtDType.Value = ndxData.GetValue<string>("dtypeid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = ndxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");

            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            LoadUserDefineData(ndxData);

            // Other type is restored only when the package has an otypeid key; Tag falls back to
            // "0" when no name is present.
            if (ndxData.ContainsKey("otypeid"))
            {
                Form.edtOType.Value = ndxData.GetValue<string>("otypeid");
                Form.edtOType.Text = ndxData.GetValue<string>("ofullname");
                Form.edtOType.Tag = string.IsNullOrEmpty(ndxData.GetValue<string>("ofullname")) ? "0" : ndxData.GetValue<string>("difatype");

            }

            int modifyIndex = -1;

            Form.MainGrid.Clear();
            foreach (IHashObject rowData in details)
            {
                // The same remainder and average-price rules as LoadBillDataFromOther apply, so
                // only qty minus toqty is carried over.
                rowData[FBills.BillMainFields[TBillColumnNumField.UsedType].szDataBaseName] = 0;
                if (string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Number].szDataBaseName)))
                    rowData[FBills.BillMainFields[TBillColumnNumField.Number].szDataBaseName] = rowData.GetValue<string>("number");
                var qty = rowData.GetValue<double>("qty");
                var unqty = rowData.GetValue<double>("qty") - rowData.GetValue<double>("toqty");
                var oldprice = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Price].szDataBaseName);
                var olddiscountprice = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.DiscountPrice].szDataBaseName);
                var oldtaxprice = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.TaxPrice].szDataBaseName);
                if (Math.Abs(qty) > 0)
                {
                    oldprice = rowData.GetValue<double>("total") / qty;
                    olddiscountprice = rowData.GetValue<double>("discounttotal") / qty;
                    oldtaxprice = rowData.GetValue<double>("tax_total") / qty;
                }
                else
                {
                    oldprice = 0;
                    olddiscountprice = 0;
                    oldtaxprice = 0;
                }
                rowData[FBills.BillMainFields[TBillColumnNumField.InNumber].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = unqty;
                rowData[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = unqty;

                rowData[FBills.BillMainFields[TBillColumnNumField.Total].szDataBaseName] =
                        Func.ToTotal(unqty * oldprice);
                rowData[FBills.BillMainFields[TBillColumnNumField.DiscountTotal].szDataBaseName] =
                        Func.ToTotal(unqty * olddiscountprice);
                rowData[FBills.BillMainFields[TBillColumnNumField.TaxTotal].szDataBaseName] =
                        Func.ToTotal(unqty * oldtaxprice) - Func.ToTotal(unqty * olddiscountprice);
                rowData[FBills.BillMainFields[TBillColumnNumField.Tax_Total].szDataBaseName] =
                        Func.ToTotal(unqty * oldtaxprice);
                if (ExtendFuc.In(rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.MasterUnit].szDataBaseName), 2, 3))
                {
                    rowData[FBills.BillMainFields[TBillColumnNumField.Price].szDataBaseName] = oldprice;
                    rowData[FBills.BillMainFields[TBillColumnNumField.DiscountPrice].szDataBaseName] = olddiscountprice;
                    rowData[FBills.BillMainFields[TBillColumnNumField.TaxPrice].szDataBaseName] = oldtaxprice;
                }
                ResetUnit(Form.MainGrid, rowData);
                modifyIndex++;
                // Same reuse-or-append rule as in LoadBillDataFromOther. modifyIndex starts at
                // -1 here, so the first detail is written to index 0.
                if (modifyIndex < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(modifyIndex, rowData, true);
                else
                    Form.MainGrid.AppendRowData(rowData);

            }
            // Serial numbers are replaced only when the package carries them; otherwise the
            // existing FBillSerialNo stays.
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }

        /// <summary>
        /// Packages the current bill for copying into a bill of the given type: header fields, the
        /// tax-inclusive total and base-unit detail rows, plus a clone of the serial numbers.
        /// </summary>
        protected override IHashObject PackageCopyData(int vchtype)
        {
            IHashObject result = base.PackageCopyData(vchtype);
            IHashObject ndx = new HashObject();

            ndx["date"] = Form.edtBillDate.Text;
            ndx["summary"] = Form.edtSummary.Text;
            ndx["btypeid"] = Form.edtBType.Value;
            ndx["bfullname"] = Form.edtBType.Text;
            ndx["etypeid"] = Form.edtEType.Value;
            ndx["efullname"] = Form.edtEType.Text;
            ndx["ktypeid"] = Form.edtKType.Value;
            ndx["kfullname"] = Form.edtKType.Text;
            ndx["dtypeid"] = Form.edtDType.Value;
            ndx["dfullname"] = Form.edtDType.Text;
            ndx["otypeid"] = Form.edtOType.Value;
            ndx["ofullname"] = Form.edtOType.Text;
            ndx["difatype"] = Form.edtOType.Tag;
            ndx["userdefined01"] = Form.edtUserDefined01.Text;
            ndx["userdefined02"] = Form.edtUserDefined02.Text;
            ndx["userdefined03"] = Form.edtUserDefined03.Text;
            ndx["userdefined04"] = Form.edtUserDefined04.Text;
            ndx["userdefined05"] = Form.edtUserDefined05.Text;
            ndx["userdefined06"] = Form.edtUserDefined06.Text;
            ndx["userdefined07"] = Form.edtUserDefined07.Text;
            ndx["userdefined08"] = Form.edtUserDefined08.Text;
            ndx["userdefined09"] = Form.edtUserDefined09.Text;
            ndx["userdefined10"] = Form.edtUserDefined10.Text;
            ndx["userdefined11"] = Form.edtUserDefined11.Text;
            ndx["userdefined12"] = Form.edtUserDefined12.Text;
            ndx["userdefined13"] = Form.edtUserDefined13.Text;
            ndx["userdefined14"] = Form.edtUserDefined14.Text;
            ndx["userdefined15"] = Form.edtUserDefined15.Text;
            ndx["userdefined16"] = Form.edtUserDefined16.Text;
            ndx["mtypeid"] = Form.edtMType.Value; //结算方式
            ndx["mfullname"] = Form.edtMType.Text; //结算方式
            // The package total is SumTaxTotal, and billtotal repeats it.
            ndx["total"] = SumTaxTotal;
            ndx["billtotal"] = ndx["total"];
            ndx["vchtype"] = FBills.vchtype;

            // Copies into type 141 replace the other type with that type's default from the
            // service, turn setcost off and leave the date empty.
            if (vchtype == 141)
            {
                var temp = Service.GetDefaultOtype(141);
                ndx["otypeid"] = temp.GetValue<string>("defaultotypeid");
                ndx["ofullname"] = temp.GetValue<string>("defaultotypename");
                ndx["difatype"] = AppUtils.ToInt32(temp.GetValue<string>("defaultotyperec"));
                ndx["setcost"] = false;
                ndx["date"] = "";
            }
            result["ndx"] = ndx;

            List<IHashObject> details = new List<IHashObject>();
            bool hasKtypeCol = BillFunction.CheckKtypeColExists(Form.MainGrid);
            // Rows come from the grid's SaveData and are cloned, so the edits below do not touch
            // the grid.
            IList allVisibleGridData = Form.MainGrid.SaveData();
            foreach (IHashObject item in allVisibleGridData)
            {
                var data = item.Clone();

                // Any entry with an empty key is dropped from the copy.
                data.Remove("");

                // The copied quantity is always the rounded base quantity.
                data["qty"] = Func.ToQty(data.GetValue<double>("baseqty"));

                // Without a stock column, every row takes the header stock.
                if (!hasKtypeCol)
                {
                    data["ktypeid"] = Form.edtKType.Value;
                    data["kfullname"] = Form.edtKType.Text;
                }
				// Unit 2 prices are divided by unitrate1 and unit 3 by unitrate2, giving base-unit
				// prices; cost is replaced only when the result is above 0.00001.
				if (data.GetValue<int>("unit") == 2)
				{
					data["price"] = Func.ToTaxPrice(data.GetValue<double>("price") / data.GetValue<double>("unitrate1"));
					data["discountprice"] = Func.ToTaxPrice(data.GetValue<double>("discountprice") / data.GetValue<double>("unitrate1"));
					data["taxprice"] = Func.ToTaxPrice(data.GetValue<double>("taxprice") / data.GetValue<double>("unitrate1"));
                    double FUnitprice = Func.ToTaxPrice(data.GetValue<double>("costprice") / data.GetValue<double>("unitrate1"));
                    if (FUnitprice > 0.00001)
                        data["costprice"] = FUnitprice;
				}
				else if (data.GetValue<int>("unit") == 3)
				{
					data["price"] = Func.ToTaxPrice(data.GetValue<double>("price") / data.GetValue<double>("unitrate2"));
					data["discountprice"] = Func.ToTaxPrice(data.GetValue<double>("discountprice") / data.GetValue<double>("unitrate2"));
					data["taxprice"] = Func.ToTaxPrice(data.GetValue<double>("taxprice") / data.GetValue<double>("unitrate2"));
                    double FUnitprice = Func.ToTaxPrice(data.GetValue<double>("costprice") / data.GetValue<double>("unitrate2"));
                    if (FUnitprice > 0.00001)
                        data["costprice"] = FUnitprice;
				}

                // Final rounding uses ToTaxPrice for DynamicPriceBitVchtypes and ToPrice
                // otherwise, as in DisposeBillData.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
					data["price"] = Func.ToTaxPrice(data.GetValue<double>("price"));
					data["discountprice"] = Func.ToTaxPrice(data.GetValue<double>("discountprice"));
					data["taxprice"] = Func.ToTaxPrice(data.GetValue<double>("taxprice"));
                }
                else
                {
					data["price"] = Func.ToPrice(data.GetValue<double>("price"));
					data["discountprice"] = Func.ToPrice(data.GetValue<double>("discountprice"));
					data["taxprice"] = Func.ToPrice(data.GetValue<double>("taxprice"));
                }

                // Source links and line order are zeroed, so the copy is a new, unlinked bill, and
                // every row gets the fixed bomtype text.
                data["sourcevchcode"] = 0;
                data["sourcevchtype"] = 0;
                data["sourcedlyorder"] = 0;
                data["dlyorder"] = 0;
                data["bomtype"] = "标准BOM";
                details.Add(data);
            }
            result["details"] = details;

            // Serial numbers go into the package as a clone, under the "serialno" key that
            // LoadCopyData reads.
            result["serialno"] = GetSerialNoClone();

            return result;
        }   
    }
}
