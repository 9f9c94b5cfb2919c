/*
 * Drives the sale-order bill form, vchtype 151. It binds the header controls to the bill title
 * fields and fills the detail grid from several sources: a saved bill, a source bill passed in
 * PageParams, a copy, a template, offer bills chosen by the user, or batch stock picked for a row.
 * It then turns the grid rows back into BillData for saving. The fill paths share one pattern:
 * refresh the grid with raw rows, walk each row that has a product, recompute the open quantity
 * and totals, reset units and write the row back. SetButtonEnable derives the toolbar and menu
 * states from BillState, BillModifyState and the user's detail powers. Two string fields track the
 * customer between the selector's init and selected events and across balance lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using Carpa.Net;
using CommonClient.Common;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.SaleManage;
using CommonClient.Bills.BillSelector;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Message;
using CommonClient.Selector;
using CommonClient.CommonBox;
using CommonClient.Report.Template;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using IndustryTradeClient.SaleManage.Bills.BillCheck;
using IndustryTradeClient.SaleManage.Bills.BillSelector;

namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// Sale-order specialisation of the shared bill action, typed to its form and service proxy. It
    /// also implements the selector-parameter interface through SelectorPageParams, and exposes the
    /// row helpers IsRowEmpty and CalcOneRow. Most members override base hooks, so the base action
    /// decides when they run. The methods here only change what happens at each hook for this bill
    /// type.
    /// </summary>
    public class BillSaleOrderAction : BillParentAction<BillSaleOrderForm, BillSaleOrderServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Customer id that DoBtypeSelectorInit records when the customer selector opens.
        /// DoBTypeSelected compares the chosen customer with it to decide whether source-bill info
        /// and linked rows must be dropped. An empty value means no customer was set when the
        /// selector opened, and in that case the source info is kept.
        /// </summary>
        private string oldBTypeId = "";
        /// <summary>
        /// Id of the customer whose receivable balance is shown in lbArAp. DoBTypeSelected only
        /// asks the server again when the chosen customer differs from this id, so picking the same
        /// customer twice costs no extra round trip. ClearBillData empties it so the next bill
        /// always refetches, and LoadBillData sets it to the loaded bill's customer.
        /// </summary>
        private string arlimitCheckBId = "";

        public BillSaleOrderAction(BillSaleOrderForm form)
            : base(form)
        {
        }

        public BillSaleOrderAction()
        {
        }

        /// <summary>
        /// Loads the form layout from its gaml resource. The generic argument fixes the form class
        /// the loader must return, so the typed Form property works on the result.
        /// </summary>
        protected override BillSaleOrderForm CreateForm()
        {
            return GamlReader.LoadForm<BillSaleOrderForm>("SaleManage/Bills/BillSaleOrder.gaml");
        }

        /// <summary>
        /// Sets up a sale-order form for a fresh bill. The steps run in a fixed order: bill type
        /// first, then the base setup, then the title and visibility of header widgets, then the
        /// menus, and last the handling of special open types.
        /// </summary>
        public override void Initialize()
        {
            // vchtype has to be set before base.Initialize. The base setup and GetBillName on the
            // next lines read it, and a different value would load another bill type's title and
            // configuration.
            FBills.vchtype = 151;
            base.Initialize();
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.lwcOrdinary;

            // Every form starts as a new bill with an empty due date. LoadBillData, AutoBuildSelf
            // or the copy path replace this state later when the form was opened for existing
            // data.
            BillModifyState = TBillModifyState.bmsNewBill;
            Form.dtpGatheringDate.Text = "";

            // The balance label appears only when service limit 1948 is on and the user also has
            // the credit-limit editing power. Both conditions must hold.
            Form.lbArAp.IsVisible = Service.GetLimit(1948) && PowerDetail.Detail[FuncDetailPowers.fdBillsEditBtypeApLimit];//允许设置控制往来单位的信用额度 

            CreateBillCopyMenu(Form.pmCopyBill);
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);//自定义菜单
            // ProcessBillOpenType runs before the two auto methods. AutoBuildSelf then acts only
            // when the open type is still bot_BuildLoad, and it resets that type itself, so a
            // second Initialize does not rebuild the bill.
            ProcessBillOpenType();            
            AutoBuildSelf();//从导入合同单据生成
            AutoCopySelf();
        }        

        /// <summary>
        /// Fills a new order from a source bill handed over in PageParams. The header comes from
        /// the first ndxData row and the lines from "details". Each line is rebased on its open
        /// quantity, qty minus toqty, with its totals recomputed from per-unit prices derived from
        /// the source totals. The bill is then marked as made from another bill.
        /// </summary>
        private void AutoBuildSelf()
        {
            if (FBills.openType == TBillOpenType.bot_BuildLoad)//自动生成 
            {
                // The open type is reset at once so the build runs once per open request. A later
                // call sees bot_Default and skips.
                FBills.openType = TBillOpenType.bot_Default;
                Carpa.Collections.IHashObject result = this.PageParams;
                string sourceBillName = GlobalStaticParams.GetBillName(result.GetValue<int>("sourcevchtype"));
                // Only the first header row is used. PageParams must carry a non-empty "ndxData"
                // list, otherwise the index throws.
                Carpa.Collections.HashObject ndxData = (Carpa.Collections.HashObject)result.GetValue<IList>("ndxData")[0];
                // The fill is queued on the form's dispatcher, so it runs after Initialize has
                // returned rather than inside it. The lambda captures result and ndxData from this
                // call.
                this.Form.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    //表头自动填入数据
                    this.Form.edtBType.Value = (object)ndxData.GetValue<string>("btypeid");
                    this.Form.edtBType.Text = ndxData.GetValue<string>("bfullname");
                    this.Form.edtEType.Value = (object)ndxData.GetValue<string>("etypeid");
                    this.Form.edtEType.Text = ndxData.GetValue<string>("efullname");
                    this.Form.edtDType.Value = (object)ndxData.GetValue<string>("projectid");
                    this.Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
                    this.Form.edtSummary.Text = ndxData.GetValue<string>("summary");
                    LoadUserDefineData(ndxData);

                    //客户余额
                    Carpa.Collections.IHashObject btypeData = Service.GetBtypeRaRpDateLimit(ndxData.GetValue<string>("btypeid"), HookObject.HookBillGetBtypeCurrentArapSQL(FBills));
                    this.Form.lbArAp.Text = Func.ToTotal(btypeData.GetValue<string>("artotal")) + "";
                    // The grid is refreshed with the raw source rows first. The loop below then
                    // reads each row back, adjusts it and writes it in place with ModifyRowData.
                    this.Form.MainGrid.Refresh(result.GetValue<IList>("details"));

                    for (int i = 0; i < this.Form.MainGrid.RecordCount; i++)
                    {
                        var rowData = this.Form.MainGrid.GetRowData(i);
                        // Rows without a product code are blank grid lines and are left untouched.
                        if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField._vchpcode].szDataBaseName)))
                            continue;

                        // An empty line comment is replaced by the source bill's name and number,
                        // so each line shows where it came from. Comments the source already had
                        // are kept.
                        if (rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField._comment].szDataBaseName).Equals(string.Empty))
                        {
                            rowData[this.FBills.BillMainFields[TBillColumnNumField._comment].szDataBaseName] = sourceBillName + "：" + ndxData.GetValue<string>("number");
                        }
                        //从PageParams转来的表格数据, 这几个列的值没有正确的加载到表格, 需要补充修正
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._bomtype].szDataBaseName] = "标准BOM";
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._bomisset].szDataBaseName] = "已设置";
                        // The source bill's code, type and line order are stored in the source
                        // columns. That keeps the link to the originating line when the order is
                        // saved, and DeleteOrderVchRelation later recognises such rows by
                        // sourcedlyorder. pchmemo is zeroed, so the row is not treated as having
                        // an order BOM.
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._sourcevchcode].szDataBaseName] = rowData.GetValue<int>("vchcode");
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._sourcevchtype].szDataBaseName] = rowData.GetValue<int>("vchtype");
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._sourcedlyorder].szDataBaseName] = rowData.GetValue<int>("dlyorder");
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._pchmemo].szDataBaseName] = 0;

                        // The base unit name column is copied from the base unit column, so the
                        // unit name shown matches the unit the quantity is expressed in.
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._bunitname].szDataBaseName] = rowData[this.FBills.BillMainFields[TBillColumnNumField._baseunit].szDataBaseName];


                        // dQty is the source quantity and dQty2 the part still open. For example,
                        // qty 10 with toqty 4 gives dQty2 6, and the new line orders only those 6.
                        double dQty = rowData.GetValue<double>("qty");
                        double dQty2 = rowData.GetValue<double>("qty") - rowData.GetValue<double>("toqty");
                        double dOldQty2 = dQty2;

                        double dPrice = rowData.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField._price].szDataBaseName);
                        double dDiscountPrice = rowData.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField._discountprice].szDataBaseName);
                        double dPriceTax = rowData.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField._taxprice].szDataBaseName);

                        // Per-unit prices are derived from the source totals, not taken from the
                        // price columns. With total 200 and qty 10 the price is 20. For a zero
                        // quantity all prices become 0 to avoid dividing by zero.
                        if (Math.Abs(dQty) > 0)
                        {
                            dPrice = rowData.GetValue<double>("total") / dQty;
                            dDiscountPrice = rowData.GetValue<double>("discounttotal") / dQty;
                            dPriceTax = rowData.GetValue<double>("tax_total") / dQty;
                        }
                        else
                        {
                            dPrice = 0;
                            dDiscountPrice = 0;
                            dPriceTax = 0;
                        }
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._finishqty].szDataBaseName] = 0;
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._qty].szDataBaseName] = dQty2;
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._baseqty].szDataBaseName] = dQty2;
                        // Totals are rebuilt for the open quantity. With dQty2 6, price 20,
                        // discount price 20 and tax price 22.6, the total is 120, the discount
                        // total 120, the tax-inclusive total 135.6, and the tax 135.6 − 120 =
                        // 15.6, each passed through ToTotal.
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._total].szDataBaseName] = Func.ToTotal(dQty2 * dPrice);
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._discounttotal].szDataBaseName] = Func.ToTotal(dQty2 * dDiscountPrice);
                        // Tax is the rounded tax-inclusive total minus the rounded discount total.
                        // It is computed after rounding, so the three values always add up
                        // exactly.
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._taxtotal].szDataBaseName] = Func.ToTotal(dQty2 * dPriceTax) - Func.ToTotal(dQty2 * dDiscountPrice);
                        rowData[this.FBills.BillMainFields[TBillColumnNumField._tax_total].szDataBaseName] = Func.ToTotal(dQty2 * dPriceTax);
                        // For unit 2 or 3 the derived prices are written back into the price
                        // columns, replacing the ones loaded with the row. For unit 1 the loaded
                        // price columns stay as they came.
                        if (ExtendFuc.In(rowData.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._unit].szDataBaseName), 2, 3))
                        {
                            rowData[this.FBills.BillMainFields[TBillColumnNumField._price].szDataBaseName] = dPrice;
                            rowData[this.FBills.BillMainFields[TBillColumnNumField._discountprice].szDataBaseName] = dDiscountPrice;
                            rowData[this.FBills.BillMainFields[TBillColumnNumField._taxprice].szDataBaseName] = dPriceTax;
                        }

                        // ResetUnit adjusts the row's unit fields before the row is written back.
                        // ModifyRowData with true then pushes the edited hash into grid row i.
                        ResetUnit(base.Form.MainGrid, rowData);

                        this.Form.MainGrid.ModifyRowData(i, (object)rowData, true);
                    }
                    // Once every row is rebuilt, the freedom fields are reset, the bill is set to
                    // not audited, and the edit mode becomes made-from-other-bill. In that mode
                    // SetButtonEnable enables Save and Cancel.
                    this.ResetBillFreedomField();
                    this.BillState = TBillState.bsNotAudit;
                    this.BillModifyState = TBillModifyState.bmsFromOtherBillMake;

                }));
            }
        }

        /// <summary>
        /// After the base has built the grid columns, fills the bomtype drop-down with two fixed
        /// entries whose value equals their text. A saved value is therefore the label itself, and
        /// DisposeBillData maps it back to one of the two.
        /// </summary>
        protected override void CreateDynamicGrid()
        {
            base.CreateDynamicGrid();

            DropDownColumn bomType = this.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField._bomtype].szDataBaseName) as DropDownColumn;

            IList<HashObject> sourceReceipt = new List<HashObject>();
            HashObject hbomType = new HashObject();
            hbomType[bomType.DataValueField] = "标准BOM";
            hbomType[bomType.DataTextField] = "标准BOM";
            sourceReceipt.Add(hbomType);
            hbomType = new HashObject();
            hbomType[bomType.DataValueField] = "订单BOM";
            hbomType[bomType.DataTextField] = "订单BOM";
            sourceReceipt.Add(hbomType);
            bomType.DataSource = (object)sourceReceipt;
        }

        /// <summary>
        /// Besides the base clearing, blanks the balance label and the due date and forgets which
        /// customer's balance was shown. Without that, reselecting the same customer on the next
        /// bill would not refresh the label.
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();
            this.Form.lbArAp.Text = "";
            this.arlimitCheckBId = "";
            this.Form.dtpGatheringDate.Text = "";
        }

        /// <summary>
        /// After the base setup, installs the sale-order XML builder for the current vchtype and
        /// the sale-order checker bound to this form. FormatBillXml later calls FBillXml, and
        /// LoadBillData calls SetBackDetailData on it, so both must exist before any save or load.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            FBillXml = new BillSaleOrderXml(this.FBills.vchtype);
            FBillChecker = new BillSaleOrderChecker(FBills, this.Form);
        }

        /// <summary>
        /// Gives the base action the form's number, date, audit image, mark image, auditor label,
        /// print-count label and pop-tip checkbox, so shared code can update them without knowing
        /// this form's control names.
        /// </summary>
        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }

        /// <summary>
        /// Recomputes button and menu states from BillModifyState, BillState, whether auditing is
        /// on, the end-state flag and the user's detail powers. Later assignments narrow earlier
        /// ones, so the order of the statements matters. The final part also forbids changes for
        /// last-year or rejected bills and toggles the BOM-set column by mode.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();

            // && binds tighter than ||. Save is enabled in made-from-other-bill mode regardless of
            // state, or in modify mode when the state is draft, abandon or plan. The first double
            // negation simply reads "state is draft or abandon".
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.bmsFromOtherBillMake || BillModifyState == TBillModifyState.bmsModify
                && (!(BillState != TBillState.bsBig_Draft && BillState != TBillState.bsBigAbandon) || BillState == TBillState.bsBig_Plan);
            this.Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            this.Form.btnCancel.IsEnabled = (BillModifyState == TBillModifyState.bmsModify || BillModifyState == TBillModifyState.bmsFromOtherBillMake);
            if (BillUseAuditing)
            {
                // With auditing on, save-to-draft follows save, or is on whenever the state is any
                // of draft, plan, audit, abandon, ex or force-close.
                this.Form.meSaveToDraft.IsEnabled = (this.Form.meSaveBill.IsEnabled || BillState.In(TBillState.bsBig_Draft, TBillState.bsBig_Plan, TBillState.bsBig_Audit, TBillState.bsBigAbandon, TBillState.bsBig_EX, TBillState.bsBig_FORCECLOSE));
                // Modify is built in three steps, each narrowing the previous one. First the power
                // is checked per state: abandon needs the no-audit-modify power and draft the
                // yes-audit-modify power. Then it is blocked while Cancel is active or the bill is
                // in an end state. Last it is allowed only in browse mode for abandon or draft.
                Form.btnModify.IsEnabled = (BillState == TBillState.bsBigAbandon && PowerDetail.Detail[FuncDetailPowers.fdBillsNoAuditModify])
                    || (BillState == TBillState.bsBig_Draft && PowerDetail.Detail[FuncDetailPowers.fdBillsYesAuditModify]);
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled
                    && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled
                    && (BillState == TBillState.bsBigAbandon || BillState == TBillState.bsBig_Draft)
                    && BillModifyState == TBillModifyState.bmsBrowse;
            }
            else
            {
                // Without auditing, save-to-draft is on when save is on and the state is not
                // audit, or whenever the state is draft, plan, ex or force-close.
                this.Form.meSaveToDraft.IsEnabled = !(!this.Form.meSaveBill.IsEnabled || BillState == TBillState.bsBig_Audit)
                    || (BillState.In(TBillState.bsBig_Draft, TBillState.bsBig_Plan, TBillState.bsBig_EX, TBillState.bsBig_FORCECLOSE));
                // Without auditing a plan-state bill can also be modified, with the
                // no-audit-modify power. The narrowing afterwards mirrors the auditing branch, but
                // allows plan or draft in browse mode.
                Form.btnModify.IsEnabled = ((BillState == TBillState.bsBigAbandon || BillState == TBillState.bsBig_Plan) && PowerDetail.Detail[FuncDetailPowers.fdBillsNoAuditModify])
                    || (BillState == TBillState.bsBig_Draft && PowerDetail.Detail[FuncDetailPowers.fdBillsYesAuditModify]);
                Form.btnModify.IsEnabled = (!Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled
                    && (PowerDetail.Detail[FuncDetailPowers.fdBillsNoAuditModify] || PowerDetail.Detail[FuncDetailPowers.fdBillsYesAuditModify])
                    && !FBills.isEndState);
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled
                    && (BillState == TBillState.bsBig_Plan || BillState == TBillState.bsBig_Draft)
                    && BillModifyState == TBillModifyState.bmsBrowse;
            }
            // Whatever the state logic decided, Save and its menu entry also need the save power.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.fdBillsSave];
            this.Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Delete needs Cancel to be off, a stored state (abandon, draft, audit, plan or ex)
            // and the delete power. Force-closed bills are never deletable here.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled
                        && BillState.In(TBillState.bsBigAbandon, TBillState.bsBig_Draft, TBillState.bsBig_Audit, TBillState.bsBig_Plan, TBillState.bsBig_EX)
                        && PowerDetail.Detail[FuncDetailPowers.fdBillsDelete];

            // Loading from another bill and loading a template are editing actions, so they are
            // only on while the bill is being created or edited.
            Form.btnLoadFromOther.IsEnabled = (BillModifyState == TBillModifyState.bmsModify || BillModifyState == TBillModifyState.bmsNewBill
                || BillModifyState == TBillModifyState.bmsFromOtherBillMake);
            Form.meLoadTemplate.IsEnabled = (BillModifyState != TBillModifyState.bmsBrowse);
            // Force close needs its power, a plan-state bill that is not in an end state, and a
            // mode other than editing. The ex and force-close tests can never fail once the state
            // is plan.
            Form.meForceClose.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdBillsEditCommonFOrceCloseBill]
                && BillState == TBillState.bsBig_Plan && !FBills.isEndState
                && BillModifyState != TBillModifyState.bmsModify && BillModifyState != TBillModifyState.bmsFromOtherBillMake
                && BillState != TBillState.bsBig_EX && BillState != TBillState.bsBig_FORCECLOSE;
            // Print needs the print power and a bill that exists, so it is off for a new bill and
            // in bmsNone.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdBillsFuncPrint] && BillModifyState != TBillModifyState.bmsNewBill && BillModifyState != TBillModifyState.bmsNone && PowerDetail.Detail[FuncDetailPowers.fdBillsFuncPrint];
            // Building other bills from the order is allowed only for a plan-state order being
            // browsed.
            Form.btnBuildBill.IsEnabled = BillState == TBillState.bsBig_Plan && BillModifyState == TBillModifyState.bmsBrowse && BillState == TBillState.bsBig_Plan;
            // Copy works from any stored non-draft state while browsing, given the copy power.
            Form.btnCopyBill.IsEnabled = BillState.In(TBillState.bsBig_Plan, TBillState.bsBigAbandon, TBillState.bsBig_Audit, TBillState.bsBig_FORCECLOSE, TBillState.bsBig_EX)
                && BillModifyState == TBillModifyState.bmsBrowse
                && PowerDetail.Detail[FuncDetailPowers.fdBillsCopyBill];
            // The audit button and its menus exist only when auditing is used. Audit needs abandon
            // or audit state, unaudit needs plan or audit, and re-audit needs abandon, plan or
            // audit. All three require browse mode and no end state.
            if (BillUseAuditing)
            {
                //审核、弃审、复审
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                Form.btnAuditing.MainBtnEnable = (BillModifyState == TBillModifyState.bmsBrowse
                 && (BillState == TBillState.bsBigAbandon || BillState == TBillState.bsBig_Audit)
                 && !FBills.isEndState);
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                Form.meUnAuditBill.IsEnabled = (BillModifyState == TBillModifyState.bmsBrowse
                  && (BillState == TBillState.bsBig_Plan || BillState == TBillState.bsBig_Audit)
                  && !FBills.isEndState);
                Form.meReAuditBill.IsEnabled = (BillModifyState == TBillModifyState.bmsBrowse
                 && BillState.In(TBillState.bsBigAbandon, TBillState.bsBig_Plan, TBillState.bsBig_Audit)
                 && !FBills.isEndState);
            }
            else
            {
                Form.btnAuditing.IsVisible = false;//未启用审核, 不能用
            }

            // A stored bill with period 0 that is not a draft cannot be modified, unaudited or
            // re-audited, whatever was decided above.
            if (this.BillOldBillInfo.obPeriod == 0 && this.BillState != TBillState.bsBig_Draft)
            {
                this.Form.btnModify.IsEnabled = false;
                this.Form.meUnAuditBill.IsEnabled = false;
                this.Form.meReAuditBill.IsEnabled = false;
            }
            //历史期间的单据禁止修改 反审 弃审
            this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !FIsLastYear;
            // Audit, unaudit and re-audit are also blocked for rejected bills. Modify only checks
            // the last-year flag.
            this.Form.btnAuditing.IsEnabled = this.Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            this.Form.meUnAuditBill.IsEnabled = this.Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            this.Form.meReAuditBill.IsEnabled = this.Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;

            // When PubVersion2 is at least 5680, the BOM-set column is shown only in browse mode
            // and hidden while editing. That covers the grid, reports and the designer alike.
            if (VersionSystem.PubVersion2 >= 5680)
            {
                Column colBOMIsSet = this.Form.MainGrid.FindColumn(this.FBills.BillMainFields[TBillColumnNumField._bomisset].szDataBaseName);
                if (this.BillModifyState == TBillModifyState.bmsBrowse)
                {
                    colBOMIsSet.IsVisible = true;
                    colBOMIsSet.ReportVisible = true;
                    colBOMIsSet.DesignVisible = true;
                }
                else
                {
                    colBOMIsSet.IsVisible = false;
                    colBOMIsSet.ReportVisible = false;
                    colBOMIsSet.DesignVisible = false;
                }

            }

            // The balance label is always read-only. Only code writes it, after balance queries.
            this.Form.lbArAp.IsReadOnly = true;
        }

        #region 初始化
        //设置单据形式
        protected override void IniSetControl()
        {
            // After the base setup, binds each header title property to its control, so the shared
            // title logic reads and writes the date, number, customer, project, employee,
            // warehouse, summary, due date and the sixteen user-defined fields through these
            // controls.
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;

            #region 设置单据抬头字段
            this.FBills.BillTitles[TBillTitleProperty.dfDate].Controls = this.Form.edtBillDate;
            this.FBills.BillTitles[TBillTitleProperty.dfNumber].Controls = this.Form.edtBillNumber;
            this.FBills.BillTitles[TBillTitleProperty.dfBType].Controls = Form.edtBType;
            this.FBills.BillTitles[TBillTitleProperty.dfDType].Controls = Form.edtDType;
            this.FBills.BillTitles[TBillTitleProperty.dfEType].Controls = this.Form.edtEType;
            this.FBills.BillTitles[TBillTitleProperty.dfKType].Controls = this.Form.edtKType;
            this.FBills.BillTitles[TBillTitleProperty.dfSummary].Controls = this.Form.edtSummary;
            this.FBills.BillTitles[TBillTitleProperty.dfGatheringDate].Controls = Form.dtpGatheringDate;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined01].Controls = Form.edtUserDefined01;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined02].Controls = Form.edtUserDefined02;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined03].Controls = Form.edtUserDefined03;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined04].Controls = Form.edtUserDefined04;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined05].Controls = Form.edtUserDefined05;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined06].Controls = Form.edtUserDefined06;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined07].Controls = Form.edtUserDefined07;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined08].Controls = Form.edtUserDefined08;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined09].Controls = Form.edtUserDefined09;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined10].Controls = Form.edtUserDefined10;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined11].Controls = Form.edtUserDefined11;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined12].Controls = Form.edtUserDefined12;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined13].Controls = Form.edtUserDefined13;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined14].Controls = Form.edtUserDefined14;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined15].Controls = Form.edtUserDefined15;
            this.FBills.BillTitles[TBillTitleProperty.dfUserDefined16].Controls = Form.edtUserDefined16;
            #endregion
        }

        protected override void SetImageButton()
        {
            // Places the shared top image-button panel either into a custom panel, when the base
            // provided one, or into the form's own button row.
            base.SetImageButton();

            if (userDefinedPanel != null)//官方版单据头上面自定义的panel
            {
                userDefinedPanel.Items.Add(topImageBtnPanel);
            }
            else Form.hbImgBtn1.Items.Add(topImageBtnPanel); //进销存单据头上面自定义的panel
        }

        /// <summary>
        /// Copies each user-defined title's display name onto its control's label, after the base
        /// has set the standard titles.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            this.Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined01].displayName;
            this.Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined02].displayName;
            this.Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined03].displayName;
            this.Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined04].displayName;
            this.Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined05].displayName;
            this.Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined06].displayName;
            this.Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined07].displayName;
            this.Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined08].displayName;
            this.Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined09].displayName;
            this.Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined10].displayName;
            this.Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined11].displayName;
            this.Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined12].displayName;
            this.Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined13].displayName;
            this.Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined14].displayName;
            this.Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined15].displayName;
            this.Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.dfUserDefined16].displayName;
        }
        #endregion

        #region 删除单据
        /// <summary>
        /// For a plan-state order, asks the server which BOM links would be hit by deleting. If any
        /// messages come back, the user must confirm before the base delete runs. Other states, or
        /// an empty message list, delete at once.
        /// </summary>
        protected override void DeleteBill()
        {
            if (BillState == TBillState.bsBig_Plan)
            {
                //检查是否都存在关联
                IList aMsgList = Service.CheckOrderHasSetBOM(this.FBills.vchcode, "删除", "");
                // Each returned row carries an errmsg, and all of them are joined line by line
                // into one confirmation text.
                if (aMsgList.Count > 0)
                {
                    StringBuilder sbAskMsg = new StringBuilder();
                    foreach (HashObject item in aMsgList)
                    {
                        sbAskMsg.AppendLine(item.GetValue<string>("errmsg"));
                    }
                    MessageComm msg = new MessageComm();
                    msg.AddMsg(sbAskMsg.ToString());
                    msg.ConfirmYesNo();
                    // The answer arrives through OnSettled. Only a Yes reaches base.DeleteBill.
                    // Any other answer leaves the bill untouched.
                    msg.OnSettled += new BatchMessageHandler(delegate(TMessageResult batResult)
                    {
                        if (batResult == TMessageResult.mrYes)
                            base.DeleteBill();
                    });
                }
                else
                    base.DeleteBill();
            }
            else
                base.DeleteBill();
        }
        #endregion

        #region 反审核
        /// <summary>
        /// Same guard as DeleteBill, but for unauditing. The server check gets the unaudit
        /// operation label, and the base unaudit runs only after a Yes when messages exist.
        /// </summary>
        protected override void UnAuditing()
        {
            if (BillState == TBillState.bsBig_Plan)
            {
                //检查是否都存在关联
                IList aMsgList = Service.CheckOrderHasSetBOM(this.FBills.vchcode, "反审核", "");
                if (aMsgList.Count > 0)
                {
                    StringBuilder sbAskMsg = new StringBuilder();
                    foreach (HashObject item in aMsgList)
                    {
                        sbAskMsg.AppendLine(item.GetValue<string>("errmsg"));
                    }
                    MessageComm msg = new MessageComm();
                    msg.AddMsg(sbAskMsg.ToString());
                    msg.ConfirmYesNo();
                    msg.OnSettled += new BatchMessageHandler(delegate(TMessageResult batResult)
                    {
                        if (batResult == TMessageResult.mrYes)
                            base.UnAuditing();
                    });
                }
                else
                    base.UnAuditing();
            }
            else
                base.UnAuditing();
        }
        #endregion
        #region Grid操作
        #region Grid的PopopMenu显示方式

        /// <summary>
        /// 主窗体常规菜单
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Builds the whole detail-grid context menu without calling the base. Each item's Tag
            // carries a TBillPopupItem, which DoMainGridPopopMenuLoaded uses to enable or hide it.
            // Both product entries share the same tag, so they get the same treatment there.
            MenuItem mi1 = new MenuItem();
            mi1.Text = "存货";
            mi1.Tag = TBillPopupItem.bpiPlType;
            mi1.BeginGroup = true;
            mi1.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(mi1);

            mi1 = new MenuItem();
            mi1.Text = "存货图片";
            mi1.Tag = TBillPopupItem.bpiPlType;
            mi1.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(mi1);

            mi1 = new MenuItem();
            mi1.Text = "前插一行";
            mi1.Tag = TBillPopupItem.bpiAddOneLineUp;
            mi1.BeginGroup = true;
            mi1.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(mi1);

            mi1 = new MenuItem();
            mi1.Text = "后插一行";
            mi1.Tag = TBillPopupItem.bpiAddOneLineDown;
            mi1.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(mi1);

            mi1 = new MenuItem();
            mi1.Text = "删除一行";
            mi1.Tag = TBillPopupItem.bpiDeleteOneLine;
            mi1.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(mi1);

            mi1 = new MenuItem();
            mi1.Text = "整列填充";
            mi1.BeginGroup = true;
            mi1.Tag = TBillPopupItem.bpiFillAllline;
            mi1.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(mi1);

            mi1 = new MenuItem();
            mi1.Text = "空白填充";
            mi1.Tag = TBillPopupItem.bpiFillEmptyLine;
            mi1.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(mi1);

            mi1 = new MenuItem();
            mi1.Text = "整列清空";
            mi1.Tag = TBillPopupItem.bpiClearAllline;
            mi1.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(mi1);

            mi1 = new MenuItem();
            mi1.Text = "当前库存";
            mi1.BeginGroup = true;
            mi1.Tag = TBillPopupItem.bpiCurrGoodsStockSearch;
            mi1.Click += new EventHandler(DoCurrGoodsStockMenuClick);
            e.PopupMenu.Items.Add(mi1);
        }
        /// <summary>
        /// Runs after the menu is built and adjusts items by their tag. Row insert and delete need
        /// an editable bill. The three fill and clear commands are hidden for read-only, basic or
        /// fill-hidden columns, in browse mode, and for columns CanSetAll rejects.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);

            MenuItem menuItem;
            foreach (var item in e.PopupMenu.Items)
            {
                menuItem = (MenuItem)item;
                if (menuItem.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)menuItem.Tag)
                    {
                        case TBillPopupItem.bpiAddOneLineUp:
                        case TBillPopupItem.bpiAddOneLineDown:
                        case TBillPopupItem.bpiDeleteOneLine:
                            {
                                // Line insertion and deletion are off in browse mode and stay
                                // visible.
                                menuItem.IsEnabled = BillModifyState != TBillModifyState.bmsBrowse;
                                break;
                            }
                        case TBillPopupItem.bpiFillAllline:
                        case TBillPopupItem.bpiFillEmptyLine:
                        case TBillPopupItem.bpiClearAllline:
                            {
                                // Visibility and enablement are first set to true and then cleared
                                // by the checks, so an item hidden on the last popup shows again
                                // when the conditions allow it.
                                menuItem.IsVisible = true;
                                menuItem.IsEnabled = true;
                                if (this.Form.MainGrid.FocusedColumn.IsReadOnly
                                    || BillModifyState == TBillModifyState.bmsBrowse || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn)
                                    || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                                {
                                    menuItem.IsVisible = false;
                                    menuItem.IsEnabled = false;
                                }
                                else if (!CanSetAll())
                                {
                                    menuItem.IsVisible = false;
                                    menuItem.IsEnabled = false;
                                }
                                break;
                            }
                    }
                }
            }
        }
        private bool CanSetAll()
        {
            // Only the BOM type column is excluded from whole-column fill and clear. Every other
            // column is left to the generic checks in the caller.
            Column column = this.Form.MainGrid.FocusedColumn;
            if (column.DataField == this.FBills.BillMainFields[TBillColumnNumField._bomtype].szDataBaseName)//BOM类型不允许整列设置
                return false;
            return true;
        }
        #region  菜单处理 
        /// <summary>
        /// Deleting a line that has an order BOM needs confirmation. pchmemo holds the line's
        /// integration number, and a positive value together with a server check on this bill
        /// decides whether the warning is shown. Otherwise the base delete runs directly.
        /// </summary>
        public override void DoDeleteOneRow(Object sender, EventArgs e)
        {
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            int intergratedno = 0;
            if (rowData != null)
                intergratedno = rowData.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._pchmemo].szDataBaseName);
            // The server is only asked when the number is positive. Rows read as 0, including a
            // missing row, go straight to the base delete.
            if (intergratedno > 0 && Service.CheckDetailHasOrderBom(this.FBills.vchcode, intergratedno))
            {
                string sMsg = string.Format("{0}存货已经设置了订单BOM，删除此存货将同时删除对应的订单BOM，是否继续？", rowData.GetValue<string>("pfullname"));
                MessageCommonBox.ConfirmYesNo(sMsg, delegate(bool askResult)
                {
                    if (askResult)
                        base.DoDeleteOneRow(sender, e);
                });
            }
            else
                base.DoDeleteOneRow(sender, e);
        }
        #endregion
        #endregion

        /// <summary>
        /// 重写单据加载过程
        /// </summary>
        /// <param name="billData">单据数据</param>
        protected override void LoadBillData(IHashObject billData)
        {
            // Loads a saved order. The header comes from the first ndxData row, and the customer,
            // employee, project and warehouse ids are blanked when their names are empty. Old-bill
            // info, state and completion flags are stored, and the detail rows are converted and
            // shown. AfterLoadBill runs last with the draft flag.
            base.LoadBillData(billData);

            HashObject ndxData = (HashObject)billData.GetValue<IList>("ndxData")[0];
            Form.edtBillDate.Text = ndxData.GetValue<string>("date");
            this.Form.edtBillNumber.Text = ndxData.GetValue<string>("number");
            // An id whose display name is empty is cleared, so a reference without a readable name
            // does not leave a hidden id in the selector.
            this.Form.edtBType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("bfullname"))?"":ndxData.GetValue<string>("btypeid");
            this.Form.edtBType.Text = ndxData.GetValue<string>("bfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("efullname"))?"":ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            this.Form.edtDType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("dfullname"))?"":ndxData.GetValue<string>("projectid");
            this.Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            this.Form.edtKType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("kfullname"))?"":ndxData.GetValue<string>("ktypeid");
            this.Form.edtKType.Text = ndxData.GetValue<string>("kfullname");
            this.Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            this.Form.dtpGatheringDate.Text = ndxData.GetValue<string>("todate");
            this.LoadUserDefineData(ndxData);            

            // The input number is kept on FBills, because DisposeBillData sends it back on save
            // for non-draft bills.
            FBills.inputno = ndxData.GetValue<string>("inputno");

            // The balance label is refreshed for the loaded customer, and arlimitCheckBId is set
            // to the same customer below, so reselecting that customer skips the server query.
            this.Form.lbArAp.Text = Convert.ToString(this.GetBtypeCurrentARAP(ndxData.GetValue<string>("btypeid")));

            this.BillOldBillInfo.obDate = ndxData.GetValue<string>("date");
            this.BillOldBillInfo.obNumber = ndxData.GetValue<string>("number");
            this.BillOldBillInfo.obInputName = ndxData.GetValue<string>("inputname");
            // Period and timestamp feed SetButtonEnable's period-0 rule and FormatBillXml's
            // optimistic timestamp.
            this.BillOldBillInfo.obPeriod = ndxData.GetValue<int>("period");
            this.BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>("timestamp");
            this.arlimitCheckBId = ndxData.GetValue<string>("btypeid");
            this.AuditLeveal = ndxData.GetValue<int>("auditleveal");

            FBillOverInfo.OrderOver = ndxData.GetValue<bool>("orderover"); //订单完成
            FBillOverInfo.UserOver = ndxData.GetValue<bool>("userover");  //订单中止

            // The state is derived from the draft flag before the grid is filled, so code reacting
            // to grid changes already sees the right state.
            this.ReSetBillState(ndxData.GetValue<int>("draft"));

            IList mainDetailData = billData.GetValue<IList>("details");
            FBillXml.SetBackDetailData(mainDetailData);//		--转加载设置
            #region 单据子表加载操作

            // After the XML helper has converted the detail rows, they are shown, and then each
            // row with a product gets its units reset and is written back in place.
            this.Form.MainGrid.Refresh(mainDetailData);

            for (int i = 0; i < this.Form.MainGrid.RecordCount; i++)
            {
                IHashObject rowData = this.Form.MainGrid.GetRowData(i);
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField._vchpcode].szDataBaseName)))
                {
                    continue;
                }

                this.ResetUnit(this.Form.MainGrid, rowData);

                this.Form.MainGrid.ModifyRowData(i, (object)rowData, true);
            }
            #endregion
            // The closing hook gets the same draft flag as ReSetBillState.
            this.AfterLoadBill(ndxData.GetValue<int>("draft"));
        }
        /// <summary>
        /// 格式化单据为格式化的XML数据
        /// </summary>
        /// <returns></returns>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            // After the base formatting, passes the real state to the XML builder and picks the
            // timestamp. Stored bills send their loaded timestamp, drafts send 0. FormatAllXml
            // runs last with the serial info.
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = this.BillState;//设置准确的单据状态
            if (this.BillState != TBillState.bsBig_Draft)
                FBillXml.TimeStamp = this.BillOldBillInfo.obTimeStamp;
            else FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        #region 重载单据特定数据

        /// <summary>
        /// 重载单据特定数据
        /// </summary>
        /// <returns>特定数据</returns>
        protected override BillData DisposeBillData(BillData billData)
        {
            // Prepares the bill for saving. It starts from the base result, sets header values,
            // then walks the detail rows in order to number them, fill warehouses, convert
            // auxiliary-unit quantities and prices to base-unit ones, and round every amount.
            // After the loop it may copy a row warehouse into the header.
            BillData resultdata = base.DisposeBillData(billData);
            // The period is simply the month of the bill date, so a bill dated in March saves with
            // period 3.
            resultdata.period = resultdata.billdate.Month;
            if (BillState != TBillState.bsNotAudit && BillState != TBillState.bsNone && BillState != TBillState.bsBig_Draft)//非暂存状态纸帐号相关，		--
                resultdata.inputno = FBills.inputno;//单据表头抬头“纸账号”的值（只读信息），保存的时候回传					--
            // The header total is the sum of the tax-inclusive line totals, not the pre-tax total.
            resultdata.total = SumTaxTotal;

            resultdata.attach = 1;
            string ktypeid = "";
            string kfullname = "";
            int ktypeEmptyCount = 0;//存储行仓库设置为空的计数, 如果仓库列完全为空, 需要用表头的仓库 
            int linenum = 0;

            // Whether the grid has a warehouse column decides below whether rows keep their own
            // warehouse or take the header's.
            bool isKtypeCol = BillFunction.CheckKtypeColExists(this.Form.MainGrid);
            foreach (BillDetail r in billData.Details)//		赋上行号
            {
                linenum++;
                // custom5 holds the one-based line number as text, so the first saved row gets
                // "1".
                r.custom5 = linenum.ToString();
                // The grid-entered prices are stored before the unit conversion below changes
                // price, discountprice and taxprice.
                r.gridprice = r.price;
                r.griddiscountprice = r.discountprice;
                r.gridtaxprice = r.taxprice;

                r.btypeid = resultdata.btypeid;
                r.ktypeid = isKtypeCol || BillModifyState == TBillModifyState.bmsBrowse ? r.ktypeid : resultdata.ktypeid;//BOM配置回写数据库需要修改仓库列，故保存表身仓库
                r.ktypeid = r.ktypeid.Equals(string.Empty) ? resultdata.ktypeid : r.ktypeid;//存货仓库设置为空, 那么表身仓库取表头的值
                r.usedtype = 1;//自定义类型							
                r.groupId = 0;//暂时不用						
                // A zero first conversion rate becomes 1, so later division by unitrate1 cannot
                // divide by zero.
                r.unitrate1 = r.unitrate1 == 0 ? 1 : r.unitrate1;
                //BOM类型	
                r.bomtype = r.bomtype.ToUpper().Equals("订单BOM") ? r.bomtype.ToUpper() : "标准BOM";

                // Draft bills save their lines without a delivery line order.
                if (this.BillState == TBillState.bsBig_Draft)
                {
                    r.dlyorder = 0;
                }

                // Empty row warehouses are counted. Otherwise the first non-empty warehouse and
                // its name are remembered as a header candidate. By this point a row is empty only
                // if the header warehouse was empty too.
                if (r.ktypeid.Equals(string.Empty))//存储空仓库的数量	
                    ktypeEmptyCount++;
                else if (ktypeid.Equals(string.Empty))//获取第一个不为空的仓库编码									
                {
                    ktypeid = r.ktypeid;
                    kfullname = r.kfullname;
                }
                // The per-unit price fields keep the entered-unit prices, taken before conversion.
                r.price_unit = r.price;//当前记录单价
                r.discountprice_unit = r.discountprice;
                r.taxprice_unit = r.taxprice;
                #region 数据精度处理
                // Unit 2 converts with unitrate1 and unit 3 with unitrate2. For example, price 60
                // with a rate of 12 becomes 5 per base unit. Cost price is replaced only when the
                // converted value exceeds 0.00001. The qty set in this block is replaced further
                // down by baseqty.
                if (r.unit == 2)//如果单位为辅助单位
                {
                    r.qty = Func.ToQty(r.qty) * r.unitrate1;//数量是主数量*换算率
                    r.price = r.price / r.unitrate1;
                    r.discountprice = r.discountprice / r.unitrate1;
                    r.taxprice = r.taxprice / r.unitrate1;
                    double dCostPrice = r.costprice / r.unitrate1;
                    if (dCostPrice > 0.00001)
                    {
                        r.costprice = dCostPrice;
                    }
                }
                else if (r.unit == 3)
                {
                    r.qty = Func.ToQty(r.qty) * r.unitrate2;//数量是主数量*换算率
                    r.price = r.price / r.unitrate2;
                    r.discountprice = r.discountprice / r.unitrate2;
                    r.taxprice = r.taxprice / r.unitrate2;
                    double dCostPrice = r.costprice / r.unitrate2;
                    if (dCostPrice > 0.00001)
                    {
                        r.costprice = dCostPrice;
                    }
                }
                // Quantities saved are base quantities, whatever unit the row was entered in.
                // Totals and the three numeric freedom fields are passed through their precision
                // helpers.
                r.qty = Func.ToQty(r.baseqty);//转换成主数量
                r.fzqty = Func.ToQty(r.fzqty);
                r.fzqty2 = Func.ToQty(r.fzqty2);
                r.toqty = Func.ToQty(r.toqty);
                r.total = Func.ToTotal(r.total);
                r.discounttotal = Func.ToTotal(r.discounttotal);
                r.taxtotal = Func.ToTotal(r.taxtotal);
                r.tax_total = Func.ToTotal(r.tax_total);
                r.costtotal = Func.ToTotal(r.costtotal);
                r.invoicetotal = Func.ToTotal(r.invoicetotal);
                r.vchtotal = Func.ToTotal(r.vchtotal);
                r.gatheringtotal = Func.ToTotal(r.gatheringtotal);
                r.freedom14 = Func.ToNumFreeDom(r.freedom14);
                r.freedom15 = Func.ToNumFreeDom(r.freedom15);
                r.freedom16 = Func.ToNumFreeDom(r.freedom16);
                //判断单价位数设置
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(this.FBills.vchtype))
                {
                    // Bill types in DynamicPriceBitVchtypes round prices with the tax-price
                    // precision, the others with the normal price precision. Both the converted
                    // prices and the per-unit copies are rounded.
                    r.price = Func.ToTaxPrice(r.price);
                    r.discountprice = Func.ToTaxPrice(r.discountprice);
                    r.taxprice = Func.ToTaxPrice(r.taxprice);
                    r.price_unit = Func.ToTaxPrice(r.price_unit);
                    r.discountprice_unit = Func.ToTaxPrice(r.discountprice_unit);
                    r.taxprice_unit = Func.ToTaxPrice(r.taxprice_unit);
                }
                else
                {
                    r.price = Func.ToPrice(r.price);
                    r.discountprice = Func.ToPrice(r.discountprice);
                    r.taxprice = Func.ToPrice(r.taxprice);
                    r.price_unit = Func.ToPrice(r.price_unit);
                    r.discountprice_unit = Func.ToPrice(r.discountprice_unit);
                    r.taxprice_unit = Func.ToPrice(r.taxprice_unit);
                }
                #endregion

                if (string.IsNullOrEmpty(r.todate))//交货日期为空时取表头交货日期						
                {
                    r.todate = resultdata.gatheringdate;
                }
            }

            //如果表头仓库为空 并且 表身固定仓库设置全部为空, 那么将正常的不为空的表身仓库取出来设置为表头仓库
            if ((resultdata.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(this.Form.edtKType.Text)) && ktypeEmptyCount == 0 && !string.IsNullOrEmpty(ktypeid))
            {
                // The header warehouse is taken from the rows only when it is empty, no row was
                // empty and some row had a warehouse. In that case the first row warehouse is
                // written to the form and to the saved header.
                this.Form.edtKType.Value = ktypeid;
                this.Form.edtKType.Text = kfullname;
                resultdata.ktypeid = ktypeid;
            }

            return resultdata;
        }
        #endregion
        #region 存货选择方式
        /// <summary>
        /// After the base setup, creates the sale-order product selector for the grid that owns the
        /// column and opens its query at once.
        /// </summary>
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);

            BillSaleOrderGridSelector ptypeCol = new BillSaleOrderGridSelector((object)((Column)sender).OwningGrid as CMXWGrid, FBills, Form);
            //弹出查询框
            ptypeCol.DoPtypColumnSelected(sender);
        }
        /// <summary>
        /// Sets the product selector's options and context before it opens. Product code and name
        /// columns get the full option list on an empty row, or only the basic option once a
        /// product is set, and both cases add BOM and auxiliary-unit options. Other selector
        /// columns get only the basic option.
        /// </summary>
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject row = this.Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.soBatNoMgtOption, BaseSelectOption.soBasicOption, BaseSelectOption.soUnit };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.soBasicOption };
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.soBOM);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.soUnitFuZhu);

            }
            else
            {
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.soBasicOption };
            }
            // The warehouse passed is the row's own when the grid has a warehouse column and the
            // row has one, otherwise the header warehouse. The filter is the typed text only when
            // the user changed it.
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = this.billDateEdit.Text;
            column.SelectorPageParams["ktypeid"] = (BillFunction.CheckKtypeColExists(this.Form.MainGrid) && row != null && !string.IsNullOrEmpty(row.GetValue<string>("ktypeid"))) ? row.GetValue<string>("ktypeid") : this.Form.edtKType.Value;
            column.SelectorPageParams["btypeid"] = this.Form.edtBType.Value;
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            column.SelectorPageParams["realvchtype"] = this.FBills.realvchtype;
            column.SelectorPageParams["billdate"] = this.billDateEdit.Text;
        }

        /// <summary>
        /// Interface version of the selector parameters, used by selector columns. It reuses the
        /// column's own parameter object when there is one. Unlike
        /// DoMainGridPtypeColumnButtonClick, it uses the row warehouse whenever the row has one,
        /// without checking for a warehouse column, and it sets no date or real bill type.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject row = this.Form.MainGrid.SelectedRowData;
            IHashObject pageParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                    pageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.soBatNoMgtOption, BaseSelectOption.soBasicOption, BaseSelectOption.soUnit };
                else
                    pageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.soBasicOption };
                (pageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.soBOM);
                (pageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.soUnitFuZhu);
            }
            else
            {
                pageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.soBasicOption };
            }
            pageParams["vchtype"] = FBills.vchtype;
            pageParams["ktypeid"] = (row != null && !string.IsNullOrEmpty(row.GetValue<string>("ktypeid"))) ? row.GetValue<string>("ktypeid") : this.Form.edtKType.Value;
            pageParams["btypeid"] = this.Form.edtBType.Value;
            pageParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return pageParams;
        }
        #endregion
        //当表格单元格开始编辑时的事件
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Cancels the edit whenever ColumnCanModify rejects the cell, so every edit rule lives
            // in one place.
            base.DoCellBeginEdit(sender, e);
            Galbenia.Windows.Controls.XWGrid g = (Galbenia.Windows.Controls.XWGrid)sender;
            string sColInd = e.Column.DataField;
            IHashObject rowdata = (IHashObject)e.RowData;
            if (!this.ColumnCanModify(e.Column, e.RowIndex, rowdata))
                e.Cancel = true;
        }
        //列是否能编辑
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // Decides whether a cell may be edited. The base rules are checked first. Then every
            // column except product and warehouse code and name needs a product on the row.
            // Auxiliary quantities follow BillFunction's checks, and batch, production date and
            // the four custom fields need their management flag on the row.
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            string colinde = column.DataField;
            if (colinde != "pusercode" && colinde != "pfullname" && colinde != "kusercode" && colinde != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }
            #region 辅计量单位数量不能编辑
            // The two auxiliary quantity columns are editable only when BillFunction allows it for
            // this row.
            if (colinde.Equals(this.FBills.BillMainFields[TBillColumnNumField._fzqty].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(this.Form.MainGrid, data)) return false;
            }
            if (colinde.Equals(this.FBills.BillMainFields[TBillColumnNumField._fzqty2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(this.Form.MainGrid, data)) return false;
            }
            #endregion

            #region 批次效期不能编辑设置
            // Batch number and production date, then the four custom columns, are locked when the
            // row's matching managed flag is 0. A missing flag also counts as 0. A null row skips
            // these checks.
            if ((colinde.Equals(this.FBills.BillMainFields[TBillColumnNumField._blockno].szDataBaseName) || colinde.Equals(this.FBills.BillMainFields[TBillColumnNumField._prodate].szDataBaseName))
                && data != null && data.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._blocknomanaged].szDataBaseName, 0) == 0)
                return false;

            else if (colinde.Equals("ct1fullname") && data != null && data.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._custom1managed].szDataBaseName, 0) == 0)
                return false;
            else if (colinde.Equals("ct2fullname") && data != null && data.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._custom2managed].szDataBaseName, 0) == 0)
                return false;
            else if (colinde.Equals("c3typeid") && data != null && data.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._custom3managed].szDataBaseName, 0) == 0)
                return false;
            else if (colinde.Equals("c4typeid") && data != null && data.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._custom4managed].szDataBaseName, 0) == 0)
                return false;
            #endregion
            return true;
        }

        //选择的单元发生改变的事件
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // Cleans up rows whose selector text was cleared. One change right after a selector
            // pick is skipped, because isSelector is reset and the method returns.
            base.DoSelectionColumnChange(sender, e);
            if (this.isSelector)
            {
                this.isSelector = false;
                return;
            }
            SelectorColumn scol = sender as SelectorColumn;
            XWGrid g = (XWGrid)scol.OwningGrid;
            switch (scol.DataField)
            {
                case "pusercode":
                case "pfullname":
                    // If a product was set but its code or name cell is now empty, the whole row
                    // is cleared by writing null.
                    if (!string.IsNullOrEmpty(g.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(g.SelectedRowData.GetValue<string>(scol.DataField)))
                            g.ModifySelectedRowData(null);
                    }

                    break;
                case "kusercode":
                case "kfullname":
                    // Clearing a warehouse cell blanks the warehouse id, code and name. The row is
                    // kept when it still has a product, and cleared otherwise.
                    if (!string.IsNullOrEmpty(g.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (string.IsNullOrEmpty(g.SelectedRowData.GetValue<string>(scol.DataField)))
                        {
                            IHashObject data = g.SelectedRowData;
                            data["ktypeid"] = "";
                            data["kusercode"] = "";
                            data["kfullname"] = "";
                            if (!string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                                g.ModifySelectedRowData(data);
                            else g.ModifySelectedRowData(null);
                        }
                    }
                    break;
                case "ct1fullname":
                    // Clearing the first or second custom field's name also blanks its id, so the
                    // id does not survive without a visible name.
                    if (!string.IsNullOrEmpty(g.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(g.SelectedRowData.GetValue<string>(scol.DataField)))
                        {
                            IHashObject data = g.SelectedRowData;
                            data["ftypeid"] = "";
                            data["ct1fullname"] = "";
                            g.ModifySelectedRowData(data);
                        }
                    }
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(g.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(g.SelectedRowData.GetValue<string>(scol.DataField)))
                        {
                            IHashObject data = g.SelectedRowData;
                            data["stypeid"] = "";
                            data["ct2fullname"] = "";
                            g.ModifySelectedRowData(data);
                        }
                    }
                    break;
            }
        }
        #endregion
        #region 加载模板
        /// <summary>
        /// Opens the template picker and, on selection, replaces all grid lines with the template's
        /// products. For each template, the server expands it into detail items scaled by dNewQty.
        /// Each item is priced, built into a row with base-unit defaults, appended, and
        /// recalculated from quantity and then from price.
        /// </summary>
        internal void DobtnLoadTemplateClick(object sender, EventArgs e)
        {
            CommonClient.Report.Template.CallTemplateAction form = new CommonClient.Report.Template.CallTemplateAction();

            HashObject param = new HashObject();
            // Mode 0, VchType 140 and empty name and product filters are the picker's starting
            // parameters.
            param["lMode"] = 0;
            param["VchType"] = 140;
            param["ModeNum"] = "";
            param["ModeNam"] = "";
            param["PTypeId"] = "";
            param["Comment"] = "";
            param["Custom3"] = 0;

            form.PageParams = param;

            form.Form.Height = 500;
            form.Form.Width = 760;
            ((Galbenia.Windows.Controls.Form)form.Form).ShowModal();

            form.OnSelected += delegate(IHashObjectList resultList)
            {
                // The grid is cleared before the first template row is added, so template lines
                // replace rather than extend the existing ones.
                Form.MainGrid.Clear();//加载成功后清空原有分录
                foreach (IHashObject template in resultList)
                {
                    double newQty = template.GetValue<double>("dNewQty");//数量
                    double qty = 0;
                    // GetTemplateList is called with the bill type, date, header warehouse,
                    // multiplier, template id and customer. Each item it returns becomes one grid
                    // row.
                    IList detailData = Service.GetTemplateList(FBills.vchtype, this.Form.edtBillDate.Text, this.Form.edtKType.Value.ToString(), newQty, template.GetValue<int>("nID"), this.Form.edtBType.Value.ToString());
                    foreach (object detail in detailData)
                    {
                        HashObject item = detail as HashObject;
                        IHashObject newData = new HashObject();

                        //取存货价格
                        TBillPtypePriceParam priceParam = new TBillPtypePriceParam();
                        priceParam.VchType = FBills.vchtype;
                        priceParam.ProcName = FBills.BillPtypePriceProcName;
                        priceParam.BillDate = this.Form.edtBillDate.Text;
                        priceParam.BtypeId = this.Form.edtBType.Value.ToString();
                        priceParam.KtypeId = this.Form.edtKType.Value.ToString();
                        priceParam.PtypeId = item.GetValue<string>("ptypeid");
                        priceParam.Custom1 = "";
                        priceParam.Custom2 = "";
                        priceParam.Custom3 = "";
                        priceParam.Custom4 = "";
                        priceParam.BlockNo = "";
                        priceParam.ProDate = "";
                        priceParam.Discount = 1;
                        priceParam.TaxRate = item.GetValue<double>("tax", 0);
                        // The price lookup quantity is the multiplier times the item quantity. A
                        // multiplier of 3 on an item quantity of 2 asks for the price of 6.
                        // Magnitudes above 100000000 stop with an error.
                        priceParam.Qty = newQty * item.GetValue<double>("qty");
                        UIUtils.CheckError(Math.Abs(priceParam.Qty) > 100000000, "模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                        TBillPtypePriceInfo priceInfo = new DataBaseSelector().GetBillPtypePrice(FBills, priceParam);
                        item["price"] = priceInfo.Price;
                        item["discount"] = priceInfo.Discount;
                        item["tax"] = priceInfo.TaxRate;
                        item["isfromqtyorbtype"] = priceInfo.IsFromQtyOrBtype;
                        item["istaxprice"] = priceInfo.IsTaxPrice;

                        // qty is the rounded absolute quantity written to the row. It is checked
                        // against the same 100000000 limit, and on failure the grid is cleared
                        // before the error is raised.
                        qty = Math.Abs(Func.ToQty(newQty * item.GetValue<double>("qty")));
                        if (qty < -100000000 || qty > 100000000)
                        {
                            Form.MainGrid.Clear();
                            Form.MainGrid.SelectedRowIndex = 0;
                            UIUtils.CheckError(true, "模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                        }

                        // Rows start in unit 1, the base unit, with the standard BOM marked as
                        // set. Management flags come from the item, so ColumnCanModify's batch and
                        // custom rules apply to template rows too.
                        newData["ptypeid"] = item.GetValue<string>("ptypeid");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._baseunit].szDataBaseName] = item.GetValue<string>("unit");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._bunitname].szDataBaseName] = item.GetValue<string>("unit");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._unitfz].szDataBaseName] = item.GetValue<string>("unitfz");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._fzunitname].szDataBaseName] = item.GetValue<string>("unit2");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._fzunitname2].szDataBaseName] = item.GetValue<string>("unit3");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._unitrate1].szDataBaseName] = item.GetValue<double>("unitrate1");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._unitrate2].szDataBaseName] = item.GetValue<double>("unitrate2");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._costmode].szDataBaseName] = item.GetValue<int>("costmode");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._standard].szDataBaseName] = item.GetValue<string>("standard");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._type].szDataBaseName] = item.GetValue<string>("type");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._barcode].szDataBaseName] = item.GetValue<string>("barcode");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._unit].szDataBaseName] = 1;
                        newData[this.FBills.BillMainFields[TBillColumnNumField._tax].szDataBaseName] = item.GetValue<double>("tax", 0);
                        newData[this.FBills.BillMainFields[TBillColumnNumField._discount].szDataBaseName] = item.GetValue<double>("discount", 0);
                        newData[this.FBills.BillMainFields[TBillColumnNumField._bomtype].szDataBaseName] = "标准BOM";
                        newData[this.FBills.BillMainFields[TBillColumnNumField._bomisset].szDataBaseName] = "已设置";
                        newData[this.FBills.BillMainFields[TBillColumnNumField._blocknomanaged].szDataBaseName] = item.GetValue<int>("manageblockno");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._custom1managed].szDataBaseName] = item.GetValue<int>("managecustom1");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._custom2managed].szDataBaseName] = item.GetValue<int>("managecustom2");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._custom3managed].szDataBaseName] = item.GetValue<int>("managecustom3");
                        newData[this.FBills.BillMainFields[TBillColumnNumField._custom4managed].szDataBaseName] = item.GetValue<int>("managecustom4");
                        newData["pusercode"] = item.GetValue<string>("usercode");
                        newData["pfullname"] = item.GetValue<string>("fullname");
                        newData["parea"] = item.GetValue<string>("area");
                        newData["pname"] = item.GetValue<string>("pname");
                        newData["pnamepy"] = item.GetValue<string>("pnamepy");
                        newData["psafedaycount"] = item.GetValue<string>("safedaycount");
                        newData["pcomment"] = item.GetValue<string>("pcomment");
                        newData["punitother"] = item.GetValue<string>("unitother");
                        newData["pbrandtypename"] = item.GetValue<string>("pbrandtypename");
                        newData["pcostmode"] = item.GetValue<string>("pcostmode");
                        // The row warehouse comes from GetAutoDefaultKtype for this product, with
                        // the header warehouse as a fallback argument. Its code and name come from
                        // the local stock cache.
                        newData["ktypeid"] = GetAutoDefaultKtype("", item.GetValue<string>("ptypeid"), this.Form.edtKType.Value.ToString(), "");
                        newData["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", newData.GetValue<string>("ktypeid"));
                        newData["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", newData.GetValue<string>("ktypeid"));
                        newData[this.FBills.BillMainFields[TBillColumnNumField._retailprice].szDataBaseName] = item.GetValue<decimal>("retailprice");
                        // discount is written again here from the item as a decimal, so this value
                        // replaces the one set from the item a few lines above.
                        newData[this.FBills.BillMainFields[TBillColumnNumField._discount].szDataBaseName] = item.GetValue<decimal>("discount");
                        // The price-source column is set to 1 only when the price came from
                        // quantity or customer rules and the grid defines that column.
                        if (item.GetValue<bool>("isfromqtyorbtype", false)
                            && !string.IsNullOrEmpty(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._ptsource].szDataBaseName))
                            newData[this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._ptsource].szDataBaseName] = 1;

                        //按数量计算
                        string qtyField = this.FBills.BillMainFields[TBillColumnNumField._qty].szDataBaseName;
                        // The old-row clone is taken before the quantity is set, so
                        // GridQtyColumnChange sees a real change from the template defaults to
                        // qty.
                        IHashObject oldData = newData.Clone();
                        newData[qtyField] = Math.Abs(qty);
                        Form.MainGrid.AppendRowData((object)newData);
                        BillCalc.GridQtyColumnChange(this.Form.MainGrid.FindColumn(qtyField), null, -1, true, oldData);

                        //按价格计算
                        string priceField = item.GetValue<bool>("istaxprice", false)
                            ? this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._taxprice].szDataBaseName
                            : this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._price].szDataBaseName;
                        // A second clone is taken after the quantity pass, so the price change is
                        // computed from the row as already recalculated by quantity. The
                        // tax-inclusive or plain price column is used depending on istaxprice.
                        oldData = newData.Clone();
                        Column priceColumn = this.Form.MainGrid.FindColumn(priceField);
                        ColumnChangeEventArgs priceArgs = new ColumnChangeEventArgs(newData, this.Form.MainGrid.SelectedRowIndex, priceColumn, item.GetValue<decimal>("price"), oldData.GetValue<double>(priceField));
                        newData[priceField] = item.GetValue<decimal>("price");
                        if (item.GetValue<bool>("istaxprice", false))
                            BillCalc.GridTaxPriceColumnChange(priceColumn, priceArgs, this.Form.MainGrid.SelectedRowIndex, true, oldData);
                        else
                            BillCalc.GridPriceColumnChange(priceColumn, priceArgs, this.Form.MainGrid.SelectedRowIndex, true, oldData);

                        // Grid formulas are recalculated for the selected row twice, first with
                        // true and then with false.
                        CalcGridFormula(this.Form.MainGrid, qtyField, this.Form.MainGrid.SelectedRowIndex, true);
                        CalcGridFormula(this.Form.MainGrid, qtyField, this.Form.MainGrid.SelectedRowIndex, false);
                    }
                }
                // After all rows are added, the customer's other codes are refreshed on the main
                // grid.
                RefreshBtypeOtherCode(billMainGrid);
            };
        }
        #endregion

        #region 中止订单
        /// <summary>
        /// Force-closes the order on the server after three checks (a formal account set, not
        /// already force-closed, not already complete) and a user confirmation. The local state
        /// changes only after the server reports success and the user has closed the success
        /// message.
        /// </summary>
        internal void DobtnForceClose(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行单据操作。");
            UIUtils.CheckError(BillState == TBillState.bsBig_FORCECLOSE, "订单已中止执行。");
            UIUtils.CheckError(BillState == TBillState.bsBig_EX, "订单已完成。");
            Galbenia.Windows.Common.MessageBox.ConfirmOk("请你确认是否中止当前订单？", delegate
            {
                // UserFinishOrder is asynchronous. A false result does nothing and leaves the
                // state unchanged.
                Service.UserFinishOrder(FBills.vchcode, new WebServiceSucceedEventHandler<bool>(delegate(bool result)
                {
                    if (result)
                    {
                        string sMsg = string.Format("中止订单【{0}】成功。", this.Form.edtBillNumber.Text);
                        Galbenia.Windows.Common.MessageBox.Show(sMsg, delegate
                        {
                            BillState = TBillState.bsBig_FORCECLOSE;
                        });
                    }
                }));
            });
        }
        #endregion

        #region 往来单位选择
        /// <summary>
        /// Handles a new customer choice. The data-change handling runs first. Then the balance is
        /// refreshed when the customer differs from the one already shown. When the customer
        /// changed, source-bill info and linked rows are dropped and the due date is cleared, and
        /// the base handler runs last.
        /// </summary>
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            DoDataChange(sender, e);
            string btypeId = this.Form.edtBType.Value.ToString().Trim();
            // An empty id or the same customer as arlimitCheckBId skips the query. For example,
            // picking customer A twice fetches A's balance only once.
            if (!btypeId.Equals(string.Empty) && !arlimitCheckBId.Equals(btypeId))
            {
                IHashObject result = Service.GetBtypeRaRpDateLimit(btypeId, HookObject.HookBillGetBtypeCurrentArapSQL(FBills));
                // A negative retcode shows the server's error message, and the label is set after
                // the message closes. Otherwise the label is set directly. Either way the customer
                // is recorded as checked.
                if (result.GetValue<int>("retcode") < 0)
                {
                    Galbenia.Windows.Common.MessageBox.Show(result.GetValue<string>("errmessage"), delegate
                    {
                        this.Form.lbArAp.Text = result.GetValue<string>("artotal");
                    });
                }
                else
                {
                    this.Form.lbArAp.Text = result.GetValue<string>("artotal");
                }
                arlimitCheckBId = btypeId;
            }
            //更换往来单位后清除来源单据信息
            if (!btypeId.Equals(oldBTypeId) && !oldBTypeId.Equals(string.Empty))
            {
                // Source info is cleared only when the previous customer was non-empty and
                // differs. Setting the first customer on a bill built from another bill keeps its
                // source link.
                BillSourceInfo.bsiVchCode = 0;
                BillSourceInfo.bsiVchtype = 0;
            }
            // Any change, including from empty to a customer, removes rows linked to other bills
            // and clears the due date.
            if (!oldBTypeId.Equals(btypeId))
            {
                DeleteOrderVchRelation();
                this.Form.dtpGatheringDate.Text = "";
            }
            base.DoBTypeSelected(sender, e);
        }

        /// <summary>
        /// Records the current customer before the selector opens, so DoBTypeSelected can tell
        /// whether the choice changed. This must run before the selected event for the comparison
        /// to mean anything.
        /// </summary>
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            string btypeId = this.Form.edtBType.Value.ToString().Trim();
            if (!btypeId.Equals(string.Empty))
                oldBTypeId = btypeId;
            else
                oldBTypeId = "";
        }
        #endregion

        #region 批号选择
        /// <summary>
        /// Opens batch-stock selection for a batch-managed product row while editing and applies
        /// the chosen batches. One batch fills the current row. With several, each batch either
        /// updates a row that already has the same product, warehouse, custom fields, batch and
        /// date, or fills the current row first and then new rows inserted below it.
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            // The base runs first. Nothing more happens in browse mode, on rows without a product,
            // or when the row's batch-managed flag is 0.
            if (BillModifyState == TBillModifyState.bmsBrowse)
                return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField._blocknomanaged].szDataBaseName) == 0)
                return;

            int AOldRow = ARow;
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;
            string ktypeid = this.Form.edtKType.Value.ToString();
            // The lookup uses the row warehouse when the grid has a warehouse column and the row
            // has one, otherwise the header warehouse.
            if (BillFunction.CheckKtypeColExists(AGrid))
                ktypeid = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? ktypeid : data.GetValue<string>("ktypeid");

            IHashObject param = new HashObject();
            param["style"] = TSelectPStyle.spBlockNo;
            param["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField._vchpcode].szDataBaseName);
            param["ktypeid"] = ktypeid;
            param["btypeid"] = "";
            param["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField._custom1].szDataBaseName);
            param["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField._custom2].szDataBaseName);
            param["custom3"] = data.GetValue<string>("c3typeid", "");
            param["custom4"] = data.GetValue<string>("c4typeid", "");
            param["maxprodate"] = string.Empty;
            param["pstypeid"] = "";
            param["isAuto"] = isAuto;
            // The stock dialog gets the row's base quantity, the real bill type and the date, so
            // it can propose quantities for the batches.
            param["qty"] = data.GetValue<double>("baseqty", 0);
            param["vchtype"] = FBills.realvchtype;
            param["billdate"] = this.billDateEdit.Text;

            StocksGoodsAction stocksAction = new StocksGoodsAction();
            stocksAction.PageParams = param;
            stocksAction.Form.ShowModal();
            stocksAction.OnSelected += new SelectorSelectedHandler(delegate(HiddenField result)
            {
                HashObjectList stockList = (HashObjectList)result.Value;
                string baseQtyField = AGrid.CMVchNumbers[TBillColumnNumField._baseqty].szDataBaseName;
                string blockNoField = AGrid.CMVchNumbers[TBillColumnNumField._blockno].szDataBaseName;
                string proDateField = AGrid.CMVchNumbers[TBillColumnNumField._prodate].szDataBaseName;
                IHashObject oldRowData;
                Column baseQtyColumn;
                ColumnChangeEventArgs changeArgs;

                // Single-batch case: copy warehouse and custom info, set batch and date, and write
                // the row back. The quantity changes only when the stock's inputqty is above
                // 0.00001 in magnitude, and the base-quantity calculation and price refresh run
                // only if the value actually changed.
                if (stockList.Count == 1)
                {
                    IHashObject stock = stockList[0];
                    CopyBlockNoStockInfo(AGrid, data, stock);
                    data[blockNoField] = stock.GetValue<string>("blockno");
                    data[proDateField] = stock.GetValue<string>("prodate");
                    AGrid.ModifyRowData(ARow, (object)data, true);
                    if (Math.Abs(stock.GetValue<double>("inputqty")) > 0.00001)
                    {
                        oldRowData = data.Clone();
                        data[baseQtyField] = stock.GetValue<double>("inputqty");
                        baseQtyColumn = AGrid.FindColumn(baseQtyField);
                        if (data.GetValue<double>(baseQtyColumn.DataField) != oldRowData.GetValue<double>(baseQtyColumn.DataField))
                        {
                            changeArgs = new ColumnChangeEventArgs(data, ARow, baseQtyColumn, data.GetValue<double>(baseQtyColumn.DataField), oldRowData.GetValue<double>(baseQtyColumn.DataField));
                            BillCalc.GridBaseQtyColumnChange(baseQtyColumn, changeArgs, ARow, true, oldRowData);
                            SetPriceByQty(AGrid, ARow);
                        }
                    }
                    if (Math.Abs(stock.GetValue<double>("inputqty")) > 0.00001)
                        CalcGridFormula(AGrid, baseQtyField, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, blockNoField, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, proDateField, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    // Multi-batch case. Each stock row is handled in the order the dialog
                    // returned.
                    for (int i = 0; i < stockList.Count; i++)
                    {
                        bool found = false;
                        // newRow is cloned from the original row data before any batch changes,
                        // and its dlyorder is 0 so an inserted line is a new line.
                        IHashObject newRow = data.Clone();
                        newRow["dlyorder"] = 0;
                        IHashObject stock = stockList[i];
                        TBillBlockNoInfo blockInfo = new TBillBlockNoInfo();
                        blockInfo.PtypeId = stock.GetValue<string>("ptypeid", "");
                        blockInfo.KtypeId = stock.GetValue<string>("ktypeid", "");
                        blockInfo.UserDefined01 = stock.GetValue<string>("ftypeid", "");
                        blockInfo.UserDefined02 = stock.GetValue<string>("stypeid", "");
                        blockInfo.UserDefined03 = stock.GetValue<string>("c3typeid", "");
                        blockInfo.UserDefined04 = stock.GetValue<string>("c4typeid", "");

                        //查找表格中已存在的相同批次行
                        for (int row = 0; row <= AGrid.RecordCount - 1; row++)
                        {
                            IHashObject rowData = AGrid.GetRowData(row);
                            if (rowData == null)
                                continue;
                            string rowPtypeId = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField._vchpcode].szDataBaseName, "");
                            string rowKtypeId = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField._ktypeid].szDataBaseName, "");
                            // A row without its own warehouse is compared as if it had the header
                            // warehouse, so header-warehouse rows can match stock from that
                            // warehouse.
                            if (string.IsNullOrEmpty(rowKtypeId))
                                rowKtypeId = this.Form.edtKType.Value.ToString();
                            string rowBlockNo = rowData.GetValue<string>(blockNoField, "");
                            string rowProDate = rowData.GetValue<string>(proDateField, "");
                            string rowCustom1 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField._custom1].szDataBaseName, "");
                            string rowCustom2 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField._custom2].szDataBaseName, "");
                            string rowCustom3 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField._c3typeid].szDataBaseName, "");
                            string rowCustom4 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField._c4typeid].szDataBaseName, "");
                            // All of product, warehouse, the four custom ids, batch number and
                            // production date must be equal for a match. An empty date on the row
                            // compares equal to an empty stock date.
                            if (blockInfo.PtypeId.Equals(rowPtypeId) && blockInfo.KtypeId.Equals(rowKtypeId)
                                && blockInfo.UserDefined01.Equals(rowCustom1) && blockInfo.UserDefined02.Equals(rowCustom2)
                                && blockInfo.UserDefined03.Equals(rowCustom3) && blockInfo.UserDefined04.Equals(rowCustom4)
                                && stock.GetValue<string>("blockno").Equals(rowBlockNo)
                                && stock.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(rowProDate) ? "" : rowProDate))
                            {
                                oldRowData = rowData.Clone();
                                if (Math.Abs(stock.GetValue<double>("inputqty")) > 0.00001)
                                    rowData[baseQtyField] = stock.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(row, (object)rowData, true);
                                baseQtyColumn = AGrid.FindColumn(baseQtyField);
                                if (rowData.GetValue<double>(baseQtyColumn.DataField) != oldRowData.GetValue<double>(baseQtyColumn.DataField))
                                {
                                    changeArgs = new ColumnChangeEventArgs(rowData, row, baseQtyColumn, rowData.GetValue<double>(baseQtyColumn.DataField), oldRowData.GetValue<double>(baseQtyColumn.DataField));
                                    BillCalc.GridBaseQtyColumnChange(baseQtyColumn, changeArgs, row, true, oldRowData);
                                    SetPriceByQty(AGrid, row);
                                }
                                if (Math.Abs(stock.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, baseQtyField, row, false);
                                found = true;
                                // A match on the originally selected row counts as filling it, so
                                // later unmatched batches go to new rows instead of overwriting
                                // it.
                                if (row == selectRow)
                                    hasRefreshSelectRow = true;
                                break;
                            }
                        }

                        if (found)
                            continue;

                        // The first batch without a matching row goes into the selected row. Each
                        // later unmatched batch goes into a new row.
                        if (!hasRefreshSelectRow)
                        {
                            //先填充当前选择行
                            IHashObject selectData = AGrid.GetRowData(selectRow);
                            selectData[blockNoField] = stock.GetValue<string>("blockno");
                            selectData[proDateField] = stock.GetValue<string>("prodate");
                            CopyBlockNoStockInfo(AGrid, selectData, stock);
                            oldRowData = selectData.Clone();
                            if (Math.Abs(stock.GetValue<double>("inputqty")) > 0.00001)
                                selectData[baseQtyField] = stock.GetValue<double>("inputqty");
                            AGrid.ModifyRowData(selectRow, (object)selectData, true);
                            baseQtyColumn = AGrid.FindColumn(baseQtyField);
                            if (selectData.GetValue<double>(baseQtyColumn.DataField) != oldRowData.GetValue<double>(baseQtyColumn.DataField))
                            {
                                changeArgs = new ColumnChangeEventArgs(selectData, selectRow, baseQtyColumn, selectData.GetValue<double>(baseQtyColumn.DataField), oldRowData.GetValue<double>(baseQtyColumn.DataField));
                                BillCalc.GridBaseQtyColumnChange(baseQtyColumn, changeArgs, selectRow, true, oldRowData);
                                SetPriceByQty(AGrid, selectRow);
                            }
                            if (Math.Abs(stock.GetValue<double>("inputqty")) > 0.00001)
                                CalcGridFormula(AGrid, baseQtyField, selectRow, false);
                            CalcGridFormula(AGrid, blockNoField, selectRow, false);
                            CalcGridFormula(AGrid, proDateField, selectRow, false);
                            hasRefreshSelectRow = true;
                        }
                        else
                        {
                            //其余批次插入新行
                            CopyBlockNoStockInfo(AGrid, newRow, stock);
                            newRow[AGrid.CMVchNumbers[TBillColumnNumField._finishqty].szDataBaseName] = 0;
                            newRow[blockNoField] = stock.GetValue<string>("blockno");
                            newRow[proDateField] = stock.GetValue<string>("prodate");
                            // New batch rows are inserted after AOldRow, and the calculations then
                            // run on AOldRow + 1. AOldRow moves on by one each time, so later
                            // batches go below earlier ones.
                            AGrid.InsertForceRowData(AOldRow, newRow);
                            oldRowData = newRow.Clone();
                            if (Math.Abs(stock.GetValue<double>("inputqty")) > 0.00001)
                                newRow[baseQtyField] = stock.GetValue<double>("inputqty");
                            baseQtyColumn = AGrid.FindColumn(baseQtyField);
                            changeArgs = new ColumnChangeEventArgs(newRow, AOldRow + 1, baseQtyColumn, newRow.GetValue<double>(baseQtyColumn.DataField), oldRowData.GetValue<double>(baseQtyColumn.DataField));
                            BillCalc.GridBaseQtyColumnChange(baseQtyColumn, changeArgs, AOldRow + 1, true, oldRowData);
                            SetPriceByQty(AGrid, AOldRow + 1);
                            if (Math.Abs(stock.GetValue<double>("inputqty")) > 0.00001)
                                CalcGridFormula(AGrid, baseQtyField, AOldRow + 1, false);
                            CalcGridFormula(AGrid, blockNoField, AOldRow + 1, false);
                            CalcGridFormula(AGrid, proDateField, AOldRow + 1, false);
                            AOldRow++;
                        }
                    }
                }
                // When asked, focus moves to the next editable column after the batch column.
                if (ASelectNextCol)
                {
                    Column nextColumn = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (nextColumn != null)
                        nextColumn.Focus();
                }
                // Any batch pick puts the bill into made-from-other-bill mode, which
                // SetButtonEnable treats as editable.
                BillModifyState = TBillModifyState.bmsFromOtherBillMake;
            });
        }

        /// <summary>
        /// 将批次库存的仓库及自由项信息填入行数据
        /// </summary>
        private void CopyBlockNoStockInfo(CMXWGrid grid, IHashObject target, IHashObject stock)
        {
            // Each copy happens only when the grid has that column. Warehouse code and name come
            // from the stock row's prefixed fields, and the two custom names come from the ftypeid
            // and stypeid name fields.
            if (BillFunction.CheckKtypeColExists(grid))
            {
                target["ktypeid"] = stock.GetValue<string>("ktypeid");
                target["kusercode"] = stock.GetValue<string>("ktypeid_kusercode");
                target["kfullname"] = stock.GetValue<string>("ktypeid_kfullname");
            }
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField._custom1].szDataBaseName))
            {
                target["ftypeid"] = stock.GetValue<string>("ftypeid");
                target["ct1fullname"] = stock.GetValue<string>("ftypeid_ffullname");
            }
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField._custom2].szDataBaseName))
            {
                target["stypeid"] = stock.GetValue<string>("stypeid");
                target["ct2fullname"] = stock.GetValue<string>("stypeid_sfullname");
            }
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField._c3typeid].szDataBaseName))
                target["c3typeid"] = stock.GetValue<string>("c3typeid");
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField._c4typeid].szDataBaseName))
                target["c4typeid"] = stock.GetValue<string>("c4typeid");
        }
        #endregion

        #region Event
        /// <summary>
        /// 加载form参数
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            // vchtype is set again before the base loading, and the main grid and the previous and
            // next bill menus are handed to the base first, because base.DoFormLoading uses them.
            this.FBills.vchtype = 151;

            billMainGrid = this.Form.MainGrid;

            menuViewPrevBill = this.Form.meViewPrevBill;
            menuViewNextBill = this.Form.meViewNextBill;
            base.DoFormLoading(sender, e);

        }
        #endregion
        /// <summary>
        /// 检查行是否存在存货, 已检查存货列为准
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="grid"></param>
        /// <param name="checkFocusColumn"></param>
        /// <returns></returns>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A row counts as empty when it is missing or has no product code. The
            // checkFocusColumn argument does not change the result.
            IHashObject data = grid.GetRowData(nRow);
            return data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField._vchpcode].szDataBaseName));
        }
        /// <summary>
        /// 计算表体一行
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="column"></param>
        /// <param name="e"></param>
        /// <param name="oldData"></param>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill types in AllNoCalcVchTypes use the non-calculating row calculator. All others
            // use BillCalc.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }
        #region 生成其他单据
        #region 生成销售出库单
        /// <summary>
        /// Asks the server to build vchtype 11 data from this order, tags it and hands it to the
        /// bill builder. Each header's summary gets the order number prefixed, and its warehouse is
        /// also copied into ndxktypeid. Lines with no comment get one naming the order.
        /// </summary>
        internal void DopmiToBillSaleClick(object sender, EventArgs e)
        {
            //业务链条在服务端调用 即使没有单据权限 
            Service.LoadSaleOrderData(
                this.FBills.vchcode,
                this.FBills.vchtype,
                11,
                0,
                new WebServiceSucceedEventHandler<IHashObject>(
                delegate(IHashObject result)
                {
                    IList dndxData = result.GetValue<IList>("ndxData");

                    foreach (IHashObject ndxData in dndxData)
                    {
                        ndxData["summary"] = string.Format("订单号：【{0}】{1}", ndxData.GetValue<string>("number"), ndxData.GetValue<string>("summary"));
                        ndxData["ndxktypeid"] = ndxData.GetValue<string>("ktypeid");
                    }
                    IList ddetails = result.GetValue<IList>("details");
                    foreach (IHashObject details in ddetails)
                    {
                        if (string.IsNullOrEmpty(details.GetValue<string>("comment")))
                            details["comment"] = "销售订单：" + details.GetValue<string>("number");
                    }
                    // Source type and code and the target type travel with the data, so the built
                    // bill can link back to this order.
                    result["sourcevchtype"] = this.FBills.vchtype;
                    result["sourcevchcode"] = this.FBills.vchcode;
                    result["dvchtype"] = 11;
                    // The hook may adjust the first header and the lines before AllBuildBill uses
                    // them. The result must contain at least one header.
                    HookObject.HookBillBuildBillDataTable(FBills.vchtype,
                    11,
                    0,
                    result.GetValue<IList>("ndxData")[0] as IHashObject,
                    result.GetValue<IList>("details")); //HOOK 适配
                    BillInterFace ptp = new BillInterFace();
                    ptp.AllBuildBill(result);
                }));
        }
        #endregion
        #region 生成佣金单
        /// <summary>
        /// Same flow as DopmiToBillSaleClick, with target vchtype 25.
        /// </summary>
        internal void DopmiToBillCommissionClick(object sender, EventArgs e)
        {
            //业务链条在服务端调用 即使没有单据权限 
            Service.LoadSaleOrderData(
                this.FBills.vchcode,
                this.FBills.vchtype,
                25,
                0,
                new WebServiceSucceedEventHandler<IHashObject>(
                delegate(IHashObject result)
                {
                    IList dndxData = result.GetValue<IList>("ndxData");

                    foreach (IHashObject ndxData in dndxData)
                    {
                        ndxData["summary"] = string.Format("订单号：【{0}】{1}", ndxData.GetValue<string>("number"), ndxData.GetValue<string>("summary"));
                        ndxData["ndxktypeid"] = ndxData.GetValue<string>("ktypeid");
                    }
                    IList ddetails = result.GetValue<IList>("details");
                    foreach (IHashObject details in ddetails)
                    {
                        if (string.IsNullOrEmpty(details.GetValue<string>("comment")))
                            details["comment"] = "销售订单：" + details.GetValue<string>("number");
                    }
                    result["sourcevchtype"] = this.FBills.vchtype;
                    result["sourcevchcode"] = this.FBills.vchcode;
                    result["dvchtype"] = 25;
                    HookObject.HookBillBuildBillDataTable(FBills.vchtype,
                    25,
                    0,
                    result.GetValue<IList>("ndxData")[0] as IHashObject,
                    result.GetValue<IList>("details")); //HOOK 适配
                    BillInterFace ptp = new BillInterFace();
                    ptp.AllBuildBill(result);
                }));
        }
        #endregion
        #region 根据销售订单，生成采购订单
        /// <summary>
        /// 根据销售订单，生成采购订单
        /// </summary>  
        internal void DopmiToBillBuyOrderClick(object sender, EventArgs e)
        {
            //业务链条在服务端调用 即使没有单据权限 
            Service.LoadSaleOrderData(
                this.FBills.vchcode,
                this.FBills.vchtype,
                150,
                0,
                new WebServiceSucceedEventHandler<IHashObject>(
                delegate(IHashObject result)
                {
                    // Same server call with target vchtype 150, but without the summary and
                    // comment rewriting. Instead the builder also receives a small BillData naming
                    // this order and the grid rows as saved data.
                    result["sourcevchtype"] = this.FBills.vchtype;
                    result["sourcevchcode"] = this.FBills.vchcode;
                    result["dvchtype"] = 150;

                    //整理数据源
                    BillData saleOrderInfo = new BillData();
                    saleOrderInfo.billnumber = this.Form.edtBillNumber.Text;
                    saleOrderInfo.vchcode = this.FBills.vchcode;
                    saleOrderInfo.vchtype = this.FBills.vchtype;

                    result["SourceBillData"] = saleOrderInfo;
                    // The grid rows are saved with true and passed as SourceDetailData.
                    result["SourceDetailData"] = this.Form.MainGrid.SaveData(true);

                    HookObject.HookBillBuildBillDataTable(FBills.vchtype,
                                        150,
                                        0,
                                        result.GetValue<IList>("ndxData")[0] as IHashObject,
                                        result.GetValue<IList>("details")); //HOOK 适配

                    BillInterFace ptp = new BillInterFace();
                    ptp.AllBuildBill(result);
                }));
        }
        #endregion
        #endregion
        #region 复制单据
        /// <summary>
        /// Fills the form from packaged copy data. Nothing happens when there are no detail rows.
        /// The header comes from "ndx", and the lines are rebased on their open quantity like the
        /// other fill paths, but totals are recomputed only when that quantity exceeds 0.00001.
        /// </summary>
        protected override void LoadCopyData(IHashObject param)
        {
            base.LoadCopyData(param);

            IList detailData = (IList)param.GetValue<IList>("details");
            if (detailData == null || detailData.Count == 0)
                return;
            IHashObject ndata = param.GetValue<IHashObject>("ndx");
            this.Form.edtBType.Value = ndata.GetValue<string>("btypeid");
            this.Form.edtBType.Text = ndata.GetValue<string>("bfullname");
            this.Form.edtEType.Value = ndata.GetValue<string>("etypeid");
            this.Form.edtEType.Text = ndata.GetValue<string>("efullname");
            this.Form.edtDType.Value = ndata.GetValue<string>("dtypeid");
            this.Form.edtDType.Text = ndata.GetValue<string>("dfullname");
            this.Form.edtKType.Value = ndata.GetValue<string>("ktypeid");
            this.Form.edtKType.Text = ndata.GetValue<string>("kfullname");
            this.Form.edtSummary.Text = ndata.GetValue<string>("summary");
            LoadUserDefineData(ndata);
            this.Form.dtpGatheringDate.Text = ndata.GetValue<string>("gatheringdate");
            if (!string.IsNullOrEmpty(ndata.GetValue<string>("btypeid")))
                this.Form.lbArAp.Text = Convert.ToString(this.GetBtypeCurrentARAP(ndata.GetValue<string>("btypeid")));
            int rowCount = 0;
            Form.MainGrid.Clear();
            foreach (IHashObject rowData in detailData)
            {
                // When no customer is set, the customer-specific other code is blanked on each
                // row.
                if (string.IsNullOrEmpty(this.Form.edtBType.Value.ToString()))
                {
                    rowData["btypeothercode"] = "";
                }
                // pchmemo is zeroed, so copied lines carry no order BOM link. Empty comments take
                // the row's number.
                rowData[this.FBills.BillMainFields[TBillColumnNumField._pchmemo].szDataBaseName] = 0;
                if (rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField._comment].szDataBaseName).Equals(string.Empty))
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._comment].szDataBaseName] = rowData.GetValue<string>("number");

                // With qty 10, toqty 4 and total 200, the price is 20 and the rebuilt total for
                // the open 6 is 120. A zero qty gives zero prices.
                double dQty = rowData.GetValue<double>("qty");
                double dQty2 = rowData.GetValue<double>("qty") - rowData.GetValue<double>("toqty");
                double dOldQty2 = dQty2;

                double dPrice = rowData.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField._price].szDataBaseName);
                double dDiscountPrice = rowData.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField._discountprice].szDataBaseName);
                double dPriceTax = rowData.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField._taxprice].szDataBaseName);

                if (Math.Abs(dQty) > 0)
                {
                    dPrice = rowData.GetValue<double>("total") / dQty;
                    dDiscountPrice = rowData.GetValue<double>("discounttotal") / dQty;
                    dPriceTax = rowData.GetValue<double>("tax_total") / dQty;
                }
                else
                {
                    dPrice = 0;
                    dDiscountPrice = 0;
                    dPriceTax = 0;
                }
                if (Math.Abs(dQty2) > 0.00001)
                {
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._finishqty].szDataBaseName] = 0;
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._qty].szDataBaseName] = dQty2;
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._baseqty].szDataBaseName] = dQty2;

                    rowData[this.FBills.BillMainFields[TBillColumnNumField._total].szDataBaseName] = Func.ToTotal(dQty2 * dPrice);
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._discounttotal].szDataBaseName] = Func.ToTotal(dQty2 * dDiscountPrice);
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._taxtotal].szDataBaseName] = Func.ToTotal(dQty2 * dPriceTax) - Func.ToTotal(dQty2 * dDiscountPrice);
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._tax_total].szDataBaseName] = Func.ToTotal(dQty2 * dPriceTax);
                }
                if (ExtendFuc.In(rowData.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._unit].szDataBaseName), 2, 3))
                {
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._price].szDataBaseName] = dPrice;
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._discountprice].szDataBaseName] = dDiscountPrice;
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._taxprice].szDataBaseName] = dPriceTax;
                }


                //计数据位置
                this.ResetUnit(this.Form.MainGrid, rowData);
                rowCount++;
                // rowCount is raised before use, and rows are written over existing grid rows
                // while it is below RowCount − 1. Past that point they are appended.
                if (rowCount < this.Form.MainGrid.RowCount - 1)
                    this.Form.MainGrid.ModifyRowData(rowCount, (object)rowData, true);
                else
                    this.Form.MainGrid.AppendRowData((object)rowData);
            }
        }
        /// <summary>
        /// 复制单据时填充数据
        /// </summary>
        /// <param name="vchtype">复制的单据类型</param>
        /// <returns></returns>
        protected override IHashObject PackageCopyData(int vchtype)
        {
            // Packages the current bill for copying into vchtype. The header copies the shared
            // fields and adds the customer only for 11 and 151, the due date only for the same
            // type, and totals for every type but 142. Each line is cloned as a base-unit row with
            // its source links cleared.
            IHashObject copyData = base.PackageCopyData(vchtype);//公用参数

            #region 单据主记录类型
            HashObject ndata = new HashObject();
            ndata.Add("date", this.Form.edtBillDate.Text);
            ndata.Add("summary", this.Form.edtSummary.Text);

            // Only target types 11 and 151 carry the customer. Others start without one.
            if (vchtype.In(11, 151))
            {
                ndata.Add("btypeid", this.Form.edtBType.Value);
                ndata.Add("bfullname", this.Form.edtBType.Text);
            }
            ndata.Add("etypeid", this.Form.edtEType.Value);
            ndata.Add("efullname", this.Form.edtEType.Text);

            ndata.Add("ktypeid", this.Form.edtKType.Value);
            ndata.Add("kfullname", this.Form.edtKType.Text);

            ndata.Add("dtypeid", this.Form.edtDType.Value);
            ndata.Add("dfullname", this.Form.edtDType.Text);
            if (vchtype == this.FBills.vchtype)
            {
                ndata.Add("gatheringdate", this.Form.dtpGatheringDate.Text);
            }
            ndata.Add("userdefined01", this.Form.edtUserDefined01.Text);
            ndata.Add("userdefined02", this.Form.edtUserDefined02.Text);
            ndata.Add("userdefined03", this.Form.edtUserDefined03.Text);
            ndata.Add("userdefined04", this.Form.edtUserDefined04.Text);
            ndata.Add("userdefined05", this.Form.edtUserDefined05.Text);
            ndata.Add("userdefined06", this.Form.edtUserDefined06.Text);
            ndata.Add("userdefined07", this.Form.edtUserDefined07.Text);
            ndata.Add("userdefined08", this.Form.edtUserDefined08.Text);
            ndata.Add("userdefined09", this.Form.edtUserDefined09.Text);
            ndata.Add("userdefined10", this.Form.edtUserDefined10.Text);
            ndata.Add("userdefined11", this.Form.edtUserDefined11.Text);
            ndata.Add("userdefined12", this.Form.edtUserDefined12.Text);
            ndata.Add("userdefined13", this.Form.edtUserDefined13.Text);
            ndata.Add("userdefined14", this.Form.edtUserDefined14.Text);
            ndata.Add("userdefined15", this.Form.edtUserDefined15.Text);
            ndata.Add("userdefined16", this.Form.edtUserDefined16.Text);

            ndata.Add("mtypeid", this.Form.edtMType.Value);
            ndata.Add("mfullname", this.Form.edtMType.Text);
            if (vchtype != 142)//生成报价单时不需要加载单据总金额
            {
                ndata.Add("total", this.SumTaxTotal); //单据总额				
                ndata.Add("billtotal", ndata["total"]);
            }

            copyData["ndx"] = ndata;
            #endregion

            #region 表身数据
            List<IHashObject> ddetails = new List<IHashObject>();

            bool isKtypeCol = BillFunction.CheckKtypeColExists(this.Form.MainGrid);

            IList detailData = this.Form.MainGrid.SaveData();
            foreach (IHashObject r in detailData)
            {
                IHashObject r1 = r.Clone();
                r1.Remove("");//生成的系统对像

                r1["qty"] = Func.ToQty(r1.GetValue<double>("baseqty"));  //取得的是基本数量
                // toqty is reset, so the copy treats the whole base quantity as open.
                r1["toqty"] = 0;
                // Without a warehouse column, every row takes the header warehouse.
                if (!isKtypeCol)
                {
                    r1["ktypeid"] = this.Form.edtKType.Value;
                    r1["kfullname"] = this.Form.edtKType.Text;
                }
                // Prices are converted to base-unit prices like in DisposeBillData. A price of 60
                // with rate 12 becomes 5, and cost price is replaced only when its converted value
                // exceeds 0.00001.
                if (r1.GetValue<int>("unit") == 2)
                {
                    r1["price"] = Func.ToTaxPrice(r1.GetValue<double>("price") / r1.GetValue<double>("unitrate1"));
                    r1["discountprice"] = Func.ToTaxPrice(r1.GetValue<double>("discountprice") / r1.GetValue<double>("unitrate1"));
                    r1["taxprice"] = Func.ToTaxPrice(r1.GetValue<double>("taxprice") / r1.GetValue<double>("unitrate1"));
                    double dCostPrice = Func.ToTaxPrice(r1.GetValue<double>("costprice") / r1.GetValue<double>("unitrate1"));
                    if (dCostPrice > 0.00001)
                    {
                        r1["costprice"] = dCostPrice;
                    }
                }
                else if (r1.GetValue<int>("unit") == 3)
                {
                    r1["price"] = Func.ToTaxPrice(r1.GetValue<double>("price") / r1.GetValue<double>("unitrate2"));
                    r1["discountprice"] = Func.ToTaxPrice(r1.GetValue<double>("discountprice") / r1.GetValue<double>("unitrate2"));
                    r1["taxprice"] = Func.ToTaxPrice(r1.GetValue<double>("taxprice") / r1.GetValue<double>("unitrate2"));
                    double dCostPrice = Func.ToTaxPrice(r1.GetValue<double>("costprice") / r1.GetValue<double>("unitrate2"));
                    if (dCostPrice > 0.00001)
                    {
                        r1["costprice"] = dCostPrice;
                    }
                }
                // Rounding uses the tax-price precision for DynamicPriceBitVchtypes and the normal
                // price precision otherwise.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(this.FBills.vchtype))
                {
                    r1["price"] = Func.ToTaxPrice(r1.GetValue<double>("price"));
                    r1["discountprice"] = Func.ToTaxPrice(r1.GetValue<double>("discountprice"));
                    r1["taxprice"] = Func.ToTaxPrice(r1.GetValue<double>("taxprice"));
                }
                else
                {
                    r1["price"] = Func.ToPrice(r1.GetValue<double>("price"));
                    r1["discountprice"] = Func.ToPrice(r1.GetValue<double>("discountprice"));
                    r1["taxprice"] = Func.ToPrice(r1.GetValue<double>("taxprice"));
                }

                // Source links and line order are cleared, so the copy is an independent bill.
                r1["sourcevchcode"] = 0;
                r1["sourcevchtype"] = 0;
                r1["sourcedlyorder"] = 0;
                r1["dlyorder"] = 0;
                // Type 150 copies drop the delivery date. Type 142 copies drop all prices, totals
                // and the date and reset the discount to 1.
                if (vchtype == 150)
                    r1["todate"] = "";
                if (vchtype == 142)
                {
                    r1["price"] = 0;
                    r1["discountprice"] = 0;
                    r1["taxprice"] = 0;
                    r1["total"] = 0;
                    r1["discount"] = 1;
                    r1["discounttotal"] = 0;
                    r1["taxtotal"] = 0;
                    r1["tax_total"] = 0;
                    r1["todate"] = "";
                }
                ddetails.Add(r1);
            }
            copyData["details"] = ddetails;
            #endregion

            // The serial numbers are cloned into the package along with the header and lines.
            copyData["serialno"] = GetSerialNoClone();
            return copyData;
        }
        #endregion

        #region 构建打印主表表头数据
        protected override void InitPrintMasterData(Galbenia.Windows.Common.MasterFieldDataCollection masterFields, Carpa.Collections.IHashObject masterData, Galbenia.Windows.Controls.Form form, bool isUsingCarpaReport)
        {
            // When limit 1948 is on, the balance label is refreshed before the base builds the
            // print header, so the printout shows the current balance.
            var limit = Service.GetLimit(1948);// 管理客户信用额度
            if (limit)
                this.Form.lbArAp.Text = GetBtypeCurrentARAP(this.Form.edtBType.Value.ToString()).ToString();
            base.InitPrintMasterData(masterFields, masterData, form, isUsingCarpaReport);
        }
        #endregion
        /// <summary>
        /// 产品BOM计算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnProductCalcQty(object sender, EventArgs e)
        {
            // Requires detail limit 1552/63. With a product on the selected row, the product
            // calculation dialog opens for it. Otherwise nothing happens.
            UIUtils.CheckError(!Service.GetDetailLimit(1552, 63), "你没有这个功能的权限。");
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            if (rowData != null)
            {
                string sPtypeId = rowData.GetValue<string>("ptypeid");
                if (!string.IsNullOrEmpty(sPtypeId))
                {
                    IndustryTradeClient.StockManage.BusinessManage.ProductCAlcQtyAction productCalcAction = new IndustryTradeClient.StockManage.BusinessManage.ProductCAlcQtyAction();
                    productCalcAction.PageParams["id"] = 0;    //0 一级产品   1 二级产品
                    productCalcAction.PageParams["ptypeid"] = sPtypeId;    //表身的存货
                    productCalcAction.Form.ShowModal();
                }
            }
        }

        /// <summary>
        /// 物料短缺计算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnMaterialShortCalc(object sender, EventArgs e)
        {
            // Requires detail limit 1552/64. It also passes the row's base quantity as the
            // production quantity for the shortage calculation.
            UIUtils.CheckError(!Service.GetDetailLimit(1552, 64), "你没有这个功能的权限。");
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            if (rowData != null)
            {
                string sPtypeId = rowData.GetValue<string>("ptypeid");
                if (!string.IsNullOrEmpty(sPtypeId))
                {
                    IndustryTradeClient.StockManage.BusinessManage.MaterialShortCalcAction MaterialShortCalc = new IndustryTradeClient.StockManage.BusinessManage.MaterialShortCalcAction();
                    MaterialShortCalc.PageParams["id"] = 0;    //0 一级产品   1 二级产品
                    MaterialShortCalc.PageParams["ptypeid"] = sPtypeId;    //表身的存货
                    MaterialShortCalc.PageParams["ProduceQty"] = rowData.GetValue<double>("baseqty");
                    MaterialShortCalc.Form.ShowModal();
                }
            }
        }

        #region 删除表体数据
        /// <summary>
        /// 删除表体单据关联数据
        /// </summary>
        private void DeleteOrderVchRelation()
        {
            // Walks rows from last to first, so deleting a row does not shift the rows still to be
            // visited.
            for (int i = this.Form.MainGrid.RecordCount - 1; i >= 0; i--)
            {
                IHashObject data = this.Form.MainGrid.GetRowData(i);
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                {
                    continue;
                }
                if (data.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._sourcedlyorder].szDataBaseName) > 0)//关联自其它单据时，删除此行
                {
                    this.Form.MainGrid.DeleteRow(i);
                }
            }
        }
        #endregion
        #region 从其他单据复制

        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            // Empty selector values become empty strings. The employee, customer and other filters
            // start the search for offer bills.
            TBasicParams selectParams = new TBasicParams()
            {
                ETypeId = string.IsNullOrEmpty(this.Form.edtEType.Value.ToString()) ? "" : this.Form.edtEType.Value.ToString(),
                CTypeId = string.IsNullOrEmpty(this.Form.edtBType.Value.ToString()) ? "" : this.Form.edtBType.Value.ToString(),
                MTypeId = string.IsNullOrEmpty(this.Form.edtMType.Value.ToString()) ? "" : this.Form.edtMType.Value.ToString(),
            };
            ReportQueryCondition condition = new ReportQueryCondition(selectParams);
            //查询窗口
            BaseQueryFormAction queryform = new BaseQueryFormAction(condition.CondSaleOrderSelectSaleOffer());
            // The selection chain runs on OK: query form, then the bill selector, then the server
            // load, then the fill. Each step waits for the previous one's event.
            queryform.Form.ShowModal();
            queryform.Form.Ok += delegate(object sen, CancelEventArgs ee)
            {
                // vchtype 143 tells the selector which bill list to show, and sourcevchtype names
                // this order as the requester.
                queryform.Form.PageParams["vchtype"] = 143;//单据类型, 去销售报价单界面需要
                queryform.Form.PageParams["sourcevchtype"] = this.FBills.vchtype;
                //选择单据窗口
                CommonClient.Bills.BillByVchTypeSelecor.SelectBillSaleOfferAction selectBillAction =
                    new CommonClient.Bills.BillByVchTypeSelecor.SelectBillSaleOfferAction();
                selectBillAction.PageParams = queryform.Form.PageParams;
                selectBillAction.Form.ShowModal();
                selectBillAction.OnSelected += new BillSelectedEventHandler(delegate(HashObject result)
                {
                    string sVchCodeList = result.GetValue<string>("VchCode");
                    string sSelectList = result.GetValue<string>("SelectList");
                    // The load stops when nothing was selected, whether bill codes or line
                    // selections are empty.
                    if (string.IsNullOrEmpty(sVchCodeList) || string.IsNullOrEmpty(sSelectList))
                        return;
                    Service.LoadOtherBillData(sVchCodeList, sSelectList,
                        new WebServiceSucceedEventHandler<IList>(delegate(IList loadresult)
                        {
                            // The hook adapts the loaded rows from type 143 to this bill type
                            // before they reach the grid.
                            HookObject.HookBillBuildBillDataTable(143,
                            FBills.vchtype,
                            0,
                            null,
                            loadresult); //HOOK 适配
                            LoadBillDataFromOther(loadresult);
                        }));
                });
            };
        }

        /// <summary>
        /// 根据单据XML加载单据数据
        /// </summary>
        /// <param name="detailData"></param>
        private void LoadBillDataFromOther(IList detailData)
        {
            // 整理更新表格及相关表单
            this.Form.MainGrid.Refresh(detailData);
            // Fills the grid from selected offer lines. The first product row supplies the header
            // and the balance. Each line is rebased on its open quantity, with negative values
            // raised to 0, its totals rebuilt from per-unit source prices, and its pchmemo and
            // toqty cleared.
            string sBillName = ClientCommonLibrary.Common.GlobalStaticParams.GetBillName(143);
            bool isLoadBillData = false;

            for (int i = 0; i < this.Form.MainGrid.RecordCount; i++)
            {
                IHashObject rowData = this.Form.MainGrid.GetRowData(i);
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField._vchpcode].szDataBaseName)))
                {
                    continue;
                }
                // The header is set once, from the first row that has a product, and
                // isLoadBillData prevents later rows from overwriting it.
                if (!isLoadBillData)
                {
                    this.Form.edtBType.Value = rowData.GetValue<string>("btypeid");
                    this.Form.edtBType.Text = rowData.GetValue<string>("bfullname");
                    this.Form.edtEType.Value = rowData.GetValue<string>("etypeid");
                    this.Form.edtEType.Text = rowData.GetValue<string>("efullname");
                    this.Form.edtDType.Value = rowData.GetValue<string>("projectid");
                    this.Form.edtDType.Text = rowData.GetValue<string>("dfullname");
                    this.Form.edtSummary.Text = rowData.GetValue<string>("summary");
                    LoadUserDefineData(rowData);

                    //加载到单据一次客户余额
                    Carpa.Collections.IHashObject btypeData = Service.GetBtypeRaRpDateLimit(rowData.GetValue<string>("btypeid"), HookObject.HookBillGetBtypeCurrentArapSQL(FBills));
                    this.Form.lbArAp.Text = Func.ToTotal(btypeData.GetValue<string>("artotal")) + "";
                    isLoadBillData = true;
                }

                if (string.IsNullOrEmpty(this.Form.edtBType.Value.ToString()))
                {
                    rowData["btypeothercode"] = "";
                }
                if (rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField._comment].szDataBaseName).Equals(string.Empty))
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._comment].szDataBaseName] = sBillName + "：" + rowData.GetValue<string>("number");

                double dQty = rowData.GetValue<double>("qty");
                double dQty2 = rowData.GetValue<double>("qty") - rowData.GetValue<double>("toqty");
                // If toqty exceeds qty, the open quantity is 0 rather than negative. With qty 5
                // and toqty 7 the line gets quantity 0.
                if (dQty2 < 0)
                    dQty2 = 0;
                double dOldQty2 = dQty2;

                double dPrice = rowData.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField._price].szDataBaseName);
                double dDiscountPrice = rowData.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField._discountprice].szDataBaseName);
                double dPriceTax = rowData.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField._taxprice].szDataBaseName);

                if (Math.Abs(dQty) > 0)
                {
                    dPrice = rowData.GetValue<double>("total") / dQty;
                    dDiscountPrice = rowData.GetValue<double>("discounttotal") / dQty;
                    dPriceTax = rowData.GetValue<double>("tax_total") / dQty;
                }
                else
                {
                    dPrice = 0;
                    dDiscountPrice = 0;
                    dPriceTax = 0;
                }
                rowData[this.FBills.BillMainFields[TBillColumnNumField._finishqty].szDataBaseName] = 0;
                rowData[this.FBills.BillMainFields[TBillColumnNumField._qty].szDataBaseName] = dQty2;
                rowData[this.FBills.BillMainFields[TBillColumnNumField._baseqty].szDataBaseName] = dQty2;
                rowData[this.FBills.BillMainFields[TBillColumnNumField._total].szDataBaseName] = Func.ToTotal(dQty2 * dPrice);
                rowData[this.FBills.BillMainFields[TBillColumnNumField._discounttotal].szDataBaseName] = Func.ToTotal(dQty2 * dDiscountPrice);
                rowData[this.FBills.BillMainFields[TBillColumnNumField._taxtotal].szDataBaseName] = Func.ToTotal(dQty2 * dPriceTax) - Func.ToTotal(dQty2 * dDiscountPrice);
                rowData[this.FBills.BillMainFields[TBillColumnNumField._tax_total].szDataBaseName] = Func.ToTotal(dQty2 * dPriceTax);
                if (ExtendFuc.In(rowData.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._unit].szDataBaseName), 2, 3))
                {
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._price].szDataBaseName] = dPrice;
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._discountprice].szDataBaseName] = dDiscountPrice;
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._taxprice].szDataBaseName] = dPriceTax;
                }

                this.ResetUnit(this.Form.MainGrid, rowData);

                // These fields are zeroed after ResetUnit, so the rebuilt line has no BOM link and
                // nothing already executed.
                rowData[this.FBills.BillMainFields[TBillColumnNumField._pchmemo].szDataBaseName] = 0;
                rowData["toqty"] = 0;
                this.Form.MainGrid.ModifyRowData(i, (object)rowData, true);
            }
            this.ResetBillFreedomField(); //处理自由项
            // After the freedom fields are processed, the bill enters made-from-other-bill mode,
            // so Save becomes available.
            BillModifyState = TBillModifyState.bmsFromOtherBillMake;
        }

        #endregion

        #region 文件表格下拉框数据源
        /// <summary>
        /// 仓库选择列初始化
        /// </summary>
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // The warehouse selector receives the selected row's product id, or an empty string
            // when no row is selected.
            base.DoMainGridKtypeSelectorColumnInit(sender, e);

            SelectorColumn col = sender as SelectorColumn;
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            //选择存货
            col.SelectorPageParams["PTypeID"] = rowData == null ? string.Empty : rowData.GetValue<string>("ptypeid");
        }
        #endregion
        #region 设置定金
        /// <summary>
        /// 设置订金
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnSubscription(object sender, EventArgs e)
        {
            // CheckGatheringLimit is asked for 1157 permission. Without it the action stops.
            // Otherwise a vchtype 4 page opens with this order's number and the customer's
            // settlement unit.
            Service.CheckGatheringLimit(1157, delegate(IHashObject result)
            {
                UIUtils.CheckError(!result.GetValue<bool>("hasLimit"), "你没有收款单的权限，不能录入订金。");
                HashObject data = new HashObject();
                data["vchtype"] = 4;
                data["BillOpenType"] = TBillOpenType.bot_Default;
                data["ordernumber"] = this.Form.edtBillNumber.Text.Trim();
                // The settlement unit comes from the current customer, and the user must have
                // basic rights on it.
                IHashObject btypeinfo = Service.GetSettleBtype(this.Form.edtBType.Value.ToString());
                UIUtils.CheckError(!Service.CheckUserBRights(btypeinfo.GetValue<string>("btypeid", "")), "没有结算单位的基本信息权限，不能录入订金。");
                data["btypeid"] = btypeinfo.GetValue<string>("btypeid", "");
                data["bfullname"] = btypeinfo.GetValue<string>("bfullname", "");
                data["powerdetail"] = result.GetValue<string>("detailStr", "");
                // The page shown is handed to the hook together with this bill.
                ClientCommonLibrary.Common.HookObject.HookBillOrderSubscription(FBills, Galbenia.Windows.Controls.PageManager.ShowPage(string.Format("{0}/CAManage/Bills/BillGathering.gaml", "IndustryTrade"), data));
            }
            );
        }
        #endregion

        //单位改变
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            // Offers a unit change on double-click while editing. It needs a row with a product, a
            // base unit name and at least one auxiliary unit name. The row is cloned first, so the
            // later recalculation has the old values.
            base.DoMainGridBaseUnitDblClick(sender, e);
            if (this.BillModifyState == TBillModifyState.bmsBrowse) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            string bunitname = rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField._bunitname].szDataBaseName, "");//主计量单位名称
            string fzunitname = rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField._fzunitname].szDataBaseName, "");//辅计量单位名称
            string fzunitname2 = rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField._fzunitname2].szDataBaseName, "");//辅计量单位名称2
            if (bunitname.Equals(string.Empty) || (fzunitname.Equals(string.Empty) && fzunitname2.Equals(string.Empty)))
                return;
            HashObject data = new HashObject();
            data["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            SelectUnitAction selectAction = new SelectUnitAction();
            selectAction.PageParams = data;
            selectAction.Form.ShowModal();
            // The handler is combined with any existing OnSelected delegates. It acts only when
            // the chosen unit differs from the row's unit, which defaults to 1 if missing.
            selectAction.OnSelected = (SelectorEventHander)Delegate.Combine(selectAction.OnSelected, new SelectorEventHander(delegate(IHashObject result)
            {
                int oldUnit = rowData.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._unit].szDataBaseName, 1);
                int thisUnit = result.GetValue<int>("unit", 1);
                if (oldUnit != thisUnit)
                {
                    ChangeUnit(rowData, oldData, oldUnit, thisUnit, result);
                }
            }));
        }

        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // A quantity below 0.0000001 in magnitude is set to exactly 0, together with the base
            // quantity, before the unit-change calculation runs.
            if (Math.Abs(rowData.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField._qty].szDataBaseName, 0)) < 0.0000001)
            {
                rowData[this.FBills.BillMainFields[TBillColumnNumField._qty].szDataBaseName] = 0;
                rowData[this.FBills.BillMainFields[TBillColumnNumField._baseqty].szDataBaseName] = 0;
            }
            rowData["unit"] = newUnit;
            //重新计算单据数量
            BillCalc.GridUnitColumnChange(this.Form.MainGrid.FindColumn(this.FBills.BillMainFields[TBillColumnNumField._unit].szDataBaseName), null, -1, true, oldData);
            // The unit column change recalculates quantities, then the base post-change hook runs,
            // and the row is written back last.
            base.AfterChangeUnit(this.Form.MainGrid, rowData);
            this.Form.MainGrid.ModifySelectedRowData(rowData);
        }

        #region 业务数量单价显示双击
        //业务价格双击事件
        public override void DoMainGridPriceDblClick(object sender, EventArgs e)
        {
            // Opens the price picker for the plain price on double-click. It is skipped in browse
            // mode, for rows without a product, for rows whose canedit flag is 1, and when the
            // bill-type lists forbid the edit for zero quantity, missing price rights or missing
            // power.
            base.DoMainGridPriceDblClick(sender, e);
            if (this.BillModifyState == TBillModifyState.bmsBrowse) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField._canedit].szDataBaseName, 0) == 1) return; 
            String kTypeId = rowData.GetValue<string>("ktypeid");
            // The picker's warehouse is the row warehouse, or the header warehouse when the row
            // has none.
            if (string.IsNullOrEmpty(kTypeId)) 
                kTypeId = this.Form.edtKType.Value.ToString();

            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField._qty].szDataBaseName, 0)) < 0.0000001)
                return;
            if (BillBasicConfig.RightModifyPriceVchtypes.Contains(FBills.vchtype) && !FBills.modifyJxcPrice)
                return;
            if (BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype) && !PowerDetail.Detail[FuncDetailPowers.fdBillsEditBtypeApLimit])
                return;

            HashObject data = new HashObject();
            data["cMode"] = "P";
            data["Vchtype"] = FBills.vchtype;
            data["Vchcode"] = FBills.vchcode;
            data["BillDate"] = this.Form.edtBillDate.Text;
            data["BtypeId"] = this.Form.edtBType.Value.ToString();            
            data["PTypeId"] = rowData.GetValue<string>("ptypeid");
            data["KTypeId"] = kTypeId ;
            data["Custom1"] = rowData.GetValue<string>(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._custom1].szDataBaseName);
            data["Custom2"] = rowData.GetValue<string>(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._custom2].szDataBaseName);
            data["Custom3"] = rowData.GetValue<string>(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._c3typeid].szDataBaseName);
            data["Custom4"] = rowData.GetValue<string>(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._c4typeid].szDataBaseName);
            data["BlockNo"] = rowData.GetValue<string>(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._blockno].szDataBaseName);
            data["ProDate"] = rowData.GetValue<string>(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._prodate].szDataBaseName);
            data["Qty"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField._qty].szDataBaseName);
            data["Discount"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField._discount].szDataBaseName);
            data["TaxRate"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField._tax].szDataBaseName);
            data["Unit"] = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField._unit].szDataBaseName);
            // PriceCol 1 marks the plain price column here, and the tax-inclusive handler passes
            // 0. IsCalc is 1 in both.
            data["PriceCol"] = 1;
            data["IsCalc"] = 1;

            SelectPriceAction selectPriceForm = new SelectPriceAction(FBills);
            selectPriceForm.PageParams = data;
            selectPriceForm.Form.ShowModal();
            selectPriceForm.Form.Ok += delegate(object sendero, CancelEventArgs eo)
            {
                // A price taken from history goes through SetHistoryPrice. Otherwise the hook may
                // adjust the picked price, which is rounded with the tax-price precision and
                // written to the price column before GridPriceColumnChange runs from the cloned
                // old row.
                if (selectPriceForm.Form.PageParams.GetValue<bool>("isfromhistory", false))
                {
                    SetHistoryPrice(rowData, selectPriceForm.Form.PageParams);
                }
                else
                {
                    int unit = rowData.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._unit].szDataBaseName);
                    double dValue = ClientCommonLibrary.Common.HookObject.HookBillSelectPrice(FBills,
                        selectPriceForm.Form.PageParams.GetValue<double>("price"));
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._price].szDataBaseName] = Func.ToTaxPrice(dValue);
                    BillCalc.GridPriceColumnChange(this.Form.MainGrid.FindColumn(this.FBills.BillMainFields[TBillColumnNumField._price].szDataBaseName), null, -1, true, oldData);
                    this.Form.MainGrid.ModifySelectedRowData(rowData);
                    // Picking a price puts the bill into made-from-other-bill mode, and formulas
                    // are recalculated for the price column.
                    this.BillModifyState = TBillModifyState.bmsFromOtherBillMake;
                    CalcGridFormula(this.Form.MainGrid,
                        this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._price].szDataBaseName,
                        this.Form.MainGrid.SelectedRowIndex, false);
                }
            };
        }

        //含税单价双击事件
        public override void DoMainGridTaxPriceDblClick(object sender, EventArgs e)
        {
            // Same guards and flow as the price handler, but for the tax-inclusive price. The
            // picker is created without FBills and recalculates through GridTaxPriceColumnChange.
            base.DoMainGridTaxPriceDblClick(sender, e);
            if (this.BillModifyState == TBillModifyState.bmsBrowse) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField._canedit].szDataBaseName, 0) == 1) return;
            String kTypeId = rowData.GetValue<string>("ktypeid");
            if (string.IsNullOrEmpty(kTypeId))
                kTypeId = this.Form.edtKType.Value.ToString();

            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField._qty].szDataBaseName, 0)) < 0.0000001)
                return;
            if (BillBasicConfig.RightModifyPriceVchtypes.Contains(FBills.vchtype) && !FBills.modifyJxcPrice)
                return;
            if (BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype) && !PowerDetail.Detail[FuncDetailPowers.fdBillsEditBtypeApLimit])
                return;

            HashObject data = new HashObject();
            data["cMode"] = "P";
            data["Vchtype"] = FBills.vchtype;
            data["Vchcode"] = FBills.vchcode;
            data["BillDate"] = this.Form.edtBillDate.Text;
            data["BtypeId"] = this.Form.edtBType.Value.ToString();
            data["PTypeId"] = rowData.GetValue<string>("ptypeid");
            data["KTypeId"] = kTypeId;
            data["Custom1"] = rowData.GetValue<string>(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._custom1].szDataBaseName);
            data["Custom2"] = rowData.GetValue<string>(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._custom2].szDataBaseName);
            data["Custom3"] = rowData.GetValue<string>(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._c3typeid].szDataBaseName);
            data["Custom4"] = rowData.GetValue<string>(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._c4typeid].szDataBaseName);
            data["BlockNo"] = rowData.GetValue<string>(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._blockno].szDataBaseName);
            data["ProDate"] = rowData.GetValue<string>(this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._prodate].szDataBaseName);
            data["Qty"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField._qty].szDataBaseName);
            data["Discount"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField._discount].szDataBaseName);
            data["TaxRate"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField._tax].szDataBaseName);
            data["Unit"] = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField._unit].szDataBaseName);
            data["PriceCol"] = 0;
            data["IsCalc"] = 1;

            SelectPriceAction selectPriceForm = new SelectPriceAction();
            selectPriceForm.PageParams = data;
            selectPriceForm.Form.ShowModal();
            selectPriceForm.Form.Ok += delegate(object sendero, CancelEventArgs eo)
            {
                if (selectPriceForm.Form.PageParams.GetValue<bool>("isfromhistory", false))
                {
                    SetHistoryPrice(rowData, selectPriceForm.Form.PageParams);
                }
                else
                {
                    int unit = rowData.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField._unit].szDataBaseName);
                    double dValue = ClientCommonLibrary.Common.HookObject.HookBillSelectPrice(FBills,
                        selectPriceForm.Form.PageParams.GetValue<double>("price"));
                    rowData[this.FBills.BillMainFields[TBillColumnNumField._taxprice].szDataBaseName] = Func.ToTaxPrice(dValue);
                    BillCalc.GridTaxPriceColumnChange(this.Form.MainGrid.FindColumn(this.FBills.BillMainFields[TBillColumnNumField._taxprice].szDataBaseName), null, -1, true, oldData);
                    this.Form.MainGrid.ModifySelectedRowData(rowData);
                    this.BillModifyState = TBillModifyState.bmsFromOtherBillMake;
                    CalcGridFormula(this.Form.MainGrid,
                        this.Form.MainGrid.CMVchNumbers[TBillColumnNumField._taxprice].szDataBaseName,
                        this.Form.MainGrid.SelectedRowIndex, false);
                }
            };
        }
        #endregion
    }
}
