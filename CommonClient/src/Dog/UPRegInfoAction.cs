/*
 * Drives a registration form that collects company, contact and survey details and submits them
 * through the registration service proxy. Initialize fills the industry and province drop-downs
 * and builds the province-to-city lookup szCity, which DoAreaChange reads to refill the city list
 * for the current province text. DoFormLoaded copies the saved province, city, industry and radio
 * choices from the form's data source back into the controls, so it relies on Initialize having
 * built szCity first. DoSaveReginfoClick validates every field, adds the drop-down texts and radio
 * positions to the saved data, and calls the service, calling DoOk only when the returned
 * errorCode is zero.
 */
using System;
using System.Linq;

using Galbenia.Windows;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;

using CommonClient.Dog;
using CommonClient.Common;
using CommonServer.Dog.Proxy;
using Carpa.Net;
using Carpa.Collections;
using Galbenia.Windows.Common;


namespace CommonClient.Dog
{
    public class UPRegInfoAction : PageAction<UPRegInfoForm
        , UPRegInfoServiceProxy>
    {
        /// <summary>
        /// Maps a province name to a comma-separated city list; it is null until IniCity runs, so
        /// DoAreaChange must not run before Initialize.
        /// </summary>
        HashObject szCity = null;
        /// <summary>
        /// 初始化事件
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            IniTrade();
            IniArea();
            // szCity is built only here, and both DoAreaChange and DoFormLoaded depend on it.
            IniCity();
        }

        #region 成员函数

        private void IniArea()
        {
            // These names must match the keys set in IniCity exactly, because DoAreaChange looks
            // up cities by the selected province text.
            string[] szArea = "四川,重庆,广东,广西,海南,福建,湖北,辽宁,吉林,黑龙江,北京,天津,河北,内蒙古,山东,江苏,浙江,上海,安徽,江西,河南,湖南,云南,贵州,青海,西藏,新疆,陕西,甘肃,宁夏,山西,香港,澳门,台湾,其它地区".Split(',');
            foreach (string item in szArea)
            {
                this.Form.cbArea.Items.Add(new ListItem() { Text = item});
            }
        }

        private void IniCity()
        {
            szCity = new HashObject();
            // Each value is split on commas in DoAreaChange; single-city entries such as 重庆 yield
            // a one-item list.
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
            szCity["云南"] = "保山,楚雄彝族自治州,大理,大理白族自治州,德宏傣族景颇族自治州,迪庆藏族自治州,红河哈尼族彝族自治州,昆明,丽江,临沧,怒江傈傈族自治州,普洱,曲靖,昭通,文山壮族苗族自治州,西双版纳傣族自治州,玉溪";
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
            // An empty string splits into one empty item, so 其它地区 gives the city list a single
            // blank entry, while DoAreaChange also disables the city box.
            szCity["其它地区"] = "";
        }

        private void IniTrade()
        {
            // Items are added exactly as listed, repeated names included, and only the selected
            // text is later saved as Industry.
            string[] szTrade = "IT业,通讯业,电器,服装、鞋业、皮具、箱包、纺织、家居、布艺,工艺、装饰、建材、灯饰,眼镜,医药、保健、医疗器械,农资、农业,物流,水产、食品、百货,冶金、矿业、机械、化工,汽车销售、汽配、汽车美容,珠宝、玉器、饰品,图书、音响、报纸、造纸,餐饮、娱乐、物业,超市,办公用品,其它,机械,事业单位,矿业,皮具,陶瓷（工艺，装饰）,房地产,电子、电工、电气,美容、美发、化妆品,服装、鞋业,皮具、箱包,办公用品、图书、音像,IT业、数码、通讯,珠宝、玉器、饰品,食品、饮料、烟酒,超市、百货、商场,农资、农业、养殖,餐饮、娱乐、物业,美容、美发、化妆品,布匹、纺织、床上用品,五金建材、灯饰、家装、家具,电子、家电、机电、设备,母婴、文体、户外用品,医药、保健、诊所、医疗器械,汽车销售、汽车美容、汽配、汽修、摩配,事业单位(国营性质企业）,冶金、矿业、化工,其它".Split(',');
            foreach (string item in szTrade)
            {
                this.Form.cbbTrade.Items.Add(new ListItem() { Text = item });
            }
        }

