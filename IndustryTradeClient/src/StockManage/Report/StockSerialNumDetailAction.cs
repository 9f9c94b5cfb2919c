/*
 * Drives a serial-number detail report. It seeds the default visible captions and base-info fields
 * and supplies this report's query condition. A row double-click or the roam button checks detail
 * rights through GetDetailRight, then opens the serial-number roam page filtered only by the
 * selected serial number. Product, warehouse, position, batch and dates are sent as "00000" or
 * empty.
 */
using System;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using CommonClient.Common;
using CommonClient.Report;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using CommonServer.Report.Proxy;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    public class StockSerialNumDetailAction : DetailReportParentAction<StockSerialNumDetailForm, StockSerialNumDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Captions are added by their displayed text, and base-info fields by their field names.
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("序列号");
            defaultShowCaptions.Add("状态");
            defaultShowCaptions.Add("备注");

            defaultShowBaseInfoFields.Add("ktypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("position");
        }
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockSerialNumDetailCondition();
        }
        #region 界面事件
        internal virtual void DoRowDblClick(object sender, EventArgs e)
        {
            BtnRoamClick(sender, e);
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/仓库序列号余额表", false);
        }
        internal void BtnRoamClick(object sender, EventArgs e)
        {
            // Without a selected row, no rights request is made.
            if (grid.SelectedRowData == null) return;
            ((BaseReportServiceProxy)(Service)).GetDetailRight(2145, delegate(IHashObject data)
            {
                // When Limit is false, CheckError stops the callback before any page is opened.
                UIUtils.CheckError(!data.GetValue<bool>("Limit"), "没有使用仓库序列号流转表的权限。");
                QueryFields queryField;

                // The selected row is read inside the callback, so it is the selection at the
                // moment the server replies.
                IHashObject selectedRowData = grid.SelectedRowData;
                var args = new TBasicParams();
                // Only the serial number ("sn") carries over from the row; every other filter is
                // set to a neutral value here.
                args.PTypeId = "00000";
                args.KTypeId = "00000";
                args.BlockNo = "";
                args.PositionId = "00000";
                args.Comment = selectedRowData.GetValue<string>("sn");
                args.BeginDate = "";
                args.EndDate = "";


                // The id passed is args.PTypeId, which is "00000", while the row's full name is
                // the display text. The label therefore shows a name but filters by "00000". The
                // same holds for warehouse and position.
                SetLabelQuery(args, BasicType.存货, args.PTypeId, grid.SelectedRowData.GetValue<string>("ptypeid_pfullname", ""), "存    货");
                SetLabelQuery(args, BasicType.仓库, args.KTypeId, grid.SelectedRowData.GetValue<string>("ktypeid_kfullname", ""), "仓    库");
                SetLabelQuery(args, BasicType.货位, args.PositionId, grid.SelectedRowData.GetValue<string>("position_psfullname", ""), "货    位");

                // Batch and serial number fields are built by hand. Both use the 生产批号 base type
                // and the 参照类弹出框 query type.
                queryField = new QueryFields();
                queryField.label = "批    号";
                queryField.text = args.BlockNo;
                queryField.value = args.BlockNo;
                queryField.labelQueryType = LabelQueryType.参照类弹出框;
                queryField.baseType = BasicType.生产批号;
                args.queryFields.Add(queryField);

                queryField = new QueryFields();
                queryField.label = "序 列 号";
                queryField.text = args.Comment;
                queryField.value = args.Comment;
                queryField.labelQueryType = LabelQueryType.参照类弹出框;
                queryField.baseType = BasicType.生产批号;
                args.queryFields.Add(queryField);

                // Builds the display description from all five query fields added above.
                args.QueryParamStr = CommonFunc.GetQueryCond(args.queryFields);

                var param = args.ToHash();

                // The rights reply nests the detail limit under "LimitDetail"; a missing
                // detailLimit becomes "".
                var limit = data.GetValue<IHashObject>("LimitDetail");
                param["powerdetail"] = limit.GetValue<string>("detailLimit", "");

                PageManager.ShowPage(string.Format("{0}/StockManage/Report/StockSerialNumRoam.gaml", AppUtils.ImportsPrefix), param);
            });
        }
        #endregion

        #region 构造函数
        public StockSerialNumDetailAction(StockSerialNumDetailForm form) : base(form) { }

        public StockSerialNumDetailAction() { }
        #endregion

        protected override StockSerialNumDetailForm CreateForm()
        {
            return GamlReader.LoadForm<StockSerialNumDetailForm>("StockManage/Report/StockSerialNumDetail.gaml");
        }
    }
}
