/*
 * Base action for the purchase detail report pages. Initialize reads the report mode from the page
 * parameters and finds the "grid" control. It sets the form, print and label titles, and, when the
 * server context denies cost viewing, hides the price and amount columns through DynamicColumn.
 * After that, a query-condition click refreshes the grid, and a double click on a selected row
 * opens its bill through the base class.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using CommonClient.Report;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.Common;
using Galbenia.Windows.Gaml;
using CommonServer.Report.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Report
{
    public abstract partial class BuyDetailBaseAction<TForm, TService> : DetailReportParentAction<TForm, TService>
            where TForm : Form
            where TService:BuyDetailBaseServiceProxy
    {
        /// <summary>
        /// Report mode, read from the "cMode" page parameter in Initialize; SetTitle receives it,
        /// but the title it sets does not depend on it.
        /// </summary>
        protected string cmode;

        protected XWGrid grid1;

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public BuyDetailBaseAction()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">窗体对象</param>
        public BuyDetailBaseAction(TForm form)
            : base(form)
        {            
        }
        #endregion

        #region 基本方法

        /// <summary>
        /// 初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            cmode = PageParams.GetValue<string>("cMode");

            // grid1 stays null until Initialize runs, so CheckIsGather and OnRowDoubleClick rely
            // on Initialize having been called first.
            grid1 = Form.GetControl<XWGrid>("grid");
            SetTitle(cmode);
            //金额权限
            bool viewcost = Convert.ToBoolean(ServerContext["CheckViewCost"]);
            // Convert.ToBoolean turns a null context value into false, so an absent or null
            // "CheckViewCost" entry also limits the cost columns below.
            if (!viewcost)
            {
                // The three AddFieldLimit calls together cover unit prices, totals, tax amounts,
                // fees and discounts in comma-separated field lists.
                DynamicColumn dynamicColumn = new ClientCommonLibrary.Common.DynamicColumn(grid1, false);
                dynamicColumn.AddFieldLimit("price,taxprice,allprice,fzprice1,fztaxprice1,fzprice2,fztaxprice2");
                dynamicColumn.AddFieldLimit("total,taxtotal,tax_total,plantotal,alltotal,feetotal");
                dynamicColumn.AddFieldLimit("zqprice,zqtotal,discount");
            }

            // Quantity and amount fields assigned to the base member needRedCol; the list is
            // rebuilt on every Initialize.
            needRedCol = new List<string>() { "qty", "total", "tax_total", "taxtotal", "alltotal", "zqtotal" };//会冲金额列
        }


        /// <summary>
        /// 根据不同的查询类型返回查询报表的功能号
        /// </summary>
        /// <param name="cmode"></param>
        /// <returns></returns>
        private int GetFunctionNo(string cmode)
        {
            // Always returns the same function number, whatever mode is passed.
            return 2209; //采购明细表            
        }

        /// <summary>
        /// 查看是否为汇总，改变明细界面
        /// </summary>
        /// <param name="gather">是否为汇总</param>
        protected void CheckIsGather(bool gather)
        {
            // A summary view hides the detail grid, and a detail view shows it.
            this.grid1.IsVisible = !gather;
        }

        #endregion

        #region 重载

        /// <summary>
        /// 查询条件处理完后点击查询按钮的触发事件
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            this.RefreshGridData();    
        }
        #endregion



        /// <summary>
        /// 界面表头处理
        /// </summary>
        /// <param name="cmode"></param>
        private void SetTitle(string cmode)
        {
            Form.Title = "采购明细表";
            // The print action uses the form title as its report name, so printed output matches
            // the on-screen title.
            Form.GetControl<CMReportAction>("printAction").CMReportName = Form.Title;
            Form.GetControl<Galbenia.Windows.Controls.Label>("lblname").Text = Form.Title;
        }
        /// <summary>
        /// 获取明细表的configid
        /// </summary>
        /// <param name="cmode"></param>
        /// <returns></returns>
        protected int GetConfigID(string cmode)
        {
            // Returns the fixed config id 2209 for every mode, the same number GetFunctionNo uses.
            return 2209;
        }

        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            // With no row selected the double click does nothing; otherwise it behaves like the
            // view-bill button.
            if (grid1.SelectedRowData == null) return;
            BtnViewBillClick(sender, e);
        }
    }
}
