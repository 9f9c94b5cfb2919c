/*
 * Drives the bank balance adjustment report. Initialize limits the account selector to cash and
 * bank subjects, blocks column reordering and seeds the accepted date from the server's logDate.
 * Choosing an account or editing the end date reloads the grid through its pager with atypeid and
 * todate. After each bind the last row's cototal and banktotal decide whether the balanced or the
 * unbalanced message is shown. OnDateChange reverts malformed date text to the last accepted
 * value.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.GeneralManage.Report.Proxy;
using Grasp.IndustryTrade.Controls;
using System.Windows;

namespace IndustryTradeClient.GeneralManage.Report
{
    public class BalanceAdjustReportAction : RPBasaReportAction<BalanceAdjustReportForm, BalanceAdjustReportServiceProxy>
    {
        #region 属性,字段

        /// <summary>
        /// 截至时间
        /// </summary>
        protected string deadline;
        #endregion
        #region 构造函数
        public BalanceAdjustReportAction(BalanceAdjustReportForm form)
            : base(form)
        {
        }
        public BalanceAdjustReportAction()
            : base()
        {
        }
        #endregion
        #region Initialize

        protected override BalanceAdjustReportForm CreateForm()
        {
            return GamlReader.LoadForm<BalanceAdjustReportForm>("GeneralManage/Report/BalanceAdjustReport.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            //选择类型 现金银行方式
            ((SelectorEdit)this.Form.atypeid).SelectorPageParams["Mode"] = TCMSubjectType.CMSubject_CashBank;
            ((SelectorEdit)this.Form.atypeid).SelectorPageParams["ShowUsercode"] = true;
            //表格不可以重排序 排序后会显示不正确
            ((DataGrid)this.Form.grid).AllowReorder = false;
            // deadline always holds the last date text that passed OnDateChange; it starts as the
            // server's logDate.
            deadline = ((object)ServerContext["logDate"]).ToString();
        }
        #endregion

        #region 事件相关
        #region 科目
        /// <summary>
        /// 改变属性编辑框的值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnATypeIdChange(System.Object sender, SelectorSelectedEventArgs e)
        {
            // The chosen account comes from the "retRecords" hidden field of the selector's form;
            // only its first entry is used.
            var Ret = e.Form.FindControl<HiddenField>("retRecords");
            Atype atype = ((List<BaseInfo>)Ret.Value)[0] as Atype;
            (sender as SelectorEdit).Text = string.Format("{0} {1}", atype.UserCode, atype.FullName);
            IHashObject queryParams = new HashObject();
            queryParams["atypeid"] = atype.TypeId;
            // todate is sent as currently typed, even if empty.
            queryParams["todate"] = this.Form.todate.Text;
            Form.grid.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        #endregion

        #region 日期时间
        internal void OnToDateTextChanged(System.Object sender, System.EventArgs e)
        {
            String date = Form.todate.Text;
            // Reloading is skipped when the date is empty.
            if (String.IsNullOrEmpty(date))
                return;
            // Without a chosen account there is nothing to reload.
            if (this.Form.atypeid.Value == null)
                return;
            IHashObject queryParams = new HashObject();
            queryParams["atypeid"] = this.Form.atypeid.Value.ToString();
            queryParams["todate"] = date;
            Form.grid.Pager.Refresh(queryParams);
        }



        /// <summary>
        /// 数据绑定后事件 显示余额调节是否平衡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnAfterDataBind(System.Object sender, System.EventArgs e)
        {
            // grow is the index of the last row; -1 means no data, which clears the message.
            int grow = Form.grid.DataSource.Count - 1;
            if (grow < 0)
            {
                Form.lblBalanceInfo.Text = "";
                return;
            }

            IHashObject hash = new HashObject();

            //行数据
            hash = Form.grid.FindRowData(grow);
            //对账平衡
            if (hash.GetValue<double>("cototal") == hash.GetValue<double>("banktotal"))
            {
                Form.lblBalanceInfo.Text = "余额调节表已平衡";
                Form.lblBalanceInfo.TextColor = "Green";
            }
            else
            {//未平衡
                Form.lblBalanceInfo.Text = "余额调节表不平衡";
                Form.lblBalanceInfo.TextColor = "Red";
            }
        }
        #endregion

        /// <summary>
        /// 检查日期是否合法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnDateChange(System.Object sender, System.EventArgs e)
        {
            // Text must be 10 characters with nonzero year (0-3), month (5-6) and day (8-9) digit
            // groups, as in "yyyy-MM-dd". Failing text is replaced by deadline, and passing text
            // becomes the new deadline.
            if (Form.todate.Text.Trim().Length != 10
                || Form.todate.Text.Substring(0, 4) == "0000"
                || Form.todate.Text.Substring(5, 2) == "00"
                || Form.todate.Text.Substring(8, 2) == "00")
                Form.todate.Text = this.deadline;
            else
                this.deadline = Form.todate.Text;
        }
        #endregion

        #region Action
        internal void HClick(System.Object sender, System.EventArgs e)
        {
            // Opens the help topic at this path.
            AppUtils.ExecHelp("出纳管理/银行对账/余额调节表", false);
        }
        #endregion
    }
}
