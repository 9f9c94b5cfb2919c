/*
 * Runs the dialog that reverses this period's fixed-asset depreciation. After the user confirms,
 * it calls Service.DeDepreciation, shows the message matching the returned code and closes the
 * form with DoOk whatever the outcome. Cancel closes the form through DoCancel without calling the
 * service.
 */
namespace IndustryTradeClient.PAManage.BusinessManage
{
    using IndustryTradeServer.PAManage.BusinessManage.Proxy;
    using System;
    using Carpa.Net;
    using ClientCommonLibrary.Common;
    using CommonClient.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Gaml;


    public class FixedAssetDeDepreciationAction : FixedAssetBase<FixedAssetDeDepreciationForm, FixedAssetDeDepreciationServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();             
        }

        internal void btnDoOk(object sender, EventArgs e)
        {
            MessageBox.ConfirmOk("是否确定对本期的固定资产进行反计提折旧？", () =>
            {
                // The call returns its code directly. 0 means success; -1 to -5 and -101 each name
                // a reason the reversal was refused; any other value gets the general failure
                // message.
                int result = Service.DeDepreciation();
                switch (result)
                {
                    case 0:
                        MessageBox.Show("本期已经成功地进行了反计提折旧。");
                        break;
                    case -1:
                        MessageBox.Show("本期还未作计提折旧或已经审核记账，不能进行反计提折旧。");
                        break;

                    case -2:
                        MessageBox.Show("计提折旧凭证已审核或过账，不能反计提折旧。");
                        break;
                    case -3:
                        MessageBox.Show("有固定资产减少，不能反计提折旧。");
                        break;
                    case -4:
                        MessageBox.Show("有固定资产变更或减值，不能反计提折旧。");
                        break;
                    case -5:
                        MessageBox.Show("计提折旧凭证已经出纳签字，不能反计提折旧。");
                        break;
                    case -101:
                        MessageBox.Show("计提折旧凭证已审核，不能反计提折旧。");
                        break;
                    default:
                        MessageBox.Show("数据操作不成功，请查证后再试。");
                        break;
                }
                // Reached for every result code, so the form closes through DoOk even when the
                // reversal was refused.
                Form.DoOk();                
            });
        }

        internal void btnDoCancel(object sender, EventArgs e)
        {
            // Closes the dialog without calling the service.
            Form.DoCancel();
        }

        public FixedAssetDeDepreciationAction(FixedAssetDeDepreciationForm form)
            : base(form)
        {
        }

        public FixedAssetDeDepreciationAction()
        {
        }

        protected override FixedAssetDeDepreciationForm CreateForm()
        {
            return GamlReader.LoadForm<FixedAssetDeDepreciationForm>("PAManage/BusinessManage/FixedAssetDeDepreciation.gaml");
        }
    }
}
