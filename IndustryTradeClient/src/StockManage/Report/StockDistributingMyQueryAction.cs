/*
 * Drives a query-setup page where the user keeps named groups, each holding a set of checked stock
 * entries (at most 80) and one product category, and then confirms an end date for the report.
 * Group settings are read from the server context into two dictionaries keyed by group id. They
 * are edited in memory as the user switches groups and written back as one XML string built by
 * PackageSaveData. CurGroupId tracks which group the on-screen checkboxes belong to, so each
 * handler that changes the selected group first saves the screen under CurGroupId and then loads
 * the new group. Confirming saves, fills PageParams and sets Saved, so closing does not save
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonClient.Common;
using IndustryTradeServer.StockManage.Report.Proxy;

/**
 * 库存分布情况-功能入口
 */
namespace IndustryTradeClient.StockManage.Report
{
	public class StockDistributingMyQueryAction : PageAction<StockDistributingMyQueryForm, StockDistributingMyQueryServiceProxy>
	{
        /// <summary>
        /// Id of the group whose settings are currently on screen; -1 means no group. It is updated
        /// from SelectedGroup only after the old group's screen state has been stored.
        /// </summary>
        private int CurGroupId = -1;
        /// <summary>
        /// Set to true only in the confirm save callback; DoClosing checks it to skip a second
        /// save.
        /// </summary>
        private bool Saved = false;
        //分组配置
        private Dictionary<int, List<string>> StockConfigs = new Dictionary<int, List<string>>();
        /// <summary>
        /// One category id per group, taken from records with a non-empty basetype; LoadGroupConfig
        /// pairs the default "00000" with the all-stock label.
        /// </summary>
        private Dictionary<int, string> PtypeConfigs = new Dictionary<int, string>();

        public StockDistributingMyQueryAction(StockDistributingMyQueryForm form)
            : base(form)
        {
        }

        public StockDistributingMyQueryAction()
        {
        }

        protected override StockDistributingMyQueryForm CreateForm()
        {
            return GamlReader.LoadForm<StockDistributingMyQueryForm>("StockManage/Report/StockDistributingMyQuery.gaml");
        }

