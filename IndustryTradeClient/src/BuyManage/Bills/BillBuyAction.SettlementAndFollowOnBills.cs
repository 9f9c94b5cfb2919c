/*
 * Drives the purchase bill's settlement (payment account) boxes, reacts to changes of business
 * unit, builds follow-on bills from the current bill and adds payment fields to printing.
 * Settlement state lives in FMulSettledData, a list of TSettledRecord. The account and total boxes
 * edit that list directly only while it holds zero or one record. With more records, only the
 * multi-settled dialog changes it and the boxes are disabled. Each follow-on builder gets build
 * data from a hook or the service, stamps the source and target voucher, checks that there is
 * something to build, and passes the data to BillInterFace.AllBuildBill.
 */
using System;
using System.Collections;
using System.Windows.Browser;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonClient.Bills;
using CommonClient.CommonBox;
using ClientCommonLibrary.Common;
using System.Collections.Generic;
using CommonClient.Bills.Subject;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;

namespace IndustryTradeClient.BuyManage.Bills
{
    public partial class BillBuyAction : BillParentAction<BillBuyForm, BillBuyServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// The base handler runs first. Everything after it is skipped when the chosen business
        /// unit id equals oldBTypeId, so picking the same unit again keeps the source-order link
        /// and the gathering date.
        /// </summary>
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            base.DoBTypeSelected(sender, e);
            string btypeId = Form.edtBType.Value.ToString().Trim();
            string titleId = Form.edtSettleBType.Value.ToString().Trim();
            if (!btypeId.Equals(oldBTypeId))
            {
                DoDataChange(sender, e);
                // When the bill came from a purchase order, the source link is cleared and the
                // order relation is deleted, so the bill no longer points at an order picked for
                // the previous unit.
                if (BillSourceInfo.bsiVchtype == VchType.BuyOrderBill && BillSourceInfo.bsiVchCode > 0) //如果源单为订单
                {
                    BillSourceInfo.bsiVchCode = 0;
                    BillSourceInfo.bsiVchtype = 0;
                    DeleteOrderVchRelation(true);
                }
                // The payable balance label is refreshed only for a non-empty settlement unit that
                // differs from oldSettleBtypeId.
                if (!titleId.Equals(string.Empty) && !titleId.Equals(oldSettleBtypeId))
                {
                    Form.lbArAp.Text = GetBtypeCurrentARAP(titleId).ToString();
                }
                // The gathering date is recalculated by the service from the new unit and the bill
                // date text currently in the editor.
                Form.dtpGatheringDate.Text = Service.GetBtypeGatheringDate(btypeId, this.billDateEdit.Text);
            }
        }

        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The voucher type and this form's grids, serial-number buttons and previous/next menu
            // items are assigned before the base loading runs.
            FBills.vchtype = VchType.Purchase;            
            billMainGrid = Form.MainGrid;
            MainSerialGrid = Form.SerialGrid;
            imgBtnMainSerialNo = Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);            
        }

        #region BillBuyAction 类事件处理
        //回款
        internal void DobtnAccountClick(object sender, EventArgs e)
        {
            // Users without the bill-money right are stopped here, before the dialog is built.
            UIUtils.CheckError(!PowerDetail.Detail[FuncDetailPowers.BILL_BILLMONEY], "你没有单据金额权限，不能使用该功能。");

            // The dialog receives the current settled list and both bill states, so it opens on
            // what the boxes already hold.
            MultiSettledAction queryform = new MultiSettledAction();
            queryform.PageParams["vchtype"] = FBills.vchtype;
            queryform.PageParams["BillState"] = BillState;
            queryform.PageParams["BillModifyState"] = BillModifyState;
            queryform.PageParams["MulSettledRecord"] = FMulSettledData;
            queryform.Form.ShowModal();
            // On settle, the dialog's list and modify state replace this bill's. On close, the
            // account boxes are reloaded from the list unless the bill is only being viewed.
            queryform.OnSettled += (result) =>
            {
                FMulSettledData = result.GetValue<System.Collections.IList>("MulSettledRecord");
                BillModifyState = result.GetValue<TBillModifyState>("BillModifyState");
            };
            queryform.Form.Closed += (s1, e1) =>
            {
                if (BillModifyState != TBillModifyState.bmsView)
                {
                    LoadFirstSettledData();
                }
            };
        }

        /// <summary>
        /// A row counts as empty when it has no data or its short-id field is empty. When
        /// checkFocusColumn is set and the focused column is price, tax price or tax total, a row
        /// whose quantity is within 1e-7 of zero also counts as empty; a missing quantity reads as
        /// 0. Example: goods entered, qty 0, cursor on price gives true. With checkFocusColumn
        /// false the same row gives false.
        /// </summary>
        public bool IsRowEmpty(int nRow, Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject rowData = grid.GetRowData(nRow);

            if (checkFocusColumn && grid.FocusedColumn != null)
            {
                string dataField = grid.FocusedColumn.DataField;
                if (dataField  == FBills.BillMainFields[Grasp.IndustryTrade.Controls.TBillColumnNumField.bcnPrice].szDataBaseName ||
                    dataField == FBills.BillMainFields[Grasp.IndustryTrade.Controls.TBillColumnNumField.bcnTaxPrice].szDataBaseName ||
                    dataField == FBills.BillMainFields[Grasp.IndustryTrade.Controls.TBillColumnNumField.bcnTaxTotal].szDataBaseName)
                {
                    if(rowData==null || Math.Abs(rowData.GetValue<Double>(FBills.BillMainFields[Grasp.IndustryTrade.Controls.TBillColumnNumField.bcnQty].szDataBaseName, 0)) < 0.0000001)
                        return true;
                }
            }            

            return rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[Grasp.IndustryTrade.Controls.TBillColumnNumField.bcnFShortId].szDataBaseName));
        }

        #region 清0单价、金额计算方式
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Row recalculation is delegated as a whole to BillQtyZeroCalc.
            BillQtyZeroCalc.CalcBillRow(nRow, column, e, oldData);
        }

        #endregion
        //采购退货
        internal void DopmiToBillBuyBackClick(object sender, EventArgs e)
        {
            // Build data for target 6, mode 0, is loaded asynchronously, and all later steps run
            // in the callback.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 6, 0, (result) =>
            {
                // buildParams and result are the same object, so the keys stamped below travel
                // with the details to AllBuildBill.
                IHashObject buildParams = result;

                buildParams["sourcevchtype"] = FBills.vchtype;
                buildParams["sourcevchcode"] = FBills.vchcode;
                buildParams["dvchtype"] = VchType.PurchaseRetreat;

                // The build is refused when the details list is empty; each row, whatever its
                // quantity, counts toward that check.
                IList DataTableMaster = result.GetValue<IList>("details");

                //检察是否能生成
                UIUtils.CheckError(DataTableMaster.Count == 0, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(6)));

                //添加自定义数据
                HookObject.HookBillBuildBillDataTable(FBills.vchtype, 6, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));

                // The hook gets the first ndxData entry and the details only after the emptiness
                // check has passed.
                BillInterFace reportForm = new BillInterFace();
                reportForm.AllBuildBill(buildParams);
            });
        }

        //生成采购开票申请
        internal void DopmiToBillInvoiceClick(object sender, EventArgs e)
        {
            // Generating an invoice needs basic-information rights on the settlement unit held in
            // edtSettleBType.
            UIUtils.CheckError(!Service.CheckUserBRights(Form.edtSettleBType.Value.ToString()), "没有结算单位的基本信息权限，不能生成采购开票。");

            // The index chosen here (0 by bill, 1 by goods) is the build mode of the invoice.
            MultiRadioBoxAction queryform = new MultiRadioBoxAction(new string[] { "按单据", "按存货" });
            queryform.PageParams["title"] = "请选择开票方式";
            queryform.Form.ShowModal();
            queryform.Form.Ok += (s1, e1) =>
            {
                // The selected index is read only when the user confirms with Ok, and it is sent
                // to the check, the data load and the billtypemode key.
                int result = queryform.MultiRadioBox.SelectedIndex;

                // The build data comes from the bill's service, as the repeat in BillBuyAction.BatchFillAndBuildBill.cs
                // (OnCreateBillClick) and BillBuyBackAction.DopmiToBillInvoiceClick load it: the
                // service has no other purchase-invoice build.
                Service.CheckBeforeInvoice(FBills.vchtype, FBills.vchcode, result);
                IHashObject details;
                // A hook that returns true supplies the data itself. Otherwise the service load is
                // used, here as a call that returns the data.
                if (!HookObject.HookBillBuildBillGetData(FBills.vchtype, FBills.vchcode, (int)VchType.BILLBUYINVOICE, result, out details))
                    details = Service.LoadBuildData(FBills.vchcode, FBills.vchtype, (int)VchType.BILLBUYINVOICE, result);
                details["sourcevchtype"] = FBills.vchtype;
                details["sourcevchcode"] = FBills.vchcode;
                details["dvchtype"] = (int)VchType.BILLBUYINVOICE;
                details["billtypemode"] = result;

                BillInterFace reportForm = new BillInterFace();
                reportForm.AllBuildBill(details);
            };
        }

        //生成付款单
        internal void DopmiBillPayMentClick(object sender, EventArgs e)
        {
            // The payment bill, target 66, follows the same rights check as the invoice. Its data
            // is loaded as a call that returns the data, with no callback.
            UIUtils.CheckError(!Service.CheckUserBRights(Form.edtSettleBType.Value.ToString()), "没有结算单位的基本信息权限，不能生成付款单。");

            IHashObject buildParams;

            if (!HookObject.HookBillBuildBillGetData(FBills.vchtype, FBills.vchcode, 66, 0, out buildParams))
            {
                buildParams = Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 66, 0);
            }

            buildParams["sourcevchtype"] = FBills.vchtype;
            buildParams["sourcevchcode"] = FBills.vchcode;
            buildParams["dvchtype"] = 66;

            // An empty details list means nothing is left to pay, and the build stops with the
            // settled message.
            IList DataTableMaster = buildParams.GetValue<IList>("details");

            //检察是否能生成
            UIUtils.CheckError(DataTableMaster.Count == 0, "该单据已全部结清。");

            BillInterFace reportForm = new BillInterFace();
            reportForm.AllBuildBill(buildParams);
        }

        //生成采购入库单
        internal void DopmiToFactStockInLibClick(object sender, EventArgs e)
        {
            // Build data for target 46 is loaded asynchronously. The stamping, checking and
            // building all happen in the callback.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 46, 0, (result) =>
            {
                IHashObject buildParams = result;

                buildParams["sourcevchtype"] = FBills.vchtype;
                buildParams["sourcevchcode"] = FBills.vchcode;
                buildParams["dvchtype"] = 46;

                IList DataTableMaster = result.GetValue<IList>("details");

                // The loop only decides whether any row can be built: the first row whose source
                // type is not 161 and whose quantity is above 0 ends it. Example: rows (161, qty
                // 5) and (other, qty 0) leave needBuild false. The skipped rows are still passed
                // on to the hook and AllBuildBill.
                bool needBuild = false;
                foreach (HashObject item in DataTableMaster)
                {
                    if (item.GetValue<Int32>("sourcevchtype") == 161) //如果源单为第三方导入单
                    {
                        continue; //跳过生成
                    }
                    else if (item.GetValue<Double>("qty") > 0)
                    {
                        needBuild = true; //有一条数据满足生成的条件，则继续生成
                        break;
                    }
                }

                //检察是否能生成
                UIUtils.CheckError(!needBuild, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(46)));

                //添加自定义数据
                HookObject.HookBillBuildBillDataTable(FBills.vchtype, 46, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));

                BillInterFace reportForm = new BillInterFace();
                reportForm.AllBuildBill(buildParams);
            });
        }

        //生成采购出库单
        internal void DopmiToFactStockOutLibClick(object sender, EventArgs e)
        {
            // Same flow as the stock-in builder, but with target 47.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 47, 0, (result) =>
            {
                IHashObject buildParams = result;

                buildParams["sourcevchtype"] = FBills.vchtype;
                buildParams["sourcevchcode"] = FBills.vchcode;
                buildParams["dvchtype"] = 47;

                IList DataTableMaster = result.GetValue<IList>("details");

                // The build goes ahead only when some row whose source type is not 161 has a
                // quantity above 0. A row with quantity 0 or less never qualifies.
                bool needBuild = false;
                foreach (HashObject item in DataTableMaster)
                {
                    if (item.GetValue<Int32>("sourcevchtype") == 161) //如果源单为第三方导入单
                    {
                        continue; //跳过生成
                    }
                    else if (item.GetValue<Double>("qty") > 0)
                    {
                        needBuild = true; //有一条数据满足生成的条件，则继续生成
                        break;
                    }
                }

                //检察是否能生成
                UIUtils.CheckError(!needBuild, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(47)));

                //添加自定义数据
                HookObject.HookBillBuildBillDataTable(FBills.vchtype, 47, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));

                BillInterFace reportForm = new BillInterFace();
                reportForm.AllBuildBill(buildParams);
            });
        }

        #endregion

        #region 文本框选中时或丢失焦点时事件
        
        /// <summary>
        /// The first selected account is copied into a fresh TSettledRecord and held in the box's
        /// Tag. FMulSettledData is not touched until ModifyFirstMutliSettledData reads the Tag.
        /// </summary>
        internal void DoAccountSelected(object sender, SelectorSelectedEventArgs e)
        {
            TSettledRecord record = new TSettledRecord();
            BaseInfo selectData = ((List<BaseInfo>)(Form.edtAccount.Selector.SelectedData as HiddenField).Value)[0];
            record.ATypeId = selectData.TypeId;
            record.AFullName = selectData.FullName;
            record.AComment = selectData.Comment;
            record.ANamePy = selectData.NamePy;
            record.AUserCode = selectData.UserCode;
            Form.edtAccount.Tag = record;
        }

        /// <summary>
        /// Runs only while the total box is enabled, that is, with at most one settled record. The
        /// box is written back into the list first. Example: one record of 100 and the user types
        /// 0, so the write-back leaves the record unchanged and the reload then shows 100 again.
        /// </summary>
        internal void DoAccountTotalLostFocus(object sender, EventArgs e)
        {
            if (Form.edtAccountTotal.IsEnabled)
            {
                ModifyFirstMutliSettledData();
                double total = Func.StringToTotal(Form.edtAccountTotal.Text);
                if (string.IsNullOrEmpty(Form.edtAccount.Value.ToString()))
                    Form.edtAccountTotal.Text = "0";
                else if (total <= 0 && FMulSettledData.Count > 0 && BillModifyState != TBillModifyState.bmsView) //首个回款账户不为空，回款金额为0，账户不为空，且不为浏览状态
                    LoadFirstSettledData();
            }
        }

        /// <summary>
        /// 初始化回款账户、金额
        /// </summary>
        private void LoadFirstSettledData(bool setvalue=true)
        {
            // With setvalue false only the enabled state changes. With zero or one record the
            // boxes are enabled outside view state and are never disabled here.
            if (FMulSettledData.Count == 1)
            {
                if (BillModifyState != TBillModifyState.bmsView)
                {
                    Form.edtAccount.IsEnabled = true;
                    Form.edtAccountTotal.IsEnabled = true;
                }
                if(setvalue)
                {
                    TSettledRecord tsr = FMulSettledData[0] as TSettledRecord;
                    Form.edtAccount.Tag = tsr;
                    Form.edtAccount.Value = tsr.ATypeId;
                    Form.edtAccount.Text = tsr.AFullName;
                    Form.edtAccountTotal.Text = tsr.Total.ToString();
                }
            }
            else if (FMulSettledData.Count == 0)
            {
                if (BillModifyState != TBillModifyState.bmsView)
                {
                    Form.edtAccount.IsEnabled = true;
                    Form.edtAccountTotal.IsEnabled = true;
                }
                if (setvalue)
                {
                    Form.edtAccount.Value = "";
                    Form.edtAccount.Text = "";
                    Form.edtAccountTotal.Text = "0";
                }
            }
            else
            {
                // More than one record disables both boxes in every state. The total shown is the
                // sum of all records: 30 and 70 show 100 next to the multi-account text.
                Form.edtAccount.IsEnabled = false;
                Form.edtAccountTotal.IsEnabled = false;
                if (setvalue)
                {
                    double total = 0;
                    foreach (TSettledRecord tsr in FMulSettledData)
                        total += tsr.Total;
                    Form.edtAccount.Value = "";
                    Form.edtAccount.Text = "多账户付款";
                    Form.edtAccountTotal.Text = total.ToString();
                }
            }
        }

        /// <summary>
        /// Copies the boxes into the list. Nothing happens when Tag is null or when the list holds
        /// more than one record.
        /// </summary>
        private void ModifyFirstMutliSettledData()
        {
            if (Form.edtAccount.Tag == null)
                return;
            TSettledRecord tsr;
            double total = Func.StringToTotal(Form.edtAccountTotal.Text);
            //账户
            TSettledRecord selectData = Form.edtAccount.Tag as TSettledRecord;
            if (string.IsNullOrEmpty(Form.edtAccount.Value.ToString()))
                selectData.ATypeId = "";
            string accId = selectData.ATypeId;
            if (FMulSettledData.Count == 1)
            {
                // With one record, an empty account removes it and a positive total overwrites it.
                // A total of 0 or less with an account set leaves it unchanged.
                if (string.IsNullOrEmpty(accId))
                    FMulSettledData.RemoveAt(0);
                else if (total > 0 )
                {
                    tsr = FMulSettledData[0] as TSettledRecord;
                    tsr.ATypeId = accId;
                    tsr.AFullName = selectData.AFullName;
                    tsr.AComment = selectData.AComment;
                    tsr.ANamePy = selectData.ANamePy;
                    tsr.AUserCode = selectData.AUserCode;
                    tsr.Total = total;
                }
            }
            else if (FMulSettledData.Count == 0)
            {
                // With an empty list, a record is added only for a non-empty account and a
                // positive total. Example: account A with 50 gives one record A/50 with RowNo 0
                // and DlyOrder 0.
                if (string.IsNullOrEmpty(accId) || total <= 0)
                    return;
                tsr = new TSettledRecord();
                tsr.RowNo = 0;
                tsr.Total = total;
                tsr.ATypeId = accId;
                tsr.AFullName = selectData.AFullName;
                tsr.AComment = selectData.AComment;
                tsr.ANamePy = selectData.ANamePy;
                tsr.AUserCode = selectData.AUserCode;
                tsr.DlyOrder = 0;
                FMulSettledData.Add(tsr);
            }
        }

        internal void DoAccountLostFocus(object sender, EventArgs e)
        {
            // Write-back happens only while the account box is enabled. Then an emptied account
            // text reloads the boxes from the list, except in view state.
            if (Form.edtAccount.IsEnabled)
                ModifyFirstMutliSettledData();
            if (string.IsNullOrEmpty(Form.edtAccount.Text) && BillModifyState != TBillModifyState.bmsView)
            {
                LoadFirstSettledData();
            }
        }

        #endregion

        #region 打印参数
        protected override void InitPrintMasterData(Galbenia.Windows.Common.MasterFieldDataCollection masterFields, IHashObject masterData, Form form, bool isUsingCarpaReport)
        {
            // When option 1949 is on, the payable label is refreshed from the settlement unit
            // before the base adds its fields, so the value printed below is current.
            if (Service.GetLimit(1949))
                Form.lbArAp.Text = GetBtypeCurrentARAP(Form.edtSettleBType.Value.ToString()).ToString();
            base.InitPrintMasterData(masterFields, masterData, form, isUsingCarpaReport);
            MasterFieldData masterField;

            // The payable field and the account pairs are added only when the user has the
            // bill-money right and option 1949 is on, because the block belongs to the inner
            // check.
            if (PowerDetail.Detail[FuncDetailPowers.BILL_BILLMONEY]) //是否有看单据金额权限
                if (Service.GetLimit(1949)) //是否显示本期应收欠款
            {
                masterField = new MasterFieldData();
                masterField.name = "此前应付款";
                masterField.dataField = masterField.name;
                // While modifying a bill whose settlement unit is non-empty and unchanged since
                // oldSettleBtypeId2, the old payment is added back and the old real total is taken
                // off. Example: label 500, oldAccountTotal 200, oldRealTotal 300 prints 400.
                if (BillState != TBillState.bstModify)
                    masterField.value = Form.lbArAp.Text;
                else
                {
                    //如果结算单位没有变化
                    if (oldSettleBtypeId2 == Form.edtSettleBType.Value.ToString() && oldSettleBtypeId2 != "")
                        masterField.value = Func.ToTotal(Func.ToTotal(Form.lbArAp.Text) + oldAccountTotal - oldRealTotal).ToString();
                    else
                        masterField.value = Form.lbArAp.Text;
                }
                masterFields.Add(masterField);
                masterData.Add(masterField.name, masterField.value);

                // Each settled record adds an account field and an amount field, numbered from 1,
                // both to masterFields and to masterData. The amount is rounded by Func.ToTotal.
                for (int i = 0; i < FMulSettledData.Count; i++)
                {
                    masterField = new MasterFieldData();
                    masterField.name = "收付款账户" + (i + 1).ToString();
                    masterField.dataField = masterField.name;
                    masterField.value = (FMulSettledData[i] as TSettledRecord).AFullName;
                    masterFields.Add(masterField);
                masterData.Add(masterField.name, masterField.value);

                    masterField = new MasterFieldData();
                    masterField.name = "收付款金额" + (i + 1).ToString();
                    masterField.dataField = masterField.name;
                    masterField.value = Func.ToTotal((FMulSettledData[i] as TSettledRecord).Total).ToString();
                    masterFields.Add(masterField);
                    masterData.Add(masterField.name, masterField.value);
                }
            }
        }
        #endregion
    }
}
