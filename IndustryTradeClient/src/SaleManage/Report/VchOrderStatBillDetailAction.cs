/*
 * Shows the order detail report, with purchase wording and help when cMode is "I", and groups it
 * by the ChoiceType page parameter. mode and choiceType are only set in FormLoading, so
 * GetQueryCondition and btnProcessClick rely on it having run. FormLoading also picks the grid
 * configuration and rebinds two base-info columns per choice type. Initialize limits cost columns
 * and renames report fields for purchase mode, and the query dialog, bill viewer, process page and
 * print header all read the same page parameters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;
using IndustryTradeServer.SaleManage.Report.Proxy;
using CommonClient.Report;
using CommonClient.CommonBox;
using Galbenia.Windows.Common;
using CommonClient.Bills;
using ClientCommonLibrary.Common;
using Carpa.Net;
using CommonServer.Report.Proxy;
using ClientCommonLibrary;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.SaleManage.Report
{
    public class VchOrderStatBillDetailAction : DetailReportParentAction<VchOrderStatBillDetailForm, VchOrderStatBillDetailServiceProxy>
    {
        #region 字段

        /// <summary>
        /// Copies of the ChoiceType and cMode page parameters, filled in FormLoading.
        /// </summary>
        int choiceType;
        string mode;
        #endregion

        public VchOrderStatBillDetailAction(VchOrderStatBillDetailForm form)
            : base(form)
        {
        }

        public VchOrderStatBillDetailAction()
        {
        }

        protected override VchOrderStatBillDetailForm CreateForm()
        {
            return GamlReader.LoadForm<VchOrderStatBillDetailForm>("SaleManage/Report/VchOrderStatBillDetail.gaml");
        }

        #region 事件

        public override void Initialize()
        {
            base.Initialize();


            // When ServerContext's CheckViewCost is false, total1 to total6 are registered as
            // limited fields of the grid.
            DynamicColumn dynamicColumn = new DynamicColumn((XWGrid)this.Form.grid, false);
            if (!Convert.ToBoolean(this.ServerContext["CheckViewCost"]))
            {
                dynamicColumn.AddFieldLimit("total1,total2,total3,total4,total5,total6");
            }

            // In purchase mode, the report field names of quantity and amount columns 2 and 3 get
            // receiving wording; any column not found is skipped.
            if (this.PageParams.GetValue<string>("cMode") == "I")
            {
                Column column = new Column();
                column = (Column)((XWGrid)this.Form.grid).FindColumn("qty2"); if (column != null) column.ReportField = "收货数量";
                column = (Column)((XWGrid)this.Form.grid).FindColumn("total2"); if (column != null) column.ReportField = "收货金额";
                column = (Column)((XWGrid)this.Form.grid).FindColumn("qty3"); if (column != null) column.ReportField = "未收货数量";
                column = (Column)((XWGrid)this.Form.grid).FindColumn("total3"); if (column != null) column.ReportField = "未收货金额";
            }
        }


        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("订单编号");
            defaultShowCaptions.Add("交货日期");
            defaultShowCaptions.Add("订货");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("金额（含税）");
            if (this.PageParams.GetValue<string>("cMode").Equals("I"))
            {
                defaultShowCaptions.Add("收货");
                defaultShowCaptions.Add("未收货");
            }
            else
            {
                defaultShowCaptions.Add("发货");
                defaultShowCaptions.Add("未发货");
            }
            // ChoiceType picks the default base-info columns: 0 shows btypeid, 1 shows ptypeid,
            // and 2 shows both; any other value adds none.
            if(this.PageParams.GetValue<int>("ChoiceType") == 0)
                defaultShowBaseInfoFields.Add("btypeid");
            else if (this.PageParams.GetValue<int>("ChoiceType") == 1)
                defaultShowBaseInfoFields.Add("ptypeid");
            else if (this.PageParams.GetValue<int>("ChoiceType") == 2)
            {
                defaultShowBaseInfoFields.Add("btypeid");
                defaultShowBaseInfoFields.Add("ptypeid");
            }
        }

        /// <summary>
        /// The dialog edits a clone of queryParams, so closing it unsettled leaves the live query
        /// untouched. On settle, every returned key is copied back, then basic parameters are
        /// rebuilt and the query reruns. ModuleName is chosen by ChoiceType compared as a string.
        /// </summary>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            QueryConditionBoxAction queryForm = new QueryConditionBoxAction();
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            if(this.PageParams.GetValue<String>("ChoiceType").Equals("0"))
                queryForm.Form.PageParams["ModuleName"] = "存货销售订单明细表";
            if (this.PageParams.GetValue<String>("ChoiceType").Equals("1"))
                queryForm.Form.PageParams["ModuleName"] = "客户销售订单明细表";
            if (this.PageParams.GetValue<String>("ChoiceType").Equals("2"))
                queryForm.Form.PageParams["ModuleName"] = "职员销售订单明细表";
            queryForm.Form.ShowModal();
            queryForm.OnSettled += delegate
            {
                BeforeQueryFormOk();
                foreach (String key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                SetBasicParams();
                AfterQueryConditonClick();
            };
        }

        internal override void BtnViewBillClick(object sender, EventArgs e)
        {
            IHashObject curRowData = this.grid.SelectedRowData;
            if (curRowData == null) 
                return;
            if (!curRowData.ContainsKey("vchcode")) return;
            int vchcode = AppUtils.ToInt32(curRowData.GetValue<int>("vchcode"));
            if (vchcode <= 0) return;

            // Opens the bill as vchtype 151 whatever the row holds; only a positive vchcode is
            // required.
            FunParams funParam = new FunParams { vchcode = vchcode, vchtype = 151};
            BillInterFace ep = new BillInterFace();
            ep.AllLoadBill(funParam);
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.OrderDetailCondition(mode);
        }

        internal void ckIsShowAbeyantOrderClick(object sender, EventArgs e)
        {
            // Stores 1 or 0 in ExcludeUserOver and keeps the checkbox disabled until the refresh
            // callback, so clicks cannot start overlapping refreshes.
            queryParams["ExcludeUserOver"] = this.Form.ckAbeyantOrder.IsChecked ? 1 : 0;
            this.Form.ckAbeyantOrder.IsEnabled = false;
            grid.Pager.Refresh(queryParams, delegate { this.Form.ckAbeyantOrder.IsEnabled = true; });
        }

        internal void btnProcessClick(object sender, EventArgs e)
        {
            IHashObject proParams = this.Form.grid.SelectedRowData;
            // Needs a selected row with a nonzero vchcode. That row data is what reaches the
            // process page, carrying cMode and, once the limit check succeeds, the detailLimit
            // value as powerdetail.
            if (proParams == null || proParams.GetValue<int>("vchcode") == 0) return;

            proParams["cMode"] = mode;
            this.Service.HasLimit(1683, new WebServiceSucceedEventHandler<IHashObject>(
                (obj) =>
                {
                    proParams["powerdetail"] = obj.GetValue<string>("detailLimit");
                    PageManager.ShowPage(
                        string.Format("{0}/SaleManage/Report/SaleExecuteCourse.gaml",
                                      "IndustryTrade"), proParams);
                }
            ));


        }

        #endregion

        internal void FormLoading(object sender, EventArgs e)
        {
            this.mode = this.PageParams.GetValue<string>("cMode");
            this.choiceType = this.PageParams.GetValue<int>("ChoiceType");
            // Each choice type gets its own grid configuration; for example, ChoiceType 2 gives
            // ConfigID 16832.
            this.Form.grid.ConfigID = 16830+ choiceType;
            this.Form.ckAbeyantOrder.IsChecked = this.PageParams.GetValue<bool>("ExcludeUserOver");

            // ChoiceType 0 keeps the columns as loaded. For 1, the btypeid column is rebound to
            // etypeid/employee/efullname; for any other nonzero value, it stays on
            // btypeid/btype/bfullname. In both cases the etypeid column becomes
            // ptypeid/ptype/pfullname, and both columns must exist or these assignments throw.
            if (choiceType == 0) return;
            XWBaseInfoColumn column1 = ((XWGrid)this.Form.grid).FindColumn("btypeid") as XWBaseInfoColumn;
            XWBaseInfoColumn column2 = ((XWGrid)this.Form.grid).FindColumn("etypeid") as XWBaseInfoColumn;
            
            column1.DataField = (choiceType==1)?"etypeid":"btypeid";
            column1.TypeName = (choiceType == 1) ? "employee" : "btype";
            column1.DisplayFields = (choiceType == 1) ? "efullname" : "bfullname";

            column2.DataField = "ptypeid";
            column2.TypeName = "ptype";
            column2.DisplayFields = "pfullname";

            // Only ChoiceType 1 shows the btypeothercode column.
            if (choiceType == 1)
                ((TextColumn)((XWGrid)this.Form.grid).FindColumn("btypeothercode")).IsVisible = true;
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);

            // Adds begin and end date header fields, taken from BeginDate and EndDate with an
            // empty default, unless the tenth master field already has the begin-date data field.
            // This check needs at least ten master fields.
            if (e.MasterFields[9].dataField != "开始日期")
            {
                MasterFieldData fieldData = new MasterFieldData();
                fieldData.name = "开始日期";
                fieldData.dataField = fieldData.name;
                fieldData.value = this.PageParams.GetValue<string>("BeginDate", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                fieldData = new MasterFieldData();
                fieldData.name = "结束日期";
                fieldData.dataField = fieldData.name;
                fieldData.value = this.PageParams.GetValue<string>("EndDate", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);
            }
        }

        /// <summary>
        /// Opens the purchase help topic in mode "I" and the sales topic otherwise.
        /// </summary>
        internal void HOnClick(object sender, EventArgs e)
        {
            if(this.PageParams.GetValue<string>("cMode") == "I")
                AppUtils.ExecHelp("业务查询/采购订单明细表", false);
            else
                AppUtils.ExecHelp("业务查询/销售订单明细表", false);
        }
    }
}
