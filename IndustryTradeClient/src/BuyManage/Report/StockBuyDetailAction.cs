/*
 * 说明：采购明细表
 */

using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using IndustryTradeServer.BuyManage.Report.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using Galbenia.Windows.Gaml;
using Carpa.Collections;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// Action for the purchase detail report. Besides the grid, it keeps a condition label
    /// (lblCondition) that lists the active filters, rebuilt by GetTitle after every refresh.
    /// </summary>
    public class StockBuyDetailAction : BuyDetailBaseAction<StockBuyDetailForm, StockBuyDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            // Clears the caption replacements and adds new ones, so these columns show role names.
            // For example, etypeid is captioned 经办人 instead of 职员, and btypeid and bvtypeid use
            // 供应商 and 结算单位 instead of 单位.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            grid.AddReplaceBaseInfoCaption("btypeid", "单位", "供应商");
            grid.AddReplaceBaseInfoCaption("bvtypeid", "单位", "结算单位");


            // 设置主界面标题各个属性值
            if (this.FormParams.Count > 0)
                this.Form.lblCondition.Text = FormParams.GetValue<string>("fullname");
            // GetTitle runs after lblCondition is seeded from the caller's fullname, so the
            // filters it appends come after that text.
            GetTitle();

            // These entries go into queryParams, which is the object passed to grid.Pager.Refresh,
            // so they travel with every query.
            queryParams["ModuleName"] = "采购明细表";
            queryParams["PlugInLoad"] = false;
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("折后单价");
            defaultShowCaptions.Add("折后金额");
            defaultShowCaptions.Add("单位");
            defaultShowCaptions.Add("含税单价");
            defaultShowCaptions.Add("价税合计");

            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("btypeid");
            defaultShowBaseInfoFields.Add("etypeid");
            defaultShowBaseInfoFields.Add("rtypeid");
        }

        /// <summary>
        /// The title is rebuilt after the refresh so the label matches the queryParams just used.
        /// </summary>
        protected override void RefreshGridData()
        {
            grid.Pager.Refresh(queryParams);
            GetTitle();
        }

        /// <summary>
        /// The item and brand labels go through basicParams, with names looked up locally. The
        /// other filters are appended to the label text directly. Each is added only if its heading
        /// is not already in the label and its ID is neither "00000" nor empty. For example, with
        /// ETypeId "00012" and no 经 办 人 in the label, " 经 办 人：" plus that employee's efullname is
        /// appended. The Contains checks keep repeated calls from adding a heading twice.
        /// </summary>
        private void GetTitle()
        {
            //设置查询条件
            SetLabelQuery(basicParams, BasicType.存货, queryParams.GetValue<string>("PTypeId"), LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
            SetLabelQuery(basicParams, BasicType.品牌, queryParams.GetValue<string>("BrandTypeId"), LocalBaseInfo.GetBasicLocalValueByString("brandtype", "tfullname", queryParams.GetValue<string>("BrandTypeId")), "品    牌");

            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            ShowQueryParamStr(basicParams.QueryParamStr);
            //处理开始
            if (!this.Form.lblCondition.Text.Contains("经 办 人"))
                if (queryParams.GetValue<string>("ETypeId") != "00000" && queryParams.GetValue<string>("ETypeId") != "")
                {
                    this.Form.lblCondition.Text = this.Form.lblCondition.Text + " 经 办 人：" + LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", queryParams.GetValue<string>("ETypeId"));
                }
            if (!this.Form.lblCondition.Text.Contains("供 应 商"))
                if (queryParams.GetValue<string>("STypeId") != "00000" && queryParams.GetValue<string>("STypeId") != "")
                {
                    this.Form.lblCondition.Text = this.Form.lblCondition.Text + " 供 应 商：" + LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", queryParams.GetValue<string>("STypeId"));
                }
            // Both spacings of the heading are checked, because either form may already be in the
            // label.
            if (!this.Form.lblCondition.Text.Contains("仓    库") && !this.Form.lblCondition.Text.Contains("仓   库"))
                if (queryParams.GetValue<string>("KTypeId") != "00000" && queryParams.GetValue<string>("KTypeId") != "")
                {
                    this.Form.lblCondition.Text = this.Form.lblCondition.Text + " 仓    库：" + LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId"));
                }
            if (!this.Form.lblCondition.Text.Contains("部    门"))
                if (queryParams.GetValue<string>("DTypeId") != "00000" && queryParams.GetValue<string>("DTypeId") != "")
                {
                    this.Form.lblCondition.Text = this.Form.lblCondition.Text + " 部    门：" + LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", queryParams.GetValue<string>("DTypeId"));
                }
            //处理结束
        }

        /// <summary>
        /// The condition box edits a clone, with FirstQuery set to false, so queryParams stays
        /// unchanged unless the box settles.
        /// </summary>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            QueryConditionBoxAction queryForm = new QueryConditionBoxAction();

            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.ShowModal();

            // 表单查询条件设置完成事件
            queryForm.OnSettled += delegate()
            {
                BeforeQueryFormOk();

                // Every key from the box overwrites queryParams; keys the box lacks keep their old
                // values.
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                
                // 设置基础数据视图参数
                SetBasicParams();
                // The basic parameters are set before AfterQueryConditonClick, which refreshes the
                // grid and the title.
                AfterQueryConditonClick();
            };
        }

        /// <summary>
        /// Supplies the condition set specific to the purchase detail report.
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockBuyDetailCondition();
        }

        /// <summary>
        /// After conditions change, it reloads the grid, and RefreshGridData also rebuilds the
        /// title.
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            RefreshGridData();
        }

        #region 事件
        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/采购明细表", false);
        }
        #endregion
        #region 构造函数 public StockBuyDetailAction...
        public StockBuyDetailAction(StockBuyDetailForm form) : base(form) { }
        public StockBuyDetailAction() { }

        /// <summary>
        /// The form layout is loaded from its gaml file.
        /// </summary>
        protected override StockBuyDetailForm CreateForm()
        {
            return GamlReader.LoadForm<StockBuyDetailForm>("BuyManage/Report/StockBuyDetail.gaml");
        }
        #endregion
    }
}
