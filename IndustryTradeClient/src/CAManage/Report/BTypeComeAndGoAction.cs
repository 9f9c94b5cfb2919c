/*
 * Sets up the shared come-and-go report to work on settlement units (bvtypeid), with STypeId as
 * the parent id that drill-down and back steps change. Initialize sets the field names, then lets
 * the base class build its state and adds the caption and default columns. After each grid
 * refresh, RefreshGridData rebuilds the condition label and turns the back button on or off from
 * fbListMode and fszBtypeID, which the base class keeps up to date. The query condition and the
 * help topic both follow cMode.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.CAManage.Report;
using IndustryTradeServer.CAManage.Report.Proxy;

namespace IndustryTradeClient.CAManage.Report
{
    /// <summary>
    /// 往来单位往来查询
    /// </summary>
    public class BTypeComeAndGoAction:
        CSComeAndGoBaseAction<CAManage.Report.BTypeComeAndGoForm, BTypeComeAndGoServiceProxy>
    {
        public BTypeComeAndGoAction(BTypeComeAndGoForm form) : base(form)
        {
        }

        public BTypeComeAndGoAction()
        {
        }

        protected override BTypeComeAndGoForm CreateForm()
        {
            return GamlReader.LoadForm<BTypeComeAndGoForm>("CAManage/Report/BTypeComeAndGo.gaml");
        }

        public override void Initialize()
        {
            // These names must be set before base.Initialize, which reads parIdName while setting
            // up state.
            parIdName = "STypeId";
            sonnumname = "sonnum";
            typeidFieldName = "bvtypeid";
            typeidTextName = "bvtypeid_bvbfullname";
            base.Initialize();

            Form.grid.AddReplaceBaseInfoCaption(typeidFieldName, "单位", "结算单位");
            CommonFunc.SetGridDefaultColumns(Form.grid, "期初余额,本期发生,期末余额", "bvtypeid", false);
        }
        protected override void RefreshGridData()
        {
            // The grid reloads with the current queryParams before the label is rebuilt, so the
            // label text plays no part in the query.
            grid.Pager.Refresh(queryParams);
            // The label is cleared right before the check, so the "结算单位" test is always true here.
            Form.lblCondition.Text = "";

            if (!Form.lblCondition.Text.Contains("结算单位") && 
                queryParams.GetValue<string>(parIdName) != "00000" && 
                queryParams.GetValue<string>(parIdName) != "")
            {
                // The unit's full name is read from local base info by the parent id, and only
                // when that id is below the top level.
                Form.lblCondition.Text = Form.lblCondition.Text + " 结算单位：" +
                    LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", queryParams.GetValue<string>(parIdName));
            }
            // BeginDate and EndDate must be at least 10 characters, or Substring throws; the date
            // range goes first in the label.
            if(!Form.lblCondition.Text.Contains(queryParams.GetValue<string>("BeginDate").Substring(0,10)))
            {
                // The first 10 characters of each date go in front, giving "begin--end" followed
                // by any unit text.
                Form.lblCondition.Text = queryParams.GetValue<string>("BeginDate").Substring(0, 10) + "--"
                                        + queryParams.GetValue<string>("EndDate").Substring(0, 10) + " "
                                        + Form.lblCondition.Text;
            }

            //更新完查询结果之后，需要根据条件钻取到的单位编码进行判断，确定按钮是否可用
            if (fbListMode)
            {
                // List mode always disables the back button; otherwise it is enabled unless
                // fszBtypeID is "00000" or empty.
                SetPreLevelEnable(false);
            }
            else
            {
                //根据StypeID记录，判断前一级按钮是否可用
                if (fszBtypeID == "00000" || fszBtypeID == "")
                    SetPreLevelEnable(false);
                else
                    SetPreLevelEnable(true);
            }
        }


        #region 打开帮助

        internal void HClick(object sender, EventArgs e)
        {
            // This reads cMode from PageParams, not queryParams; "S" opens the payable topic and
            // any other value opens the receivable one.
            AppUtils.ExecHelp(PageParams.GetValue<string>("cMode") == "S" ? "业务查询/应付账款查询" : "业务查询/应收账款查询", false);
        }

        #endregion
        
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.SCQueryCondition(queryParams.GetValue<string>("cMode"));
        }
    }
}
