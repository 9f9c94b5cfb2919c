/*
 * Edits one trading unit's opening receivable/payable amounts in a dialog and saves them through
 * the service. The OK handler stops if the opening data is already closed and builds the save
 * parameters from PageParams and the four amount boxes. It then confirms the unit still exists and
 * compares the server's stored balance with the entered total. When they differ, the user must
 * confirm that a balancing bill will be generated; when they match, the save goes ahead directly.
 * After a successful ModifyArAp the new amounts are written back into PageParams and the dialog
 * closes with DoOk.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using GrWei = Grasp.IndustryTrade.Controls;
using Carpa.Collections;
using Carpa.Net;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;

using ClientCommonLibrary.Common;
using IndustryTradeServer.CAManage.IniData;
using IndustryTradeServer.CAManage.IniData.Proxy;

using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.CAManage.IniData
{
    public class iniArApEditAction : PageAction<iniArApEditForm, iniArApEditServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void BtnOKClick(object sender, EventArgs e)
        {
            // Checked first, so a closed opening period stops the edit before any parameters are
            // built or other service calls are made.
            UIUtils.CheckError(Service.CheckIniOver(), "期初数据已结账，不能修改。");
            var param = PageParams;
            // typeid and cmode come from the page parameters, while the four amounts are sent as
            // the raw text of the edit boxes.
            param["typeid"] = PageParams.GetValue<string>("typeid");
            param["cmode"] = PageParams.GetValue<string>("cmode");
            param["total"] = Form.edtTotal.Text;
            param["pretotal"] = Form.edtPreTotal.Text;
            param["weiwaitotal"] = Form.edtWeiWaiTotal.Text;
            param["weiwaipretotal"] = Form.edtWeiWaiPreTotal.Text;
            //返回这个往来单位是否存在
            UIUtils.CheckError(!Service.CheckBtypeExist(PageParams.GetValue<string>("typeid")),
                "修改失败，您所选的往来单位可能已经被删除或分类。");
            // The unit's stored balance is fetched as a string.
            var sBalTotal = Service.GetBtypeARAPTotal00(PageParams.GetValue<string>("typeid"));
            // Both the stored balance and the entered total go through Func.StringToDouble with
            // argument 2. They are then compared with exact double equality, so any difference
            // left after conversion triggers the confirmation.
            var fBalTotal = Func.StringToDouble(sBalTotal, 2);
            if (!fBalTotal.Equals(Func.StringToDouble(Form.edtTotal.Text, 2)))
            {
                string msg = "期初往来余额与明细不等，系统将自动以余额为依据根据差额生成余额单据。";

                // Cancelling returns without saving and leaves the dialog open for further edits.
                MessageCommonBox.ConfirmOKCancel(msg, result =>
                                                          {
                                                              if (result)
                                                                  Service.ModifyArAp(param,
                                                                                     ret =>
                                                                                     {
                                                                                         // CheckError is called with !ret as its failure
                                                                                         // condition before the entered amounts are written
                                                                                         // back.
                                                                                         UIUtils.CheckError(!ret, "修改失败。");
                                                                                         // The amounts are written back into PageParams
                                                                                         // before DoOk, so whoever opened the dialog can read
                                                                                         // the new values. The same steps are repeated in the
                                                                                         // no-difference branch below, so any change must be
                                                                                         // made in both places.
                                                                                         PageParams["total"] =
                                                                                             Form.edtTotal.Text;
                                                                                         PageParams["pretotal"] =
                                                                                             Form.edtPreTotal.Text;
                                                                                         PageParams["weiwaitotal"] =
                                                                                             Form.edtWeiWaiTotal.Text;
                                                                                         PageParams["weiwaipretotal"] =
                                                                                             Form.edtWeiWaiPreTotal.Text;
                                                                                         Form.DoOk();
                                                                                     });
                                                              else
                                                                  return;
                                                          });
            }
            else
                Service.ModifyArAp(param, ret =>
                                               {
                                                   UIUtils.CheckError(!ret, "修改失败。");
                                                   PageParams["total"] = Form.edtTotal.Text;
                                                   PageParams["pretotal"] = Form.edtPreTotal.Text;
                                                   PageParams["weiwaitotal"] = Form.edtWeiWaiTotal.Text;
                                                   PageParams["weiwaipretotal"] = Form.edtWeiWaiPreTotal.Text;
                                                   Form.DoOk();
                                               });
        }

        public iniArApEditAction(iniArApEditForm form) : base(form) { }
        public iniArApEditAction() { }

        protected override iniArApEditForm CreateForm()
        {
            return GamlReader.LoadForm<iniArApEditForm>("CAManage/IniData/iniArApEdit.gaml");
        }
    }
}
