/*
 * Drives the provider estimate-price inbound detail page. It can open on its own, or as a
 * drill-down from the gather page, which passes lMode "1". In drill-down mode, Initialize
 * remembers the first BaseBType query field that was passed in and GetQueryCondition drops cMode.
 * ShowQueryParamStr then adds the remembered field back if a later query no longer has one, which
 * keeps the partner filter in place. Cost columns are limited when the server context denies cost
 * viewing. A row double-click opens the underlying bill.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using System.Windows;
using Galbenia.Windows.Common;
using Carpa.Collections;
using IndustryTradeServer.BuyManage.Report.Proxy;
using ClientCommonLibrary.Common;
using System.Collections.Generic;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 供应商估价入库明细表Action
    /// </summary>
    public class ProviderEstimatePriceDetailAction : CommonClient.Report.DetailReportParentAction<ProviderEstimatePriceDetailForm, ProviderEstimatePriceDetailServiceProxy>
    {
        /// <summary>
        /// Set only in drill-down mode, in Initialize. It stays null otherwise, and
        /// ShowQueryParamStr only adds it back in drill-down mode.
        /// </summary>
        private QueryFields bsqf;

        /// <summary>
        /// 在Form载入的时候执行
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Relabels the bvtypeid base-info column from unit to settlement unit.
            Form.grid.AddReplaceBaseInfoCaption("bvtypeid", "单位", "结算单位");

            // A missing entry converts to false, so the total columns are then restricted as well.
            bool CheckViewCost = Convert.ToBoolean(ServerContext["CheckViewCost"]);

            if (!CheckViewCost)
            {
                DynamicColumn dynamicColumn = new DynamicColumn(Form.grid, false);
                dynamicColumn.AddFieldLimit("total,chtotal,jctotal,backtotal"); 
            }

            // The first BaseBType field is kept so that ShowQueryParamStr can restore it. This
            // relies on queryParams holding a queryFields list in drill-down mode.
            if (PageParams.GetValue<string>("lMode") == "1")
            {
                foreach (QueryFields each in queryParams.GetValue<List<QueryFields>>("queryFields"))
                {
                    if (each.baseType == BasicType.BaseBType)
                    {
                        bsqf = each;
                        break;
                    }
                }
            }

            // Sets the default visible columns by caption for this grid.
            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.grid, "单据日期,单据编号,摘要,存货编码,存货名称,单位,估入数量,估入金额,冲回数量,冲回金额,估价退回数量,估价退回金额,结存数量,结存金额",  "null", false);


        }

        /// <summary>
        /// 设置单据行双击事件
        /// </summary>
        internal void gridRowDoubleClick(object sender, EventArgs e)
        {
            DoViewBillClick(sender, e);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            // The grid config is set while the grid loads. The gather page passes the same value
            // to GetDetailRight before opening this page.
            Form.grid.ConfigID = 1720;
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            string cMode = PageParams.GetValue<string>("cMode");

            // In drill-down mode an empty cMode is passed, so the condition is built without the
            // mode the caller set.
            if (PageParams.GetValue<string>("lMode") == "1") cMode = "";

            return queryCondition.EstimatePriceGatherDetailCondition(cMode);
        }

        protected override void ShowQueryParamStr(string queryParamStr)
        {

            // In drill-down mode, if the user's new conditions no longer include a BaseBType
            // field, the remembered field is appended and the display string is rebuilt from the
            // full list. Either way, basicParams keeps the string that is shown.
            if (PageParams.GetValue<string>("lMode") == "1")
            {
                bool hasBuyType = false;
                foreach (QueryFields each in queryParams.GetValue<List<QueryFields>>("queryFields"))
                {
                    if (each.baseType == BasicType.BaseBType)
                    {
                        hasBuyType = true;
                        break;
                    }
                }
                if (!hasBuyType)
                {
                    queryParams.GetValue<List<QueryFields>>("queryFields").Add(bsqf);
                    queryParamStr = ClientCommonLibrary.Common.CommonFunc.GetQueryCond(queryParams.GetValue<List<QueryFields>>("queryFields"));
                }
                base.basicParams.QueryParamStr = queryParamStr;
            }

            
            // The base displays the string, which may have been rebuilt above.
            base.ShowQueryParamStr(queryParamStr);
        }

        /// <summary>
        /// 设置单据行查看单据
        /// </summary>
        internal void DoViewBillClick(object sender, EventArgs e)
        {
            IHashObject selectRow = grid.SelectedRowData;
            //判断是否合计行数据
            if (selectRow == null) return;
            //判断数据集是否存在该字段
            if (!selectRow.Keys.Contains("vchcode")) return;
            //获取单据CODE
            int vchcode = AppUtils.ToInt32(selectRow.GetValue<int>("vchcode"));
            //判断VCHCODE是否大于0
            if (vchcode <= 0) return;

            ClientCommonLibrary.Common.FunParams funParams = new ClientCommonLibrary.Common.FunParams();
            funParams.vchcode = vchcode;
            //采购入库只能是161
            funParams.vchtype = 161;
            funParams.lbDraft = false;//false: 允许修改

            // Opens the bill described by funParams: the row's code, the fixed type and editable
            // mode.
            CommonClient.Bills.BillInterFace theBillInterFace = new CommonClient.Bills.BillInterFace();
            theBillInterFace.AllLoadBill(funParams);
        }
        #region 帮助按钮的单击事件
        /// <summary>
        /// 帮助按钮的单击事件
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            //打开帮助文档(查找HTML文件)
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/估价入库汇总表", false);
        }
        #endregion

        #region 构造函数
        public ProviderEstimatePriceDetailAction(ProviderEstimatePriceDetailForm form)
            : base(form)
        {
        }

        public ProviderEstimatePriceDetailAction()
        {
        }
        #endregion

        #region 创建Form
        /// <summary>
        /// 创建form窗体
        /// </summary>
        /// <returns></returns>
        protected override ProviderEstimatePriceDetailForm CreateForm()
        {
            // Builds the form from its layout file each time the base class asks for one.
            return GamlReader.LoadForm<ProviderEstimatePriceDetailForm>("BuyManage/Report/ProviderEstimatePriceDetail.gaml");
        }
        #endregion
    }
}
