/*
 * Drives an order summary report whose behaviour depends on cMode and ChoiceType from PageParams.
 * A cMode of "I" selects the purchase help topic and one ConfigID range; other values select the
 * sales topic and another range. FormLoading reads the page defaults first, then sets the grid
 * config and sets up the first column for btype, employee or the default grouping. For "S" mode,
 * and for btype with bctypeid, it also renames the quantity and amount captions. The checkbox
 * handler and RefreshGridData both write ExcludeUserOver to PageParams and reload the pager,
 * keeping the checkbox disabled until loading ends. GetQueryCondition returns null, so the grid
 * queries with PageParams alone.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary;


namespace IndustryTradeClient.SaleManage.Report
{
	public class VchOrderStatListAction : BaseReportAction<VchOrderStatListForm, IndustryTradeServer.SaleManage.Report.Proxy.VchOrderStatListServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // When CheckViewCost is false, the listed price and total fields are passed to
            // AddFieldLimit on the grid.
            DynamicColumn dynamic = new DynamicColumn(Form.grid, false);
            if (!Convert.ToBoolean(ServerContext["CheckViewCost"]))
            {
                dynamic.AddFieldLimit("price1,price2,price3,total1,total2");
                dynamic.AddFieldLimit("total3,total4,total5,total6");
            }
        }

        //设置窗体默认值
        private void SetFormDefault()
        {
            // FormLoading calls this first, because ConfigID and the column setup depend on mode
            // and choiceType.
            mode = PageParams.GetValue<string>("cMode");
            choiceType = PageParams.GetValue<int>("ChoiceType");
            Form.ckAbeyantOrder.IsChecked = PageParams.GetValue<bool>("ExcludeUserOver");
        }

        //获得查询条件
        override protected Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // No condition object is used; queries go through PageParams.
            return null;
        }

        /// <summary>
        /// Set by SetFormDefault: 1 sets up the first column for btype, 2 for employee, 0 leaves it
        /// as it is.
        /// </summary>
        private int choiceType;
        private string mode;
        internal void ckIsShowAbeyantOrderClick(object sender, EventArgs e)
        {
            // Stored as 1 or 0, while SetFormDefault reads the same key as a bool.
            PageParams["ExcludeUserOver"] = Form.ckAbeyantOrder.IsChecked ? 1 : 0;
            // The checkbox stays disabled until the pager's callback runs after loading, which
            // blocks a second toggle during a load.
            Form.ckAbeyantOrder.IsEnabled = false;
            Form.grid.Pager.Refresh(PageParams, () =>
            {
                Form.ckAbeyantOrder.IsEnabled = true;
            });
        }

        internal void FormLoading(object sender, EventArgs e)
        {
            SetFormDefault();
            // Example: mode "I" with choiceType 2 gives 33482, and any other mode with choiceType
            // 2 gives 33642.
            Form.grid.ConfigID =(mode == "I") ?
                  33480 + choiceType
                : 33640 + choiceType;

            // The cast assumes the grid's first column is an XWBaseInfoColumn; any other column
            // type throws here.
            XWBaseInfoColumn integratedField = (XWBaseInfoColumn)Form.grid.Columns[0];
            Column column;
            if (choiceType == 1)
            {
                integratedField.TypeName = "btype";
                integratedField.DisplayFields = "busercode,bfullname";
                // Purchase mode binds to bvtypeid, and every other mode to bctypeid.
                integratedField.DataField = (mode == "I") ? "bvtypeid" : "bctypeid";
                //设置字段部分
                if (integratedField.DataField == "bctypeid")
                {
                    // Only the bctypeid binding (non-"I" modes) gets these captions; FindColumn
                    // may return null, so each column is checked first.
                    column = Form.grid.FindColumn("total3");
                    if (column != null) column.ReportField = "订货金额[含税]";
                    column = Form.grid.FindColumn("qty2");
                    if (column != null) column.ReportField = "发货数量";
                    column = Form.grid.FindColumn("total4");
                    if (column != null) column.ReportField = "发货金额[含税]";
                    column = Form.grid.FindColumn("qty3");
                    if (column != null) column.ReportField = "未发货数量";
                    column = Form.grid.FindColumn("total6");
                    if (column != null) column.ReportField = "未发货金额[含税]";
                }
            }
            else if (choiceType == 2)
            {
                integratedField.TypeName = "employee";
                integratedField.DataField = "etypeid";
                integratedField.DisplayFields = "eusercode,efullname";
                if (integratedField.DataField == "etypeid")
                {
                    // For employees, the captions are renamed only in "S" mode; any other cMode
                    // keeps the captions from the grid config.
                    if (PageParams.GetValue<string>("cMode") == "S")
                    {
                        column = Form.grid.FindColumn("total3");
                        if (column != null) column.ReportField = "订货金额[含税]";
                        column = Form.grid.FindColumn("qty2");
                        if (column != null) column.ReportField = "发货数量";
                        column = Form.grid.FindColumn("total4");
                        if (column != null) column.ReportField = "发货金额[含税]";
                        column = Form.grid.FindColumn("qty3");
                        if (column != null) column.ReportField = "未发货数量";
                        column = Form.grid.FindColumn("total6");
                        if (column != null) column.ReportField = "未发货金额[含税]";
                    }
                }
            }
            else if (choiceType == 0)
            {
                // The default grouping follows the same rule: captions change only in "S" mode.
                if (PageParams.GetValue<string>("cMode") == "S")
                {
                    column = Form.grid.FindColumn("total3");
                    if (column != null) column.ReportField = "订货金额[含税]";
                    column = Form.grid.FindColumn("qty2");
                    if (column != null) column.ReportField = "发货数量";
                    column = Form.grid.FindColumn("total4");
                    if (column != null) column.ReportField = "发货金额[含税]";
                    column = Form.grid.FindColumn("qty3");
                    if (column != null) column.ReportField = "未发货数量";
                    column = Form.grid.FindColumn("total6");
                    if (column != null) column.ReportField = "未发货金额[含税]";
                }
            }
        }

        internal void HClick(object sender, EventArgs e)
        {
            // The second argument passed to ExecHelp is false here, while the other pages call it
            // with only the topic.
            AppUtils.ExecHelp(PageParams.GetValue<string>("cMode") == "I" ? "业务查询/采购订单汇总表" : "业务查询/销售订单汇总表", false);
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
            // Runs after load and renames the code and full-name sub-columns of whichever btype
            // binding exists; missing columns are skipped.
            Column column = Form.grid.FindColumn("bvtypeid_busercode");
            if (column != null) column.ReportField = "供应商编号";
            column = Form.grid.FindColumn("bvtypeid_bfullname");
            if (column != null) column.ReportField = "供应商全名";
            column = Form.grid.FindColumn("bctypeid_busercode");
            if (column != null) column.ReportField = "客户编号";
            column = Form.grid.FindColumn("bctypeid_bfullname");
            if (column != null) column.ReportField = "客户全名";
        }

        //获得数据
        override protected void RefreshGridData()
        {
            // Same steps as the checkbox handler, so each refresh sends the current checkbox
            // state.
            PageParams["ExcludeUserOver"] = Form.ckAbeyantOrder.IsChecked ? 1 : 0;
            Form.ckAbeyantOrder.IsEnabled = false;
            Form.grid.Pager.Refresh(PageParams, () =>
            {
                Form.ckAbeyantOrder.IsEnabled = true;
            });
        }


        #region 构造函数
        public VchOrderStatListAction(VchOrderStatListForm form)
            : base(form) { }

        public VchOrderStatListAction()
            : base() { }

        protected override VchOrderStatListForm CreateForm()
        {
            // The form's layout comes from this gaml file.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<VchOrderStatListForm>("SaleManage/Report/VchOrderStatList.gaml");
        }
        #endregion
    }
}
