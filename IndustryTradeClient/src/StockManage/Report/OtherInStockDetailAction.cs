/*
 * Action for a stock-movement detail report that can open the source bill of a row. Initialize
 * first captures the cMode page parameter, then runs the base initialization. After that it
 * relabels the employee and unit columns and adds five amount columns to needRedCol. InitControls
 * points the inherited grid field at this form's grid. Double-click and the view-bill button both
 * go through BtnViewBillClick. That method needs positive vchcode and vchtype values before it
 * loads the bill. When summaries load, zero totals in the freedom columns are blanked.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    ///  移库明细表页面 action
    /// </summary>
    public class OtherInStockDetailAction : DetailReportParentAction<OtherInStockDetailForm, OtherInStockDetailServiceProxy>
    {
        #region 构造函数
        //构造函数
        public OtherInStockDetailAction(OtherInStockDetailForm form)
            : base(form)
        {

        }
        public OtherInStockDetailAction()
            : base()
        {

        }
        #endregion 构造函数

        //定义在Initialize()代码执行时模式是出库单明细表还是入库单明细表
        private string cMode;

        /// <summary>
        /// 页面初始化方法
        /// </summary>
        public override void Initialize()
        {
            // Upper-casing lets later comparisons ignore how the caller cased the mode; it is
            // captured before base.Initialize runs.
            cMode = this.PageParams.GetValue<string>("cMode").ToUpper(); // 记录传入的Mode
            base.Initialize();
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            // Column btypeid is shown as "单位" instead of "往来单位", and etypeid as "经办人".
            this.Form.grid.AddReplaceBaseInfoCaption("btypeid", "往来单位", "单位");
            SetButton();    // 设置按钮
            // Quantity, amount, fee, unit price and total columns are added to needRedCol.
            needRedCol.Add("qty");
            needRedCol.Add("total");
            needRedCol.Add("feetotal");
            needRedCol.Add("unitprice");
            needRedCol.Add("alltotal");
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据摘要");
            defaultShowCaptions.Add("业务类型");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("单价");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("费用");
            defaultShowCaptions.Add("单位成本");
            defaultShowCaptions.Add("总成本");
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("btypeid");
            defaultShowBaseInfoFields.Add("ktypeid");
            defaultShowBaseInfoFields.Add("etypeid");
        }

        //重载InitControls()使用子类的grid类型来赋值
        protected override void InitControls()
        {
            // After the base controls are set up, the inherited grid field is pointed at this
            // form's grid so base logic acts on it.
            base.InitControls();
            grid = this.Form.grid;
        }

        // 用设置按钮等局部不会变动的功能在此设置, 不用放在最后因只加载一次
        internal void SetButton()
        {
        }

        #region 按钮事件
        // 行双击调单据
        internal void DoRowDblClick(object sender, EventArgs e)
        {
            // Double-click simply delegates to the view-bill handler.
            this.BtnViewBillClick(sender, e);
        }
        // 调单据
        internal override void BtnViewBillClick(object sender, EventArgs e)
        {
            IHashObject data = this.Form.grid.SelectedRowData;
            if (data == null) return;
            // Rows lacking either key, such as summary rows, cannot open a bill.
            if (!data.ContainsKey("vchcode") || !data.ContainsKey("vchtype")) return;

            int vchcode = AppUtils.ToInt32(data.GetValue<int>("vchcode"));
            int vchtype = AppUtils.ToInt32(data.GetValue<int>("vchtype"));
            // Non-positive codes are treated as no bill and ignored.
            if (vchcode <= 0 || vchtype <= 0) return;

            FunParams funParams = new FunParams();
            funParams.vchcode = vchcode;
            funParams.vchtype = vchtype;
            BillInterFace billFace = new BillInterFace();
            // The bill is loaded from the vchcode and vchtype carried in FunParams.
            billFace.AllLoadBill(funParams);
        }
        internal void OnSummaryLoaded(object sender, EventArgs e)
        {
            // i runs 1 to 5, giving freedom01 to freedom05; a non-null summary exactly 0.00 gets
            // empty SummaryText, so no zero total is shown.
            for (int i = 1; i <= 5; i++)
                if (this.Form.grid.FindColumn("freedom0" + i.ToString()).SummaryValue == 0.00m && this.Form.grid.FindColumn("freedom0" + i.ToString()).SummaryValue != null)
                    this.Form.grid.FindColumn("freedom0" + i.ToString()).SummaryText = "";
        }
        /// <summary>
        /// Enables expansion on the etypeid base-info column when the grid loads.
        /// </summary>
        internal void OnLoading(object sender, EventArgs e)
        {
            (this.Form.grid.FindColumn("etypeid") as Galbenia.Windows.Controls.XWBaseInfoColumn).AllowExpand = true;
        }
        #endregion 按钮事件
        /// <summary>
        /// 编辑窗口工厂方法
        /// </summary>
        /// <returns></returns>
        protected override OtherInStockDetailForm CreateForm()
        {
            // The form is built from the gaml layout at this relative path.
            return GamlReader.LoadForm<OtherInStockDetailForm>("StockManage/Report/OtherInStockDetail.gaml");
        }
    }
}
