/*
 * Drives the expense reimbursement detail page on the shared detail-report base class. It relabels
 * the employee base-info column and supplies the default columns and query condition. Its query
 * button opens a condition dialog, and when that dialog settles its parameters are copied into the
 * page's query parameters. The etypeid column is made expandable while the grid loads.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using System.Windows;
using Galbenia.Windows.Common;
using Carpa.Collections;
using IndustryTradeServer.CAManage.Report.Proxy;
using CommonClient.CommonBox;

namespace IndustryTradeClient.CAManage.Report
{
    /// <summary>
    /// 费用报销明细表Action
    /// </summary>
	public class ExpenseBaoXiaoDetailAction : CommonClient.Report.DetailReportParentAction<ExpenseBaoXiaoDetailForm, ExpenseBaoXiaoDetailServiceProxy>
	{
        /// <summary>
        /// 在Form载入的时候执行
        /// </summary>
        public override void Initialize()
        {
            // Caption replacements are changed after base setup; the clear removes any
            // replacements the base has registered.
            base.Initialize();

            //费用报销明细表原来列为部门，现改为报销人
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "报销人");
        }

        /// <summary>
        /// 初始化默认显示列(二级页面要求单列一行，特此重载此函数改变了默认显示列)
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // Appended in display order. The etypeid entry below adds the base-info field rather
            // than a caption.
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("费用项目");
            defaultShowCaptions.Add("事由");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("审核状态");
            //添加基础信息资料
            defaultShowBaseInfoFields.Add("etypeid");
        }

        /// <summary>
        /// 点击查询时执行的方法
        /// </summary>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            // The dialog works on a clone of queryParams with FirstQuery set to false. queryParams
            // itself changes only in the OnSettled handler.
            CommonClient.CommonBox.QueryConditionBoxAction queryForm = new CommonClient.CommonBox.QueryConditionBoxAction();
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.ShowModal();
            // On settle, every dialog parameter overwrites the query parameter of the same key.
            // SetBasicParams and AfterQueryConditonClick then run, in that order.
            queryForm.OnSettled += new QueryConditionSelectedHandler(() =>
            {
                this.BeforeQueryFormOk();
                foreach (var key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                this.SetBasicParams();
                this.AfterQueryConditonClick();
            });
        }

        /// <summary>
        /// 获取数据的时候要调用的方法获取相应的查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {

            // Returns the reimbursement condition built from the object the base passes in.
            return queryCondition.ExpenseBaoXiao();
        }

        #region Grid的事件部分 方法
        /// <summary>
        /// 表格加载时触发
        /// </summary>
        internal void OnLoading(object sender, EventArgs e)
        {
            (Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true; 

        }
        #endregion

        /// <summary>
        /// 帮助按钮的单击事件
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/费用报销明细表", false);
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
        }
        #region 构造函数
        /// <summary>
        /// Wraps an existing form; the parameterless constructor leaves form creation to
        /// CreateForm.
        /// </summary>
        public ExpenseBaoXiaoDetailAction(ExpenseBaoXiaoDetailForm form)
            : base(form)
		{
        }

       public ExpenseBaoXiaoDetailAction()
        {
        }
        #endregion

        #region 创建Form
        /// <summary>
        /// 创建form窗体
        /// </summary>
        /// <returns></returns>
        protected override ExpenseBaoXiaoDetailForm CreateForm()
		{
			// Builds the form from its layout file each time the base class asks for one.
			return GamlReader.LoadForm<ExpenseBaoXiaoDetailForm>("CAManage/Report/ExpenseBaoXiaoDetail.gaml");
		}
		#endregion
	}
}
