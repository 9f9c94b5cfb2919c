/*
 * Drives the dialog that adds or edits one salary item. Initialize reads the "id" page parameter
 * into fzID. A value of 0 sets up an empty form for adding. Any other value locks controls
 * according to the id and then loads the stored record. btnOKClick runs CheckValidate, packs the
 * form into a hash object and passes it to GZManageSalaryItem, turning negative return codes into
 * messages. AlertMsg carries a warning from Initialize to DoFormLoaded, and cbUse_Click asks for
 * confirmation before an item that already has salary data is switched off.
 */
namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    using System;
    using Galbenia.Windows.Controls;
    using IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy;
    using Galbenia.Windows.Common;
    using System.Collections;
    using Carpa.Collections;
    using Carpa.Net;
    using Galbenia.Windows.Gaml;
    using System.Windows.Controls;
    public class GZSalaryItemEditAction:PageAction<GZSalaryItemEditForm,GZSalaryItemEditServiceProxy>
    {        
        /// <summary>
        /// 工资系统内置的项目
        /// </summary>
        private const string Salary_Sys_Item = ";应发合计;应扣合计;实发合计;上期扣零结余;本期扣零;扣零实发;";
        /// <summary>
        /// 0 means a new item. Ids 1, 2 and 3 get their own control locks and are the only ids
        /// allowed to keep the reserved names checked in CheckValidate; any other id is an ordinary
        /// item.
        /// </summary>
        private int fzID;
        /// <summary>
        /// Set during Initialize but shown only in DoFormLoaded, so the message appears once the
        /// form is on screen; it is then cleared so it shows once.
        /// </summary>
        private string AlertMsg;

        public GZSalaryItemEditAction(GZSalaryItemEditForm form)
            : base(form)
        {
        }

        public GZSalaryItemEditAction()
        {
        }

        protected override GZSalaryItemEditForm CreateForm()
        {
            return GamlReader.LoadForm<GZSalaryItemEditForm>("WAManage/BusinessManage/Setting/GZSalaryItemEdit.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Without an "id" parameter fzID stays 0 and the form opens in add mode.
            if (this.PageParams.ContainsKey("id")) fzID = this.PageParams.GetValue<int>("id");

            if (this.fzID == 0)
            {
                this.Form.Title = "添加工资项目";
                this.Form.lbTitle.Text = "添加工资项目";

                this.Form.txtType.IsEnabled = false;
                this.Form.rblType.SelectedIndex = 0;
                this.Form.cbUse.IsChecked = true;
                // A new item starts on the first type option, so the account is fixed to the
                // subject returned for "AccruedWages_ID", the same value DoTypeChange sets for
                // that option.
                string typeId = GetSubjectA("AccruedWages_ID");
                string typeName = Service.GetFullNameByTypeId(typeId);

                IHashObject myhobj = new HashObject();
                myhobj["atypeid"] = typeId;
                myhobj["atypename"] = typeName;
                this.Form.txtType.DataField = "atypeid";
                this.Form.txtType.DisplayField = "atypename";
                // txtType is bound by field name, so it holds atypeid as its value and shows
                // atypename as its text.
                this.Form.DataSource = myhobj;
            }
            else
            {
                this.Form.Title = "修改工资项目";
                this.Form.lbTitle.Text = "修改工资项目";
                // Each fixed id unlocks a different control: id 1 only the account, id 2 only the
                // fixed flag, id 3 only the use checkbox.
                if (fzID == 1)
                {
                    this.Form.txtName.IsEnabled = false;
                    this.Form.rblType.IsEnabled = false;
                    this.Form.cbUse.IsEnabled = false;
                    this.Form.txtType.IsEnabled = true;
                    // Hiding cbIsFixed makes btnOKClick send IsFixed as an empty string instead of
                    // "Y" or "N".
                    this.Form.cbIsFixed.IsVisible = false;
                } else if (fzID == 2)
                {
                    this.Form.txtName.IsEnabled = false;
                    this.Form.rblType.IsEnabled = false;
                    this.Form.cbUse.IsEnabled = false;
                    this.Form.txtType.IsEnabled = false;
                    this.Form.cbIsFixed.IsEnabled = true;
                } else if (fzID == 3)
                {
                    this.Form.txtType.IsEnabled = false;
                    this.Form.txtName.IsEnabled = false;
                    this.Form.rblType.IsEnabled = false;
                    this.Form.cbUse.IsEnabled = true;
                    this.Form.cbIsFixed.IsVisible = false;

                }
                else
                {
                    //检查记录，可能会有有工资数据，部分情况下不让修改项目类型。
                    if (Service.CheckSalaryItemData(fzID))
                    {
                        this.AlertMsg = "本项目已经存在数据，不能再修改增减类型。";
                        this.Form.rblType.IsEnabled = false;
                    }
                }
                // LoadData runs after the locks above and can disable txtType again, for example
                // on id 1 when the stored type is not "D".
                LoadData();
            }
            // Set in both modes, so the account selector always receives the AddType parameter.
            this.Form.txtType.SelectorPageParams["AddType"] = true;
        }


        /// <summary>
        /// 获取会计科目的方法
        /// </summary>
        /// <param name="ProjectName"></param>
        /// <returns></returns>
        private string GetSubjectA(string ProjectName)
        {
            return Service.GetSubject(ProjectName);
        }

        private void LoadData()
        {
            // Only the first row is used; with no rows the edit form keeps its empty fields.
            IList Slist = Service.GetSalaryItemByID(fzID );
            if (Slist.Count > 0)
            {
                IHashObject rwhobj = Slist[0] as HashObject;
                this.Form.txtName.Text = rwhobj.GetValue<string>("name");
                
                this.Form.txtType.DataField = "atypeid";
                this.Form.txtType.DisplayField = "atypename";

                this.Form.DataSource = rwhobj;
                // The type is compared after ToUpper, so "d" also selects the second option. Any
                // other type leaves the option unchanged and locks the account.
                if (rwhobj["type"].ToString().ToUpper() == "D")
                    this.Form.rblType.SelectedIndex = 1;
                else
                    this.Form.txtType.IsEnabled = false;

                // The comparison ignores case. These checkboxes are only ever set to checked here,
                // never cleared.
                if (rwhobj["state"].ToString().ToLower().ToUpper() == "ENABLED")
                    this.Form.cbUse.IsChecked = true;
                if (rwhobj["isfixed"].ToString().ToUpper() == "Y")
                    this.Form.cbIsFixed.IsChecked = true;
            }

        }

        internal void btnOKClick(object sender, EventArgs e)
        {
            if (!CheckValidate()) return;
            char MyType;
            if (fzID == 0)
                MyType = 'A';
            else
                MyType = 'U';

            string MyName = this.Form.txtName.Text.Trim();
            char MyFlag;
            if (this.Form.rblType.SelectedIndex == 0)
                MyFlag = 'I';
            else
                MyFlag = 'D';
            string MyState;
            if (this.Form.cbUse.IsChecked)
                MyState = "Enabled";
            else
                MyState = "UnEnabled";
            string MyIsFixed = "";
            //是否是固定的项目
            if (this.Form.cbIsFixed.IsVisible)
            {
                if (this.Form.cbIsFixed.IsChecked)
                    MyIsFixed = "Y";
                else
                    MyIsFixed = "N";
            }
            IHashObject Obj = new HashObject();
            // 'A' is sent for a new item (fzID 0) and 'U' for an update, next to the id itself.
            Obj["MType"] = MyType;
            Obj["ID"] = fzID;
            Obj["Name"] = MyName;
            Obj["Type"] = MyFlag;
            Obj["State"] = MyState;
            // Order is always sent as 0.
            Obj["Orderid"] = 0;
            Obj["ATypeID"] = this.Form.txtType.Value;
            Obj["IsFixed"] = MyIsFixed;
            // -1, -4 and -5 each show a message and leave the dialog open. Any other return value
            // closes it through DoOk.
            int rwstate = Service.GZManageSalaryItem(Obj);
            if (rwstate == -1)
            {
                MessageBox.Show("不能保存数据，请检查数据的完整性。");
            } else if (rwstate == -4)
            {
                MessageBox.Show("数据库中已有相同的项目名称，不能保存，请重新录入。");
            } else if (rwstate == -5)
            {
                MessageBox.Show("工资项目总数不能超过40个。");
            }
            else
                this.Form.DoOk();
        }        

        /// <summary>
        /// 验证数据输入
        /// </summary>
        /// <returns></returns>
        private bool CheckValidate()
        {
            string inputname = this.Form.txtName.Text.Trim();
            // After any validation message closes, focus goes back to the name box, but only when
            // it is editable. It is disabled for ids 1, 2 and 3.
            MessageBoxShowClosedHandler msgBoxClosedHandler = delegate
            {
                if (this.Form.txtName.IsEnabled)
                    this.Form.txtName.Focus();
            };
            if (inputname == "")
            {
                MessageBox.Show("请输入工资项目信息。", msgBoxClosedHandler);
                return false;
            }
            // The list wraps every name in semicolons, so searching ";name;" matches only whole
            // entries. A name that is only part of an entry is not found.
            if (Salary_Sys_Item.IndexOf(";" + inputname + ";") >= 0)
            {
                if (this.fzID == 0)
                    MessageBox.Show(string.Format("不能增加名称叫“{0}”的工资项目。", inputname), msgBoxClosedHandler);
                else
                    MessageBox.Show(string.Format("不能修改工资项目名称为“{0}”。", inputname), msgBoxClosedHandler);
                return false;
            }
            //如果输入" 基本工资 "且增减类型不为基本工资项目
            if (inputname == "基本工资" && fzID != 2)
            {
                if (this.fzID == 0)
                    MessageBox.Show("不能增加名称叫“基本工资”的工资项目。", msgBoxClosedHandler);
                else
                    MessageBox.Show("不能修改工资项目名称为“基本工资”。", msgBoxClosedHandler);
                return false;
            }

            if ((inputname == "个人所得税") && (fzID != 1))
            {
                if (this.fzID == 0)
                    MessageBox.Show("不能增加名称叫“个人所得税”的工资项目。", msgBoxClosedHandler);
                else
                    MessageBox.Show("不能修改工资项目名称为“个人所得税”。", msgBoxClosedHandler);
                return false;
            }
            if ((inputname == "计件工资") && (fzID != 3))
            {
                if (this.fzID == 0)
                    MessageBox.Show("不能增加名称叫“计件工资”的工资项目。", msgBoxClosedHandler);
                else
                    MessageBox.Show("不能修改工资项目名称为“计件工资”。", msgBoxClosedHandler);
                return false;
            }

            // The empty-name case has already returned, so Substring(0, 1) always has a character
            // to read.
            if ("0123456789".Contains(inputname.Substring(0, 1)))
            {
                MessageBox.Show("工资项目的第一个字符不能是数字。", msgBoxClosedHandler);
                return false;
            }

            // Every character is checked against this set, and the first forbidden one found is
            // named in the message.
            char[] UnWordChars = new char[] { ',', '\'', ';', '"', '#', '(', ')', '%' };
            foreach (char aWord in inputname)
                foreach (char aUnWordChar in UnWordChars)
                    if (aWord.Equals(aUnWordChar))
                    {
                        MessageBox.Show(string.Format("工资项目不能有符号【 {0} 】。", aWord), msgBoxClosedHandler);
                        return false;
                    }
            return true;
        }

        internal void DoTypeChange(object sender, EventArgs e)
        {
            // The first option locks the account to the accrued-wages subject. The second option
            // only unlocks the selector and keeps its current value.
            RadioButtonList Rb = sender as RadioButtonList;
            if (Rb.SelectedIndex == 0)
            {
                string typeId = GetSubjectA("AccruedWages_ID");
                this.Form.txtType.Value = typeId;
                this.Form.txtType.Text = Service.GetFullNameByTypeId(typeId);
                this.Form.txtType.IsEnabled = false;
            }
            else
            {
                this.Form.txtType.IsEnabled = true;
            }
        }
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // AlertMsg is emptied after showing, so later load events stay silent.
            if (!string.IsNullOrEmpty(AlertMsg))
            {
                MessageBox.Show(AlertMsg);
                AlertMsg = "";
            }
        }
        /// <summary>
        /// Only unchecking an item that already has salary data triggers a check. If the
        /// asynchronous Check reports false, the box simply stays unchecked.
        /// </summary>
        internal void cbUse_Click(object sender, EventArgs e)
        {
            //项目没有数据，自然可以暂停
            if (!this.Form.cbUse.IsChecked)
                if (Service.CheckSalaryItemData(fzID))
                    Service.Check(fzID, delegate(bool bl)
                    {
                        if (bl)
                            MessageBox.Ask("已存在工资数据，暂停此项目可能会造成现有数据显示不正确。" + Environment.NewLine + "是否继续？", new string[] { "   是   ", "   否   " },
                                delegate(int result)
                                {
                                    // Index 0 is the first button in the array, so choosing it
                                    // keeps the item off. Any other answer checks the box again.
                                    if (result == 0)
                                        this.Form.cbUse.IsChecked = false;
                                    else
                                        this.Form.cbUse.IsChecked = true;
                                });
                    });
        }
    }
}