        /// <summary>
        /// 检验输入内容
        /// </summary>
        private void CheckInputInfo()
        {
            // Works on its own snapshot of the form values; DoSaveReginfoClick takes a fresh one
            // after validation passes.
            IHashObject data = Form.SaveData();

            UIUtils.CheckError(string.IsNullOrEmpty(data.GetValue<string>("CompanyName")), "请正确输入公司名称！");

            UIUtils.CheckError(this.Form.cbbTrade.SelectedIndex < 0, "请选择所属行业！");

            // The card number must be exactly 12 characters; only the length is tested, not the
            // characters.
            UIUtils.CheckError(string.IsNullOrEmpty(data.GetValue<string>("CardNumber")) || data.GetValue<string>("CardNumber").Length != 12, "请正确输入正版用户卡号！");

            UIUtils.CheckError(this.Form.cbArea.SelectedIndex < 0, "请选择省份！");

            // A city is required only while the city box is enabled, and DoAreaChange disables it
            // for 其它地区.
            UIUtils.CheckError(this.Form.cbCity.IsEnabled && this.Form.cbCity.SelectedIndex < 0, "请选择市县！");

            UIUtils.CheckError(string.IsNullOrEmpty(data.GetValue<string>("Address")), "请正确输入详细地址！");

            UIUtils.CheckError(string.IsNullOrEmpty(data.GetValue<string>("ContactPerson")), "请正确输入联系人！");

            // Mobile must be exactly 11 characters; Tel only has to be non-empty, and Tel2 may be
            // left empty but otherwise must also be 11 characters.
            UIUtils.CheckError(string.IsNullOrEmpty(data.GetValue<string>("Mobile")) || data.GetValue<string>("Mobile").Length != 11, "请正确输入手机号码1！");

            UIUtils.CheckError(string.IsNullOrEmpty(data.GetValue<string>("PostCode")), "请正确输入邮政编码！");

            UIUtils.CheckError(string.IsNullOrEmpty(data.GetValue<string>("Tel")) , "请正确输入座机号码1！");

            UIUtils.CheckError(!string.IsNullOrEmpty(data.GetValue<string>("Tel2")) && data.GetValue<string>("Tel2").Length != 11, "请正确输入手机号码2！");

            // An empty address also fails here, because checkEMail returns false for null or empty
            // input.
            UIUtils.CheckError(!checkEMail(data.GetValue<string>("Email")), "请正确输入E-MAIL！");

            // Each survey panel needs one checked radio button; the position found here is the one
            // DoSaveReginfoClick stores.
            UIUtils.CheckError(GetRadioSelectIndex(this.Form.hpmt) == -1, "请选择您如何知道管家婆软件的！");

            UIUtils.CheckError(GetRadioSelectIndex(this.Form.hpwz) == -1, "请选择贵公司有无网站！");

            UIUtils.CheckError(GetRadioSelectIndex(this.Form.hpsl) == -1, "请选择贵公司拥有电脑数量！");

            UIUtils.CheckError(GetRadioSelectIndex(this.Form.hpzw) == -1, "请选择公司联系人职位！");

            UIUtils.CheckError(GetRadioSelectIndex(this.Form.hpjg) == -1, "请选择贵公司是否存在分支机构！");

        }
        private bool checkEMail(string eMail)
        {
            if (string.IsNullOrEmpty(eMail))
                return false;
            int fir = eMail.IndexOf("@");
            if (fir >= 0)
            {
                if (eMail.IndexOf("@", fir + 1) >= 0)
                    return false;
            }
            else
                return false;

            fir = eMail.IndexOf(".", fir + 1);
            // A dot found after the @ always has an index of at least 1, so this test only rejects
            // the not-found result of -1.
            if (fir <= 0)
                return false;

            return eMail[eMail.Length - 1] != '.';
        }
      
        /// <summary>
        /// Returns the position in hp.Items of the first checked radio button, counting non-radio
        /// children too, or -1 if none is checked; for example, a label at 0 and a checked radio at
        /// 2 gives 2.
        /// </summary>
        private int GetRadioSelectIndex(HPanel hp)
        {
            for (int index = 0; index < hp.Items.Count; index++)
            {
                if (hp.Items[index] is RadioButton)
                {
                    if ((hp.Items[index] as RadioButton).IsChecked)
                        return index;
                }
            }
            return -1;
        }
        
