/*
 * Loads a saved sale bill into the form and turns the form back into bill data for saving. It also
 * builds the main grid's right-click menu and enables or hides its items for the current row and
 * column. LoadBillData reads the header from the first "ndxData" record into the editors, then
 * fills the grid from "details". LoadFootData rebuilds the settlement list and the erasure amount,
 * and RefreshGridData reapplies units row by row. On save, DisposeBillData and DisposeGridData
 * normalise header and detail values, and FormatBillXml sends them with serial-number rows from
 * LoadBillSerialInfo to the XML formatter.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Carpa.Collections;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.SaleManage;


using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// XX通用销售系统管理类
    /// </summary>
    public partial class BillSaleAction : BillParentAction<BillSaleForm, BillSaleServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Builds the grid's context menu items, each tagged with a TBillPopupItem value so
        /// DoMainGridPopopMenuLoaded can find it by tag rather than by text. Items are added in
        /// display order, and BeginGroup starts a new separated group.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            var subTtems = new MenuItem();
            subTtems.Text = "存货";
            // The inventory item and the inventory picture item below both carry the Ptype tag, so
            // any tag-based rule applies to both of them.
            subTtems.Tag = TBillPopupItem.Ptype;
            subTtems.BeginGroup = true;
            subTtems.Click += DoPtypeMenuClick;
            e.PopupMenu.Items.Add(subTtems);

            subTtems = new MenuItem();
            subTtems.Text = "存货图片";
            subTtems.Tag = TBillPopupItem.Ptype;
            subTtems.Click += DoPtypePictureMenuClick;
            e.PopupMenu.Items.Add(subTtems);

            subTtems = new MenuItem();
            subTtems.Text = "序列号";
            subTtems.Tag = TBillPopupItem.SerialNo;
            subTtems.Click += DobtnSerialNoClick;
            e.PopupMenu.Items.Add(subTtems);

            // Row insert, insert-below and delete form one group; the Loaded handler gates them on
            // the bill's edit state.
            subTtems = new MenuItem();
            subTtems.Text = "前插一行";
            subTtems.Tag = TBillPopupItem.AddRowUp;
            subTtems.BeginGroup = true;
            subTtems.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(subTtems);

            subTtems = new MenuItem();
            subTtems.Text = "后插一行";
            subTtems.Tag = TBillPopupItem.AddRowDown;
            subTtems.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(subTtems);



            subTtems = new MenuItem();
            subTtems.Text = "删除一行";
            subTtems.Tag = TBillPopupItem.DeleteRow;
            subTtems.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(subTtems);

            // The two split items form their own group; the Loaded handler enables them only when
            // an editable, non-empty row is selected.
            subTtems = new MenuItem();
            subTtems.Text = "拆分成两行";
            subTtems.BeginGroup = true;
            subTtems.Tag = TBillPopupItem.SplitetwoRow;
            subTtems.Click += DoSplitTwoRow;
            e.PopupMenu.Items.Add(subTtems);

            subTtems = new MenuItem();
            subTtems.Text = "拆分成多行";
            subTtems.Tag = TBillPopupItem.SplitetRow;
            subTtems.Click += DoSplitRow;
            e.PopupMenu.Items.Add(subTtems);

            // The fill, fill-empty and clear items act on the focused column, so the Loaded
            // handler decides their visibility from that column each time the menu opens.
            subTtems = new MenuItem();
            subTtems.Text = "整列填充";
            subTtems.BeginGroup = true;
            subTtems.Tag = TBillPopupItem.FillRow;
            subTtems.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(subTtems);

            subTtems = new MenuItem();
            subTtems.Text = "空白填充";
            subTtems.Tag = TBillPopupItem.FillEmptyRow;
            subTtems.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(subTtems);

            subTtems = new MenuItem();
            subTtems.Text = "整列清空";
            subTtems.Tag = TBillPopupItem.ClearRow;
            subTtems.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(subTtems);

            // The current-stock item carries no rule in the Loaded handler and so keeps whatever
            // state it was created with.
            subTtems = new MenuItem();
            subTtems.Text = "当前库存";
            subTtems.BeginGroup = true;
            subTtems.Tag = TBillPopupItem.CurrentStock;
            subTtems.Click += DoCurrGoodsStockMenuClick;
            e.PopupMenu.Items.Add(subTtems);


        }

        /// <summary>
        /// Runs after the menu is built and sets each item's enabled or visible state from its tag,
        /// the bill's edit state and the focused grid column. Items whose Tag is not a
        /// TBillPopupItem are left untouched.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {

            // The base handler runs first, so the tag rules below override anything it set for the
            // same items.
            base.DoMainGridPopopMenuLoaded(sender, e);
            MenuItem menu;
            foreach (object obj in e.PopupMenu.Items)
            {
                menu = (MenuItem)obj;
                if (menu.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)(menu.Tag))
                    {
                        case TBillPopupItem.NormalItems:
                            break;
                        case TBillPopupItem.Customer:
                            break;
                        case TBillPopupItem.Ptype:
                            break;
                        case TBillPopupItem.AddGoodsStockGrade:
                            break;
                        case TBillPopupItem.AddRowUp:
                        case TBillPopupItem.AddRowDown:
                            // Row insertion needs an editable bill and also system option 147
                            // turned off; deleting a row, below, needs only an editable bill.
                            menu.IsEnabled = (BillModifyState != TBillModifyState.Read) && !GlobalStaticParams.CheckSysCon(147);
                            break;
                        case TBillPopupItem.DeleteRow:
                            menu.IsEnabled = (BillModifyState != TBillModifyState.Read);
                            break;
                        case TBillPopupItem.FillRow:
                        case TBillPopupItem.FillEmptyRow:
                        case TBillPopupItem.ClearRow:
                            // Visibility and enabled state are reset to true first, so only the
                            // conditions below can hide these items.
                            menu.IsVisible = true;
                            menu.IsEnabled = true;

                            // Hidden and disabled when the focused column cannot be edited, the
                            // bill is read-only, or BillFunction marks the column as a basic
                            // column or as one where filling is shown for all columns.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly
                                || (BillModifyState == TBillModifyState.Read)
                                || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn)//不能在基础列填充，如果支持，则要放开
                                || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))//不能在所有填充显示列填充，如果支持，则要放开
                            {
                                menu.IsVisible = false;
                                menu.IsEnabled = false;
                            }
                            else if (!CanSetAll())
                            {
                                menu.IsVisible = false;
                                menu.IsEnabled = false;
                            }
                            break;
                        case TBillPopupItem.SplitetwoRow:
                        case TBillPopupItem.SplitetRow:
                            // Splitting needs an editable bill, a selected row index of at least
                            // 0, row data behind it and a row the grid does not count as empty.
                            // With index -1 or an empty row both split items are disabled.
                            menu.IsEnabled = (BillModifyState != TBillModifyState.Read)
                                        && billMainGrid.SelectedRowIndex >= 0
                                        && billMainGrid.SelectedRowData != null
                                        && !billMainGrid.IsEmptyRow(billMainGrid.SelectedRowIndex);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for every call, so the fill items' visibility in the Loaded handler rests
        /// on the column and state checks before it.
        /// </summary>
        private bool CanSetAll()
        {
            return true;

        }
        /// <summary>
        /// Fills the form from a loaded bill: the header, then the detail grid, then the footer
        /// settlement data and serial numbers. After LoadFootData, oldRealTotal comes from the bill
        /// hook; if the hook returns false, it is the grid's tax_total sum minus the erasure
        /// amount. For example, 1000 minus 20 gives 980.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // The header is taken as the first record of the "ndxData" list, so the list must hold
            // at least one record.
            HashObject data = (HashObject)billData.GetValue<IList>("ndxData")[0];
            #region 基本单据信息
            Form.edtBillDate.Text = data.GetValue<string>("date");
            Form.edtBillNumber.Text = data.GetValue<string>("number");
            // Each lookup editor gets its id as Value only when the matching full name is
            // non-empty; otherwise Value is "" so the editor never holds an id without a shown
            // name.
            Form.edtBType.Value = string.IsNullOrEmpty(data.GetValue<string>("bfullname")) ? "" : data.GetValue<string>("btypeid");
            Form.edtBType.Text = data.GetValue<string>("bfullname");
            //如果"结算单位"显示是空
            Form.edtSettleBType.Value = string.IsNullOrEmpty(data.GetValue<string>("settlebfullname")) ? "" : data.GetValue<string>("settlebtypeid");
            Form.edtSettleBType.Text = data.GetValue<string>("settlebfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(data.GetValue<string>("efullname")) ? "" : data.GetValue<string>("etypeid");
            Form.edtEType.Text = data.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(data.GetValue<string>("dfullname")) ? "" : data.GetValue<string>("projectid");
            Form.edtDType.Text = data.GetValue<string>("dfullname");
            Form.edtKType.Value = string.IsNullOrEmpty(data.GetValue<string>("kfullname")) ? "" : data.GetValue<string>("ktypeid");
            Form.edtKType.Text = data.GetValue<string>("kfullname");
            Form.edtSummary.Text = data.GetValue<string>("summary");
            Form.dtpGatheringDate.Text = data.GetValue<string>("gatheringdate");
            LoadUserDefineData(data);

            //销售部门
            Form.edtOType.Value = string.IsNullOrEmpty(data.GetValue<string>("ofullname")) ? "" : data.GetValue<string>("otypeid");
            Form.edtOType.Text = data.GetValue<string>("ofullname");
            // The department editor's Tag holds difatype, or "0" when there is no department name;
            // DisposeBillData reads this Tag back as an int when saving an erasure.
            Form.edtOType.Tag = string.IsNullOrEmpty(data.GetValue<string>("ofullname")) ? "0" : data.GetValue<string>("difatype");
            // The input number is kept on FBills so DisposeBillData can write it back when saving
            // an existing bill.
            FBills.inputno=data.GetValue<string>("inputno");
            // The label shows the current receivable/payable figure for the settlement unit id.
            // The id is read straight from the data, even when the settlement name is empty.
            Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(data.GetValue<string>("settlebtypeid")));

            #region 金额类
            AuditLeveal = data.GetValue<int>("auditleveal");
            if (GlobalStaticParams.CheckSysCon(70))           //涂改导致整单金额负数系统启用
            {
                // With system option 70 on, the erasure amount is total minus billtotal, and the
                // real amount is SumTaxTotal minus that erasure. For example, total 1000 and
                // billtotal 980 give an erasure of 20. LoadFootData may overwrite both fields
                // later from "detailsfoot2".
                Form.edtRasureTotal.Text = (data.GetValue<double>("total") - data.GetValue<double>("billtotal")).ToString();       //涂改金额
                Form.edtRealTotal.Text = (SumTaxTotal - AppUtils.ToDouble(Form.edtRasureTotal.Text)).ToString();       //实收金额
            }
            else
            {
                Form.edtRasureTotal.Text = "0";       //涂改金额
                Form.edtRealTotal.Text = SumTaxTotal.ToString();       //实收金额
            }
            #endregion

            // Source bill and original bill info are kept so saving can link back to the source
            // and send the original timestamp.
            BillSourceInfo.bsiVchtype = data.GetValue<int>("sourcevchtype");
            BillSourceInfo.bsiVchCode = data.GetValue<int>("sourcevchcode");
            BillOldBillInfo.obDate = data.GetValue<string>("date");
            BillOldBillInfo.obNumber = data.GetValue<string>("number");
            BillOldBillInfo.obInputName = data.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = data.GetValue<int>("timestamp");

            // The draft flag from the header sets the bill state. LoadFootData depends on the
            // state this sets.
            ReSetBillState(data.GetValue<int>("draft"));       //设置单据状态
            #endregion
            #region 明细数据
            IList details = billData.GetValue<IList>("details");
            // The detail list is handed to the XML formatter as back data before the grid displays
            // the same list.
            FBillXml.SetBackDetailData(new IList[] { details });
            Form.MainGrid.Refresh(details);
            #endregion

            //尾表结算数据
            LoadFootData(billData);
            //订金可核销金额
            if (!ClientCommonLibrary.Common.HookObject.HookBillGetBillTotal(FBills, Func.ToTotal(Form.edtRasureTotal.Value), ref oldRealTotal))
                oldRealTotal = Func.ToTotal(Form.MainGrid.FindColumn("tax_total").SummaryValue) - Func.ToTotal(Form.edtRasureTotal.Value);

            // Serial numbers are loaded from "serialdata", which may be absent, in which case null
            // is passed.
            LoadSerialInfo(billData.GetValue<IList>("serialdata",null), true);
            // Row units are reapplied only after the grid holds the details.
            RefreshGridData();
            // Receives the same draft flag as ReSetBillState, after all data is in place.
            AfterLoadBill(data.GetValue<int>("draft"));
        }

        /// <summary>
        /// Rebuilds FMulSettledData from "detailsfoot" and accumulates oldAccountTotal. It then
        /// sets the old-value fields according to the bill state and, for bills not being added,
        /// reloads the erasure amount.
        /// </summary>
        private void LoadFootData(IHashObject billData)
        {
            //结算分录内容
            oldAccountTotal = 0;
            // The settlement list and oldAccountTotal are cleared first, so loading a second bill
            // never keeps entries from the first.
            FMulSettledData.Clear();
            IList footData = billData.GetValue<IList>("detailsfoot");
            // A null or empty "detailsfoot" leaves the list empty and oldAccountTotal at 0.
            if (footData != null && footData.Count > 0)
            {
                for (int i = 0; i < footData.Count; i++)
                {
                    HashObject footObject = footData[i] as HashObject;
                    TSettledRecord record = new TSettledRecord();
                    record.ATypeId = footObject.GetValue<string>("atypeid");
                    record.AUserCode = footObject.GetValue<string>("ausercode");
                    record.AFullName = footObject.GetValue<string>("afullname");
                    record.ANamePy = footObject.GetValue<string>("anamepy");
                    record.AComment = footObject.GetValue<string>("acomment");
                    record.Total = footObject.GetValue<double>("total");

                    FMulSettledData.Add(record);
                    
                    // Only records whose account differs from both the row's ar_id and pre_ar_id
                    // add to oldAccountTotal, and the amount added comes from the hook, not
                    // directly from record.Total.
                    if ((record.ATypeId != footObject.GetValue<string>("ar_id")) && (record.ATypeId != footObject.GetValue<string>("pre_ar_id")))
                        oldAccountTotal += ClientCommonLibrary.Common.HookObject.HookBillGetSettleRecordTotal(FBills.vchtype, record, footObject);
                }

            }
            // Outside Modify state the old totals and old settlement unit are zeroed; in Modify
            // state the current settlement unit is remembered as the old one.
            if (BillState != TBillState.Modify)                                                            //非修改单据时
            {
                oldAccountTotal = 0;
                oldRealTotal = 0;
                oldSettleBtypeId2 = "";
            }
            else
                oldSettleBtypeId2 = Form.edtSettleBType.Value.ToString();

            // Runs after the settlement list and the old values are set.
            LoadFirstSettledData(true);
            //涂改金额
            if (BillState != TBillState.Add)
            {
                IList footData2 = billData.GetValue<IList>("detailsfoot2");
                // The erasure amount from "detailsfoot2" is used only when that list has a record
                // and system option 70 is on; otherwise the erasure is 0 and the real amount
                // equals SumTaxTotal. Either way this replaces what LoadBillData set earlier.
                if (footData2 != null && footData2.Count > 0 && GlobalStaticParams.CheckSysCon(70))
                {
                    Form.edtRasureTotal.Text = (footData2[0] as HashObject).GetValue<string>("total");       //涂改金额
                    Form.edtRealTotal.Text = (SumTaxTotal - AppUtils.ToDouble(Form.edtRasureTotal.Text)).ToString();       //实收金额
                }
                else
                {
                    Form.edtRasureTotal.Text = "0";       //涂改金额
                    Form.edtRealTotal.Text = SumTaxTotal.ToString();       //实收金额
                }
            }
        }
        /// <summary>
        /// 该方法不单独使用
        /// </summary>
        private void RefreshGridData()
        {
            // Walks every grid row and reapplies its unit through ResetUnit, writing the row back
            // with ModifyRowData.
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                HashObject row = Form.MainGrid.GetRowData(i) as HashObject;
                // Rows that are null or have no inventory id count as empty and are skipped.
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTYPEID].szDataBaseName)))      //不显示空行
                    continue;
                // vchOtherUsed becomes true on the first row whose rounded QTY2 quantity exceeds
                // 0.0000001 and is never set back to false here.
                if (!vchOtherUsed && (Func.ToQty(row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.QTY2].szDataBaseName)) > 0.0000001))
                    vchOtherUsed = true;

                ResetUnit(Form.MainGrid, row);
                Form.MainGrid.ModifyRowData(i, row, true);
            }
        }

        /// <summary>
        /// Prepares the XML formatter and then formats the whole bill. The base formatting runs
        /// first, then state, settlement data and timestamp are set, and the final call receives
        /// the serial rows.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            // The state must be set before FormatAllXml, which formats according to it.
            FBillXml.BillState = BillState;                    //设置格式化的单据状态
            (FBillXml as BillSaleXml).MulSettleData = ClientCommonLibrary.Common.HookObject.HookBillSettleData(FBills, FMulSettledData, ABillData.draft);
            // Bills not being added send the timestamp read at load time; new bills send 0.
            if (BillState != TBillState.Add)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;

            // Serial info is rebuilt here from ABillData's details.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

       
        /// <summary>
        /// Replaces the base list's contents with one serial-info row per serial number for each
        /// qualifying detail. A detail qualifies when it has a serial guid, serial management is on
        /// and its quantity is not about zero.
        /// </summary>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            List<TBillSerialInfo> FBillSerialInfo = base.LoadBillSerialInfo(billData);
            // The base list is cleared, so only the rows built below are returned.
            FBillSerialInfo.Clear();
            List<TBillSerialNo> SerialList;

            foreach (BillDetail detail in billData.Details)
            {
                // Any one of these three checks skips the detail; a quantity within 0.00001 of
                // zero counts as zero.
                if (string.IsNullOrEmpty(detail.serialguid))
                    continue;
                if (detail.manageserialno == 0)
                    continue;
                if (Math.Abs (detail.qty)<0.00001)
                    continue;
                // A detail whose guid has no entry in FBillSerialNo produces no rows.
                if (FBillSerialNo.TryGetValue(detail.serialguid, out SerialList))
                {
                    for (int i = 0; i < SerialList.Count; i++)
                    {
                        TBillSerialNo serialNo = SerialList[i];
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
                        // InOut follows the quantity's sign: quantity 3 gives -1, and quantity -2
                        // gives 1.
                        if (detail.qty > 0)
                            serialInfo.InOut = -1;
                        else
                            serialInfo.InOut = 1;
                        serialInfo.RowNo = detail.rowNo;
                        serialInfo.UsedType = detail.usedtype;
                        serialInfo.SourceVchCode = detail.sourcevchcode;
                        serialInfo.SourceVchType = detail.sourcevchtype;
                        serialInfo.SourceDlyOrder = detail.sourcedlyorder;
                        FBillSerialInfo.Add(serialInfo);
                    }
                }
            }
            return FBillSerialInfo;
        }
        /// <summary>
        /// Builds the bill to save from the base result, setting the period, input number, totals,
        /// erasure account and source info, and then normalising the detail rows.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData newData = base.DisposeBillData(billData);
            // The period is the bill date's month, 1 to 12.
            newData.period = newData.billdate.Month;
            // The input number loaded with the bill is kept except in Audit, Add and Verify
            // states.
            if ((BillState != TBillState.Audit) && (BillState != TBillState.Add) && (BillState != TBillState.Verify))
                newData.inputno = FBills.inputno;
            newData.total = SumTaxTotal;
            // billtotal is the tax total minus the erasure amount: 1000 minus 20 gives 980.
            newData.billtotal = SumTaxTotal - ClientCommonLibrary.Common.Func.ToTotal(Form.edtRasureTotal.Text);
            newData.attach = 1;
            // The department's difatype and id are used only when the erasure amount is not about
            // zero and a department is chosen.
            if (Math.Abs(ClientCommonLibrary.Common.AppUtils.ToDouble(Form.edtRasureTotal.Text)) >= 0.0000001 && !string.IsNullOrEmpty(Form.edtOType.Value.ToString()))
            {
                newData.difatype = ClientCommonLibrary.Common.AppUtils.ToInt32(Form.edtOType.Tag);
                newData.atypeid = Form.edtOType.Value.ToString();
            }

            // When difatype is 0 or less, billtotal goes back to total. The 980 from the example
            // becomes 1000 again, so the erasure reduces billtotal only with a positive difatype.
            if (newData.difatype <= 0)
                newData.billtotal = newData.total;
            newData.sourcevchcode = BillSourceInfo.bsiVchCode;
            newData.sourcevchtype = BillSourceInfo.bsiVchtype;
            // The detail rows are normalised last, and they may fill newData.ktypeid from the
            // details.
            DisposeGridData(billData, newData);
            return newData;
        }
        /// <summary>
        /// 格式化表身内容
        /// </summary>
        /// <param name="billData">单据数据</param>
        /// <param name="newData">格式化后的单据数据</param>
        private void DisposeGridData(BillData billData, BillData newData)
        {
            // These track the first detail warehouse and the number of details without one, so the
            // header warehouse can be filled after the loop.
            string firstKtypeId = "";
            string firstKtypeName = "";
            int kNullNum = 0;
            int fr = 0;
            // Whether the grid has a warehouse column decides whether row warehouses are kept.
            bool haskind = BillFunction.CheckKtypeColExists(Form.MainGrid);
            foreach (BillDetail detail in billData.Details)
            {
                fr++;
                // custom5 numbers the details from "1" in list order.
                detail.custom5 = fr.ToString();
                // A row warehouse is kept only when the grid has a warehouse column or the bill is
                // read-only; otherwise it is cleared and replaced, two lines below, by the header
                // warehouse.
                detail.ktypeid = haskind ||
                    (BillModifyState == TBillModifyState.Read) ? detail.ktypeid : "";       //单据状态 只读单据 表体仓库为空
                detail.gridprice = detail.price;
                detail.griddiscountprice = detail.discountprice;
                detail.gridtaxprice = detail.taxprice;
                detail.btypeid = newData.btypeid;
                detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? newData.ktypeid : detail.ktypeid; //单据表体仓库为空是则带单据仓库
                detail.usedtype = 1;
                detail.groupId = 0;
                // A conversion rate of 0 becomes 1, so the unit 2 division below never divides by
                // zero.
                detail.unitrate1 = detail.unitrate1 == 0 ? 1 : detail.unitrate1;
                // Details of a bill being added are sent with dlyorder 0.
                if (BillState == TBillState.Add)
                    detail.dlyorder = 0;
                // A detail still without a warehouse is counted; the first detail that has one
                // supplies the id and name used after the loop.
                if (detail.ktypeid.Equals(string.Empty))
                    kNullNum++;
                else if (firstKtypeId.Equals(string.Empty))
                {
                    firstKtypeId = detail.ktypeid;
                    firstKtypeName = detail.kfullname;
                }
                //原币单价类型字段赋值，为保存单价类型方便
                detail.price_unit = detail.price;
                // The unit price fields are copied before the unit conversion below, so they keep
                // the prices as entered in the row's unit.
                detail.discountprice_unit = detail.discountprice;
                detail.taxprice_unit = detail.taxprice;
                #region 根据当前存凭单位决定存货单价、主副计量单位换算率
                // Unit 2 converts from the first auxiliary unit to the base unit. For example, 2
                // boxes at rate 12 and price 24 give 24 pieces at price 2. Right after this
                // region, qty is replaced by the rounded baseqty whatever this computed, while the
                // divided prices stay.
                if (detail.unit == 2)                         //当前存凭计量单位为辅计量单位时
                {
                    detail.qty = Func.ToQty(detail.qty) * detail.unitrate1;
                    detail.price = detail.price / detail.unitrate1;
                    detail.discountprice = detail.discountprice / detail.unitrate1;
                    detail.taxprice = detail.taxprice / detail.unitrate1;
                    double costprice = detail.costprice / detail.unitrate1;
                    // The converted cost price is used only when it exceeds 0.00001; otherwise the
                    // original stays.
                    if (costprice > 0.00001) detail.costprice = costprice;
                }
                else if (detail.unit == 3)                         //当前存凭计量单位为辅计量单位时 辅计量单位2
                {
                    // Unit 3 is the same conversion with the second auxiliary rate, unitrate2,
                    // which is not checked for 0 the way unitrate1 is.
                    detail.qty = Func.ToQty(detail.qty) * detail.unitrate2;
                    detail.price = detail.price / detail.unitrate2;
                    detail.discountprice = detail.discountprice / detail.unitrate2;
                    detail.taxprice = detail.taxprice / detail.unitrate2;
                    double costprice = detail.costprice / detail.unitrate2;
                    if (costprice > 0.00001) detail.costprice = costprice;
                }
                #endregion
                //-----単据加载，调数据库取出的数据
                detail.qty = Func.ToQty(detail.baseqty);                           //数量 换算成基本单位数量
                // The remaining quantities and amounts are rounded with the quantity and total
                // rules.
                detail.fzqty = Func.ToQty(detail.fzqty);                           //第一辅计量单位数量
                detail.fzqty2 = Func.ToQty(detail.fzqty2);                           //第二辅计量单位数量
                detail.toqty = Func.ToQty(detail.toqty);
                detail.total = Func.ToTotal(detail.total);                               //金额
                detail.discounttotal = Func.ToTotal(detail.discounttotal);                     //折扣额
                detail.taxtotal = Func.ToTotal(detail.taxtotal);                               //税额
                detail.tax_total = Func.ToTotal(detail.tax_total);                               //价税合计
                detail.costtotal = Func.ToTotal(detail.costtotal);                               //成本额
                detail.invoicetotal = Func.ToTotal(detail.invoicetotal);                        //核销金额
                detail.vchtotal = Func.ToTotal(detail.vchtotal);                               //已操作金额
                detail.gatheringtotal = Func.ToTotal(detail.gatheringtotal);                   //计算已核销和已投料
                detail.freedom14 = Func.ToNumFreeDom(detail.freedom14);                             //订金核销金额
                detail.freedom15 = Func.ToNumFreeDom(detail.freedom15);                             //已核销价税合计
                detail.freedom16 = Func.ToNumFreeDom(detail.freedom16);                             //最后核销金额
                //单价类型
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    // Bill types listed in DynamicPriceBitVchtypes round prices with the tax-price
                    // rule; all others use the normal price rule.
                    detail.price = Func.ToTaxPrice(detail.price);                               //单价
                    detail.discountprice = Func.ToTaxPrice(detail.discountprice);                      //折扣单价
                    detail.taxprice = Func.ToTaxPrice(detail.taxprice);                            //含税单价
                    detail.price_unit = Func.ToTaxPrice(detail.price_unit);                            //原币单价
                    detail.discountprice_unit = Func.ToTaxPrice(detail.discountprice_unit);             //原币折扣单价
                    detail.taxprice_unit = Func.ToTaxPrice(detail.taxprice_unit);                      //原币最后含税单价
                }
                else
                {
                    detail.price = Func.ToPrice(detail.price);                               //单价
                    detail.discountprice = Func.ToPrice(detail.discountprice);                      //折扣单价
                    detail.taxprice = Func.ToPrice(detail.taxprice);                            //含税单价
                    detail.price_unit = Func.ToPrice(detail.price_unit);                            //原币单价
                    detail.discountprice_unit = Func.ToPrice(detail.discountprice_unit);             //原币折扣单价
                    detail.taxprice_unit = Func.ToPrice(detail.taxprice_unit);                      //原币最后含税单价
                }
                //如果存货数量为0则价格均清为0
                if (Math.Abs(detail.qty) < 0.00001)
                {
                    // A quantity within 0.00001 of zero clears every price field, settleprice
                    // included.
                    detail.price = 0;
                    detail.discountprice = 0;
                    detail.taxprice = 0;
                    detail.settleprice = 0;
                    detail.price_unit = 0;
                    detail.discountprice_unit = 0;
                    detail.taxprice_unit = 0;
                }
            }
            // The header warehouse is taken from the first detail warehouse only when the header
            // has no warehouse id or text, every detail has a warehouse and one was found. Both
            // the editor and newData are set.
            if ((newData.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(Form.edtKType.Text)) && kNullNum == 0 && !string.IsNullOrEmpty(firstKtypeId))
            {
                Form.edtKType.Value = firstKtypeId;
                Form.edtKType.Text = firstKtypeName;
                newData.ktypeid = firstKtypeId;
            }
        }
    }

}
