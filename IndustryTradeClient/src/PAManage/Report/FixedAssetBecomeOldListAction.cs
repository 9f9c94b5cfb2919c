/*
 * Drives a fixed-asset report page built on FixedAssetBase, which calls the overrides here. The
 * query condition comes from queryCondition.FixedAssetBecomeOld(). The label shows the stored
 * query parameter string. When printing, the header gets an accounting-period field built from the
 * "SelectIndex" query value.
 */
using System.Windows;
using System.Windows.Controls;

using Carpa.Collections;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using Carpa.Net;

using IndustryTradeClient.PAManage.BusinessManage;
using IndustryTradeClient.PAManage.Report;

using IndustryTradeServer.PAManage.Report;
using IndustryTradeServer.PAManage.Report.Proxy;

using ClientCommonLibrary.Common;

namespace IndustryTradeClient.PAManage.Report
{
    public class FixedAssetBecomeOldListAction : FixedAssetBase<FixedAssetBecomeOldListForm, FixedAssetBecomeOldListServiceProxy>
    {
		public override void Initialize()
        {
            base.Initialize();
        }

        //取得查询条件
        protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.FixedAssetBecomeOld();
        }

        //设置查询条件显示
        protected override void SetQueryLabel()
        {
            // The label text is the query description with four leading spaces.
            this.Form.FindControl<Label>("lbl").Text = "    " + queryParams.GetValue<string>("QueryParamStr");
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // The base call may leave MasterData null, so an empty HashObject is created before
            // entries are added.
            if (e.MasterData == null) e.MasterData = new HashObject();

            MasterFieldData masterFieldData = new MasterFieldData();
            masterFieldData.name = "会计期间";
            // The field name also serves as its data field and as the key in MasterData.
            masterFieldData.dataField = masterFieldData.name;

            // SelectIndex is read as a six-digit year-month number. The first four digits are
            // followed by 年 and the next two by 月. A number with fewer than six digits makes
            // Substring throw ArgumentOutOfRangeException.
            string tempStr = queryParams.GetValue<int>("SelectIndex").ToString();
            masterFieldData.value = tempStr.Substring(0, 4) + "年" + tempStr.Substring(4, 2) + "月";

            e.MasterFields.Add(masterFieldData);
            // The field definition and its value are added together so the header field finds its
            // data under the same key.
            e.MasterData.Add(masterFieldData.name, masterFieldData.value);
        }
		
		public FixedAssetBecomeOldListAction(FixedAssetBecomeOldListForm form) : base(form) { }

        public FixedAssetBecomeOldListAction() { }

        protected override FixedAssetBecomeOldListForm CreateForm()
        {
            return GamlReader.LoadForm<FixedAssetBecomeOldListForm>("PAManage/Report/FixedAssetBecomeOldList.gaml");
        }
    }
}
