/*
 * Drives a stock-out bill form. It loads the layout, binds header controls to bill title slots,
 * and fills the grid from a saved bill, another bill, a copy or a template. It also decides which
 * buttons, menu items and cells are usable. LoadBillData takes the header from the first ndxData
 * entry, converts and shows the details, then attaches serial numbers. On save, DisposeBillData
 * reduces each row to base quantity and untaxed totals, and FormatBillXml passes state, timestamp
 * and serials to the XML builder. The set-cost check box unlocks price and total cells, gates the
 * fill and cost-calculation menu items, and is saved as appoint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using CommonClient.Report.Template;
using ClientCommonLibrary.Bills.Common;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using IndustryTradeServer.StockManage.Bills.Proxy;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls;
using IndustryTradeClient.StockManage.Bills.BillSelector;
using CommonClient.Selector;
using CommonClient.Bills.BillSelector;
using CommonClient.Bills.BillByStockNumberSelecor;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.StockManage;
using System.Windows.Threading;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// The form type and the service proxy are supplied to the base as type arguments. The class
    /// also implements the column-selector parameter contract through SelectorPageParams, and the
    /// bill-fill contract through the explicit GetBills below.
    /// </summary>
    public class BillOutLibAction : BillParentAction<BillOutLibForm, IndustryTradeServer.StockManage.Bills.Proxy.BillOutLibServiceProxy>,ClientCommonLibrary.Common.ColumnSelectorPageParams, ClientCommonLibrary.Common.BillFillFuncs
    {
        /// <summary>
        /// 成本计算并导入标志，导入从临时库存表取成本，当前仓库不需要先计算库存成本。
        /// </summary>
        private bool outLibSetCost = false;

        public BillOutLibAction(BillOutLibForm form)
            : base(form)
        {
        }

        public BillOutLibAction()
            : base()
        {
        }

        /// <summary>
        /// Builds the form from the gaml layout at the given path. The loader is typed to
        /// BillOutLibForm, so the controls this class reaches through Form, such as MainGrid,
        /// ckSetCost and the header editors, come from that layout.
        /// </summary>
        protected override BillOutLibForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BillOutLibForm>("StockManage/Bills/BillOutLib.gaml");
        }

        /// <summary>
        /// This explicit BillFillFuncs member only forwards to the inherited GetBills. Code that
        /// holds this action through that interface gets exactly what the base returns for this
        /// bill.
        /// </summary>
        ClientCommonLibrary.Bills.Common.TBills ClientCommonLibrary.Common.BillFillFuncs.GetBills() { return base.GetBills(); }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // The vchtype must be set before base.Initialize(), because the base setup and title
            // lookup read it.
            FBills.vchtype = 141;

            // The base setup runs between setting vchtype and reading the title. GetBillName below
            // therefore sees the vchtype set above, together with whatever base.Initialize has
            // prepared.
            base.Initialize();
            // 设置单据标题
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.lwNone;
            // 设置单据改写状态
            BillModifyState = TBillModifyState.msNone;
            //执行单类型的参数
            Form.edtOType.SelectorPageParams["vchtype"] = FBills.vchtype;
            // The date is captured once, at initialization. Later edits to the bill date do not
            // reach this selector's parameters.
            Form.edtOType.SelectorPageParams["billDate"] = this.billDateEdit.Text;
            // The execution-type selector gets its select options only here. It is offered None
            // plus the two change options in this list, after the bill type and the date captured
            // above.
            Form.edtOType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.None, BaseSelectOption.ChangeOutLib, BaseSelectOption.ChangeSell };
            // Copy data for this form is produced by PackageCopyData and read back by LoadCopyData
            // further down. Both must agree on the ndx, details and serialno keys.
            CreateBillCopyMenu(Form.pmCopyBill);
            //自定义按键生成XML
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);

            // AutoBuildSelf reads FBills.openType after ProcessBillOpenType has run. Whatever that
            // call leaves in openType decides whether the deferred load in AutoBuildSelf happens.
            // AutoCopySelf runs last.
            ProcessBillOpenType();

            AutoBuildSelf();

            AutoCopySelf();
        }
        /// <summary>
        /// Only a bill opened from an account book is handled. PageParams must then carry details
        /// and ndxData, and may carry serialdata. LoadBillDataFromOther and LoadSerialInfo read
        /// these once the dispatcher reaches the queued work.
        /// </summary>
        private void AutoBuildSelf()
        {
            // A bill opened from an account book is switched to ModifyForNew so that saving
            // creates a new bill. Loading is deferred through the dispatcher so it runs after the
            // form has finished initializing.
            if (FBills.openType == TBillOpenType.OpenBook)
            {
                FBills.openType = TBillOpenType.ModifyForNew;
                Form.Dispatcher.BeginInvoke(() =>
                {
                    this.LoadBillDataFromOther(PageParams);
                    // Serial numbers are read after the rows are written, so they can attach to
                    // rows that exist. A missing serialdata key yields null through the default
                    // argument.
                    LoadSerialInfo(PageParams.GetValue<System.Collections.IList>("serialdata", null), true);
                });
            }
        }

        /// <summary>
        /// 从批发订单或者零售订单导入数据
        /// </summary>
        /// <param name="data"></param>
        private void LoadBillDataFromOther(IHashObject data)
        {
            // Without a details list nothing happens, not even the grid clear below. The bill on
            // screen then stays as it was.
            IList details = data.GetValue<IList>("details");
            if (details == null)
                return;
            // index starts at -1 and is raised before each use, so the first source row lands on
            // grid row 0.
            int index = -1;
            
            //移除多余行
            Form.MainGrid.Clear();
            // The header comes from the first ndxData entry only. An empty or missing ndxData list
            // throws here.
            IHashObject hoNdx = (data.GetValue<IList>("ndxData") as IList)[0] as IHashObject;
            // Header values are copied as given. Unlike LoadBillData, an id is kept even when its
            // display name is empty. The source's projectid fills edtDType.
            Form.edtBType.Value = hoNdx.GetValue<string>("btypeid");
            Form.edtBType.Text = hoNdx.GetValue<string>("bfullname");
            Form.edtEType.Value = hoNdx.GetValue<string>("etypeid");
            Form.edtEType.Text = hoNdx.GetValue<string>("efullname");
            Form.edtDType.Value = hoNdx.GetValue<string>("projectid");
            Form.edtDType.Text = hoNdx.GetValue<string>("dfullname");
            Form.edtKType.Value = hoNdx.GetValue<string>("ktypeid");
            Form.edtKType.Text = hoNdx.GetValue<string>("kfullname");
            Form.edtSummary.Text = hoNdx.GetValue<string>("summary");
            //记录单据来源
            BillSourceInfo.bsiVchCode = hoNdx.GetValue<int>("vchcode");
            BillSourceInfo.bsiVchtype = hoNdx.GetValue<int>("vchtype");
            LoadUserDefineData(hoNdx);

            foreach (object obj in details)
            {
                HashObject ho = obj as HashObject;
                // Each detail is rewritten in place under the grid's own field names. The
                // store-unit column takes the row's baseunit value. The row's vchtype field takes
                // the header's source vchtype rather than anything the row carried.
                ho[FBills.BillMainFields[TBillColumnNumField.ptstore].szDataBaseName] = ho.GetValue<string>("baseunit");//辅助计量单位
                ho[FBills.BillMainFields[TBillColumnNumField.dlyorder].szDataBaseName] = ho.GetValue<int>("dlyorder");
                ho[FBills.BillMainFields[TBillColumnNumField.vchcode].szDataBaseName] = ho.GetValue<int>("vchcode");
                ho[FBills.BillMainFields[TBillColumnNumField.vchtype].szDataBaseName] = BillSourceInfo.bsiVchtype;
                ho[FBills.BillMainFields[TBillColumnNumField.blocknobit].szDataBaseName] = 0;
                //如果发货单号为空，则默认为单据号
                if (ho.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.deliveryno].szDataBaseName).Equals(string.Empty))
                    ho[FBills.BillMainFields[TBillColumnNumField.deliveryno].szDataBaseName] = ho.GetValue<string>("number");
                //退货确认前订货数量的赋值
                double qty = ho.GetValue<double>("qty");
                // Only the quantity not yet carried over (qty − toqty) goes onto this bill. For
                // example, an order of 10 with 4 already delivered brings in 6.
                double returnQty = ho.GetValue<double>("qty") - ho.GetValue<double>("toqty");
                // These three reads are starting values only. Both branches below replace them,
                // with prices derived from the totals when qty is nonzero, or with 0 otherwise.
                double price = ho.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName);
                double discountPrice = ho.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName);
                double taxPrice = ho.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName);
                //明细行数量为0不用除没意义还会报错，反正计算公式统一重新计算，在此不做考虑。
                if (Math.Abs(qty) > 0.0)
                {
                    // Unit prices are rebuilt from the source totals so that they agree with what
                    // was billed. For example, total 120 on qty 10 gives price 12. With returnQty
                    // 6, the new total is then ToTotal(72).
                    price = ho.GetValue<double>("total") / qty;
                    discountPrice = ho.GetValue<double>("discounttotal") / qty;
                    taxPrice = ho.GetValue<double>("tax_total") / qty;
                }
                else
                {
                    // A zero source quantity gives zero prices instead of a division by zero. The
                    // totals below then come from a zero price.
                    price = 0;
                    discountPrice = 0;
                    taxPrice = 0;
                }

                // toqty is reset because this bill begins a new chain, and the remaining quantity
                // now sits in qty.
                ho[FBills.BillMainFields[TBillColumnNumField.toqty].szDataBaseName] = 0;
                // qty and baseqty receive the same remaining quantity, and toqty is set to 0 just
                // above.
                ho[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = returnQty;
                ho[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = returnQty;
                // Each total is rounded through Func.ToTotal from the remaining quantity and the
                // rebuilt unit price. The tax-inclusive and discounted totals are rounded
                // separately before their difference is taken.
                ho[FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName] = Func.ToTotal(returnQty * price);
                ho[FBills.BillMainFields[TBillColumnNumField.discountedtotal].szDataBaseName] = Func.ToTotal(returnQty * discountPrice);
                // Here "discount" holds the gap between the tax-inclusive total and the discounted
                // total, not a rate. For example, with returnQty 6, tax price 11 and discount
                // price 10, it is 66 − 60 = 6.
                ho[FBills.BillMainFields[TBillColumnNumField.discount].szDataBaseName] = Func.ToTotal(returnQty * taxPrice) - Func.ToTotal(returnQty * discountPrice);
                ho[FBills.BillMainFields[TBillColumnNumField.taxedtotal].szDataBaseName] = Func.ToTotal(returnQty * taxPrice);
                //辅助单位重新设置单价
                if (ExtendFuc.In(ho.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName), 2, 3))
                {
                    // Only rows in unit 2 or 3 have their price fields overwritten with the
                    // rebuilt prices. Other rows keep the price fields they arrived with, although
                    // their totals above still use the rebuilt prices.
                    ho[FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName] = price;
                    ho[FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName] = discountPrice;
                    ho[FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName] = taxPrice;
                }

                // ResetUnit runs on the finished row before the row is placed in the grid.
                ResetUnit(Form.MainGrid,ho);
                index++;

                // The cleared grid may still keep blank rows. Those are overwritten first, and
                // rows are appended only once they run out.
                if (index < (Form.MainGrid.RowCount - 1))
                    Form.MainGrid.ModifyRowData(index, ho, true);
                else
                    Form.MainGrid.AppendRowData(ho);
            }
            // The free-form fields are reset once, after every imported row is in place.
            ResetBillFreedomField();
        }

        /// <summary>
        /// 清空单据数据
        /// </summary>
        protected override void ClearBillData()
        {
            // After the base clears the bill, set-cost is turned off in both the field and the
            // check box. SetPriceColumnReadOnly then returns price and total to their configured
            // read-only flags.
            base.ClearBillData();
            outLibSetCost = false;
            Form.ckSetCost.IsChecked = false;
            SetPriceColumnReadOnly();
        }
        /// <summary>
        /// 设置单据类
        /// </summary>
        protected override void SetBillClass()
        {
            // The XML builder and the checker are created with the current vchtype. LoadBillData
            // uses FBillXml through SetBackDetailData, and FormatBillXml uses it too, so both
            // depend on it being set here first.
            base.SetBillClass();
            FBillXml = new BillOutLibXml(FBills.vchtype);
            FBillChecker = new BillOutLibChecker(FBills, this.Form);
        }

        protected override void SetControlRelation()
        {
            // Points the base class's shared control fields at this form's controls. Handlers here
            // read billDateEdit.Text for selector and picker parameters, so these assignments must
            // be in place before those handlers run.
            base.SetControlRelation();
            this.billNumberEdit = Form.edtBillNumber;
            this.billDateEdit = Form.edtBillDate;
            this.imageAudit = Form.imgAudit;
            this.imageBillMark = Form.imgBillMark;
            this.lbAuditor = Form.lbAuditor;
            this.lbPrintCount = Form.lbPrintCount;
            this.ckShowPopTip = Form.ckbShowPopTip;
        }

        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // Save is allowed while entering a new bill, or while modifying a bill in one of the
            // states Modified, UnAudited or HaveAudited.
            Form.btnSave.MainBtnEnable = (BillModifyState == TBillModifyState.msInputNew) || ((BillModifyState == TBillModifyState.msModify) && (!((BillState != TBillState.bsModified) && (BillState != TBillState.bsUnAudited)) || (BillState == TBillState.bsHaveAudited)));
            // The save menu item mirrors the save button. Both are narrowed again by the BillSave
            // permission further down.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Cancel is enabled exactly while a bill is being entered or modified. Several later
            // rules use a disabled Cancel as their test for "no edit in progress".
            Form.btnCancel.IsEnabled = (BillModifyState == TBillModifyState.msModify) || (BillModifyState == TBillModifyState.msInputNew);
            // Copy needs one of the listed states, browse mode and the Auditing detail permission.
            Form.btnCopyBill.IsEnabled = ExtendFuc.In(BillState, new TBillState[]{TBillState.bsHaveAudited, TBillState.bsUnAudited,
							   TBillState.bsChecked,TBillState.bsDeleted,TBillState.bsAccountBooks})
                               && (BillModifyState == TBillModifyState.msBrowser) && PowerDetail.Detail[FuncDetailPowers.Auditing];
            // The two branches apply different state tables for save-to-draft and modify,
            // depending on whether the bill type uses auditing.
            if (BillUseAuditing)
            {
                // This nested negation enables save-to-draft unless save is disabled and the state
                // is outside Modified, HaveAudited and Checked. An UnAudited bill always
                // qualifies.
                Form.meSaveToDraft.IsEnabled = !(!(Form.meSaveBill.IsEnabled) && (BillState != TBillState.bsModified) && (BillState != TBillState.bsHaveAudited) && (BillState != TBillState.bsChecked))
                    || (BillState == TBillState.bsUnAudited);
                // This is the first pass of the modify rule. An UnAudited bill needs the
                // draft-modify permission and a Modified bill needs BillModify. Any other state
                // starts disabled.
                Form.btnModify.IsEnabled = ((BillState == TBillState.bsUnAudited) && PowerDetail.Detail[FuncDetailPowers.DraftBillVchtype_Modify] ||
                    (BillState == TBillState.bsModified) && PowerDetail.Detail[FuncDetailPowers.BillModify]);
                // Modify requires the bill to be out of edit mode (Cancel disabled) and not
                // already in an end state.
                Form.btnModify.IsEnabled = !(Form.btnCancel.IsEnabled) && (Form.btnModify.IsEnabled) && !FBills.isEndState;
                // The third pass keeps modify on only in browse mode, and only for UnAudited or
                // Modified bills.
                Form.btnModify.IsEnabled = (Form.btnModify.IsEnabled) && ((BillState == TBillState.bsUnAudited) || (BillState == TBillState.bsModified)) && BillModifyState == TBillModifyState.msBrowser;
                if (this.BillState == TBillState.bsHaveAudited)
                {
                    // Once a bill is audited it cannot be modified after its period has closed.
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
                }
            }
            else
            {
                // Without auditing, save-to-draft is on for a Modified or HaveAudited bill, or
                // whenever save is enabled and the state is not Checked. For example, save
                // disabled with state UnAudited gives off.
                Form.meSaveToDraft.IsEnabled = !((!(Form.meSaveBill.IsEnabled) || (BillState == TBillState.bsChecked)) && (BillState != TBillState.bsModified))
                    || (BillState == TBillState.bsHaveAudited);
                // Without auditing, UnAudited and HaveAudited bills need the draft-modify
                // permission and a Modified bill needs BillModify.
                Form.btnModify.IsEnabled = (BillState == TBillState.bsUnAudited || BillState == TBillState.bsHaveAudited) && PowerDetail.Detail[FuncDetailPowers.DraftBillVchtype_Modify]
                    || (BillState == TBillState.bsModified && PowerDetail.Detail[FuncDetailPowers.BillModify]);
                // The second pass requires that no edit is in progress, that either modify
                // permission is held, and that the bill is not in an end state.
                Form.btnModify.IsEnabled = !(Form.btnCancel.IsEnabled) && (Form.btnModify.IsEnabled) && (PowerDetail.Detail[FuncDetailPowers.DraftBillVchtype_Modify] || PowerDetail.Detail[FuncDetailPowers.BillModify])
                    && !FBills.isEndState;
                // The last pass limits modify to browse mode and to HaveAudited or Modified bills.
                // An UnAudited bill therefore cannot be modified in this branch, even with the
                // permission.
                Form.btnModify.IsEnabled = (Form.btnModify.IsEnabled) && (BillState == TBillState.bsHaveAudited || BillState == TBillState.bsModified)
                    && BillModifyState == TBillModifyState.msBrowser;
                if (this.BillState == TBillState.bsHaveAudited)
                {
                    // As in the auditing branch, an audited bill whose period has closed loses
                    // modify.
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
                }
            }
            // The BillSave permission is applied last, so it overrides every state rule above.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.BillSave];
            // The save menu item is re-synced because the line above may have turned the button
            // off.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Delete requires that no edit is in progress, one of the listed states, and the
            // BillDelete permission.
            Form.btnDelete.IsEnabled = !(Form.btnCancel.IsEnabled) && (ExtendFuc.In(BillState,
                TBillState.bsUnAudited, TBillState.bsModified, TBillState.bsChecked, TBillState.bsHaveAudited, TBillState.bsAccountBooks)) && PowerDetail.Detail[FuncDetailPowers.BillDelete];
            // A template can be loaded in any mode except browse. DobtnLoadTemplateClick replaces
            // every grid row with the template lines.
            Form.meLoadTemplate.IsEnabled = !(BillModifyState == TBillModifyState.msBrowser);
            // Print needs the Print permission and a mode other than None or Invalid.
            Form.btnPrint.IsEnabled = (PowerDetail.Detail[FuncDetailPowers.Print]) && (BillModifyState != TBillModifyState.msNone && BillModifyState != TBillModifyState.msInvalid) && PowerDetail.Detail[FuncDetailPowers.Print];
            // The build button is enabled only for a HaveAudited bill in browse mode.
            Form.btnBuildBill.IsEnabled = (BillState == TBillState.bsHaveAudited) && BillModifyState == TBillModifyState.msBrowser && this.BillState == TBillState.bsHaveAudited;
            // Viewing the voucher needs the Voucher permission, browse mode, and one of the five
            // states listed.
            this.Form.meViewVoucher.IsEnabled = this.PowerDetail.Detail[FuncDetailPowers.Voucher] && BillModifyState == TBillModifyState.msBrowser
                            && ((BillState == TBillState.bsHaveAudited) || ((BillState == TBillState.bsFirstExamine))
                             || ((BillState == TBillState.bsReturnConfirmation)) || ((BillState == TBillState.bsSaveToDraft)) || ((BillState == TBillState.bsPosted)));
            // This only ever narrows the enabled state set by the base, and never enables the cost
            // check box by itself.
            this.Form.ckSetCost.IsEnabled = this.Form.ckSetCost.IsEnabled && this.PowerDetail.Detail[FuncDetailPowers.Specify_showSetCost];

            if (BillUseAuditing)
            {
                // With auditing, the audit button is shown and enabled, and its main part is gated
                // separately through MainBtnEnable. The last-year and rejected checks at the end
                // can still switch the whole button off.
                this.Form.btnAuditing.IsVisible = true;

                this.Form.btnAuditing.IsEnabled = true;
                // Audit is offered in browse mode for UnAudited or Checked bills outside an end
                // state, and the audit menu item follows the button.
                this.Form.btnAuditing.MainBtnEnable = (BillModifyState == TBillModifyState.msBrowser) && (BillState == TBillState.bsUnAudited ||
                    BillState == TBillState.bsChecked) && (!FBills.isEndState);
                this.Form.meAuditBill.IsEnabled = this.Form.btnAuditing.MainBtnEnable;
                // Un-audit applies to HaveAudited or Checked bills, and re-audit to UnAudited,
                // HaveAudited or Checked ones. Both need browse mode and no end state.
                this.Form.meUnAuditBill.IsEnabled = (BillModifyState == TBillModifyState.msBrowser) && (BillState == TBillState.bsHaveAudited || BillState == TBillState.bsChecked) && (!FBills.isEndState);

                this.Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.msBrowser && (BillState == TBillState.bsUnAudited
                    || BillState == TBillState.bsHaveAudited ||BillState == TBillState.bsChecked) && (!FBills.isEndState);
            }
            else
            {
                // Without auditing, the audit button is hidden, but its enabled state is still
                // narrowed at the end of this method.
                this.Form.btnAuditing.IsVisible = false;
            }
            
            // Bills from the last year are read-only for modify and audit. Rejected bills
            // additionally block the audit actions.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }
        protected override void IniSetControl()
        {
            // After the base setup, each header control is registered in FBills.BillTitles under
            // its title property, so code that works through BillTitles reaches these editors. The
            // sixteen user-defined editors follow the same pattern. SetBillTitle and
            // PackageCopyData walk the same sixteen editors.
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.billDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.billNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.bType].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.dType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.eType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.kType].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.sumemary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.oType].Controls = Form.edtOType;
            FBills.BillTitles[TBillTitleProperty.setCost].Controls = Form.ckSetCost;

            //用户定义
            FBills.BillTitles[TBillTitleProperty.userDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.userDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.userDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.userDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.userDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.userDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.userDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.userDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.userDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.userDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.userDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.userDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.userDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.userDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.userDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.userDefined16].Controls = Form.edtUserDefined16;

        }
        protected override void SetImageButton()
        {
            // The top image-button panel goes into the user-defined panel when one exists, and
            // into hbImgBtn1 otherwise.
            base.SetImageButton();
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);

        }

        protected override void SetBillTitle()
        {
            // Once the base has set its titles, the labels of the sixteen user-defined editors are
            // taken from the display names in BillTitles.
            base.SetBillTitle();
            //用户定义
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.userDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.userDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.userDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.userDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.userDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.userDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.userDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.userDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.userDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.userDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.userDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.userDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.userDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.userDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.userDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.userDefined16].displayName;
        }
        #region 网格弹出菜单显示
        /// <summary>
        /// Builds the grid's context menu without calling the base. Each item's Tag is a
        /// TBillPopupItem, which is how DoMainGridPopopMenuLoaded finds the item again to show,
        /// hide or disable it. BeginGroup starts a new group at the goods, insert, fill, stock and
        /// cost-calculate items.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem item = new MenuItem();//存货
            item.Text = "存货";
            item.Tag = TBillPopupItem.ptype;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();//存货图片
            item.Text = "存货图片";
            item.Tag = TBillPopupItem.ptypePic;
            item.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();//序列号
            item.Text = "序列号";
            item.Tag = TBillPopupItem.SerialNO;
            item.Click += new EventHandler(DobtnSerialNoClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();//前插一行
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.addRowUp;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();//后插一行
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.addRowDown;
            item.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();//删除一行
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.deleteRow;
            item.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();//整列填充
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.fillWhole;
            item.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();//空白填充
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.fillBlank;
            item.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();//整列清空
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.clearRow;
            item.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();//当前库存
            item.Text = "当前库存";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.goodsStock;
            item.Click += new EventHandler(DoCurrGoodsStockMenuClick);
            e.PopupMenu.Items.Add(item);
            // Whether this item is usable is decided each time the menu opens, in
            // DoMainGridPopopMenuLoaded, from the edit mode, the set-cost box and a detail
            // permission.
            item = new MenuItem();//成本计算并导入
            item.Text = "成本计算并导入";
            item.Tag = TBillPopupItem.CostCalculate;
            item.Click += new EventHandler(this.DoCostCalculate);
            item.BeginGroup = true;
            e.PopupMenu.Items.Add(item);
        }
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // The base adjusts the menu first. This loop then overrides visibility and enablement
            // for the tagged items it handles, and items with other tags or no tag keep the base
            // settings.
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        #region 基础模块方法实现 仅由指定弹出菜单车型使用
                        case TBillPopupItem.addRowUp:
                        case TBillPopupItem.addRowDown:
                        case TBillPopupItem.deleteRow:
                            // Row insert and row delete are blocked while browsing.
                            item.IsEnabled = !(BillModifyState == TBillModifyState.msBrowser);
                            break;
                        case TBillPopupItem.fillWhole:
                        case TBillPopupItem.fillBlank:
                        case TBillPopupItem.clearRow:
                            // Fill items start visible and enabled. They are then hidden while
                            // browsing, or when the focused column is read-only, basic, or a
                            // hide-fill column.
                            item.IsVisible = true;
                            item.IsEnabled = true;
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.msBrowser || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                item.IsVisible = false;
                                item.IsEnabled = false;
                            }
                            //当列是单价或者金额时。
                            if (Form.MainGrid.FocusedColumn.DataField == FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName
                                || Form.MainGrid.FocusedColumn.DataField == FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName)
                            {
                                //checkbox没有选中那就不填充单价
                                if ((BillModifyState != TBillModifyState.msBrowser) && Form.ckSetCost.IsChecked && string.IsNullOrEmpty(Form.MainGrid.FocusedColumn.ReplaceText))
                                {
                                    // For price and total, this replaces the earlier decision.
                                    // Fill is shown only while editing with set-cost checked and
                                    // no ReplaceText, which is the condition under which
                                    // SetPriceColumnReadOnly makes these columns editable.
                                    item.IsVisible = true;
                                    item.IsEnabled = true;
                                }
                                else
                                {
                                    item.IsVisible = false;
                                    item.IsEnabled = false;
                                }
                            }
                            break;
                        case TBillPopupItem.CostCalculate:
                            item.IsVisible = true;
                            // Cost calculate is offered only while editing, when cost is not set
                            // manually, and when the user has the set-cost permission. The two
                            // ways of pricing are mutually exclusive.
                            item.IsEnabled = BillModifyState != TBillModifyState.msBrowser && !Form.ckSetCost.IsChecked && CheckDetailLimit(FuncDetailPowers.Specify_showSetCost);
                            break;
                        #endregion
                    }
                }
            }
        }
        #endregion

        protected override void LoadBillData(IHashObject billData)
        {
            #region 处理主表
            base.LoadBillData(billData);
            // The header row is the first ndxData entry. Each id is blanked when its display name
            // is empty, so a dangling id is not shown as a selection.
            IHashObject hoNdx = (billData.GetValue<IList>("ndxData") as IList)[0] as HashObject;

            // Date and number are shown as stored. They are also kept in BillOldBillInfo further
            // down.
            Form.edtBillDate.Text = hoNdx.GetValue<string>("date");
            Form.edtBillNumber.Text = hoNdx.GetValue<string>("number");
            Form.edtBType.Value = string.IsNullOrEmpty(hoNdx.GetValue<string>("bfullname")) ? "" : hoNdx.GetValue<string>("btypeid");
            Form.edtBType.Text = hoNdx.GetValue<string>("bfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(hoNdx.GetValue<string>("efullname")) ? "" : hoNdx.GetValue<string>("etypeid");
            Form.edtEType.Text = hoNdx.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(hoNdx.GetValue<string>("dfullname")) ? "" : hoNdx.GetValue<string>("projectid");
            Form.edtDType.Text = hoNdx.GetValue<string>("dfullname");
            Form.edtKType.Value = string.IsNullOrEmpty(hoNdx.GetValue<string>("kfullname")) ? "" : hoNdx.GetValue<string>("ktypeid");
            Form.edtKType.Text = hoNdx.GetValue<string>("kfullname");
            Form.edtSummary.Text = hoNdx.GetValue<string>("summary");
            LoadUserDefineData(hoNdx);
            // The execution type follows the same rule as the ids above: its id is blanked when
            // ofullname is empty.
            Form.edtOType.Value = string.IsNullOrEmpty(hoNdx.GetValue<string>("ofullname")) ? "" : hoNdx.GetValue<string>("otypeid");
            Form.edtOType.Text = hoNdx.GetValue<string>("ofullname");
            // The tag holds the execution type's difatype, or "0" when no execution type is set.
            // DisposeBillData reads it back as an int.
            Form.edtOType.Tag = string.IsNullOrEmpty(hoNdx.GetValue<string>("ofullname")) ? "0" : hoNdx.GetValue<string>("difatype");

            // inputno is held on FBills so that DisposeBillData can send it back for bills whose
            // state is not InputNew, None or Modified.
            FBills.inputno = hoNdx.GetValue<string>("inputno");//功能说明【发货出库才有用】
            // The source link is restored here, and DisposeBillData writes BillSourceInfo into
            // sourcevchtype and sourcevchcode, so a resave keeps the link.
            BillSourceInfo.bsiVchtype = hoNdx.GetValue<int>("sourcevchtype");
            BillSourceInfo.bsiVchCode = hoNdx.GetValue<int>("sourcevchcode");
            // BillOldBillInfo records the bill as loaded. Its timestamp is what FormatBillXml
            // sends for every state other than Modified.
            BillOldBillInfo.obDate = hoNdx.GetValue<string>("date");
            BillOldBillInfo.obNumber = hoNdx.GetValue<string>("number");
            BillOldBillInfo.obInputName = hoNdx.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = hoNdx.GetValue<int>("timestamp");
            AuditLeveal = hoNdx.GetValue<int>("auditleveal");
            // appoint == 1 marks a bill whose cost prices were set by hand. Both the check box and
            // the flag are restored from it.
            Form.ckSetCost.IsChecked = hoNdx.GetValue<int>("appoint") == 1;
            outLibSetCost = Form.ckSetCost.IsChecked;

            // The bill state is rebuilt from the draft value before the details load. The same
            // draft value is handed to AfterLoadBill at the end.
            ReSetBillState(hoNdx.GetValue<int>("draft"));
            #endregion
            #region 处理明细表
            // SetBackDetailData receives IL, and the same list object is then refreshed into the
            // grid. Any change SetBackDetailData makes to it is what the grid shows.
            IList IL = billData.GetValue<IList>("details");
            // Detail rows are converted back to grid form before the refresh. Serial numbers are
            // loaded after the rows exist, so they can attach to them.
            FBillXml.SetBackDetailData(IL);
            Form.MainGrid.Refresh(IL);
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true);

            // Units are re-resolved after loading, then price editability is applied from the
            // restored check box.
            RefreshGridData();
            SetPriceColumnReadOnly();

            #endregion
            // AfterLoadBill runs once the grid, serials and column editability are all in place.
            AfterLoadBill(hoNdx.GetValue<int>("draft"));
        }
        private void RefreshGridData()
        {
            // Called from LoadBillData. Rows are visited by index up to RecordCount, and each row
            // that names goods is written back to the same position after ResetUnit.
            for (int n = 0; n < Form.MainGrid.RecordCount; ++n)
            {
                IHashObject row = Form.MainGrid.GetRowData(n);
                // Blank rows with no goods are skipped.
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName)))
                    continue;
                ResetUnit(Form.MainGrid,row);
                Form.MainGrid.ModifyRowData(n, row, true);
            }
        }

        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            // The base formats first. The builder then gets the current BillState and a timestamp
            // before FormatAllXml produces the output, together with the serial records from
            // LoadBillSerialInfo.
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            // A bill being modified sends timestamp 0. Any other state sends the loaded timestamp,
            // which the server can use as a concurrency check.
            if (BillState != TBillState.bsModified)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            // The serial records are built from the same ABillData that is being formatted.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            // Builds one TBillSerialInfo per serial number in FBillSerialNo, keyed by each
            // detail's serialguid. A detail without a guid, without serial management, or without
            // an entry in FBillSerialNo adds nothing.
            List<TBillSerialInfo> list = base.LoadBillSerialInfo(billData);
            //问题原因：不加会造成，销售换单的序列号变量重加。
            list.Clear();
            foreach (BillDetail itm in billData.Details)
            {
                if (string.IsNullOrEmpty(itm.serialguid))
                    continue;
                //产品未启用序列号管理
                if (itm.manageserialno == 0)
                {
                    continue;
                }

                List<TBillSerialNo> FBillSerialNoItem;
                if (FBillSerialNo.TryGetValue(itm.serialguid, out FBillSerialNoItem))
                {
                    for (int n = 0; n < FBillSerialNoItem.Count; n++)
                    {
                        TBillSerialNo BillSerialNoItem = FBillSerialNoItem[n];

                        TBillSerialInfo BillSerialInfoItem = new TBillSerialInfo();

                        // Each record takes the bill code, the form's vchtype, and the detail's
                        // line order, goods, warehouse, four custom ids, batch, production date
                        // and position.
                        BillSerialInfoItem.VchCode = billData.vchcode;
                        BillSerialInfoItem.VchType = FBills.vchtype;
                        BillSerialInfoItem.DlyOrder = itm.dlyorder;
                        BillSerialInfoItem.PtypeId = itm.ptypeid;
                        BillSerialInfoItem.KtypeId = itm.ktypeid;
                        BillSerialInfoItem.Custom1 = itm.ftypeid;
                        BillSerialInfoItem.Custom2 = itm.stypeid;
                        BillSerialInfoItem.Custom3 = itm.c3typeid;
                        BillSerialInfoItem.Custom4 = itm.c4typeid;
                        BillSerialInfoItem.BlockNo = itm.blockno;
                        BillSerialInfoItem.ProDate = itm.prodate;
                        BillSerialInfoItem.Position = itm.position;
                        // The serial text and its comment come from the stored serial entry. Every
                        // other field comes from the detail.
                        BillSerialInfoItem.SN = BillSerialNoItem.SerialNo;
                        BillSerialInfoItem.Comment = BillSerialNoItem.Comment;
                        // A positive quantity is an outgoing serial (−1). A zero or negative
                        // quantity counts as incoming (+1).
                        if (itm.qty > 0)
                            BillSerialInfoItem.InOut = -1;
                        else
                            BillSerialInfoItem.InOut = 1;

                        // Row number, used type and the three source fields are copied from the
                        // detail unchanged.
                        BillSerialInfoItem.RowNo = itm.rowNo;
                        BillSerialInfoItem.UsedType = itm.usedtype;

                        BillSerialInfoItem.SourceVchCode = itm.sourcevchcode;
                        BillSerialInfoItem.SourceVchType = itm.sourcevchtype;
                        BillSerialInfoItem.SourceDlyOrder = itm.sourcedlyorder;
                        list.Add(BillSerialInfoItem);
                    }
                }
            }
            return list;
        }
        protected override BillData DisposeBillData(BillData billData)
        {
            // The base builds billData from the form first. This override then fixes header fields
            // and walks each detail to normalise units, quantities, totals and price precision,
            // and it returns the same object.
            billData  = base.DisposeBillData( billData);
            // The accounting period is the calendar month of the bill date.
            billData.period = billData.billdate.Month;//会计期间
            // For InputNew, None and Modified, inputno is not set here, and billData keeps
            // whatever the base gave it.
            if (BillState != TBillState.bsInputNew && BillState != TBillState.bsNone && BillState != TBillState.bsModified)
                billData.inputno = FBills.inputno;//用于记录结算信息

            // The header total is SumTotal, while PackageCopyData puts SumTaxTotal into its copy
            // header.
            billData.total = this.SumTotal;
            // appoint mirrors the check box. LoadBillData restores the check box from this same
            // value.
            billData.appoint = (Form.ckSetCost.IsChecked) ? 1 : 0;
            billData.attach = 1;
            billData.sourcevchcode = BillSourceInfo.bsiVchCode;
            billData.sourcevchtype = BillSourceInfo.bsiVchtype;
            //执行单类型
            if (!Form.edtOType.Value.ToString().Equals(string.Empty))
            {
                // difatype is parsed from the Tag that LoadBillData or LoadCopyData set on
                // edtOType. A Tag of "0" gives 0.
                billData.difatype = AppUtils.ToInt32(Form.edtOType.Tag);
                billData.atypeid = Form.edtOType.Value.ToString();
            }

            // The first row that has a warehouse supplies head_kTypeId and head_kFullName.
            // isEmpty_Rows counts the rows still without one. Both feed the header fallback after
            // the loop.
            string head_kTypeId = "";
            string head_kFullName = "";
            int isEmpty_Rows = 0;
            bool b_KtypeId = BillFunction.CheckKtypeColExists(Form.MainGrid);//是否有仓库列
            // custom5 numbers the rows from 1 in grid order, so the saved order matches the order
            // of entry.
            int custom5 = 0;//自定义5既INK用作单据排序（录入、制单的序号与保存后的序号一致）
            foreach (BillDetail detail in billData.Details)
            {
                custom5++;
                detail.custom5 = custom5.ToString();
                // When the grid has no warehouse column, a row warehouse entered earlier is
                // dropped, and the header warehouse is used instead.
                detail.ktypeid = (!b_KtypeId && BillModifyState != TBillModifyState.msBrowser) ? "" : detail.ktypeid;//录入无仓库的清空
                // The grid prices are saved before the unit conversion below. gridprice,
                // griddiscountprice and gridtaxprice therefore keep the prices as entered in the
                // row's own unit.
                detail.gridprice = detail.price;//原币实际单价
                detail.griddiscountprice = detail.discountprice;//原币折实单价
                detail.gridtaxprice = detail.taxprice;//原币价税合计

                // Every detail takes the header customer. The warehouse falls back to the header
                // warehouse when the row has none.
                detail.btypeid = billData.btypeid;
                detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? billData.ktypeid : detail.ktypeid;
                detail.usedtype = 1;
                detail.groupId = 0;

                // A zero rate1 is treated as 1, which guards the division for unit 2 below.
                detail.unitrate1 = (detail.unitrate1 == 0.0) ? 1.0 : detail.unitrate1;
                if (BillState == TBillState.bsModified)
                {
                    // A modified bill resaves all rows as new, so line orders are reset.
                    detail.dlyorder = 0;
                }
                #region 计价单位
                if (detail.unit == 2)
                {
                    // Prices are converted to the base unit. For example, a unit-2 price of 24
                    // with rate1 12 gives 2. A cost that comes out at or near zero keeps the value
                    // the row had.
                    detail.qty = Func.ToQty(detail.qty) * detail.unitrate1;
                    detail.price = detail.price / detail.unitrate1;
                    detail.discountprice = detail.discountprice / detail.unitrate1;
                    detail.taxprice = detail.taxprice / detail.unitrate1;
                    double cost = detail.costprice / detail.unitrate1;
                    if (cost > 0.00001)
                        detail.costprice = cost;
                }
                else if (detail.unit == 3)
                {
                    // This branch does not guard unitrate2 against zero.
                    detail.qty = Func.ToQty(detail.qty) * detail.unitrate2;
                    // Prices are divided by unitrate2 in the same way as for unit 2. For example,
                    // 500 with rate 100 gives 5. A cost at or near zero keeps the row's value.
                    detail.price = detail.price / detail.unitrate2;
                    detail.discountprice = detail.discountprice / detail.unitrate2;
                    detail.taxprice = detail.taxprice / detail.unitrate2;
                    double cost = detail.costprice / detail.unitrate2;
                    if (cost > 0.00001)
                        detail.costprice = cost;
                }
                #endregion
                // After the header fallback above, a row counts as empty only when the header
                // warehouse is empty too.
                if (detail.ktypeid.Equals(string.Empty))
                    isEmpty_Rows++;
                else if (head_kTypeId.Equals(string.Empty))
                {
                    head_kTypeId = detail.ktypeid;
                    head_kFullName = detail.kfullname;
                }

                // The saved qty is always the base quantity, which overrides the conversion above.
                // Totals are kept untaxed and undiscounted: discount 1, tax 0, and tax_total =
                // total.
                detail.qty = Func.ToQty(detail.baseqty);
                // The auxiliary quantities and toqty are rounded with ToQty.
                detail.fzqty = Func.ToQty(detail.fzqty);
                detail.fzqty2 = Func.ToQty(detail.fzqty2);
                detail.toqty = Func.ToQty(detail.toqty);
                //受影响的金额
                detail.total = Func.ToTotal(detail.total);
                detail.discount = 1.0;
                detail.discounttotal = detail.total;
                detail.tax = 0.0;
                detail.taxtotal = 0.0;
                detail.tax_total = detail.total;
                detail.costtotal = Func.ToTotal(detail.costtotal);
                detail.invoicetotal = Func.ToTotal(detail.invoicetotal);
                detail.vchtotal = Func.ToTotal(detail.vchtotal);
                detail.gatheringtotal = Func.ToTotal(detail.gatheringtotal);
                // The numeric free-form fields 14 to 16 are normalised through ToNumFreeDom.
                detail.freedom14 = Func.ToNumFreeDom(detail.freedom14);
                detail.freedom15 = Func.ToNumFreeDom(detail.freedom15);
                detail.freedom16 = Func.ToNumFreeDom(detail.freedom16);
                //根据配置重新保证数据的小数位数
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    // For bill types in DynamicPriceBitVchtypes the price is rounded with
                    // ToTaxPrice, and otherwise with ToPrice. In both cases discountprice and
                    // taxprice are set to the rounded price, which agrees with discount 1 and tax
                    // 0 above.
                    detail.price = Func.ToTaxPrice(detail.price);
                    detail.discountprice = detail.price;
                    detail.taxprice = detail.price;
                }
                else
                {
                    detail.price = Func.ToPrice(detail.price);
                    detail.discountprice = detail.price;
                    detail.taxprice = detail.price;
                }
            }
            //当表头没有仓库ID时,存在明细表已选填(表头填写在未下达单据状态(未录入)后,明细行再录入)
            if ((billData.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(Form.edtKType.Text)) && isEmpty_Rows == 0 && !string.IsNullOrEmpty(head_kTypeId))//当明细都有仓库时-->表头取第一行仓库
            {
                Form.edtKType.Value = head_kTypeId;
                Form.edtKType.Text = head_kFullName;
                billData.ktypeid = head_kTypeId;
            }
            return billData;
        }



        #region 出库单特有方法
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // The warehouse selector gets the selected row's goods id, or an empty string when no
            // row is selected.
            base.DoMainGridKtypeSelectorColumnInit(sender, e);
            SelectorColumn column = sender as SelectorColumn;
            IHashObject data = Form.MainGrid.SelectedRowData;
            column.SelectorPageParams["PTypeID"] = (data==null?string.Empty:data.GetValue<string>("ptypeid"));
        }
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            // A bill-specific selector handles goods selection for this column.
            BillOutLibGridSelector selector = new BillOutLibGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, Form);
            selector.DoPtypColumnSelected(sender);
        }
        #region 处理存货选择器弹出事件
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            // Refreshes the goods selector's parameters each time its button is clicked. Columns
            // other than the goods code and name get only the None option.
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject row = Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                // An empty row allows fuzzy matching and conversion when nothing is found. A row
                // that already holds goods gets only the plain option.
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] =  new List<BaseSelectOption>() { BaseSelectOption.WhenNoFindConvert, BaseSelectOption.None, BaseSelectOption.LikeRelive};
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>(){BaseSelectOption.None};
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.ModifyEmployee);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.QueryBill);
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.None };
            // Both billDate and billdate are set to the same date text, along with vchtype and
            // realvchtype.
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The row warehouse is passed only when a warehouse column exists and the row has a
            // value. Otherwise the header warehouse is used.
            column.SelectorPageParams["ktypeid"] = (BillFunction.CheckKtypeColExists(Form.MainGrid) && row != null && !string.IsNullOrEmpty(row.GetValue<string>("ktypeid")))?
                row.GetValue<string>("ktypeid"):Form.edtKType.Value;
            column.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            // filterStr carries the typed text only when the user changed it. Otherwise the
            // selector gets an empty filter.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }
        #endregion

        #region 重写基类的方法

        /// <summary>
        /// 过滤单元格可以修改
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // The base check runs first. ColumnCanModify then decides, and a false result cancels
            // the edit.
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string dataField = e.Column.DataField;
            IHashObject hoRow = (IHashObject)e.RowData;
            //没选择存货时，其它单元格不能修改！
            if (!ColumnCanModify(e.Column, e.RowIndex, hoRow))
                e.Cancel = true;
        }
        /// <summary>
        /// 修改Grid单元格是否允许修改
        /// </summary>
        /// <param name="column">当前列</param>
        /// <param name="rowIndex">当前行索引</param>
        /// <param name="data">当前行</param>
        /// <returns>是否允许修改</returns>
        public override bool ColumnCanModify(Galbenia.Windows.Controls.Column column, int rowIndex, IHashObject data)
        {
            // The rules apply in order: the base verdict, the goods-first rule, the two
            // auxiliary-quantity checks, and then a chain where the first matching column decides.
            // A column that matches none of them is editable.
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            else
            {
                string dataField = column.DataField;
                // Until goods are chosen, only the goods and warehouse columns can be edited.
                if (dataField != "pusercode" && dataField != "pfullname" && dataField != "kusercode" && dataField != "kfullname")
                {
                    //没选择存货时，其它单元格不能修改！
                    if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                        return false;
                }
                // Each auxiliary quantity column is editable only when the matching BillFunction
                // check allows it for this row.
                if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.qty_fz].szDataBaseName))
                {
                    if (!ClientCommonLibrary.Bills.Common.BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                        return false;
                }
                if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.qty_fz2].szDataBaseName))
                {
                    if (!ClientCommonLibrary.Bills.Common.BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                        return false;
                }
                // Batch, production date and the custom dimensions are editable only when the
                // goods manage them.
                if (((dataField.Equals(FBills.BillMainFields[TBillColumnNumField.ptblockno].szDataBaseName)) ||
                    (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName)))
                    && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.manageblockno].szDataBaseName, 0) == 0)
                    return false;
                else if (dataField.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.managecustom1].szDataBaseName, 0) == 0)
                    return false;
                else if (dataField.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.managecustom2].szDataBaseName, 0) == 0)
                    return false;
                else if (dataField.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.managecustom3].szDataBaseName, 0) == 0)
                    return false;
                else if (dataField.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.managecustom4].szDataBaseName, 0) == 0)
                    return false;
                else if ((dataField.Equals(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName)) ||
                    (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName)))
                    return Form.ckSetCost.IsChecked;
                else
                    return true;
            }
        }


        internal void DoSetCostClick(object sender, System.EventArgs e)
        {
            // Toggling set-cost re-applies price and total editability at once and refreshes the
            // grid.
            SetPriceColumnReadOnly();
        }

        private void SetPriceColumnReadOnly()
        {
            // Price and total are handled the same way. For example, with set-cost checked and no
            // ReplaceText, price becomes editable. When the box is unchecked, price returns to
            // BillMainFields[price].readOnly.
            Column columnPrice = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName);
            // A column with ReplaceText keeps its read-only state. Without set-cost mode, a column
            // falls back to its configured read-only flag.
            if (string.IsNullOrEmpty(columnPrice.ReplaceText))
            {
                if (Form.ckSetCost.IsChecked)
                    columnPrice.IsReadOnly = false;
                else
                    columnPrice.IsReadOnly = FBills.BillMainFields[TBillColumnNumField.price].readOnly;
            }
            Column columnTotal = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName);
            if (string.IsNullOrEmpty(columnTotal.ReplaceText))
            {
                if (Form.ckSetCost.IsChecked)
                    columnTotal.IsReadOnly = false;
                else
                    columnTotal.IsReadOnly = FBills.BillMainFields[TBillColumnNumField.total].readOnly;
            }
            //设置是否可编辑后，重刷数据
            RefreshGridData(Form.MainGrid);
        }

        #endregion

        #endregion
        #region 网格方法
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // The base runs before this clearing logic. Only the goods, warehouse and two
            // custom-dimension columns react, and other columns are left as they are.
            base.DoSelectionColumnChange(sender, e);
            // After a selector pick, the clearing logic below runs once and is then skipped.
            if (isSelector)
            {
                // The flag is consumed here, so the next column change is handled normally.
                isSelector = false;
            }
            else
            {
                SelectorColumn column = sender as SelectorColumn;
                XWGrid grid = column.OwningGrid as XWGrid;
                IHashObject row;
                switch (column.DataField)
                {
                    case "pusercode":
                    case "pfullname":
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                        {
                            // Clearing the goods text on a row that held goods deletes the whole
                            // row.
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                                grid.ModifySelectedRowData(null);//删除当前行
                        }
                        break;
                    case "kusercode":
                    case "kfullname":
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                row = grid.SelectedRowData;
                                row["ktypeid"] = "";
                                row["kusercode"] = "";
                                row["kfullname"] = "";
                                // Clearing the warehouse wipes its fields, and the row is dropped
                                // if it also has no goods.
                                if (!string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                                    grid.ModifySelectedRowData(row);//修改当前行
                                else
                                    grid.ModifySelectedRowData(null);//删除当前行
                            }
                        }
                        break;
                    // Clearing custom dimension 1 or 2 blanks its id and name but keeps the row,
                    // unlike clearing the goods.
                    case "ct1fullname":
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                row = grid.SelectedRowData;
                                row["ftypeid"] = "";
                                row["ct1fullname"] = "";
                                grid.ModifySelectedRowData(row);//修改当前行
                            }
                        }
                        break;
                    case "ct2fullname":
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                row = grid.SelectedRowData;
                                row["stypeid"] = "";
                                row["ct2fullname"] = "";
                                grid.ModifySelectedRowData(row);//修改当前行
                            }
                        }
                        break;
                }
            }
        }
        #endregion

        #region 按钮方法
        internal void DobtnLoadTemplateClick(object sender, System.EventArgs e)
        {
            // Opens the template picker. On selection, the grid is replaced with rows built from
            // each chosen template. Each template line gets a price lookup and a default warehouse
            // before it is appended and recalculated.
            CallTemplateAction action = new CallTemplateAction();

            IHashObject param = new HashObject();
            param["lMode"] = 0;
            // The template list is queried with type 140, not this bill's 141.
            param["VchType"] = 140;
            param["ModeNum"] = "";
            param["ModeNam"] = "";
            param["PTypeId"] = "";
            param["Comment"] = "";
            param["Custom3"] = 0;//所属部门
            action.PageParams = param;
            action.Form.Height = 500;
            action.Form.Width = 760;
            // The modal opens before OnSelected is attached. This relies on the selection arriving
            // later, asynchronously.
            action.Form.ShowModal();

            action.OnSelected += delegate(IHashObjectList resultList)
            {
                // The current rows are replaced by the template rows.
                Form.MainGrid.Clear();
                // Each selected template adds its lines. dNewQty is the requested count, and nID
                // is passed as the template key to GetTemplateList.
                foreach (IHashObject row in resultList)
                {
                    double d_NewQty = row.GetValue<double>("dNewQty");
                    double dQty = 0;
                    // Template lines are requested with the bill type, the date, the header
                    // warehouse, the count and the header customer.
                    IList IL= Service.GetTemplateList(FBills.vchtype, this.Form.edtBillDate.Text, this.Form.edtKType.Value.ToString(),d_NewQty, row.GetValue<int>("nID"), this.Form.edtBType.Value.ToString());
                    foreach (object obj in IL)
                    {
                        HashObject ho = obj as HashObject;
                        IHashObject newRow = new HashObject();

                        #region 有的计算併排计算【总】折扣折扣额等等
                        // The price lookup uses the header customer and warehouse and the line's
                        // goods. It uses no custom dimensions, no batch and no production date,
                        // with discount 1 and tax rate 0.
                        ClientCommonLibrary.Bills.Common.TBillPtypePriceParam Param = new ClientCommonLibrary.Bills.Common.TBillPtypePriceParam();
                        Param.VchType = FBills.vchtype;
                        Param.ProcName = FBills.BillPtypePriceProcName;
                        Param.BillDate = this.Form.edtBillDate.Text;
                        Param.BtypeId = this.Form.edtBType.Value.ToString();
                        Param.KtypeId = this.Form.edtKType.Value.ToString();
                        Param.PtypeId = ho.GetValue<string>("ptypeid");
                        Param.Custom1 = "";
                        Param.Custom2 = "";
                        Param.Custom3 = "";
                        Param.Custom4 = "";
                        Param.BlockNo = "";
                        Param.ProDate = "";
                        Param.Discount = 1;
                        Param.TaxRate = 0;
                        // The line quantity is the template quantity multiplied by the requested
                        // count. For example, 3 × 5 gives 15. Any value with magnitude over
                        // 100000000 is rejected.
                        Param.Qty = d_NewQty * ho.GetValue<double>("qty");
                        //生成模板时，检查所生成单的数量是否超大
                        UIUtils.CheckError((Math.Abs(Param.Qty) > 100000000d),"模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                        // The looked-up price is stored on the template line ho, not on the new
                        // row.
                        TBillPtypePriceInfo item = new CommonClient.Bills.BillSelector.DataBaseSelector().GetBillPtypePrice(FBills, Param);//取批发的价格
                        ho["price"] = item.Price;//取批发或者零配的价格
                        // dQty is the same product rounded through ToQty, and it becomes the row
                        // quantity below.
                        dQty = ClientCommonLibrary.Common.Func.ToQty(d_NewQty * ho.GetValue<double>("qty"));
                        // The check is repeated on the rounded quantity. The grid is cleared
                        // before the error so no partial template stays behind.
                        if (dQty < -100000000d || dQty > 100000000d)
                        {
                            Form.MainGrid.Clear();
                            //清除批发价格之后，光标不在第一行
                            Form.MainGrid.SelectedRowIndex=0;
                            UIUtils.CheckError(true,"模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                        }
                        #endregion
                        // The new row is assembled from the template line under grid field names.
                        // It takes units and rates, cost mode, spec, type and barcode, plus the
                        // management flags that ColumnCanModify uses to gate the batch and
                        // custom-dimension cells.
                        newRow["ptypeid"] = ho.GetValue<string>("ptypeid");
                        newRow[FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName] = ho.GetValue<string>("ktypeid").Trim();
                        newRow[FBills.BillMainFields[TBillColumnNumField.fzunit].szDataBaseName] = ho.GetValue<string>("unit");
                        newRow[FBills.BillMainFields[TBillColumnNumField.ptstore].szDataBaseName] = ho.GetValue<string>("unit");
                        newRow[FBills.BillMainFields[TBillColumnNumField.unitfzname].szDataBaseName] = ho.GetValue<string>("unitfz");
                        newRow[FBills.BillMainFields[TBillColumnNumField.pbunit].szDataBaseName] = ho.GetValue<string>("unit2");
                        newRow[FBills.BillMainFields[TBillColumnNumField.unit2name].szDataBaseName] = ho.GetValue<string>("unit3");
                        newRow[FBills.BillMainFields[TBillColumnNumField.unitrate1].szDataBaseName] = ho.GetValue<double>("unitrate1");
                        newRow[FBills.BillMainFields[TBillColumnNumField.unitrate2].szDataBaseName] = ho.GetValue<double>("unitrate2");
                        newRow[FBills.BillMainFields[TBillColumnNumField.costmode].szDataBaseName] = ho.GetValue<int>("costmode");
                        newRow[FBills.BillMainFields[TBillColumnNumField.pstandard].szDataBaseName] = ho.GetValue<string>("standard");
                        newRow[FBills.BillMainFields[TBillColumnNumField.ptype].szDataBaseName] = ho.GetValue<string>("type");
                        newRow[FBills.BillMainFields[TBillColumnNumField.barcode].szDataBaseName] = ho.GetValue<string>("barcode");
                        // Template rows always start in the base unit.
                        newRow[FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName] = 1;
                        newRow[FBills.BillMainFields[TBillColumnNumField.manageblockno].szDataBaseName] = ho.GetValue<int>("manageblockno");
                        newRow[FBills.BillMainFields[TBillColumnNumField.managecustom1].szDataBaseName] = ho.GetValue<int>("managecustom1");
                        newRow[FBills.BillMainFields[TBillColumnNumField.managecustom2].szDataBaseName] = ho.GetValue<int>("managecustom2");
                        newRow[FBills.BillMainFields[TBillColumnNumField.managecustom3].szDataBaseName] = ho.GetValue<int>("managecustom3");
                        newRow[FBills.BillMainFields[TBillColumnNumField.managecustom4].szDataBaseName] = ho.GetValue<int>("managecustom4");
                        newRow[FBills.BillMainFields[TBillColumnNumField.manageserialno].szDataBaseName] = ho.GetValue<int>("manageserialno");
                        // Each row gets a fresh guid, which serves as its serial-number key.
                        newRow[FBills.BillMainFields[TBillColumnNumField.ptserialno].szDataBaseName] = Guid.NewGuid().ToString();

                        newRow["pusercode"] = ho.GetValue<string>("usercode");
                        newRow["pfullname"] = ho.GetValue<string>("fullname");

                        // The row warehouse is resolved from the goods defaults and the header
                        // warehouse, rather than taken from the template.
                        newRow["ktypeid"] = GetAutoDefaultKtype("", ho.GetValue<string>("ptypeid"), this.Form.edtKType.Value.ToString(), "");
                        // The code and name of the chosen warehouse are read from local basic data
                        // by its id.
                        newRow["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", newRow.GetValue<string>("ktypeid"));
                        newRow["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", newRow.GetValue<string>("ktypeid"));

                        newRow["parea"] = ho.GetValue<string>("area");
                        newRow["pname"] = ho.GetValue<string>("pname");
                        newRow["pnamepy"] = ho.GetValue<string>("pnamepy");
                        newRow["psafedaycount"] = ho.GetValue<string>("safedaycount");//安全库存天数
                        newRow["pcomment"] = ho.GetValue<string>("pcomment");
                        newRow["punitother"] = ho.GetValue<string>("unitother");//其它单位
                        newRow["pbrandtypename"] = ho.GetValue<string>("pbrandtypename");
                        newRow["pcostmode"] = ho.GetValue<string>("pcostmode");
                        newRow[FBills.BillMainFields[TBillColumnNumField.retailprice].szDataBaseName] = ho.GetValue<decimal>("retailprice");
                        // The template cost price is put into the price column, which overwrites
                        // the lookup price set on ho.
                        newRow[FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName] = ho.GetValue<decimal>("costprice");

                        // The snapshot is taken before qty is set, so the qty-change calculation
                        // sees the old value and the new one.
                        IHashObject oldRowData = newRow.Clone();
                        // qty receives dQty only after the snapshot, and the row is then appended.
                        newRow[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = dQty;

                        Form.MainGrid.AppendRowData(newRow);
                        // The quantity-change calculation gets no event args and row -1, with the
                        // snapshot as its old data.
                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridQtyColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName),
                                                    null, -1, true, oldRowData);
                        // The formulas run twice, with both flags, on the selected row.
                        CalcGridFormula(Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, Form.MainGrid.SelectedRowIndex, true);
                        CalcGridFormula(Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, Form.MainGrid.SelectedRowIndex, false);
                    }
                }
                // RefreshBtypeOtherCode runs once, after every template line has been appended.
                RefreshBtypeOtherCode(this.billMainGrid);
            };
        }
        #endregion

        /// <summary>
        /// 选择序列号
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            // The base handles the call first. The batch picker then opens only while editing and
            // only for a row with batch-managed goods. The selection either fills the row or
            // spreads across several rows.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            if (BillModifyState == TBillModifyState.msBrowser)
                return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return;
            // The batch selector opens only for goods that have batch management.
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.manageblockno].szDataBaseName) == 0)
                return;

            // AOldRow moves down as rows are inserted, while selectRow stays on the row the user
            // started from. hasRefreshSelectRow records whether that row has already received a
            // batch.
            int AOldRow = ARow;//记住有效数据行。
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;
            //用表头默认仓库
            string ktypeid = Form.edtKType.Value.ToString();//默认值取表头
            // When a warehouse column exists, a non-empty row warehouse overrides the header
            // warehouse for the picker.
            bool b_KtypeId = BillFunction.CheckKtypeColExists(AGrid);//是否有仓库列
            if (b_KtypeId)//有录入仓库
                ktypeid = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? ktypeid : data.GetValue<string>("ktypeid");//取行仓库

            // The picker gets the retail out-lib style, the goods, the warehouse, the four custom
            // ids and the row's base quantity. btypeid is left empty.
            var infodata = new HashObject();
            infodata["style"] = TSelectPStyle.psRetailOutLib;
            infodata["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName);
            infodata["ktypeid"] = ktypeid;
            infodata["btypeid"] = "";//销售出库不用客户过滤
            infodata["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ct1type].szDataBaseName);
            infodata["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ct2type].szDataBaseName);
            infodata["custom3"] = data.GetValue<string>("c3typeid","");
            infodata["custom4"] = data.GetValue<string>("c4typeid","");
            infodata["pstypeid"] = "";
            infodata["isAuto"] = isAuto;
            infodata["qty"] = data.GetValue<double>("baseqty",0);
            //选择按出库单据选择的批次(严格匹配模式,有数量判断)  --非严格 自动按数量自动补出批次
            infodata["vchtype"] = FBills.realvchtype;
            infodata["billdate"] = this.billDateEdit.Text;
            StocksGoodsAction SelectStocksGoodsAction = new StocksGoodsAction();
            SelectStocksGoodsAction.PageParams = infodata;
            SelectStocksGoodsAction.Form.ShowModal();


            SelectStocksGoodsAction.OnSelected += delegate(HiddenField result)
            {
                // An empty result falls into the multi-batch branch with zero passes. It then only
                // moves focus and marks the bill modified.
                HashObjectList hoList = result.Value as HashObjectList;
                // A single picked batch fills the current row in place.
                if (hoList.Count == 1)
                {
                    // Warehouse and custom dimensions are copied only where the grid maps the
                    // column. Batch number and production date are copied in every case.
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = hoList[0].GetValue<string>("ktypeid");
                        data["kusercode"] = hoList[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = hoList[0].GetValue<string>("ktypeid_kfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct1type].szDataBaseName))
                    {
                        data["ftypeid"] = hoList[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = hoList[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct2type].szDataBaseName))
                    {
                        data["stypeid"] = hoList[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = hoList[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName))
                        data["c3typeid"] = hoList[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName))
                        data["c4typeid"] = hoList[0].GetValue<string>("c4typeid");                        
                    data[AGrid.CMVchNumbers[TBillColumnNumField.ptblockno].szDataBaseName] = hoList[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = hoList[0].GetValue<string>("prodate");
                    // The row is written back before the quantity change, so the recalculation
                    // starts from the new batch data.
                    AGrid.ModifyRowData(ARow, data, true);
                    // inputqty is applied only when it is non-zero. Below 0.00001 in magnitude,
                    // the row quantity stays as it was.
                    if (Math.Abs(hoList[0].GetValue<double>("inputqty")) > 0.00001)
                    {
                        // The clone holds the old base quantity. The change event gets the new and
                        // old values so that BillCalc can work out the affected amounts.
                        IHashObject OldData = data.Clone();//计算受影响的明细 旧值与数量
                        data[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = hoList[0].GetValue<double>("inputqty");

                        Column baseColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                        ColumnChangeEventArgs baseQty_ColArg = new ColumnChangeEventArgs(data, ARow, baseColumn, data.GetValue<double>(baseColumn.DataField), OldData.GetValue<double>(baseColumn.DataField));
                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(baseColumn, baseQty_ColArg, ARow, true, OldData);
                    }
                    if (Math.Abs(hoList[0].GetValue<double>("inputqty")) > 0.00001)
                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, AGrid.SelectedRowIndex, false);
                    // The formulas for batch and production date run whether or not a quantity
                    // came back.
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    // With several batches, each is matched against existing rows by goods,
                    // warehouse, custom dimensions, batch and date. A match has its quantity
                    // updated.
                    for (int i = 0; i < hoList.Count; i++)
                    {
                        bool b_Modify = false;
                        // RequestData is a copy of the clicked row for this batch. It is used only
                        // if the batch has to be inserted as a new row.
                        IHashObject RequestData = data.Clone();
                        // The copy used for inserted rows gets line order 0, vchcode 0 and a new
                        // serial guid, so it saves as a new line.
                        RequestData["dlyorder"] = 0;
                        IHashObject rowData = hoList[i];
                        // blockInfo gathers the batch's goods, warehouse and four custom ids for
                        // the row match below.
                        TBillBlockNoInfo blockInfo = new TBillBlockNoInfo();
                        blockInfo.PtypeId = rowData.GetValue<string>("ptypeid", "");
                        blockInfo.KtypeId = rowData.GetValue<string>("ktypeid", "");
                        blockInfo.UserDefined01 = rowData.GetValue<string>("ftypeid", "");
                        blockInfo.UserDefined02 = rowData.GetValue<string>("stypeid", "");
                        blockInfo.UserDefined03 = rowData.GetValue<string>("c3typeid", "");
                        blockInfo.UserDefined04 = rowData.GetValue<string>("c4typeid", "");
                        // Scans every grid row for one with the same goods, warehouse, custom ids,
                        // batch and production date. An empty production date in the row is
                        // compared as an empty string.
                        for (int n = 0; n <= AGrid.RecordCount - 1; ++n)
                        {
                            IHashObject Row = AGrid.GetRowData(n);
                            if (Row == null)//过滤空行
                                continue;
                            string ptype = Row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName, "");
                            string ktypeId = Row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ktypeid].szDataBaseName, "");
                            //出库单没有仓库列的情况要用表头仓库进行判断，防止串批次
                            if (string.IsNullOrEmpty(ktypeId))
                                ktypeId = this.Form.edtKType.Value.ToString();
                            string blockNo = Row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptblockno].szDataBaseName, "");
                            string proDate = Row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, "");
                            string ct1type = Row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ct1type].szDataBaseName, "");
                            string ct2type = Row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ct2type].szDataBaseName, "");
                            string c3type = Row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName, "");
                            string c4type = Row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName, "");
                            //判断同一行
                            if (blockInfo.PtypeId.Equals(ptype) && blockInfo.KtypeId.Equals(ktypeId)
                                && blockInfo.UserDefined01.Equals(ct1type)
                                && blockInfo.UserDefined02.Equals(ct2type)
                                && blockInfo.UserDefined03.Equals(c3type)
                                && blockInfo.UserDefined04.Equals(c4type)
                                && rowData.GetValue<string>("blockno").Equals(blockNo)
                                && rowData.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(proDate) ? "" : proDate))
                            {
                                // A matching row takes the batch's inputqty as its base quantity
                                // when that is nonzero, and is then recalculated against its old
                                // copy.
                                IHashObject oldRowData = Row.Clone();
                                if (Math.Abs(rowData.GetValue<double>("inputqty")) > 0.00001)//批次原主计量数量
                                    Row[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = rowData.GetValue<double>("inputqty");

                                AGrid.ModifyRowData(n, Row, true);
                                Column baseColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                ColumnChangeEventArgs baseQty_ColArg = new ColumnChangeEventArgs(Row, n, baseColumn, Row.GetValue<double>(baseColumn.DataField), oldRowData.GetValue<double>(baseColumn.DataField));
                                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(baseColumn, baseQty_ColArg, n, true, oldRowData);
                                //关于批次主数量 由于批次对应的转换率，与出库单的转换率可能不是一致的。
                                if (Math.Abs(rowData.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, n, false);

                                b_Modify = true;
                                // If the match is the row the user clicked, that row counts as
                                // used, so later unmatched batches are inserted instead of
                                // overwriting it.
                                if (n == selectRow)
                                {
                                    hasRefreshSelectRow = true;
                                }
                                // Only the first matching row is updated for each batch.
                                break;
                            }
                        }
                        //grid中找不到保存的blockNo信息(字典顺序排序后的关系)
                        if (!b_Modify)
                        {
                            // The first unmatched batch reuses the row the user clicked. Each
                            // later one is inserted below, at AOldRow + 1.
                            if (!hasRefreshSelectRow)
                            {
                                // The clicked row takes this batch's number and date, and, where
                                // the grid maps them, its warehouse and custom dimensions.
                                IHashObject Row = AGrid.GetRowData(selectRow);
                                Row[AGrid.CMVchNumbers[TBillColumnNumField.ptblockno].szDataBaseName] = rowData.GetValue<string>("blockno");
                                Row[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = rowData.GetValue<string>("prodate");

                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    Row["ktypeid"] = rowData.GetValue<string>("ktypeid");
                                    Row["kusercode"] = rowData.GetValue<string>("ktypeid_kusercode");
                                    Row["kfullname"] = rowData.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct1type].szDataBaseName))
                                {
                                    Row["ftypeid"] = rowData.GetValue<string>("ftypeid");
                                    Row["ct1fullname"] = rowData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct2type].szDataBaseName))
                                {
                                    Row["stypeid"] = rowData.GetValue<string>("stypeid");
                                    Row["ct2fullname"] = rowData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName))
                                    Row["c3typeid"] = rowData.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName))
                                    Row["c4typeid"] = rowData.GetValue<string>("c4typeid");
                                // The snapshot is taken after the dimensions change but before the
                                // quantity, so the change event compares only the old and new base
                                // quantity.
                                IHashObject oldRowData = Row.Clone();
                                if (Math.Abs(rowData.GetValue<double>("inputqty")) > 0.00001)//批次原主计量数量
                                    Row[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = rowData.GetValue<double>("inputqty");
                               
                                AGrid.ModifyRowData(selectRow, Row, true);
                                Column baseColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                ColumnChangeEventArgs baseQty_ColArg = new ColumnChangeEventArgs(Row, selectRow, baseColumn, Row.GetValue<double>(baseColumn.DataField), oldRowData.GetValue<double>(baseColumn.DataField));
                                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(baseColumn, baseQty_ColArg, selectRow, true, oldRowData);
                                //关于批次主数量 由于批次对应的转换率，与出库单的转换率可能不是一致的。
                                if (Math.Abs(rowData.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, selectRow, false);
                                // From here on, further unmatched batches go to new rows.
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                // The inserted copy takes the batch's warehouse and dimensions
                                // where the grid maps them, plus the batch number and date.
                                // vchcode 0 is also set on it.
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    RequestData["ktypeid"] = rowData.GetValue<string>("ktypeid");
                                    RequestData["kusercode"] = rowData.GetValue<string>("ktypeid_kusercode");
                                    RequestData["kfullname"] = rowData.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct1type].szDataBaseName))
                                {
                                    RequestData["ftypeid"] = rowData.GetValue<string>("ftypeid");
                                    RequestData["ct1fullname"] = rowData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct2type].szDataBaseName))
                                {
                                    RequestData["stypeid"] = rowData.GetValue<string>("stypeid");
                                    RequestData["ct2fullname"] = rowData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName))
                                    RequestData["c3typeid"] = rowData.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName))
                                    RequestData["c4typeid"] = rowData.GetValue<string>("c4typeid");

                                RequestData[AGrid.CMVchNumbers[TBillColumnNumField.ptblockno].szDataBaseName] = rowData.GetValue<string>("blockno");
                                RequestData[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = rowData.GetValue<string>("prodate");
                                RequestData[AGrid.CMVchNumbers[TBillColumnNumField.vchcode].szDataBaseName] = 0;
                                RequestData[AGrid.CMVchNumbers[TBillColumnNumField.ptserialno].szDataBaseName] = Guid.NewGuid().ToString();
                                AGrid.InsertForceRowData(AOldRow, RequestData);
                                // OldData is cloned before the quantity is set, which gives the
                                // old value for the change event.
                                IHashObject OldData = RequestData.Clone();//计算受影响的明细 旧值与数量
                                if (Math.Abs(rowData.GetValue<double>("inputqty")) > 0.00001)//批次原主计量数量
                                    RequestData[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = rowData.GetValue<double>("inputqty");

                                Column baseColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                ColumnChangeEventArgs baseQty_ColArg = new ColumnChangeEventArgs(RequestData, AOldRow + 1, baseColumn, RequestData.GetValue<double>(baseColumn.DataField), OldData.GetValue<double>(baseColumn.DataField));
                                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(baseColumn, baseQty_ColArg, AOldRow + 1, true, OldData);
                                //关于批次主数量 由于批次对应的转换率，与出库单的转换率可能不是一致的。
                                if (Math.Abs(rowData.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AOldRow + 1, false);
                                // This advances the insert point, so successive batches keep the
                                // order in which they were picked.
                                AOldRow = AOldRow + 1;
                            }
                        }
                    }
                }

                // When the caller asked for it and such a column exists, focus moves to the next
                // editable column after the batch columns.
                if (ASelectNextCol)
                {
                    Column column = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (column != null)
                        column.Focus();
                }
                // Any batch selection marks the bill as modified.
                BillModifyState = TBillModifyState.msModify;
            };
        }
        /// <summary>
        /// 选择按木桶选择
        /// </summary>
        public override void DoMainGridInNumberDblClick(object sender, EventArgs e)
        {
            // After the base, this opens a picker of source bills for the selected row while
            // editing. The chosen bill's code, type, line and number are stored in the row's four
            // inware fields.
            base.DoMainGridInNumberDblClick(sender, e);
            if (BillModifyState == TBillModifyState.msBrowser)
                return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // Only goods with a nonzero costmode can choose an inbound source bill.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))
                || (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.costmode].szDataBaseName, 0) == 0))
                return;

            bool b_Ktypeid = BillFunction.CheckKtypeColExists(Form.MainGrid);//是否有仓库列
            HashObject ho = new HashObject();
            ho["billDate"] = this.billDateEdit.Text;
            ho["vchtype"] = FBills.vchtype;
            // The current bill's own code is passed as well, together with the goods and the
            // warehouse.
            ho["vchcode"] = FBills.vchcode;
            ho["PTypeId"] = rowData.GetValue<string>("ptypeid");
            // The warehouse comes from the row when a warehouse column exists and the row has one,
            // and from the header otherwise.
            if (b_Ktypeid)  //有仓库列:物料仓库;无仓库列取表头
                ho["KTypeId"] = (string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid"))) ? this.Form.edtKType.Value.ToString() : rowData.GetValue<string>("ktypeid");
            else
                ho["KTypeId"] = this.Form.edtKType.Value.ToString();

            GetBookBillByStockNumberAction action = new GetBookBillByStockNumberAction();

            action.PageParams = ho;
            action.ShowQueryModal();
            action.OnSelected += delegate(HashObject result)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.billcodebyinware].szDataBaseName] = result.GetValue<int>("vchcode");
                rowData[FBills.BillMainFields[TBillColumnNumField.billtypebyinware].szDataBaseName] = result.GetValue<int>("vchtype");
                rowData[FBills.BillMainFields[TBillColumnNumField.billdelybyinware].szDataBaseName] = result.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.billnumberbyinware].szDataBaseName] = result.GetValue<string>("number");
                Form.MainGrid.ModifySelectedRowData(rowData);
            };
        }
        /// <summary>
        /// 基本单位双击画面切换到计价单位
        /// </summary>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            // Switching a row's unit opens a picker for the row's goods. The chosen unit is
            // applied through ChangeUnit only when it differs from the current one.
            base.DoMainGridBaseUnitDblClick(sender, e);

            if (BillModifyState == TBillModifyState.msBrowser)
                return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // oldData is cloned before anything changes, so ChangeUnit can compare the row with
            // its state before the switch.
            IHashObject oldData = (rowData == null) ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                return;
            string ptUnit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptstore].szDataBaseName, "");
            string ptUnit2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.pbunit].szDataBaseName, "");
            string ptUnit3 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.unit2name].szDataBaseName, "");
            // Switching needs a base unit plus at least one extra unit.
            if (ptUnit.Equals(string.Empty) || (ptUnit2.Equals(string.Empty) && ptUnit3.Equals(string.Empty)))
                return;
            // For bill types that allow zero quantity, a row with zero quantity cannot switch
            // units.
            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0.0)) < 0.0000001)
                return;
            HashObject ho = new HashObject();
            ho["ptypeid"] = rowData.GetValue<string>("ptypeid", "");

            SelectUnitAction action = new SelectUnitAction();
            action.PageParams = ho;
            action.Form.ShowModal();
            action.OnSelected += delegate(IHashObject result)
            {
                // A row or result without a unit counts as unit 1. For example, a row in unit 1
                // that picks unit 2 calls ChangeUnit with old unit 1 and new unit 2.
                int iOldUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName, 1);
                int iUnit = result.GetValue<int>("unit", 1);
                if (iOldUnit != iUnit)
                {
                    ChangeUnit(rowData, oldData, iOldUnit, iUnit, result);
                }
            };
        }
        /// <summary>
        /// 修改计量单位值
        /// </summary>
        /// <param name="rowData">更改的单元格数据</param>
        /// <param name="oldData">更改之前的数据</param>
        /// <param name="oldUnit">原来的计量单位</param>
        /// <param name="newUnit">新的计量单位</param>
        /// <param name="result">选中的计量单位数据</param>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // A near-zero quantity is snapped to an exact 0 before the unit recalculation, which
            // avoids stray residues.
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0.0)) < 0.0000001)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = 0;
            }

            // The new unit is set on the row before GridUnitColumnChange runs. That call receives
            // no event args and row -1, with the pre-switch copy as its old data.
            rowData["unit"] = newUnit;
            ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridUnitColumnChange(this.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName), null, -1, true, oldData);

            // AfterChangeUnit runs before the row is written back to the selected grid row.
            AfterChangeUnit(Form.MainGrid,rowData);
            Form.MainGrid.ModifySelectedRowData(rowData);
        }

        /// <summary>
        /// Builds parameters for a selector column on request through ColumnSelectorPageParams. The
        /// column's own parameter object is reused when it exists, so the changes stay on the
        /// column.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject requestData = Form.MainGrid.SelectedRowData;
            IHashObject pageParams = (column.SelectorPageParams != null) ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (requestData == null || string.IsNullOrEmpty(requestData.GetValue<string>("ptypeid")))
                    pageParams["SelectOption"]=new List<BaseSelectOption>() { BaseSelectOption.WhenNoFindConvert, BaseSelectOption.None, BaseSelectOption.LikeRelive};
                else
                    pageParams["SelectOption"] = new List<BaseSelectOption>(){BaseSelectOption.None};
                (pageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.ModifyEmployee);
                (pageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.QueryBill);
            }
            else
                pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.None };
            pageParams["vchtype"] = FBills.vchtype;
            // The row warehouse is used whenever the row has one, without the warehouse-column
            // check that DoMainGridPtypeColumnButtonClick applies.
            pageParams["ktypeid"] = (requestData != null && !string.IsNullOrEmpty(requestData.GetValue<string>("ktypeid"))) ?
                 requestData.GetValue<string>("ktypeid") : this.Form.edtKType.Value;
            pageParams["btypeid"] = Form.edtBType.Value;
            pageParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return pageParams;
        }
        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The vchtype and grid references are set before base.DoFormLoading, which uses them.
            FBills.vchtype = 141;
            // The grid, serial grid, serial buttons and previous/next menu items are handed to the
            // base fields before the base loading runs.
            billMainGrid = this.Form.MainGrid;
            MainSerialGrid = this.Form.SerialGrid;
            imgBtnMainSerialNo = this.Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = this.Form.imgBtnSerialNoAdd;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }


        #region 以下为价财分离中使用的方法
        /// <summary>
        /// 当前行是否为空行
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A missing row, or a row without a goods id, counts as empty.
            IHashObject drv = grid.GetRowData(nRow);
            return (drv == null || string.IsNullOrEmpty(drv.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName)));
        }
        /// <summary>
        /// 计算一行的金额
        /// </summary>
        /// <param name="nRow">行索引</param>
        /// <param name="column">变更的列</param>
        /// <param name="e">列变更参数</param>
        /// <param name="oldData">变更前的数据</param>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill types listed as no-calc go through the non-calculating row routine.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }
        /// <summary>
        /// 生成入库单
        /// </summary>
        internal void DopmiToFactStockInLibClick(object sender, System.EventArgs e)
        {
            // 46 is the bill type generated here. It is sent as the target dvchtype.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype,
                46, y=>
                {
                    // builData is the same object as the loaded data y. It gets the current bill
                    // as its source and 46 as dvchtype before generation.
                    IHashObject builData = y;
                    builData["sourcevchtype"] = FBills.vchtype;
                    builData["sourcevchcode"] = FBills.vchcode;
                    builData["dvchtype"] = 46;

                    IList il = y.GetValue<IList>("details");
                    bool hasData = false;
                    // The check needs a details list. One line with qty above 0 is enough to let
                    // generation proceed.
                    foreach (HashObject ho in il)
                    {
                        // Generation needs at least one detail with positive qty, otherwise it
                        // shows an error.
                        if (ho.GetValue<double>("qty") > 0)
                        {
                            hasData = true;
                            break;
                        }
                    }
                    UIUtils.CheckError(!hasData, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(46)));
                    // The build is handed to AllBuildBill only after the check above has passed.
                    BillInterFace billInterFace = new BillInterFace();
                    billInterFace.AllBuildBill(builData);
                });
        }

        /// <summary>
        /// 生成出库单
        /// </summary>
        internal void DopmiToFactStockOutLibClick(object sender, System.EventArgs e)
        {
            // 47 is the bill type generated here. It is sent as the target dvchtype.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype,
                 47, y =>
                 {
                     // Follows the same flow as the in-lib generation, with 47 as the target type
                     // in both the request and dvchtype.
                     IHashObject builData = y;
                     builData["sourcevchtype"] = FBills.vchtype;
                     builData["sourcevchcode"] = FBills.vchcode;
                     builData["dvchtype"] = 47;
                     IList il = y.GetValue<IList>("details");
                     bool hasData = false;
                     foreach (HashObject ho in il)
                     {
                         if (ho.GetValue<double>("qty")>0)
                         {
                             hasData = true;
                             break;
                         }
                     }
                     UIUtils.CheckError(!hasData, string.Format("没有可以生成{0}的明细数据。",GlobalStaticParams.GetBillName(47)));
                     BillInterFace billInterFace = new BillInterFace();
                     billInterFace.AllBuildBill(builData);
                 });
        }
        #endregion

        #region 单据更改方法

        /// <summary>
        /// 重载单据，从底表读数据，直接加载显示
        /// </summary>
        protected override void LoadCopyData(IHashObject param)
        {
            // After the base, the header and details come from a copy packed by PackageCopyData:
            // ndx for the header, details for the rows, and an optional serialno dictionary.
            base.LoadCopyData(param);
            IList details = param.GetValue<IList>("details");
            // Copy data with no details is ignored, so the current bill stays unchanged.
            if (details == null || details.Count == 0)
                return;
            var HoNdx = param.GetValue<IHashObject>("ndx");

            #region 处理主表
            // edtDType reads dtypeid here, the key PackageCopyData writes, while
            // LoadBillDataFromOther reads projectid.
            Form.edtBType.Value = HoNdx.GetValue<string>("btypeid");
            Form.edtBType.Text = HoNdx.GetValue<string>("bfullname");
            Form.edtEType.Value = HoNdx.GetValue<string>("etypeid");
            Form.edtEType.Text = HoNdx.GetValue<string>("efullname");
            Form.edtDType.Value = HoNdx.GetValue<string>("dtypeid");
            Form.edtDType.Text = HoNdx.GetValue<string>("dfullname");
            Form.edtKType.Value = HoNdx.GetValue<string>("ktypeid");
            Form.edtKType.Text = HoNdx.GetValue<string>("kfullname");
            Form.edtSummary.Text = HoNdx.GetValue<string>("summary");
            LoadUserDefineData(HoNdx);
            // The execution type is applied only when the copy carries otypeid. Otherwise the
            // editor keeps its current value.
            if (HoNdx.ContainsKey("otypeid"))
            {
                Form.edtOType.Value = HoNdx.GetValue<string>("otypeid");
                Form.edtOType.Text = HoNdx.GetValue<string>("ofullname");
                Form.edtOType.Tag = string.IsNullOrEmpty(HoNdx.GetValue<string>("ofullname")) ? "0" : HoNdx.GetValue<string>("difatype");
            }
            Form.ckSetCost.IsChecked = HoNdx.GetValue<bool>("setcost");
            // Editability is set before the rows load, so price and total follow the copied
            // set-cost flag.
            SetPriceColumnReadOnly();
            #endregion
            #region 处理明细
            int index = 0;
            Form.MainGrid.Clear();
            foreach (IHashObject row in details)
            {
                // Each copied row has blocknobit reset. When its delivery number is empty, it
                // takes the bill number instead.
                row[FBills.BillMainFields[TBillColumnNumField.blocknobit].szDataBaseName] = 0;
                if (row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.deliveryno].szDataBaseName).Equals(string.Empty))
                    row[FBills.BillMainFields[TBillColumnNumField.deliveryno].szDataBaseName] = row.GetValue<string>("number");

                //退货确认前订货数量的赋值,用原始订货数减去已出额
            double qty = row.GetValue<double>("qty");
            // Only the open quantity is carried over, and PackageCopyData leaves toqty as the grid
            // had it. For example, qty 8 with toqty 8 copies as 0.
            double returnQty = row.GetValue<double>("qty") - row.GetValue<double>("toqty");
            double price = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName);
            double discountPrice = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName);
            double taxPrice = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName);
                //明细行数量为0不用除没意义还会报错，反正计算公式统一重新计算，在此不做考虑。
                if (Math.Abs(qty) > 0.0)
                {
                    // Prices are rebuilt from the totals as in LoadBillDataFromOther. For example,
                    // total 50 on qty 5 gives 10, so an open quantity of 3 totals 30.
                    price = row.GetValue<double>("total") / qty;
                    discountPrice = row.GetValue<double>("discounttotal") / qty;
                    taxPrice = row.GetValue<double>("tax_total") / qty;
                }
                else
                {
                    price = 0;
                    discountPrice = 0;
                    taxPrice = 0;
                }


                // toqty becomes 0 while qty and baseqty both take the open quantity. Unlike
                // LoadBillDataFromOther, no price field is written back for any unit.
                row[FBills.BillMainFields[TBillColumnNumField.toqty].szDataBaseName] = 0;
                row[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = returnQty;
                row[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = returnQty;
                row[FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName] = Func.ToTotal(returnQty * price);
                row[FBills.BillMainFields[TBillColumnNumField.discountedtotal].szDataBaseName] = Func.ToTotal(returnQty * discountPrice);
                row[FBills.BillMainFields[TBillColumnNumField.discount].szDataBaseName] = Func.ToTotal(returnQty * taxPrice) - Func.ToTotal(returnQty * discountPrice);
                row[FBills.BillMainFields[TBillColumnNumField.taxedtotal].szDataBaseName] = Func.ToTotal(returnQty * taxPrice);
                
                // ResetUnit runs on each row before the row goes into the grid.
                ResetUnit(Form.MainGrid, row);
                index++;
                // index starts at 0 and is incremented before use, so grid row 0 is never
                // overwritten by ModifyRowData.
                if (index < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(index, row, true);
                else
                    Form.MainGrid.AppendRowData(row);
            }
            #endregion
            // When present, the serial dictionary from the copy replaces FBillSerialNo as a whole.
            // Otherwise the current one stays.
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }

        protected override IHashObject PackageCopyData(int vchtype)
        {
            // Packs the bill for copying. ndx holds the header under the keys LoadCopyData reads,
            // details holds the adjusted grid rows, and serialno holds a serial clone.
            IHashObject data = base.PackageCopyData(vchtype);
            IHashObject ndx = new HashObject();
            ndx["date"] = billDateEdit.Text;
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
            // difatype is the editor Tag as it stands. LoadCopyData restores it only when
            // ofullname is non-empty.
            ndx["difatype"] = Form.edtOType.Tag;
            // setcost is stored as a bool, matching the GetValue<bool> read in LoadCopyData.
            ndx["setcost"] = Form.ckSetCost.IsChecked;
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
            ndx["mtypeid"] = this.Form.edtMType.Value;
            ndx["mfullname"] = this.Form.edtMType.Text;
            // The copy header total is SumTaxTotal, and billtotal repeats it.
            ndx["total"] = SumTaxTotal;
            ndx["billtotal"] = ndx["total"];
            ndx["vchtype"] = FBills.vchtype;
            data["ndx"] = ndx;

            List <IHashObject> details = new List<IHashObject>();
            bool b_Ktypeid = BillFunction.CheckKtypeColExists(Form.MainGrid);//是否有仓库列
            // SaveData returns the grid rows. Each row is cloned, and every change below goes to
            // the clone.
            IList list = Form.MainGrid.SaveData();
            foreach (IHashObject row in list)
            {
                IHashObject newRow = row.Clone();
                // The entry under the empty key is removed from each copied row.
                newRow.Remove("");
                //出库单主数量重新计算。
                newRow["qty"] = ClientCommonLibrary.Common.Func.ToQty(newRow.GetValue<double>("baseqty"));
                //无仓库列时,拿表头仓库进行赋值。
                if (!b_Ktypeid)
                {
                    // Without a warehouse column, each copied row gets the header warehouse id and
                    // name.
                    newRow["ktypeid"] = Form.edtKType.Value;
                    newRow["kfullname"] = Form.edtKType.Text;
                }
                //出库单价散统一处理
                if (row.GetValue<int>("unit") == 2)
                {
                    // Prices are divided by the unit rate to get base-unit prices. For example, 24
                    // / rate1 12 = 2. A cost near zero keeps the original value.
                    newRow["price"] = Func.ToTaxPrice(row.GetValue<double>("price") / row.GetValue<double>("unitrate1"));
                    newRow["discountprice"] = Func.ToTaxPrice(row.GetValue<double>("discountprice") / row.GetValue<double>("unitrate1"));
                    newRow["taxprice"] = Func.ToTaxPrice(row.GetValue<double>("taxprice") / row.GetValue<double>("unitrate1"));
                    double cost = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("costprice") / row.GetValue<double>("unitrate1"));
                    if (cost > 0.00001)
                        newRow["costprice"] = cost;
                }
                else if (row.GetValue<int>("unit") == 3)
                {
                    // Unit-3 prices are divided by unitrate2 and rounded with ToTaxPrice. For
                    // example, 300 with rate 100 gives 3. A cost at or near zero leaves the cloned
                    // costprice.
                    newRow["price"] = Func.ToTaxPrice(row.GetValue<double>("price") / row.GetValue<double>("unitrate2"));
                    newRow["discountprice"] = Func.ToTaxPrice(row.GetValue<double>("discountprice") / row.GetValue<double>("unitrate2"));
                    newRow["taxprice"] = Func.ToTaxPrice(row.GetValue<double>("taxprice") / row.GetValue<double>("unitrate2"));
                    double cost = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("costprice") / row.GetValue<double>("unitrate2"));
                    if (cost > 0.00001)
                        newRow["costprice"] = cost;
                }

                //金额及其单位需要处理 既数据精度问题
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    // Prices are rounded again at the bill type's precision: ToTaxPrice for
                    // dynamic types, and ToPrice otherwise.
                    newRow["price"] = Func.ToTaxPrice(newRow.GetValue<double>("price"));
                    newRow["discountprice"] = Func.ToTaxPrice(newRow.GetValue<double>("discountprice"));
                    newRow["taxprice"] = Func.ToTaxPrice(newRow.GetValue<double>("taxprice"));
                }
                else
                {
                    newRow["price"] = Func.ToPrice(newRow.GetValue<double>("price"));
                    newRow["discountprice"] = Func.ToPrice(newRow.GetValue<double>("discountprice"));
                    newRow["taxprice"] = Func.ToPrice(newRow.GetValue<double>("taxprice"));
                }

                // Source links and line orders are cleared so the copy saves as an independent new
                // bill.
                newRow["sourcevchcode"] = 0;
                newRow["sourcevchtype"] = 0;
                newRow["sourcedlyorder"] = 0;
                newRow["dlyorder"] = 0;
                newRow["bomtype"] = "标准BOM";
                details.Add(newRow);
            }
            // Details and serials are stored beside ndx, under the keys LoadCopyData reads.
            data["details"] = details;
            //序列号单独处理
            data["serialno"] = GetSerialNoClone();
            return data;
        }
        #endregion
    }
}
