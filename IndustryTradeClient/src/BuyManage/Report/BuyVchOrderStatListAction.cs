/*
 * Drives an order summary grid whose configuration, first column and captions depend on the cMode
 * and ChoiceType page parameters. FormLoading first calls SetFormDefault to fill the mode and
 * choiceType fields. It then uses them to pick the grid configuration, rebind the first base-info
 * column and relabel the amount and quantity columns with shipment wording. The checkbox handler
 * and RefreshGridData both write ExcludeUserOver straight into PageParams and refresh the pager
 * with PageParams itself, so the flag carries into every later refresh.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using CommonClient.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.CommonBox;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>数据企业.采购类.采购订单汇总表[BuyVchOrderStatList]
    /// <para>采购订单汇总表 界面控制器</para>
    /// </summary>
    public class BuyVchOrderStatListAction : BaseReportAction<BuyVchOrderStatListForm, BuyVchOrderStatListServiceProxy>
    {
        private int choiceType;
        private string mode;

        #region ==方法==

        public override void Initialize()
        {
            base.Initialize();
            DynamicColumn dc = new DynamicColumn(Form.grid, false);
            if (!Convert.ToBoolean(ServerContext["CheckViewCost"]))
            {
                // When CheckViewCost is false or null, the price columns price1 to price3 and the
                // totals total1 to total6 are all limited.
                dc.AddFieldLimit("price1,price2,price3,total1,total2");
                dc.AddFieldLimit("total3,total4,total5,total6");
            }
        }

        /// <summary>获取查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return null;
        }

        /// <summary>
        /// This must run before anything reads mode or choiceType, and FormLoading calls it first
        /// so that holds.
        /// </summary>
        private void SetFormDefault()
        {
            mode = this.PageParams.GetValue<string>("cMode");
            choiceType = this.PageParams.GetValue<int>("ChoiceType"); //0：存货 1：往来单位 2：职员
            Form.ckAbeyantOrder.IsChecked = this.PageParams.GetValue<bool>("ExcludeUserOver");
        }
        #endregion ==方法==

        #region ==Gaml控件事件==

        //显示已逾未交复选框
        internal void ckIsShowAbeyantOrderClick(object sender, EventArgs e)
        {
            // The flag goes into PageParams itself, so later pager refreshes send the same value.
            // The checkbox is re-enabled only when the refresh calls back.
            this.PageParams["ExcludeUserOver"] = Form.ckAbeyantOrder.IsChecked ? 1 : 0;
            Form.ckAbeyantOrder.IsEnabled = false;
            this.Form.grid.Pager.Refresh(this.PageParams, delegate()
            {
                Form.ckAbeyantOrder.IsEnabled = true;
            });
        }

        //当页面载入时
        internal void FormLoading(object sender, EventArgs e)
        {
            SetFormDefault(); // 设置页面默认项
            // For example, mode "I" with ChoiceType 1 gives 33481, and any other mode with
            // ChoiceType 1 gives 33641.
            this.Form.grid.ConfigID = mode == "I" ? 33480 + choiceType : 33640 + choiceType;
            // The first grid column is treated as the base-info column. With ChoiceType 0 it keeps
            // the binding it was loaded with.
            var colType = (Form.grid.Columns[0] as XWBaseInfoColumn);
            if (choiceType == 1) //往来
            {
                colType.TypeName = "btype";
                colType.DisplayFields = "busercode,bfullname";
                // Mode "I" binds bvtypeid and any other mode binds bctypeid. Only the bctypeid
                // case relabels the five columns below with shipment captions.
                colType.DataField = mode == "I" ? "bvtypeid" : "bctypeid";
                //金额和数量显示重命名
                if (colType.DataField == "bctypeid")
                {
                    var column = Form.grid.FindColumn("total3");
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
            else if (choiceType == 2) //职员
            {
                colType.TypeName = "employee";
                colType.DataField = "etypeid";
                colType.DisplayFields = "eusercode,efullname";

                // DataField was set to etypeid just above, so this test always passes. The relabel
                // therefore depends only on cMode being exactly "S".
                if (colType.DataField == "etypeid")
                {
                    if (this.PageParams.GetValue<string>("cMode") == "S")
                    {
                        //金额重命名
                        var column = Form.grid.FindColumn("total3");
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
            else if (choiceType == 0)//存货
            {
                // Here only cMode "S" relabels, whereas the ChoiceType 1 branch relabels for any
                // mode other than "I". For example, a mode of "X" relabels there but not here.
                if (this.PageParams.GetValue<string>("cMode") == "S")
                {
                    //金额重命名
                    var column = Form.grid.FindColumn("total3");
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
            // cMode "I" opens the purchase-order summary help topic, and any other value opens the
            // sales-order summary topic.
            AppUtils.ExecHelp(this.PageParams.GetValue<string>("cMode") == "I" ? "业务查询/采购订单汇总表" : "业务查询/销售订单汇总表", false);
        }

        #endregion

        /// <summary>
        /// Each caption is set only when FindColumn returns that column, so a binding that lacks
        /// one of these four columns simply skips it.
        /// </summary>
        internal void OnFormLoaded(object sender, EventArgs e)
        {

            var column = Form.grid.FindColumn("bvtypeid_busercode");
            if (column != null) column.ReportField = "供应商编号";
            column = Form.grid.FindColumn("bvtypeid_bfullname");
            if (column != null) column.ReportField = "供应商全名";

            column = Form.grid.FindColumn("bctypeid_busercode");
            if (column != null) column.ReportField = "客户编号";
            column = Form.grid.FindColumn("bctypeid_bfullname");
            if (column != null) column.ReportField = "客户全名";

        }

        protected override void RefreshGridData()
        {
            // The current checkbox state is pushed into PageParams before the refresh, so a
            // refresh started by the base class uses the same ExcludeUserOver value as a checkbox
            // click.
            this.PageParams["ExcludeUserOver"] = Form.ckAbeyantOrder.IsChecked ? 1 : 0;
            Form.ckAbeyantOrder.IsEnabled = false;
            this.Form.grid.Pager.Refresh(this.PageParams, delegate()
            {
                Form.ckAbeyantOrder.IsEnabled = true;
            });
        }
        #region ==构造函数==

        public BuyVchOrderStatListAction(BuyVchOrderStatListForm form)
            : base(form)
        {

        }

        public BuyVchOrderStatListAction(){}
        #endregion ==构造函数==


        /// <summary>创建本地窗体对象[抽象方法]
        /// </summary>
        /// <returns></returns>
        protected override BuyVchOrderStatListForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BuyVchOrderStatListForm>("BuyManage/Report/BuyVchOrderStatList.gaml");
        }
    }
}
