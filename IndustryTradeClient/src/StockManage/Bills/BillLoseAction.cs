/*
 * Runs the client-side form for the loss bill of vchtype 9. It loads the form layout, points the
 * base class's shared fields at this form's controls, and sets which buttons and grid menu items
 * are enabled from the bill's modify state, bill state, auditing setting and user rights. A bill
 * reaches the form by opening a saved bill (LoadBillData), by conversion from another bill when
 * the page opens with OpenBillAuto (LoadBillDataFromOther), or by copying (LoadCopyData). Each of
 * these fills the header editors from a header object and then writes the detail rows into
 * MainGrid. On save, FormatBillXml passes the bill through DisposeBillData to convert units and
 * fix totals, and builds serial-number records from FBillSerialNo, keyed by each row's serialguid.
 * Grid hooks limit which cells can be edited, clear dependent fields when a selector text is
 * emptied, and open batch, unit and source-bill selectors whose results are written back into
 * rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using IndustryTradeClient.StockManage.Bills.BillSelector;
using CommonClient.Bills.BillByStockNumberSelecor;
using IndustryTradeServer.StockManage.Bills.Proxy;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.StockManage;
using CommonClient.Selector;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// The generic arguments bind the base class to BillLoseForm and BillLoseServiceProxy, so every
    /// Form.xxx control and the Service.LoadBuildData call below are typed against those two
    /// classes. SelectorPageParams, IsRowEmpty and CalcOneRow are public so that code outside this
    /// action can call back into it, and GetBills is implemented explicitly for BillFillFuncs.
    /// </summary>
    public class BillLoseAction : BillParentAction<BillLoseForm, BillLoseServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Wraps a form that already exists instead of loading one from the layout file.
        /// </summary>
        public BillLoseAction(BillLoseForm form)
            : base(form)
        {
        }

        public BillLoseAction()
        {
        }

        protected override BillLoseForm CreateForm()
        {
            // The layout path is relative. The named controls this action uses (edtEType,
            // edtKType, MainGrid, SerialGrid, the sixteen edtUserDefined editors and the buttons
            // and menus) must all be defined in that layout, or the accesses below fail.
            return GamlReader.LoadForm<BillLoseForm>("StockManage/Bills/BillLose.gaml");
        }

        public override void Initialize()
        {
            // vchtype is set before base.Initialize so the base code works with the loss-bill
            // type. The title, the business-type selector parameters and, later, SetBillClass and
            // DisposeBillData all read this value.
            FBills.vchtype = 9;
            base.Initialize();

            // GetBillName turns the vchtype into the display name. The same name is copied to the
            // big title label on the next line.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);

            Form.LbTitle.Text = this.Form.Title;
            // The label tag is set to TLabelWordColor.None, so the title gets no state colouring.
            this.Form.LbTitle.Tag = TLabelWordColor.None;

            // The form starts in the Init modify state. SetButtonEnable keeps Print disabled while
            // the state is Init, and Save is off because the state is neither New nor Modified.
            this.BillModifyState = TBillModifyState.Init;

            // The business-type editor's selector receives the bill type, so the list it offers is
            // filtered for this vchtype.
            this.Form.edtOType.SelectorPageParams["vchtype"] = FBills.vchtype;
            // billDateEdit is the field SetControlRelation points at edtBillDate. The date is
            // copied as text at this moment, so a later change to the bill date does not update
            // this parameter.
            this.Form.edtOType.SelectorPageParams["billDate"] = this.billDateEdit.Text;
            // The business-type selector groups its list by goods type, old state and disabled
            // flag.
            this.Form.edtOType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.GroupByPtype, BaseSelectOption.GroupByOldState, BaseSelectOption.GroupByDisable };

            // Builds the shared interface menu into pmIntfBillMenu and attaches it to
            // btnIntfCommon.
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // 处理新增状态相关初始化
            ProcessBillOpenType();
            // 自动新增
            AutoBuildSelf();
            // 自动复制
            AutoCopySelf();
        }

        /// <summary>
        /// 清空表单数据
        /// </summary>
        protected override void ClearBillData()
        {
            // Nothing specific to the loss bill is cleared here; all clearing is left to the base
            // class.
            base.ClearBillData();
        }

        #region 自动处理代码(转单、自动复制、上下张)
        /// <summary>
        /// 联查自动新增方法
        /// </summary>
        private void AutoBuildSelf()
        {
            // The open type is switched to BrowseBill before loading, so this auto-build path runs
            // only once per open.
            if (FBills.openType == TBillOpenType.OpenBillAuto)
            {
                // Resetting openType first means a second call to AutoBuildSelf finds BrowseBill
                // and does nothing.
                FBills.openType = TBillOpenType.BrowseBill;
                // The delegate reads this.PageParams when it runs, not when it is created, so it
                // sees whatever PageParams holds at dispatch time.
                Action action = delegate
                {
                    //联查自动生成单据操作
                    LoadBillDataFromOther(this.PageParams);
                    // Serial data is optional: a missing "serialdata" key gives null. The true
                    // argument is passed the same way LoadBillData passes it.
                    LoadSerialInfo(this.PageParams.GetValue<IList>("serialdata", null), true);
                };

                // The load is queued on the dispatcher so that it runs after initialization has
                // finished, not inside it.
                Form.Dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// 向单据表格装载其他单据生成本单据时的相关数据,用于转单操作
        /// </summary>
        /// <param name="billData"></param>
        private void LoadBillDataFromOther(IHashObject data)
        {
            // The source bill's detail rows come from the "details" key of the page parameters.
            IList details = data.GetValue<IList>("details");
            // With no details nothing is loaded and the grid is not cleared.
            if (details == null) return;

            // j is the grid row index that the next detail is written to.
            int j = -1;

            // The grid is cleared only after details are found to exist. A conversion without
            // details leaves the current rows in place.
            this.Form.MainGrid.Clear();
            // This assumes "ndxData" holds at least one element; the first element supplies the
            // header.
            IHashObject ndxData = data.GetValue<IList>("ndxData")[0] as IHashObject;

            // 表头相关
            Form.edtEType.Value = ndxData.GetValue<string>("etypeid");
            // Unlike LoadBillData, conversion copies every id even when its display name is blank,
            // so an id with an empty name stays in the editor value.
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = ndxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");
            // The summary of the source bill is carried into the new bill's summary editor.
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");

            // The source vchcode and vchtype are kept so the saved bill can point back to the bill
            // it was converted from.
            BillSourceInfo.bsiVchCode = ndxData.GetValue<int>("vchcode");
            BillSourceInfo.bsiVchtype = ndxData.GetValue<int>("vchtype");

            // 处理自定义项
            LoadUserDefineData(ndxData);

            // details_data is reused for each element of details, cast with as HashObject.
            HashObject details_data;
            foreach (object detail in details)
            {
                details_data = detail as HashObject;
                // Values are stored under the database names that BillMainFields maps to each
                // column, so the source keys "baseunit", "dlyorder" and "vchcode" end up under
                // this bill's own field names.
                details_data[FBills.BillMainFields[TBillColumnNumField.baseunit].szDataBaseName] = details_data.GetValue<string>("baseunit");
                details_data[FBills.BillMainFields[TBillColumnNumField.dlyorder].szDataBaseName] = details_data.GetValue<int>("dlyorder");
                // The detail keeps the vchcode of its source line, next to the vchtype set on the
                // following line.
                details_data[FBills.BillMainFields[TBillColumnNumField.vchcode].szDataBaseName] = details_data.GetValue<int>("vchcode");
                // Every detail takes the header's source vchtype rather than a per-line value.
                details_data[FBills.BillMainFields[TBillColumnNumField.vchtype].szDataBaseName] = BillSourceInfo.bsiVchtype;
                // rdrd is reset to 0 on every converted row, the same as in LoadCopyData.
                details_data[FBills.BillMainFields[TBillColumnNumField.rdrd].szDataBaseName] = 0;
                // A row with an empty RoundID takes the source line's "number" value instead.
                if (details_data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.RoundID].szDataBaseName).Equals(string.Empty))
                    details_data[FBills.BillMainFields[TBillColumnNumField.RoundID].szDataBaseName] = details_data.GetValue<string>("number");

                // tempQty keeps the source line's full quantity, and it is the divisor for the
                // price recovery below.
                double tempQty = details_data.GetValue<double>("qty");
                // The remaining quantity is what the source bill has not yet had converted: qty
                // minus toqty. Example: qty 10, toqty 4 gives 6.
                double qty = details_data.GetValue<double>("qty") - details_data.GetValue<double>("toqty");
                double fzQty = qty;

                double total = details_data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName);
                double discounttotal = details_data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName);
                double tax_Total = details_data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName);
                // Unit prices are recovered by dividing the source totals by the original
                // quantity, not the remaining one, so a partly converted line keeps its price.
                // Example: total 100 over qty 10 gives a price of 10, and 6 remaining gives a
                // total of 60.
                if (Math.Abs(tempQty) > 0)
                {
                    total = details_data.GetValue<double>("total") / tempQty;
                    discounttotal = details_data.GetValue<double>("discounttotal") / tempQty;
                    tax_Total = details_data.GetValue<double>("tax_total") / tempQty;
                }
                else
                {
                    // With a zero source quantity the prices cannot be derived, so they are all
                    // set to 0 and the totals below become 0 too.
                    total = 0;
                    discounttotal = 0;
                    tax_Total = 0;
                }

                // ljcksl is reset to 0 for every converted row.
                details_data[FBills.BillMainFields[TBillColumnNumField.ljcksl].szDataBaseName] = 0;
                // qty and baseqty both take the remaining quantity. Example: qty 10 and toqty 4
                // put 6 into both columns.
                details_data[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = qty;
                details_data[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = qty;

                // The total is the remaining quantity times the recovered price, passed through
                // ToTotal. Example: 6 times 10 gives 60.
                details_data[FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName] = (qty * total).ToTotal();
                details_data[FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName] = (qty * discounttotal).ToTotal();
                // The tax column holds the difference between the rounded tax-inclusive total and
                // the rounded discounted total. Example: qty 6, tax price 11.7 and discounted
                // price 10 give 70.2 - 60 = 10.2.
                details_data[FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName] = (qty * tax_Total).ToTotal() - (qty * discounttotal).ToTotal();
                // The tax-inclusive total uses the same ToTotal product that was subtracted in the
                // line above.
                details_data[FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName] = (qty * tax_Total).ToTotal();

                // Only rows in unit 2 or 3 get their price columns overwritten with the derived
                // per-unit values; unit 1 rows keep the prices they came with.
                if (details_data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName).In(2, 3))
                {
                    // For units 2 and 3, the stored prices become the per-unit values recovered
                    // from the source totals.
                    details_data[FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName] = total;
                    details_data[FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName] = discounttotal;
                    details_data[FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName] = tax_Total;
                }

                // ResetUnit runs before the row is written, so the grid receives the row with its
                // unit fields already reset.
                ResetUnit(Form.MainGrid, details_data);

                // j starts at -1, so the first detail lands on row 0. Existing rows are
                // overwritten while they last and later details are appended.
                j++;
                // Example: if RowCount is 5, details 0 to 3 overwrite rows 0 to 3 and every later
                // detail is appended.
                if (j < this.Form.MainGrid.RowCount - 1)
                    this.Form.MainGrid.ModifyRowData(j, details_data, true);
                else
                    this.Form.MainGrid.AppendRowData(details_data);
            }
            // Free fields are reset once, after every detail has been written.
            ResetBillFreedomField();
        }

        #endregion 自动处理代码(转单、自动复制、上下张)

        /// <summary>
        /// 设置业务逻辑代码块(如填充规则、计算逻辑、显示逻辑等)
        /// </summary>
        protected override void SetBillClass()
        {
            // The base setup runs first, and then the loss-bill XML builder and checker replace
            // whatever it assigned.
            base.SetBillClass();
            // BillLoseXml is built for FBills.vchtype, so vchtype must already be set when this
            // runs. Initialize and DoFormLoading both set it to 9.
            this.FBillXml = new BillLoseXml(FBills.vchtype);
            // The checker receives both the bill state object and the form, so it can read header
            // editors and grid rows.
            this.FBillChecker = new BillLoseChecker(FBills, this.Form);
        }

        /// <summary>
        /// 设置绑定控件关系，主要是设置审核图片，红蓝冲图片(蓝字)，审核人，打印次数标签
        /// </summary>
        protected override void SetControlRelation()
        {
            // After the base call, the shared fields that base code reads are pointed at this
            // form's controls.
            base.SetControlRelation();
            this.billNumberEdit = this.Form.edtBillNumber;
            this.billDateEdit = this.Form.edtBillDate;
            this.imageAudit = this.Form.imgAudit;
            this.imageBillMark = this.Form.imgBillMark;
            this.lbAuditor = this.Form.lbAuditor;
            this.lbPrintCount = this.Form.lbPrintCount;
            // The pop-up tip check box is shared the same way, so the base code reads its state
            // from ckbShowPopTip.
            this.ckShowPopTip = this.Form.ckbShowPopTip;
        }

        /// <summary>
        /// 根据当前单据状态和用户权限设置各按钮状态
        /// </summary>
        protected override void SetButtonEnable()
        {
            // The base rules run first, and every assignment below overrides them for the loss
            // bill.
            base.SetButtonEnable();
            //“保存”按钮是否可用
            Form.btnSave.MainBtnEnable = (this.BillModifyState == TBillModifyState.New ||
                (this.BillModifyState == TBillModifyState.Modified && (this.BillState == TBillState.newbill || this.BillState == TBillState.BillBalanceOk || this.BillState == TBillState.RejectBill)));
            // The Save menu item tracks the button here and again after the Save right is applied
            // below.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            //“作废”按钮
            Form.btnCancel.IsEnabled = (this.BillModifyState == TBillModifyState.Modified || this.BillModifyState == TBillModifyState.New);

            //“暂存”按钮
            if (this.BillUseAuditing)
            {
                // With auditing on, Draft is on when Save is on or the state is newbill,
                // RejectBill, RejectAuditingBill or BillBalanceOk.
                Form.meSaveToDraft.IsEnabled = (Form.meSaveBill.IsEnabled ||
                this.BillState == TBillState.newbill || this.BillState == TBillState.RejectBill ||
                this.BillState == TBillState.RejectAuditingBill) ||
                this.BillState == TBillState.BillBalanceOk;
                //“修改”按钮
                Form.btnModify.IsEnabled = (this.BillState == TBillState.BillBalanceOk && PowerDetail.Detail[FuncDetailPowers.BIllBalalceOkAble_Modify]) ||
                (this.BillState == TBillState.newbill && PowerDetail.Detail[FuncDetailPowers.BillNoAuditAble_Modify]);
                // Modify stays off while the bill is being edited (Cancel is on) or when it is in
                // an end state.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !Form.btnCancel.IsEnabled && (!FBills.isEndState);
                // Modify also needs Browse mode and a state of BillBalanceOk or newbill.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (this.BillState == TBillState.BillBalanceOk || this.BillState == TBillState.newbill) && (this.BillModifyState == TBillModifyState.Browse);
                // A RejectBill bill in a closed period cannot be modified.
                if (this.BillState == TBillState.RejectBill) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Without auditing, Draft is on for newbill and RejectBill, and for other states
                // only when Save is on and the state is not RejectAuditingBill.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || this.BillState == TBillState.RejectAuditingBill) && this.BillState != TBillState.newbill) ||
                this.BillState == TBillState.RejectBill;
                //“修改”按钮
                Form.btnModify.IsEnabled = ((this.BillState == TBillState.BillBalanceOk || this.BillState == TBillState.RejectBill) && PowerDetail.Detail[FuncDetailPowers.BIllBalalceOkAble_Modify]) || (this.BillState == TBillState.newbill && PowerDetail.Detail[FuncDetailPowers.BillNoAuditAble_Modify]);

                // Without auditing, Modify also needs at least one of the two modify rights,
                // Cancel off, and a bill that is not in an end state.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !Form.btnCancel.IsEnabled && ((PowerDetail.Detail[FuncDetailPowers.BIllBalalceOkAble_Modify] || PowerDetail.Detail[FuncDetailPowers.BillNoAuditAble_Modify]) &&
                !FBills.isEndState);
                // This narrows the states to RejectBill and newbill. A BillBalanceOk bill that
                // passed the rule above is therefore turned off here.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (this.BillState == TBillState.RejectBill || this.BillState == TBillState.newbill) && (this.BillModifyState == TBillModifyState.Browse);
                // A RejectBill bill in a closed period loses Modify, as in the auditing branch.
                if (this.BillState == TBillState.RejectBill) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            // The Save right is applied after all the state rules, and the menu then copies the
            // button's final state.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && this.PowerDetail.Detail[FuncDetailPowers.Save];
            // 如果菜单和按钮状态是统一的，则菜单状态跟随按钮状态
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            // Delete needs the bill out of editing (Cancel off), one of the listed states and the
            // Delete right. Example: a Draft bill in Browse mode with the Delete right can be
            // deleted.
            Form.btnDelete.IsEnabled = (!this.Form.btnCancel.IsEnabled && this.BillState.In(TBillState.BillBalanceOk, TBillState.newbill, TBillState.RejectAuditingBill, TBillState.RejectBill, TBillState.Draft))
                && this.PowerDetail.Detail[FuncDetailPowers.Delete];

            // Print needs the Print right and a modify state other than Init or None, so a freshly
            // opened empty form cannot print.
            Form.btnPrint.IsEnabled = this.PowerDetail.Detail[FuncDetailPowers.Print] && this.BillModifyState != TBillModifyState.Init &&
                this.BillModifyState != TBillModifyState.None && this.PowerDetail.Detail[FuncDetailPowers.Print];

            // Generating a bill needs a RejectBill bill in Browse mode.
            Form.btnBuildBill.IsEnabled = (this.BillState == TBillState.RejectBill && this.BillModifyState == TBillModifyState.Browse && this.BillState == TBillState.RejectBill);

            // Viewing the voucher needs the ViewVoucher right, Browse mode and a state of
            // RejectBill, ProcessBill, WarningBill, WarningAuditingBill or ReviseBill.
            Form.meViewVoucher.IsEnabled = this.PowerDetail.Detail[FuncDetailPowers.ViewVoucher] && this.BillModifyState == TBillModifyState.Browse && (this.BillState == TBillState.RejectBill || this.BillState == TBillState.ProcessBill || this.BillState == TBillState.WarningBill || this.BillState == TBillState.WarningAuditingBill ||
                this.BillState == TBillState.ReviseBill);
            if (this.BillUseAuditing)
            {
                // With auditing on, the Audit button is always shown. Its overall IsEnabled is set
                // to true, and the main part is governed separately by MainBtnEnable.
                this.Form.btnAuditing.IsVisible = true;

                this.Form.btnAuditing.IsEnabled = true;
                // Audit needs Browse mode, a state of BillBalanceOk or RejectAuditingBill, and a
                // bill that is not in an end state.
                Form.btnAuditing.MainBtnEnable = this.BillModifyState == TBillModifyState.Browse && (this.BillState == TBillState.BillBalanceOk || this.BillState == TBillState.RejectAuditingBill) && !FBills.isEndState;
                // 如果菜单和按钮状态是统一的，则菜单状态跟随按钮状态
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                //反审核
                Form.meUnAuditBill.IsEnabled = this.BillModifyState == TBillModifyState.Browse && (this.BillState == TBillState.RejectBill || this.BillState == TBillState.RejectAuditingBill) && !FBills.isEndState;

                // Re-audit accepts BillBalanceOk, RejectBill and RejectAuditingBill under the same
                // Browse and end-state conditions.
                Form.meReAuditBill.IsEnabled = this.BillModifyState == TBillModifyState.Browse && (this.BillState == TBillState.BillBalanceOk || this.BillState == TBillState.RejectBill ||
                    this.BillState == TBillState.RejectAuditingBill) && !FBills.isEndState;
            }
            else
            {
                // Without auditing the Audit button is only hidden. Its enabled flags are still
                // ANDed with the year and rejection checks below.
                this.Form.btnAuditing.IsVisible = false;
            }
            // Bills from last year, and rejected bills for the audit actions, override all the
            // permissions above. This step must stay last.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !this.FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !this.FIsLastYear && !this.FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !this.FIsLastYear && !this.FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !this.FIsLastYear && !this.FIsRejected;
        }

        /// <summary>
        /// 单个初始化控件(UserDefinedBlockPanel、BillTitles、Grid)
        /// </summary>
        protected override void IniSetControl()
        {
            // Header properties are linked to their editors here, and the base class reads and
            // writes header values through this BillTitles mapping.
            base.IniSetControl();

            //保存用户自定义分组控件到编辑表格
            this.userDefinedBlock = Form.blkUserDefined;

            //保存单据表头详细参数到集合中
            FBills.BillTitles[TBillTitleProperty.RoundDateTitle].Controls = Form.edtBillDate;
            // The bill number editor is registered under BillNum, next to the date editor
            // registered under RoundDateTitle.
            FBills.BillTitles[TBillTitleProperty.BillNum].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.ProjectID].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.EmpTypeID].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.KTypeID].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.Summary].Controls = Form.edtSummary;
            // The business type editor is registered under otypeid, so base code can reach it
            // through the same mapping.
            FBills.BillTitles[TBillTitleProperty.otypeid].Controls = Form.edtOType;
            // F1 to F16 map one to one onto edtUserDefined01 to edtUserDefined16. SetBillTitle
            // below labels the same editors in the same order.
            FBills.BillTitles[TBillTitleProperty.F1].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.F2].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.F3].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.F4].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.F5].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.F6].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.F7].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.F8].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.F9].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.F10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.F11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.F12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.F13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.F14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.F15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.F16].Controls = Form.edtUserDefined16;
        }

        /// <summary>
        /// 单据图片按钮设置
        /// </summary>
        protected override void SetImageButton()
        {
            // The top image button panel goes into the user-defined panel when there is one, and
            // otherwise into hbImgBtn1.
            base.SetImageButton();
            if (this.userDefinedPanel != null)
                this.userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                this.Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        /// <summary>
        /// 设置单据表头文本控件显示
        /// </summary>
        protected override void SetBillTitle()
        {
            // Each user-defined editor is labelled with the display name of its matching F1 to F16
            // title, once the base titles are set.
            base.SetBillTitle();
            //自定义项的写回数据库名和实际字段对应关系在基类中设置,所以不要重复设置！这里只作为显示自定义项名使用
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.F1].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.F2].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.F3].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.F4].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.F5].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.F6].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.F7].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.F8].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.F9].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.F10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.F11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.F12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.F13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.F14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.F15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.F16].displayName;
        }

        /// <summary>
        /// 单据表格右键菜单初始化运行方法，添加表体右键菜单项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Each item is tagged with a TBillPopupItem value. DoMainGridPopopMenuLoaded reads
            // that tag back to decide the item's visibility and enabled state.
            MenuItem item = new MenuItem();
            item.Text = "存货";
            item.Tag = TBillPopupItem.PtypeInfo;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(item);

            // The picture item shares the PtypeInfo tag with the goods item, so both follow the
            // same rule when the menu is shown.
            item = new MenuItem();
            item.Text = "存货图片";
            item.Tag = TBillPopupItem.PtypeInfo;
            item.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(item);

            // The serial-number item is tagged SerialNo. DoMainGridPopopMenuLoaded has no case for
            // that tag, so the item keeps whatever the base class sets.
            item = new MenuItem();
            item.Text = "序列号";
            item.Tag = TBillPopupItem.SerialNo;
            item.Click += new EventHandler(DobtnSerialNoClick);
            e.PopupMenu.Items.Add(item);

            // BeginGroup starts a new group of items, here for row insertion and deletion.
            item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.BeforeAddRow;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.AfterAddRow;
            item.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.DeleteRow;
            item.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);

            // The fill and clear items start their own group. The Loaded handler hides all of them
            // together for unsuitable columns.
            item = new MenuItem();
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.FillColumn;
            item.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.FillEmpty;
            item.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.ClearColumn;
            item.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(item);

            // The current-stock item starts a group of its own and has no case in the Loaded
            // handler.
            item = new MenuItem();
            item.Text = "当前库存";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.CurrGoodsStock;
            item.Click += new EventHandler(DoCurrGoodsStockMenuClick);
            e.PopupMenu.Items.Add(item);

            // 成本计算并导入
            item = new MenuItem();
            // The cost import item is added last, in a separate group. The Loaded handler enables
            // it only with the CostCalculate right.
            item.Text = "成本计算并导入";
            item.Tag = TBillPopupItem.CostCalculateImport;
            item.Click += new EventHandler(DoCostCalculate);
            item.BeginGroup = true;
            e.PopupMenu.Items.Add(item);
        }

        /// <summary>
        /// 单据表格右键菜单弹出显示事件，处理菜单项的可见性和可用性(更改为根据共用功能进行判断)
        /// </summary>
        /// <param name="FPopupItem"></param>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // Base visibility is applied first, and the switch below overrides it for the
            // loss-bill items.
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                // Items whose tag is not a TBillPopupItem are left as the base handler set them.
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        // PtypeInfo, SaleMsg, MoreLinkInfo and StockPlace are deliberately left
                        // unchanged.
                        case TBillPopupItem.PtypeInfo:
                            break;
                        case TBillPopupItem.SaleMsg:
                            break;
                        case TBillPopupItem.MoreLinkInfo:
                            break;
                        case TBillPopupItem.StockPlace:
                            break;
                        case TBillPopupItem.BeforeAddRow:
                        case TBillPopupItem.AfterAddRow:
                        case TBillPopupItem.DeleteRow:
                            // Row insertion and deletion are enabled in every mode except Browse.
                            item.IsEnabled = !(BillModifyState == TBillModifyState.Browse);
                            break;
                        case TBillPopupItem.FillColumn:
                        case TBillPopupItem.FillEmpty:
                        case TBillPopupItem.ClearColumn:
                            // The items are reset to visible first, so a column check that fails
                            // on this showing does not hide them the next time the menu opens.
                            item.IsVisible = true;
                            item.IsEnabled = true;
                            // The fill and clear items are hidden for read-only, basic or
                            // fill-hidden columns and in Browse mode.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.Browse || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn)
                                || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                item.IsVisible = false;
                                item.IsEnabled = false;
                            }
                            break;
                        case TBillPopupItem.CostCalculateImport:
                            // Cost import is always visible, even when it is disabled.
                            item.IsVisible = true;
                            // Cost import needs an editable bill and the CostCalculate right.
                            item.IsEnabled = (this.BillModifyState != TBillModifyState.Browse) && CheckDetailLimit(FuncDetailPowers.CostCalculate);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 装载单据完整数据包，实现数据映射、数据集更新等、主要用于打开时
        /// </summary>
        /// <param name="billData"></param>
        protected override void LoadBillData(IHashObject billData)
        {
            // The base class loads its part of the package first, and the header and details are
            // then filled here.
            base.LoadBillData(billData);
            // The header is the first element of "ndxData", which must be present.
            HashObject ndxData = (HashObject)billData.GetValue<IList>("ndxData")[0];
            // 表头相关
            Form.edtBillDate.Text = ndxData.GetValue<string>("date");
            // The bill number is shown as stored. BillOldBillInfo keeps a second copy of it
            // further down.
            Form.edtBillNumber.Text = ndxData.GetValue<string>("number");
            // An id is kept only when its display name is present, so a dangling id with a blank
            // name becomes empty.
            Form.edtEType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("efullname")) ? "" : ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("dfullname")) ? "" : ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("kfullname")) ? "" : ndxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");

            // 处理自定义项
            LoadUserDefineData(ndxData);

            // 业务类型
            Form.edtOType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("ofullname")) ? "" : ndxData.GetValue<string>("otypeid");
            // When ofullname is blank, the editor value is "" and the tag is "0". DisposeBillData
            // then skips the account fields because the value is empty.
            Form.edtOType.Text = ndxData.GetValue<string>("ofullname");
            // The business type tag carries difatype, which DisposeBillData reads; "0" stands for
            // no business type.
            Form.edtOType.Tag = string.IsNullOrEmpty(ndxData.GetValue<string>("ofullname")) ? "0" : ndxData.GetValue<string>("difatype");
            // inputno is saved so that DisposeBillData can put it back when an existing bill is
            // saved.
            FBills.inputno = ndxData.GetValue<string>("inputno");

            // The loaded date, number, input name and timestamp form the bill's old-state
            // snapshot. FormatBillXml sends obTimeStamp with the save.
            this.BillOldBillInfo.obDate = ndxData.GetValue<string>("date");
            this.BillOldBillInfo.obNumber = ndxData.GetValue<string>("number");
            this.BillOldBillInfo.obInputName = ndxData.GetValue<string>("inputname");
            this.BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>("timestamp");

            // The audit level is taken from the stored header.
            this.AuditLeveal = ndxData.GetValue<int>("auditleveal");

            // The stored draft flag decides the bill state before the details are loaded.
            ReSetBillState(ndxData.GetValue<int>("draft"));

            // The detail rows are read from the package's "details" list.
            IList details = billData.GetValue<IList>("details");

            // The detail rows are set back through the bill XML before the grid is refreshed, so
            // the grid shows the converted values.
            FBillXml.SetBackDetailData(details);
            // The grid is refreshed from the same details list after SetBackDetailData has run on
            // it.
            this.Form.MainGrid.Refresh(details);

            // Serial data is optional here too; a missing key passes null.
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true);

            // Units are reset only after the grid is refreshed and serials are loaded, since
            // RefreshGridData reads rows back from the grid.
            RefreshGridData();
            // AfterLoadBill receives the same draft flag that ReSetBillState used above.
            AfterLoadBill(ndxData.GetValue<int>("draft"));
        }

        #region 刷新单科数据
        /// <summary>
        /// 刷新表格
        /// </summary>
        private void RefreshGridData()
        {
            // The loop runs over RecordCount, which RefreshGridData uses as the number of rows to
            // visit.
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject rowData = Form.MainGrid.GetRowData(i);
                // Rows with no goods are skipped, so empty trailing rows are not rewritten.
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName))) continue;
                // ResetUnit runs on the row data read from the grid, and the row is then written
                // back at the same index.
                ResetUnit(Form.MainGrid, rowData);
                Form.MainGrid.ModifyRowData(i, rowData, true);
            }
        }
        #endregion

        /// <summary>
        /// 格式化单据内容XML数据包，实现数据的抽取，主要是保存单据、修改等时机
        /// </summary>
        /// <param name="FBillProcessType"></param>
        /// <param name="ABillData"></param>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            // The base formatting runs before the loss-bill state and timestamp are set on the XML
            // builder.
            base.FormatBillXml(FBillProcessType, ABillData);

            // The XML builder receives the current bill state before the timestamp is chosen.
            FBillXml.BillState = BillState;
            // New bills send timestamp 0; existing bills send the loaded timestamp, which the save
            // is checked against.
            if (BillState != TBillState.newbill)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;

            // The serial records are built by the LoadBillSerialInfo override below and handed to
            // the XML builder together with the bill data.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// 生成序列号流水记录
        /// </summary>
        /// <param name="AProcessType"></param>
        /// <param name="billData"></param>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            // The base method still runs, but only the list object it returns is reused.
            List<TBillSerialInfo> result = base.LoadBillSerialInfo(billData);
            // The base result is discarded and rebuilt only from rows that have a serial guid and
            // serial management turned on.
            result.Clear();
            foreach (BillDetail row in billData.Details)
            {
                // Rows without a serialguid cannot be looked up in FBillSerialNo.
                if (string.IsNullOrEmpty(row.serialguid))
                {
                    continue;
                }

                // Rows of goods without serial management add nothing, even when they carry serial
                // numbers.
                if (row.manageserialno == 0)
                {
                    continue;
                }

                List<TBillSerialNo> serialNoStream;

                // A row whose guid has no entry in FBillSerialNo adds no serial records.
                if (FBillSerialNo.TryGetValue(row.serialguid, out serialNoStream))
                {
                    // Each serial number in the row's list becomes one record. Example: a row with
                    // three serials adds three records, all with the same row fields.
                    for (int i = 0; i < serialNoStream.Count; i++)
                    {
                        TBillSerialNo dr = serialNoStream[i];
                        TBillSerialInfo item = new TBillSerialInfo();
                        // The voucher code comes from billData, and the type from FBills.
                        item.VchCode = billData.vchcode;
                        item.VchType = FBills.vchtype;
                        item.DlyOrder = row.dlyorder;
                        item.PtypeId = row.ptypeid;
                        item.KtypeId = row.ktypeid;
                        // custom1 to custom4 take the row's ftypeid, stypeid, c3typeid and
                        // c4typeid in that order.
                        item.Custom1 = row.ftypeid;
                        item.Custom2 = row.stypeid;
                        item.Custom3 = row.c3typeid;
                        item.Custom4 = row.c4typeid;
                        item.BlockNo = row.blockno;
                        item.ProDate = row.prodate;
                        item.Position = row.position;
                        item.SN = dr.SerialNo;
                        item.Comment = dr.Comment;

                        // A positive quantity records the serials as going out (-1); zero or a
                        // negative quantity records them as coming in (1).
                        if (row.qty > 0)
                            item.InOut = -1;
                        else
                            item.InOut = 1;

                        // RowNo and the source fields let the record point to its row and to the
                        // source line of that row.
                        item.RowNo = row.rowNo;

                        // usedtype is copied from the row. DisposeBillData sets it to 1 on every
                        // detail it processes.
                        item.UsedType = row.usedtype;
                        item.SourceVchCode = row.sourcevchcode;
                        item.SourceVchType = row.sourcevchtype;
                        item.SourceDlyOrder = row.sourcedlyorder;

                        result.Add(item);
                    }
                }
            }
            // The list holds only the records built from qualifying rows. With no qualifying rows
            // it is empty.
            return result;
        }

        /// <summary>
        /// 对BillData进行格式化等处理，以便存储或提交服务器
        /// </summary>
        /// <param name="billData"></param>
        /// <returns></returns>
        protected override BillData DisposeBillData(BillData billData)
        {
            // The base result is changed in place, and its details are the same objects iterated
            // below as billData.Details.
            BillData result = base.DisposeBillData(billData);
            // The period is the month of the bill date, from 1 to 12.
            result.period = result.billdate.Month;
            // Copied, empty and new bills keep the input number produced by the base class; only
            // existing bills restore the loaded inputno.
            if (BillState != TBillState.CopyBill && BillState != TBillState.EmptyBill && BillState != TBillState.newbill)
                result.inputno = FBills.inputno;

            // The header total is set from SumTotal, and attach is set to 1.
            result.total = SumTotal;
            result.attach = 1;

            // The account fields are filled only when a business type is chosen. The tag holds
            // difatype and is "0" when the business type has no name.
            if (!Form.edtOType.Value.ToString().Equals(string.Empty))
            {
                // The tag is converted with AppUtils.ToInt32. LoadBillData sets it to difatype, or
                // to "0" when there is no business type name.
                result.difatype = AppUtils.ToInt32(Form.edtOType.Tag);
                result.atypeid = Form.edtOType.Value.ToString();
            }

            // i counts the details so that custom5 can hold the row number.
            int i = 0;
            foreach (BillDetail item in billData.Details)
            {
                i++;
                // custom5 numbers the rows 1, 2, 3 and so on, in their current order.
                item.custom5 = i.ToString();
                // The grid prices are kept before any unit conversion, so gridprice and the other
                // two grid columns keep the price per entered unit.
                item.gridprice = item.price;
                item.griddiscountprice = item.discountprice;
                item.gridtaxprice = item.taxprice;

                // Every detail takes btypeid and ktypeid from the header, replacing any warehouse
                // set on the row itself.
                item.btypeid = result.btypeid;
                item.ktypeid = result.ktypeid;
                // Every saved detail gets usedtype 1 and groupId 0.
                item.usedtype = 1;
                item.groupId = 0;
                // A zero unitrate1 is treated as 1 so that the divisions below cannot divide by
                // zero.
                item.unitrate1 = item.unitrate1 == 0 ? 1 : item.unitrate1;
                // A new bill zeroes every dlyorder so that line orders are assigned afresh on
                // save.
                if (BillState == TBillState.newbill)
                {
                    item.dlyorder = 0;
                }

                // Unit 2 and unit 3 quantities are converted to the base unit, and their prices
                // divided, by unitrate1 and unitrate2 respectively. Example: 3 boxes at rate 12
                // give 36 units, and a box price of 24 gives 2 per unit.
                if (item.unit == 2)
                {
                    // The quantity passes through ToQty before it is multiplied by the rate.
                    item.qty = item.qty.ToQty() * item.unitrate1;
                    item.price = item.price / item.unitrate1;
                    item.discountprice = item.discountprice / item.unitrate1;
                    item.taxprice = item.taxprice / item.unitrate1;
                    double costprice = item.costprice / item.unitrate1;
                    // A cost price is replaced only when the converted value is above 0.00001, so
                    // a zero or tiny cost keeps its old value.
                    if (costprice > 0.00001)
                        item.costprice = costprice;
                }
                else if (item.unit == 3)
                {
                    item.qty = item.qty.ToQty() * item.unitrate2;
                    item.price = item.price / item.unitrate2;
                    item.discountprice = item.discountprice / item.unitrate2;
                    item.taxprice = item.taxprice / item.unitrate2;
                    double costprice = item.costprice / item.unitrate2;
                    if (costprice > 0.00001)
                        item.costprice = costprice;
                }
                // qty is finally taken from baseqty, which overrides the unit conversion above
                // with the grid's base quantity.
                item.qty = item.baseqty.ToQty();
                // The auxiliary and converted quantities pass through ToQty, and total passes
                // through ToTotal, before the discount and tax columns are set from it.
                item.fzqty = item.fzqty.ToQty();
                item.fzqty2 = item.fzqty2.ToQty();
                item.toqty = item.toqty.ToQty();
                item.total = item.total.ToTotal();
                // A loss bill stores no discount or tax: discount is 1, tax is 0, and the
                // discounted and tax-inclusive totals equal total.
                item.discount = 1;
                // Example: a total of 60 gives discounttotal 60, taxtotal 0 and tax_total 60.
                item.discounttotal = item.total;
                item.tax = 0;
                item.taxtotal = 0;
                item.tax_total = item.total;
                // The cost, invoice, voucher and gathering totals all pass through ToTotal.
                item.costtotal = item.costtotal.ToTotal();
                item.invoicetotal = item.invoicetotal.ToTotal();
                item.vchtotal = item.vchtotal.ToTotal();
                item.gatheringtotal = item.gatheringtotal.ToTotal();

                // The numeric free fields 14 to 16 pass through ToNumFreeDom.
                item.freedom14 = item.freedom14.ToNumFreeDom();
                item.freedom15 = item.freedom15.ToNumFreeDom();
                item.freedom16 = item.freedom16.ToNumFreeDom();
                // Vchtypes in DynamicPriceBitVchtypes round their price with the tax-price
                // precision; all others use the normal price precision. Both set the discount and
                // tax prices equal to the price.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    // Example: a price of 2.3456 passes through ToTaxPrice, and the result is also
                    // stored as the discount price and the tax price.
                    item.price = item.price.ToTaxPrice();
                    item.discountprice = item.price;
                    item.taxprice = item.price;
                }
                else
                {
                    item.price = item.price.ToPrice();
                    item.discountprice = item.price;
                    item.taxprice = item.price;
                }
            }
            return result;
        }

        /// <summary>
        /// 返回Bill实例
        /// </summary>
        /// <returns></returns>
        ClientCommonLibrary.Bills.Common.TBills BillFillFuncs.GetBills()
        {
            // The explicit interface member returns the same bill object as the class's own
            // GetBills.
            return this.GetBills();
        }

        /// <summary>
        /// 存货栏位的选择列表初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // A new BillLoseGridSelector is built for each initialization, over the grid that owns
            // the column, and it processes the selected goods column.
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            // The sender must be a Column whose OwningGrid is a CMXWGrid; otherwise the as cast
            // yields null.
            BillLoseGridSelector ViewSelector = new BillLoseGridSelector((((Column)sender).OwningGrid as CMXWGrid), this.FBills, this.Form);
            ViewSelector.DoPtypColumnSelected(sender);
        }

        /// <summary>
        /// 存货栏位的按钮选择回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            // The base handler runs first, and the parameters below then overwrite the selector's
            // page parameters.
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject FRowData = Form.MainGrid.SelectedRowData;

            SelectorColumn selectorColumn = sender as SelectorColumn;
            if (selectorColumn.DataField == "pusercode" || selectorColumn.DataField == "pfullname")
            {
                // A goods column on a row without goods gets the wider option list. A row that
                // already has goods only groups by goods type.
                if (FRowData == null || string.IsNullOrEmpty(FRowData.GetValue<string>("ptypeid")))
                    selectorColumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.GroupByOldType, BaseSelectOption.GroupByPtype, BaseSelectOption.Disable };
                else
                    selectorColumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.GroupByPtype };
                (selectorColumn.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.GroupByBarCode);
                (selectorColumn.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.PtypeSetOption);
            }
            else
                selectorColumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.GroupByPtype };

            // The selector gets the bill type and date so its list matches this bill.
            selectorColumn.SelectorPageParams["vchtype"] = FBills.vchtype;
            selectorColumn.SelectorPageParams["billDate"] = this.billDateEdit.Text;

            // A row's own warehouse is used when the grid has a warehouse column and the row has
            // one set. Otherwise the header warehouse is used.
            selectorColumn.SelectorPageParams["ktypeid"] = (BillFunction.CheckKtypeColExists(Form.MainGrid) && FRowData != null && !string.IsNullOrEmpty(FRowData.GetValue<string>("ktypeid"))) ?
                FRowData.GetValue<string>("ktypeid") : this.Form.edtKType.Value;
            // The filter text is passed only when the user has typed into the editor; otherwise
            // the filter is empty.
            selectorColumn.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            // Both "billDate" and "billdate" are set, to the same text.
            selectorColumn.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            selectorColumn.SelectorPageParams["billdate"] = this.billDateEdit.Text;
        }

        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // The base handler may already have cancelled the edit; ColumnCanModify can only add a
            // cancellation.
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;

            string strCellValue = e.Column.DataField;
            // The row data is cast to IHashObject for the modify check.
            IHashObject rowData = (IHashObject)e.RowData;

            // A cell whose column ColumnCanModify rejects is not opened for editing.
            if (!ColumnCanModify(e.Column, e.RowIndex, rowData)) e.Cancel = true;
        }

        /// <summary>
        /// 指定行列是否可修改
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="column"></param>
        /// <param name="data"></param>
        /// <returns>返回true则可修改，反之则不可修改</returns>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // A column that the base class rejects stays locked whatever the rules below decide.
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;
            String strCellValue = column.DataField;
            // Until a row has goods, only the goods and warehouse columns can be edited.
            if (strCellValue != "pusercode" && strCellValue != "pfullname" && strCellValue != "kusercode" && strCellValue != "kfullname" && (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))))
                return false;

            // The first auxiliary quantity column is editable only when BillFunction allows it for
            // this row.
            if (strCellValue.Equals(FBills.BillMainFields[TBillColumnNumField.qty_fuzhu].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data)) return false;
            }
            // The second auxiliary quantity column has its own check in BillFunction.
            if (strCellValue.Equals(FBills.BillMainFields[TBillColumnNumField.qty_fuzhu2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data)) return false;
            }

            // The batch number and production date can be edited only for goods whose
            // extracomputationtype is not zero.
            if ((strCellValue.Equals(FBills.BillMainFields[TBillColumnNumField.number].szDataBaseName)
                || strCellValue.Equals(FBills.BillMainFields[TBillColumnNumField.date].szDataBaseName)) && data != null
                && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.extracomputationtype].szDataBaseName, 0) == 0)  //生产时间,生产批号
            {
                return false;
            }
            else if (strCellValue.Equals("ct1fullname") && (data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.custom11].szDataBaseName, 0) == 0))
            {
                // ct1fullname is locked when the row's custom11 value is 0 or missing. A null row
                // skips this rule.
                return false;
            }
            else if (strCellValue.Equals("ct2fullname") && (data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.custom23].szDataBaseName, 0) == 0))
            {
                // ct2fullname depends on custom23 the same way.
                return false;
            }
            else if (strCellValue.Equals("c3typeid") && (data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.custom37].szDataBaseName, 0) == 0))
            {
                // c3typeid depends on custom37.
                return false;
            }
            else if (strCellValue.Equals("c4typeid") && (data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.custom38].szDataBaseName, 0) == 0))
            {
                // c4typeid depends on custom38.
                return false;
            }

            // Any column that passes every rule above can be edited.
            return true;
        }

        /// <summary>
        /// 选择列值改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // The base handler runs even when the change came from a selector.
            base.DoSelectionColumnChange(sender, e);

            // A change raised by a selector is consumed once: the flag is reset and no clearing
            // logic runs.
            if (isSelector)
            {
                isSelector = false;
                return;
            }

            // The sender must be a SelectorColumn inside an XWGrid for the lookups below.
            SelectorColumn ac = sender as SelectorColumn;
            XWGrid FMain = ac.OwningGrid as XWGrid;
            switch (ac.DataField)
            {
                case "pusercode":
                case "pfullname":
                    // The goods check applies only when the row already has a goods id.
                    if (!string.IsNullOrEmpty(FMain.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        // Clearing the goods text clears the whole row.
                        if (string.IsNullOrEmpty(FMain.SelectedRowData.GetValue<string>(ac.DataField)))
                            FMain.ModifySelectedRowData(null);
                    }
                    break;
                case "kusercode":
                case "kfullname":
                    // The warehouse rule applies only when the row already has a warehouse id and
                    // the edited text is now empty.
                    if (!string.IsNullOrEmpty(FMain.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (string.IsNullOrEmpty(FMain.SelectedRowData.GetValue<string>(ac.DataField)))
                        {
                            IHashObject rowData = FMain.SelectedRowData;
                            // The warehouse id, code and name are cleared together so no stale id
                            // stays behind a blank name.
                            rowData["ktypeid"] = "";
                            rowData["kusercode"] = "";
                            rowData["kfullname"] = "";
                            // Clearing the warehouse clears its id, code and name. A row that has
                            // goods keeps them; a row without goods is cleared.
                            if (!string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                                FMain.ModifySelectedRowData(rowData);
                            else
                                FMain.ModifySelectedRowData(null);
                        }
                    }
                    break;
                case "ct1fullname":
                    // An emptied ct1fullname clears ftypeid and the name, and keeps the rest of
                    // the row.
                    if (!string.IsNullOrEmpty(FMain.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(FMain.SelectedRowData.GetValue<string>(ac.DataField)))
                        {
                            IHashObject rowData = FMain.SelectedRowData;
                            rowData["ftypeid"] = "";
                            rowData["ct1fullname"] = "";
                            FMain.ModifySelectedRowData(rowData);
                        }
                    }
                    break;
                case "ct2fullname":
                    // An emptied ct2fullname clears stypeid and the name in the same way.
                    if (!string.IsNullOrEmpty(FMain.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(FMain.SelectedRowData.GetValue<string>(ac.DataField)))
                        {
                            IHashObject rowData = FMain.SelectedRowData;
                            rowData["stypeid"] = "";
                            rowData["ct2fullname"] = "";
                            FMain.ModifySelectedRowData(rowData);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 表格批号必选项处理
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            // The base batch handling runs first, even when the checks below stop this override.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            // Batch selection runs only while editing, for goods with extracomputationtype not
            // zero.
            if (this.BillModifyState == TBillModifyState.Browse) return;
            // Rows without goods have no batches to choose.
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            // Goods whose extracomputationtype is 0 skip batch selection.
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.extracomputationtype].szDataBaseName) == 0)
                return;

            // AOldRow marks where the next new batch row goes. selectRow keeps the row the user
            // started from.
            int AOldRow = ARow;
            int selectRow = AOldRow;
            // hasRefreshSelectRow turns true once the starting row has been filled with a batch or
            // matched by one.
            bool hasRefreshSelectRow = false;

            // The header warehouse is the default for the batch query.
            string strKtypeid = Form.edtKType.Value.ToString();
            bool existsKtypeCol = BillFunction.CheckKtypeColExists(AGrid);
            // A row's own warehouse wins over the header warehouse when the grid has a warehouse
            // column.
            if (existsKtypeCol)
                strKtypeid = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? strKtypeid : data.GetValue<string>("ktypeid");

            // The stock-goods selector receives the goods, warehouse, custom types, current base
            // quantity and bill type as its page parameters.
            HashObject FRowData = new HashObject();
            FRowData["style"] = TSelectPStyle.GroupByPtype;
            FRowData["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName);
            FRowData["ktypeid"] = strKtypeid;
            // btypeid and pstypeid are sent empty.
            FRowData["btypeid"] = "";//结算单位编码
            FRowData["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName);
            FRowData["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName);
            FRowData["custom3"] = data.GetValue<string>("c3typeid", "");
            FRowData["custom4"] = data.GetValue<string>("c4typeid", "");
            FRowData["pstypeid"] = "";
            FRowData["isAuto"] = isAuto;
            // The quantity is read under the key "baseqty", the enum name, not through the
            // BillMainFields mapping.
            FRowData["qty"] = data.GetValue<double>(TBillColumnNumField.baseqty.ToString(), 0);
            // The selector gets realvchtype here, while the goods selector above is given vchtype.
            FRowData["vchtype"] = FBills.realvchtype;
            FRowData["billdate"] = this.billDateEdit.Text;
            // A new selector action is created for every call.
            CommonClient.Selector.StocksGoodsAction acRowManyStocksGoodsAction = new CommonClient.Selector.StocksGoodsAction();
            acRowManyStocksGoodsAction.PageParams = FRowData;
            acRowManyStocksGoodsAction.Form.ShowModal();

            // The handler is attached after ShowModal returns, so it relies on OnSelected firing
            // after this point.
            acRowManyStocksGoodsAction.OnSelected += delegate(HiddenField result)
            {
                // The result value holds the list of chosen batches.
                HashObjectList FHashObjectList = (HashObjectList)result.Value;
                // A single selected batch is written into the current row in place.
                if (FHashObjectList.Count == 1)
                {
                    // Warehouse values are copied into the row only when the grid shows a
                    // warehouse column.
                    if (existsKtypeCol)
                    {
                        data["ktypeid"] = FHashObjectList[0].GetValue<string>("ktypeid");
                        data["kusercode"] = FHashObjectList[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = FHashObjectList[0].GetValue<string>("ktypeid_kfullname");
                    }
                    // Each custom type is copied only when the grid maps a database field for it.
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName))
                    {
                        data["ftypeid"] = FHashObjectList[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = FHashObjectList[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName))
                    {
                        data["stypeid"] = FHashObjectList[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = FHashObjectList[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName))
                        data["c3typeid"] = FHashObjectList[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName))
                        data["c4typeid"] = FHashObjectList[0].GetValue<string>("c4typeid");

                    // The batch number and production date come from the chosen batch.
                    data[AGrid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName] = FHashObjectList[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.date].szDataBaseName] = FHashObjectList[0].GetValue<string>("prodate");

                    // The row is written before the quantity is recalculated, so the calculation
                    // sees the new batch fields.
                    AGrid.ModifyRowData(ARow, data, true);

                    // 更新入库数量
                    if (Math.Abs(FHashObjectList[0].GetValue<double>("inputqty")) > 0.00001)
                    {
                        // oldData is cloned before baseqty changes, so the calculation receives
                        // both the old and the new quantity.
                        IHashObject oldData = data.Clone();
                        data[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = FHashObjectList[0].GetValue<double>("inputqty");
                        Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);

                        // The event arguments carry the new and old base quantities for this row.
                        ColumnChangeEventArgs ex = new ColumnChangeEventArgs(data, ARow, column, data.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));

                        // GridBaseQtyColumnChange updates the quantity-dependent columns of the
                        // row.
                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, ex, ARow, true, oldData);
                    }

                    // 执行公式
                    if (Math.Abs(FHashObjectList[0].GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, AGrid.SelectedRowIndex, false);
                    // The number and date formulas run on SelectedRowIndex, not on ARow.
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.date].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    // With several batches, each one first looks for an existing row with the same
                    // goods, warehouse, custom types, batch and date, and updates that row.
                    for (int i = 0; i < FHashObjectList.Count; i++)
                    {
                        // exec records whether this batch matched an existing row.
                        bool exec = false;
                        // new_data starts as a copy of the original row with dlyorder 0, so a row
                        // inserted from it gets a fresh line order.
                        IHashObject new_data = data.Clone();
                        new_data["dlyorder"] = 0;
                        IHashObject return_data = FHashObjectList[i];
                        // returnStock holds the batch's goods, warehouse and custom ids, with ""
                        // for missing values, for the comparison below.
                        ClientCommonLibrary.Bills.Common.TBillBlockNoInfo returnStock = new ClientCommonLibrary.Bills.Common.TBillBlockNoInfo();
                        returnStock.PtypeId = return_data.GetValue<string>("ptypeid", "");
                        returnStock.KtypeId = return_data.GetValue<string>("ktypeid", "");
                        returnStock.UserDefined01 = return_data.GetValue<string>("ftypeid", "");
                        returnStock.UserDefined02 = return_data.GetValue<string>("stypeid", "");
                        returnStock.UserDefined03 = return_data.GetValue<string>("c3typeid", "");
                        returnStock.UserDefined04 = return_data.GetValue<string>("c4typeid", "");
                        // Every grid row, including rows above the starting row, is a candidate
                        // match.
                        for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                        {
                            IHashObject row = AGrid.GetRowData(j);
                            if (row == null)
                                continue;
                            // Missing values read as "", so empty ids compare equal.
                            string ptypeid = row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName, "");
                            string ktypeid = row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ktypeid].szDataBaseName, "");
                            // A row with no warehouse is compared using the header warehouse.
                            if (string.IsNullOrEmpty(ktypeid))
                                ktypeid = Form.edtKType.Value.ToString();
                            // A row's batch number and production date take part in the match.
                            string blockno = row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName, "");
                            string prodate = row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.date].szDataBaseName, "");
                            string ftypeid = row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName, "");
                            string stypeid = row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName, "");
                            string c3typeid = row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName, "");
                            string c4typeid = row.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName, "");

                            // A match needs equal goods, warehouse, all four custom ids, batch
                            // number and production date. A null or empty row date compares as "".
                            if (returnStock.PtypeId.Equals(ptypeid) && returnStock.KtypeId.Equals(ktypeid) &&
                                returnStock.UserDefined01.Equals(ftypeid) && returnStock.UserDefined02.Equals(stypeid)
                                && returnStock.UserDefined03.Equals(c3typeid) && returnStock.UserDefined04.Equals(c4typeid)
                                && return_data.GetValue<string>("blockno").Equals(blockno) && return_data.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(prodate) ? "" : prodate))
                            {
                                // A matched row is updated in place, and no new row is added for
                                // this batch.
                                exec = true;

                                // The row is cloned before its quantity changes so the calculation
                                // below gets the old value.
                                IHashObject oldData = row.Clone();
                                // 更新入库数量
                                if (Math.Abs(return_data.GetValue<double>("inputqty")) > 0.00001)
                                    row[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = return_data.GetValue<double>("inputqty");

                                // The row is written back even when inputqty is near zero and the
                                // quantity was not changed.
                                AGrid.ModifyRowData(j, row, true);
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);

                                ColumnChangeEventArgs ex = new ColumnChangeEventArgs(row, j, column, row.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));

                                // The base-quantity calculation runs on the matched row index j.
                                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, ex, j, true, oldData);

                                // 执行公式
                                if (Math.Abs(return_data.GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, j, false);

                                // If the match is the starting row, that row counts as used, and
                                // later unmatched batches are inserted instead of overwriting it.
                                if (j == selectRow)
                                {
                                    hasRefreshSelectRow = true;
                                }
                                // Only the first matching row is updated.
                                break;
                            }

                        }
                        // A batch with no matching row either fills the starting row or becomes a
                        // new row.
                        if (!exec)
                        {
                            // The first unmatched batch reuses the selected row; later ones are
                            // inserted below it.
                            if (!hasRefreshSelectRow)
                            {
                                // The starting row's current data is read fresh from the grid.
                                IHashObject selectRowData = AGrid.GetRowData(selectRow);
                                // The warehouse check here calls BillFunction by its full name; it
                                // is the same check as existsKtypeCol.
                                if (ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    selectRowData["ktypeid"] = return_data.GetValue<string>("ktypeid");
                                    selectRowData["kusercode"] = return_data.GetValue<string>("ktypeid_kusercode");
                                    selectRowData["kfullname"] = return_data.GetValue<string>("ktypeid_kfullname");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName))
                                {
                                    selectRowData["ftypeid"] = return_data.GetValue<string>("ftypeid");
                                    selectRowData["ct1fullname"] = return_data.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName))
                                {
                                    selectRowData["stypeid"] = return_data.GetValue<string>("stypeid");
                                    selectRowData["ct2fullname"] = return_data.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName))
                                    selectRowData["c3typeid"] = return_data.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName))
                                    selectRowData["c4typeid"] = return_data.GetValue<string>("c4typeid");
                                // The batch number and date are written before the clone below, so
                                // oldData already holds them.
                                selectRowData[AGrid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName] = return_data.GetValue<string>("blockno");
                                selectRowData[AGrid.CMVchNumbers[TBillColumnNumField.date].szDataBaseName] = return_data.GetValue<string>("prodate");

                                // oldData differs from the row only in baseqty, so the
                                // recalculation is driven by the quantity change.
                                IHashObject oldData = selectRowData.Clone();
                                // 更新入库数量
                                if (Math.Abs(return_data.GetValue<double>("inputqty")) > 0.00001)
                                    selectRowData[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = return_data.GetValue<double>("inputqty");

                                // The starting row is written before its quantity is recalculated.
                                AGrid.ModifyRowData(selectRow, selectRowData, true);
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);

                                ColumnChangeEventArgs ex = new ColumnChangeEventArgs(selectRowData, selectRow, column, selectRowData.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));

                                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, ex, selectRow, true, oldData);

                                // 执行公式
                                if (Math.Abs(return_data.GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.date].szDataBaseName, selectRow, false);

                                // After this the starting row is used, and any further unmatched
                                // batch is inserted below it.
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                               
                                // A new row copies the batch's warehouse only when the grid has a
                                // warehouse column.
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    new_data["ktypeid"] = return_data.GetValue<string>("ktypeid");
                                    new_data["kusercode"] = return_data.GetValue<string>("ktypeid_kusercode");
                                    new_data["kfullname"] = return_data.GetValue<string>("ktypeid_kfullname");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName))
                                {
                                    new_data["ftypeid"] = return_data.GetValue<string>("ftypeid");
                                    new_data["ct1fullname"] = return_data.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName))
                                {
                                    new_data["stypeid"] = return_data.GetValue<string>("stypeid");
                                    new_data["ct2fullname"] = return_data.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName))
                                    new_data["c3typeid"] = return_data.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName))
                                    new_data["c4typeid"] = return_data.GetValue<string>("c4typeid");
                                new_data[AGrid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName] = return_data.GetValue<string>("blockno");
                                new_data[AGrid.CMVchNumbers[TBillColumnNumField.date].szDataBaseName] = return_data.GetValue<string>("prodate");                               
                                // rdrd is reset, and colrand gets a new guid so the inserted row
                                // has its own key.
                                new_data[AGrid.CMVchNumbers[TBillColumnNumField.rdrd].szDataBaseName]=0;
                                new_data[AGrid.CMVchNumbers[TBillColumnNumField.colrand].szDataBaseName]=Guid.NewGuid().ToString();

                                
                                // New rows are placed at AOldRow + 1 with a fresh colrand and
                                // dlyorder 0, and AOldRow is advanced so that batches stay in
                                // order.
                                AGrid.InsertForceRowData(AOldRow, new_data);

                                // The clone is taken after the insert, before baseqty is set from
                                // inputqty.
                                IHashObject oldData = new_data.Clone();
                                // 更新入库数量
                                if (Math.Abs(return_data.GetValue<double>("inputqty")) > 0.00001)
                                    new_data[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = return_data.GetValue<double>("inputqty");

                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                // The event and the calculation address row AOldRow + 1.
                                ColumnChangeEventArgs ex = new ColumnChangeEventArgs(new_data, AOldRow + 1, column, new_data.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, ex, AOldRow + 1, true, oldData);


                                // 执行公式
                                if (Math.Abs(return_data.GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.date].szDataBaseName, AOldRow + 1, false);

                                // AOldRow moves down so the next new batch goes below this one.
                                // Example: from row 2, the second and third new batches land at
                                // rows 3 and 4.
                                AOldRow++;
                            }
                        }
                    }
                }

                // 自动跳到批号列
                if (ASelectNextCol)
                {
                    // Focus moves to the next editable column after the focused one, if there is
                    // one.
                    Column column = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (column != null)
                        column.Focus();
                }
                // The bill is marked modified after any selection, including one that matched
                // existing rows.
                BillModifyState = TBillModifyState.Modified;//得显示设置单据为已修改
            };
        }

        /// <summary>
        /// 表格业务单号双击处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridInNumberDblClick(object sender, EventArgs e)
        {
            // The base handler runs first. Browse mode then stops this override.
            base.DoMainGridInNumberDblClick(sender, e);
            if (this.BillModifyState == TBillModifyState.Browse) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // Picking a source bill needs an editable bill, goods and an existing resource
            // vchcode.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")) || rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.resourcevchcode].szDataBaseName, 0) == 0) return;

            // The warehouse column check decides whether the row's own warehouse may be used.
            bool existsKtypeCol = BillFunction.CheckKtypeColExists(Form.MainGrid);

            IHashObject FRowData = new HashObject();
            // The query receives the bill date, type and code, and the row's goods.
            FRowData["billDate"] = billDateEdit.Text;
            FRowData["vchtype"] = FBills.vchtype;
            FRowData["vchcode"] = FBills.vchcode;
            FRowData["PTypeId"] = rowData.GetValue<string>("ptypeid");
            if (existsKtypeCol)
            {
                // A row without its own warehouse falls back to the header warehouse.
                FRowData["KTypeId"] = string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid"))
                    ? this.Form.edtKType.Value.ToString() : rowData.GetValue<string>("ktypeid");
            }
            else
                FRowData["KTypeId"] = this.Form.edtKType.Value.ToString();

            // A new query action is created for every double-click.
            GetBookBillByStockNumberAction action = new GetBookBillByStockNumberAction();
            action.PageParams = FRowData;
            // The result handler is attached after ShowQueryModal returns.
            action.ShowQueryModal();
            action.OnSelected += delegate(HashObject result)
            {
                // The chosen bill's code, type, line order and number are written into the
                // resource fields of the row.
                rowData[FBills.BillMainFields[TBillColumnNumField.resourcevchcode].szDataBaseName] = result.GetValue<int>("vchcode");
                rowData[FBills.BillMainFields[TBillColumnNumField.resourcevchtype].szDataBaseName] = result.GetValue<int>("vchtype");
                rowData[FBills.BillMainFields[TBillColumnNumField.resourcedlyorder].szDataBaseName] = result.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.resourcenumber].szDataBaseName] = result.GetValue<string>("number");

                // The changed row is written back to the selected grid row.
                Form.MainGrid.ModifySelectedRowData(rowData);
            };
        }

        /// <summary>
        /// 表格单位栏位双击处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            // The base handler runs first. Browse mode then stops this override.
            base.DoMainGridBaseUnitDblClick(sender, e);
            if (this.BillModifyState == TBillModifyState.Browse) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // oldData is cloned before any change, so ChangeUnit can compare the old row with the
            // new one.
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                return;

            // unitRate2 holds the row's base unit value, and unitName1 and unitName2 hold unit2
            // and unit3.
            string unitRate2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.baseunit].szDataBaseName, "");
            string unitName1 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.unit2].szDataBaseName, "");
            string unitName2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.unit3].szDataBaseName, "");
            // Unit selection needs a base unit and at least one secondary unit.
            if (unitRate2.Equals(string.Empty) || (unitName1.Equals(string.Empty) && unitName2.Equals(string.Empty)))
                return;
            // For vchtypes that allow zero quantity, a zero-quantity row cannot change its unit.
            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0)) < 0.0000001)
                return;

            // The unit selector is given only the goods id.
            IHashObject FRowData = new HashObject();
            FRowData["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            SelectUnitAction acSelectUnitAction = new SelectUnitAction();
            acSelectUnitAction.PageParams = FRowData;
            acSelectUnitAction.Form.ShowModal();
            // The handler is attached after ShowModal returns.
            acSelectUnitAction.OnSelected += delegate(IHashObject result)
            {
                // A missing unit on either side is read as 1, the base unit.
                int oldUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName, 1);
                int newUnit = result.GetValue<int>("unit", 1);
                // Choosing the unit the row already has changes nothing.
                if (oldUnit != newUnit)
                {
                    ChangeUnit(rowData, oldData, oldUnit, newUnit, result);
                }
            };
        }


        /// <summary>
        /// The new unit is set on the row before the unit calculation runs, and the row is written
        /// to the grid last.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {

            // Near-zero quantities are forced to exactly 0 before the unit recalculation.
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0)) < 0.0000001)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = 0;
            }
            // The unit is stored under the key "unit".
            rowData["unit"] = newUnit;

            // The unit calculation is called with null arguments and row -1, together with the old
            // row data.
            ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName), null, -1, true, oldData);

            // AfterChangeUnit runs on the grid and the changed row before the row is written back.
            AfterChangeUnit(Form.MainGrid, rowData);
            // The row is written back to the selected grid row.
            Form.MainGrid.ModifySelectedRowData(rowData);
        }

        /// <summary>
        /// 取栏位选择的过滤条件
        /// </summary>
        /// <returns></returns>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            // Options depend on whether the selected row already has goods.
            IHashObject rowData = Form.MainGrid.SelectedRowData;

            // The column's own parameter object is reused when it has one, so these keys overwrite
            // it.
            IHashObject FRowData = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            // Goods columns on a row without goods get the wider options. Both cases then add
            // barcode and PtypeSetOption.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    FRowData["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.GroupByOldType, BaseSelectOption.GroupByPtype, BaseSelectOption.Disable };
                else
                    FRowData["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.GroupByPtype };
                (FRowData["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.GroupByBarCode);
                (FRowData["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.PtypeSetOption);
            }
            else
                FRowData["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.GroupByPtype };

            // Unlike the button-click handler, no bill date or realvchtype is set here, and a row
            // warehouse is used without checking for a warehouse column.
            FRowData["vchtype"] = FBills.vchtype;
            FRowData["ktypeid"] = (rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid"))) ?
                rowData.GetValue<string>("ktypeid") : this.Form.edtKType.Value;
            // The filter text is passed only when the user has typed into the editor.
            FRowData["filterStr"] = edit.IsTextChanged ? edit.Text : "";

            // The returned object may be the column's own SelectorPageParams, now changed.
            return FRowData;
        }

        /// <summary>
        /// 窗体加载事件中定义窗体标题、注册服务、初始化窗体控件、打开时初始相关控件如菜单、设置正负标记打印联数显示值等
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            // vchtype is set before base.DoFormLoading, which runs with it already in place;
            // Initialize sets it again.
            FBills.vchtype = 9;
            // The grids, serial buttons and previous and next menu items are handed to the base
            // fields before base.DoFormLoading runs.
            billMainGrid = this.Form.MainGrid;

            MainSerialGrid = Form.SerialGrid;
            imgBtnMainSerialNo = Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;

            // The base loading runs last, with every shared field already set.
            base.DoFormLoading(sender, e);
        }

        /// <summary>
        /// 根据行号判断当前行是否为空，判断依据为栏位FPlusUnit的值，增加column参数区分列变化，column可以为空
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public bool IsRowEmpty(int nRow, Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A row counts as empty when it has no data or no goods id.
            IHashObject data = grid.GetRowData(nRow);
            return (data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName)));
        }
        /// <summary>
        /// 逐项计算
        /// </summary>
        /// <param name="nRow"></param>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill types in AllNoCalcVchTypes use the non-calculating row routine, and every other
            // type uses BillCalc.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                ClientCommonLibrary.Bills.BillsCalc.BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                ClientCommonLibrary.Bills.BillsCalc.BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        /// <summary>
        /// Asks the service for conversion data from this bill to vchtype 47 and, in the callback,
        /// starts building that bill.
        /// </summary>
        internal void DopmiToFactStockOutLibClick(object sender, EventArgs e)
        {
            // 47 is the vchtype of the target outbound document.
            this.Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 47, delegate(IHashObject result)
            {
                // destParam and result are the same object, so the source keys are added to the
                // returned data itself.
                IHashObject destParam = result;
                destParam["sourcevchtype"] = FBills.vchtype;
                destParam["sourcevchcode"] = FBills.vchcode;
                // dvchtype names the target type.
                destParam["dvchtype"] = 47;

                IList data = result.GetValue<IList>("details");
                // The details are scanned until the first row with a positive quantity is found.
                bool isHavebData = false;
                // Conversion goes ahead only when some detail has a positive quantity; otherwise
                // CheckError reports the error.
                foreach (HashObject row in data)
                {
                    if (row.GetValue<double>("qty") > 0)
                    {
                        isHavebData = true;
                        break;
                    }
                }
                // Without such a row, the build below is not reached.
                UIUtils.CheckError(!isHavebData, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(47)));
                // A new BillInterFace builds the target bill from the combined parameters.
                CommonClient.Bills.BillInterFace billInterFaction = new CommonClient.Bills.BillInterFace();
                billInterFaction.AllBuildBill(destParam);
                return;
            });
        }

        /// <summary>
        /// Fills the form from a bill being copied, after the base copy handling.
        /// </summary>
        protected override void LoadCopyData(IHashObject param)
        {
            // The base copy handling runs before the detail check, so it runs even when the copy
            // has no details.
            base.LoadCopyData(param);
            IList details = param.GetValue<IList>("details");
            // An empty copy source leaves the header and grid untouched.
            if (details == null || details.Count == 0) return;
            // The copy header is read from "ndx" as a single object, and its department is read
            // from "dtypeid", not "projectid".
            IHashObject ndxData = param.GetValue<IHashObject>("ndx");
            // Ids are copied without checking their display names.
            Form.edtEType.Value = ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = ndxData.GetValue<string>("dtypeid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = ndxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");

            // The user-defined header fields are filled from the same header object.
            LoadUserDefineData(ndxData);

            // j starts at 0 and is incremented before the first write, so the first copied detail
            // goes to row 1, not row 0 as in LoadBillDataFromOther.
            int j = 0;
            // The grid is cleared only after the header editors are filled.
            this.Form.MainGrid.Clear();
            foreach (IHashObject detail in details)
            {
                // rdrd is reset on every copied row.
                detail[FBills.BillMainFields[TBillColumnNumField.rdrd].szDataBaseName] = 0;
                if (detail.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.RoundID].szDataBaseName).Equals(string.Empty))
                    detail[FBills.BillMainFields[TBillColumnNumField.RoundID].szDataBaseName] = detail.GetValue<string>("number");

                // tempQty is the divisor for recovering prices from the source totals.
                double tempQty = detail.GetValue<double>("qty");
                // A copy takes the full quantity; unlike a conversion, no already-converted amount
                // (toqty) is subtracted.
                double qty = detail.GetValue<double>("qty");
                double fzQty = qty;

                // The initial price values are replaced by both branches of the check below.
                double total = detail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName);
                double discounttotal = detail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName);
                double tax_Total = detail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName);
                if (Math.Abs(tempQty) > 0)
                {
                    total = detail.GetValue<double>("total") / tempQty;
                    discounttotal = detail.GetValue<double>("discounttotal") / tempQty;
                    tax_Total = detail.GetValue<double>("tax_total") / tempQty;
                }
                else
                {
                    total = 0;
                    discounttotal = 0;
                    tax_Total = 0;
                }

                // ljcksl is reset, and qty and baseqty both take the full source quantity.
                detail[FBills.BillMainFields[TBillColumnNumField.ljcksl].szDataBaseName] = 0;
                detail[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = qty;
                detail[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = qty;

                // Example: qty 5 and a recovered price of 8 give a total of 40.
                detail[FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName] = (qty * total).ToTotal();
                detail[FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName] = (qty * discounttotal).ToTotal();
                detail[FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName] = (qty * tax_Total).ToTotal() - (qty * discounttotal).ToTotal();
                detail[FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName] = (qty * tax_Total).ToTotal();

                // As in conversion, only rows in unit 2 or 3 take the recovered prices.
                if (detail.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName).In(2, 3))
                {
                    detail[FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName] = total;
                    detail[FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName] = discounttotal;
                    detail[FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName] = tax_Total;
                }

                // ResetUnit runs on each detail before the detail is written to the grid.
                ResetUnit(Form.MainGrid, detail);

                j++;
                // The row index check matches the one in LoadBillDataFromOther: rows are
                // overwritten while j is below RowCount - 1, and after that details are appended.
                if (j < this.Form.MainGrid.RowCount - 1)
                    this.Form.MainGrid.ModifyRowData(j, detail, true);
                else
                    this.Form.MainGrid.AppendRowData(detail);
            }
            // Serial numbers are replaced only when the copy source carries them; otherwise the
            // existing map is kept.
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }
    }
}
