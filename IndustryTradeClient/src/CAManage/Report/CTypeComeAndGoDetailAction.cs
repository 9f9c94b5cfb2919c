/*
 * Receivables come-and-go detail report built on the shared detail base. It loads its layout from
 * CTypeComeAndGoDetail.gaml. After the base setup, it relabels the staff, receiving-unit and
 * settlement-unit columns and sets the grid's default columns.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient;
using IndustryTradeServer.CAManage.Report.Proxy;
using ClientCommonLibrary.Bills.Common;

namespace IndustryTradeClient.CAManage.Report
{
	/// <summary>
	/// 应收账款往来明细表
	/// CTypeComeAndGoDetail.gaml
	/// </summary>
	public class CTypeComeAndGoDetailAction : CSComeAndGoDetailBaseAction<CTypeComeAndGoDetailForm, CTypeComeAndGoDetailServiceProxy>
	{
        public override void Initialize()
        {
            // The base setup runs first. The grid's caption replacements are then cleared and
            // three are added, so the etypeid, btypeid and bctypeid columns show 经办人, 收货单位 and
            // 结算单位.
            base.Initialize();

            ((XWGrid)base.Form.grid).ClearReplaceBaseInfoCaption();
            //去除修改对应的caption
            ((XWGrid)base.Form.grid).AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            ((XWGrid)base.Form.grid).AddReplaceBaseInfoCaption("btypeid", "单位", "收货单位");
            ((XWGrid)base.Form.grid).AddReplaceBaseInfoCaption("bctypeid", "单位", "结算单位");
    
            CommonFunc.SetGridDefaultColumns(base.Form.grid, "日期,单据类型,单据编号,摘要,收款日期,制单人,本期增加,本期减少,余额", "bctypeid,btypeid,etypeid", false);
        }

		/// <summary>
		/// 应收账款往来明细表
		/// </summary>
		/// <param name="form"></param>
		public CTypeComeAndGoDetailAction(CTypeComeAndGoDetailForm form)
			: base(form)
		{
		}

        public CTypeComeAndGoDetailAction()
           
        {
        }

        protected override CTypeComeAndGoDetailForm CreateForm()
        {
            return GamlReader.LoadForm<CTypeComeAndGoDetailForm>("CAManage/Report/CTypeComeAndGoDetail.gaml");
        }
	}
}
