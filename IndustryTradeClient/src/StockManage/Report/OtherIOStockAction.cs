/*
 * Runs the other inbound and outbound stock summary report on the gather-report base, which is
 * configured on initialization with the goods id field names it drills through. The
 * query-condition button opens a modal condition box on a copy of the current parameters. When the
 * box settles, the chosen values are copied back, the basic parameters are rebuilt, and the report
 * is reset to the top level of all goods and reloaded. Printing appends the begin and end dates
 * from the page parameters to the header fields.
 */
using IndustryTradeServer.StockManage.Report.Proxy;
using Galbenia.Windows.Controls;
using CommonClient.Report;
using CommonClient.Bills;
using IndustryTradeClient.StockManage.Bills;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using System;
using Galbenia.Windows.Common;
using Carpa.Collections;
using CommonClient.CommonBox;
using Galbenia.Windows.Gaml;
using System.Windows.Controls;
using System.Windows;

namespace IndustryTradeClient.StockManage.Report
{
    //其他出入库报表Action
    public class OtherIOStockAction : GatherReportParentAction<OtherIOStockForm, OtherIOStockServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Field names read by the base; parIdName is also the parameter reset to the top-level
            // id after a new query.
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "ptypeid_psonnum";
            SetButton();
            message = "只能对一类存货进行部分列表。";
        }
        internal void SetButton()
        {
        }

        /// <summary>
        /// 系统默认列
        /// </summary>
        /// <param name="queryCondition">查询条件</param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.OtherIOStockCondition();
        }
        /// <summary>
        /// 列表
        /// </summary>
        internal void btnListViewClick(object sender, EventArgs e)
        {
            ListBase(Form.grid.Name, "");
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            QueryConditionBoxAction queryForm = new QueryConditionBoxAction();

            // The box edits a clone, so closing it without settling leaves this report's
            // queryParams untouched. FirstQuery false marks this as a repeat visit.
            queryForm.Form.PageParams = this.queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;//指定为第二次进入
            queryForm.Form.ShowModal();
            queryForm.OnSettled += delegate
            {
                BeforeQueryFormOk();//设置条件之前记录之前的条件值，方便判断是否查询条件有修改
                // Only keys the box holds are overwritten; any key present only in the old
                // queryParams keeps its value.
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    this.queryParams[key] = queryForm.Form.PageParams[key];
                }
                SetBasicParams();
                this.AfterQueryConditonClick();
            };
        }
        /// <summary>
        /// 查询条件后的动作，设定为查询状态
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            base.AfterDoListBase();

            isGroup = true;

            queryParams["IsGroup"] = false;              //按存货分类子级科目，按存货的细项显示
            queryParams[parIdName] = "00000";       //查询全部的情况下，父级存货种类编号默认设置为全0
            Form.btnListView.Text = "列表";                //点击查询后需将按钮状态设置为“列表”
            Form.btnPreLevel.IsEnabled = false;    //查询的情况下，父级存货种类不能返回上一层 

            // The reload comes after the parameters are reset, so the grid fetches from all goods
            // rather than the category last drilled into.
            RefreshGridData();
        }
        //刷新
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            Form.grid.Pager.Refresh();
        }
        //Action打印方法
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // Dates come from PageParams, not queryParams, and default to empty strings when
            // absent. Each field's name also serves as its data field and its MasterData key.
            MasterFieldData _masterFieldItem = new MasterFieldData();
            _masterFieldItem.name = "开始日期";
            _masterFieldItem.dataField = _masterFieldItem.name;
            _masterFieldItem.value = base.PageParams.GetValue<string>("BeginDate", "");

            // Added both to the field list and to MasterData under the same name, so the header
            // field can find its value.
            e.MasterFields.Add(_masterFieldItem);
            e.MasterData.Add(_masterFieldItem.name, _masterFieldItem.value);

            // A new object is created for the second field because the first one is still held in
            // MasterFields.
            _masterFieldItem = new MasterFieldData();
            _masterFieldItem.name = "结束日期";
            _masterFieldItem.dataField = _masterFieldItem.name;
            _masterFieldItem.value = base.PageParams.GetValue<string>("EndDate", "");

            e.MasterFields.Add(_masterFieldItem);
            e.MasterData.Add(_masterFieldItem.name, _masterFieldItem.value);
        }
        #region 帮助
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/其他出入库报表");
        }
        #endregion

        public OtherIOStockAction(OtherIOStockForm form)
            : base(form)
        {
        }

        public OtherIOStockAction()
        {
        }

        protected override OtherIOStockForm CreateForm()
        {
            return GamlReader.LoadForm<OtherIOStockForm>("StockManage/Report/OtherIOStock.gaml");
        }
    }
}
