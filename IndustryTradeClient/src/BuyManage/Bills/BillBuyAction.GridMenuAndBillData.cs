/*
 * Builds and enables the right-click menu of the purchase bill's detail grid, loads a saved bill
 * into the form, and turns the edited grid back into bill data for saving. LoadBillData reads the
 * master record and detail list from the server hash, fills the header editors and grid, and sets
 * BillSourceInfo, BillOldBillInfo and BillState. It also rebuilds the settlement-account list and
 * the "old" totals, then loads serial numbers. DoMainGridPopopMenuLoaded reads those same state
 * fields to decide which menu items are usable, so they reflect the most recently loaded bill. On
 * save, DisposeBillData and DisposeGridData convert units and round each detail row, and
 * FormatBillXml writes state, timestamp, settlement data and the serial list from
 * LoadBillSerialInfo into the bill XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.BuyManage;
using ClientCommonLibrary;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using IndustryTradeServer.BuyManage.Bills.Proxy;


using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows;
using System.Windows.Controls;
using IndustryTradeClient.BuyManage.Bills.BillSelector;
using CommonClient.Bills.BillsXml;

namespace IndustryTradeClient.BuyManage.Bills
{
    public partial class BillBuyAction : BillParentAction<BillBuyForm, BillBuyServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        #region 成员函数

         /// <summary>
        /// DataGrid弹出菜单数据初始化
        /// </summary>
        /// <param name="sender">DataGrid主表</param>
        /// <param name="e">事件参数</param>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // A single variable is reused: each block creates a new MenuItem, and its Tag holds
            // the TBillPopupItem value that DoMainGridPopopMenuLoaded switches on to enable or
            // hide it. BeginGroup is set on the first item of each group: stock, row insertion and
            // deletion, splitting, column filling, and current stock.
            Galbenia.Windows.Controls.MenuItem itemMenu = null;
            //存货
            itemMenu = new Galbenia.Windows.Controls.MenuItem();
            itemMenu.Text = "存货";
            itemMenu.Tag = TBillPopupItem.PType;
            itemMenu.BeginGroup = true;
            itemMenu.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(itemMenu);
            //存货图片
            itemMenu = new Galbenia.Windows.Controls.MenuItem();
            itemMenu.Text = "存货图片";
            itemMenu.Tag = TBillPopupItem.PTypePicture;
            itemMenu.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(itemMenu);
            //序列号
            itemMenu = new Galbenia.Windows.Controls.MenuItem();
            itemMenu.Text = "序列号";
            itemMenu.Tag = TBillPopupItem.SerialNo;
            itemMenu.Click += new EventHandler(DobtnSerialNoClick);
            e.PopupMenu.Items.Add(itemMenu);
            //前插一行
            itemMenu = new Galbenia.Windows.Controls.MenuItem();
            itemMenu.Text = "前插一行";
            itemMenu.Tag = TBillPopupItem.InsertRowUp;
            itemMenu.BeginGroup = true;
            itemMenu.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(itemMenu);
            //后插一行
            itemMenu = new Galbenia.Windows.Controls.MenuItem();
            itemMenu.Text = "后插一行";
            itemMenu.Tag = TBillPopupItem.InsertRowDown;
            itemMenu.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(itemMenu);
            //删除一行
            itemMenu = new Galbenia.Windows.Controls.MenuItem();
            itemMenu.Text = "删除一行";
            itemMenu.Tag = TBillPopupItem.DeleteRow;
            itemMenu.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(itemMenu);

            //拆分成两行
            itemMenu = new Galbenia.Windows.Controls.MenuItem();
            itemMenu.Text = "拆分成两行";
            itemMenu.BeginGroup = true;
            itemMenu.Tag = TBillPopupItem.DivideQtyTwoRow;
            itemMenu.Click += new EventHandler(DoSplitTwoRow);
            e.PopupMenu.Items.Add(itemMenu);
            //拆分成多行
            itemMenu = new Galbenia.Windows.Controls.MenuItem();
            itemMenu.Text = "拆分成多行";
            itemMenu.Tag = TBillPopupItem.DivideQtyRows;
            itemMenu.Click += new EventHandler(DoSplitRow);
            e.PopupMenu.Items.Add(itemMenu);
            //整列填充
            itemMenu = new Galbenia.Windows.Controls.MenuItem();
            itemMenu.Text = "整列填充";
            itemMenu.Tag = TBillPopupItem.FillAllRow;
            itemMenu.BeginGroup = true;
            itemMenu.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(itemMenu);
            //空白填充
            itemMenu = new Galbenia.Windows.Controls.MenuItem();
            itemMenu.Text = "空白填充";
            itemMenu.Tag = TBillPopupItem.FillEmptyRow;
            itemMenu.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(itemMenu);
            //整列清空
            itemMenu = new Galbenia.Windows.Controls.MenuItem();
            itemMenu.Text = "整列清空";
            itemMenu.Tag = TBillPopupItem.ClearColumn;
            itemMenu.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(itemMenu);
            //当前库存
            itemMenu = new Galbenia.Windows.Controls.MenuItem();
            itemMenu.Text = "当前库存";
            itemMenu.BeginGroup = true;
            itemMenu.Tag = TBillPopupItem.CurrentStock;
            itemMenu.Click += new EventHandler(DoCurrGoodsStockMenuClick);
            e.PopupMenu.Items.Add(itemMenu);
        }

        /// <summary>
        /// Runs after the menu items exist. The base handler runs first, then each item carrying a
        /// TBillPopupItem tag is adjusted, and items with any other tag are left alone. The stock,
        /// picture and serial-number cases only break, so those items keep whatever state they
        /// already have.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);

            foreach (Galbenia.Windows.Controls.MenuItem itemMenu in e.PopupMenu.Items)
            {
                if (itemMenu.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)itemMenu.Tag)
                    {
                        case TBillPopupItem.PType:
                            break;

                        case TBillPopupItem.PTypePicture:
                            break;

                        case TBillPopupItem.SerialNo:
                            break;

                        case TBillPopupItem.InsertRowUp:
                        case TBillPopupItem.InsertRowDown:
                            // Row insertion needs an editable bill (modify state not Unknown) and
                            // system option 146 switched off. Whatever that gives, insertion is
                            // then turned off for a bill drawn from a distillsaleout source bill
                            // with a positive source code.
                            itemMenu.IsEnabled = (BillModifyState != TBillModifyState.Unknown) && (GlobalStaticParams.CheckSysCon(146) == false);
                            if ((BillSourceInfo.bsiVchtype == (int)TBillVchType.distillsaleout) && (BillSourceInfo.bsiVchCode > 0))
                                itemMenu.IsEnabled = false;
                            break;

                        case TBillPopupItem.DeleteRow:
                            // Deletion uses the same editable-bill rule, but the source-bill block
                            // applies only when the bill is also in the Pass state. A draft drawn
                            // from a distillsaleout bill can still delete rows.
                            itemMenu.IsEnabled = (BillModifyState != TBillModifyState.Unknown);
                            if ((BillSourceInfo.bsiVchtype == (int)TBillVchType.distillsaleout) && (BillSourceInfo.bsiVchCode > 0) && (BillState == TBillState.Pass))
                                itemMenu.IsEnabled = false;
                            break;

                        case TBillPopupItem.FillAllRow:
                        case TBillPopupItem.FillEmptyRow:
                        case TBillPopupItem.ClearColumn:
                            // The three fill and clear items start visible and enabled. They are
                            // then hidden and disabled together whenever the focused column fails
                            // any rule below, so the user never sees a disabled fill item.
                            itemMenu.IsVisible = true;
                            itemMenu.IsEnabled = true;
                            // A column is rejected if it is read-only, if the bill is not
                            // editable, if BillFunction treats it as a basic column, or if
                            // AllHideFillColumn marks it as one whose fill items are hidden.
                            // Columns that pass still go through CanSetAll.
                            if ((Form.MainGrid.FocusedColumn.IsReadOnly == true) ||
                                (BillModifyState == TBillModifyState.Unknown) ||
                                (BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) == true) ||
                                (BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn) == true))
                            {
                                itemMenu.IsVisible = false;
                                itemMenu.IsEnabled = false;
                            }
                            else if (!CanSetAll())
                            {
                                itemMenu.IsVisible = false;
                                itemMenu.IsEnabled = false;
                            }
                            break;

                        case TBillPopupItem.DivideQtyTwoRow:
                        case TBillPopupItem.DivideQtyRows:
                            // Splitting needs an editable bill and a selected row that has a valid
                            // index, has row data, and is not an empty row. A source bill of type
                            // distillsaleout then disables it regardless.
                            itemMenu.IsEnabled = ((BillModifyState != TBillModifyState.Unknown) && (billMainGrid.SelectedRowIndex >= 0) && (billMainGrid.SelectedRowData != null) && (billMainGrid.IsEmptyRow(billMainGrid.SelectedRowIndex) == false));
                            if ((BillSourceInfo.bsiVchtype == (int)TBillVchType.distillsaleout) && (BillSourceInfo.bsiVchCode > 0))
                                itemMenu.IsEnabled = false;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns false only when all of these hold: the bill came from a distillsaleout source
        /// with a positive code, it is in the Pass state, and the focused column's DataField is the
        /// database name of Qty, fzQty, toQty, fzQty2 or ClosingCash. For example, focusing the
        /// fzQty column of such a passed bill hides the fill items, while focusing a price column
        /// leaves them shown.
        /// </summary>
        private bool CanSetAll()
        {
            Galbenia.Windows.Controls.Column column = Form.MainGrid.FocusedColumn;
            if ((BillSourceInfo.bsiVchtype == (int)TBillVchType.distillsaleout) && (BillSourceInfo.bsiVchCode > 0)
                && (BillState == TBillState.Pass) && ((column.DataField == FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName)
                || (column.DataField == FBills.BillMainFields[TBillColumnNumField.fzQty].szDataBaseName)
                || (column.DataField == FBills.BillMainFields[TBillColumnNumField.toQty].szDataBaseName)
                || (column.DataField == FBills.BillMainFields[TBillColumnNumField.fzQty2].szDataBaseName)
                || (column.DataField == FBills.BillMainFields[TBillColumnNumField.ClosingCash].szDataBaseName)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The base loader runs first. The master record is the first element of the "ndxData"
        /// list, and header editors are filled from its named fields.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {

            base.LoadBillData(billData);

            HashObject master = billData.GetValue<IList>("ndxData")[0] as HashObject;
            //日期
            Form.edtBillDate.Text = master.GetValue<string>("date");
            //单号
            Form.edtBillNumber.Text = master.GetValue<string>("number");

            //往来单位
            Form.edtBType.Value = (string.IsNullOrEmpty(master.GetValue<string>("bfullname"))) ? "" : master.GetValue<string>("btypeid");
            // For each selector, the id goes into Value only when the matching full name is
            // non-empty; otherwise Value is "". This keeps the editor from holding an id that has
            // no name to show. The department selector takes its id from "projectid".
            Form.edtBType.Text = master.GetValue<string>("bfullname");

            //结算单位
            Form.edtSettleBType.Value = (string.IsNullOrEmpty(master.GetValue<string>("settlebfullname"))) ? "" : master.GetValue<string>("settlebtypeid");
            Form.edtSettleBType.Text = master.GetValue<string>("settlebfullname");

            //业务员
            Form.edtEType.Value = (string.IsNullOrEmpty(master.GetValue<string>("efullname"))) ? "" : master.GetValue<string>("etypeid");
            Form.edtEType.Text = master.GetValue<string>("efullname");

            //部门
            Form.edtDType.Value = (string.IsNullOrEmpty(master.GetValue<string>("dfullname"))) ? "" : master.GetValue<string>("projectid");
            Form.edtDType.Text = master.GetValue<string>("dfullname");

            //库房
            Form.edtKType.Value = (string.IsNullOrEmpty(master.GetValue<string>("kfullname"))) ? "" : master.GetValue<string>("ktypeid");
            Form.edtKType.Text = master.GetValue<string>("kfullname");

            //摘要
            Form.edtSummary.Text = master.GetValue<string>("summary");
            //预计结算日期
            Form.dtpGatheringDate.Text = master.GetValue<string>("gatheringdate");

            //自定义项类型1~16
            base.LoadUserDefineData(master);

            //输入ID
            FBills.inputno = master.GetValue<string>("inputno");
            //余额
            Form.lbArAp.Text = Convert.ToString(base.GetBtypeCurrentARAP(master.GetValue<string>("settlebtypeid")));
            //审核级数
            base.AuditLeveal = master.GetValue<int>("auditleveal");
            //源单类型
            base.BillSourceInfo.bsiVchtype = master.GetValue<int>("sourcevchtype");
            //源单号
            base.BillSourceInfo.bsiVchCode = master.GetValue<int>("sourcevchcode");
            //单据日期
            base.BillOldBillInfo.obDate = master.GetValue<string>("date");
            //单据单号
            base.BillOldBillInfo.obNumber = master.GetValue<string>("number");
            //制单人
            base.BillOldBillInfo.obInputName = master.GetValue<string>("inputname");
            //单据时间戳：用于该单据多人同时操作时的审核或弃审
            base.BillOldBillInfo.obTimeStamp = master.GetValue<int>("timestamp");

            //单据状态
            base.ReSetBillState(master.GetValue<int>("draft"));

            //明细
            IList gridDetails = billData.GetValue<IList>("details");

            //回写明细数据到Xml表头
            FBillXml.SetBackDetailData(gridDetails);
            //梳理DateGrid明细
            Form.MainGrid.Refresh(gridDetails);

            //获取实际金额折计总和
            if (!HookObject.HookBillGetBillTotal(FBills, 0, ref oldRealTotal))
                oldRealTotal = ClientCommonLibrary.Common.Func.ToTotal(Form.MainGrid.FindColumn("tax_total").SummaryValue);
            //获取往来结算多账户信息
            oldAccountTotal = 0;

            // Cleared before rebuilding, so loading a second bill does not add its accounts to the
            // first bill's list.
            FMulSettledData.Clear();
            // Each entry of "detailsfoot" becomes one TSettledRecord. A null or empty list leaves
            // FMulSettledData empty and oldAccountTotal at 0.
            IList foots = billData.GetValue<IList>("detailsfoot");
            if (foots != null && foots.Count > 0)
            {
                for (int i = 0; i < foots.Count; i++)
                {
                    IHashObject foot = foots[i] as HashObject;

                    TSettledRecord settledData = new TSettledRecord();
                    settledData.ATypeId = foot.GetValue<string>("atypeid");
                    settledData.AUserCode = foot.GetValue<string>("ausercode");
                    settledData.AFullName = foot.GetValue<string>("afullname");
                    settledData.ANamePy = foot.GetValue<string>("anamepy");
                    settledData.AComment = foot.GetValue<string>("acomment");
                    settledData.Total = foot.GetValue<double>("total");

                    FMulSettledData.Add(settledData);
                   
                    // Every account goes into FMulSettledData. Only accounts that match neither
                    // the foot's ap_id nor its pre_ap_id add to oldAccountTotal, using whatever
                    // HookBillGetSettleRecordTotal returns for them. For example, with three
                    // accounts where one equals ap_id, only the hook values of the other two are
                    // summed.
                    if ((settledData.ATypeId != foot.GetValue<string>("ap_id"))
                        && (settledData.ATypeId != foot.GetValue<string>("pre_ap_id")))
                    {
                        oldAccountTotal += HookObject.HookBillGetSettleRecordTotal(FBills.vchtype, settledData, foot);
                    }
                }
            }

            // The old totals and old unit ids are kept only for a bill in the Pass state; for any
            // other state they are zeroed or emptied. For a passed bill the ids come from the
            // editors' Value, which is "" when the unit had no full name.
            if (BillState != TBillState.Pass)
            {
                oldAccountTotal = 0;
                oldRealTotal = 0;
                oldBTypeId2 = "";
                oldSettleBtypeId2 = "";
            }
            else
            {
                oldBTypeId2 = Form.edtBType.Value.ToString();
                oldSettleBtypeId2 = Form.edtSettleBType.Value.ToString();
            }
            // Runs after FMulSettledData has been rebuilt from the foot records above.
            LoadFirstSettledData(true);

            //序列号数据
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true);

            // Runs after the grid has been refreshed with the details, so it works on the loaded
            // rows.
            RefreshGridData();

            // Receives the same draft flag that ReSetBillState used above.
            AfterLoadBill(master.GetValue<int>("draft"));
        }

        /// <summary>
        /// Walks every grid record, skipping null rows and rows with no PTypeID. vchOtherUsed
        /// becomes true as soon as any row's errQty, rounded by ToQty, is above 0.0000001. Once it
        /// is true the check is skipped, and this method never sets it back to false.
        /// </summary>
        private void RefreshGridData()
        {
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject row = Form.MainGrid.GetRowData(i);
                if (row == null) continue;
                if (string.IsNullOrEmpty(row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTypeID].szDataBaseName)))
                    continue;

                if (vchOtherUsed == false)
                {
                    // The small threshold means a rounding residue such as 0.00000001 does not
                    // count, while an errQty of 0.001 sets the flag.
                    if (ClientCommonLibrary.Common.Func.ToQty(row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.errQty].szDataBaseName)) > 0.0000001)
                        vchOtherUsed = true;
                }

                //修改计量单位
                base.ResetUnit(this.Form.MainGrid, row);

                // The row was changed in place by ResetUnit, so it is written back to the same
                // index to update the grid.
                Form.MainGrid.ModifyRowData(i, row, true);
            }
        }

        /// <summary>
        /// Order matters: the base formatting runs first, then state, multi-account settlement data
        /// and timestamp are set on FBillXml before FormatAllXml builds the final XML. The
        /// settlement data passes through the hook with the bill's draft flag.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            //多结算账户
            ((BillBuyXml)FBillXml).MulSettleData = HookObject.HookBillSettleData(FBills, FMulSettledData, ABillData.draft);
            // A rejected bill is sent with timestamp 0. Any other state sends the timestamp read
            // in LoadBillData, which the comment there ties to auditing when several users work on
            // one bill.
            if (BillState != TBillState.Reject)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;

            // The serial list is rebuilt from the current details on every format call rather than
            // cached.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));

        }

        /// <summary>
        /// The base list is obtained and then cleared, so only entries built here are returned. A
        /// detail contributes serials only if it has a serialguid, has manageserialno not 0, and
        /// has a quantity of at least 0.00001 in absolute value.
        /// </summary>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(ClientCommonLibrary.Bills.Common.BillData billData)
        {
            List<TBillSerialInfo> serialList = base.LoadBillSerialInfo(billData);
            serialList.Clear();



            foreach (BillDetail detailData in billData.Details)
            {

                if (string.IsNullOrEmpty(detailData.serialguid)){
                    continue;
                }

                //表头的创建序列号加的不准确，所以以表体是否有序列号为准
                if (detailData.manageserialno == 0)
                {
                    continue;
                }

                if (Math.Abs(detailData.qty) < 0.00001) {
                    continue;
                }

                List<TBillSerialNo> snList = null;
                // A guid missing from FBillSerialNo adds nothing. Otherwise each stored serial
                // number becomes one TBillSerialInfo that copies the row's bill, product,
                // warehouse, custom, batch and position fields.
                if (FBillSerialNo.TryGetValue(detailData.serialguid, out snList))
                {
                    for (int i = 0; i < snList.Count; i++ )
                    {
                        TBillSerialNo serial = snList[i];
                        TBillSerialInfo info = new TBillSerialInfo();
                        info.VchCode = billData.vchcode;
                        info.VchType = FBills.vchtype;
                        info.DlyOrder = detailData.dlyorder;
                        info.PtypeId = detailData.ptypeid;
                        info.KtypeId = detailData.ktypeid;
                        info.Custom1 = detailData.ftypeid;
                        info.Custom2 = detailData.stypeid;
                        info.Custom3 = detailData.c3typeid;
                        info.Custom4 = detailData.c4typeid;
                        info.BlockNo = detailData.blockno;
                        info.ProDate = detailData.prodate;
                        info.Position = detailData.position;

                        info.SN = serial.SerialNo;
                        info.Comment = serial.Comment;
                        // Zero quantities were skipped above, so the direction is always a real
                        // sign. For example, a row with qty -2 and two serials gives two entries
                        // with InOut -1.
                        if (detailData.qty > 0)
                            info.InOut = 1;
                        else
                            info.InOut = -1;
                        //写入行号信息，便于核心序列号窗体定位
                        info.RowNo = detailData.rowNo;
                        info.UsedType = detailData.usedtype;
                        info.SourceVchCode = detailData.sourcevchcode;
                        info.SourceVchType = detailData.sourcevchtype;
                        info.SourceDlyOrder = detailData.sourcedlyorder;
              
                        serialList.Add(info);
                    }
                }
            }

            return serialList;
        }

        /// <summary>
        /// The accounting period is the month number of the bill date, 1 to 12. The loaded input
        /// number is kept only for bills that are not New, Add or Reject.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData newData = base.DisposeBillData(billData);

            //会计期间
            newData.period = newData.billdate.Month;
            if ((BillState != TBillState.New) && (BillState != TBillState.Add) && (BillState != TBillState.Reject))
                //制单人
                newData.inputno = FBills.inputno;

            //价税合计
            newData.total = base.SumTaxTotal;
            //并单标记
            newData.appoint = 1;
            //附件数
            newData.attach = 1;

            //源单号
            newData.sourcevchcode = base.BillSourceInfo.bsiVchCode;
            //源单类型
            newData.sourcevchtype = base.BillSourceInfo.bsiVchtype;

            // These values are filled by DisposeGridData through ref. They track the first
            // warehouse found on a detail row and how many rows still have none.
            string firstKtypeId = "";
            string firstKFullName = "";
            //明细行空白的库房ID计数器
            int emptyCount = 0;
            //行号
            int rowIndex = 0;
            //处理明细项
            DisposeGridData(billData, newData, ref firstKtypeId, ref firstKFullName, ref emptyCount, ref rowIndex);
            //明细只有一个库房，主表的库房为空则回写
            if ( (newData.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(Form.edtKType.Text)) && emptyCount == 0 && !string.IsNullOrEmpty(firstKtypeId))
            {
                // The header warehouse is filled in from the rows only when the header id or the
                // editor text is empty, no row was left without a warehouse, and some row had one.
                // For example, if every row uses K1 and the header is blank, the header becomes
                // K1. The editor is updated together with newData.
                Form.edtKType.Value = firstKtypeId;
                Form.edtKType.Text = firstKFullName;
                newData.ktypeid = firstKtypeId;
            }

            return newData;
        }

        /// <summary>
        /// Processes the rows in order, giving each a 1-based row number in custom5 and defaulting
        /// the row's partner and warehouse from the header. It converts prices and costs to the
        /// base unit, rounds quantities and amounts, and clears all prices on zero-quantity rows.
        /// </summary>
        private void DisposeGridData(BillData billData, BillData newData, ref string firstKtypeId, ref string firstKFullName, ref int emptyCount, ref int rowIndex)
        {
            //主表上是否存在库房列(主表库房列精确到明细库房一致[很可能是主表不显示库房列同时开启主表库房录入不可编辑])
            bool isKtypeColExists = BillFunction.CheckKtypeColExists(Form.MainGrid);

            double temp = 0;
            foreach (BillDetail billDetailData in billData.Details)
            {
                //行号
                rowIndex++;
                billDetailData.custom5 = rowIndex.ToString();
                //明细行库房ID
                if ((isKtypeColExists == false) && (BillModifyState != TBillModifyState.Unknown))
                {
                    // When the grid has no warehouse column and the bill is editable, the row's
                    // warehouse is cleared so the header warehouse is copied in below.
                    billDetailData.ktypeid = "";
                }
                //折扣后单据用
                billDetailData.gridprice = billDetailData.price;
                billDetailData.griddiscountprice = billDetailData.discountprice;
                billDetailData.gridtaxprice = billDetailData.taxprice;
                //明细行往来单位ID
                billDetailData.btypeid = newData.btypeid;
                //明细行库房ID：单据库房为空时、明细行库房为空
                billDetailData.ktypeid = billDetailData.ktypeid.Equals(string.Empty) ? newData.ktypeid : billDetailData.ktypeid;

                // Every row is marked with usedtype 1 and groupId 0. A unitrate1 of 0 is replaced
                // by 1, so the unit-2 branch never divides by zero.
                billDetailData.usedtype = 1;
                billDetailData.groupId = 0;
                billDetailData.unitrate1 = (billDetailData.unitrate1 == 0) ? 1 : billDetailData.unitrate1;
                // A rejected bill sends every row with dlyorder 0.
                if (BillState == TBillState.Reject)
                {
                    billDetailData.dlyorder = 0;
                }

                // The unit-suffixed prices keep the entered-unit prices, while the plain prices
                // may be converted to the base unit next.
                billDetailData.price_unit = billDetailData.price;
                billDetailData.discountprice_unit = billDetailData.discountprice;
                billDetailData.taxprice_unit = billDetailData.taxprice;
                // For unit 2, prices are divided by unitrate1 and rounded by ToTaxPrice. For
                // example, a box price of 120 with a rate of 12 becomes 10. The cost price is
                // replaced only if the converted value is above 0.00001. The qty computed here is
                // later overwritten from baseqty.
                if (billDetailData.unit == 2)
                {
                    billDetailData.qty = ClientCommonLibrary.Common.Func.ToQty(billDetailData.qty) * billDetailData.unitrate1;
                    billDetailData.price = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.price / billDetailData.unitrate1);
                    billDetailData.discountprice = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.discountprice / billDetailData.unitrate1);
                    billDetailData.taxprice = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.taxprice / billDetailData.unitrate1);
                    temp = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.costprice / billDetailData.unitrate1);
                    if (temp > 0.00001)
                        billDetailData.costprice = temp;
                }
                else if (billDetailData.unit == 3)
                {
                    // Unit 3 follows the same steps using unitrate2, which has no zero guard of
                    // its own.
                    billDetailData.qty = ClientCommonLibrary.Common.Func.ToQty(billDetailData.qty) * billDetailData.unitrate2;
                    billDetailData.price = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.price / billDetailData.unitrate2);
                    billDetailData.discountprice = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.discountprice / billDetailData.unitrate2);
                    billDetailData.taxprice = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.taxprice / billDetailData.unitrate2);
                    temp = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.costprice / billDetailData.unitrate2);
                    if (temp > 0.00001)
                        billDetailData.costprice = temp;
                }

                // A row whose warehouse is still empty after the header default is counted. The
                // first non-empty warehouse id and name are recorded once and never replaced.
                if (billDetailData.ktypeid.Equals(string.Empty))
                    emptyCount++;
                else if (firstKtypeId.Equals(string.Empty))
                {
                    firstKtypeId = billDetailData.ktypeid;
                    firstKFullName = billDetailData.kfullname;
                }

                //各单位数量
                billDetailData.qty = ClientCommonLibrary.Common.Func.ToQty(billDetailData.baseqty);
                billDetailData.fzqty = ClientCommonLibrary.Common.Func.ToQty(billDetailData.fzqty);
                billDetailData.fzqty2 = ClientCommonLibrary.Common.Func.ToQty(billDetailData.fzqty2);
                billDetailData.toqty = ClientCommonLibrary.Common.Func.ToQty(billDetailData.toqty);
                //各金额类型
                billDetailData.total = ClientCommonLibrary.Common.Func.ToTotal(billDetailData.total);
                billDetailData.discounttotal = ClientCommonLibrary.Common.Func.ToTotal(billDetailData.discounttotal);
                billDetailData.taxtotal = ClientCommonLibrary.Common.Func.ToTotal(billDetailData.taxtotal);
                billDetailData.tax_total = ClientCommonLibrary.Common.Func.ToTotal(billDetailData.tax_total);
                billDetailData.costtotal = ClientCommonLibrary.Common.Func.ToTotal(billDetailData.costtotal);
                billDetailData.invoicetotal = ClientCommonLibrary.Common.Func.ToTotal(billDetailData.invoicetotal);
                billDetailData.vchtotal = ClientCommonLibrary.Common.Func.ToTotal(billDetailData.vchtotal);
                billDetailData.gatheringtotal = ClientCommonLibrary.Common.Func.ToTotal(billDetailData.gatheringtotal);
                //金额自由项
                billDetailData.freedom14 = ClientCommonLibrary.Common.Func.ToNumFreeDom(billDetailData.freedom14);
                billDetailData.freedom15 = ClientCommonLibrary.Common.Func.ToNumFreeDom(billDetailData.freedom15);
                billDetailData.freedom16 = ClientCommonLibrary.Common.Func.ToNumFreeDom(billDetailData.freedom16);
                //由于单价单位不同，价格四舍五入后会不同，这里需要校正一下，数量清零多位小。
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    billDetailData.price = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.price);
                    billDetailData.discountprice = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.discountprice);
                    billDetailData.taxprice = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.taxprice);
                    billDetailData.price_unit = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.price_unit);
                    billDetailData.discountprice_unit = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.discountprice_unit);
                    billDetailData.taxprice_unit = ClientCommonLibrary.Common.Func.ToTaxPrice(billDetailData.taxprice_unit);
                }
                else
                {
                    billDetailData.price = ClientCommonLibrary.Common.Func.ToPrice(billDetailData.price);
                    billDetailData.discountprice = ClientCommonLibrary.Common.Func.ToPrice(billDetailData.discountprice);
                    billDetailData.taxprice = ClientCommonLibrary.Common.Func.ToPrice(billDetailData.taxprice);
                    //由于单价单位不同，价格四舍五入后会不同，这里需要校正一下
                    billDetailData.price_unit = ClientCommonLibrary.Common.Func.ToPrice(billDetailData.price_unit);
                    billDetailData.discountprice_unit = ClientCommonLibrary.Common.Func.ToPrice(billDetailData.discountprice_unit);
                    billDetailData.taxprice_unit = ClientCommonLibrary.Common.Func.ToPrice(billDetailData.taxprice_unit);
                }
                // A quantity below 0.00001 in absolute value clears every price, including
                // settleprice and the unit-suffixed copies.
                if (Math.Abs(billDetailData.qty) < 0.00001)
                {
                    //数量为0时单价清零
                    billDetailData.price = 0;
                    billDetailData.discountprice = 0;
                    billDetailData.taxprice = 0;
                    billDetailData.settleprice = 0;
                    billDetailData.price_unit = 0;
                    billDetailData.discountprice_unit = 0;
                    billDetailData.taxprice_unit = 0;
                }
            }
        }
        /// <summary>
        /// 仓库的弹出菜单的打开事件
        /// </summary>
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // The base setup runs first. The warehouse selector then gets the selected row's
            // ptypeid as "PTypeID", or an empty string when no row is selected.
            base.DoMainGridKtypeSelectorColumnInit(sender, e);

            SelectorColumn selector = sender as SelectorColumn;
            IHashObject md = Form.MainGrid.SelectedRowData;
            //增加存货和仓库关系 主要用在存货和仓库对应的类型上面
            selector.SelectorPageParams["PTypeID"] = (md == null) ? string.Empty : md.GetValue<string>("ptypeid");
        }
        /// <summary>
        /// 存货控件选择器打开
        /// </summary>
        /// <param name="sender">Selector</param>
        /// <param name="e">SelectorEventArgs:Form/DoFormPageParams</param>
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // The base setup runs first. A BillBuyGridSelector is then built on the column's
            // owning grid, cast to CMXWGrid, with the current bill fields and form, and handles
            // the product selection for that column.
            base.DoMainGridPtypeSelectorColumnInit(sender, e);

            BillBuyGridSelector billBuyGridSelector = new BillBuyGridSelector((sender as Column).OwningGrid as CMXWGrid, FBills, Form);
            billBuyGridSelector.DoPtypColumnSelected(sender);
        }
        #endregion
    }
}