        public int SelectedGroup
        {
            get
            {
                // Parses the Value of the list item at SelectedIndex as an int, and returns -1
                // when the list has no items.
                return Form.lstGroup.ItemCount > 0 ? int.Parse((((List<ListItem>)Form.lstGroup.Items)[Form.lstGroup.SelectedIndex]).Value.ToString()) : -1;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // The dictionaries must be filled before DoLoaded calls LoadGroupConfig for
            // CurGroupId.
            InitConfigDic();
            //初始化分组列表
            Form.lstGroup.SelectedIndex = Service.GetGroups("M", "G", "", "", 0).Count > 0 ? 0 : -1;
            // Taken after SelectedIndex is set, so the first group change saves into the group
            // that was shown initially.
            this.CurGroupId = this.SelectedGroup;
            //控件赋默认值
            if (Form.szEndDate.Value == "" || Form.szEndDate.Value == null)
                Form.szEndDate.Value = ClientCommonLibrary.Common.GlobalStaticParams.CurrLogOnDate;
            this.IsSelectAll();
        }

        //时间失去焦点事件
        internal void DoDateLostFocus(object sender, System.EventArgs e)
        {
            // An emptied date falls back to the logon date instead of staying blank.
            if (Form.szEndDate.Value == "" || Form.szEndDate.Value == null)
                Form.szEndDate.Value = ClientCommonLibrary.Common.GlobalStaticParams.CurrLogOnDate;
        }

        internal void DoLoaded(object sender, System.EventArgs e)
        {
            // Applies the stored checkboxes and category for the initial group once the form is
            // loaded, then syncs the select-all box.
            this.LoadGroupConfig(CurGroupId);
            this.IsSelectAll();
        }
        //初始化分组配置默认值
        private void InitConfigDic()
        {
            // Clearing first lets a repeated call rebuild both maps instead of appending duplicate
            // ids.
            StockConfigs.Clear();
            PtypeConfigs.Clear();
            IList GroupConfigs = this.ServerContext["GroupConfig"] as IList;
            int GroupId;
            List<string> configs;
            // Each record has groupid, basetype and typeid. Example: (1,"",A), (1,"",B), (1,"P",C)
            // gives StockConfigs[1] = [A,B] and PtypeConfigs[1] = C; a later category record for
            // the same group overwrites an earlier one.
            foreach (IHashObject item in GroupConfigs)
            {
                GroupId = item.GetValue<int>("groupid");
                // Creating the entry first ensures the TryGetValue below yields a list to add to.
                if (!StockConfigs.ContainsKey(GroupId))
                    StockConfigs.Add(GroupId, new List<string>());
                StockConfigs.TryGetValue(GroupId, out configs);
                if (string.IsNullOrEmpty(item.GetValue<string>("basetype")))
                    configs.Add(item.GetValue<string>("typeid"));
                else
                    PtypeConfigs[GroupId] = item.GetValue<string>("typeid");
            }
        }

        //保存已勾选的分组配置
        private void SetGroupConfig(int groupId)
        {
            if (!StockConfigs.ContainsKey(groupId))
                StockConfigs.Add(groupId, new List<string>());
            List<string> configs;
            // The existing list is cleared and refilled in place, so the dictionary entry itself
            // now holds exactly the current checked items.
            if (StockConfigs.TryGetValue(groupId, out configs))
            {
                if (configs == null)
                    configs = new List<string>();
                else
                    configs.Clear();
                foreach (string item in Form.ckbChoosed.SelectedItems)
                {
                    configs.Add(item);
                }
            }
            // The category is replaced unconditionally with the selector's current value.
            PtypeConfigs[groupId] = Form.edtPType.Value.ToString();
        }
        //删除分组配置
        private void DeleteGroupConfig(int groupId)
        {
            // Drops both maps' entries so a later PackageSaveData no longer writes this group.
            if (StockConfigs.ContainsKey(groupId)) StockConfigs.Remove(groupId);
            if (PtypeConfigs.ContainsKey(groupId)) PtypeConfigs.Remove(groupId);
        }
        //加载分组勾选项，下拉项
        private void LoadGroupConfig(int groupId)
        {
            List<string> configs;
            // A group with a stored list has its ids checked; a group without an entry gets all
            // checkboxes cleared.
            if (StockConfigs.TryGetValue(groupId, out configs))
            {
                if (configs == null)
                {
                    configs = new List<string>();
                    return;
                }
                else
                {
                    //加载分组对应的勾选项
                    Form.ckbChoosed.Value = configs.ToArray();
                }
            }
            else
                Form.ckbChoosed.Value = null;
            // An empty category becomes "00000". Any other id is checked with Service.ExistPtype
            // and reset to "00000" if it is gone, and the result is written back so the next save
            // stores the reset value.
            if (PtypeConfigs.ContainsKey(groupId))
            {
                //设置默认值
                PtypeConfigs[groupId] = String.IsNullOrEmpty(PtypeConfigs[groupId]) ? "00000" : PtypeConfigs[groupId];
                //重建存货分类，重新设置默认值，实现删除效果
                if (!PtypeConfigs[groupId].Equals("00000"))
                    PtypeConfigs[groupId] = Service.ExistPtype(PtypeConfigs[groupId]) ? PtypeConfigs[groupId] : "00000";
                //加载分组对应的下拉项
                Form.edtPType.Value = PtypeConfigs[groupId];
                // The display name is looked up by id in the local "ptype" data's "pfullname"
                // field.
                Form.edtPType.Text = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", PtypeConfigs[groupId]);
            }
            else
            {
                //加载分组对应的下拉项
                Form.edtPType.Value = "00000";
                Form.edtPType.Text = "全部存货";
            }

        }
        //保存分组配置
        private string PackageSaveData()
        {
            // Emits one Record per stock id and, when the group has a category, one more Record
            // with BaseType "P". These carry the same three fields InitConfigDic reads. Example:
            // group 3 with stock [A,B] and category C gives three records, for A, B and then C
            // with BaseType="P".
            StringBuilder sb = new StringBuilder();
            sb.Append("<Root>");
            List<string> data;
            // A group with an empty stock list still writes its category record if it has one.
            foreach (int item in StockConfigs.Keys)
            {
                StockConfigs.TryGetValue(item,out data);
                foreach (string one in data)
                {
                    sb.Append("<Record ");
                    sb.Append(this.ReplaceSpecialChar("GroupID=\"{0}\"{1}", item, " "));
                    sb.Append(this.ReplaceSpecialChar("BaseType=\"{0}\"{1}", "", " "));
                    sb.Append(this.ReplaceSpecialChar("TypeId=\"{0}\"{1}", one, " "));
                    sb.Append("/>");
                }
                if (PtypeConfigs.ContainsKey(item))
                {
                    //PType
                    sb.Append("<Record ");
                    sb.Append(this.ReplaceSpecialChar("GroupID=\"{0}\"{1}", item, " "));
                    sb.Append(this.ReplaceSpecialChar("BaseType=\"{0}\"{1}", "P", " "));
                    sb.Append(this.ReplaceSpecialChar("TypeId=\"{0}\"{1}", PtypeConfigs[item], " "));
                    sb.Append("/>");
                }
            }
            sb.Append("</Root>");
            return sb.ToString();
        }
        /// <summary>
        /// 替换特殊字符
        /// </summary>
        /// <param name="AText">拼接字符串</param>
        /// <param name="value">替换后的值</param>
        /// <returns>添加Attributes带有特殊字符时合法结果</returns>
        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // The fragment is formatted first and escaped afterwards, so an & or < in the value
            // becomes an entity. Replacing & before < keeps the & inside "&lt;" from being escaped
            // again.
            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }

