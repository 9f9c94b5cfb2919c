/*
 * Shows the About box. IniData fills the product name and build text from VersionSystem, fixed
 * contact lines, and registration details from the service's dog info hash, all before
 * base.Initialize. The two VersionSystem.OnlineVerify branches show the same fields but differ in
 * the card line and the key used for the registration date. OK closes the form, and the two link
 * handlers open the product and company sites in the browser.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SystemInfo.Proxy;

namespace IndustryTradeClient.SystemInfo
{
    /// <summary>
    /// 关于
    /// </summary>
    public class AboutAction : PageAction<AboutForm, AboutServiceProxy>
    {
        public override void Initialize()
        {
            IniData();
            base.Initialize();
        }

        private void IniData()
        {
            this.Form.ProductName.Text = VersionSystem.AppName + VersionSystem.DemoVersion;
            // The build line is BuildString, a dot, then PubVersionDetail.
            this.Form.Build.Text = VersionSystem.BuildString + "." + VersionSystem.PubVersionDetail;
            this.Form.Email.Text = "Email：support@vendor.example";
            this.Form.Commpany.Text = "示例软件股份有限公司";
            this.Form.Area.Text = "地址：示例市示例区示例路1号";
            this.Form.ProductUrl.Text = "官方网站：http://www.product.example";
            this.Form.CompanyUrl.Text = "公司网址：http://www.vendor.example";
            // GetDogInfo returns its hash directly. A usercount of 0 or below shows as an empty
            // string: 0 gives "用户数：" with nothing after it, while 25 gives "用户数：25".
            var dog = Service.GetDogInfo();
            var usercount = dog.GetValue<int>("usercount");
            var userCountStr = usercount <= 0 ? "" : usercount.ToString();
            if (VersionSystem.OnlineVerify)
            {
                var dogno = dog.GetValue<string>("dogno");
                this.Form.RegCompanyName.Text = "公司名称：" + dog.GetValue<string>("companyname");
                this.Form.RegArea.Text = "地区：" + dog.GetValue<string>("area");
                this.Form.RegDogNo.Text = "加密狗号：" + dog.GetValue<string>("dogno");
                this.Form.RegUserCount.Text = "用户数：" + userCountStr;
                // With online verification, a dogno exactly 12 characters long shows verificacode;
                // any other length shows cardno. dogno must be non-null here because its Length is
                // read.
                if (dogno.Length == 12)
                    this.Form.RegCardNo.Text = "验证码：" + dog.GetValue<string>("verificacode");
                else
                    this.Form.RegCardNo.Text = "正版用户卡号：" + dog.GetValue<string>("cardno");
                this.Form.RegFirstDate.Text = "首次使用日期：" + dog.GetValue<string>("firstdate");
                // The online branch reads registerdate, while the offline branch below reads
                // regdate.
                this.Form.RegDate.Text = "注册日期：" + dog.GetValue<string>("registerdate");
                this.Form.RegCertCode.Text = "证书号：" + dog.GetValue<string>("certcode");
                this.Form.RegSafeCode.Text = "安全码：" + dog.GetValue<string>("safecode");
            }
            else
            {
                this.Form.RegCompanyName.Text = "公司名称：" + dog.GetValue<string>("companyname");
                this.Form.RegArea.Text = "地区：" + dog.GetValue<string>("area");
                this.Form.RegDogNo.Text = "加密狗号：" + dog.GetValue<string>("dogno");
                this.Form.RegUserCount.Text = "用户数：" + userCountStr;
                // Offline, the card number line always shows cardno whatever the dogno length.
                this.Form.RegCardNo.Text = "正版用户卡号：" + dog.GetValue<string>("cardno");
                this.Form.RegFirstDate.Text = "首次使用日期：" + dog.GetValue<string>("firstdate");
                this.Form.RegDate.Text = "注册日期：" + dog.GetValue<string>("regdate");
                this.Form.RegCertCode.Text = "证书号：" + dog.GetValue<string>("certcode");
                this.Form.RegSafeCode.Text = "安全码：" + dog.GetValue<string>("safecode");
            }
        }

        internal void DobtnOKClick(object sender, System.EventArgs e)
        {
            this.Form.Close();
        }

        internal void DoProductUrlClick(object sender, System.EventArgs e)
        {
            // The product link passes two extra empty arguments, while the company link uses the
            // single-argument call.
            Carpa.Common.BrowserUtils.Navigate("http://www.product.example", "", "");
        }

        internal void DoCompanyUrlClick(object sender, System.EventArgs e)
        {
            Carpa.Common.BrowserUtils.Navigate("http://www.vendor.example");
        }

        public AboutAction(AboutForm form)
            : base(form)
        {
        }
        public AboutAction()
            : base()
        {
        }

        protected override AboutForm CreateForm()
        {
            return GamlReader.LoadForm<AboutForm>("SystemInfo/About.gaml");
        }
    }
}
