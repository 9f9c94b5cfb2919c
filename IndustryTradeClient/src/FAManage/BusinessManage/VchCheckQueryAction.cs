/*
 * Date-range dialog for voucher checking. The start and end dates open on the system's saved range
 * or, when none is saved, on the current period. OK hands the range and the check box state to the
 * caller through the page parameters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class VchCheckQueryAction : PageAction<VchCheckQueryForm, VchCheckQueryServiceProxy>
    {
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();


            //被审核的凭证的获取时间
            this.Form.dateBegin.Value = string.IsNullOrEmpty(SysDef.BeginDate) ? ServerContext["CurrPeriodToStartDate"] : SysDef.BeginDate;
            //被审核的凭证的获取时间
            this.Form.dateEnd.Value = string.IsNullOrEmpty(SysDef.EndDate) ? ServerContext["CurrPeriodToEndDate"] : SysDef.EndDate;
            // The defaults always hold the current period dates, whatever the initial values were.
            this.Form.dateBegin.DefaultValue = ServerContext["CurrPeriodToStartDate"];
            this.Form.dateEnd.DefaultValue = ServerContext["CurrPeriodToEndDate"];
        }
        #endregion

        internal void btnOk_Click(object sender, EventArgs e)
        {
            // Both dates go out as year-month-day text with dashes; the casts rely on the pickers
            // holding DateTime values.
            PageParams["startDate"] = ((DateTime)Form.dateBegin.Value).ToString("yyyy-MM-dd");
            PageParams["endDate"] = ((DateTime)Form.dateEnd.Value).ToString("yyyy-MM-dd");
            PageParams["isCheck"] = Form.chkCheck.IsChecked;
        }

        #region 构造函数
        public VchCheckQueryAction(VchCheckQueryForm form)
            : base(form)
        {
        }

        public VchCheckQueryAction()
        {
        }
        #endregion
        #region 内部方法
        /// <summary>
        /// 加载页面对象
        /// </summary>
        /// <returns></returns>
        protected override VchCheckQueryForm CreateForm()
        {
            return GamlReader.LoadForm<VchCheckQueryForm>("FAManage/BusinessManage/VchCheckQuery.gaml");
        }

        #endregion
    }

}
