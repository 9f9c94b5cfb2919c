/*
 * Drives an online registration form: it fills the form from a server-provided record, checks and
 * collects the user's input, and submits it through the service proxy. Initialize loads the
 * province list and the province-to-city table before IniData applies the record, which sets field
 * values and decides which buttons and panel are usable from the record's result code. Province
 * changes repopulate the city list from that table. Applying or re-applying both go through
 * GetInputInfo and DoSubmit, with the isUpdate flag telling the service which kind of submission
 * it is. Binding a dog or reloading fetches the record again and re-runs IniData.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using CommonClient.OnlineVerify;
using CommonServer.OnlineVerify.Proxy;
using ClientCommonLibrary.Common;
using Carpa.Net;
using Galbenia.Windows;
using Carpa.Collections;
using MessageBox = Galbenia.Windows.Common.MessageBox;


namespace CommonClient.OnlineVerify
{
    public partial class OnlineRegAction : PageAction<OnlineRegForm, OnlineRegServiceProxy>
	{
        /// <summary>
        /// Values are cast straight from the integer "result" in the record, so member order fixes
        /// the mapping: NetworkError is 0, NotFound is 6, Registed is 8 and UnRegTrialing is 12.
        /// Reordering members would change how every record is read.
        /// </summary>
        enum VerifyResult
        {
            NetworkError,
            HardwareError,
            TemporaryRegisted,
            TemporaryExpired,
            TokenCheckFaield,
            ParamError,
            NotFound,
            Auditing,
	        Registed,
            Expired,
            DuplicateAccess,
            vrTrialExpired,
            UnRegTrialing 
        }

        /// <summary>
        /// Becomes true only once the user confirms a re-registration; DoSubmit passes it to the
        /// service and uses it to pick the success message.
        /// </summary>
        bool isUpdate = false;
        /// <summary>
        /// Maps each province name to a comma-separated list of its cities, filled by IniCity and
        /// read by DoAreaChange.
        /// </summary>
        Carpa.Collections.HashObject szCity ;
        /// <summary>
        /// Result code of the last record loaded by IniData, kept so the button rules can be
        /// evaluated against it.
        /// </summary>
        VerifyResult regResult;


        public OnlineRegAction(OnlineRegForm form) : base(form) { }

        public OnlineRegAction() { }


        protected override OnlineRegForm CreateForm()
        {
            return GamlReader.LoadForm<OnlineRegForm>("OnlineVerify/OnlineReg.gaml");
        }

        /// <summary>
        /// IniArea and IniCity run before IniData so that the province items exist when the
        /// record's province and district are applied. The dog number and verification code are
        /// read-only here; they are only changed through the binding dialog or a reloaded record.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            IniArea();

            IniCity();

            IniData(ServerContext["FormData"] as IHashObject);
            Form.edtDogNo.IsEnabled = false;
            Form.edtVerificaCode.IsEnabled = false;
        }

        /// <summary>
        /// Sets the message colour and button and panel state from the result code first, then
        /// copies every field from the record into the form. It is used on start-up, after binding
        /// a dog and on reload.
        /// </summary>
        private void IniData(IHashObject data)
        {
            regResult = (VerifyResult)data.GetValue<int>("result");
            // Network, hardware, token, parameter and duplicate-access failures lock the form and
            // show the message in red.
            if (regResult == VerifyResult.NetworkError || regResult == VerifyResult.HardwareError || regResult == VerifyResult.TokenCheckFaield || regResult == VerifyResult.ParamError || regResult == VerifyResult.DuplicateAccess)
            {
                Form.lblMessage.TextColor = "Red";
                Form.btnApply.IsEnabled = false;
                Form.btnReApply.IsEnabled = false;
                Form.pnlInfo.IsEnabled = false;
            }
            else if (regResult == VerifyResult.TemporaryRegisted || regResult == VerifyResult.TemporaryExpired)
            {
                Form.lblMessage.TextColor = "Blue";
                Form.btnApply.IsEnabled = false;
                Form.btnReApply.IsEnabled = false;
                Form.pnlInfo.IsEnabled = false;
            }
            else
            {
                if (regResult == VerifyResult.Registed)
                    Form.lblMessage.TextColor = "Green";

                // Apply is enabled when the result is NotFound, when it is vrTrialExpired and the
                // company field is empty, or when it is UnRegTrialing. The company test reads the
                // field as it stands before the assignments below refill it. Example: result 8
                // (Registed) leaves Apply disabled, so ReApply is enabled and the panel is locked.
                Form.btnApply.IsEnabled = !(regResult != VerifyResult.NotFound && (regResult != VerifyResult.vrTrialExpired || !string.IsNullOrEmpty(Form.edtCompany.Text.Trim()))) || regResult == VerifyResult.UnRegTrialing;
                // Exactly one of the two buttons is usable, and the input panel follows Apply.
                Form.btnReApply.IsEnabled = !Form.btnApply.IsEnabled;
                Form.pnlInfo.IsEnabled = Form.btnApply.IsEnabled;
            }

            Form.edtDogNo.Text = data.GetValue<string>("dogno");
            Form.edtVerificaCode.Text = data.GetValue<string>("verificacode");
            Form.edtAgentCode.Text = data.GetValue<string>("agentcode");
            Form.edtAgentSalesMan.Text = data.GetValue<string>("agentsalesman");
            Form.edtCompany.Text = data.GetValue<string>("company");

            // Province and city get both Value and Text so the drop-downs show the stored names
            // even before the city list is filled.
            Form.ddIndustry.Value = data.GetValue<string>("industryid");
            Form.edtProvince.Value = data.GetValue<string>("province");
            Form.edtCity.Value = data.GetValue<string>("district");
            Form.edtProvince.Text = data.GetValue<string>("province");
            Form.edtCity.Text = data.GetValue<string>("district");

            Form.edtAddress.Text = data.GetValue<string>("address");
            Form.edtPostCode.Text = data.GetValue<string>("postcode");
            Form.edtContact.Text = data.GetValue<string>("contact");
            Form.edtEMail.Text = data.GetValue<string>("email");
            Form.edtCellPhone.Value = data.GetValue<string>("cellphone");
            Form.edtTelephone.Text = data.GetValue<string>("telephone");
            Form.edtTelephone2.Text = data.GetValue<string>("telephone2");
            Form.edtTelephone3.Text = data.GetValue<string>("telephone3");
            Form.edtHomeTel.Text = data.GetValue<string>("hometel");

            Form.lblMessage.Text = data.GetValue<string>("message");

            // Stored codes start at 1, so radio button n is checked when the code is n + 1. A code
            // outside 1 to 6, such as 0, leaves all of them unchecked.
            int custresource = data.GetValue<int>("custresource");
            Form.rbCustResource0.IsChecked = custresource == 1;
            Form.rbCustResource1.IsChecked = custresource == 2;
            Form.rbCustResource2.IsChecked = custresource == 3;
            Form.rbCustResource3.IsChecked = custresource == 4;
            Form.rbCustResource4.IsChecked = custresource == 5;
            Form.rbCustResource5.IsChecked = custresource == 6;

            // This flag is 0 or 1 and maps directly onto the two radio buttons, as does
            // isexistbranchs below.
            int iswww = data.GetValue<int>("iswww");
            Form.rbWebSite0.IsChecked = iswww == 0;
            Form.rbWebSite1.IsChecked = iswww == 1;
                    
            int computerscount = data.GetValue<int>("computerscount");
            Form.rbComputerCount0.IsChecked = computerscount == 1;
            Form.rbComputerCount1.IsChecked = computerscount == 2;
            Form.rbComputerCount2.IsChecked = computerscount == 3;
            Form.rbComputerCount3.IsChecked = computerscount == 4;
            Form.rbComputerCount4.IsChecked = computerscount == 5;

            int linkmanposition = data.GetValue<int>("linkmanposition");
            Form.rbLinkManPosition0.IsChecked = linkmanposition == 1;
            Form.rbLinkManPosition1.IsChecked = linkmanposition == 2;
            Form.rbLinkManPosition2.IsChecked = linkmanposition == 3;
            Form.rbLinkManPosition3.IsChecked = linkmanposition == 4;
            Form.rbLinkManPosition4.IsChecked = linkmanposition == 5;

            int isexistbranchs = data.GetValue<int>("isexistbranchs");
            Form.rbAffiliates0.IsChecked = isexistbranchs == 0;
            Form.rbAffiliates1.IsChecked = isexistbranchs == 1;
        }


        private void IniArea()
        {    
            // The order here is the order of the province drop-down. Each name is also looked up
            // in szCity by DoAreaChange, so every entry needs a matching key there.
            string szArea = "四川,重庆,广东,广西,海南,福建,湖北,辽宁,吉林,黑龙江,北京,天津,河北,内蒙古,山东,江苏,浙江,上海,安徽,江西,河南,湖南,云南,贵州,青海,西藏,新疆,陕西,甘肃,宁夏,山西,香港,澳门,台湾,其它地区";
            string[] szAreas = szArea.Split(',');
            foreach (string area in szAreas)
                Form.edtProvince.Items.Add(new ListItem() { Text = area });
        }

        /// <summary>
        /// Builds a fresh table on each call. Keys must equal the province texts exactly, because
        /// DoAreaChange looks them up by the drop-down's text.
        /// </summary>
        private void IniCity()
        {         
            szCity = new Carpa.Collections.HashObject();

            szCity["四川"] = "巴中,成都,达州,德阳,甘孜藏族自治州,广安,广元,简阳,凉山彝族自治州,乐山,泸州,眉山,绵阳,南充,内江,攀枝花,遂宁,雅安,宜宾,资阳,自贡,资中";
            szCity["重庆"] = "重庆";
            szCity["广东"] = "潮州,东莞,佛山,广州,河源,惠州,江门,揭阳,茂名,梅州,清远,汕头,汕尾,韶关,深圳,阳江,云浮,湛江,肇庆,中山,珠海";
            szCity["广西"] = "百色,北海,崇左,东兴,防城港,桂林,贵港,河池,贺州,来宾,柳州,南宁,钦州,梧州,玉林";
            szCity["海南"] = "白沙黎族自治县,保亭黎族苗族自治县,昌江黎族自治县,澄迈县,儋州,定安县,东方,海口,乐东黎族自治县,临高县,陵水黎族自治县,琼海,琼中黎族苗族自治县,三亚,屯昌县,万宁,文昌,五指山";
            szCity["福建"] = "福州,龙岩,南平,宁德,莆田,泉州,三明,厦门,云霄,漳州";
            szCity["湖北"] = "鄂州,恩施土家族苗族自治州,黄冈,黄石,荆门,荆州,潜江,神农架林区,十堰,随州,天门,武汉,仙桃,咸宁,襄樊,孝感,宜昌";
            szCity["辽宁"] = "鞍山,本溪,朝阳,大连,丹东,抚顺,阜新,葫芦岛,锦州,辽阳,盘锦,沈阳,铁岭,营口";
            szCity["吉林"] = "白城,白山,长春,吉林,辽源,四平,松原,通化,延边朝鲜族自治州";
            szCity["黑龙江"] = "大庆,大兴安岭,哈尔滨,鹤岗,黑河,鸡西,佳木斯,牡丹江,七台河,齐齐哈尔,双鸭山,绥化,伊春";
            szCity["北京"] = "北京";
            szCity["天津"] = "天津";
            szCity["河北"] = "保定,沧州,承德,邯郸,衡水,廊坊,秦皇岛,石家庄,唐山,邢台,张家口";
            szCity["内蒙古"] = "阿拉善盟,巴彦淖尔盟,包头,赤峰,鄂尔多斯,呼和浩特,呼伦贝尔,通辽,乌海,乌兰察布盟,锡林郭勒盟,兴安盟";
            szCity["山东"] = "滨州,德州,东营,菏泽,济南,济宁,莱芜,聊城,临沂,青岛,日照,泰安,威海,潍坊,烟台,枣庄,淄博";
            szCity["江苏"] = "常州,淮安,连云港,南京,南通,苏州,宿迁,泰州,无锡,徐州,盐城,扬州,镇江";
            szCity["浙江"] = "杭州,湖州,嘉兴,金华,丽水,宁波,衢州,绍兴,台州,温州,舟山";
            szCity["上海"] = "上海";
            szCity["安徽"] = "安庆,蚌埠,亳州,巢湖,池州,滁州,阜阳,合肥,淮北,淮南,黄山,六安,马鞍山,宿州,铜陵,芜湖,宣城";
            szCity["江西"] = "抚州,赣州,吉安,景德镇,九江,南昌,萍乡,上饶,新余,宜春,鹰潭";
            szCity["河南"] = "安阳,鹤壁,济源,焦作,开封,洛阳,漯河,南阳,平顶山,濮阳,三门峡,商丘,新乡,信阳,许昌,郑州,周口,驻马店";
            szCity["湖南"] = "常德,长沙,郴州,衡阳,怀化,娄底,邵阳,湘潭,湘西土家族苗族自治州,益阳,永州,岳阳,张家界,株洲";
            szCity["云南"] = "保山,楚雄彝族自治州,大理,大理白族自治州,德宏傣族景颇族自治州,迪庆藏族自治州,红河哈尼族彝族自治州,昆明,丽江,临沧,怒江傈僳族自治州,普洱,曲靖,昭通,文山壮族苗族自治州,西双版纳傣族自治州,玉溪";
            szCity["贵州"] = "安顺,毕节,贵阳,六盘水,黔东南苗族侗族自治州,黔南布依族苗族自治州,黔西南布依族苗族自治州,铜仁,遵义";
            szCity["青海"] = "果洛藏族自治州,海北藏族自治州,海东,海南藏族自治州,海西蒙古族藏族自治州,黄南藏族自治州,西宁,玉树藏族自治州";
            szCity["西藏"] = "阿里,昌都,拉萨,林芝,那曲,日喀则,山南";
            szCity["新疆"] = "阿克苏,阿拉尔,巴音郭楞蒙古自治州,博尔塔拉蒙古自治州,昌吉回族自治州,哈密,和田,喀什,克拉玛依,克孜勒苏柯尔克孜自治州,石河子,图木舒克,吐鲁番,乌鲁木齐,五家渠,伊犁哈萨克自治州";
            szCity["陕西"] = "安康,宝鸡,汉中,商洛,铜川,渭南,西安,咸阳,延安,榆林";
            szCity["甘肃"] = "白银,定西,甘南藏族自治州,嘉峪关,金昌,酒泉,临夏回族自治州,陇南,兰州,平凉,庆阳,天水,武威,张掖";
            szCity["宁夏"] = "固原,石嘴山,吴忠,银川";
            szCity["山西"] = "长治,大同,晋城,晋中,临汾,吕梁,朔州,太原,忻州,阳泉,运城";
            szCity["香港"] = "香港";
            szCity["澳门"] = "澳门";
            szCity["台湾"] = "台湾";
            szCity["其它地区"] = "其它地区";
        }

        /// <summary>
        /// Validates the form and builds the record to submit. Each CheckError pairs a failing
        /// condition with its message, and the record is built only after the text and selection
        /// checks.
        /// </summary>
        private IHashObject GetInputInfo()
        {
            string dogNo = Form.edtDogNo.Text.Trim();
            UIUtils.CheckError(string.IsNullOrEmpty(dogNo), "请先绑定加密狗。");
            // A bound dog number must be exactly 12 characters after trimming.
            UIUtils.CheckError(dogNo.Length != 12, "加密狗不正确，请绑定正确的加密狗。");

            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtVerificaCode.Text.Trim()), "验证码不能为空，请先绑定加密狗。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAgentCode.Text.Trim()), "请录入代理商编码。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAgentSalesMan.Text.Trim()), "请录入代理商销售人员。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtCompany.Text.Trim()), "请录入公司名称。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAddress.Text.Trim()), "请录入详细地址。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtPostCode.Text.Trim()), "请录入邮政编码。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtContact.Text.Trim()), "请录入联系人。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtTelephone.Text.Trim()), "请录入固定电话。");
            UIUtils.CheckError(Form.edtProvince.SelectedIndex < 0, "请选择省份。");
            // The city is required only while the city box is enabled, which DoAreaChange
            // controls.
            UIUtils.CheckError(Form.edtCity.IsEnabled && (Form.edtCity.SelectedIndex < 0), "请选择市县。");

            // See checkEMail for the accepted shape. The cell phone check below tests only for 11
            // characters after trimming.
            UIUtils.CheckError(!checkEMail(Form.edtEMail.Text.Trim()), "请输入正确的E-Mail。");
            UIUtils.CheckError(Form.edtCellPhone.Text.Trim().Length != 11, "请输入正确的手机号码。");
            UIUtils.CheckError(Form.ddIndustry.SelectedIndex < 0, "请选择所属行业。");

            IHashObject data = new Carpa.Collections.HashObject();
            // The values stored are the raw Text, not the trimmed strings used in the checks
            // above.
            data["dogno"] = Form.edtDogNo.Text;
            data["verificacode"] = Form.edtVerificaCode.Text;
            data["agentcode"] = Form.edtAgentCode.Text;
            data["agentsalesman"] = Form.edtAgentSalesMan.Text;
            data["company"] = Form.edtCompany.Text;

            data["industryid"] = Form.ddIndustry.Value;
            data["industryname"] = Form.ddIndustry.Text;

            data["province"] = Form.edtProvince.Text;
            data["district"] = Form.edtCity.Text;
            data["address"] = Form.edtAddress.Text;
            data["postcode"] = Form.edtPostCode.Text;
            data["contact"] = Form.edtContact.Text;
            
            data["email"] = Form.edtEMail.Text;
            data["cellphone"] = Form.edtCellPhone.Text;
            data["telephone"] = Form.edtTelephone.Text;
            data["tel2"] = Form.edtTelephone2.Text;
            data["tel3"] = Form.edtTelephone3.Text;
            data["homtel"] = Form.edtHomeTel.Text;
            data["registertype"] = "买断";
           
            // Each group starts at -1 and each checked button overwrites it, so -1 means none is
            // checked. If several were checked, the last one in this sequence would win. Example:
            // only rbCustResource3 checked gives 4.
            int custresource = -1;
            custresource = Form.rbCustResource0.IsChecked == true ? 1 : custresource;            
            custresource = Form.rbCustResource1.IsChecked == true ? 2 : custresource;           
            custresource = Form.rbCustResource2.IsChecked == true ? 3 : custresource;          
            custresource = Form.rbCustResource3.IsChecked == true ? 4 : custresource;         
            custresource = Form.rbCustResource4.IsChecked == true ? 5 : custresource;         
            custresource = Form.rbCustResource5.IsChecked == true ? 6 : custresource;

            UIUtils.CheckError(custresource == -1, "请选择您如何知道管家婆软件。");
            data["custresource"] = custresource;

            int iswww = -1;
            iswww = Form.rbWebSite0.IsChecked == true ? 0 : iswww;
            iswww = Form.rbWebSite1.IsChecked == true ? 1 : iswww;
            UIUtils.CheckError(iswww == -1, "请选择贵公司有无网站。");
            data["iswww"] = iswww;

            int computerscount = -1;
            computerscount = Form.rbComputerCount0.IsChecked == true ? 1 : computerscount;
            computerscount = Form.rbComputerCount1.IsChecked == true ? 2 : computerscount;
            computerscount = Form.rbComputerCount2.IsChecked == true ? 3 : computerscount;
            computerscount = Form.rbComputerCount3.IsChecked == true ? 4 : computerscount;
            computerscount = Form.rbComputerCount4.IsChecked == true ? 5 : computerscount;
            UIUtils.CheckError(computerscount == -1, "请选择贵公司拥有电脑数量。");
            data["computerscount"] = computerscount;

            int linkmanposition = -1;
            linkmanposition = Form.rbLinkManPosition0.IsChecked == true ? 1 : linkmanposition;
            linkmanposition = Form.rbLinkManPosition1.IsChecked == true ? 2 : linkmanposition;
            linkmanposition = Form.rbLinkManPosition2.IsChecked == true ? 3 : linkmanposition;
            linkmanposition = Form.rbLinkManPosition3.IsChecked == true ? 4 : linkmanposition;
            linkmanposition = Form.rbLinkManPosition4.IsChecked == true ? 5 : linkmanposition;
            UIUtils.CheckError(linkmanposition == -1, "请选择公司联系人职位。"); 
            data["linkmanposition"] = linkmanposition;

            int isexistbranchs = -1;
            isexistbranchs = Form.rbAffiliates0.IsChecked == true ? 0 : isexistbranchs;
            isexistbranchs = Form.rbAffiliates1.IsChecked == true ? 1 : isexistbranchs;
            UIUtils.CheckError(isexistbranchs == -1, "请选择贵公司是否存在分支机构。");
            data["isexistbranchs"] = isexistbranchs;

            // Fixed values sent with every submission, independent of the form.
            data["agent"] = "";
            data["usercard"] = "";
            data["usercount"] = 3;

            return data;
        }

        private bool checkEMail(string eMail)
        {
            if (string.IsNullOrEmpty(eMail)) return false;
            int index = eMail.IndexOf("@");
            if (index >= 0)
            {
                if (eMail.IndexOf("@", index + 1) >= 0)
                    return false;
            }
            else
                return false;
            // The search starts just after the @, so a dot only in the local part, as in "a.b@c",
            // does not count.
            index = eMail.IndexOf(".", index + 1);
            if (index <= 0) return false;
            if (eMail[eMail.Length - 1] == '.') return false;
            return true;
        }

        /// <summary>
        /// Clears the city list and text first, so any earlier city choice is dropped whenever the
        /// province changes. With an empty province it returns there and leaves the city box's
        /// enabled state as it was. Otherwise it enables the box, loads that province's cities and
        /// selects the first.
        /// </summary>
        internal void DoAreaChange(object sender, EventArgs e)
        {
            string key = Form.edtProvince.Text;
            string value = szCity.GetValue<string>(key);
            Form.edtCity.Items.Clear();
            Form.edtCity.Text = "";
            if (string.IsNullOrEmpty(key)) return;
            Form.edtCity.IsEnabled = key != "";
            string[] szCitys = value.Split(',');
            foreach (string city in szCitys)
                Form.edtCity.Items.Add(new ListItem() { Text = city });
            Form.edtCity.SelectedIndex = 0;            
        }

        /// <summary>
        /// The province is set before DoAreaChange so the right city list is loaded. The district
        /// is restored afterwards, because DoAreaChange clears the city text and selects the first
        /// city.
        /// </summary>
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            IHashObject data = ServerContext["FormData"] as IHashObject;
            Form.edtProvince.Text = data.GetValue<string>("province");
            DoAreaChange(sender, e);
            Form.edtCity.Text = data.GetValue<string>("district");

            string registerType = data.GetValue<string>("registertype");
            registerType = string.IsNullOrEmpty(registerType) ? "" : registerType.Trim();
        }

        /// <summary>
        /// Submits a new registration. isUpdate is still false unless the user has already
        /// confirmed a re-registration.
        /// </summary>
        internal void DoApplyRegisterClick(object sender, EventArgs e)
        {
            IHashObject data = GetInputInfo();
            DoSubmit(data);
        }

        /// <summary>
        /// Only after the user confirms does this switch to update mode and unlock the panel and
        /// Apply button. The actual submission still happens through the Apply button.
        /// </summary>
        internal void DoReRegisterClick(object sender, EventArgs e)
        {
            MessageBox.ConfirmOk("重新注册将可能需要重新审核注册信息，确定要重新注册吗？",
                () =>
                {
                    isUpdate = true;
                    Form.pnlInfo.IsEnabled = true;
                    Form.btnApply.IsEnabled = true;
                    Form.btnReApply.IsEnabled = false;
                });
        }

        /// <summary>
        /// A negative retCode shows the server's retMsg and keeps the form open. Any other code
        /// shows a success message that closes the form once dismissed, with wording chosen by
        /// isUpdate.
        /// </summary>
        private void DoSubmit(IHashObject data)
        {
            Service.SubmitRegister(
                data, isUpdate,
                 (result) =>
                 {
                     if (result.GetValue<int>("retCode") < 0)
                     {
                         MessageBox.Show(result["retMsg"].ToString());
                     }
                     else
                     {
                         if (isUpdate)
                             MessageBox.Show("重新注册成功。", () => { Form.Close(); });
                         else
                             MessageBox.Show("申请注册成功。", () => { Form.Close(); });
                     }
                 }
            );
        }

        /// <summary>
        /// Any character not in the digit list is marked handled, so only digits reach the box.
        /// DoDogNoKeyPress below applies the same rule.
        /// </summary>
        internal void DoedtCountKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!AppUtils.CheckExists(e.Char.ToString(), "0,1,2,3,4,5,6,7,8,9"))
                e.Handled = true;
        }

        internal void DoDogNoKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!AppUtils.CheckExists(e.Char.ToString(), "0,1,2,3,4,5,6,7,8,9"))
                e.Handled = true;
        }

        /// <summary>
        /// The Ok handler is attached before ShowModal so it is in place when the dialog confirms.
        /// On Ok it copies the dog number and code, then fetches the record again and runs IniData,
        /// which also rewrites those two fields from the fetched record.
        /// </summary>
        internal void DobtnBindingDogClick(object sender, EventArgs e)
        {
            BindingDogAction bindingDogForm = new BindingDogAction();
            bindingDogForm.Form.Ok += (ss, ee) =>
            {
                Form.edtDogNo.Text = bindingDogForm.PageParams.GetValue<string>("DogNo");
                Form.edtVerificaCode.Text = bindingDogForm.PageParams.GetValue<string>("VerificaCode");

                IHashObject result = Service.GetRegisterInfo();
                IniData(result);
            };
            bindingDogForm.Form.ShowModal();
        }

        /// <summary>
        /// Re-reads the registration record from the service and re-applies it, including the
        /// button and panel state.
        /// </summary>
        internal void DobtnReloadRegInfoClick(object sender, EventArgs e)
        {
            IHashObject result = Service.GetRegisterInfo();
            IniData(result);
        }
    }
}