        /// <summary>
        /// 设置单选框
        /// </summary>
        /// <param name="hp"></param>
        /// <param name="dataField"></param>
        void SetRadioSelectIndex(HPanel hp,string dataField)
        {
            // Reads a stored position, with -1 as the default, in the same numbering that
            // GetRadioSelectIndex produces, so a saved value re-checks the same button.
            int index = (this.Form.DataSource as IHashObject).GetValue<int>(dataField, -1);
            // A missing or out-of-range value leaves the panel's buttons unchanged.
            if(index >= 0 && index < hp.Items.Count)
                (hp.Items[index] as RadioButton).IsChecked = true;
        }

        #endregion
        #region 事件函数

        internal void DoAreaChange(object sender, EventArgs e)
        {
            string cName=this.Form.cbArea.Text;
            string szlstCity = szCity.GetValue<string>(cName);
            // The city list and text are cleared before the empty-province check, so a blank
            // province leaves an empty city box.
            this.Form.cbCity.Items.Clear();
            this.Form.cbCity.Text = "";
            if (string.IsNullOrEmpty(cName))
                return;
            // Disabling the box for 其它地区 also lifts the city requirement in CheckInputInfo.
            this.Form.cbCity.IsEnabled = cName != "其它地区";
            foreach (string itemCity in szlstCity.Split(','))
            {
                this.Form.cbCity.Items.Add(new ListItem() { Text = itemCity });
            }

            // Selects the first city, which for 其它地区 is the blank entry.
            this.Form.cbCity.SelectedIndex = 0;
        }

        internal void DoSaveReginfoClick(object sender, EventArgs e)
        {
            CheckInputInfo();
            // Takes a new snapshot after validation, then sets the radio positions as integers and
            // the three drop-down texts under the same keys that DoFormLoaded reads back.
            IHashObject data = Form.SaveData();
            data["KnownWay"] = GetRadioSelectIndex(this.Form.hpmt);
            data["HasWebSite"] = GetRadioSelectIndex(this.Form.hpwz);
            data["PcCount"] = GetRadioSelectIndex(this.Form.hpsl);
            data["ContactPosition"] = GetRadioSelectIndex(this.Form.hpzw);
            data["HasChild"] = GetRadioSelectIndex(this.Form.hpjg);
            data["Industry"] = this.Form.cbbTrade.Text;
            data["Provice"] = this.Form.cbArea.Text;
            data["City"] = this.Form.cbCity.Text;
            
            //新建
            Service.UpRegInfo(data, (result) =>
            {
                // A non-zero errorCode shows the server's errorMsg; only a zero code calls DoOk.
                if (result.GetValue<int>("errorCode") != 0)
                   MessageBox.Show(result.GetValue<string>("errorMsg"));
                else
                    Form.DoOk();
            });
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            //数据格式化
            this.Form.cbArea.Text = (this.Form.DataSource as IHashObject).GetValue<string>("Provice");
            // DoAreaChange is called directly to rebuild the city list for the saved province;
            // because it clears cbCity, the saved city must be applied afterwards, as the next
            // line does.
            DoAreaChange(sender, e);
            this.Form.cbCity.Text = (this.Form.DataSource as IHashObject).GetValue<string>("City");
            this.Form.cbbTrade.Text = (this.Form.DataSource as IHashObject).GetValue<string>("Industry");

            // Restores each survey panel from the integer position saved under the same key by
            // DoSaveReginfoClick.
            SetRadioSelectIndex(this.Form.hpmt, "KnownWay");
            SetRadioSelectIndex(this.Form.hpwz, "HasWebSite");
            SetRadioSelectIndex(this.Form.hpsl, "PcCount");
            SetRadioSelectIndex(this.Form.hpzw, "ContactPosition");
            SetRadioSelectIndex(this.Form.hpjg, "HasChild");
        }

        #endregion

        public UPRegInfoAction(UPRegInfoForm form) : base(form) { }
        public UPRegInfoAction() : base() { }

        protected override UPRegInfoForm CreateForm()
        {
            return GamlReader.LoadForm<UPRegInfoForm>("Dog/UPRegInfo.gaml");
        }

        private void xx(IHashObject result)
        {
            if (result.GetValue<int>("errorCode") != 0)
                MessageBox.Show(result.GetValue<string>("errorMsg"));
            else
                Form.DoOk();
        }
    }
}
