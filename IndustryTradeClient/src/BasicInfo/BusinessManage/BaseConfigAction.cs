/*
 * Lets the user pick one basic-data item in a list box and set its rule mode (0, 1 or 2) with
 * three radio buttons, then saves every item's mode in one batch. Initialize resets the remembered
 * index to -1 and calls GetBasicConfig, which reads all settings into ValueList and only then
 * binds the list box through GetBaseTypeList. OnListBoxGotFocus copies the selected entry's mode
 * into the radios, RadioGroup_OnChange writes radio changes back into ValueList, and DoSave sends
 * one write record per list item. The remembered index and mode live in hidden form fields behind
 * the two properties.
 */
using System.Collections;
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using ClientCommonLibrary.Common;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// 基础资料规则设置页面
    /// </summary>
    public class BaseConfigAction : PageAction<BaseConfigForm, BaseConfigServiceProxy>
    {
        /// <summary>
        /// Per-item settings from the server, matched to list box rows by position; each entry's
        /// "mode" is what the radios show and what DoSave sends. It stays null until the
        /// GetBasicConfig callback runs.
        /// </summary>
        public IList ValueList = null;

        private int currentItemsIndex;

        /// <summary>
        /// Backed by the hidden form field: the getter rereads the form each time instead of
        /// trusting the private field. The value -1 means no row has been shown yet.
        /// </summary>
        public int CurrentItemsIndex
        {
            get
            {
                currentItemsIndex = (int)Form.CurrentItemsIndex.Value;
                return currentItemsIndex;
            }
            set
            {
                currentItemsIndex = value;
                Form.CurrentItemsIndex.Value = currentItemsIndex;
            }
        }

        private int mode;

        public int Mode
        {
            // Copies whichever radio is checked into hdMode and returns that. With no radio
            // checked, the last hdMode value is returned unchanged.
            get
            {
                if (Form.rdlMode_Zero.IsChecked == true)
                {
                    Form.hdMode.Value = 0;
                }
                else if (Form.rdlMode_One.IsChecked == true)
                {
                    Form.hdMode.Value = 1;
                }
                else if (Form.rdlMode_Two.IsChecked == true)
                {
                    Form.hdMode.Value = 2;
                }
                mode = (int)Form.hdMode.Value;
                return mode;
            }
            set
            {
                mode = value;
                // A value outside 0 to 2 checks no radio, but it is still stored in hdMode below.
                switch (mode)
                {
                    case 0:
                        Form.rdlMode_Zero.IsChecked = true;
                        break;
                    case 1:
                        Form.rdlMode_One.IsChecked = true;
                        break;
                    case 2:
                        Form.rdlMode_Two.IsChecked = true;
                        break;
                    default:
                        break;
                }
                // Item-specific limits. The first row cannot use mode 1, and the second row shows
                // a note that trading units cover suppliers and customers. Both depend on
                // SetNormalAttribute having re-enabled the radios first.
                if (Form.listbox.SelectedIndex == 0)
                {
                    Form.rdlMode_One.IsEnabled = false;
                }
                else if (Form.listbox.SelectedIndex == 1)
                {
                    Form.lbUnitsExplain.IsVisible = true;
                    Form.lbUnitsExplain.Text = "往来单位包括供应商和客户。";
                }
                Form.hdMode.Value = mode;
            }
        }

        /// <summary>
        /// 还原默认属性控件  
        /// </summary>
        internal void SetNormalAttribute()
        {
            // Has to run before the Mode setter and the edition check in OnListBoxGotFocus,
            // because those disable radios again for particular rows. It clears the note's text
            // but does not change its visibility.
            Form.rdlMode_Zero.IsEnabled = true;
            Form.rdlMode_One.IsEnabled = true;
            Form.rdlMode_Two.IsEnabled = true;
            Form.lbUnitsExplain.Text = string.Empty;
        }

        public override void Initialize()
        {
            base.Initialize();
            // Set before loading so that the first OnListBoxGotFocus call, at index 0, is not
            // skipped as a row that is already shown.
            CurrentItemsIndex = -1;
            IniData();
        }

        public void IniData()
        {
            GetBasicConfig();
        }

        internal void GetBaseTypeList()
        {
            // Runs only after ValueList is filled (see GetBasicConfig). Reselects the remembered
            // row, or the first row when none is remembered. It then calls the focus handler
            // directly to load that row's mode into the radios.
            Service.GetBaseTypeList(result =>
            {
                Form.listbox.DataTextField = "Name";
                Form.listbox.DataValueField = "Value";
                Form.listbox.DataSource = result;
                if (CurrentItemsIndex == -1)
                {
                    Form.listbox.SelectedIndex = 0;
                }
                else
                {
                    Form.listbox.SelectedIndex = CurrentItemsIndex;
                }
                OnListBoxGotFocus(null, null);
            });
        }

        internal void GetBasicConfig()
        {
            //基础资料规则中现有选项//数据列表(往来单位{cPubLib,cMode,lMode,dblDefaultDecimal.dblMaxFieldValue,dblMinFiledValue},)//
            IHashObject paramsList = new HashObject();
            // cMode "R" marks this as a read request. DoSave sends the same set of keys with "W"
            // and a real lMode.
            paramsList["cPubLib"] = "";
            paramsList["cMode"] = "R";
            paramsList["lMode"] = "0";
            paramsList["TypeID"] = "";
            paramsList["UserCode"] = "";
            paramsList["FullName"] = "";
            Service.GetBasicConfig(paramsList, result =>
            {
                // ValueList is set before the list box is bound, since OnListBoxGotFocus returns
                // early while it is null.
                ValueList = result;
                GetBaseTypeList();
            });
        }

        internal void OnListBoxGotFocus(object sender, System.EventArgs e)
        {
            int index = Form.listbox.SelectedIndex;
            // Skips the reload when the selected row is already the one shown.
            if (CurrentItemsIndex == index)
            {
                return;
            }
            // Nothing is shown while no row is selected or before the data has arrived.
            if (index < 0 || ValueList == null)
            {
                return;
            }
            HashObject tempList = new HashObject();
            // A row with no matching entry gets a new entry appended with mode 0, which keeps
            // ValueList aligned by position. For example, with 8 entries, selecting row 8 appends
            // {subname 8, mode 0} and shows mode 0.
            if (index < ValueList.Count) tempList = (HashObject)ValueList[index];
            else
            {
                //添加新的一条,如备注
                tempList["subname"] = index;
                tempList["mode"] = 0;
                ValueList.Add(tempList);
            }
            int modes = tempList.GetValue<int>("mode");
            //还原默认属性
            SetNormalAttribute();
            #region 先绑定数据
            // Order matters here. SetNormalAttribute enables everything, the Mode setter then
            // applies the row limits, and the edition check below may disable all radios last.
            Mode = modes;
            CurrentItemsIndex = index;
            #endregion

            #region [商品专业版]时,无法修改往来单位、商品、货位、商品条码字段规则
            // With CompanyFlag 2, rows 0, 1, 6, 8 and 9 are read-only: all three radios are
            // disabled after the mode is shown.
            if (GlobalStaticParams.CompanyFlag == 2 && index.In(0, 1, 6, 8, 9))
            {
                Form.rdlMode_Zero.IsEnabled = false;
                Form.rdlMode_One.IsEnabled = false;
                Form.rdlMode_Two.IsEnabled = false;
            }
            #endregion
        }

        internal void RadioGroup_OnChange(object sender, System.EventArgs e)
        {
            int index = Form.listbox.SelectedIndex;
            HashObject tempList = new HashObject();
            // Writes the radio choice into the selected row's ValueList entry in place, because
            // DoSave reads each item's mode from ValueList, not from the radios.
            if (index < ValueList.Count) tempList = (HashObject)ValueList[index];
            tempList["mode"] = Mode;
        }

        internal void DoSave(object sender, System.EventArgs e)
        {
            // Stops with the message when VersionSystem.AccountFormally is false, before any
            // record is built.
            UIUtils.CheckError((!VersionSystem.AccountFormally), "当前账套为查询账套，不能使用此功能。");
            int i = 0;
            List<IHashObject> sendArray = new List<IHashObject>();
            foreach (ListItem item in Form.listbox.Items)
            {
                IHashObject paramsList = new HashObject();
                // Pairs each list box item with ValueList by position; a row past the end of
                // ValueList gets a new entry with mode 0.
                HashObject tempList = new HashObject();
                if (i < ValueList.Count) tempList = (HashObject)ValueList[i];
                else
                {
                    tempList["subname"] = i;
                    tempList["mode"] = 0;
                    ValueList.Add(tempList);
                }
                i++;
                // item.Value comes from the "Value" field bound in GetBaseTypeList. lMode is the
                // mode kept in ValueList for the row at the same position.
                paramsList["cPubLib"] = item.Value;
                paramsList["cMode"] = "W";
                paramsList["lMode"] = tempList["mode"];
                paramsList["TypeID"] = "";
                paramsList["UserCode"] = "";
                paramsList["FullName"] = "";
                sendArray.Add(paramsList);
            }
            //批量保存
            Service.UpdateAllBassicConfig(sendArray, saveFlag =>
                {
                    // The batch call returns only one flag, so the message covers the whole save,
                    // not single items.
                    if (saveFlag)
                        MessageBox.Show("保存成功。");
                    else
                        MessageBox.Show("保存失败。");
                });
        }

        internal void DoClose(object sender, System.EventArgs e)
        {
            Form.Close();
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("系统初始化/基础资料规则设置");
        }

        #region Constructors
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">窗体对象</param>
        public BaseConfigAction(BaseConfigForm form)
            : base(form) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseConfigAction()
            : base() { }
        #endregion
        #region Form Show
        /// <summary>
        /// 创建窗体对象
        /// </summary>
        /// <returns>窗体对象</returns>
        protected override BaseConfigForm CreateForm()
        {
            return GamlReader.LoadForm<BaseConfigForm>("BasicInfo/BusinessManage/BaseConfig.gaml");
        }
        #endregion
    }
}
