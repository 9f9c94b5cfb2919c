/*
 * Drives the dialog that adds, copies, views or edits one trading-unit record, with its pinyin
 * code, settlement rule and stop and outsourcing flags. Initialize reads the page parameters into
 * the shared mode and id fields, then either only fetches a fresh user code or loads the stored
 * record through the service and pushes it into the form with GetFromData. Saving runs CheckData
 * first and then UpdateAdd, which inserts or updates through the service and raises the add or
 * modify event. The isEnabled flag lets DoClosing ask whether to save before the window closes.
 * Checkbox and radio handlers check usage with the server or keep the settlement inputs
 * consistent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Carpa.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using CommonServer.BaseTypeInfo.Proxy;

namespace CommonClient.BaseTypeInfo
{
    public class BtypeInfoAction : PageAction<BtypeInfoForm, BtypeInfoServiceProxy>
    {
        #region "成员变量"

        /// <summary>
        /// Upper bound of txtRdate whenever the date-kind dropdown is at index 0; index 1 uses the
        /// range 1..999 instead.
        /// </summary>
        private const int maxValue = 10000000;
        private string typeId;			//typeId
        private string parId;           //父节点类型ID
        private string copyId;          //副本编码
        private OperationMode operateMode;	//操作模式

        /// <summary>
        /// Raised after an insert with the add-child flag and the new type id, or an empty id when
        /// the server reports a negative result.
        /// </summary>
        public event UpdateListAfterAddEventHandler OnUpdateListAfterAdd;
        public event UpdateListAfterModifyEventHandler OnUpdateListAfterModify;
        	
        /// <summary>
        /// When true, DoClosing cancels the close and asks whether to save; only DoCancel sets it
        /// true, and saving sets it false first.
        /// </summary>
        private bool isEnabled = false;
        private bool isListAdd = false;
        /// <summary>
        /// Also decides parId in Initialize and the parent checks in CheckData; a save with the
        /// copy box checked resets it to false.
        /// </summary>
        private bool isAddChild;

        /// <summary>
        /// Starts empty for a fresh add and otherwise holds the page's baseData; an add writes the
        /// chosen area, employee, settlement unit and stop flag into it.
        /// </summary>
        private IHashObject initialData;

        #endregion

        public BtypeInfoAction(BtypeInfoForm form): base(form)
        {
        }

        public BtypeInfoAction()
        {
        }

        /// <summary>
        /// Builds the form from the BtypeInfo.gaml layout by path.
        /// </summary>
        protected override BtypeInfoForm CreateForm()
        {
            return GamlReader.LoadForm<BtypeInfoForm>("BaseTypeInfo/BtypeInfo.gaml");
        }

        /// <summary>
        /// 初始化窗口
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The outsourcing checkbox is shown only when the main version string is "GM".
            Form.chkWeiWai.IsVisible = VersionSystem.PubMainVersion == "GM" ? true : false; 

            HashObject hashObejct = (HashObject)PageParams;

            // 得到操作模式、父类类型、
            operateMode = hashObejct.GetValue<OperationMode>("cMode");
            typeId = hashObejct.GetValue<string>("typeId");
            copyId = hashObejct.GetValue<string>("copyId", "00000");
            isAddChild = hashObejct.GetValue<bool>("isAddChild");
            // When adding a child, the currently selected record (typeId) becomes the parent;
            // otherwise the caller passes the parent in parId.
            parId = (isAddChild ? hashObejct.GetValue<string>("typeId") : hashObejct.GetValue<string>("parId"));
            isListAdd = hashObejct.GetValue<bool>("isListAdd", false);

            // The copy checkbox decides, after an add, whether the entered values stay in the form
            // for the next record or are reset.
            Form.chkCopy.IsChecked = PageParams.GetValue<bool>("IsCopy", false);//chkCopyClick是在gaml中关联
            Form.rbRDate.IsChecked = true;//是否按日结算//rbChecked是在GAML中关联
            Form.txtMonth.IsEnabled = false;  //月控件不可用

            // A fresh add (copyId still the default "00000") starts from empty initial data;
            // copies and edits keep the caller's baseData, or an empty object when none is given.
            if (operateMode == OperationMode.StringAdd && copyId == "00000")
                initialData = new HashObject();
            else
                initialData = PageParams.GetValue<HashObject>("baseData") == null ? new HashObject() : PageParams.GetValue<HashObject>("baseData");

            // Only a fresh add, or an add that does not come from the list, skips loading; a list
            // add with a real copyId and every other mode loads record typeId from the server.
            if (operateMode == OperationMode.StringAdd && (!isListAdd || copyId == "00000"))
            {
                GetNextUserCode(parId);//取得当前编码的下一个可用编码
            }
            else
            {
                // The load callback fills the form, so everything inside it runs only after the
                // server answers, while the selector options set further down do not wait for it.
                Service.GetBtypeList(typeId, 0, result =>
                    {
                        Form.DataSource = result;
                        IHashObject ndxData = result;

                        // A list copy uses the loaded record as a template: it gets its own new
                        // user code, and its id and settlement unit fields are blanked so
                        // GetFromData leaves the settlement selector empty.
                        if (operateMode == OperationMode.StringAdd)
                        {
                            GetNextUserCode(parId);//取得当前编码的下一个可用编码 
                            Form.txtDatename.SelectedIndex = 0;
                            Form.txtRdate.MaxValue = maxValue;
                            Form.txtRdate.MinValue = 0;
                            if (ndxData != null)
                            {
                                ndxData["typeid"] = string.Empty;
                                ndxData["settletypeid"] = string.Empty;
                                ndxData["settletypename"] = string.Empty;
                            }
                        }
                        // Runs for every loaded record, before the mode-specific locking below, so
                        // the locked controls already show the stored values.
                        GetFromData(ndxData);

                        if (operateMode == OperationMode.Modify)
                        {
                            //屏蔽相关按钮
                            Form.chkCopy.IsEnabled = false;
                            // The caller's isShowButton decides whether an edit can change
                            // anything; when false the panel, tabs, stop box and OK button are all
                            // off, as in Refuse mode.
                            bool isContentVisible = hashObejct.GetValue<bool>("isShowButton");
                            Form.conpanel.IsEnabled = isContentVisible;
                            Form.tabPage1.IsEnabled = isContentVisible;
                            Form.tabPage2.IsEnabled = isContentVisible;
                            Form.tabPage3.IsEnabled = isContentVisible;
                            // 判断是否还有子级
                            Form.chkStop.IsEnabled = isContentVisible && !(ndxData.GetValue<int>("sonnum") > 0);
                            Form.btnOk.IsVisible = isContentVisible;
                        }

                        if (operateMode == OperationMode.Refuse)
                        {
                            Form.chkCopy.IsEnabled = false;
                            Form.conpanel.IsEnabled = false;
                            Form.tabPage1.IsEnabled = false;
                            Form.tabPage2.IsEnabled = false;
                            Form.tabPage3.IsEnabled = false;
                            Form.chkStop.IsEnabled = false;
                            Form.btnOk.IsVisible = false;
                        }

                        // A record that is still being added has no id yet, so the QR button stays
                        // off; otherwise it carries a brace-wrapped text with the server code,
                        // current database name, the fixed function type "btype" and this typeId.
                        if (operateMode == OperationMode.StringAdd)
                            Form.btnQRCode.IsEnabled = false;
                        else
                        {
                            Form.btnQRCode.IsEnabled = true;
                            Form.btnQRCode.QrCode.Data = ("{" + string.Format("\"serverid\":\"{0}\",\"dbname\":\"{1}\",\"functype\"=\"btype\",\"typeid\"=\"{2}\"", Service.GetServerUniqueCode(), GlobalStaticParams.CurrPubDbName, typeId)) + "}";
                        }

                        // Called last so the read-only locking applies to values that GetFromData
                        // has already written.
                        SetFieldDisable();
                     
                    }
                );
            }

            // The area, employee and settlement-unit selectors are each given the single option
            // BaseSelectOption.None.
            Form.txtArea.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>(){ BaseSelectOption.None };

            //增加经办人选择器增加一级权限
            Form.txtEmployee.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.None };

            //增加结算单位选择器增加一级权限的处理
            Form.edtSettleBType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.None };

            Form.Focus();
        }
       
        #region 事件处理
        /// <summary>
        ///  增加和修改的确认按钮单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnOkClick(object sender, EventArgs e)
        {
            // Cleared before validation so a close after this save does not ask again.
            isEnabled = false;
            // UpdateAdd(false) keeps the window open after an add; DoClosing passes true instead
            // so the form closes once the add finishes.
            CheckData(() => UpdateAdd(false));
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <param name="runOver"></param>
        private void CheckData(Action runOver)
        {
            // 检查
            UIUtils.CheckError(Form.txtFullName.Text.Trim() == "", "单位全名不能为空。");

            string specialChar;
            // The same text is both the list passed to CheckSpecialChar for the user code and full
            // name and the list shown to the user.
            specialChar = "(,%,),&,`,;,',\"";
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(specialChar, Form.txtUserCode.Text)
                               || CommonFunc.CheckSpecialChar(specialChar, Form.txtFullName.Text),
                               string.Format("编号和全名均不能包含以下特殊字符:\n{0}。 ", specialChar));
            // When adding a child, typeId is the parent, so the settlement unit may not be the
            // parent itself; an empty selector value skips this check.
            UIUtils.CheckError(operateMode==OperationMode.StringAdd && isAddChild && !string.IsNullOrEmpty(Form.edtSettleBType.Value + "") && typeId == (Form.edtSettleBType.Value+""),"不能选择父类供应商为结算单位。");

            UIUtils.CheckError(Form.txtPricename.SelectedIndex == -1, "预设采购价不能为空。");

            // Fills an empty pinyin code and short name from the full name, so the data saved
            // later always has them.
            GetNamePY();

            // 检查在往来单位多编码中是否有数据
            if (isAddChild)
            {
                // This lookup returns its result directly, unlike the callback-based service
                // calls; a non-empty name means the parent already has other-code data.
                string fullName = Service.GetBtypeOtherCodeFullName(parId);

                if (string.IsNullOrEmpty(fullName))
                    runOver.Invoke();
                else
                {
                    string message = string.Format("供应商【{0}】已经设置了往来单位多编码数据，当前操作将清空供应商【{0}】往来单位多编码数据，是否继续？", fullName);
                    // Answering No ends here without calling runOver, so nothing is saved; Yes
                    // deletes the parent's other-code data and saves only after that delete
                    // completes.
                    MessageCommonBox.ConfirmYesNo(message, isYes => 
                                {
                                    if (isYes)
                                        Service.DeleteBtypeOtherCode(parId, () => { runOver.Invoke(); });
                                });
                }
            }
            else
            {
                runOver.Invoke();
            }
            
        }

        /// <summary>
        /// 取公共往来单位结算方式
        /// </summary>
        /// <returns></returns>
        private int GetSettleMode()
        {
            //固定日结
            if (Form.rbRDate.IsChecked && Form.txtDatename.SelectedIndex == 1)
                return 3;

            else if (Form.rbMonth.IsChecked)
                return 2;

            return 1;
        }

        /// <summary>
        /// 取公共往来单位结算日期
        /// </summary>
        /// <returns></returns>
        private string GetSettleDate()
        {
            // The value comes from the day box in by-day mode and from the month box otherwise;
            // DoRDClick sets the inactive box to "0".
            if (Form.rbRDate.IsChecked)
                return Form.txtRdate.Text;
            else
                return Form.txtMonth.Text;
        }

        /// <summary>
        /// 更新编辑信息
        /// </summary>
        private void UpdateAdd(bool isCancel)
        {
            // 保存的数据.
            IHashObject hashObject = new HashObject();
            // The empty object made above is replaced by the form's own saved data.
            hashObject = Form.SaveData(true, true);


            //保留注释后面的空格
            string comments = hashObject.GetValue<string>("comment","");
            // A missing or empty comment is stored as an empty string; any other comment loses its
            // trailing whitespace.
            hashObject["comment"] = string.IsNullOrEmpty(comments) ? string.Empty : comments.TrimEnd();

            // Settlement mode and date come from the radio state rather than the raw controls, so
            // the stored pair always matches GetSettleMode's 1/2/3 rule.
            hashObject["settlemode"] = GetSettleMode(); //结算方式
            hashObject["rdate"] = GetSettleDate();      //结算日期

            if (operateMode == OperationMode.StringAdd)
            {
                initialData["areatypeid"] = Form.txtArea.Value + "";
                initialData["areaname"] = Form.txtArea.Text;
                initialData["etypeid"] = Form.txtEmployee.Value + "";
                initialData["ename"] = Form.txtEmployee.Text;
                initialData["settlebtypeid"] = Form.edtSettleBType.Value;
                initialData["settlebtypename"] = Form.edtSettleBType.Text;
                
                initialData["deleted"] = Form.chkStop.IsChecked;
                // The stop and outsourcing flags travel as separate 1/0 arguments next to the form
                // data.
                Service.InsertBtypeInfo(hashObject, parId, Form.chkStop.IsChecked ? 1 : 0, Form.chkWeiWai.IsChecked ? 1 : 0, result =>
                    {
                        // A non-negative result means the insert succeeded and @NewTypeID holds
                        // the new record's id.
                        if (result.GetValue<int>("result") >= 0)
                        {
                            SetRightGroupAction rightAction = new SetRightGroupAction();
                            // Captured now because the copy path below can set isAddChild to false
                            // before the rights callback runs, and the event must report the value
                            // in effect at save time.
                            bool tempAddChild = isAddChild;
                            // The list is told about the new record only after base rights of kind
                            // "S" are set for it.
                            rightAction.SetBaseRight("S", result.GetValue<string>("@NewTypeID"), () =>
                            {
                                if (OnUpdateListAfterAdd != null)
                                {
                                    OnUpdateListAfterAdd(tempAddChild, result.GetValue<string>("@NewTypeID"));
                                }
                            });
                        }
                        else
                        {
                            if (OnUpdateListAfterAdd != null)
                            {
                                // A failed insert still raises the event, with an empty id, so the
                                // list side is told in both cases.
                                OnUpdateListAfterAdd(isAddChild, "");
                            }
                        }

                        if (Form.chkCopy.IsChecked)
                        {
                            // Both branches give false, so further saves from this copied form add
                            // siblings under the same parId rather than children.
                            this.isAddChild = (isAddChild ? !isAddChild : isAddChild);
                            // Each new record needs its own code, while the other entered values
                            // stay for the next record.
                            GetNextUserCode(parId);//取得当前编码的下一个可用编码
                            //清空数据
                            Form.txtName.Text = "";
                            Form.txtNamePY.Text = "";
                            int lastDateNameIndex = Form.txtDatename.SelectedIndex;
                            Form.txtDatename.SelectedIndex = lastDateNameIndex;
                            // Restores the day-box range that matches the current date kind: index
                            // 0 allows 0..maxValue, any other index 1..999.
                            if (lastDateNameIndex == 0)
                            {
                                Form.txtRdate.MaxValue = maxValue;
                                Form.txtRdate.MinValue = 0;
                            }
                            else
                            {
                                Form.txtRdate.MaxValue = 999;
                                Form.txtRdate.MinValue = 1;
                            }
                        }
                        else
                        {
                            //将添加页面数据初始化；
                            CommonFunc.InitBasicFormData(Form);
                            Form.txtPricename.SelectedIndex = 0;
                            Form.txtDatename.SelectedIndex = 0;
                            Form.txtRdate.MaxValue = maxValue;
                            Form.txtRdate.MinValue = 0;
                            Form.rbRDate.IsChecked = true;
                            // Called directly so the day and month inputs are enabled to match the
                            // by-day radio that was just set.
                            DoRDClick(null, null);//设置询价单有效期文本框使能状态

                            GetNextUserCode(parId);//取得当前编码的下一个可用编码
                        }

                        // 退出
                        if (isCancel)
                            Form.DoOk();
                    });
            }
            else
            {
                //处理往来单位引用情况，供应商自已成为了自已的结算单位，设置为自己结算自己
                if (hashObject.GetValue<string>("settlebtypeid", string.Empty) == typeId)
                {
                    hashObject["settlebtypeid"] = string.Empty;
                }

                Service.UpdateBtypeInfo(hashObject, typeId, Form.chkStop.IsChecked ? 1 : 0, Form.chkWeiWai.IsChecked ? 1 : 0, result =>
                    {
                        // Both cached copies of this record are dropped so later readers fetch the
                        // new values.
                        XWClientBaseInfoCache.InvalidateBaseInfoCache("bvtype", typeId);
                        XWClientBaseInfoCache.InvalidateBaseInfoCache("bwtype", typeId);

                        if (OnUpdateListAfterModify != null)
                        {
                            OnUpdateListAfterModify();
                        }
                        // An edit always closes the window once the server answers, whatever
                        // isCancel says.
                        Form.DoOk();
                    });
            }
        }

        /// <summary>
        /// 把基本信息赋值给GridPack控件
        /// </summary>
        private void GetFromData(IHashObject ndxData)
        {
            // A null record, as when nothing was loaded, only sets defaults for the dropdowns and
            // the day range.
            if (ndxData != null)//修改
            {
                Form.edtSettleBType.Value = ndxData.GetValue<string>("settletypeid");
                Form.edtSettleBType.Text = ndxData.GetValue<string>("settletypename");
                // 往来单位地址不在此处理。
                Form.txtArea.Value = ndxData.GetValue<string>("areatypeid");
                Form.txtArea.Text = ndxData.GetValue<string>("areaname");
                Form.txtEmployee.Value = ndxData.GetValue<string>("etypeid");
                Form.txtEmployee.Text = ndxData.GetValue<string>("ename");

                if (PageParams.GetValue<bool>("BlankData") == true)
                {
                    Form.chkStop.IsChecked = ndxData.GetValue<bool>("deleted");
                }
                else
                {
                    Form.chkStop.IsChecked = ndxData.GetValue<bool>("deleted");
                }

                // 结算方式
                if (ndxData.GetValue<int>("settlemode") == 1)
                {
                    Form.rbRDate.IsChecked = true;
                    Form.txtRdate.Text = ndxData.GetValue<string>("rdate");
                    Form.txtMonth.Text = "0";
                    Form.txtRdate.IsEnabled = true;
                    Form.txtDatename.IsEnabled = true;
                    Form.txtMonth.IsEnabled = false;
                    Form.txtDatename.SelectedIndex = 0;

                    Form.txtRdate.MaxValue = maxValue;
                    Form.txtRdate.MinValue = 0;
                }
                else if (ndxData.GetValue<int>("settlemode") == 2)
                {
                    Form.rbMonth.IsChecked = true;
                    Form.txtRdate.Text = "0";
                    Form.txtMonth.Text = ndxData.GetValue<string>("rdate");
                    Form.txtRdate.IsEnabled = false;
                    Form.txtDatename.IsEnabled = false;
                    Form.txtMonth.IsEnabled = true;
                    Form.txtDatename.SelectedIndex = 0;
                }
                else if (ndxData.GetValue<int>("settlemode") == 3)
                {
                    Form.rbRDate.IsChecked = true;
                    Form.txtRdate.Text = ndxData.GetValue<string>("rdate");
                    Form.txtMonth.Text = "0";
                    Form.txtRdate.IsEnabled = true;
                    Form.txtDatename.IsEnabled = true;
                    Form.txtMonth.IsEnabled = false;
                    Form.txtDatename.SelectedIndex = 1;

                    Form.txtRdate.MaxValue = 999;
                    Form.txtRdate.MinValue = 1;
                }

                // A record loaded as a copy template keeps its values but gets an empty short name
                // and pinyin and an unchecked outsourcing box.
                if (operateMode == OperationMode.StringAdd)
                {
                    Form.chkWeiWai.IsChecked = false;
                    Form.txtName.Text = "";
                    // 增加的时候，首先清空拼音
                    Form.txtNamePY.Text = "";
                }
            }
            else
            {
                Form.txtPricename.SelectedIndex = 0;
                Form.txtDatename.SelectedIndex = 0;
                Form.txtRdate.MaxValue = maxValue;
                Form.txtRdate.MinValue = 0;
            }
        }

        /// <summary>
        /// 取得编码
        /// </summary>
        private void GetNextUserCode(string id)
        {
            // The code comes back asynchronously and is written into the user code box when it
            // arrives, so a value typed before then is overwritten.
            Service.GetNextUserCode(id, result => { Form.txtUserCode.Text = result; });
        }

        /// <summary>
        /// 刚刚选中全称失去焦点时，获取拼音
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnFullNameLostFocus(object sender, EventArgs e)
        {
            string employeeFullName = Form.txtFullName.Text.Trim();            
            // Leaving the full-name box always recomputes the pinyin, overwriting any pinyin
            // already entered; GetNamePY, by contrast, fills only a blank one.
            Form.txtNamePY.Text = StringUtils.GetPinyinCode(employeeFullName,false);
        }

        /// <summary>
        /// 得到拼音
        /// </summary>
        private void GetNamePY()
        {
            string userFullName = Form.txtFullName.Text.Trim();
            if (Form.txtNamePY.Text.Trim() == "")
            {   
                //拼音码
                Form.txtNamePY.Text = StringUtils.GetPinyinCode(userFullName, false);
            }
            // The short name defaults to the trimmed full name when left blank.
            if (Form.txtName.Text.Trim() == "")
            {
                Form.txtName.Text = userFullName;
            }
        }

        /// <summary>
        /// 往来单位与委外相关单据是否发生过业务往来
        /// </summary>
        internal void DoWeiWaiClick(object sender, EventArgs e)
        {
            // Only the act of unchecking during an edit is checked with the server; checking it,
            // or any change while adding, needs no check.
            if (Form.chkWeiWai.IsChecked || operateMode != OperationMode.Modify)
                return;

            Service.CheckWeiWai(typeId, data =>
                {
                    // The flags are tested in order QC, Wei, BatchConsignTask and only the first
                    // true one is reported; each message puts the checkmark back. With no flag set
                    // the box stays unchecked.
                    if (data.GetValue<bool>("QC"))
                        Galbenia.Windows.Common.MessageBox.Show(string.Format("往来单位[{0}]存在期初数据，不能取消。", Form.txtFullName.Text),
                                               () => { Form.chkWeiWai.IsChecked = true; });
                    else if (data.GetValue<bool>("Wei"))
                        Galbenia.Windows.Common.MessageBox.Show(string.Format("往来单位[{0}]在委外业务单据中被使用过，不能取消。", Form.txtFullName.Text),
                                               () => { Form.chkWeiWai.IsChecked = true; });
                    else if (data.GetValue<bool>("BatchConsignTask"))
                        Galbenia.Windows.Common.MessageBox.Show("该加工单位在批次加工单中被使用过，不能取消。",
                                               () => { Form.chkWeiWai.IsChecked = true; });
                }
            );
        }

        /// <summary>
        /// 往来单位是否有往来关系，是否被引用过
        /// </summary>
        internal void DoStopClick(object sender, EventArgs e)
        {
            // Only the act of checking the stop box during an edit triggers the usage checks;
            // unchecking never prompts.
            if (!Form.chkStop.IsChecked || operateMode != OperationMode.Modify)
                return;

            string useTypeId = (operateMode == OperationMode.StringAdd) ? "00000" : typeId;

            // The server reports three usages: a running balance (RP), inquiry records (Xun) and
            // use as another unit's settlement unit (UseBySettle); a missing flag counts as false.
            Service.CheckStop(useTypeId, data =>
            {
                bool useByRelated = data.GetValue<bool>("RP", false);
                bool xun = data.GetValue<bool>("Xun", false);
                bool useBySettle = data.GetValue<bool>("UseBySettle", false);

                // No usage at all leaves the box checked without asking anything.
                if (!(useByRelated || xun || useBySettle))
                    return;

                // Questions are asked one after another in the order balance, inquiry, settlement;
                // button index 0 is Yes, and any No unchecks the box and ends the chain.
                if (useByRelated)
                {
                    string message = string.Format("往来单位[{0}]有往来余额，是否停用？", Form.txtFullName.Text);
                    string[] buttons = new string[2] { " 是 ", " 否 " };

                    Galbenia.Windows.Common.MessageBox.Ask(message, buttons, result =>
                    {
                        if (result == 0)
                        {
                            Form.chkStop.IsChecked = true;
                            if (xun)
                            {
                                string inquiryMessage = string.Format("往来单位[{0}]在询价单中有记录，是否停用？", Form.txtFullName.Text);
                                string[] inquiryBtns = new string[2] { " 是 ", " 否 " };
                                Galbenia.Windows.Common.MessageBox.Ask(inquiryMessage, inquiryBtns, xunResult =>
                                    {
                                        if (xunResult == 0)
                                        {
                                            Form.chkStop.IsChecked = true;
                                            // The settlement question is asked only while the
                                            // settlement selector is visible; when it is hidden,
                                            // an earlier Yes leaves the box checked.
                                            if (Form.edtSettleBType.IsVisible)
                                            {
                                                if (useBySettle)
                                                {
                                                    string settleMessage = string.Format("往来单位[{0}]已被选为结算单位，是否停用？", Form.txtFullName.Text);
                                                    string[] settleBtns = new string[2] { " 是 ", " 否 " };
                                                    Galbenia.Windows.Common.MessageBox.Ask(settleMessage, settleBtns, settleResult =>
                                                                  {
                                                                      Form.chkStop.IsChecked = settleResult == 0;
                                                                  });
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Form.chkStop.IsChecked = false;
                                        }

                                    });
                            }
                            else
                            {
                                if (Form.edtSettleBType.IsVisible)
                                {
                                    if (useBySettle)
                                    {
                                        string message1 = string.Format("往来单位[{0}]已被选为结算单位，是否停用？", Form.txtFullName.Text);
                                        string[] buttons1 = new string[2] { " 是 ", " 否 " };
                                        Galbenia.Windows.Common.MessageBox.Ask(message1, buttons1, result1 =>
                                        {
                                            Form.chkStop.IsChecked = result1 == 0;
                                        });
                                    }
                                }
                            }
                        }
                        else
                        {
                            Form.chkStop.IsChecked = false;
                        }
                    });
                }
                else if (xun)
                {
                    string message = string.Format("往来单位[{0}]在询价单中有记录，是否停用？", Form.txtFullName.Text);
                    string[] buttons = new string[2] { " 是 ", " 否 " };
                    // Here there is no balance, so the chain starts at the inquiry question.
                    // Example: Xun and UseBySettle true with a visible selector asks two
                    // questions, and No on the second unchecks the box.
                    Galbenia.Windows.Common.MessageBox.Ask(message, buttons, result =>
                    {
                        if (result == 0)
                        {
                            Form.chkStop.IsChecked = true;
                            if (Form.edtSettleBType.IsVisible)
                            {
                                if (useBySettle)
                                {
                                    string message1 = string.Format("往来单位[{0}]已被选为结算单位，是否停用？", Form.txtFullName.Text);
                                    string[] buttons1 = new string[2] { " 是 ", " 否 " };
                                    Galbenia.Windows.Common.MessageBox.Ask(message1, buttons1, result1 =>
                                    {
                                        Form.chkStop.IsChecked = result1 == 0;
                                    });
                                }
                            }
                        }
                        else
                        {
                            Form.chkStop.IsChecked = false;
                        }

                    });
                }
                else
                {
                    // Only the settlement usage is set here; with the selector hidden nothing is
                    // asked and the box stays checked.
                    if (Form.edtSettleBType.IsVisible)
                    {
                        string message = string.Format("往来单位[{0}]已被选为结算单位，是否停用？", Form.txtFullName.Text);
                        string[] buttons = new string[2] { " 是 ", " 否 " };
                        Galbenia.Windows.Common.MessageBox.Ask(message, buttons, result =>
                        {
                            Form.chkStop.IsChecked = result == 0;
                        });
                    }
                }
                return;

            });
        }

        /// <summary>
        /// 将表单中的文本框数据清空
        /// </summary>
        private void SetDataFieldNull()
        {
            Form.txtFullName.Text = "";
            Form.txtName.Text = "";
            Form.txtNamePY.Text = "";
            Form.txtTelandaddress.Text = "";//地址
            Form.txtPhone.Text = "";//联系电话
            Form.txtPerson.Text = "";//联系人
            Form.txtFax.Text = "";
            Form.txtPostcode.Text = "";
            Form.txtTaxnumber.Text = "";
            Form.txtBankandacount.Text = "";
            Form.txtBankacount.Text = "";
            Form.txtEmail.Text = "";
            Form.txtComment.Text = ""; //往来单位注释
            Form.txtRdate.Text = "";  //询价单有效期

            Form.txtPricename.SelectedIndex = 0;   //默认对外价
            Form.txtDatename.SelectedIndex = 0;   //默认按日
        }

        /// <summary>
        /// 窗口关闭前检查是否需要保存编辑的信息
        /// </summary>
        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (isEnabled)
            {
                // The close is cancelled first, so the window stays open until the user answers.
                e.Cancel = true;
                Galbenia.Windows.Common.MessageBox.Confirm("是否保存才编辑的基础资料？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。",
                                   isOk =>
                                   {
                                       if (isOk)
                                       {
                                           isEnabled = false;

                                           // The save runs with isCancel true, so an add closes
                                           // the form once it finishes and an edit always closes
                                           // it.
                                           CheckData(() => UpdateAdd(true));
                                       }
                                       else
                                       {
                                           // Declining closes the window through Form.Close(true).
                                           Form.Close(true);
                                       }
                                   });
            }
        }

        /// <summary>
        /// 退出基础资料修改，更改退出时编辑状态判断依据
        /// </summary>
        internal void DoCancel(object sender, EventArgs e)
        {
            // In read-only views the OK button is hidden, so isEnabled stays false and closing
            // does not ask to save.
            isEnabled = Form.btnOk.IsVisible;
        }

        /// <summary>
        /// 有效期文字前的单选按钮选中事件
        /// </summary>
        internal void DoRDClick(object sender, EventArgs e)
        {
            //按日选择
            if (Form.rbRDate.IsChecked)
            {
                // The enable state acts as a guard, so clicking the already-active radio again
                // does not reset the other box's value.
                if (!Form.txtRdate.IsEnabled)
                {
                    Form.txtRdate.IsEnabled = true;
                    Form.txtDatename.IsEnabled = true;
                    Form.txtMonth.Text = "0";
                    Form.txtMonth.IsEnabled = false;
                }
            }
            //按月选择
            else
            {
                if (!Form.txtMonth.IsEnabled)
                {
                    // Switching to by-month starts the month at "1", zeroes the day box and moves
                    // the date kind back to index 0.
                    Form.txtMonth.IsEnabled = true;
                    Form.txtMonth.Text = "1";
                    Form.txtRdate.Text = "0";
                    Form.txtDatename.SelectedIndex = 0;
                    Form.txtRdate.IsEnabled = false;
                    Form.txtDatename.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// 改变单据有效期的控制条件
        /// </summary>
        internal void DoDropDownChange(object sender, EventArgs e)
        {
            // Index 0 allows 0..maxValue; any other index allows 1..999, the same ranges used
            // after loading and after a save.
            if (Form.txtDatename.SelectedIndex == 0)
            {
                Form.txtRdate.MaxValue = maxValue;
                Form.txtRdate.MinValue = 0;
            }
            else
            {
                Form.txtRdate.MaxValue = 999;
                Form.txtRdate.MinValue = 1;
            }

            Form.txtRdate.Focus();
        }

        #endregion

        /// <summary>
        /// 设置一些基本信息是否允许修改
        /// </summary>
        private void SetFieldDisable()
        {
            // Only edits of existing records are locked, and a CompanyFlag of 0 locks nothing.
            if (operateMode != OperationMode.Modify)
                return;

            if (GlobalStaticParams.CompanyFlag == 0)
                return;

            // The first character of typeId picks the set of fields to lock: 's' or 'c' locks
            // names, contact, tax, bank and comment fields for any non-zero CompanyFlag.
            if (typeId[0] == 's' || typeId[0] == 'c') // 采购供应商或销售客户
            {
                Form.txtUserCode.IsReadOnly = true;
                Form.txtFullName.IsReadOnly = true;
                Form.txtName.IsReadOnly = true;
                Form.txtNamePY.IsReadOnly = true;
                Form.txtTelandaddress.IsReadOnly = true;
                Form.txtPhone.IsReadOnly = true;
                Form.txtTaxnumber.IsReadOnly = true;
                Form.txtBankandacount.IsReadOnly = true;
                Form.txtComment.IsReadOnly = true;
            }
            else if (typeId[0] == 'a' && GlobalStaticParams.CompanyFlag == 2)
            {
                Form.txtUserCode.IsReadOnly = true;
                Form.txtFullName.IsReadOnly = true;
                Form.txtNamePY.IsReadOnly = true;
                Form.txtName.IsReadOnly = true;
                Form.txtTelandaddress.IsReadOnly = true;
                Form.txtPerson.IsReadOnly = true;
                Form.txtAttnID.IsReadOnly = true;
                Form.txtMobile.IsReadOnly = true;
                Form.txtPhone.IsReadOnly = true;
                Form.txtFax.IsReadOnly = true;

                //往往单位价格政策，考虑到关联关系，锁定政策
                Form.txtPricename.IsReadOnly = true;
                Form.rbRDate.IsReadOnly = true;
                Form.txtRdate.IsReadOnly = true;
                Form.txtDatename.IsReadOnly = true;
                Form.rbMonth.IsReadOnly = true;
                Form.txtMonth.IsReadOnly = true;
                Form.chkUseQuality.IsReadOnly = true;
                Form.chkWeiWai.IsReadOnly = true;

                Form.txtTaxnumber.IsReadOnly = true;
                Form.txtEmail.IsReadOnly = true;
                Form.txtBankandacount.IsReadOnly = true;
                Form.txtPostcode.IsReadOnly = true;
                Form.txtBankacount.IsReadOnly = true;
                Form.txtTaxRegNum.IsReadOnly = true;
                Form.txtComment.IsReadOnly = true;
                Form.txtComment1.IsReadOnly = true;
                Form.txtComment2.IsReadOnly = true;
                Form.txtComment3.IsReadOnly = true;
                Form.txtComment4.IsReadOnly = true;
                Form.txtComment5.IsReadOnly = true;
                Form.txtComment6.IsReadOnly = true;
                Form.txtComment7.IsReadOnly = true;
                Form.txtComment8.IsReadOnly = true;

            }
        }
    }
}