        private int GetGroupValueId()
        {
            //如果分组没数据或者当前没有选中任何分组,就直接返回-1。因为分组ID小于0是不合法的，通常认为小于0的是出错的。
            if (Form.lstGroup.Items.Count == 0 || Form.lstGroup.Value == null)
                return -1;
            // Returns -1 when the list is empty or has no value; otherwise the selected value is
            // converted to an int.
            return AppUtils.ToInt32(Form.lstGroup.Value);

        }


        //分组改变事件
        internal void lstGroup_OnChange(object sender, System.EventArgs e)
        {
            // The screen must be saved under the old id before CurGroupId changes, or the edits
            // would be stored under the new group.
            SetGroupConfig(CurGroupId);//保存上次变化
            this.CurGroupId = this.SelectedGroup;
            this.LoadGroupConfig(CurGroupId);//加载当前勾选
            //全选操作
            this.IsSelectAll();
        }
        //勾选存货范围中的选项时触发
        internal void ckbChoosed_OnChange(object sender, System.EventArgs e)
        {
            CheckBoxList checkboxlist = sender as CheckBoxList;
            // Past 80 checked items, a message is shown and its callback unchecks the item just
            // toggled.
            if (checkboxlist.SelectedItems.Count > 80)
            {
                //限定范围80----最大值
                MessageBox.Show("选择上限为80个，选择无效。", delegate
                {
                    checkboxlist.SelectedItemChecked = false;
                    checkboxlist.Items[checkboxlist.SelectedItemIndex].IsSelected = false;
                });
            }
            else
                this.IsSelectAll();
        }
        //弹出修改框
        private BaseQueryFormAction ShowModifyForm(string titlecaption, string caption, string vaule)
        {
            // The initial text goes in under the "comment" key. The modal dialog's action is
            // returned so the caller can attach an Ok handler.
            TBasicParams TPage = new TBasicParams();
            HashObject ho = new HashObject();
            ho["comment"] = vaule;
            TPage.SetDetailData(ho);
            ReportQueryCondition conditon = new ReportQueryCondition(TPage);
            BaseQueryFormAction action = new BaseQueryFormAction(conditon.SetVchConfigTitle(titlecaption, caption));
            action.Form.ShowModal();
            return action;
        }
        //新增按钮操作
        internal void btnAdd_OnClick(object sender, System.EventArgs e)
        {
            BaseQueryFormAction action = ShowModifyForm("请输入", "请输入新组名称：", "");
            action.Form.Ok += new System.EventHandler<System.ComponentModel.CancelEventArgs>(this.FieldModifyClickOk);
        }
        private void FieldModifyClickOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //新增操作前先把当前选中操作保存下
            SetGroupConfig(CurGroupId);
            // The entered group name is read from the dialog's PageParams under "Comment".
            BaseQueryFormForm form = (BaseQueryFormForm)sender;
            HashObject hoPageParams = form.PageParams as HashObject;
            string groupName = hoPageParams["Comment"].ToString();
            // A blank or whitespace-only name just closes the dialog without a server call.
            if (groupName.Trim() == "")
            {
                form.Close();
            }
            else
                Service.SetGroup("A", "G", groupName, "", 0, delegate(int result)
            {
                // A negative result from the server is reported as failure through
                // UIUtils.CheckError.
                UIUtils.CheckError(result < 0, "新增失败。");
                int index = Form.lstGroup.SelectedIndex;
                GetShowGroups();
                // Keeps the previous selection index across the reload, falling back to 0 when it
                // is out of range. Example: an index of -1 with two groups becomes 0.
                if (index < 0 || index >= Form.lstGroup.ItemCount)
                    index = 0;
                Form.lstGroup.SelectedIndex = index;
                CurGroupId = SelectedGroup;
                LoadGroupConfig(CurGroupId);
                IsSelectAll();
            });
        }
        //删除按钮操作
        internal void btnDelete_OnClick(object sender, System.EventArgs e)
        {
            //保存已经修改对当前分组的设置
            SetGroupConfig(CurGroupId);
            //判断是否有分组数据
            if (!(Form.lstGroup.ItemCount > 0))
                return;
            //判断当前是否有分组被选中
            if (!(Form.lstGroup.SelectedIndex > -1))
                return;
            //执行删除
            Service.SetGroup("D", "G", "", "", GetGroupValueId(), delegate(int result)
            {
                // The local entries are removed only after the server call returns a non-negative
                // result.
                UIUtils.CheckError(result < 0, "删除失败。");
                DeleteGroupConfig(CurGroupId);
                //获取分组数据，显示在关键表格上
                GetShowGroups();
                // Selects the first remaining group, or -1 when none are left.
                Form.lstGroup.SelectedIndex = Form.lstGroup.ItemCount > 0 ? 0 : -1;
                //加载改变后的分组配置
                CurGroupId = SelectedGroup;
                LoadGroupConfig(CurGroupId);
                IsSelectAll();//判断全选复选框是否选中
            });

        }
        //组员物料名称全选
        internal void ckSelectAllClick(object sender, System.EventArgs e)
        {
            if (Form.ckSelectAll.IsChecked)
            {//选中
                List<string> configs = new List<string>();
                // Checks every typeid found in the server context's "stock" list.
                IList items = this.ServerContext["stock"] as IList;
                foreach (IHashObject item in items)//依次取出物料存入
                {
                    configs.Add(item.GetValue<string>("typeid"));
                }
                Form.ckbChoosed.Value = configs.ToArray();

            }
            else
            {//未选中
                Form.ckbChoosed.Value = null;
            }
        }
        //判断是否全选操作，并设置全选复选框的状态
        private void IsSelectAll()
        {
            // Starts true and stops at the first unchecked item, so an empty checkbox list leaves
            // select-all checked.
            bool allSlected = true;
            for (int i = 0; i < Form.ckbChoosed.Items.Count; i++)
            {
                if (!Form.ckbChoosed.Items[i].IsSelected)
                {
                    allSlected = false;
                    break;
                }
            }
            if (allSlected)
                Form.ckSelectAll.IsChecked = true;
            else
                Form.ckSelectAll.IsChecked = false;
        }
        //查询分组
        private void GetShowGroups()
        {
            // Rebinds the group list from the server using the same arguments as Initialize.
            Form.lstGroup.DataSource =Service.GetGroups("M","G","","",0);
        }

