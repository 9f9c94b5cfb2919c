/*
 * Drives the sales detail report by employee, reusing SaleDetailBaseAction's query and grid
 * handling. Initialize renames the etypeid caption. It then appends customer, product and
 * warehouse names to the condition label when those ids are set and the label does not already
 * mention them. The class also sets the default visible columns, opens help, and supplies the
 * sell-detail condition for queries.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using IndustryTradeServer.SaleManage.Report.Proxy;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using CommonClient;
using CommonClient.Common;
using CommonClient.CommonBox;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using System.Data;

namespace IndustryTradeClient.SaleManage.Report
{
    public class ETypeSaleDetailAction : SaleDetailBaseAction<ETypeSaleDetailForm, ETypeSaleDetailServiceProxy>
    {
        public ETypeSaleDetailAction(ETypeSaleDetailForm form)
            : base(form)
        {
        }

        public ETypeSaleDetailAction()
        {
        }

        protected override ETypeSaleDetailForm CreateForm()
        {
            return GamlReader.LoadForm<ETypeSaleDetailForm>("SaleManage/Report/ETypeSaleDetail.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            // The name is appended only when the label lacks the caption text and the id differs
            // from "00000". This way a label that already carries the caption is not extended
            // twice.
            if (!this.Form.lblCondition.Text.Contains("客    户") && this.queryParams.GetValue<string>("CTypeId") != "00000")
            {
                // The display name is read from local base data by table and field name, using the
                // id from queryParams.
                this.Form.lblCondition.Text = this.Form.lblCondition.Text + " 客    户：" + LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname", this.queryParams.GetValue<string>("CTypeId"));
            }
            if (!this.Form.lblCondition.Text.Contains("存    货") && this.queryParams.GetValue<string>("PTypeId") != "00000")
            {
                this.Form.lblCondition.Text = this.Form.lblCondition.Text + " 存    货：" + LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", this.queryParams.GetValue<string>("PTypeId"));
            }
            // The warehouse caption is checked with two spacings, and either one already in the
            // label prevents appending.
            if (!this.Form.lblCondition.Text.Contains("仓    库") && !this.Form.lblCondition.Text.Contains("仓   库") && this.queryParams.GetValue<string>("KTypeId") != "00000")
            {
                this.Form.lblCondition.Text = this.Form.lblCondition.Text + " 仓    库：" + LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", this.queryParams.GetValue<string>("KTypeId"));
            }
        }

        /// <summary>
        /// 初始化默认显示的列标题集合
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            this.defaultShowCaptions.Add("单据日期");
            this.defaultShowCaptions.Add("单据编号");
            this.defaultShowCaptions.Add("单据类型");
            this.defaultShowCaptions.Add("数量");
            this.defaultShowCaptions.Add("单价");
            this.defaultShowCaptions.Add("金额");
            this.defaultShowCaptions.Add("税额");
            this.defaultShowCaptions.Add("价税合计");

            // Base-info columns shown by default, next to the captions listed above.
            this.defaultShowBaseInfoFields.Add("btypeid");
            this.defaultShowBaseInfoFields.Add("ptypeid");
        }
        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售明细表", false);
        }

        /// <summary>
        /// 获取查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Queries use the sell-detail variant of the report condition.
            return queryCondition.SellDetailCondition();
        }
    }
}
