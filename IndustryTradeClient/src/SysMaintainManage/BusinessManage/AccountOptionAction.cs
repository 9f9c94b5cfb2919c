/*
 * Runs the account-options window. Initialize registers the fixed and dynamic tab pages and loads
 * the page list from the service into the side item list. It then fills the dynamic tabs with
 * option checkboxes through a callback, sets the trade selector, and locks controls by closing
 * state, existing vouchers and CompanyFlag. Clicking a side item switches the main tab through
 * RefreshPage. Option checkbox changes pass server checks and are then either reverted or saved
 * through SaveOneSysCon, while the company, other and finance save handlers gather form values and
 * collect per-item results in a MessageComm that is shown once.
 */
using System;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using CommonClient.Message;
using Carpa.Common;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.SystemInfo;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 账套选项
    /// </summary>
    public class AccountOptionAction : PageAction<AccountOptionForm, AccountOptionServiceProxy>
    {
        //账套状态值
        public static int saveOk = 0;

        //当前账套的企业类别ID
        private int FAccountTradeId = 0;

        //默认定位动态页面
        private int defaultPageId = 1;

        //动态页面是否改变了企业类别 
        private bool bChangeTrade = false;

        //初始化存储每个分页的PageId列表
        private List<int> FDynamicPageId = new List<int>();

        //初始化所有分页的TabPage列表
        private List<Galbenia.Windows.Controls.TabPage> FDynamicPageList = new List<Galbenia.Windows.Controls.TabPage>();

        //现有的TabPage与固定PageId的映射
        private Dictionary<int, Galbenia.Windows.Controls.TabPage> FPageIdTabDic = new Dictionary<int, Galbenia.Windows.Controls.TabPage>();

        //新增须映射的TabPage与新的pageId映射
        private Dictionary<int, Galbenia.Windows.Controls.TabPage> FDynamicPageIdTabDic = new Dictionary<int, Galbenia.Windows.Controls.TabPage>();

        //所有TabPage和所有动态panel的映射
        private Dictionary<Galbenia.Windows.Controls.TabPage, Galbenia.Windows.Controls.VPanel> FDynamicPageControl = new Dictionary<Galbenia.Windows.Controls.TabPage, Galbenia.Windows.Controls.VPanel>();



        public AccountOptionAction(AccountOptionForm form)
            : base(form)
        {
        }

        public AccountOptionAction()
        { 
        }

        /// <summary>
        /// Builds the form from its GAML layout; every named control used in this class, such as
        /// codeLength, ddlHy and the DynamicPage and DynamicPanel pairs, comes from that layout.
        /// </summary>
        protected override AccountOptionForm CreateForm()
        {
            return GamlReader.LoadForm<AccountOptionForm>("SysMaintainManage/BusinessManage/AccountOption.gaml");
        }

        /// <summary>
        /// 客户端初始化
        /// </summary>
        public override void Initialize()
        {
            // Order matters: IniPageBook fills the tab lists and maps, IniPage records the page
            // ids that CreateDynamicPage walks, and InitTradeQuality sets FAccountTradeId, the
            // baseline that the trade-change and code-length logic compare against.
            base.Initialize();

            //初始化动态页面和静态配置数据
            IniPageBook();

            //初始化分页数据
            IniPage();

            //创建动态配置页面
            CreateDynamicPage();

            //初始化企业类别
            InitTradeQuality();

            // FReadOnly is true when the affiliated-agency check reports iniOver; it joins
            // GlobalStaticParams.IniOver in each lock below, so either closing state freezes the
            // same controls.
            bool FReadOnly = false;
            IHashObject o = Service.CheckAffiliatedAgencyIniOver();
            if (AppUtils.ToBoolean(o["iniOver"]))
                FReadOnly = true;

            //如果结账了或者关联开票结账了，则科目编码长度设置变为只读
            if (GlobalStaticParams.IniOver || FReadOnly)
            {
                // Columns codelength2 to codelength9 of the single code-length row are locked;
                // these are the eight values SetCodeLength reads and validates, and OnSaveOther
                // also skips SetCodeLength when either closing check holds.
                Form.codeLength.FindColumn("codelength2").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength3").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength4").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength5").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength6").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength7").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength8").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength9").IsReadOnly = true;
            }

            //如果系统结账了,则存货核算和应收应付单据结算类型只读
            //如果存在调价单，则存货核算方式只读
            if (GlobalStaticParams.IniOver || FReadOnly || Service.HasBillChangePrice() || Service.HasBillIniGoodsStock())
                Form.rgAccounting.IsEnabled = false;


            //如果结账了有凭证则凭证类型不可修改
            IHashObject voucherobj = Service.HasVoucher();
            // The voucher-type choice is disabled when closed, when HasVoucher returns a negative
            // retCode, or when HasOftenVoucher is true; OnSaveOther repeats the retCode test
            // before saving vtGroupNo and reapplies this lock after a trade change.
            if (GlobalStaticParams.IniOver || FReadOnly || voucherobj.GetValue<int>("retCode") < 0 || Service.HasOftenVoucher())
                Form.proof.IsEnabled = false;

            //刷新分页
            RefreshPage(defaultPageId);

            // The header strip and its border share one light fill colour, and the negative side
            // margins pull the strip outward past its container's edges.
            Form.hPageLine.Background = ColorUtils.CreateSolidColorBrush("#e1effc");

            Form.hPageLine.BorderBrush = ColorUtils.CreateSolidColorBrush("#e1effc");
            Form.hPageLine.Margin = new Thickness(-5, 0, -30, 0);
            
            Form.hBtnPanel.Margin = new Thickness(0, 10, 0, 0);
            Form.hAllBack.Margin = new Thickness(-5, -5, -5, -5);

            // Any nonzero CompanyFlag makes the company details read-only; faxNo and postCode are
            // not locked here, so they stay editable. Value 2 additionally locks the code lengths,
            // the voucher type and the trade selector below.
            if (GlobalStaticParams.CompanyFlag != 0)
            {
                Form.companyFullName.IsReadOnly = true;
                Form.companyName.IsReadOnly = true;
                Form.address.IsReadOnly = true;
                Form.tel.IsReadOnly = true;
                Form.legalMan.IsReadOnly = true;
                Form.taxNo.IsReadOnly = true;
                Form.bankAndTaxNo.IsReadOnly = true;
                Form.unitMemo.IsReadOnly = true;
            }

            if (GlobalStaticParams.CompanyFlag == 2)
            {
                Form.codeLength.FindColumn("codelength2").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength3").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength4").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength5").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength6").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength7").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength8").IsReadOnly = true;
                Form.codeLength.FindColumn("codelength9").IsReadOnly = true;
                // Under flag 2 these locks apply regardless of closing state or existing vouchers,
                // unlike the checks above.
                Form.proof.IsEnabled = false;
                Form.ddlHy.IsEnabled = false;
            }

        }

        /// <summary>
        /// 载入动态页面和静态配置数据
        /// </summary>
        private void IniPageBook()
        {
            //初始化所有分页的一维数组，凡是想动态展示的分页均放在此数组中
            FDynamicPageList.Clear();
            // The thirty DynamicPage tabs are the pool that CreateDynamicPage hands out in this
            // order, first free tab first, so a page id after the thirtieth gets no tab; clearing
            // first keeps a repeated call from doubling the pool.
            FDynamicPageList.Add(Form.DynamicPage01);
            FDynamicPageList.Add(Form.DynamicPage02);
            FDynamicPageList.Add(Form.DynamicPage03);
            FDynamicPageList.Add(Form.DynamicPage04);
            FDynamicPageList.Add(Form.DynamicPage05);
            FDynamicPageList.Add(Form.DynamicPage06);
            FDynamicPageList.Add(Form.DynamicPage07);
            FDynamicPageList.Add(Form.DynamicPage08);
            FDynamicPageList.Add(Form.DynamicPage09);
            FDynamicPageList.Add(Form.DynamicPage10);
            FDynamicPageList.Add(Form.DynamicPage11);
            FDynamicPageList.Add(Form.DynamicPage12);
            FDynamicPageList.Add(Form.DynamicPage13);
            FDynamicPageList.Add(Form.DynamicPage14);
            FDynamicPageList.Add(Form.DynamicPage15);
            FDynamicPageList.Add(Form.DynamicPage16);
            FDynamicPageList.Add(Form.DynamicPage17);
            FDynamicPageList.Add(Form.DynamicPage18);
            FDynamicPageList.Add(Form.DynamicPage19);
            FDynamicPageList.Add(Form.DynamicPage20);
            FDynamicPageList.Add(Form.DynamicPage21);
            FDynamicPageList.Add(Form.DynamicPage22);
            FDynamicPageList.Add(Form.DynamicPage23);
            FDynamicPageList.Add(Form.DynamicPage24);
            FDynamicPageList.Add(Form.DynamicPage25);
            FDynamicPageList.Add(Form.DynamicPage26);
            FDynamicPageList.Add(Form.DynamicPage27);
            FDynamicPageList.Add(Form.DynamicPage28);
            FDynamicPageList.Add(Form.DynamicPage29);
            FDynamicPageList.Add(Form.DynamicPage30);

            //初始化有静态配置的pageid和静态配置所在TabPage的映射
            FPageIdTabDic.Clear();
            // Page ids 1 to 4 are fixed tabs built in the layout. RefreshPage checks this map
            // before the dynamic one, so these ids always show their fixed tab, even when the page
            // list includes them and CreateDynamicPage also assigns them a dynamic tab.
            FPageIdTabDic.Add(1, Form.CompanyPage);
            FPageIdTabDic.Add(2, Form.CostSettlePage);
            FPageIdTabDic.Add(3, Form.OtherPage);
            FPageIdTabDic.Add(4, Form.VirturalStockPage);

            //初始化所有TabPage和可以动态配置的panel的映射
            FDynamicPageControl.Clear();
            // Each dynamic tab is paired with the panel inside it that receives the generated
            // checkboxes; CreateDynamicPage looks the panel up by tab, so a tab without an entry
            // here would get an id but no options.
            FDynamicPageControl.Add(Form.DynamicPage01, Form.DynamicPanel01);
            FDynamicPageControl.Add(Form.DynamicPage02, Form.DynamicPanel02);
            FDynamicPageControl.Add(Form.DynamicPage03, Form.DynamicPanel03);
            FDynamicPageControl.Add(Form.DynamicPage04, Form.DynamicPanel04);
            FDynamicPageControl.Add(Form.DynamicPage05, Form.DynamicPanel05);
            FDynamicPageControl.Add(Form.DynamicPage06, Form.DynamicPanel06);
            FDynamicPageControl.Add(Form.DynamicPage07, Form.DynamicPanel07);
            FDynamicPageControl.Add(Form.DynamicPage08, Form.DynamicPanel08);
            FDynamicPageControl.Add(Form.DynamicPage09, Form.DynamicPanel09);
            FDynamicPageControl.Add(Form.DynamicPage10, Form.DynamicPanel10);
            FDynamicPageControl.Add(Form.DynamicPage11, Form.DynamicPanel11);
            FDynamicPageControl.Add(Form.DynamicPage12, Form.DynamicPanel12);
            FDynamicPageControl.Add(Form.DynamicPage13, Form.DynamicPanel13);
            FDynamicPageControl.Add(Form.DynamicPage14, Form.DynamicPanel14);
            FDynamicPageControl.Add(Form.DynamicPage15, Form.DynamicPanel15);
            FDynamicPageControl.Add(Form.DynamicPage16, Form.DynamicPanel16);
            FDynamicPageControl.Add(Form.DynamicPage17, Form.DynamicPanel17);
            FDynamicPageControl.Add(Form.DynamicPage18, Form.DynamicPanel18);
            FDynamicPageControl.Add(Form.DynamicPage19, Form.DynamicPanel19);
            FDynamicPageControl.Add(Form.DynamicPage20, Form.DynamicPanel20);
            FDynamicPageControl.Add(Form.DynamicPage21, Form.DynamicPanel21);
            FDynamicPageControl.Add(Form.DynamicPage22, Form.DynamicPanel22);
            FDynamicPageControl.Add(Form.DynamicPage23, Form.DynamicPanel23);
            FDynamicPageControl.Add(Form.DynamicPage24, Form.DynamicPanel24);
            FDynamicPageControl.Add(Form.DynamicPage25, Form.DynamicPanel25);
            FDynamicPageControl.Add(Form.DynamicPage26, Form.DynamicPanel26);
            FDynamicPageControl.Add(Form.DynamicPage27, Form.DynamicPanel27);
            FDynamicPageControl.Add(Form.DynamicPage28, Form.DynamicPanel28);
            FDynamicPageControl.Add(Form.DynamicPage29, Form.DynamicPanel29);
            FDynamicPageControl.Add(Form.DynamicPage30, Form.DynamicPanel30);
        }

        /// <summary>
        /// 加载分页数据
        /// </summary>
        private void IniPage()
        {
            // The side-list background matches the header strip colour set in Initialize.
            Form.vPageItem.BackColor = ColorUtils.CreateSolidColorBrush("#e1effc");

            // ShowFirstPage marks only the first item from the service: that item becomes selected
            // and its id replaces defaultPageId, which Initialize then passes to RefreshPage. With
            // an empty list nothing is selected and defaultPageId keeps its starting value of 1.
            bool ShowFirstPage = true;
            FDynamicPageId.Clear();

            //获取所有分页
            IList PageItem = Service.GetPageItem();
            // Items keep the service's order, and FDynamicPageId is filled in the same order; that
            // order decides which dynamic tab each id receives.
            foreach (object item in PageItem)
            {
                // Each entry is read as an IHashObject with fullname, pageid and isdynamic fields;
                // isdynamic is true only for the value 1.
                IHashObject ho = item as IHashObject;
                CMDynamicItem dynamicPageItem = new CMDynamicItem();
                
                dynamicPageItem.Caption = ho.GetValue<string>("fullname");
                dynamicPageItem.PageId = ho.GetValue<int>("pageid");//处理保存时候用
                dynamicPageItem.IsDynamic = ho.GetValue<int>("isdynamic") == 1;
                dynamicPageItem.Margin = new Thickness(6, 0, 0, 0);
                // Every item shares one click handler, which deselects the others and switches the
                // tab by the PageId carried in the event args.
                dynamicPageItem.OnItemClick += new DynamicItemClickEventHandler(dynamicPageItem_OnItemClick);
                
                if (ShowFirstPage)
                {
                    defaultPageId = dynamicPageItem.PageId;
                    dynamicPageItem.Selected = true;
                    ShowFirstPage = false;
                }
                else
                    dynamicPageItem.Selected = false;
                    #region 初始化图标

                // Icons are chosen by page id: 1 and 4 share the company icon, 2, 3 and 11 to 16
                // each have their own, and every other id falls back to the same icon as 3.
                if (dynamicPageItem.PageId == 1)
                    dynamicPageItem.ImgUrl = CommonFunc.GetSYSImageName("AccountCompany.png", true);
                else if (dynamicPageItem.PageId == 2)
                    dynamicPageItem.ImgUrl = CommonFunc.GetSYSImageName("AccountCost.png", true);
                else if (dynamicPageItem.PageId == 3)
                    dynamicPageItem.ImgUrl = CommonFunc.GetSYSImageName("AccountOther.png", true);
                else if (dynamicPageItem.PageId == 4)
                    dynamicPageItem.ImgUrl = CommonFunc.GetSYSImageName("AccountCompany.png", true);
                else if (dynamicPageItem.PageId == 11)
                    dynamicPageItem.ImgUrl = CommonFunc.GetSYSImageName("AccountPrint.png", true);
                else if (dynamicPageItem.PageId == 12)
                    dynamicPageItem.ImgUrl = CommonFunc.GetSYSImageName("AccountBillOperation.png", true);
                else if (dynamicPageItem.PageId == 13)
                    dynamicPageItem.ImgUrl = CommonFunc.GetSYSImageName("AccountBusiness.png", true);
                else if (dynamicPageItem.PageId == 14)
                    dynamicPageItem.ImgUrl = CommonFunc.GetSYSImageName("AccountFinance.png", true);
                else if (dynamicPageItem.PageId == 15)
                    dynamicPageItem.ImgUrl = CommonFunc.GetSYSImageName("AccountProduce.png", true);
                else if (dynamicPageItem.PageId == 16)
                    dynamicPageItem.ImgUrl = CommonFunc.GetSYSImageName("AccountPop.png", true);
                else
                    dynamicPageItem.ImgUrl = CommonFunc.GetSYSImageName("AccountOther.png", true);
                #endregion
                // Every id is recorded here, fixed or dynamic, so CreateDynamicPage assigns a
                // dynamic tab to each one.
                FDynamicPageId.Add(dynamicPageItem.PageId);
                
                Form.vPageItem.Items.Add(dynamicPageItem);
            }
        }

        /// <summary>
        /// 构造动态配置页面
        /// </summary>
        private void CreateDynamicPage()
        {
            // GetDynamicConfig delivers the option rows through a callback, so tabs and checkboxes
            // are built only when that callback runs; before then FDynamicPageIdTabDic is empty,
            // and RefreshPage can resolve only the fixed ids.
            Service.GetDynamicConfig(delegate(IList dynamicConfigList)
            {
                // For each page id in list order, the first tab not yet in FDynamicPageIdTabDic is
                // taken. For example, with ids 1, 2, 11, 12 the first four tabs go to 1, 2, 11 and
                // 12 in turn. An id listed twice makes the dictionary Add throw, since the key
                // already exists.
                foreach (int ap in FDynamicPageId)
                {
                    object appPageId = ap;
                    int apid = AppUtils.ToInt32(appPageId);
                    //放在第一个空页上
                    Galbenia.Windows.Controls.TabPage nowPage = null;

                    //首先来找一个空的TabPage，如果第一块可空就放在第一块上，以此类推，如果列表中不存在合适的TabPage，则不显示
                    for (int i = 0; i < FDynamicPageList.Count; i++)
                    {
                        if (FDynamicPageIdTabDic.ContainsValue(FDynamicPageList[i])) 
                        {
                            continue;//已配置就换下一个去配置

                        }
                        else
                        {
                            nowPage = FDynamicPageList[i];//为空TabPage
                            FDynamicPageIdTabDic.Add(apid, nowPage);//将空的TabPage赋予这个pageId
                            break;//配置完跳出
                        }
                    }

                    // nowPage stays null once all thirty tabs are taken; that id then gets no tab
                    // and no checkboxes.
                    if (nowPage != null)//如果所有TabPage都占用满了则不允许少页，则不再新建动态页面（在服务端控制）
                    {
                        VPanel nowPanel;
                        if (FDynamicPageControl.TryGetValue(nowPage, out nowPanel))
                        {
                            if (nowPanel != null)
                            {
                                // The whole config list is scanned for each page, taking rows
                                // whose pageid equals this id. Checkboxes therefore keep the
                                // server's order within a panel, and a row whose pageid matches no
                                // listed page is never shown.
                                for (int i = 0; i < dynamicConfigList.Count; i++)
                                {
                                    IHashObject staticObject = dynamicConfigList[i] as IHashObject;
                                    if (staticObject != null)
                                    {
                                        if (staticObject.GetValue<int>("pageid") == apid)
                                        {
                                            // Each checkbox carries its conid, the managename and
                                            // checkprocname that decide whether a server check
                                            // runs on unchecking, and an optional help link; stats
                                            // 1 means checked and newflag 1 shows the new marker.
                                            CMDynamicCheckBox dcb = new CMDynamicCheckBox();
                                            dcb.CheckBoxCaption = staticObject.GetValue<string>("name", "");
                                            dcb.CheckBoxChecked = (staticObject.GetValue<int>("stats") == 1);
                                            dcb.ConId = staticObject.GetValue<int>("conid");
                                            // managename, plugincaption and checkprocname are read
                                            // without a default and then trimmed, so these rows
                                            // are expected to carry them; name and helplink fall
                                            // back to an empty string.
                                            dcb.ManageName = staticObject.GetValue<string>("managename").Trim();
                                            dcb.PlugInCaption = staticObject.GetValue<string>("plugincaption").Trim();
                                            dcb.CheckProcName = staticObject.GetValue<string>("checkprocname").Trim();
                                            dcb.HelpButtonLink = staticObject.GetValue<string>("helplink", "").Trim();
                                            dcb.NewSignBtnVisible = (staticObject.GetValue<int>("newflag") == 1);
                                            dcb.HelpButtonImgUrl = CommonFunc.GetSYSImageName("AccountOptionHelp.png", true);
                                            dcb.NewSignButtonImgUrl = CommonFunc.GetSYSImageName("AccountOptionNew.png", true);

                                            // Both handlers are attached after the starting
                                            // checked state is set, so building the panel does not
                                            // run the change handler or save anything.
                                            dcb.CheckBoxChange += new EventHandler(checkBox_CheckBoxChange);
                                            dcb.HelpBtnClick += new EventHandler(checkBox_HelpBtnClick);
                                            nowPanel.Items.Add(dcb);
                                        }
                                    }

                                }

                            }
                        }


                    }
                }

            });
        }

        /// <summary>
        /// 动态配置选项勾选改变时的校验与保存
        /// 校验不通过时提示并还原勾选状态，需确认的选项询问后再保存
        /// </summary>
        void checkBox_CheckBoxChange(object sender, EventArgs e)
        {
            if (sender is CMDynamicCheckBox)
            {
                // b is the new state as 1 or 0, matching the stats value the server stores;
                // unchecking gives b = 0.
                int nConId = (sender as CMDynamicCheckBox).ConId;
                int b = ((sender as CMDynamicCheckBox).CheckBoxChecked) ? 1 : 0;

                //如果是外币核算，并且改变了选项为取消核算，则进行判断，如果该科目已经发生过外币则不允许取消核算
                if (nConId == 88 && b == 0)
                {
                    // CheckForeignCurrencyUsed returns a non-empty value when some account already
                    // uses foreign currency, and that value is turned into a full account path for
                    // the message.
                    string errmsg = Service.CheckForeignCurrencyUsed();
                    if (!string.IsNullOrEmpty(errmsg))
                    {
                        string path = Service.GetATypeFullPath(errmsg);

                        string message = string.Format("会计科目\"{0}\"已经核算外币，不能取消配置。", path);
                        // The reset runs when the message is dismissed. The handler is detached so
                        // that setting CheckBoxChecked back to true does not run this method
                        // again, then reattached; nothing is saved on this path.
                        MessageBox.Show(message, delegate()
                        {
                            (sender as CMDynamicCheckBox).CheckBoxChange -= new EventHandler(checkBox_CheckBoxChange);
                            (sender as CMDynamicCheckBox).CheckBoxChecked = true;
                            (sender as CMDynamicCheckBox).CheckBoxChange += new EventHandler(checkBox_CheckBoxChange);
                        });
                        return;
                    }
                }

                //科目属性标记改变
                if (nConId == 97 && Service.AutoGetJxcVoucher())
                {
                    // Option 97 is blocked in both directions while AutoGetJxcVoucher is true; the
                    // reset flips the box back to its previous state, whichever that was.
                    string message = "当前进销存会计期间小于财务会计期间，请先做进销存的月末处理。";
                    MessageBox.Show(message, delegate()
                    {
                        (sender as CMDynamicCheckBox).CheckBoxChange -= new EventHandler(checkBox_CheckBoxChange);
                        (sender as CMDynamicCheckBox).CheckBoxChecked = !(sender as CMDynamicCheckBox).CheckBoxChecked;
                        (sender as CMDynamicCheckBox).CheckBoxChange += new EventHandler(checkBox_CheckBoxChange);
                    });
                    return;
                }
                
                //启动序列号
                if (nConId == 201)
                {
                    // Option 201 cannot be changed either way when CheckSerialBill returns 1; any
                    // other result falls through to the generic checks and the save.
                    int checkResult = Service.CheckSerialBill();
                    if (checkResult == 1)
                    {
                        string message = "账面单据已使用过序列号存货，不能修改此配置。";
                        MessageBox.Show(message, delegate()
                        {
                            (sender as CMDynamicCheckBox).CheckBoxChange -= new EventHandler(checkBox_CheckBoxChange);
                            (sender as CMDynamicCheckBox).CheckBoxChecked = !(sender as CMDynamicCheckBox).CheckBoxChecked;
                            (sender as CMDynamicCheckBox).CheckBoxChange += new EventHandler(checkBox_CheckBoxChange);
                        });
                        return;
                    }
                }

                //取消业务与账务关联前确认
                if (nConId == 105 && b == 0)
                {
                    // Options 105, 124 and 125 ask for confirmation only when being turned off;
                    // turning them on goes on to the generic path. SaveFinaceRow saves on the
                    // first button and reverts otherwise, so this method returns without saving
                    // itself.
                    SaveFinaceRow(nConId, b, "你的选择可能会导致业务数据和账务数据不等，是否继续？", (sender as CMDynamicCheckBox));
                    return;
                }
                //清理固定资产
                if (nConId == 124 && b == 0)
                {
                    SaveFinaceRow(nConId, b, "你的选择可能会导致固定资产数据和账务数据不等，是否继续？", (sender as CMDynamicCheckBox));
                    return;
                }
                //清理工资
                if (nConId == 125 && b == 0)
                {
                    SaveFinaceRow(nConId, b, "你的选择可能会导致工资数据和账务数据不等，是否继续？", (sender as CMDynamicCheckBox));
                    return;
                }
                
                // Generic rule for any option with a ManageName: when it is being unchecked and
                // names a check procedure, the server decides. The state sent is always 0 here,
                // because this branch runs only for an unchecked box.
                CMDynamicCheckBox checkBox = sender as CMDynamicCheckBox;
                if (!string.IsNullOrEmpty(checkBox.ManageName))
                {
                    if (!checkBox.CheckBoxChecked && !string.IsNullOrEmpty(checkBox.CheckProcName))
                    {
                        IHashObject param = Service.CheckDynamicConfigCanModify(checkBox.CheckProcName, checkBox.ConId, checkBox.CheckBoxChecked ? 1 : 0);
                        int nRet = param.GetValue<int>("nRet");
                        // nRet -1 turns the server's ErrMsg into a yes/no question that can still
                        // lead to a save; any other negative value is a hard refusal that reverts
                        // the box. Zero or positive falls through to the save below.
                        if (nRet < 0)
                        {
                            if (nRet == -1)
                            {
                                SaveFinaceRow(nConId, b, param.GetValue<string>("ErrMsg"), (sender as CMDynamicCheckBox));
                            }
                            else
                            {
                                string message = param.GetValue<string>("ErrMsg");
                                MessageBox.Show(message, delegate()
                                {
                                    (sender as CMDynamicCheckBox).CheckBoxChange -= new EventHandler(checkBox_CheckBoxChange);
                                    (sender as CMDynamicCheckBox).CheckBoxChecked = !(sender as CMDynamicCheckBox).CheckBoxChecked;
                                    (sender as CMDynamicCheckBox).CheckBoxChange += new EventHandler(checkBox_CheckBoxChange);
                                });
                            }
                            return;
                        }
                    }
                }

                // Reached only when no rule above refused the change or handed it to a
                // confirmation.
                SaveOneSysCon(nConId, b);
            }
        }

        /// <summary>
        /// 保存单个属性设置
        /// </summary>
        /// <param name="AConId"></param>
        /// <param name="AStats"></param>
        private void SaveOneSysCon(int AConId, int AStats)
        {            
            // The local copy in GlobalStaticParams is updated before the server call, so client
            // code reading it sees the new value at once.
            GlobalStaticParams.SetOneSysCon(AConId, AStats);
            Service.SetSysCon(AConId, AStats);
        }

        /// <summary>
        /// 询问后保存选项，取消则还原勾选状态
        /// </summary>
        /// <param name="conId"></param>
        /// <param name="stats"></param>
        /// <param name="meesage"></param>
        /// <param name="ACheckBox"></param>
        private void SaveFinaceRow(int conId, int stats, string meesage, CMDynamicCheckBox ACheckBox)
        {            
            // Answer 0 is the first button and saves the option. Any other answer flips the box
            // back with the change handler detached, so the revert is not taken as a new change.
            MessageBox.Ask(meesage, new string[] { " 是 ", " 否 " }, delegate(int ret)
                {
                    if (ret == 0)
                    {
                        //保存此属性
                        SaveOneSysCon(conId, stats);
                    }
                    else
                    {
                        //界面还原
                        ACheckBox.CheckBoxChange -= new EventHandler(checkBox_CheckBoxChange);
                        ACheckBox.CheckBoxChecked = !ACheckBox.CheckBoxChecked;
                        ACheckBox.CheckBoxChange += new EventHandler(checkBox_CheckBoxChange);
                        return;
                    }
                });
        }

        /// <summary>
        /// 动态配置页面的打开帮助文档按钮
        /// </summary>
        private void checkBox_HelpBtnClick(object sender, EventArgs e)
        {
            if (sender is CMDynamicCheckBox)
            {
                // Only a non-empty HelpButtonLink is opened; a box whose row had no helplink does
                // nothing on click.
                string helpUrl = (sender as CMDynamicCheckBox).HelpButtonLink;
                if (!string.IsNullOrEmpty(helpUrl))
                    BrowserUtils.Navigate(helpUrl, "", "");
            }
        }

        /// <summary>
        /// 刷新页面
        /// </summary>
        /// <param name="APageId"></param>
        private void RefreshPage(int APageId)
        {
            // Fixed ids 1 to 4 are looked up first, and other ids fall back to the tabs assigned
            // by CreateDynamicPage. If neither map has the id, TryGetValue leaves nowPage null and
            // the selected tab is unchanged.
            Galbenia.Windows.Controls.TabPage nowPage;
            if (!FPageIdTabDic.TryGetValue(APageId, out nowPage))
                FDynamicPageIdTabDic.TryGetValue(APageId, out nowPage);
            if (nowPage != null)
                Form.pgMain.SelectedTab = nowPage;
        }

        /// <summary>
        /// 设置科目长度,增加编码长度判断
        /// </summary>
        private int SetCodeLength()
        {
            // Only row 0 of the codeLength grid is read; codelength2 to codelength9 arrive as
            // strings straight from the grid.
            HashObject param = new HashObject();
            string codeLength2 = Form.codeLength.FindRowData(0).GetValue<string>("codelength2");
            string codeLength3 = Form.codeLength.FindRowData(0).GetValue<string>("codelength3");
            string codeLength4 = Form.codeLength.FindRowData(0).GetValue<string>("codelength4");
            string codeLength5 = Form.codeLength.FindRowData(0).GetValue<string>("codelength5");
            string codeLength6 = Form.codeLength.FindRowData(0).GetValue<string>("codelength6");
            string codeLength7 = Form.codeLength.FindRowData(0).GetValue<string>("codelength7");
            string codeLength8 = Form.codeLength.FindRowData(0).GetValue<string>("codelength8");
            string codeLength9 = Form.codeLength.FindRowData(0).GetValue<string>("codelength9");

            // Each level must be exactly one of the strings 1 to 5, compared as text, so an entry
            // such as 03 or one with a leading space fails the check.
            CheckCodeLength2and3(codeLength2, codeLength3);
            CheckCodeLength4and5(codeLength4, codeLength5);
            CheckCodeLength6and7(codeLength6, codeLength7);
            CheckCodeLength8and9(codeLength8, codeLength9);
            // The eight levels together may not exceed 21. For example, 3,2,2,2,2,2,2,2 sums to 17
            // and passes, while all eight set to 3 sums to 24 and fails.
            UIUtils.CheckError(AppUtils.ToInt32(codeLength2) + AppUtils.ToInt32(codeLength3)
                + AppUtils.ToInt32(codeLength4) + AppUtils.ToInt32(codeLength5)
                + AppUtils.ToInt32(codeLength6) + AppUtils.ToInt32(codeLength7)
                + AppUtils.ToInt32(codeLength8) + AppUtils.ToInt32(codeLength9) > 21, "科目编码长度不能超过25，请检查。");
            param["codeLength2"] = codeLength2;
            param["codeLength3"] = codeLength3;
            param["codeLength4"] = codeLength4;
            param["codeLength5"] = codeLength5;
            param["codeLength6"] = codeLength6;
            param["codeLength7"] = codeLength7;
            param["codeLength8"] = codeLength8;
            param["codeLength9"] = codeLength9;            
            // The values are sent as the strings read from the grid, and the service's integer
            // result is returned.
            return Service.SaveNoShortenCompanyRemark(param);
        }

        /// <summary>
        /// 校验第8和第9级编码长度
        /// </summary>
        /// <param name="codeLength8"></param>
        /// <param name="codeLength9"></param>
        private static void CheckCodeLength8and9(string codeLength8, string codeLength9)
        {
            // UIUtils.CheckError receives the condition that marks an invalid value together with
            // its message, and each helper applies this same test to both of its levels.
            UIUtils.CheckError(codeLength8 != "1" && codeLength8 != "2" && codeLength8 != "3" && codeLength8 != "4" && codeLength8 != "5", "科目编码单级长度只能输入1到5之间的整数，请检查。");
            UIUtils.CheckError(codeLength9 != "1" && codeLength9 != "2" && codeLength9 != "3" && codeLength9 != "4" && codeLength9 != "5" , "科目编码单级长度只能输入1到5之间的整数，请检查。");
        }
        /// <summary>
        /// 校验第6和第7级编码长度
        /// </summary>
        /// <param name="codeLength6"></param>
        /// <param name="codeLength7"></param>
        private static void CheckCodeLength6and7(string codeLength6, string codeLength7)
        {
            // Same 1-to-5 text test as the other level pairs, here for levels 6 and 7.
            UIUtils.CheckError(codeLength6 != "1" && codeLength6 != "2" && codeLength6 != "3" && codeLength6 != "4" && codeLength6 != "5", "科目编码单级长度只能输入1到5之间的整数，请检查。");
            UIUtils.CheckError(codeLength7 != "1" && codeLength7 != "2" && codeLength7 != "3" && codeLength7 != "4" && codeLength7 != "5", "科目编码单级长度只能输入1到5之间的整数，请检查。");
        }
        /// <summary>
        /// 校验第4和第5级编码长度
        /// </summary>
        /// <param name="codeLength4"></param>
        /// <param name="codeLength5"></param>
        private static void CheckCodeLength4and5(string codeLength4, string codeLength5)
        {
            // Same 1-to-5 text test, here for levels 4 and 5.
            UIUtils.CheckError(codeLength4 != "1" && codeLength4 != "2" && codeLength4 != "3" && codeLength4 != "4" && codeLength4 != "5", "科目编码单级长度只能输入1到5之间的整数，请检查。");
            UIUtils.CheckError(codeLength5 != "1" && codeLength5 != "2" && codeLength5 != "3" && codeLength5 != "4" && codeLength5 != "5", "科目编码单级长度只能输入1到5之间的整数，请检查。");
        }
        /// <summary>
        /// 校验第2和第3级编码长度
        /// </summary>
        /// <param name="codeLength2"></param>
        /// <param name="codeLength3"></param>
        private static void CheckCodeLength2and3(string codeLength2, string codeLength3)
        {
            // Same 1-to-5 text test, here for levels 2 and 3.
            UIUtils.CheckError(codeLength2 != "1" && codeLength2 != "2" && codeLength2 != "3" && codeLength2 != "4" && codeLength2 != "5", "科目编码单级长度只能输入1到5之间的整数，请检查。");
            UIUtils.CheckError(codeLength3 != "1" && codeLength3 != "2" && codeLength3 != "3" && codeLength3 != "4" && codeLength3 != "5", "科目编码单级长度只能输入1到5之间的整数，请检查。");
        }

        /// <summary>
        /// 初始化企业基本类型
        /// </summary>
        private void InitTradeQuality()
        {
            // FAccountTradeId starts from the TradeId in ServerContext and is the baseline
            // ChangeTradeAtype compares against; it changes only inside a successful trade change.
            FAccountTradeId = AppUtils.ToInt32(ServerContext["TradeId"]);
            Form.ddlHy.Value = FAccountTradeId;
        }

        #region 公司信息

        internal void BtnSaveCompanyMessageClick(object sender, EventArgs e)
        {
            // Form.SaveData supplies the base set of fields, and the named text fields are then
            // written over it so the service receives each field's current text.
            HashObject param = (HashObject)Form.SaveData();
            param["companyFullName"] = Form.companyFullName.Text;
            param["companyName"] = Form.companyName.Text;
            param["address"] = Form.address.Text;
            param["tel"] = Form.tel.Text;
            param["legalMan"] = Form.legalMan.Text;
            param["faxNo"] = Form.faxNo.Text;
            param["taxNo"] = Form.taxNo.Text;
            param["bankAndTaxNo"] = Form.bankAndTaxNo.Text;
            
            // POSTCODE and UNITMEMO are saved as company remarks only after SaveCompanyMessage
            // completes. Their own callbacks are empty, so the GlobalStaticParams updates and the
            // success message do not wait for them.
            Service.SaveCompanyMessage(param, delegate()
                {
                    Service.SaveCompanyRemark("POSTCODE", Form.postCode.Text, delegate()
                        {
                        });
                    Service.SaveCompanyRemark("UNITMEMO", Form.unitMemo.Text, delegate()
                        {
                        });
                    // Only the full company name, address and telephone are mirrored into
                    // GlobalStaticParams for the rest of the client.
                    GlobalStaticParams.CompanyName = Form.companyFullName.Text;
                    GlobalStaticParams.Address = Form.address.Text;
                    GlobalStaticParams.Telephone = Form.tel.Text;
                    MessageBox.Show("公司信息保存成功。");
                });
        }

        #endregion

        #region 其他信息

        internal void OnSaveOtherClick(object sender, EventArgs e)
        {   
            if (Form.allRate.Text == "")
                Form.allRate.Text = "0";
            if (Form.buyPriceDiffer.Text == "")
                Form.buyPriceDiffer.Text = "0";
            if (Form.PagerPageSize.Text == "")
                Form.PagerPageSize.Text = "50";

            // The price-difference value is clamped to 0..100000000, so 150000000 becomes
            // 100000000 and -5 becomes 0. The tax rate is raised to 0 if negative, but a value of
            // 100 or more stops the whole save.
            if (System.Convert.ToDouble(Form.buyPriceDiffer.Text) > 100000000)
                Form.buyPriceDiffer.Text = System.Convert.ToString(100000000);
            if (System.Convert.ToDouble(Form.buyPriceDiffer.Text) < 0)
                Form.buyPriceDiffer.Text = System.Convert.ToString(0);

            if (System.Convert.ToDouble(Form.allRate.Text) < 0)
                Form.allRate.Text = System.Convert.ToString(0);

            if (System.Convert.ToDouble(Form.allRate.Text) >= 100)
            {
                MessageBox.Show("请录入正确的默认增值税税率。");
                return;
            }

            // One MessageComm collects a line for every setting saved or refused and is shown
            // once, at the end of the callback.
            MessageComm FMessageComm = new MessageComm();
            bChangeTrade = false;//调用服务端前先设置此变量，因为是异步调用，服务端完成回调此变量失效，注意点

            // All later saves run inside ChangeTradeAtype's callback, so they happen after the
            // trade question is answered and, if chosen, after the server has changed the trade;
            // bChangeTrade is true there only when that change ran.
            ChangeTradeAtype(FMessageComm, delegate()
                {
                    Service.SaveTaxRate(Form.allRate.Text.Trim().ToString());
                    GlobalStaticParams.TaxRate = AppUtils.ToDouble(Form.allRate.Text);            
                    FMessageComm.AddMsg("默认增值税税率保存成功。");

                    Service.SaveOther("BuyPriceDiffer", Form.buyPriceDiffer.Text.ToString());
                    FMessageComm.AddMsg("采购差价报警比例保存成功。");

                    Service.SaveOther("PagerPageSize", Form.PagerPageSize.Text.ToString());
                    // The new page size is also applied at once to the client's default grid page
                    // size.
                    Galbenia.Windows.Common.ClientSettings.GridDefaultPagerPageSize = AppUtils.ToInt32(Form.PagerPageSize.Text.ToString());//实时更改分页表格默认行数，这个可以在分页改每页显示行数时重新永久保存
                    FMessageComm.AddMsg("分页表格默认行数保存成功。");

                    // Code lengths and voucher type are saved only when neither this account nor
                    // the affiliated agency is closed; otherwise a failure line is added for each,
                    // naming the agency in the second case.
                    if (Service.CheckIniOver())
                    {
                        FMessageComm.AddMsg("系统已经结账，科目编码长度保存失败。");
                        FMessageComm.AddMsg("系统已经结账，凭证类型保存失败。");
                    }
                    else
                    {
                        IHashObject o = Service.CheckAffiliatedAgencyIniOver();
                        if (AppUtils.ToBoolean(o["iniOver"]))
                        {
                            string companyName = o.GetValue<string>("companyName");
                            FMessageComm.AddMsg(string.Format("{0}已经结账，科目编码长度保存失败。", companyName));
                            FMessageComm.AddMsg(string.Format("{0}已经结账，凭证类型保存失败。", companyName));
                        }
                        else
                        {
                            // SetCodeLength runs its level checks before saving, and the success
                            // line is added only after it returns.
                            SetCodeLength();
                            FMessageComm.AddMsg("科目编码长度保存成功。");

                            // The voucher group number is the 1-based position of the selected
                            // entry, so the second entry, index 1, saves vtGroupNo 2. It is saved
                            // only when HasVoucher's retCode is zero or more; otherwise that
                            // errMsg is reported.
                            int vtGroupNo = Form.proof.SelectedIndex + 1;
                            IHashObject voucherobj = Service.HasVoucher();
                            if (voucherobj.GetValue<int>("retCode") >= 0)
                            {
                                Service.SaveCompanyRemark("vtGroupNo", System.Convert.ToString(vtGroupNo));
                                FMessageComm.AddMsg("凭证类型保存成功。");
                            }
                            else
                                FMessageComm.AddMsg(voucherobj.GetValue<string>("errMsg"));
                            // Runs whenever the save reaches this branch, whether or not the
                            // voucher type was accepted.
                            Service.AfterSetCodeLengthAndVoucherType();
                        }
                    }

                    // After a trade change, the common vouchers are reset and the voucher-type
                    // lock repeats Initialize's test without the affiliated-agency flag. An
                    // AllowChangeTradeAtype retCode of 1 disables both ddlHy and the preview
                    // button.
                    if (bChangeTrade)
                    {
                        Service.SetOftenVoucher();//修改企业类别后重设常用凭证
                        //再次控制凭证类型和企业类别是否可改
                        IHashObject voucherobj = Service.HasVoucher();
                        if (GlobalStaticParams.IniOver || voucherobj.GetValue<int>("retCode") < 0 || Service.HasOftenVoucher())
                            Form.proof.IsEnabled = false;
                        IHashObject allowordeny = Service.AllowChangeTradeAtype();
                        Form.ddlHy.IsEnabled = AppUtils.ToInt32(allowordeny["retCode"]) != 1;
                        Form.btnPreviewAtype.IsEnabled = Form.ddlHy.IsEnabled;
                    }                    

                    FMessageComm.ShowMsg();
                });
        }

        /// <summary>
        /// 保存企业类别，类别有变化时先确认，完成后回调
        /// </summary>
        private void ChangeTradeAtype(MessageComm FMessageComm, CallAction OnFinished)
        {
            // nTradeId is the selector's value; zero or less, or the same as FAccountTradeId,
            // means no change, and OnFinished runs at once.
            int nTradeId = AppUtils.ToInt32(Form.ddlHy.Value);

            if (nTradeId > 0 && nTradeId != FAccountTradeId)
            {
                // Every outcome here ends in OnFinished: declining, a refusal from
                // AllowChangeTradeAtype with retCode 1, or completion of ChangeTradeAtype on the
                // server. The caller's remaining saves therefore run on each of these paths.
                MessageBox.Ask("更改企业类别会覆盖科目表、存货核算方法等关键数据，请确认备份账套后操作。是否继续？", new string[] { " 是 ", " 否 " }, delegate(int result)
                    {                        
                        if (result == 0)
                        {
                            IHashObject o = Service.AllowChangeTradeAtype();

                            if (AppUtils.ToInt32(o["retCode"]) != 1)
                            {
                                Service.ChangeTradeAtype(nTradeId, delegate()
                                    {
                                        // bChangeTrade and FAccountTradeId are set only in the
                                        // server's completion callback, before OnFinished, so the
                                        // caller sees the new trade.
                                        bChangeTrade = true;
                                        FAccountTradeId = nTradeId;
                                        FMessageComm.AddMsg("企业类别保存成功。");
                                        if (OnFinished != null)
                                        {
                                            OnFinished();
                                        }
                                    });
                            }
                            else
                            {
                                // A refused change leaves FAccountTradeId as it was and adds the
                                // server's errMsg to the shared message list.
                                FMessageComm.AddMsg(o.GetValue<string>("errMsg"));
                                if (OnFinished != null)
                                    OnFinished();
                            }
                        }
                        else
                        {
                            if (OnFinished != null)
                                OnFinished();
                        }
                    });
            }
            else
            {
                //企业类型值没有修改直接调用finished
                if (OnFinished != null)
                    OnFinished();

            }
        }

        #endregion

        /// <summary>
        /// 退出
        /// </summary>
        internal void OnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 修改单据打印密码
        /// </summary>
        internal void OnChangePrintPasswordClick(object sender, EventArgs e)
        {
            // The print-password dialog is its own action, shown modally.
            ChangePrintPasswordAction action = new ChangePrintPasswordAction();
            action.ExecuteModal();
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for this window.
            AppUtils.ExecHelp("文件/账套选项", false);
        }

        #region 财务设置

       /// <summary>
        /// 保存存货与应收应付会计核算结算选项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSaveCBPZClick(object sender, EventArgs e)
        {
            //先处理提交一个MessageHandle警告框，因为不管哪个选项出错都可以保存其他选项，错误组件提示也只能保存一种，所以适用这个
            MessageComm FMessageComm = new MessageComm();

            // The three blocking states are fetched fresh from the service. The inventory
            // accounting method is saved only when all three are false, the same conditions
            // Initialize uses to disable rgAccounting, apart from the affiliated-agency flag.
            bool FReadOnly = Service.CheckIniOver();
            bool bEditChangePrice = Service.HasBillChangePrice();
            bool bEditIniGoodsStock = Service.HasBillIniGoodsStock();
            
            if (!FReadOnly && !bEditChangePrice && !bEditIniGoodsStock)
            {
                // SaveInventoryAccounting receives the selected radio index; -1, -2 and -3 map to
                // specific failure lines, and any other result counts as success.
                switch (Service.SaveInventoryAccounting(Form.rgAccounting.SelectedIndex))
                {
                    case -1:
                        {
                            FMessageComm.AddMsg("数据更新失败，请稍后重试。");
                            break;
                        }
                    case -2:
                        {
                            FMessageComm.AddMsg("系统已经结账，存货核算方式保存失败。");
                            break;
                        }
                    case -3:
                        {
                            FMessageComm.AddMsg("修改存货核算方式将造成先进先出法存货期间负库存，不能修改。");
                            break;
                        }
                    default:
                        {
                            FMessageComm.AddMsg("存货核算方式保存成功。");
                            break;
                        }
                }
            }
            else
            {
                // When several blockers hold, only the first in this order is reported: closed,
                // price-change bills, then opening stock bills.
                if (FReadOnly)
                    FMessageComm.AddMsg("系统已经结账，存货核算方式保存失败。");
                else if (bEditChangePrice)
                    FMessageComm.AddMsg("账套中存在调价单，存货核算方式保存失败。");
                else if (bEditIniGoodsStock)
                    FMessageComm.AddMsg("账套中存在无仓库的库存期初结单，存货核算方式保存失败。");
            }

            // The receivable and payable settlement types and the zero-cost choice are saved
            // whatever the inventory result, and their success lines are added without checking a
            // return value.
            Service.UpdateARSettleType(Form.rgARSettleType.SelectedIndex);
            FMessageComm.AddMsg("应收结算类型保存成功。");

            Service.UpdateAPSettleType(Form.rgAPSettleType.SelectedIndex);
            FMessageComm.AddMsg("应付结算类型保存成功。");
            //更新零成本出库选择
            Service.UpdateZeroCost(GetZeroCostSelect(), (Form.chkMinusIsZero.IsChecked) ? 1 : 0);
            // The negative-as-zero flag is stored under option 164 in GlobalStaticParams, matching
            // the value just sent to UpdateZeroCost.
            GlobalStaticParams.SetOneSysCon(164, (Form.chkMinusIsZero.IsChecked) ? 1 : 0);
            FMessageComm.AddMsg("零成本出库选择保存成功。");

            FMessageComm.ShowMsg();

        }

        /// <summary>
        /// 获取选择零成本出库是0还是1
        /// </summary>
        private int GetZeroCostSelect()
        {
            // ZeroCost1 maps to 0 and anything else to 1, the same mapping DoFormLoaded uses when
            // it sets the radios from ZeroCostSelect.
            if (Form.ZeroCost1.IsChecked)
                return 0;
            else
                return 1;
        }

        /// <summary>
        /// 给路径排布创建图标和名称
        /// </summary>
        /// <param name="hblock"></param>
        /// <param name="param"></param>
        private void CreateCostStyle(HBlock hblock, IHashObject param)
        {
            // Starting from an empty block, the first two labels get no arrow between them, and an
            // arrow goes before the third and each later label; any items the block already holds
            // count toward the threshold of two.
            if (hblock.Items.Count >= 2)
            {
                Image arrowimg = new Image();
                arrowimg.Url = "/ClientCommonLibrary;component/Images/账套选项箭头.png";
                arrowimg.UrlKind = UrlKind.Absolute;
                arrowimg.VAlign = System.Windows.VerticalAlignment.Center;
                hblock.Items.Add(arrowimg);
            }
            Label lb = new Label();
            lb.Text = param.GetValue<string>("costname");
            hblock.Items.Add(lb);
        }

        /// <summary>
        /// 初始化加载零成本出库选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            //初始化路径排布
            IList FSource = ServerContext["ZeroCostSource"] as IList;
            // Rows with costmode 0 go to ZeroCostSource1 and every other costmode to
            // ZeroCostSource2, in source order; both blocks are rendered once, after all items are
            // added.
            foreach (IHashObject param in FSource)
            {
                if (param.GetValue<int>("costmode") == 0)
                {
                    CreateCostStyle(Form.ZeroCostSource1, param);
                }
                else
                {
                    CreateCostStyle(Form.ZeroCostSource2, param);
                }            
            }
            Form.ZeroCostSource1.Render();
            Form.ZeroCostSource2.Render();
            //初始化为零成本选择
            if (Func.StringToInt(ServerContext["ZeroCostSelect"]) == 0)
            {
                // ZeroCostSelect 0 checks the first option and any other value checks the second,
                // so exactly one of the two is checked.
                Form.ZeroCost1.IsChecked = true;
                Form.ZeroCost2.IsChecked = false;
            }
            else
            {
                Form.ZeroCost1.IsChecked = false;
                Form.ZeroCost2.IsChecked = true;
            }


        }

        #endregion

        /// <summary>
        /// 打开高级配置界面
        /// </summary>
        internal void DobtnMoreConfigConfig(object sender, EventArgs e)
        {
            // Opens the advanced configuration dialog modally; nothing on this form is reloaded
            // afterwards.
            AdvancedConfigAction a = new AdvancedConfigAction();
            a.Form.ShowModal();
        }


        #region 会计科目界面

        /// <summary>
        /// 预览内置会计科目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnPreviewAtypeClick(object sender, EventArgs e)
        {
            // Preview needs a selected trade entry with a positive tradeid, and otherwise nothing
            // opens; the id reaches the preview form through its PageParams.
            IHashObject selecteditem = Form.ddlHy.SelectedItem as IHashObject;
            if(selecteditem == null || selecteditem.GetValue<int>("tradeid") <= 0)
                return;
            PreviewAtypeAction paa = new PreviewAtypeAction();
            paa.Form.PageParams["TradeID"] = selecteditem.GetValue<int>("tradeid");
            paa.Form.ShowModal();
        }

        /// <summary>
        /// 改变企业类别变化显示对应的会计科目编码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoTradeAtypeChange(object sender, EventArgs e)
        {
            // The grid is refilled from GetAtypeLength with the newly selected trade and the
            // stored FAccountTradeId, so the shown lengths follow the selection before anything is
            // saved.
            int ntradeId = AppUtils.ToInt32(Form.ddlHy.Value);
            Form.codeLength.Refresh(Service.GetAtypeLength(ntradeId, FAccountTradeId));
        } 

        #endregion


        #region 动态配置界面
        //给手风琴的每个节点添加顶级节点事件
        internal void OnEntriesConfigTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            // Called for each node as the tree renders, passing it to RenderNode.
            RenderNode(e.Node);
        }

        //渲染根节点
        private void RenderNode(TreeNode tn)
        {
        }

        private void RefTreeNodeIcon(TreeNodeCollection tns)
        {
            // Walks the collection depth-first, handing each node to RenderNode before its
            // children.
            foreach (TreeNode tn in tns)
            {
                RenderNode(tn);
                if (tn.ChildNodes.Count > 0)
                    RefTreeNodeIcon(tn.ChildNodes);
            }
        }

        internal void OnEntriesConfigTreeChanged(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// 点击动态页项事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dynamicPageItem_OnItemClick(object sender, DynamicEventArgs e)
        {
            //取消其他动态页项的选中状态
            for (int i = 0; i < Form.vPageItem.Items.Count; i++)
            {
                // Only CMDynamicItem entries are touched, and every item other than the sender is
                // deselected.
                if (Form.vPageItem.Items[i] is CMDynamicItem)
                {
                    if (Form.vPageItem.Items[i] != sender)
                        (Form.vPageItem.Items[i] as CMDynamicItem).Selected = false;
                }
            }

            //保证全盘检查后触发选中的是当前项目
            (sender as CMDynamicItem).Selected = true;

            //刷新配置页面
            RefreshPage(e.PageId);
        }



        /// <summary>
        /// 修改虚拟库存，滞销库存，零库存的配置选项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void doVirtualCheckBoxChange(object sender, EventArgs e)
        {
            if (sender is CheckBox)
            {
                // The option id comes from the checkbox's VersionTag and the state is 1 or 0.
                // Unlike the dynamic options, nothing is written to GlobalStaticParams here, and
                // the completion callback is empty.
                int nConId = AppUtils.ToInt32((sender as CheckBox).VersionTag);
                int nStats = ((sender as CheckBox).IsChecked) ? 1 : 0;
                Service.SetVirtualStockConfig(nConId, nStats, delegate()
                {
                });
            }
        }

        #endregion
    }
}
