/*
 * Drives the per-bill settlement query report on top of DetailReportParentAction. It loads its
 * form from a GAML file and relabels three base-info columns. It chooses the default visible
 * columns and whether the cancel total column shows, and passes the bill-level form of the report
 * condition to the query. From the selected grid row it opens the underlying bill.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.CAManage.Report.Proxy;
using Galbenia.Windows.Common;
using CommonClient.Bills;
using System.Windows.Controls;  

namespace IndustryTradeClient.CAManage.Report
{
    /// <summary>
    /// 按单结算查询
    /// </summary>
    public class ReAccountQueryAction : DetailReportParentAction<ReAccountQueryForm, ReAccountQueryServiceProxy>
    {
        #region UI触发事件

        /// <summary>
        /// 初始化基本信息名称
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The caption replacements are cleared before adding, so only the three mappings below
            // apply to this grid, each keyed by field name with the generic and the
            // report-specific caption.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "收货单位");
            Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "结算单位");  
        }

        /// <summary>
        /// 初始化应显示的列
        /// 
        /// 帐套存储结算金额和总账作废影响的标志，所以先判断帐套版本并作区分。
        /// 2.6.8.0之后新加本期结算和总账作废取消的合计，更改时察看当前版本的加载的默认显示数据是否有影响。
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // CancelTotal is shown only when PubVersion2 is greater than 2680 and hidden
            // otherwise, whatever the default caption list says.
            Form.grid.FindColumn("CancelTotal").IsVisible = (VersionSystem.PubVersion2 > 2680);
            // Captions are added by their display text, while the base-info defaults below are
            // added by field name (bctypeid, btypeid).
            defaultShowCaptions.Add("日期");                //所有帐的默认显示列
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("单据金额");
            defaultShowCaptions.Add("合计结算金额");
            defaultShowCaptions.Add("未结算金额");
            defaultShowBaseInfoFields.Add("bctypeid");
            defaultShowBaseInfoFields.Add("btypeid");
        }

        /// <summary>
        /// The query condition is not assembled here; it is whatever BillReQueryCondition derives
        /// from the shared ReportQueryCondition.
        /// </summary>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.BillReQueryCondition();
        }

        /// <summary>
        /// 查看单据 
        /// </summary>
        internal void DoViewBillClick(object sender, EventArgs e)
        {
            // Forwards to BtnViewClick so both the menu entry and the button go through the same
            // row checks.
            BtnViewClick(sender, e);
        }

        internal void BtnViewClick(object sender, EventArgs e)
        {
            // Returns quietly when no row is selected, when vchcode or vchtype is absent, or when
            // vchcode is 0 (the total row). A negative vchcode raises the message instead of
            // opening anything.
            IHashObject hs = grid.SelectedRowData;
            if (hs == null) return;
            if (!hs.ContainsKey("vchcode") || !hs.ContainsKey("vchtype")) return;
            // Both values are read as int and passed through AppUtils.ToInt32 before the checks
            // below.
            int LongVchCode = AppUtils.ToInt32(hs.GetValue<int>("vchcode"));
            int LongVchType = AppUtils.ToInt32(hs.GetValue<int>("vchtype"));
            if (LongVchCode == 0) return;//当前行为合计行，则直接退出。
            // Negative codes mark opening-balance records, which have no bill behind them, so the
            // user is told rather than left with no response.
            UIUtils.CheckError(LongVchCode < 0, "你选择的期初记录，不能查看单据。");
            // Only vchcode and vchtype are filled in before AllLoadBill is asked to open the bill.
            FunParams varParams = new FunParams();
            varParams.vchcode = LongVchCode;
            varParams.vchtype = LongVchType;
            BillInterFace bill = new BillInterFace();
            //打开单据
            bill.AllLoadBill(varParams);
        }


        /// <summary>
        /// 帮助
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for this report by its path, with false passed as the second
            // argument.
            AppUtils.ExecHelp("业务查询/按单结算查询",false);
        }
   
        #endregion
      
        /// <summary>
        /// On form loading, the etypeid column is cast to XWBaseInfoColumn and set to allow
        /// expansion.
        /// </summary>
        internal void DoLoading(object sender, EventArgs e)
        {
            (Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand=true;   
         }
        #region 构造函数

        /// <summary>
        /// 构建类Actoin的实例
        /// </summary>
        /// <param name="form">操作表单类</param>
        public ReAccountQueryAction(ReAccountQueryForm form)
            : base(form)
        {

        }
        /// <summary>
        /// 构建类Actoin的实例
        /// </summary>
        public ReAccountQueryAction()
        {
        }
        #endregion
          
        #region 初始化

        /// <summary>
        /// 创建基础信息添加窗口
        /// </summary>
        /// <returns>窗口加载后类</returns>
        protected override ReAccountQueryForm CreateForm()
        {
            // The form and its layout come from this GAML resource path.
            return GamlReader.LoadForm<ReAccountQueryForm>("CAManage/Report/ReAccountQuery.gaml");
        }
        #endregion

    }
}
