/*
 * Fills the current bill from another bill the user picks, in two flows with the same shape. A
 * query form is opened first. When it closes, its PageParams dictionary is rewritten and handed to
 * a selector form. The selector's VchCode and SelectList are turned into loaded data, then the
 * main grid is cleared and hooked before LoadBillDataFromOther copies the data in and
 * BillModifyState becomes AddOther. RefreshSelectRowData separately adjusts a row before it is
 * written to the detail grid.
 */
using System.Windows.Controls;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Bills;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillByVchTypeSelecor;
using Grasp.IndustryTrade.Controls;
using CommonClient.CommonBox;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Collections;
using IndustryTradeServer.BuyManage.Bills.Proxy;

namespace IndustryTradeClient.BuyManage.Bills
{
    public partial class BillBuyAction : BillParentAction<BillBuyForm, BillBuyServiceProxy>, 
        ClientCommonLibrary.Common.ColumnSelectorPageParams,
        ClientCommonLibrary.Common.BillFillFuncs
    {
        /// <summary>
        /// Opens a query form, then on its close a JxcOrderBillAction selector; the chosen bill is
        /// loaded through a service callback and its details go into the main grid.
        /// </summary>
        public void OnBillSelectToOrder()
        {
            BaseQueryFormAction queryform = new BaseQueryFormAction();
            queryform.Parent = this;
            // These query-form values, including AssistResult, are replaced by the selector's own
            // values when the form closes.
            queryform.Form.PageParams["vchtype"] =
                TGoodsVchType.AssistNum | TGoodsVchType.SO;
            queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;//来源单据
            queryform.Form.PageParams["resulttype"] = ResultType.AssistResult;//要求源单据表头是辅助表
            queryform.Form.PageParams["BTypeId"] = baseParam.STypeId;//往来单位
            // The handler writes into the same queryform.Form.PageParams dictionary, so keys not
            // set below keep whatever the query form left in them.
            queryform.FormClosed +=
                (sen, ee) =>
                {
                    queryform.Form.PageParams["CMode"] = "N";
                    queryform.Form.PageParams["Custom1"] = 0;
                    queryform.Form.PageParams["vchtype"] = 150;
                    queryform.Form.PageParams["isbuysalevchtype"] = 1;
                    queryform.Form.PageParams["sourcevchtype"] = this.FBills.vchtype;//来源单据
                    queryform.Form.PageParams["resulttype"] = ResultType.BillResult;//要求源单据表头是业务表
                    // DTypeId and KTypeId are set to the fixed "00000" on every close, whatever
                    // the query form held.
                    queryform.Form.PageParams["DTypeId"] = "00000";
                    queryform.Form.PageParams["KTypeId"] = "00000";
                    queryform.Form.PageParams["BTypeId"] = baseParam.STypeId;//往来单位

                    JxcOrderBillAction selector = new JxcOrderBillAction();
                    selector.PageParams = queryform.Form.PageParams;
                    selector.Form.ShowModal();
                    selector.OnSelected += result =>
                    {
                        // The bill date text, voucher code and SelectList go to the service; all
                        // grid work waits for the callback with the returned data.
                        Service.LoadOtherBillData(billDateEdit.Text, result.GetValue<string>("VchCode"),
                                                  result.GetValue<string>("SelectList"),
                                                  loadresult =>
                                                  {
                                                      // Clearing and the clear-grid hook run before
                                                      // LoadBillDataFromOther, so the hook sees the grid
                                                      // after clearing but before new details arrive; here
                                                      // the source pair is 150 and 0, while the return
                                                      // flow passes 150 and 147.
                                                      ClearGridWhenDifferentSource(billMainGrid, 150, 0);
                                                      ClearGridWhenDifferentBtype(billMainGrid, loadresult.GetValue<IList>("details"));
                                                      HookObject.HookBillClearGridAfterSelectBill(FBills, billMainGrid, loadresult.GetValue<IList>("details"));
                                                      // Only the order flow calls
                                                      // HookBillBuildBillDataTable.
                                                      HookObject.HookBillBuildBillDataTable(150, FBills.vchtype, 0, null, loadresult.GetValue<IList>("details"));
                                                      LoadBillDataFromOther(loadresult, false);
                                                      BillModifyState = TBillModifyState.AddOther;
                                                  });
                    };
                };
            queryform.Open();
        }

        /// <summary>
        /// Same two-step pattern as OnBillSelectToOrder, but selecting a StockQMCheck bill through
        /// GetBillQMCheckAction, with vchtype 147 for the selector.
        /// </summary>
        public void OnBillSelectToReturn()
        {
            BaseQueryFormAction queryform = new BaseQueryFormAction();
            queryform.Parent = this;
            queryform.Form.PageParams["vchtype"] = TGoodsVchType.StockQMCheck;
            queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;//来源单据
            queryform.Form.PageParams["resulttype"] = ResultType.BillResult;//要求源单据表头是业务表
            queryform.Form.PageParams["BTypeId"] = baseParam.STypeId;//往来单位
            queryform.FormClosed +=
                (sen, ee) =>
                {
                    queryform.Form.PageParams["vchtype"] = 147;
                    queryform.Form.PageParams["sourcevchtype"] = this.FBills.vchtype;//来源单据
                    queryform.Form.PageParams["resulttype"] = ResultType.BillResult;//要求源单据表头是业务表
                    queryform.Form.PageParams["BTypeId"] = baseParam.STypeId;//往来单位
                    GetBillQMCheckAction selector = new GetBillQMCheckAction();
                    selector.PageParams = queryform.Form.PageParams;
                    selector.Form.ShowModal();
                    selector.OnSelected += result =>
                    {
                        // The hook gets the first chance to supply loadresult; only when it
                        // returns false does the service load the data, here as a direct call
                        // returning the result.
                        IHashObject loadresult;
                        if (!HookObject.HookBillLoadFromOtherGetData(147, 34, 0,
                            result.GetValue<string>("VchCode"), result.GetValue<string>("SelectList"), FBills, out loadresult))
                        {
                            loadresult = Service.LoadBillQMCheckData(billDateEdit.Text, result.GetValue<string>("VchCode"),
                                                      result.GetValue<string>("SelectList"), true);
                        }
                        // From here the steps match the order flow, without the data-table hook.
                        ClearGridWhenDifferentSource(billMainGrid, 150, 147);
                        ClearGridWhenDifferentBtype(billMainGrid, loadresult.GetValue<IList>("details"));
                        HookObject.HookBillClearGridAfterSelectBill(FBills, billMainGrid, loadresult.GetValue<IList>("details"));
                        LoadBillDataFromOther(loadresult,false);
                        BillModifyState = TBillModifyState.AddOther;
                    };
                };
            queryform.Open();
        }

        protected override void RefreshSelectRowData(IHashObject rowData)
        {
            base.RefreshSelectRowData(rowData);
            // With no data source on the detail grid, the order-bill-number column is copied from
            // the bill-number column, e.g. bill number X gives order bill number X; both database
            // names come from FBills.BillMainFields.
            if (Form.DetailGrid.DataSource == null)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.FOrderBillNumber].szDataBaseName] = rowData[FBills.BillMainFields[TBillColumnNumField.FBillNumber].szDataBaseName];
            }
            // The row is written back after the base refresh and any copy above.
            Form.DetailGrid.ModifySelectedRowData(rowData);
        }
    }
}
