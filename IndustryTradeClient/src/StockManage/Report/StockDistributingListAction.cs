/*
 * Drives the stock distribution summary report, grouped by product. Initialization sets the
 * product id field names used by the base summary logic. It also marks one "total" column for each
 * group the service returns for the Custom1 query value, followed by totalall and price.
 * Double-clicking a row, or using the detail button, opens the stock quantity detail report for
 * the selected product after permission checks. That report receives a date range ending at the
 * query end date.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer;
using CommonServer.Report.Proxy;
using CommonClient.Report;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using IndustryTradeServer.StockManage.Report.Proxy;
using CommonClient.Common;
namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 供应链/库存管理/业务查询/[库存分布表]Action
    /// </summary>
    public class StockDistributingListAction : GatherReportParentAction<StockDistributingListForm, StockDistributingListServiceProxy>
    {
        #region 界面初始化
        /// <summary>
        /// 界面初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "ptypeid_psonnum";
            needStartCol = new List<string>() { };
            // Custom1 must hold an integer string, or int.Parse throws. With 3 groups, the columns
            // total1, total2 and total3 are added, then totalall and price.
            int groupCount = Service.GetGroups1(int.Parse((queryParams["Custom1"]).ToString())).Count;
            for (int i = 1; i <= groupCount; i++)
            {
                needStartCol.Add("total" + i);
            }
            needStartCol.Add("totalall");
            needStartCol.Add("price");
        }
        #endregion
        /// <summary>
        /// 按钮点击
        /// </summary>
        internal void btnDetailViewClick(object senderout, EventArgs eout)
        {
            TBasicParams basicParams = new TBasicParams();
            IHashObject objin = grid.SelectedRowData;
            //在没有选定行的情况下不弹出单据信息窗体
            if (objin == null) return;
            //在没有数据的情况下不弹出该窗体
            if (string.IsNullOrEmpty(objin.GetValue<string>("ptypeid"))) return;
            //设置汇总行的判断
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, objin)) return;
            //判断有没有使用该报表的权限
            bool hasLimit = Service.CheckPurview(1821);
            UIUtils.CheckError(!hasLimit, "没有使用库存数量明细表的权限。");
            basicParams.PTypeId = objin.GetValue<string>("ptypeid");
            Service.HasLimit(1821, delegate(IHashObject limit)
            {
                IHashObject hashParams = new HashObject();
                // The start date comes from the server context and is clamped so it never exceeds
                // the end date. For example, a Date1 later than EndDate gives a one-day range.
                // Both dates are also written back into queryParams.
                DateTime date1 = Convert.ToDateTime(ServerContext["Date1"]);
                DateTime date2 = Convert.ToDateTime(queryParams.GetValue<string>("EndDate"));
                if (date1 > date2)
                    date1 = date2;
                queryParams["Date1"] = date1.ToString();
                queryParams["Date2"] = date2.ToString();
                hashParams["BeginDate"] = date1.ToString();
                hashParams["EndDate"] = date2.ToString();
                // Fixed parameters for the detail report: cMode "4", an empty BlockNo, SelectIndex
                // "1" and the selected product id.
                hashParams["cMode"] = "4";
                hashParams["BlockNo"] = "";
                hashParams["SelectIndex"] = "1";
                hashParams["PTypeId"] = objin.GetValue<string>("ptypeid");
                FunParams pageParams = new FunParams();
                pageParams.powerDetailStr = limit.GetValue<string>("detailLimit");
                MenuFunc.LoadDynamicCondReport("库存数量明细表", false, string.Format("{0}/StockManage/Report/StockQtyDetail.gaml", "IndustryTrade"), hashParams, pageParams, false, false);
            });
        }
        /// <summary>
        /// 行双击事件
        /// </summary>
        internal void DoDoubleClick(object sender, EventArgs e)
        {
            btnDetailViewClick(sender, e);
        }
        /// <summary>
        /// 数据绑定事件
        /// </summary>
        internal void DoAfterDataBind(object sender, System.EventArgs e)
        {
            // Forwards to the base OnAfterDataBind with a null sender and null arguments.
            OnAfterDataBind(null, null);
        }
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/库存分布表");
        }
        internal void OnConfigResetted(object sender, EventArgs e)
        {
            XWGrid xwgrid = sender as XWGrid;
            // After a configuration reset, every column without a data field is hidden.
            for (int i = 0; i < xwgrid.Columns.Count; i++)
            {
                Column col = xwgrid.Columns[i];
                if (string.IsNullOrEmpty(col.DataField))
                    col.IsVisible = false;
            }
        }
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        #region 构造函数
        /// <summary>
        /// 供应链/库存管理/业务查询/[库存分布表]Action构造函数
        /// </summary>
        /// <param name="form">表单对象</param>
        public StockDistributingListAction(StockDistributingListForm form)
            : base(form)
        {
        }
        public StockDistributingListAction()
            : base()
        {
        }
        protected override StockDistributingListForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<StockDistributingListForm>("StockManage/Report/StockDistributingList.gaml");
        }
        #endregion
    }
}
