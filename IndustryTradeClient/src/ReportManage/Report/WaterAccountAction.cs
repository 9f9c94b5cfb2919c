/*
 * Runs a flow-ledger report for units and goods, using a form loaded from its gaml layout.
 * Initialize sets the grid captions, the set of red-marked columns, the document-type dropdown and
 * the cost-column limit. The cMode page parameter is read twice: once to build the query condition
 * and once in OnLoading to pick the grid configuration. The red-row checkbox and the type dropdown
 * each write one entry into the shared queryParams and reload the grid pager.
 */
namespace IndustryTradeClient.ReportManage.Report
{
    using System;
    using System.Windows.Controls;
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using CommonClient.Common;
    using CommonClient.Report;
    using IndustryTradeServer.ReportManage.Report.Proxy;
    /// <summary>
    /// 单位商品流水账
    /// </summary>
    public class WaterAccountAction : DetailReportParentAction<WaterAccountForm, WaterAccountServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Clearing first means etypeid is the only caption replacement this action adds.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            // needRedCol is emptied and then given total alone, so whatever it held before is
            // dropped.
            needRedCol.Clear();
            needRedCol.Add("total");
            InitTypesList();
            SetMyRight();
        }

        private void SetMyRight()
        {
            var configData = new ClientCommonLibrary.Common.DynamicColumn(Form.grid, false);
            // When ServerContext["CheckViewCost"] converts to false, the total column gets a field
            // limit through DynamicColumn; when it is true, no limit is added.
            if (!Convert.ToBoolean(ServerContext["CheckViewCost"]))
                configData.AddFieldLimit("total");
        }

        /// <summary>
        /// 单据类型下拉框
        /// </summary>
        private void InitTypesList()
        {
            var hashList = Service.GetVchTypes();
            var item = new Galbenia.Windows.Controls.ListItem();
            item.Text = "全部单据";
            // This entry is added first, so it sits at index 0 with value "0". The dropdown then
            // shows it by default, ahead of the types returned by GetVchTypes.
            item.Value = "0";
            this.Form.ddlTypes.Items.Add(item);
            for (int i = 0; i < hashList.Count; i++)
            {
                var hash = hashList[i] as HashObject;
                var li = new Galbenia.Windows.Controls.ListItem();
                li.Text = hash["name"].ToString();
                // Each server row gives its name as the display text and its vchtype as the value
                // later written to queryParams["VchType"].
                li.Value = hash["vchtype"].ToString();
                this.Form.ddlTypes.Items.Add(li);
            }
            this.Form.ddlTypes.SelectedIndex = 0;
        }
        #region 重写

        /// <summary>
        /// 获取报表查询条件
        /// </summary>
        /// <param name="queryCondition">查询条件窗口对象</param>
        /// <returns>报表查询条件</returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The same cMode value also selects the grid ConfigID in OnLoading.
            return queryCondition.WaterAccountCondition(PageParams.GetValue<string>("cMode"));
        }
        #endregion
        #region 点击事件

        internal void ckShowRedClick(object sender, EventArgs e)
        {
            // IsChecked is a nullable bool, so both null and false send "F". Only a checked box
            // sends "%".
            queryParams["lMode"] = this.Form.ckShowRed.IsChecked == true ? "%" : "F";
            this.Form.grid.Pager.Refresh(queryParams);
        }

        internal void ddlTypesOnChange(object sender, EventArgs e)
        {
            // Choosing the first entry sends "0" as VchType.
            queryParams["VchType"] = this.Form.ddlTypes.Value;
            this.Form.grid.Pager.Refresh(queryParams);
        }
        #endregion
        internal void OnLoading(object sender, EventArgs e)
        {
            // For example, cMode "C" sets ConfigID 2. A mode outside S, C, E, D and K leaves
            // ConfigID unchanged.
            switch (PageParams.GetValue<string>("cMode"))
            {
                case "S":
                    Form.grid.ConfigID = 1;
                    break;
                case "C":
                    Form.grid.ConfigID = 2;
                    break;
                case "E":
                    Form.grid.ConfigID = 3;
                    break;
                case "D":
                    Form.grid.ConfigID = 4;
                    break;
                case "K":
                    Form.grid.ConfigID = 5;
                    break;
            }
            (Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
        }
        #region 帮助
        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/流水账", false);
        }
        #endregion

        public WaterAccountAction(WaterAccountForm form)
            : base(form)
        {

        }
        public WaterAccountAction()
            : base()
        {

        }
        protected override WaterAccountForm CreateForm()
        {
            // The form is built from the gaml file rather than created directly.
            return GamlReader.LoadForm<WaterAccountForm>("ReportManage/Report/WaterAccount.gaml");
        }
    }
}
