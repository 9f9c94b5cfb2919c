/*
 * Runs the report of unpaid purchase order quantities. Initialize relabels the supplier and
 * handler reference fields and lists the columns in needStartCol. The query button opens a
 * condition box seeded with a copy of queryParams, merges its result back, and refreshes through
 * SetBasicParams and AfterQueryConditonClick. Printing adds the begin and end dates after the base
 * master data.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using IndustryTradeServer.BuyManage.Report.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using CommonClient.Common;
using IBasicInfo = Carpa.Collections.IHashObject;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.CommonBox;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using CommonClient.Report;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 采购未交数量表窗体交互逻辑
    /// </summary>
    public class BuyUnpaidCountAction : DetailReportParentAction<BuyUnpaidCountForm, BuyUnpaidCountServiceProxy>
    {
        #region 公共方法
        public override void Initialize()
        {
            base.Initialize();
            //NOTE: 动态展示参照字段的替换基础信息名称
            grid.ClearReplaceBaseInfoCaption();
            grid.AddReplaceBaseInfoCaption("btypeid", "单位", "供应商");
            grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");

            needStartCol = new List<string> { "unpaidtotal", "unpaidtaxtotal","price" };
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("订单编号");
            defaultShowCaptions.Add("交货日期");
            defaultShowCaptions.Add("订货数量");
            defaultShowCaptions.Add("未交数量");
            defaultShowCaptions.Add("行摘要");

            // Only ptypeid is listed as a base-info field shown by default, next to the six
            // captions above.
            defaultShowBaseInfoFields.Add("ptypeid");
        }
        #region 查询相关
		protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.BuyUnpaidCountCondition();
        }

        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            // The box edits a clone of queryParams; its values reach queryParams only through the
            // OnSettled handler below.
            var queryForm = new QueryConditionBoxAction();
            queryForm.Form.PageParams = this.queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false; //NOTE:传入第一次查询标记,该标记是记录在第一次进行查询时存放的参数页,目的是在双击采购价格分析表中的记录后再点击返回时保留之前的条件,条件框参数页中已含该标记
            queryForm.Form.ShowModal();

            // 注册报表查询条件框弹出窗口的结果事件
            queryForm.OnSettled += new QueryConditionSelectedHandler(delegate
            {
                // BeforeQueryFormOk runs before anything is copied. Keys the box returns overwrite
                // queryParams, and keys it lacks keep their old values. SetBasicParams and
                // AfterQueryConditonClick then run on the merged set.
                this.BeforeQueryFormOk();
                foreach (var key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                this.SetBasicParams();
                this.AfterQueryConditonClick();
            });
        }
        #endregion
        #region 事件
        internal void HOnClick(object sender, EventArgs e)
        {
             AppUtils.ExecHelp("业务查询/采购未交数量表", false);
        }
        #endregion
        /// <summary>
        /// Appends the begin and end dates after the base master fields. A missing date prints as
        /// an empty string, and the indexer overwrites any existing entry of the same name.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            MasterFieldData prtText = new MasterFieldData();
            prtText.name = "开始日期";
            prtText.dataField = prtText.name;
            prtText.value = queryParams.GetValue<string>("BeginDate", "");
            e.MasterFields.Add(prtText);
            e.MasterData[prtText.name] = prtText.value;

            prtText = new MasterFieldData();
            prtText.name = "结束日期";
            prtText.dataField = prtText.name;
            prtText.value = queryParams.GetValue<string>("EndDate", "");
            e.MasterFields.Add(prtText);
            e.MasterData[prtText.name] = prtText.value;
        }
        #endregion
        public BuyUnpaidCountAction(BuyUnpaidCountForm form) : base(form) { }
        public BuyUnpaidCountAction() { }

        protected override BuyUnpaidCountForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BuyUnpaidCountForm>("BuyManage/Report/BuyUnpaidCount.gaml");
        }
    }
}
