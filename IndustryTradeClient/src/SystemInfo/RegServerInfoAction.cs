/*
 * Loads the service provider's six contact fields into the form's text boxes when the page starts,
 * and sends the edited values back when OK is pressed. Initialize and btnOkClick use the same six
 * keys, so a field added to one must also be added to the other.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SystemInfo.Proxy;

namespace IndustryTradeClient.SystemInfo
{
    /// <summary>
    /// 服务支持：显示并保存服务商的名称、地址、电话、邮箱、联系人和备注（服务器端 ServiceInfo.Ini）
    /// </summary>
    public class RegServerInfoAction : PageAction<RegServerInfoForm, RegServerInfoServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // The callback fills the boxes. A key missing from the returned info shows as an empty
            // string rather than null.
            Service.GetInfoList(info =>
            {
                Form.txtName.Text = info.GetValue<string>("Name", "");
                Form.txtAddress.Text = info.GetValue<string>("Address", "");
                Form.txtPhone.Text = info.GetValue<string>("Phone", "");
                Form.txtEmail.Text = info.GetValue<string>("Email", "");
                Form.txtContact.Text = info.GetValue<string>("Contact", "");
                Form.txtRemark.Text = info.GetValue<string>("Remark", "");
            });
        }

        internal void btnOkClick(object sender, EventArgs e)
        {
            IHashObject param = new HashObject();
            param["Name"] = Form.txtName.Text;
            param["Address"] = Form.txtAddress.Text;
            param["Phone"] = Form.txtPhone.Text;
            param["Email"] = Form.txtEmail.Text;
            param["Contact"] = Form.txtContact.Text;
            param["Remark"] = Form.txtRemark.Text;
            // The form is closed with DoOk from WriteData's callback, not right after the call, so
            // it stays open until the save call answers.
            Service.WriteData(param, () => Form.DoOk());
        }

        internal void btnCancelClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        public RegServerInfoAction(RegServerInfoForm form) : base(form) { }

        public RegServerInfoAction() { }

        protected override RegServerInfoForm CreateForm()
        {
            return GamlReader.LoadForm<RegServerInfoForm>("SystemInfo/RegServerInfo.gaml");
        }
    }
}
