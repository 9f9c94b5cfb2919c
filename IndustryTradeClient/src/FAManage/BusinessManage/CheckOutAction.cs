/*
 * Runs the period-end accounting close from its form. The OK handler reads the current period and
 * runs several service-backed guards, each of which reports its Chinese message when its condition
 * is true. It then disables both buttons and hands the period to WriteData. WriteData calls the
 * service's CheckOut and interprets the integer it returns. Every result branch ends in the same
 * callback, which re-enables the buttons and closes the form. A successful close in a period whose
 * last two digits are 12 can also offer to open the year-close page.
 */
using System;
using System.Windows;

using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage;
using IndustryTradeServer.FAManage.Common.Proxy;
using Carpa.Net;
using Galbenia.Windows.Controls;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class CheckOutAction : IndustryTradeClient.FAManage.Common.FAManageAction<CheckOutForm, IndustryTradeServer.FAManage.BusinessManage.Proxy.CheckOutServiceProxy>
    {   
        #region CheckOutAction
        public override void Initialize()
        {
            base.Initialize();
        }
        internal void btnOk_Click(object sender, EventArgs e)
        {
            int period = this.Service.GetPeriod();
            // When the system value "JXCAndCW" is "1", the imported-voucher check is skipped; for
            // any other value IntfIsNeedDo(period) must not report pending inventory vouchers.
            if (this.Service.GetSysValue("JXCAndCW").Equals("1")) { } else UIUtils.CheckError(this.Service.IntfIsNeedDo(period), "还有进销存业务凭证没有被引入，不能做期末结账。");
            // The JZSY check runs only when the NotExpireDate system condition does not hold.
            if (!ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon((int)ClientCommonLibrary.Biaoen.EnumType.GaoSysType.NotExpireDate))
            {
                if (!IsHaveJZSY())
                {
                    return;
                }
            }
            // Blocks the close when the WillCheck condition holds and the inventory-side period
            // "JxcPeriod" has not moved past this one; for example, equal periods trigger the
            // message.
            UIUtils.CheckError(period >= AppUtils.ToInt32(this.Service.GetSysValue("JxcPeriod"))
                && ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon((int)ClientCommonLibrary.Biaoen.EnumType.GaoSysType.WillCheck),
                "必须进销存先结账，才能会计结账。");
            // Both buttons stay disabled while CheckOut runs, so the close cannot be started
            // twice; actionAfterSave re-enables them.
            this.Form.btnOk.IsEnabled = false;
            this.Form.btnCancel.IsEnabled = false;
            this.WriteData(period, () =>
                {
                    this.Form.btnOk.IsEnabled = true;
                    this.Form.btnCancel.IsEnabled = true;

                    this.Form.Close();
                });
        }

        private bool IsHaveJZSY()
        {
            IHashObject retSet = Service.IsHaveJZSY();
            int retValue = retSet.GetValue<int>("RetValue");
            string errorMessage = retSet.GetValue<string>("@ErrorMessage");
            UIUtils.CheckError(retValue < 0, errorMessage);
            return true;
        }
        /// <summary>
        /// Maps CheckOut's result code: -500 and -501 get fixed messages, and any other code goes
        /// to the shared return-message box, with 0 meaning success. actionAfterSave runs in every
        /// branch.
        /// </summary>
        private void WriteData(int period, Action actionAfterSave)
        {
            this.Service.CheckOut(eventObj =>
                {
                    if (eventObj == -500)
                    {
                        MessageBox.Show("已经有被记账的凭证存在，不能进行反结账。" + Environment.NewLine
                                        + "如果需要，请先进行反记账的操作。");
                        actionAfterSave();
                    }
                    else if (eventObj == -501)
                    {
                        MessageBox.Show("生成新的会计年度时，有期间的天数为负，请在会计期间设置中手动增加新年度。");
                        actionAfterSave();
                    }
                    else
                  {
                      // The callback's result is not acted on; the common helper only displays the
                      // message for this code.
                      IndustryTradeClient.FAManage.Common.AccountCommon.GetReturnMessageBox(eventObj, result =>
                      {
                          if (!result)
                          {
                          }
                      });
                      if (eventObj == 0)
                      {
                          MessageBox.Show("会计结账已经完成。", () =>
                          {
                              // Refreshes the main form's period display after the user dismisses
                              // the success message.
                              CommonFunc.RefreshMainFormPeriod();
                              // The year-close prompt needs the operator to hold the "年结存"
                              // function right and the period to end in 12; for example, a period
                              // value of 312 gives 312 % 100 = 12.
                              if (Service.CheckFunction("年结存", GlobalStaticParams.CurrOperatorId))
                              {
                                  if (period % 100 == 12)
                                  {
                                      string[] items = new string[] { " 是 ", " 否 " };
                                      MessageBox.Ask("本年度会计期间已结束，是否立即进行年结存操作？", items, msgRet =>
                                          {
                                              // Index 0 is the first button, " 是 ", which opens
                                              // the YearClose page modally; index 1, " 否 ", does
                                              // nothing.
                                              switch (msgRet)
                                              {
                                                  case 0:
                                                      PageManager.ShowModal(
                                                          string.Format("{0}/SysMaintainManage/BusinessManage/YearClose.gaml", "IndustryTrade"));
                                                      break;
                                                  case 1:
                                                      break;
                                              }
                                          });
                                  }
                              }
                          });
                      }
                      actionAfterSave();
                  }
                });

        }

        #endregion CheckOutAction

        #region CheckOutFormEvent
        #endregion CheckOutFormEvent

        #region Constructor
        public CheckOutAction(CheckOutForm form)
            : base(form)
        {
        }
        public CheckOutAction()
            : base()
        {
        }
        #endregion Constructor

        #region CreateForm
        /// <summary>
        /// The form layout is loaded from its gaml file rather than built in code.
        /// </summary>
        protected override CheckOutForm CreateForm()
        {
            return GamlReader.LoadForm<CheckOutForm>(
                "FAManage/BusinessManage/CheckOut.gaml");
        }        
        #endregion CreateForm
    }
}