        //确认按钮操作
        internal void btnConfrim_OnClick(object sender, System.EventArgs e)
        {
            // The 80-item limit is checked again, because the change handler only shows a message.
            if (Form.ckbChoosed.SelectedItems.Count > 80)
            {
                //限定范围80----最大值
                MessageBox.Show("选择上限为80个，选择无效。");
                return;
            }
            // With no checkbox items at all, confirm does nothing.
            if (Form.ckbChoosed.Items.Count > 0)
            {
                object[] arrObj = Form.ckbChoosed.Value as object[];
                // At least one checked entry is required before saving.
                UIUtils.CheckError(arrObj == null || arrObj.Length <= 0, "请至少选择一个仓库。");
                // Stores the current screen under the selected group so that the XML includes it.
                SetGroupConfig(SelectedGroup);
                Service.SaveAllGroupConfig(PackageSaveData(), delegate()
                {
                    // PageParams are filled only after the save finishes, and then the form is
                    // closed with DoOk.
                    this.PageParams["groupid"] = SelectedGroup; //赋值将当前有效的组名存入
                    this.PageParams["PTypeId"] = Form.edtPType.Value.ToString().Trim();//赋值将当前选择的存货分类id存入
                    //切换到过滤模式时，需要考虑日期的默认值
                    this.PageParams["EndDate"] = Form.szEndDate.Value;
                    Saved = true;
                    Form.DoOk();
                });

            }
        }

        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing with nothing checked skips saving entirely.
            if (Form.ckbChoosed.SelectedItems.Count == 0)
                return;
            if (!Saved)
            {
                // Saves the current screen and all groups on exit when confirm did not already
                // save; this call passes no callback.
                SetGroupConfig(SelectedGroup);
                //退出保存仓库所属范围
                Service.SaveAllGroupConfig(PackageSaveData());
            }
        }
        //存货分类选择范围控制
        internal void DoPtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Limits which options the category selector offers.
            e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.Ptype, BaseSelectOption.All, BaseSelectOption.On, BaseSelectOption.NotGroup };
        }
	}
}
