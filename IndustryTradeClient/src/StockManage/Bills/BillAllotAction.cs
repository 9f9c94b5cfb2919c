/*
 * Runs the client side of a stock transfer bill between two warehouses. It sets the bill type,
 * ties the header editors to the bill's title properties, and enables buttons and menus from the
 * bill state, the modify state, the auditing setting and the user's rights. LoadBillData fills the
 * header and grid from a saved bill. LoadBillDataFromOther, LoadCopyData and the template handler
 * fill a new bill from other data, and DisposeBillData with FormatBillXml turns the grid back into
 * BillData and XML for saving. The cost check box is shared state throughout: it decides whether
 * price and total can be edited, whether the accounting object is required, and which grid menus
 * and voucher actions are offered. The header warehouse edtKType2 scopes product and batch lookups
 * and gates building, copying and saving as draft.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using System.Windows.Browser;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillsXml.StockManage;
using Galbenia.Windows.Gaml;
using CommonServer.Bills.Proxy;
using ClientCommonLibrary.Bills.BillsCalc;
using IndustryTradeServer.StockManage.Bills.Proxy;
using CommonClient.Bills.BillSelector;
using CommonClient.Bills.BillByStockNumberSelecor;
using CommonClient.Report.Template;
using Carpa.Net;
using IndustryTradeClient.StockManage.Bills.BillSelector;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using CommonClient.Selector;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// The transfer bill action. It also serves as the ColumnSelectorPageParams provider through
    /// SelectorPageParams and as the BillFillFuncs provider through IsRowEmpty and CalcOneRow.
    /// </summary>
    public class BillAllotAction : BillParentAction<BillAllotForm, BillAllotServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Startup order: bill type, base setup, title, insert state, selector options, menus,
        /// open-type processing, then the automatic build and copy. The last two read state that
        /// the earlier steps leave behind.
        /// </summary>
        public override void Initialize()
        {
            // The bill type has to be set before base.Initialize, because the base class builds
            // its fields and title from it.
            FBills.vchtype = (int)TBillType.billAllot;

            base.Initialize();

            // The title comes from realvchtype rather than the vchtype assigned above. The label
            // repeats it, and its Tag carries the theme logo colour marker.
            Form.Title = GlobalStaticParams.GetBillName(FBills.realvchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.lwcThemeMasLogoColor;
            // A freshly opened form starts in insert state. SetButtonEnable keeps print disabled
            // in this state.
            BillModifyState = TBillModifyState.bmsInsert;

            // The accounting-object selector is given the bill type and a fresh option list
            // allowing empty, department and warehouse entries, which replaces anything set there
            // before.
            Form.edtOType.SelectorPageParams["vchtype"] = FBills.vchtype;
            Form.edtOType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.AllowEmpty, BaseSelectOption.Department, BaseSelectOption.Warehouse };
            // The warehouse option is added to any options the form already declared instead of
            // replacing them.
            if (Form.edtKType.SelectorPageParams["SelectOption"] == null)
            {
                // With no options declared yet, the warehouse selector gets allow-empty plus the
                // warehouse-only option.
                Form.edtKType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.AllowEmpty, BaseSelectOption.KTypeWarehouse };
            }
            else
            {
                (Form.edtKType.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.KTypeWarehouse);
            }

            CreateBillCopyMenu(Form.pmCopyBill);//填充复制菜单
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);   //填充接口公用菜单

            // AutoBuildSelf reads FBills.openType afterwards, so whatever open type is current
            // after this call decides whether a build happens.
            ProcessBillOpenType();

            AutoBuildSelf();

            AutoCopySelf();

        }

        /// <summary>
        /// Resets the header after the base clears the bill. Each selector editor is cleared
        /// through Value, Text and Tag together, the same three members that LoadBillData and
        /// DoSetCostClick fill.
        /// </summary>
        protected override void ClearBillData()//默认清空单据的方法
        {
            base.ClearBillData();

            // Without the cost-view right, the cost flag and the accounting object are cleared, so
            // a new bill never starts out carrying cost the user cannot see.
            if (!CheckDetailLimit(FuncDetailPowers.bill_ptype_view_cost))//查看成本
            {
                Form.ckSetCost.IsChecked = false;
                Form.edtOType.Value = "";
                Form.edtOType.Text = "";
                Form.edtOType.Tag = 0;
            }

            // Both warehouse editors are cleared whatever the user's rights. Only the accounting
            // object and cost flag depend on the cost-view right.
            Form.edtKType.Value = "";
            Form.edtKType.Text = "";
            Form.edtKType.Tag = 0;

            Form.edtKType2.Value = "";
            Form.edtKType2.Text = "";
            Form.edtKType2.Tag = 0;

            // Reapplies the cost-dependent read-only state of the price and total columns, because
            // the cost check box may have just been cleared above.
            SetPriceColumnReadOnly();
        }

        /// <summary>
        /// 自动生单
        /// </summary>
        protected virtual void AutoBuildSelf()
        {
            // The open type is reset before the deferred load runs, so a second Initialize on the
            // same bill does not build it again.
            if (FBills.openType == TBillOpenType.botBuild)
            {
                FBills.openType = TBillOpenType.botNormal;
                // The load is deferred through the dispatcher so the grid and the header controls
                // exist and are bound before rows are written into them.
                this.Form.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // PageParams supplies the "details" and "ndxData" lists read by
                    // LoadBillDataFromOther.
                    LoadBillDataFromOther(PageParams);
                    // The "serialdata" list is optional and defaults to null. It is loaded only
                    // after the lines are in the grid.
                    LoadSerialInfo(PageParams.GetValue<IList>("serialdata", null), true);
                }));
            }
        }

        /// <summary>
        /// 从其他文档加载到新开的文档上。
        /// </summary>
        private void LoadBillDataFromOther(IHashObject data)
        {
            // With no detail list the method returns before touching the grid or header, so the
            // bill stays as ClearBillData left it.
            IList detailData = data.GetValue<IList>("details");
            if (detailData == null)
                return;

            // The counter starts at -1 and is increased before use, so the first detail goes to
            // row 0.
            int row = -1;
            // Any rows already in the grid are discarded before the built lines are written.
            Form.MainGrid.Clear();
            // Only the first header record is used. A missing or empty "ndxData" list throws here.
            IHashObject dNdxData = data.GetValue<IList>("ndxData")[0] as IHashObject;
            //表头处理
            Form.edtEType.Value = dNdxData.GetValue<string>("etypeid");
            Form.edtEType.Text = dNdxData.GetValue<string>("efullname");
            // The department editor takes its id from the "projectid" key of the header record.
            Form.edtDType.Value = dNdxData.GetValue<string>("projectid");
            Form.edtDType.Text = dNdxData.GetValue<string>("dfullname");
            Form.edtKType.Value = dNdxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = dNdxData.GetValue<string>("kfullname");
            Form.edtKType2.Value = dNdxData.GetValue<string>("ktypeid2");
            Form.edtKType2.Text = dNdxData.GetValue<string>("kfullname2");
            Form.edtSummary.Text = dNdxData.GetValue<string>("summary");

            //源单信息
            BillSourceInfo.bsiVchCode = dNdxData.GetValue<int>("vchcode");
            BillSourceInfo.bsiVchtype = dNdxData.GetValue<int>("vchtype");
            // User-defined header fields are read from the same first header record.
            LoadUserDefineData(dNdxData);
            //明细处理
            foreach (IHashObject item in detailData)
            {
                // Each line value is written under the database column name that BillMainFields
                // maps for the field, copying base unit, line order and bill code from the
                // source's own keys.
                item[FBills.BillMainFields[TBillColumnNumField.cntbaseunit].szDataBaseName] = item.GetValue<string>("baseunit");//基本单位                               
                item[FBills.BillMainFields[TBillColumnNumField.cntdlyorder].szDataBaseName] = item.GetValue<int>("dlyorder");
                item[FBills.BillMainFields[TBillColumnNumField.cntvchcode].szDataBaseName] = item.GetValue<int>("vchcode");
                // Every line records the same source bill type, taken from the header rather than
                // from the line.
                item[FBills.BillMainFields[TBillColumnNumField.cntsourcevchtype].szDataBaseName] = BillSourceInfo.bsiVchtype;
                // spid is cleared so the built bill never points at a detail id of the source
                // bill.
                item[FBills.BillMainFields[TBillColumnNumField.cntspid].szDataBaseName] = 0;
                // The out-number is filled from the source bill number only when it is still
                // empty, so a value carried over from the source is kept.
                if (item.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cntoutnumber].szDataBaseName).Equals(string.Empty))
                    item[FBills.BillMainFields[TBillColumnNumField.cntoutnumber].szDataBaseName] = item.GetValue<string>("number");//生单后的单据绑定源单号

                //数量计算处理
                double qty = item.GetValue<double>("qty");
                // Remaining quantity is what the source line still has outstanding: ordered qty
                // minus the quantity already carried forward. Example: qty 10, toqty 4 gives 6 on
                // the new line.
                double subQty = item.GetValue<double>("qty") - item.GetValue<double>("toqty");
                double dNewQty = subQty;
                double price = item.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.cntprice].szDataBaseName);
                double discountPrice = item.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.cntdiscountprice].szDataBaseName);
                double taxPrice = item.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.cnttaxprice].szDataBaseName);
                // Unit prices are rebuilt from the source totals rather than taken from the stored
                // price columns, so a rounded or unit-converted price does not skew the new
                // totals. A zero source quantity would divide by zero, so every price falls back
                // to 0.
                if (Math.Abs(qty) > 0)
                {
                    // Example: total 100 over qty 8 gives price 12.5; with subQty 6 the new total
                    // is ToTotal(6 * 12.5) = 75.
                    price = item.GetValue<double>("total") / qty;
                    discountPrice = item.GetValue<double>("discounttotal") / qty;
                    taxPrice = item.GetValue<double>("tax_total") / qty;
                }
                else
                {
                    price = 0;
                    discountPrice = 0;
                    taxPrice = 0;
                }
                // The auxiliary quantity is zeroed, and quantity and base quantity both start at
                // the remaining amount, before ResetUnit adjusts the line for its unit.
                item[FBills.BillMainFields[TBillColumnNumField.cntaqty].szDataBaseName] = 0;
                item[FBills.BillMainFields[TBillColumnNumField.cntqty].szDataBaseName] = subQty;
                item[FBills.BillMainFields[TBillColumnNumField.cntbaseqty].szDataBaseName] = subQty;
                // Totals are the remaining quantity times the derived unit price, rounded by
                // Func.ToTotal. Example: discounttotal 90 over qty 8 gives 11.25, and with subQty
                // 6 the discounted total is 67.5.
                item[FBills.BillMainFields[TBillColumnNumField.cnttotal].szDataBaseName] = Func.ToTotal(subQty * price);
                item[FBills.BillMainFields[TBillColumnNumField.cntdiscounttotal].szDataBaseName] = Func.ToTotal(subQty * discountPrice);
                // This column holds the tax amount only: the tax-inclusive total minus the
                // discounted total.
                item[FBills.BillMainFields[TBillColumnNumField.cnttax_total].szDataBaseName] = Func.ToTotal(subQty * taxPrice) - Func.ToTotal(subQty * discountPrice);
                // Continuing the example, a tax-inclusive price of 12.5 gives taxtotal 75, while
                // tax_total above gets 75 - 67.5 = 7.5.
                item[FBills.BillMainFields[TBillColumnNumField.cnttaxtotal].szDataBaseName] = Func.ToTotal(subQty * taxPrice);
                // For auxiliary or second units the derived per-base-unit prices are written back
                // onto the line, so ResetUnit below works from prices that match the base
                // quantity.
                if (ExtendFuc.In(item.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.cntunit].szDataBaseName),
                    new int[] { (int)TUnitType.utfz, (int)TUnitType.utUnit }))//非标转正标情况
                {
                    item[FBills.BillMainFields[TBillColumnNumField.cntprice].szDataBaseName] = price;
                    item[FBills.BillMainFields[TBillColumnNumField.cntdiscountprice].szDataBaseName] = discountPrice;
                    item[FBills.BillMainFields[TBillColumnNumField.cnttaxprice].szDataBaseName] = taxPrice;
                }

                // ResetUnit runs on each line before it reaches the grid, so the row is written
                // already adjusted for its unit.
                ResetUnit(Form.MainGrid, item);
                //刷新界面
                row++;
                // The first rows reuse existing grid rows and later ones are appended. RowCount -
                // 1 treats the last grid row as one that must not be overwritten.
                if (row < Form.MainGrid.RowCount - 1)
                {
                    Form.MainGrid.ModifyRowData(row, item);
                }
                else
                {
                    Form.MainGrid.AppendRowData(item);
                }
            }
            // Free fields are reset once after all lines are in place, not per line.
            ResetBillFreedomField();   
        }

        /// <summary>
        /// Creates the transfer-specific XML builder and checker after the base. FormatBillXml and
        /// LoadBillData later work through FBillXml.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            FBillXml = new BillAllotXml(FBills.vchtype);
            // The checker receives the shared FBills and the form, so it validates the same state
            // the action edits.
            FBillChecker = new BillAllotChecker(FBills, Form);
        }

        /// <summary>
        /// Hands the base class its references to the number, date, audit image, mark image,
        /// auditor label, print count label and pop-tip box. Later code such as the product
        /// selector reads billDateEdit.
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
        /// Recomputes every button and menu state after the base. Each later assignment mostly
        /// narrows an earlier one, so the order of these lines matters.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // Save is on while editing, or while modifying a bill that is a draft, approved or
            // checked.
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.bmsEdit ||
                (BillModifyState == TBillModifyState.bmsModify &&
                (BillState == TBillState.bsToBeAudited || BillState == TBillState.bsHaveApproved || BillState == TBillState.bsHaveChecked));

            // The save menu item mirrors the main save button here and again after the right check
            // further down.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Cancel is available in modify and edit states. Modify and Delete both require Cancel
            // to be off, so neither is offered during an edit.
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.bmsModify || BillModifyState == TBillModifyState.bmsEdit;
            // The button is enabled only for a bill that is checked and open read-only.
            Form.btnBuildBill.IsEnabled = BillState == TBillState.bsHaveChecked && BillModifyState == TBillModifyState.bmsLookOver && BillState == TBillState.bsHaveChecked;
            // Copy needs the bill opened read-only, a state among checked, approved, signed,
            // divided or examined, and the add right.
            Form.btnCopyBill.IsEnabled = ExtendFuc.In(BillState, TBillState.bsHaveChecked, TBillState.bsHaveApproved, TBillState.bsHaveSigned, TBillState.bsHaveDivided, TBillState.bsHaveExamine) && BillModifyState == TBillModifyState.bmsLookOver && PowerDetail.Detail[FuncDetailPowers.bill_dl_add];

            if (BillUseAuditing)    // 使用审核功能
            {
                // When auditing is on, save-to-draft stays available in draft, pending, checked,
                // signed and approved states, or whenever the main save is enabled.
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && BillState != TBillState.bsToBeAudited && BillState != TBillState.bsHaveChecked && BillState != TBillState.bsHaveSigned) || BillState == TBillState.bsHaveApproved;
                // With auditing on, Modify starts as allowed for an approved bill with the
                // modify-audited right, or for a draft with the modify-draft right.
                Form.btnModify.IsEnabled = !(BillState != TBillState.bsHaveApproved || !PowerDetail.Detail[FuncDetailPowers.bill_dl_modifyAudited]) || BillState == TBillState.bsToBeAudited && PowerDetail.Detail[FuncDetailPowers.bill_dl_modifyDraft];//修改
                // Modify is never offered while an edit can still be cancelled, or once the bill
                // is in an end state.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !Form.btnCancel.IsEnabled && !FBills.isEndState;
                // It is then limited to approved or draft bills that are being viewed.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsHaveApproved || BillState == TBillState.bsToBeAudited) && BillModifyState == TBillModifyState.bmsLookOver;    // 已审核也可修改 
                // A checked bill inside a closed period cannot be modified.
                if (BillState == TBillState.bsHaveChecked) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Without auditing, save-to-draft reduces to: save enabled and not signed, or
                // draft, or checked. Example: a signed bill in view mode with save off gets false.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || BillState == TBillState.bsHaveSigned) && BillState != TBillState.bsToBeAudited) || BillState == TBillState.bsHaveChecked;
                // Without auditing, Modify starts as allowed for an approved or checked bill with
                // the modify-audited right, or a draft with the modify-draft right.
                Form.btnModify.IsEnabled = !(BillState != TBillState.bsHaveApproved && BillState != TBillState.bsHaveChecked || !PowerDetail.Detail[FuncDetailPowers.bill_dl_modifyAudited]) || BillState == TBillState.bsToBeAudited && PowerDetail.Detail[FuncDetailPowers.bill_dl_modifyDraft];//修改
                // Without auditing, modify needs at least one of the two modify rights.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !Form.btnCancel.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.bill_dl_modifyAudited] || PowerDetail.Detail[FuncDetailPowers.bill_dl_modifyDraft]) && !FBills.isEndState;
                // It is then limited to checked or draft bills in view mode.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsHaveChecked || BillState == TBillState.bsToBeAudited) && BillModifyState == TBillModifyState.bmsLookOver;
                if (BillState == TBillState.bsHaveChecked) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }

            // The save right is applied last, after the state rules, so it can only narrow what
            // they allowed.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.bill_dl_modify];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Delete needs Cancel off, a state among approved, draft, signed, checked or examined,
            // and the delete right.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && ExtendFuc.In(BillState, TBillState.bsHaveApproved, TBillState.bsToBeAudited, TBillState.bsHaveSigned, TBillState.bsHaveChecked, TBillState.bsHaveExamine) && PowerDetail.Detail[FuncDetailPowers.bill_dl_delete];//删除
            // Templates can be loaded in every state except view mode.
            Form.meLoadTemplate.IsEnabled = !(BillModifyState == TBillModifyState.bmsLookOver);
            // Printing needs the print right and a bill that is past the insert and null states.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.private_print] && BillModifyState != TBillModifyState.bmsInsert && BillModifyState != TBillModifyState.bmsNULL && PowerDetail.Detail[FuncDetailPowers.private_print];
            // The voucher view needs the voucher-create right, view mode, and a state among
            // checked, vouchered, accounted, settled or closed.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.bill_ac_VoucherCreate] && BillModifyState == TBillModifyState.bmsLookOver && (BillState == TBillState.bsHaveChecked || BillState == TBillState.bsHaveVoucher || BillState == TBillState.bsHaveAccounted || BillState == TBillState.bsHaveSettled || BillState == TBillState.bsHaveClosed);
            // A voucher exists only for bills that carry cost, so viewing it also needs the cost
            // flag.
            Form.meViewVoucher.IsEnabled = Form.meViewVoucher.IsEnabled && Form.ckSetCost.IsChecked;
            // This method only ever turns the cost check box off. Without the cost-view right, the
            // user cannot switch cost on.
            if (!PowerDetail.Detail[FuncDetailPowers.bill_ptype_view_cost]) Form.ckSetCost.IsEnabled = false;
            // The accounting object is editable only outside view mode and only while cost is
            // carried.
            Form.edtOType.IsEnabled = BillModifyState != TBillModifyState.bmsLookOver && Form.ckSetCost.IsChecked;

            // The accounting object becomes a required header field exactly when cost is carried.
            // The blue label marks it as required.
            FBills.BillTitles[TBillTitleProperty.bthOType].required = Form.ckSetCost.IsChecked;
            if (!Form.ckSetCost.IsChecked) //不计成本
                Form.edtOType.LabelTextColor = "Black";
            else
                Form.edtOType.LabelTextColor = "Blue";

            // The audit button shows only when auditing is used, and is hidden otherwise.
            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // Auditing is offered on an approved or signed bill in view mode that has not
                // reached an end state.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.bmsLookOver && (BillState == TBillState.bsHaveApproved || BillState == TBillState.bsHaveSigned) && !FBills.isEndState;
                // The audit menu item follows the audit button's main state.
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Unaudit is offered on checked or signed bills in view mode that are not in an
                // end state.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.bmsLookOver && (BillState == TBillState.bsHaveChecked || BillState == TBillState.bsHaveSigned) && !FBills.isEndState;
                // Re-audit is offered on approved, checked or signed bills in view mode that are
                // not in an end state.
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.bmsLookOver && ExtendFuc.In(BillState, TBillState.bsHaveApproved, TBillState.bsHaveChecked, TBillState.bsHaveSigned) && !FBills.isEndState;
            }
            else
                Form.btnAuditing.IsVisible = false;

            // Bills from last year and rejected bills lose modify and audit actions whatever the
            // rules above decided.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            // FIsRejected does not affect Modify here, only the audit actions.
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }

        /// <summary>
        /// Pairs each header title property, user-defined fields 01 to 16 included, with the editor
        /// that shows it, after the base has set up its own controls.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            // userDefinedBlock is what gets assigned here, while SetImageButton checks the
            // separate userDefinedPanel field.
            userDefinedBlock = Form.blkUserDefined;

            FBills.BillTitles[TBillTitleProperty.bthDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.bthNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.bthDType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.bthEType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.bthKType].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.bthKType2].Controls = Form.edtKType2;
            FBills.BillTitles[TBillTitleProperty.bthSummary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.bthOType].Controls = Form.edtOType;
            FBills.BillTitles[TBillTitleProperty.bthSetCost].Controls = Form.ckSetCost;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.bthUserDefined16].Controls = Form.edtUserDefined16;

            // The Tag marks the check box for the shared read-only handling of base-info controls.
            Form.ckSetCost.Tag = TCheckBoxReadOnly.baseinfo;
        }

        /// <summary>
        /// Places the top image-button panel in the user-defined panel when one exists, and
        /// otherwise in the form's hbImgBtn1 row.
        /// </summary>
        protected override void SetImageButton()
        {
            base.SetImageButton();
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        /// <summary>
        /// After the base sets the standard titles, each of the 16 user-defined editors takes its
        /// label from the display name in BillTitles.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();

            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.bthUserDefined16].displayName;
        }

        /// <summary>
        /// Builds the grid context menu in groups: product info and picture, serial numbers, row
        /// insert and delete, column fill and clear, current stock, and cost calculation. Each item
        /// is tagged with a TBillPopupItem so DoMainGridPopopMenuLoaded can set its state by tag.
        /// The product and picture items share one tag.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem item = new MenuItem();
            item.Text = "存货";
            item.Tag = TBillPopupItem.bpiPTypeMenuShow;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "存货图片";
            item.Tag = TBillPopupItem.bpiPTypeMenuShow;
            item.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "序列号";
            item.Tag = TBillPopupItem.bpiSerialNo;
            item.Click += new EventHandler(DobtnSerialNoClick);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.bpiAddRowUp;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.bpiAddRowDown;
            item.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.bpiDelRowOne;
            item.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.bpiRowFillAll;
            item.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.bpiRowFillEmpty;
            item.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.bpiRowClearAll;
            item.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "当前库存";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.bpiStock;
            item.Click += new EventHandler(DoCurrGoodsStockMenuClick);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "成本计算并导入";
            item.Tag = TBillPopupItem.bpiCostCalculate;
            item.Click += new EventHandler(DoCostCalculate);
            item.BeginGroup = true;
            e.PopupMenu.Items.Add(item);
        }

        /// <summary>
        /// Adjusts the context menu after the base, for the column that has focus. Items without a
        /// TBillPopupItem tag, and tags with no case below, keep whatever state they already have.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        // These four cases leave their items exactly as the base set them.
                        case TBillPopupItem.bpiPTypeMenuShow:
                            break;

                        case TBillPopupItem.bpiPurchaseMenu:
                            break;

                        case TBillPopupItem.bpiPTypeMenu:
                            break;

                        case TBillPopupItem.bpiExchangeMenu:
                            break;

                        //增加或者减少一行
                        case TBillPopupItem.bpiAddRowUp:
                        case TBillPopupItem.bpiAddRowDown:
                        case TBillPopupItem.bpiDelRowOne:
                            // Row insert and delete are offered everywhere except view mode.
                            item.IsEnabled = BillModifyState != TBillModifyState.bmsLookOver;
                            break;

                        case TBillPopupItem.bpiRowFillAll:
                        case TBillPopupItem.bpiRowFillEmpty:
                        case TBillPopupItem.bpiRowClearAll:
                            // The item starts out visible and enabled. The checks below hide it,
                            // except that price and total can be turned back on.
                            item.IsVisible = true;
                            item.IsEnabled = true;

                            // Fill and clear are hidden on read-only, basic or fill-excluded
                            // columns and in view mode.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.bmsLookOver || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                item.IsVisible = false;
                                item.IsEnabled = false;
                            }
                            // Price and total are editable only when cost is carried. This
                            // overrides the general rule above, so fill is offered for them only
                            // when cost is on and no replacement text masks the column.
                            if (Form.MainGrid.FocusedColumn.DataField == FBills.BillMainFields[TBillColumnNumField.cntprice].szDataBaseName ||
                                Form.MainGrid.FocusedColumn.DataField == FBills.BillMainFields[TBillColumnNumField.cnttotal].szDataBaseName)
                            {
                                if (BillModifyState != TBillModifyState.bmsLookOver && Form.ckSetCost.IsChecked && string.IsNullOrEmpty(Form.MainGrid.FocusedColumn.ReplaceText))
                                {
                                    item.IsVisible = true;
                                    item.IsEnabled = true;
                                }
                                else { item.IsVisible = false; item.IsEnabled = false; }
                            }
                            break;

                        case TBillPopupItem.bpiCostCalculate:
                            // The cost-calculation item is always visible, and only its enabled
                            // state varies.
                            item.IsVisible = true;
                            // Cost calculation is offered only when cost is not set manually and
                            // the user may see cost.
                            item.IsEnabled = BillModifyState != TBillModifyState.bmsLookOver && !Form.ckSetCost.IsChecked && CheckDetailLimit(FuncDetailPowers.bill_ptype_view_cost);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads a saved bill. The base runs first, then the header from the first ndxData record,
        /// the kept values used on save, the state, the grid, serials, unit refresh, price
        /// read-only, and finally AfterLoadBill.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // Only the first header record is read, and it is cast to HashObject.
            HashObject teke = (HashObject)billData.GetValue<IList>("ndxData")[0];
            // Date and number are shown as the text the server returned.
            Form.edtBillDate.Text = teke.GetValue<string>("date");
            Form.edtBillNumber.Text = teke.GetValue<string>("number");

            // An id is kept only when its display name came back with it. A blank name clears the
            // id, so no dangling reference is saved again.
            Form.edtEType.Value = string.IsNullOrEmpty(teke.GetValue<string>("efullname")) ? "" : teke.GetValue<string>("etypeid");
            Form.edtEType.Text = teke.GetValue<string>("efullname");

            Form.edtDType.Value = string.IsNullOrEmpty(teke.GetValue<string>("dfullname")) ? "" : teke.GetValue<string>("projectid");
            Form.edtDType.Text = teke.GetValue<string>("dfullname");

            Form.edtKType.Value = string.IsNullOrEmpty(teke.GetValue<string>("kfullname")) ? "" : teke.GetValue<string>("ktypeid");
            Form.edtKType.Text = teke.GetValue<string>("kfullname");

            Form.edtKType2.Value = string.IsNullOrEmpty(teke.GetValue<string>("kfullname2")) ? "" : teke.GetValue<string>("ktypeid2");
            Form.edtKType2.Text = teke.GetValue<string>("kfullname2");

            Form.edtSummary.Text = teke.GetValue<string>("summary");
            LoadUserDefineData(teke);
            Form.edtOType.Value = string.IsNullOrEmpty(teke.GetValue<string>("ofullname")) ? "" : teke.GetValue<string>("otypeid");
            Form.edtOType.Text = teke.GetValue<string>("ofullname");
            // The Tag defaults to "0" when there is no accounting object. DisposeBillData reads it
            // as an int.
            Form.edtOType.Tag = string.IsNullOrEmpty(teke.GetValue<string>("ofullname")) ? "0" : teke.GetValue<string>("difatype");
            // The input number is kept on FBills so DisposeBillData can send it back for bills
            // already saved.
            FBills.inputno = teke.GetValue<string>("inputno");
            // An appoint value of 1 turns cost on. DisposeBillData writes the flag back as 1 or 0,
            // so the value survives a load and save.
            Form.ckSetCost.IsChecked = teke.GetValue<int>("appoint") == 1;

            // The original date, number and input name are kept in BillOldBillInfo alongside the
            // timestamp.
            BillOldBillInfo.obDate = teke.GetValue<string>("date");
            BillOldBillInfo.obNumber = teke.GetValue<string>("number");
            BillOldBillInfo.obInputName = teke.GetValue<string>("inputname");
            // The timestamp is kept for the optimistic-concurrency check when saving.
            // FormatBillXml sends it for every bill that is not a draft.
            BillOldBillInfo.obTimeStamp = teke.GetValue<int>("timestamp");
            AuditLeveal = teke.GetValue<int>("auditleveal");
            // The bill state has to be reset from the draft flag before the grid is filled and
            // before AfterLoadBill runs, because both depend on BillState.
            ReSetBillState(teke.GetValue<int>("draft"));

            IList detailData = billData.GetValue<IList>("details");
            // The detail rows are handed to the XML builder before the grid is refreshed, so save
            // can tell later which rows were changed.
            FBillXml.SetBackDetailData(new IList[] { detailData });
            // The grid shows exactly the loaded detail rows, replacing any rows it held.
            Form.MainGrid.Refresh(detailData);

            // Serial data is optional in the loaded bill and is skipped when absent.
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true);
            // Each loaded line is passed through ResetUnit so it displays in its saved unit.
            RefreshGridData();
            // Price and total become editable or read-only according to the cost flag just loaded.
            SetPriceColumnReadOnly();
            // AfterLoadBill receives the raw draft flag rather than the state derived from it.
            AfterLoadBill(teke.GetValue<int>("draft"));
        }

        /// <summary>
        /// Walks the grid rows by index from 0 to RecordCount - 1, running ResetUnit on every row
        /// that has a product and writing it back in place.
        /// </summary>
        private void RefreshGridData()
        {
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject data = Form.MainGrid.GetRowData(i);
                // Rows without a product id are placeholder rows and are skipped.
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cntptypeid].szDataBaseName)))//无效行跳过
                    continue;
                ResetUnit(Form.MainGrid, data);
                Form.MainGrid.ModifyRowData(i, data);
            }
        }

        /// <summary>
        /// Builds the save XML after the base. The bill state and concurrency timestamp are set on
        /// the builder before FormatAllXml, which receives the serial list built from the same
        /// BillData.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            if (BillState == TBillState.bsToBeAudited)//草稿
                FBillXml.TimeStamp = 0;
            else
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            // LoadBillSerialInfo is evaluated here, so serial info always matches the details
            // being saved.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// Produces one serial entry per serial number per line. Example: a line whose guid maps to
        /// 3 numbers yields 3 entries sharing that line's product, warehouse, batch and source
        /// fields. A guid missing from FBillSerialNo contributes nothing.
        /// </summary>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            List<TBillSerialInfo> serialInfoList = base.LoadBillSerialInfo(billData);
            // The base list is discarded. Serial info is rebuilt only from lines that have a
            // serial guid and manage serial numbers.
            serialInfoList.Clear();
            // One list variable is reused by every TryGetValue call in the loop.
            List<TBillSerialNo> lstSerial;
            foreach (BillDetail item in billData.Details)
            {
                if (string.IsNullOrEmpty(item.serialguid))
                    continue;
                TBillSerialInfo serialInfo;
                if (item.manageserialno == 0)
                {
                    continue;
                }
                if (FBillSerialNo.TryGetValue(item.serialguid, out lstSerial))
                {
                    for (int i = 0; i < lstSerial.Count; i++)
                    {
                        TBillSerialNo tbSerial = lstSerial[i];
                        serialInfo = new TBillSerialInfo();
                        // Each entry takes the bill code from billData but the type from
                        // FBills.realvchtype.
                        serialInfo.VchCode = billData.vchcode;
                        serialInfo.VchType = FBills.realvchtype;
                        serialInfo.DlyOrder = item.dlyorder;
                        serialInfo.PtypeId = item.ptypeid;
                        serialInfo.KtypeId = item.ktypeid;
                        // The four custom fields map from ftypeid, stypeid, c3typeid and c4typeid
                        // in that order.
                        serialInfo.Custom1 = item.ftypeid;
                        serialInfo.Custom2 = item.stypeid;
                        serialInfo.Custom3 = item.c3typeid;
                        serialInfo.Custom4 = item.c4typeid;
                        serialInfo.BlockNo = item.blockno;
                        serialInfo.ProDate = item.prodate;
                        serialInfo.Position = item.position;
                        serialInfo.SN = tbSerial.SerialNo;
                        serialInfo.Comment = tbSerial.Comment;
                        // Positive quantity counts as inbound and zero or negative as outbound.
                        if (item.qty > 0)
                            serialInfo.InOut = 1;
                        else
                            serialInfo.InOut = -1;
                        // Row number, price-scheme type and source links are copied from the line
                        // unchanged.
                        serialInfo.RowNo = item.rowNo;
                        serialInfo.UsedType = item.usedtype;
                        serialInfo.SourceVchCode = item.sourcevchcode;
                        serialInfo.SourceVchType = item.sourcevchtype;
                        serialInfo.SourceDlyOrder = item.sourcedlyorder;
                        serialInfoList.Add(serialInfo);
                    }
                }
            }

            return serialInfoList;
        }

        /// <summary>
        /// Turns the form into the BillData sent to the server. The header fields are set on the
        /// result, then every detail line is normalised to base units with rounded totals and equal
        /// prices.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData result = base.DisposeBillData(billData);
            // Period is the calendar month of the bill date (1 to 12).
            result.period = result.billdate.Month;
            // The stored input number is carried forward only for bills already saved. Written,
            // invalid and draft bills leave it as the base set it.
            if (BillState != TBillState.bsHaveWrit && BillState != TBillState.bsInvalid && BillState != TBillState.bsToBeAudited)
                result.inputno = FBills.inputno;
            // The bill total is SumTotal, while PackageCopyData uses SumTaxTotal. attach is always
            // 1.
            result.total = SumTotal;
            result.appoint = Form.ckSetCost.IsChecked ? 1 : 0;
            result.attach = 1;
            // The accounting object is written only when the editor has a value. Its Tag, which
            // may be an int or a string, is converted to the difatype integer.
            if (!Form.edtOType.Value.ToString().Equals(string.Empty))
            {
                result.difatype = Form.edtOType.Tag.ToInt32();
                result.atypeid = Form.edtOType.Value.ToString();
            }

            // custom5 numbers the lines from 1 in grid order.
            int teke = 0;
            // The loop works on billData.Details and numbers each line in its grid order.
            foreach (BillDetail item in billData.Details)
            {
                teke++;
                item.custom5 = teke.ToString();
                // The grid prices are captured before any unit conversion below changes price,
                // discountprice or taxprice.
                item.gridprice = item.price;
                item.griddiscountprice = item.discountprice;
                item.gridtaxprice = item.taxprice;
                // Every line takes the header's partner and both warehouses, replacing whatever
                // the line held.
                item.btypeid = result.btypeid;
                item.ktypeid2 = result.ktypeid2;
                item.ktypeid = result.ktypeid;
                item.usedtype = 1;//价格方案默认为1 为存货档案的
                item.groupId = 0;  // 配套项目id
                // A zero conversion rate is treated as 1, so the divisions below never divide by
                // zero for auxiliary units.
                item.unitrate1 = item.unitrate1 == 0 ? 1 : item.unitrate1;

                // For a draft, line orders are zeroed before saving.
                if (BillState == TBillState.bsToBeAudited)//草稿清0
                    item.dlyorder = 0;

                if (item.unit == (int)TUnitType.utfz)//辅助单位处理
                {
                    // Auxiliary-unit quantities are scaled to base units and prices are divided.
                    // Example: 3 boxes at 120 with rate 12 gives 36 units at 10.
                    item.qty = Func.ToQty(item.qty) * item.unitrate1;
                    item.price = item.price / item.unitrate1;
                    item.discountprice = item.discountprice / item.unitrate1;
                    item.taxprice = item.taxprice / item.unitrate1;

                    double costPrice = item.costprice / item.unitrate1;
                    // A converted cost price is kept only when it is positive, so a zero or
                    // negative cost is not written over the stored value.
                    if (costPrice > 0.00001)
                        item.costprice = costPrice;
                }
                else if (item.unit == (int)TUnitType.utUnit)
                {
                    // unitrate2 is not guarded against zero the way unitrate1 is above.
                    item.qty = Func.ToQty(item.qty) * item.unitrate2;
                    item.price = item.price / item.unitrate2;
                    item.discountprice = item.discountprice / item.unitrate2;
                    item.taxprice = item.taxprice / item.unitrate2;
                    double costPrice = item.costprice / item.unitrate2;
                    if (costPrice > 0.00001)
                        item.costprice = costPrice;
                }

                // The base quantity always wins in the end, overriding the scaled quantity above.
                item.qty = Func.ToQty(item.baseqty);
                // Both auxiliary quantities are rounded with Func.ToQty and are not converted.
                item.fzqty = Func.ToQty(item.fzqty);
                item.fzqty2 = Func.ToQty(item.fzqty2);

                item.toqty = Func.ToQty(item.toqty);
                item.total = Func.ToTotal(item.total);
                // A transfer has no discount or tax, so every total collapses to the plain total.
                item.discount = 1;
                item.discounttotal = item.total;
                item.tax = 0;
                item.taxtotal = 0;
                item.tax_total = item.total;
                // The remaining money totals are rounded with Func.ToTotal, and freedom fields 14
                // to 16 with Func.ToNumFreeDom.
                item.costtotal = Func.ToTotal(item.costtotal);
                item.invoicetotal = Func.ToTotal(item.invoicetotal);
                item.vchtotal = Func.ToTotal(item.vchtotal);
                item.gatheringtotal = Func.ToTotal(item.gatheringtotal);
                item.freedom14 = Func.ToNumFreeDom(item.freedom14);
                item.freedom15 = Func.ToNumFreeDom(item.freedom15);
                item.freedom16 = Func.ToNumFreeDom(item.freedom16);

                // Bill types with dynamic price precision round to tax-price digits, the others to
                // price digits. All three price fields end up equal.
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

            return result;
        }

        /// <summary>
        /// 选择器单据条件
        /// </summary>
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // After the base, a BillAllotGridSelector bound to the owning grid, FBills and the
            // form handles the column selection. The owning grid is cast with as, so a
            // non-CMXWGrid grid passes null.
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            BillAllotGridSelector allotGridSelector = new BillAllotGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, Form);
            allotGridSelector.DoPtypColumnSelected(sender);

        }
        /// <summary>
        /// 选择器查询条件
        /// </summary>
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            // Sets the product selector's options and filters before it opens. Example: on
            // pfullname with an empty row the options are ShowPType, AllowEmpty and StockNumber
            // plus the service and serial-number options. On a filled row they are AllowEmpty plus
            // those two.
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            if (column.DataField == "pusercode" ||
                    column.DataField == "pfullname")//有存货档案数据的情况
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.ShowPType, BaseSelectOption.AllowEmpty, BaseSelectOption.StockNumber };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.AllowEmpty };

                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.ShowServicePType);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.SerialNumberPType);
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.AllowEmpty };
            // The bill date is sent under both "billDate" and "billdate", with the same text.
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text; // 单据日期
            // The product selector is scoped to the issuing warehouse (edtKType2).
            column.SelectorPageParams["ktypeid"] = Form.edtKType2.Value;
            // The typed text is used as a filter only when the user actually changed it.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            // The real bill type is passed alongside vchtype.
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            column.SelectorPageParams["billdate"] = billDateEdit.Text; // 单据日期

        }

        /// <summary>
        /// 单行验证
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Cancels editing whenever ColumnCanModify refuses the cell, so every edit rule lives
            // in that one method.
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string vchCode = e.Column.DataField;
            IHashObject rowData = (IHashObject)e.RowData;
            if (!this.ColumnCanModify(e.Column, e.RowIndex, rowData))
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Decides cell editability: base rules first, then the product rule, auxiliary quantity
        /// checks, the batch and custom-field management flags, and cost for price and total. Any
        /// column not named returns true.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;

            string szName = column.DataField;
            // On a line with no product, only the product and warehouse columns can be edited.
            if (szName != "pusercode" &&
                szName != "pfullname" &&
                szName != "kusercode" &&
                szName != "kfullname")
            {
                if (data == null || (string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))))
                    return false;
            }

            // The first auxiliary quantity column is editable only when BillFunction allows it for
            // this row.
            if (szName.Equals(FBills.BillMainFields[TBillColumnNumField.cntfzqty].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data)) return false;
            }
            // The second auxiliary quantity column follows the matching BillFunction check.
            if (szName.Equals(FBills.BillMainFields[TBillColumnNumField.cntfzqty2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data)) return false;
            }

            //批次
            if (((szName.Equals(FBills.BillMainFields[TBillColumnNumField.cntblockno].szDataBaseName)) ||
                (szName.Equals(FBills.BillMainFields[TBillColumnNumField.cntprodate].szDataBaseName))) &&
                data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.cntmanageblockno].szDataBaseName, 0) == 0)
                return false;
            //自定义1
            else if (szName.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.cntmanagecustom1].szDataBaseName, 0) == 0)
                return false;
            //自定义2
            else if (szName.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.cntmanagecustom2].szDataBaseName, 0) == 0)
                return false;
            //自定义3
            else if (szName.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.cntmanagecustom3].szDataBaseName, 0) == 0)
                return false;
            //自定义4
            else if (szName.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.cntmanagecustom4].szDataBaseName, 0) == 0)
                return false;
            else if (szName.Equals(FBills.BillMainFields[TBillColumnNumField.cntprice].szDataBaseName) ||
                szName.Equals(FBills.BillMainFields[TBillColumnNumField.cnttotal].szDataBaseName))
                return Form.ckSetCost.IsChecked;
            else
                return true;
        }

        /// <summary>
        /// Handles the cost check box. It refreshes price and total editability, then enables or
        /// requires the accounting object, clearing it when cost is switched off.
        /// </summary>
        internal void DoSetCostClick(object sender, EventArgs e)
        {
            SetPriceColumnReadOnly();
            // Here the editor follows only the check box. SetButtonEnable additionally blocks it
            // in view mode.
            Form.edtOType.IsEnabled = Form.ckSetCost.IsChecked;
            FBills.BillTitles[TBillTitleProperty.bthOType].required = Form.ckSetCost.IsChecked;
            if (!Form.ckSetCost.IsChecked)                            //不计成本
            {
                Form.edtOType.Value = "";
                Form.edtOType.Text = "";
                Form.edtOType.Tag = 0;
                Form.edtOType.LabelTextColor = "Black";
            }
            else
            {
                Form.edtOType.LabelTextColor = "Blue";
                // Switching cost on loads the default accounting object for this bill type from
                // the server.
                IHashObject data = Service.GetDefaultOtype(FBills.vchtype);
                // The default record value arrives as a string and is stored in Tag as an int,
                // which DisposeBillData later sends as difatype.
                Form.edtOType.Tag = data.GetValue<string>("defaultotyperec").ToInt32();
                Form.edtOType.Value = data.GetValue<string>("defaultotypeid");
                Form.edtOType.Text = data.GetValue<string>("defaultotypename");
            }
        }

        /// <summary>
        /// Makes price and total editable while cost is carried. Otherwise they revert to the
        /// readOnly flag configured in BillMainFields. ColumnCanModify enforces the same rule per
        /// cell.
        /// </summary>
        private void SetPriceColumnReadOnly()
        {
            Column priceColumn = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cntprice].szDataBaseName);
            // A column with replacement text keeps whatever read-only state it already has.
            if (string.IsNullOrEmpty(priceColumn.ReplaceText))//无替代情况
            {
                if (Form.ckSetCost.IsChecked)
                    priceColumn.IsReadOnly = false;
                else
                    priceColumn.IsReadOnly = FBills.BillMainFields[TBillColumnNumField.cntprice].readOnly;
            }

            // The total column follows exactly the same rule as price.
            Column totalColumn = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cnttotal].szDataBaseName);
            if (string.IsNullOrEmpty(totalColumn.ReplaceText))//无替代情况
            {
                if (Form.ckSetCost.IsChecked)
                    totalColumn.IsReadOnly = false;
                else
                    totalColumn.IsReadOnly = FBills.BillMainFields[TBillColumnNumField.cnttotal].readOnly;
            }
            // The grid overload of RefreshGridData redraws the grid after the column flags change.
            RefreshGridData(Form.MainGrid);
        }

        /// <summary>
        /// Reacts to text edits in selector columns. Emptying the text of a filled product,
        /// warehouse or custom column clears the linked id and names on that line.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // A change raised by a selector picking a value is consumed once and ignored here.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            // The sender is taken as a SelectorColumn, and its owning grid supplies the selected
            // row.
            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = column.OwningGrid as XWGrid;
            switch (column.DataField)
            {
                //存货清空后清空整行
                case "pusercode":
                case "pfullname":
                    // Clearing the product text on a filled line clears the whole line.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "kusercode":
                case "kfullname":
                    //清空仓库信息
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject data = grid.SelectedRowData;
                            data["ktypeid"] = "";
                            data["kusercode"] = "";
                            data["kfullname"] = "";
                            // A line left without a product after its warehouse is cleared is
                            // emptied completely.
                            if (!string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                                grid.ModifySelectedRowData(data);
                            else
                                grid.ModifySelectedRowData(null);
                        }
                    }
                    break;
                //自定义项清空
                case "ct1fullname":
                    // For custom field 1 only the id and name are cleared. The line itself is
                    // kept.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject data = grid.SelectedRowData;
                            data["ftypeid"] = "";
                            data["ct1fullname"] = "";
                            grid.ModifySelectedRowData(data);
                        }
                    }
                    break;
                case "ct2fullname":
                    // Custom field 2 is cleared the same way, through stypeid and ct2fullname.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject data = grid.SelectedRowData;
                            data["stypeid"] = "";
                            data["ct2fullname"] = "";
                            grid.ModifySelectedRowData(data);
                        }
                    }
                    break;
            }
        }

        #region MyRegion
        /// <summary>
        /// 选择批次号数据加载
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)   
        {
            // Opens the batch picker for a line and merges the chosen batches into the grid. The
            // base runs first, and the guards below stop the picker for view mode, lines without a
            // product, and products without batch management.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);           
            // Batch selection runs only while editing, on a line with a product that manages
            // batches.
            if (BillModifyState == TBillModifyState.bmsLookOver) return;      
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.cntmanageblockno].szDataBaseName) == 0)
                return;
            // AOldRow is the insert anchor and moves forward as lines are inserted. selectRow
            // stays on the line the picker was opened from.
            int AOldRow = ARow;
            int selectRow = AOldRow;
            // Records whether the current line has already taken a batch in this selection.
            bool hasRefreshSelectRow = false;

            // Batches are looked up in the issuing warehouse.
            string sKTypeId = Form.edtKType2.Value.ToString();

            //得到批次等信息
            HashObject param = new HashObject();
            // The lookup is by product and warehouse, with no partner and no product-set id.
            param["style"] = TSelectPStyle.PTypeOrKType;
            param["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.cntptypeid].szDataBaseName);
            param["ktypeid"] = sKTypeId;
            param["btypeid"] = "";
            param["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.cntct1typeid].szDataBaseName);
            param["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.cntct2typeid].szDataBaseName);
            param["custom3"] = data.GetValue<string>("c3typeid", "");
            param["custom4"] = data.GetValue<string>("c4typeid", "");
            param["pstypeid"] = "";
            // The lookup also uses the real bill type and the bill date text.
            param["vchtype"] = FBills.realvchtype;
            param["billdate"] = billDateEdit.Text;

            // The line's current base quantity, or 0, goes to the picker as the requested
            // quantity.
            param["qty"] = data.GetValue<double>("baseqty", 0);
            StocksGoodsAction action = new StocksGoodsAction();//批次选择器类
            action.PageParams = param;           
            // ShowModal does not block. The result comes through OnSelected, attached just after.
            action.Form.ShowModal();//异步非阻塞操作
            // The handler closes over data, ARow, AOldRow, selectRow and hasRefreshSelectRow, and
            // the multi-batch branch updates the last three as it goes.
            action.OnSelected += (e) =>
            {                  
                    // An empty result falls into the multi-batch loop and changes no line.
                    HashObjectList resultList = (HashObjectList)e.Value;
                    // One batch picked: the current line takes its warehouse, custom fields and
                    // batch values in place.
                    if (resultList.Count == 1)
                    {
                        // The warehouse is copied only when the grid has a warehouse column. Each
                        // custom field is copied only when its column name is configured.
                        if (BillFunction.CheckKtypeColExists(AGrid))
                        {
                            data["ktypeid"] = resultList[0].GetValue<string>("ktypeid");
                            data["kusercode"] = resultList[0].GetValue<string>("ktypeid_kusercode");
                            data["kfullname"] = resultList[0].GetValue<string>("ktypeid_kfullname");
                        }
                        if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.cntct1typeid].szDataBaseName))
                        {
                            data["ftypeid"] = resultList[0].GetValue<string>("ftypeid");
                            data["ct1fullname"] = resultList[0].GetValue<string>("ftypeid_ffullname");
                        }
                        if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.cntct2typeid].szDataBaseName))
                        {
                            data["stypeid"] = resultList[0].GetValue<string>("stypeid");
                            data["ct2fullname"] = resultList[0].GetValue<string>("stypeid_sfullname");
                        }
                        if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.cntC3typeid].szDataBaseName))
                            data["c3typeid"] = resultList[0].GetValue<string>("c3typeid");
                        if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.cntC4typeid].szDataBaseName))
                            data["c4typeid"] = resultList[0].GetValue<string>("c4typeid");  
                        // Batch number and production date are always copied from the single pick.
                        data[AGrid.CMVchNumbers[TBillColumnNumField.cntblockno].szDataBaseName] = resultList[0].GetValue<string>("blockno");
                        data[AGrid.CMVchNumbers[TBillColumnNumField.cntprodate].szDataBaseName] = resultList[0].GetValue<string>("prodate");

                        // A picked quantity near zero (at most 1e-5) leaves the line quantity
                        // unchanged.
                        if (Math.Abs(resultList[0].GetValue<double>("inputqty")) > 1e-5)
                            data[AGrid.CMVchNumbers[TBillColumnNumField.cntbaseqty].szDataBaseName] = resultList[0].GetValue<double>("inputqty");
                        // The row is written back before the base-quantity recalculation runs on
                        // it.
                        AGrid.ModifySelectedRowData(data);
                        //计算数量
                        IHashObject oldData = data.Clone();
                        Column aqtyColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.cntbaseqty].szDataBaseName);
                        ColumnChangeEventArgs args = new ColumnChangeEventArgs(data, ARow, aqtyColumn, data.GetValue<double>(aqtyColumn.DataField), oldData.GetValue<double>(aqtyColumn.DataField));
                        BillCalc.GridBaseQtyColumnChange(aqtyColumn, args, -1, true, oldData);

                        // Quantity formulas run only when a quantity was picked. Batch and date
                        // formulas always run.
                        if (Math.Abs(resultList[0].GetValue<double>("inputqty")) > 1e-5)
                            CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.cntbaseqty].szDataBaseName, AGrid.SelectedRowIndex, false);
                        //效期计算               
                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.cntblockno].szDataBaseName, AGrid.SelectedRowIndex, false);
                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.cntprodate].szDataBaseName, AGrid.SelectedRowIndex, false);
                    }
                    else
                    {
                        
                        #region 
                        // Several batches picked: each goes onto an existing line with the same
                        // product, warehouse, custom fields, batch and date, or else onto the
                        // current line, or else onto a new line inserted after it.
                        for (int i = 0; i < resultList.Count; i++)
                        {
                            // For each picked batch, a clone of the original line with its line
                            // order cleared is prepared in case a new line must be inserted.
                            bool isExist = false;
                            IHashObject result = data.Clone();
                            result["dlyorder"] = 0;//清空行号
                            IHashObject item = resultList[i];

                            BillBlockNoInfoSearch:
                            ;
                            // The search key is built from the picked batch's product, warehouse
                            // and four custom ids.
                            TBillBlockNoInfo blockNoSerchInfo = new TBillBlockNoInfo();
                            blockNoSerchInfo.PtypeId = item.GetValue<string>("ptypeid","");
                            blockNoSerchInfo.KtypeId = item.GetValue<string>("ktypeid","");
                            blockNoSerchInfo.UserDefined01 = item.GetValue<string>("ftypeid","");
                            blockNoSerchInfo.UserDefined02 = item.GetValue<string>("stypeid", "");
                            blockNoSerchInfo.UserDefined03 = item.GetValue<string>("c3typeid", "");
                            blockNoSerchInfo.UserDefined04 = item.GetValue<string>("c4typeid", "");

                            //查找同批次的行
                            for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                            {
                                // Empty grid rows are skipped during the search.
                                IHashObject tempdata = AGrid.GetRowData(j);
                                if (tempdata == null)
                                    continue;
                                String ptypeid = tempdata.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.cntptypeid].szDataBaseName, "");
                                // Existing lines are compared against the header issuing
                                // warehouse, not against the line's own warehouse.
                                String ktypeid = Form.edtKType2.Value.ToString();
                                String blockno = tempdata.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.cntblockno].szDataBaseName, "");
                                String prodate = tempdata.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.cntprodate].szDataBaseName, "");
                                String blockno1 = tempdata.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.cntct1typeid].szDataBaseName, "");
                                String blockno2 = tempdata.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.cntct2typeid].szDataBaseName, "");
                                String blockno3 = tempdata.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.cntC3typeid].szDataBaseName, "");
                                String blockno4 = tempdata.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.cntC4typeid].szDataBaseName, "");

                                // A line matches only when all six ids and the batch agree and the
                                // production dates agree, with an empty or null grid date counted
                                // as "".
                                if (blockNoSerchInfo.PtypeId.Equals(ptypeid) && blockNoSerchInfo.KtypeId.Equals(ktypeid) &&
                                    blockNoSerchInfo.UserDefined01.Equals(blockno1) && blockNoSerchInfo.UserDefined02.Equals(blockno2)
                                    && blockNoSerchInfo.UserDefined03.Equals(blockno3) && blockNoSerchInfo.UserDefined04.Equals(blockno4)
                                    && item.GetValue<string>("blockno").Equals(blockno) && item.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(prodate) ? "" : prodate))
                                {
                                    // The snapshot gives the recalculation the line's previous
                                    // base quantity.
                                    IHashObject oldData = tempdata.Clone();//更新数据前保存好老的数据
                                    if (Math.Abs(item.GetValue<double>("inputqty")) > 1e-5)//数量不为零
                                        tempdata[AGrid.CMVchNumbers[TBillColumnNumField.cntbaseqty].szDataBaseName] = item.GetValue<double>("inputqty");
                                    // A matched line's base quantity is replaced by the picked
                                    // quantity, not added to it. Example: a line at 5 with 3
                                    // picked becomes 3.
                                    AGrid.ModifyRowData(j, tempdata);

                                    Column aqtyColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.cntbaseqty].szDataBaseName);
                                    ColumnChangeEventArgs args = new ColumnChangeEventArgs(tempdata, j, aqtyColumn, tempdata.GetValue<double>(aqtyColumn.DataField), oldData.GetValue<double>(aqtyColumn.DataField));
                                    BillCalc.GridBaseQtyColumnChange(aqtyColumn, args, j, true, oldData);

                                    if (Math.Abs(item.GetValue<double>("inputqty")) > 1e-5)
                                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.cntbaseqty].szDataBaseName, j, false);

                                    isExist = true;
                                    // Once the current line has taken a batch it is never
                                    // overwritten by a later batch.
                                    if (j == selectRow)
                                        hasRefreshSelectRow = true;
                                    // Only the first matching line is updated.
                                    break;
                                }
                            }
                            // With no matching line, the batch fills the current line if it is
                            // still free, and otherwise goes onto a new line.
                            if (!isExist)//没有找到对应数据去更新 
                            {
                                #region
                                if (!hasRefreshSelectRow)//先更新当前行
                                {
                                    // The current line's row data is changed in place, starting
                                    // with its batch and date.
                                    IHashObject oldData = AGrid.GetRowData(selectRow);
                                    oldData[AGrid.CMVchNumbers[TBillColumnNumField.cntblockno].szDataBaseName] = item.GetValue<string>("blockno");
                                    oldData[AGrid.CMVchNumbers[TBillColumnNumField.cntprodate].szDataBaseName] = item.GetValue<string>("prodate");

                                    if (BillFunction.CheckKtypeColExists(AGrid))//需要绑定仓库
                                    {
                                        oldData["ktypeid"] = item.GetValue<string>("ktypeid");
                                        oldData["kusercode"] = item.GetValue<string>("ktypeid_kusercode");
                                        oldData["kfullname"] = item.GetValue<string>("ktypeid_kfullname");
                                    }

                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.cntct1typeid].szDataBaseName))
                                    {
                                        oldData["ftypeid"] = item.GetValue<string>("ftypeid");
                                        oldData["ct1fullname"] = item.GetValue<string>("ftypeid_ffullname");
                                    }
                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.cntct2typeid].szDataBaseName))
                                    {
                                        oldData["stypeid"] = item.GetValue<string>("stypeid");
                                        oldData["ct2fullname"] = item.GetValue<string>("stypeid_sfullname");
                                    }
                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.cntC3typeid].szDataBaseName))
                                        oldData["c3typeid"] = item.GetValue<string>("c3typeid");
                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.cntC4typeid].szDataBaseName))
                                        oldData["c4typeid"] = item.GetValue<string>("c4typeid");                      
                                    
                                    // This clone is taken before the quantity is set, so the
                                    // recalculation sees the old base quantity.
                                    IHashObject oldDataClone=oldData.Clone();
                                    if (Math.Abs(item.GetValue<double>("inputqty")) > 1e-5)
                                        oldData[AGrid.CMVchNumbers[TBillColumnNumField.cntbaseqty].szDataBaseName] = item.GetValue<double>("inputqty");
                                    AGrid.ModifyRowData(selectRow, oldData);

                                    //计算                              
                                    Column aqtyColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.cntbaseqty].szDataBaseName);
                                    ColumnChangeEventArgs args = new ColumnChangeEventArgs(oldData, selectRow, aqtyColumn, oldData.GetValue<double>(aqtyColumn.DataField), oldDataClone.GetValue<double>(aqtyColumn.DataField));
                                    BillCalc.GridBaseQtyColumnChange(aqtyColumn, args, selectRow, true, oldDataClone);

                                    if (Math.Abs(item.GetValue<double>("inputqty")) > 1e-5)
                                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.cntbaseqty].szDataBaseName, selectRow, false);
                                    //效期计算               
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.cntblockno].szDataBaseName, selectRow, false);
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.cntprodate].szDataBaseName, selectRow, false);
                                    // From here on the current line is taken, and later unmatched
                                    // batches are inserted as new lines.
                                    hasRefreshSelectRow = true;
                                }
                                else//插入新行
                                {
                                    // The new line's warehouse and custom fields come from the
                                    // picked batch, under the same column conditions as above.
                                    if (BillFunction.CheckKtypeColExists(AGrid))//需要绑定仓库
                                    {
                                        result["ktypeid"] = item.GetValue<string>("ktypeid");
                                        result["kusercode"] = item.GetValue<string>("ktypeid_kusercode");
                                        result["kfullname"] = item.GetValue<string>("ktypeid_kfullname");
                                    }
                                    
                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.cntct1typeid].szDataBaseName))
                                    {
                                        result["ftypeid"] = item.GetValue<string>("ftypeid");
                                        result["ct1fullname"] = item.GetValue<string>("ftypeid_ffullname");
                                    }
                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.cntct2typeid].szDataBaseName))
                                    {
                                        result["stypeid"] = item.GetValue<string>("stypeid");
                                        result["ct2fullname"] = item.GetValue<string>("stypeid_sfullname");
                                    }
                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.cntC3typeid].szDataBaseName))
                                        result["c3typeid"] = item.GetValue<string>("c3typeid");
                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.cntC4typeid].szDataBaseName))
                                        result["c4typeid"] = item.GetValue<string>("c4typeid"); 

                                    result[AGrid.CMVchNumbers[TBillColumnNumField.cntblockno].szDataBaseName] = item.GetValue<string>("blockno");
                                    result[AGrid.CMVchNumbers[TBillColumnNumField.cntprodate].szDataBaseName] = item.GetValue<string>("prodate");
                                    // The inserted line gets spid 0 and a fresh unique key, so it
                                    // is distinct from the line it was cloned from.
                                    result[AGrid.CMVchNumbers[TBillColumnNumField.cntspid].szDataBaseName] = 0;
                                    result[AGrid.CMVchNumbers[TBillColumnNumField.cntUniqueKey].szDataBaseName] = Guid.NewGuid().ToString();
                                    // New lines go in directly after the last one inserted, so the
                                    // batches stay in the order they were picked.
                                    AGrid.InsertForceRowData(AOldRow, result);
                                    IHashObject oldDataClone = result.Clone();//更新数据前保存好老的数据
                                    if (Math.Abs(item.GetValue<double>("inputqty")) > 1e-5)
                                        result[AGrid.CMVchNumbers[TBillColumnNumField.cntbaseqty].szDataBaseName] = item.GetValue<double>("inputqty");

                                    //计算数量  
                                    Column aqtyColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.cntbaseqty].szDataBaseName);
                                    // The new row is at AOldRow + 1, and the recalculation and
                                    // formulas are addressed there.
                                    ColumnChangeEventArgs args = new ColumnChangeEventArgs(result, AOldRow + 1, aqtyColumn, result.GetValue<double>(aqtyColumn.DataField), oldDataClone.GetValue<double>(aqtyColumn.DataField));
                                    BillCalc.GridBaseQtyColumnChange(aqtyColumn, args, AOldRow + 1, true, oldDataClone);

                                    if (Math.Abs(item.GetValue<double>("inputqty")) > 1e-5)
                                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.cntbaseqty].szDataBaseName, AOldRow + 1, false);
                                    //效期计算               
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.cntblockno].szDataBaseName, AOldRow + 1, false);
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.cntprodate].szDataBaseName, AOldRow + 1, false);
                                    // The insert position moves forward, so the next new line
                                    // comes after this one.
                                    AOldRow = AOldRow + 1;
                                }
                                #endregion
                            }
                        }
                        #endregion
                    }                        

                    // When asked, focus moves to the next editable column after the batch column.
                    if (ASelectNextCol)
                    {
                        Column column = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                        if (column != null) column.Focus();
                    }
                // Any selection puts the bill into edit state, even when no line changed.
                BillModifyState = TBillModifyState.bmsEdit;            
            };
        }

        /// <summary>
        /// Lets the user pick a source receipt line for the selected row and stores its code, type,
        /// line order and number in the control columns of that row.
        /// </summary>
        public override void DoMainGridInNumberDblClick(object sender, EventArgs e)//出库单的入库单号
        {
            base.DoMainGridInNumberDblClick(sender, e);
            if (BillModifyState == TBillModifyState.bmsLookOver) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;

            // Source receipt lookup applies only to products whose cost mode is set.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")) || rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.cntcostmode].szDataBaseName, 0) == 0) return;
            // A line's own warehouse is used when the grid has a warehouse column and the line has
            // one. Otherwise the header edtKType is used.
            bool hasKtypeColumn = BillFunction.CheckKtypeColExists(Form.MainGrid);
            IHashObject param = new HashObject();
            param["billDate"] = billDateEdit.Text;
            param["vchtype"] = FBills.vchtype;
            param["vchcode"] = FBills.vchcode;
            param["PTypeId"] = rowData.GetValue<string>("ptypeid");
            if (hasKtypeColumn)
                param["KTypeId"] = (string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid"))) ? Form.edtKType.Value.ToString() : rowData.GetValue<string>("ktypeid");
            else
                param["KTypeId"] = Form.edtKType.Value.ToString();
            CommonClient.Bills.BillByStockNumberSelecor.GetBookBillByStockNumberAction action = new CommonClient.Bills.BillByStockNumberSelecor.GetBookBillByStockNumberAction();
            action.PageParams = param;
            // The query dialog is shown first and the selection handler is attached right after.
            action.ShowQueryModal();
            action.OnSelected += (result) => 
            {
                // The chosen receipt's identifiers are written into the row and then pushed back
                // to the grid.
                rowData[FBills.BillMainFields[TBillColumnNumField.cntcontrolvchcode].szDataBaseName] = result.GetValue<int>("vchcode");
                rowData[FBills.BillMainFields[TBillColumnNumField.cntcontrolvchtype].szDataBaseName] = result.GetValue<int>("vchtype");
                rowData[FBills.BillMainFields[TBillColumnNumField.cntcontrolDlyOrder].szDataBaseName] = result.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.cntcontrolNumber].szDataBaseName] = result.GetValue<string>("number");
                Form.MainGrid.ModifySelectedRowData(rowData);
            }; 
        }
        #endregion
        /// <summary>
        /// 辅助计量换算  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)//单位双击事件
        {
            // Lets the user switch the selected line between its units through a unit selector.
            // The handler runs only when the chosen unit differs from the current one.
            base.DoMainGridBaseUnitDblClick(sender, e);
            if (BillModifyState == TBillModifyState.bmsLookOver) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;

            // The snapshot is taken before any change so the unit recalculation can compare
            // against it.
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            // The three unit names come from the base, second and third unit columns, with "" as
            // the default.
            var unitA = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cntbaseunit].szDataBaseName, "");
            var unitB = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cntunit2].szDataBaseName, "");
            var unitC = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cntunit3].szDataBaseName, "");
            // Needs a base unit and at least one more unit to switch to.
            if (unitA.Equals(string.Empty) || unitB.Equals(string.Empty) && unitC.Equals(""))
                return;
            // For bill types that allow zero quantity, a zero-quantity line cannot change unit.
            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype))
                if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.cntqty].szDataBaseName, 0.00)) < 1e-7) return;

            HashObject param = new HashObject();
            param["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            // The unit selector receives only the product id.
            CommonClient.Selector.SelectUnitAction action = new CommonClient.Selector.SelectUnitAction();
            action.PageParams = param;
            action.Form.ShowModal();
            action.OnSelected += (result) =>
            {
                // Both the current and the chosen unit default to 1 when missing.
                int oldUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.cntunit].szDataBaseName, 1);
                int newUnit = Convert.ToInt32(result.GetValue<int>("unit", 1));
                if (oldUnit != newUnit)
                {
                    ChangeUnit(rowData, oldData, oldUnit, newUnit, result);
                }
            };
        }

        #region
        /// <summary>
        /// Applies a unit change to the selected line. It sets the new unit, runs the unit
        /// recalculation against the pre-change snapshot, lets AfterChangeUnit adjust the row, and
        /// writes it to the grid.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // Near-zero quantities are set to exactly 0 before the recalculation.
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.cntqty].szDataBaseName, 0.00)) < 1e-7)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.cntqty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.cntbaseqty].szDataBaseName] = 0;                  
            }
            // The unit is written under the literal "unit" key before the recalculation reads it.
            rowData["unit"] = newUnit;
            // The recalculation is called with null args and row index -1, and the snapshot taken
            // before the change is passed as old data.
            BillCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cntunit].szDataBaseName), null, -1, true, oldData);
            AfterChangeUnit(Form.MainGrid, rowData);
            Form.MainGrid.ModifySelectedRowData(rowData);
        }
        #endregion
        /// <summary>
        /// 套用模板
        /// </summary>
        internal void DobtnLoadTemplateClick(object sender, EventArgs e)
        {
            // Applies one or more templates. For each chosen template the service returns its
            // component lines for the bill type, date, header warehouse edtKType, quantity and
            // template id, and each component is priced and appended as a grid line.
            CommonClient.Report.Template.CallTemplateAction action = new CommonClient.Report.Template.CallTemplateAction();
            IHashObject param = new HashObject();
            // Mode 0, with empty template number, name, product and comment and a zero Custom3, is
            // passed to the picker.
            param["lMode"] = 0;
            // Template type 140 is passed to the template picker as a fixed value.
            param["VchType"] = 140;
            param["ModeNum"] = "";
            param["ModeNam"] = "";
            param["PTypeId"] = "";
            param["Comment"] = "";
            param["Custom3"] = 0;
            action.PageParams = param;
            // The picker opens at 760 by 500.
            action.Form.Height = 500;
            action.Form.Width = 760;
            action.Form.ShowModal();
            action.OnSelected += (resultList) =>
            {
                // Applying a template replaces every line in the grid.
                Form.MainGrid.Clear();
                foreach (IHashObject item in resultList)
                {
                    // dNewQty is the number of template sets requested for this template.
                    double dQty = item.GetValue<double>("dNewQty");
                    double dSummaryQty = 0;
                    // The component list is fetched synchronously, once per chosen template.
                    IList list = Service.GetTemplateList(FBills.vchtype, Form.edtBillDate.Text,Form.edtKType.Value.ToString(),dQty, item.GetValue<int>("nID"));
            
                    foreach (object t in list)
                    {
                        HashObject itobj = t as HashObject;
                        IHashObject model = new HashObject();
                        // The price lookup uses the bill type, price procedure, date and header
                        // warehouse, with no partner, no customs, no batch, discount 1 and tax
                        // rate 0.
                        TBillPtypePriceParam tBillPtypePriceParam = new TBillPtypePriceParam();
                        tBillPtypePriceParam.VchType = FBills.vchtype;
                        tBillPtypePriceParam.ProcName = FBills.BillPtypePriceProcName;
                        tBillPtypePriceParam.BillDate = Form.edtBillDate.Text;
                        tBillPtypePriceParam.BtypeId = "";
                        tBillPtypePriceParam.KtypeId = Form.edtKType.Value.ToString();
                        tBillPtypePriceParam.PtypeId = itobj.GetValue<string>("ptypeid");
                        tBillPtypePriceParam.Custom1 = "";
                        tBillPtypePriceParam.Custom2 = "";
                        tBillPtypePriceParam.Custom3 = "";
                        tBillPtypePriceParam.Custom4 = "";
                        tBillPtypePriceParam.BlockNo = "";
                        tBillPtypePriceParam.ProDate = "";
                        tBillPtypePriceParam.Discount = 1;
                        tBillPtypePriceParam.TaxRate = 0;
                        // Line quantity is the requested template multiplier times the component
                        // quantity. Example: 5 sets with 2 per set gives 10.
                        tBillPtypePriceParam.Qty = dQty * itobj.GetValue<double>("qty");
                        //验证
                        Galbenia.Windows.Common.UIUtils.CheckError(Math.Abs(tBillPtypePriceParam.Qty) > 1e+8, "模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");

                        // The looked-up price is stored on the component record but not copied
                        // into the line.
                        var tBillPtypePriceInfo = new DataBaseSelector().GetBillPtypePrice(FBills, tBillPtypePriceParam);
                        itobj["price"] = tBillPtypePriceInfo.Price;
                        // The quantity is rounded and made positive. Example: 5 sets times -2
                        // gives 10.
                        dSummaryQty = Math.Abs(Func.ToQty(dQty * itobj.GetValue<double>("qty")));
                        // dSummaryQty is already an absolute value, so only the upper bound can
                        // trigger. The grid is cleared before the error is raised.
                        if (dSummaryQty < -1e+8 || dSummaryQty > 1e+8)
                        {
                            Form.MainGrid.Clear();
                            Form.MainGrid.SelectedRowIndex = 0;
                            CommonFunc.ThrowErrorMsg("模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                        }

                        // The line is built from the component's product fields under the database
                        // column names from BillMainFields.
                        model["ptypeid"] = itobj.GetValue<string>("ptypeid");
                        model[FBills.BillMainFields[TBillColumnNumField.cntunitname].szDataBaseName] = itobj.GetValue<string>("unit");
                        model[FBills.BillMainFields[TBillColumnNumField.cntbaseunit].szDataBaseName] = itobj.GetValue<string>("unit");
                        model[FBills.BillMainFields[TBillColumnNumField.cntunitfz].szDataBaseName] = itobj.GetValue<string>("unitfz");
                        model[FBills.BillMainFields[TBillColumnNumField.cntunit2].szDataBaseName] = itobj.GetValue<string>("unit2");
                        model[FBills.BillMainFields[TBillColumnNumField.cntunit3].szDataBaseName] = itobj.GetValue<string>("unit3");
                        model[FBills.BillMainFields[TBillColumnNumField.cntunitrate1].szDataBaseName] = itobj.GetValue<double>("unitrate1");
                        model[FBills.BillMainFields[TBillColumnNumField.cntunitrate2].szDataBaseName] = itobj.GetValue<double>("unitrate2");
                        model[FBills.BillMainFields[TBillColumnNumField.cntcostmode].szDataBaseName] = itobj.GetValue<int>("costmode");//存货计价方式
                        model[FBills.BillMainFields[TBillColumnNumField.cntstandard].szDataBaseName] = itobj.GetValue<string>("standard");//规格型号
                        model[FBills.BillMainFields[TBillColumnNumField.cntigvchtype].szDataBaseName] = itobj.GetValue<string>("type");//产品类型
                        model[FBills.BillMainFields[TBillColumnNumField.cntbarcode].szDataBaseName] = itobj.GetValue<string>("barcode");//条码
                        // Template lines always start in base unit (1).
                        model[FBills.BillMainFields[TBillColumnNumField.cntunit].szDataBaseName] = 1;
                        model[FBills.BillMainFields[TBillColumnNumField.cntmanageblockno].szDataBaseName] = itobj.GetValue<int>("manageblockno");//批次
                        model[FBills.BillMainFields[TBillColumnNumField.cntmanagecustom1].szDataBaseName] = itobj.GetValue<int>("managecustom1");
                        model[FBills.BillMainFields[TBillColumnNumField.cntmanagecustom2].szDataBaseName] = itobj.GetValue<int>("managecustom2");
                        model[FBills.BillMainFields[TBillColumnNumField.cntmanagecustom3].szDataBaseName] = itobj.GetValue<int>("managecustom3");
                        model[FBills.BillMainFields[TBillColumnNumField.cntmanagecustom4].szDataBaseName] = itobj.GetValue<int>("managecustom4");
                        model[FBills.BillMainFields[TBillColumnNumField.cntmanageserialno].szDataBaseName] = itobj.GetValue<int>("manageserialno");
                        model[FBills.BillMainFields[TBillColumnNumField.cntUniqueKey].szDataBaseName] = Guid.NewGuid().ToString();

                        model["pusercode"] = itobj.GetValue<string>("usercode");
                        model["pfullname"] = itobj.GetValue<string>("fullname");

                        model["parea"] = itobj.GetValue<string>("area");//地域
                        model["pname"] = itobj.GetValue<string>("pname");
                        model["pnamepy"] = itobj.GetValue<string>("pnamepy");
                        model["psafedaycount"] = itobj.GetValue<string>("safedaycount");
                        model["pcomment"] = itobj.GetValue<string>("pcomment");
                        model["punitother"] = itobj.GetValue<string>("unitother");
                        model["pbrandtypename"] = itobj.GetValue<string>("pbrandtypename");
                        model["pcostmode"] = itobj.GetValue<string>("pcostmode");

                        // Retail price and price are copied as decimals from the component record.
                        model[FBills.BillMainFields[TBillColumnNumField.cntretailprice].szDataBaseName] = itobj.GetValue<decimal>("retailprice");
                        model[FBills.BillMainFields[TBillColumnNumField.cntprice].szDataBaseName] = itobj.GetValue<decimal>("price");

                        // The copy holds the line before its quantity is set, so the quantity
                        // recalculation sees the change from empty.
                        IHashObject copyItem = model.Clone();
                        // The line quantity is set to the positive rounded amount computed above.
                        model[FBills.BillMainFields[TBillColumnNumField.cntqty].szDataBaseName] = Math.Abs(dSummaryQty);

                        // The line is appended first. The quantity recalculation and both formula
                        // passes then run for the grid's selected row index.
                        Form.MainGrid.AppendRowData(model);
                        BillCalc.GridQtyColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cntqty].szDataBaseName), null, -1, true, copyItem);
                        CalcGridFormula(Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.cntqty].szDataBaseName, Form.MainGrid.SelectedRowIndex, true);
                        CalcGridFormula(Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.cntqty].szDataBaseName, Form.MainGrid.SelectedRowIndex, false);

                    }
                }
            };
        }

        /// <summary>
        /// Points the base at this form's main grid, serial grid, serial buttons and previous/next
        /// bill menus before the base loading runs.
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The type and the grid bindings must be set before base.DoFormLoading, which uses
            // them.
            FBills.vchtype = (int)TBillType.billAllot;
            this.billMainGrid = Form.MainGrid;
            this.MainSerialGrid = Form.SerialGrid;
            this.imgBtnMainSerialNo = Form.imgBtnSerialNo;
            this.imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            this.menuViewPrevBill = Form.meViewPrevBill;
            this.menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        #region BillFillFuncs
        /// <summary>
        /// A row counts as empty when it is missing or has no product id.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject data = grid.GetRowData(nRow);
            return (data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cntptypeid].szDataBaseName)));
        }

        /// <summary>
        /// 计算一行
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Some bill types skip the normal calculation and use the no-calc path.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);                
        }

        #endregion

        /// <summary>
        /// 自动生单
        /// </summary>
        public override void DobtnBuildBillClick(object sender, EventArgs e)
        {

            // Building a follow-up bill requires base-info rights on the issuing warehouse.
            UIUtils.CheckError(!CheckKRight(Form.edtKType2.Value.ToString()), "你没有发货仓库的基本信息权限，不能生单。");
            // Loads the data for building from this bill asynchronously. The callback checks it
            // and hands it to BillInterFace.AllBuildBill as the parameters of the new bill.
            Service.LoadBuildBill(FBills.vchcode, FBills.vchtype, 0, "", result =>
            {
                // Refuses to build when there are no detail lines left to receive.
                UIUtils.CheckError(result.GetValue<IList>("details").Count == 0, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName((int)TBillType.billNONWarehouseIn)));
                // param is the same object as the result, so the keys added below go into the
                // loaded data.
                IHashObject param = result;
                param["sourcevchtype"] = FBills.vchtype;
                param["sourcevchcode"] = FBills.vchcode;
                // The follow-up bill is always a receipt bill of type billNONWarehouseIn.
                param["dvchtype"] = (int)TBillType.billNONWarehouseIn;
                BillInterFace intf = new BillInterFace();
                intf.AllBuildBill(param);
            });
        }

        /// <summary>
        /// 复制
        /// </summary>
        protected override void LoadCopyData(IHashObject param)
        {
            // Copies a bill into this form. The base runs first, then the header from "ndx", the
            // cost flag, and the lines with remaining quantities. The method returns before the
            // header is filled when there are no details.
            base.LoadCopyData(param);
            IList list = param.GetValue<IList>("details");
            if (list == null || list.Count == 0) return;

            // The header keys read here are the ones PackageCopyData writes.
            IHashObject head = param.GetValue<IHashObject>("ndx");
            Form.edtEType.Value = head.GetValue<string>("etypeid");
            Form.edtEType.Text = head.GetValue<string>("efullname");
            Form.edtDType.Value = head.GetValue<string>("dtypeid");
            Form.edtDType.Text = head.GetValue<string>("dfullname");
            Form.edtKType.Value = head.GetValue<string>("ktypeid");
            Form.edtKType.Text = head.GetValue<string>("kfullname");
            Form.edtKType2.Value = head.GetValue<string>("ktypeid2");
            Form.edtKType2.Text = head.GetValue<string>("kfullname2");
            Form.edtSummary.Text = head.GetValue<string>("summary");
            Form.edtOType.Value = head.GetValue<string>("otypeid");
            Form.edtOType.Text = head.GetValue<string>("ofullname");
            Form.edtOType.Tag = head.GetValue<string>("orec");
            // The cost flag is copied as a bool, matching PackageCopyData's IsChecked.
            Form.ckSetCost.IsChecked = head.GetValue<bool>("setcost");
            LoadUserDefineData(head);
            // Price and total editability are set from the copied cost flag before any line is
            // written.
            SetPriceColumnReadOnly();
            int teke = 0;
            Form.MainGrid.Clear();
            foreach (IHashObject item in list)
            {
                // spid is zeroed on each copied line.
                item[FBills.BillMainFields[TBillColumnNumField.cntspid].szDataBaseName] = 0;
                if (item.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cntoutnumber].szDataBaseName).Equals(string.Empty))
                    item[FBills.BillMainFields[TBillColumnNumField.cntoutnumber].szDataBaseName] = item.GetValue<string>("number");

                double qty = item.GetValue<double>("qty");
                // Lines are recalculated from remaining quantity and derived prices the same way
                // as LoadBillDataFromOther. Example: qty 10 with toqty 0 keeps 10.
                double subQty = item.GetValue<double>("qty") - item.GetValue<double>("toqty");
                double dNewQty = subQty;
                double price = item.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.cntprice].szDataBaseName);
                double discountPrice = item.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.cntdiscountprice].szDataBaseName);
                double taxPrice = item.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.cnttaxprice].szDataBaseName);
                if (Math.Abs(qty) > 0)
                {
                    price = item.GetValue<double>("total") / qty;
                    discountPrice = item.GetValue<double>("discounttotal") / qty;
                    taxPrice = item.GetValue<double>("tax_total") / qty;
                }
                else
                {
                    price = 0;
                    discountPrice = 0;
                    taxPrice = 0;
                }
                item[FBills.BillMainFields[TBillColumnNumField.cntaqty].szDataBaseName] = 0;
                item[FBills.BillMainFields[TBillColumnNumField.cntqty].szDataBaseName] = subQty;
                item[FBills.BillMainFields[TBillColumnNumField.cntbaseqty].szDataBaseName] = subQty;
                item[FBills.BillMainFields[TBillColumnNumField.cnttotal].szDataBaseName] = Func.ToTotal(subQty * price);
                item[FBills.BillMainFields[TBillColumnNumField.cntdiscounttotal].szDataBaseName] = Func.ToTotal(subQty * discountPrice);
                item[FBills.BillMainFields[TBillColumnNumField.cnttax_total].szDataBaseName] = Func.ToTotal(subQty * taxPrice) - Func.ToTotal(subQty * discountPrice);
                item[FBills.BillMainFields[TBillColumnNumField.cnttaxtotal].szDataBaseName] = Func.ToTotal(subQty * taxPrice);
                if (ExtendFuc.In(item.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.cntunit].szDataBaseName), new int[] { (int)TUnitType.utfz, (int)TUnitType.utUnit }))        // 转化为计量单位
                {
                    item[FBills.BillMainFields[TBillColumnNumField.cntprice].szDataBaseName] = price;
                    item[FBills.BillMainFields[TBillColumnNumField.cntdiscountprice].szDataBaseName] = discountPrice;
                    item[FBills.BillMainFields[TBillColumnNumField.cnttaxprice].szDataBaseName] = taxPrice;
                }
                // The base ResetUnit is called explicitly here.
                base.ResetUnit(Form.MainGrid, item);

                //刷新界面
                teke++;
                // Rows are written from index 1, because teke is incremented before it is used.
                if (teke < Form.MainGrid.RowCount - 1)
                {
                    Form.MainGrid.ModifyRowData(teke, item);
                }
                else
                {
                    Form.MainGrid.AppendRowData(item);
                }
            }
            // Serial numbers come across whole, keyed by each line's serial guid.
            if (param.ContainsKey("serialno")) FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }

        /// <summary>
        /// Packs this bill for copying into a header, detail lines with base quantities and
        /// converted, rounded prices, and a serial-number clone. LoadCopyData reads the same keys.
        /// </summary>
        protected override IHashObject PackageCopyData(int vchtype)
        {
            // Copying requires base-info rights on the issuing warehouse.
            UIUtils.CheckError(!CheckKRight(Form.edtKType2.Value.ToString()), "你没有发货仓库的基本信息权限，不能复制。");
            IHashObject result = base.PackageCopyData(vchtype);
            HashObject head = new HashObject();
            head["date"] = billDateEdit.Text;
            head["summary"] = Form.edtSummary.Text;
            head["etypeid"] = Form.edtEType.Value;
            head["efullname"] = Form.edtEType.Text;
            head["ktypeid"] = Form.edtKType.Value;
            head["kfullname"] = Form.edtKType.Text;
            head["ktypeid2"] = Form.edtKType2.Value;
            head["kfullname2"] = Form.edtKType2.Text;
            head["dtypeid"] = Form.edtDType.Value;
            head["dfullname"] = Form.edtDType.Text;
            head["userdefined01"] = Form.edtUserDefined01.Text;
            head["userdefined02"] = Form.edtUserDefined02.Text;
            head["userdefined03"] = Form.edtUserDefined03.Text;
            head["userdefined04"] = Form.edtUserDefined04.Text;
            head["userdefined05"] = Form.edtUserDefined05.Text;
            head["userdefined06"] = Form.edtUserDefined06.Text;
            head["userdefined07"] = Form.edtUserDefined07.Text;
            head["userdefined08"] = Form.edtUserDefined08.Text;
            head["userdefined09"] = Form.edtUserDefined09.Text;
            head["userdefined10"] = Form.edtUserDefined10.Text;
            head["userdefined11"] = Form.edtUserDefined11.Text;
            head["userdefined12"] = Form.edtUserDefined12.Text;
            head["userdefined13"] = Form.edtUserDefined13.Text;
            head["userdefined14"] = Form.edtUserDefined14.Text;
            head["userdefined15"] = Form.edtUserDefined15.Text;
            head["userdefined16"] = Form.edtUserDefined16.Text;
            head["mtypeid"] = Form.edtMType.Value;
            head["mfullname"] = Form.edtMType.Text;
            head["otypeid"] = Form.edtOType.Value;
            head["ofullname"] = Form.edtOType.Text;
            head["orec"] = Form.edtOType.Tag;
            head["setcost"] = Form.ckSetCost.IsChecked;
            // The copied total is the tax-inclusive sum, and billtotal repeats it.
            head["total"] = SumTaxTotal;
            head["billtotal"] = head["total"];
            head["vchtype"] = FBills.vchtype;
            result["ndx"] = head;

            List<IHashObject> details = new List<IHashObject>();
            bool hasKtypeColumn = BillFunction.CheckKtypeColExists(Form.MainGrid);
            // Lines are taken from the grid's saved data, and each is cloned before being changed.
            IList list = Form.MainGrid.SaveData();
            foreach (IHashObject item in list)
            {
                IHashObject rec = item.Clone();
                // Removes an unnamed grid field before the row is copied.
                rec.Remove("");
                // The copy carries the base quantity as its quantity, with prices converted to
                // match.
                rec["qty"] = Func.ToQty(rec.GetValue<double>("baseqty"));
                // When the grid has no warehouse column, every line takes the header edtKType.
                if (!hasKtypeColumn)
                {
                    rec["ktypeid"] = Form.edtKType.Value;
                    rec["kfullname"] = Form.edtKType.Text;
                }
                if (rec.GetValue<int>("unit") == (int)TUnitType.utfz)                                           // 转化为计量单位
                {
                    // A zero unitrate1 here gives an infinite price, because the rate is not
                    // defaulted as it is on save.
                    rec["price"] = Func.ToTaxPrice(rec.GetValue<double>("price") / rec.GetValue<double>("unitrate1"));
                    rec["discountprice"] = Func.ToTaxPrice(rec.GetValue<double>("discountprice") / rec.GetValue<double>("unitrate1"));
                    rec["taxprice"] = Func.ToTaxPrice(rec.GetValue<double>("taxprice") / rec.GetValue<double>("unitrate1"));
                    double costPrice = Func.ToTaxPrice(rec.GetValue<double>("costprice") / rec.GetValue<double>("unitrate1"));

                    if (costPrice > 0.00001)
                        rec["costprice"] = costPrice;
                }
                else if (rec.GetValue<int>("unit") == (int)TUnitType.utUnit)        // 转化为计量单位
                {
                    rec["price"] = Func.ToTaxPrice(rec.GetValue<double>("price") / rec.GetValue<double>("unitrate2"));
                    rec["discountprice"] = Func.ToTaxPrice(rec.GetValue<double>("discountprice") / rec.GetValue<double>("unitrate2"));
                    rec["taxprice"] = Func.ToTaxPrice(rec.GetValue<double>("taxprice") / rec.GetValue<double>("unitrate2"));
                    double costPrice = Func.ToTaxPrice(rec.GetValue<double>("costprice") / rec.GetValue<double>("unitrate2"));

                    if (costPrice > 0.00001)
                        rec["costprice"] = costPrice;
                }
                // Prices are rounded again, to tax-price digits for bill types with dynamic price
                // precision and to price digits otherwise.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    rec["price"] = Func.ToTaxPrice(rec.GetValue<double>("price"));
                    rec["discountprice"] = Func.ToTaxPrice(rec.GetValue<double>("discountprice"));
                    rec["taxprice"] = Func.ToTaxPrice(rec.GetValue<double>("taxprice"));
                }
                else
                {
                    rec["price"] = Func.ToPrice(rec.GetValue<double>("price"));
                    rec["discountprice"] = Func.ToPrice(rec.GetValue<double>("discountprice"));
                    rec["taxprice"] = Func.ToPrice(rec.GetValue<double>("taxprice"));
                }
                // Source and line links are cleared so the copy is a standalone bill.
                rec["sourcevchcode"] = 0;
                rec["sourcevchtype"] = 0;
                rec["sourcedlyorder"] = 0;
                rec["dlyorder"] = 0; //复制时把源单据的行号清0
                // Every copied line gets the fixed bomtype text.
                rec["bomtype"] = ("标准BOM");
                details.Add(rec);
            }
            result["details"] = details;
            // Serial numbers go along as a clone keyed by serial guid, which LoadCopyData restores
            // into FBillSerialNo.
            result["serialno"] = GetSerialNoClone();
            return result;

        }

        /// <summary>
        /// 保存为草稿  
        /// </summary>
        public override void SaveAs(BillBaseDelegateHandler OnClosed)
        {
            // Saving as a draft requires base-info rights on the issuing warehouse.
            UIUtils.CheckError(!CheckKRight(Form.edtKType2.Value.ToString()), "你没有发货仓库的基本信息权限，不能存为草稿。");
            base.SaveAs(OnClosed);
        }

        /// <summary>
        /// Builds selector parameters for a column, reusing its existing parameter object when it
        /// has one. The edit argument does not affect the result.
        /// </summary>
        public Carpa.Collections.IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            // Any existing parameters are kept. Only the select option is replaced with
            // allow-empty.
            var param = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            param["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.AllowEmpty };
            return param;
        }

        /// <summary>
        /// Wraps an existing form.
        /// </summary>
        public BillAllotAction(BillAllotForm form) : base(form)
        {
        }

        public BillAllotAction()
        {
        }

        /// <summary>
        /// Loads the form from its GAML definition at StockManage/Bills/BillAllot.gaml.
        /// </summary>
        protected override BillAllotForm CreateForm()
        {
            return GamlReader.LoadForm<BillAllotForm>("StockManage/Bills/BillAllot.gaml");
        }
    }
}
