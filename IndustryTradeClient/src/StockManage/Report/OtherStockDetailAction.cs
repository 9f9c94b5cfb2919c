/*
 * Drives a detail report of other stock movements on the detail-report base. Initialization reads
 * cMode in upper case before calling the base, relabels the employee and partner base-info
 * captions, and adds qty and total to needRedCol. InitControls points the shared grid field at the
 * form's grid. Viewing a bill, also reached by double-clicking a row, opens the selected row's
 * voucher by its code and type. After summaries load, any of the five freedom columns whose total
 * is zero has its summary text blanked.
 */
using IndustryTradeServer.StockManage.Report.Proxy;
using Galbenia.Windows.Controls;
using CommonClient.Report;
using CommonClient.Bills;
using IndustryTradeClient.StockManage.Bills;
using ClientCommonLibrary.Common;
using CommonClient;
using CommonClient.CommonBox;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using System;
using System.Windows.Controls;
using System.Windows;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// IndustryTradeClient.StockManage.Report.OtherStockDetailAction类
    /// <summary>
    public class OtherStockDetailAction : DetailReportParentAction<OtherStockDetailForm, OtherStockDetailServiceProxy>
    {
        private string cMode;

        public override void Initialize()
        {
            // Set before base.Initialize, so the value is already present for any code that runs
            // during base initialization.
            cMode = PageParams.GetValue<string>("cMode").ToUpper();
            base.Initialize();

            // Existing replacements are cleared first, so the grid carries only the two added
            // next.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "往来单位", "单位");
            SetButton();
            needRedCol.Add("qty");  //数量
            needRedCol.Add("total");    //金额
        }
        protected override void InitControls()
        {
            base.InitControls();
            // Assigned after base.InitControls, so base code that uses the grid field works on
            // this form's grid.
            grid = Form.grid;
        }
        /// <summary>
        /// 初始化默认列
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            //先写出参里默认的
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据摘要");
            defaultShowCaptions.Add("业务类型");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("单价");
            defaultShowCaptions.Add("金额");
            defaultShowBaseInfoFields.Add("ptypeid");   //存货
            defaultShowBaseInfoFields.Add("btypeid");   //往来单位
            defaultShowBaseInfoFields.Add("ktypeid");   //仓库
            defaultShowBaseInfoFields.Add("etypeid");   //职员
        }
        internal void SetButton()
        {

        }
        //双击行
        internal void DoRowDblClick(object sender, EventArgs e)
        {
            BtnViewBillClick(sender, e);
        }
        //单据查看
        internal override void BtnViewBillClick(object sender, EventArgs e)
        {
            IHashObject dr = this.Form.grid.SelectedRowData;
            if (dr == null) return;
            // Both keys must exist and both values must be positive; otherwise nothing opens, e.g.
            // a row with vchcode 0 is ignored.
            if (!dr.ContainsKey("vchcode") || !dr.ContainsKey("vchtype")) return;
            int vchcode = dr.GetValue<int>("vchcode").ToInt32();
            int vchtype = dr.GetValue<int>("vchtype").ToInt32();
            if (vchcode <= 0 || vchtype <= 0) return;
            // Code and type are handed to BillInterFace.AllLoadBill through FunParams to load the
            // bill.
            FunParams funparms = new FunParams();
            funparms.vchcode = vchcode;
            funparms.vchtype = vchtype;
            CommonClient.Bills.BillInterFace qbFrom = new BillInterFace();
            qbFrom.AllLoadBill(funparms);
        }
        /// <summary>
        /// 合计加载
        /// </summary>
        internal void OnSummaryLoaded(object sender, EventArgs e)
        {
            //若小计为0，就清除小计列
            for (int i = 1; i <= 5; i++)
            {
                // Builds the names freedom01 to freedom05. A null SummaryValue is left alone, and
                // only an exact zero clears the text, e.g. 0.00 blanks it but 0.01 keeps it.
                decimal? summary = Form.grid.FindColumn("freedom0" + i.ToString()).SummaryValue;
                if (summary == 0.0m && summary != null)
                    Form.grid.FindColumn("freedom0" + i.ToString()).SummaryText = "";
            }
        }
        /// <summary>
        /// 数据加载完成
        /// </summary>
        internal void OnLoading(object sender, EventArgs e)
        {
            (Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
        }

        public OtherStockDetailAction(OtherStockDetailForm form)
            : base(form)
        {
        }

        public OtherStockDetailAction()
        {
        }

        protected override OtherStockDetailForm CreateForm()
        {
            return GamlReader.LoadForm<OtherStockDetailForm>("StockManage/Report/OtherStockDetail.gaml");
        }
    }
}
