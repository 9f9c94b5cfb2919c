/*
 * Runs the serial-number balance report and opens the serial-number roam page for the selected
 * serial number, from the roam button or by double-click. The roam right is checked asynchronously
 * through GetDetailRight, and all page building happens inside that callback. The roam page gets a
 * header with item and warehouse ids set to "00000", an empty batch and empty dates, and the row's
 * serial number. It also gets display query fields, a query string built from them, and the
 * detail-limit string returned with the right check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using CommonServer.Report.Proxy;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 序列号明细表的操作类
    /// </summary>
    public class SerialNumDetailAction : DetailReportParentAction<SerialNumDetailForm, SerialNumDetailServiceProxy>
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            CommonFunc.SetGridDefaultColumns(Form.grid, "序列号,状态,备注", "ptypeid,ktypeid", false);
        }

        /// <summary>
        /// 根据sql条件语句查询出需要的数据
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.SerialNumDetailCondition();
        }

        /// <summary>
        /// 新建1个页面显示对应的数据
        /// </summary>
        internal virtual void DoRowDblClick(object sender, EventArgs e)
        {
            // Double-clicking a row behaves exactly like the roam button.
            BtnRoamClick(sender, e);
        }

        ///<summary>
        /// 帮助
        ///</summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/序列号余额表");
        }

        ///<summary>
        /// 流转表
        ///</summary>
        internal void BtnRoamClick(object sender, EventArgs e)
        {
            // Returns before the rights request when no row is selected.
            if (Form.grid.SelectedRowData == null) return;
            //查询序列号流转信息权限
            Service.GetDetailRight(2143, (IHashObject data) =>
            {
                // Stops with an error when the returned "Limit" flag is false.
                UIUtils.CheckError(!data.GetValue<bool>("Limit"), "没有使用序列号流转表的权限。");
                QueryFields query;
                IHashObject record = Form.grid.SelectedRowData;
                TBasicParams header = new TBasicParams();
                // The roam query is narrowed only by the serial number. Item and warehouse ids are
                // "00000", and the batch and dates are empty, although the item and warehouse
                // labels still show the row's full names.
                header.PTypeId = "00000";
                header.KTypeId = "00000";
                header.BlockNo = "";
                header.String01 = "1";
                header.Comment = record.GetValue<string>("sn");
                header.BeginDate = "";
                header.EndDate = "";

                SetLabelQuery(header, BasicType.ptype, header.PTypeId,
                              Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname", ""), "存    货");
                SetLabelQuery(header, BasicType.ktype, header.KTypeId,
                              Form.grid.SelectedRowData.GetValue<string>("ktypeid_kfullname", ""), "仓    库");

                // The batch and serial-number fields are added as plain normal fields, after the
                // item and warehouse labels and before the date fields.
                query = new QueryFields();                       
                query.label = "批    号";
                query.text = header.BlockNo;
                query.value = header.BlockNo;
                query.labelQueryType = LabelQueryType.Normal;
                query.baseType = BasicType.normalField;

                header.queryFields.Add(query);
                query = new QueryFields();
                query.label = "序 列 号";
                query.text = header.Comment;
                query.value = header.Comment;
                query.labelQueryType = LabelQueryType.Normal;
                query.baseType = BasicType.normalField;
                header.queryFields.Add(query);

                SetLabelQueryBeginDate(header, header.BeginDate);
                SetLabelQueryEndDate(header, header.EndDate);
                // 设置查询条件
                header.QueryParamStr = CommonFunc.GetQueryCond(header.queryFields);

                IHashObject roamParentData = header.ToHash();
                IHashObject limitData = data.GetValue<IHashObject>("LimitDetail");            
                // The detail-limit string from LimitDetail is passed as powerdetail, defaulting to
                // "" when absent.
                roamParentData["powerdetail"] = limitData.GetValue<string>("detailLimit", "");
                PageManager.ShowPage(string.Format("{0}/StockManage/Report/SerialNumRoam.gaml", "IndustryTrade"), roamParentData);            
            });
        }

        public SerialNumDetailAction(SerialNumDetailForm form) : base(form)
        {
        }

        public SerialNumDetailAction()
        {
        }

        protected override SerialNumDetailForm CreateForm()
        {
            return GamlReader.LoadForm<SerialNumDetailForm>("StockManage/Report/SerialNumDetail.gaml");
        }
    }
}
