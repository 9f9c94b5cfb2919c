/*
 * Saves the tax-rate group chosen for one payroll period and reports the server's outcome. The
 * server returns -2 when that month's wages are already distributed and -1 when the chosen group
 * is missing. Any other value counts as success, and the form closes only after the success
 * message is acknowledged.
 */
using System;
using Galbenia.Windows.Controls;
using IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    public class GZPeriodTaxRateGroupSetEditAction : PageAction<GZPeriodTaxRateGroupSetEditForm, GZPeriodTaxRateGroupSetEditServiceProxy>
    {
        #region 重载函数

        public override void Initialize()
        {
            base.Initialize();
        }

        #endregion

        #region 事件

        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnOKClick(object sender, EventArgs e)
        {
            // The period key is the year times 100 plus the period, so year 1234 and period 7 give
            // 123407. This only stays unambiguous while the period is below 100.
            int rtnVal = Service.SavePeriodTaxRateGroup(AppUtils.ToInt32(Form.txtRec.Value),
                AppUtils.ToInt32(Form.lblYear.Text) * 100 + AppUtils.ToInt32(Form.lblPeriod.Text), AppUtils.ToInt32(Form.ddeGroup.Value));
            if (rtnVal == -2)
                MessageBox.Show("当月工资已经分配，不能修改。");
            else if(rtnVal == -1)
                MessageBox.Show("保存失败，【" + Form.ddeGroup.Text + "】不存在或已被删除。");
            else
            {
                // DoOk runs inside the message callback, so the edit form closes only after the
                // user dismisses the success message.
                MessageBox.Show("保存成功。", () =>
                {
                    this.Form.DoOk();
                });
            }
        }

        #endregion

        public GZPeriodTaxRateGroupSetEditAction(GZPeriodTaxRateGroupSetEditForm form)
            : base(form)
        {
        }

        public GZPeriodTaxRateGroupSetEditAction()
        {
        }

        protected override GZPeriodTaxRateGroupSetEditForm CreateForm()
        {
            return GamlReader.LoadForm<GZPeriodTaxRateGroupSetEditForm>("WAManage/BusinessManage/Setting/GZPeriodTaxRateGroupSetEdit.gaml");
        }
    }
}
