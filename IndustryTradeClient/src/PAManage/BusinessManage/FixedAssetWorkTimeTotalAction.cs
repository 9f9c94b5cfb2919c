/*
 * Report page built on FixedAssetBase. It supplies the workload-total query condition and writes a
 * caption built from the stored query parameters. The caption lists the start and end periods when
 * the query fields contain them, then the asset category.
 */
using System;
using System.Windows;
using System.Collections.Generic;

using Carpa;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeServer.PAManage.BusinessManage;
using IndustryTradeServer.PAManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.PAManage.BusinessManage
{
	public class FixedAssetWorkTimeTotalAction:FixedAssetBase<FixedAssetWorkTimeTotalForm,FixedAssetWorkTimeTotalServiceProxy>
	{
		public FixedAssetWorkTimeTotalAction(FixedAssetWorkTimeTotalForm form):base(form)
		{
		}
		
		public FixedAssetWorkTimeTotalAction()
		{
		}

		protected override FixedAssetWorkTimeTotalForm CreateForm()
		{
			return GamlReader.LoadForm<FixedAssetWorkTimeTotalForm>("PAManage/BusinessManage/FixedAssetWorkTimeTotal.gaml");
		}
		
		public override void Initialize()
		{
			base.Initialize();
		}

        protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.FixedWorkTimeTotal();
        }

        /// <summary>
        /// Builds the caption from queryParams, which must already hold a "queryFields" list.
        /// </summary>
        protected override void SetQueryLabel()
        {
            string lbl = "";
            List<QueryFields> fields = this.queryParams.GetValue<List<QueryFields>>("queryFields");
            for (int i = 0; i < fields.Count; ++i)
            {
                // Labels are compared with spaces removed, so a spaced label still matches.
                if (fields[i].label.Replace(" ", "") == "开始会计期间")
                {
                    // Each period index is converted to a caption, and each segment ends in four
                    // spaces.
                    lbl += "开始期间:" + CommonFunc.GetSimplePeriodCaption(this.queryParams.GetValue<int>("SelectIndex").ToString()) + "    ";
                    continue;
                }
                else if (fields[i].label.Replace(" ", "") == "结束会计期间")
                {
                    lbl += "结束期间:" + CommonFunc.GetSimplePeriodCaption(this.queryParams.GetValue<int>("SelectIndex1").ToString()) + "    ";
                }
            }

            // An LMode of 0 shows the "全部" category. Any other value is looked up through the
            // service.
            if (this.queryParams.GetValue<int>("LMode") == 0)
            {
                lbl += "资产类别: 全部";
            }
            else
            {
                lbl += "资产类别: " + Service.GetFixedAssetType(this.queryParams.GetValue<int>("LMode"));
            }
            // The caption is written to the control named "lbl".
            Form.FindControl<Label>("lbl").Text =lbl;
        }
	}
}
