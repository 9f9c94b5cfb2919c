/*
 * Lets the user keep named groups and tick up to 20 stock entries per group, holding all choices
 * in a dictionary keyed by group id. Initialize fills the dictionary from the server context and
 * selects the first group, and the checkbox list then shows the ids stored for the current group.
 * Before the current group changes, a group is added or deleted, or the page is confirmed or
 * closed, the ticked items are written back under the current group id. That keeps each group's
 * choices in memory while the user switches groups. Confirming or closing serializes the whole
 * dictionary to one XML string and sends it to the service in a single call.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using IndustryTradeServer.SaleManage.Report.Proxy;
using IndustryTradeClient.SaleManage.Report;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using System.Xml.Linq;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using CommonClient;
using CommonClient.CommonBox;
using CommonClient.Common;
using Carpa.Net;
using System;
using System.Text;
using System.Windows.Controls.Primitives;

namespace IndustryTradeClient.SaleManage.Report
{
    public class GroupAction : PageAction<GroupForm, GroupServiceProxy>
    {
        /// <summary>
        /// Id of the group whose choices the checkbox list shows, or -1 when there is no group. It
        /// is kept apart from SelectedGroup so the ticks of the group being left can still be saved
        /// after the list selection has moved.
        /// </summary>
        private int CurGroupId = -1;
        /// <summary>
        /// Set once the confirm save has finished, so that DoClosing does not save a second time.
        /// </summary>
        private bool Saved = false;

        public GroupAction(GroupForm form)
            : base(form)
        { 
        }

        public GroupAction()
        { 
        }

        protected override GroupForm CreateForm()
        {
            return GamlReader.LoadForm<GroupForm>("SaleManage/Report/Group.gaml");
        }


        /// <summary>
        /// Maps each group id to the stock ids ticked for that group. A key can hold an empty list.
        /// </summary>
        private Dictionary<int, List<string>> StockConfigs = new Dictionary<int, List<string>>();
       

        public override void Initialize()
        {
            base.Initialize();

            //将配置项写入Dictionary
            InitConfigDic();

            //根据查询的组ID号设置选中行     
            this.Form.lstGroup.SelectedIndex = (Service.GetGroups("M", "G","","", 0).Count > 0) ? 0 : -1;
            // The selected index set above decides the starting group; with no groups this gives
            // -1.
            CurGroupId = SelectedGroup;
        }

        private int SelectedGroup
        {
            get
            {
                // Parses the selected item's Value as an int group id, or returns -1 when the list
                // has no items.
                return (this.Form.lstGroup.ItemCount <= 0) ? -1 : int.Parse(Form.lstGroup.Items[Form.lstGroup.SelectedIndex].Value.ToString());
            }
        }

        internal void DoLoaded(object sender, EventArgs e)
        {
            // Shows the stored ticks for the starting group once the form has loaded.
            LoadGroupConfig(CurGroupId);
        }

        /// <summary>
        /// 从服务端取得仓库配置列表解析放入字典中
        /// </summary>
        private void InitConfigDic()
        {
            // Each group id found in the config rows gets a list, even if none of its rows are
            // added. Only rows whose basetype is null or empty add their typeid. For example, rows
            // (1, A, empty basetype) and (1, B, basetype set) give group 1 the list [A].
            StockConfigs.Clear();
            object result = (object)(this.ServerContext["GroupConfig"] as IList);
            foreach (IHashObject item in (IList)result)
            {
                int groupid = item.GetValue<int>("groupid");
                
                if (!StockConfigs.ContainsKey(groupid))
                    StockConfigs.Add(groupid, new List<string>());

                List<string> list;
                StockConfigs.TryGetValue(groupid, out list);
                if(string.IsNullOrEmpty(item.GetValue<string>("basetype")))
                    list.Add(item.GetValue<string>("typeid"));          
            }
        }
        /// <summary>
        /// 保存当前界面的仓库选择到配置列表字典里
        /// </summary>
        /// <param name="groupId"></param>
        private void SetGroupConfig(int groupId)
        {
            // The group's stored list is cleared and refilled with the ticked items. Callers must
            // therefore pass the group that the checkboxes currently belong to, or another group's
            // choices are overwritten.
            if (!StockConfigs.ContainsKey(groupId))
                StockConfigs.Add(groupId, new List<string>());
            
            List<string> ids;
            if (StockConfigs.TryGetValue(groupId, out ids))
            {
                if (ids == null)
                    ids = new List<string>();
                else ids.Clear();

                foreach (string value in this.Form.ckbChoosed.SelectedItems)
                {
                    ids.Add(value);
                }
            }
        }
        /// <summary>
        /// 删除配置字典中的当前项
        /// </summary>
        /// <param name="groupId"></param>
        private void DeleteGroupConfig(int groupId)
        {
            if(StockConfigs.ContainsKey(groupId))
                StockConfigs.Remove(groupId);
        }
        /// <summary>
        /// 加载其他组的选择仓库配置
        /// </summary>
        /// <param name="groupId"></param>
        private void LoadGroupConfig(int groupId)
        {
            List<string> ids;
            // A group with a stored list gets those ids ticked. A group with no entry has its
            // ticks cleared.
            if (StockConfigs.TryGetValue(groupId, out ids))
            {
                if (ids == null)
                {
                    ids = new List<string>();
                }
                else
                    this.Form.ckbChoosed.Value = ids.ToArray();
            }
            else
                this.Form.ckbChoosed.Value = null;
        }

       
        /// <summary>
        /// Writes one Record element per stored stock id, with group id, an empty base type and
        /// stock id as attributes, all inside a Root element. A group whose list is empty adds
        /// nothing.
        /// </summary>
        private string PackageSaveData()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<Root>");
            List<string> stocks;
            foreach (int key in StockConfigs.Keys)
            {
                StockConfigs.TryGetValue(key, out stocks);
                string baseType = "";
                foreach (string stock in stocks)
                {
                    sb.Append("<Record ");
                    sb.Append(ReplaceSpecialChar("GroupID=\"{0}\"{1}", key, " "));
                    
                    sb.Append(ReplaceSpecialChar("BaseType=\"{0}\"{1}", baseType, " "));
                   
                    sb.Append(ReplaceSpecialChar("TypeId=\"{0}\"{1}", stock, " "));
                    sb.Append("/>");
                }
            }

            sb.Append("</Root>");
            return sb.ToString();
        }

        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // The value is formatted in before escaping, so ampersands and less-than signs in the
            // value become entities. Ampersands are replaced first so the ampersand of the lt
            // entity is not escaped a second time.
            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }

        internal void lstGroup_OnChange(object sender, EventArgs e)
        {
            //保存当前的配置
            SetGroupConfig(CurGroupId);
            // CurGroupId still names the group being left when its ticks are saved above. Only
            // after that does it move to the new selection, whose stored ticks are then loaded.
            CurGroupId = SelectedGroup;
            LoadGroupConfig(CurGroupId);
        }

        internal void ckbChoosed_OnChange(object sender, EventArgs e)
        {
            CheckBoxList checkboxlist = sender as CheckBoxList;
            // Only checking is limited. When a 21st item is ticked, the message is shown and its
            // callback unticks that item again; unchecking is always allowed.
            if (checkboxlist.SelectedItemChecked)
            {
                if (checkboxlist.SelectedItems.Count > 20)
                {
                    Galbenia.Windows.Common.MessageBox.Show("最多只能选20项，选择无效。",delegate() { checkboxlist.SelectedItemChecked = false; checkboxlist.Items[checkboxlist.SelectedItemIndex].IsSelected = false; });
                }
                else
                { 
                    //可以选择
                }
            }
            else
            {
                //可以取消
            }
        }

        internal void btnAdd_OnClick(object sender, EventArgs e)
        {
            // Opens the name prompt and routes its Ok event to FieldModifyClickOk, which creates
            // the group.
            BaseQueryFormAction queryForm = ShowModifyForm("请输入", "请输入新增组名：", "");
            queryForm.Form.Ok += new EventHandler<CancelEventArgs>(FieldModifyClickOk);
        }

        private void FieldModifyClickOk(object sender, CancelEventArgs e)
        {
            // The current group's ticks are saved first, because the list is reloaded and the
            // current group may change afterwards.
            SetGroupConfig(CurGroupId);
            BaseQueryFormForm queryForm = (BaseQueryFormForm)sender;
            HashObject ho = (HashObject)queryForm.PageParams;
            string comment = ho["Comment"].ToString();
            // A blank or whitespace-only name closes the prompt without creating a group.
            if (comment.Trim() == "")
            {
                queryForm.Close();
            }
            else
            {
                // Action code A adds a group with this name. The callback reloads the list, keeps
                // the current selection or falls back to the first item, and loads that group's
                // ticks.
                Service.SetGroup("A","G", comment ,"", 0,delegate(int result)
                {
                    UIUtils.CheckError(result < 0, "新增失败。");
                    GetShowGroups();
                    Form.lstGroup.SelectedIndex = (Form.lstGroup.SelectedIndex == -1) ? 0 : Form.lstGroup.SelectedIndex;
                    CurGroupId = SelectedGroup;
                    LoadGroupConfig(CurGroupId);
                });
            }
        }

        private BaseQueryFormAction ShowModifyForm(string titlecaption, string caption, string vaule)
        {
            TBasicParams baseParams = new TBasicParams();
            IHashObject detailData = new HashObject();
            // The given value pre-fills the prompt's comment field.
            detailData["comment"] = vaule;
            baseParams.SetDetailData(detailData);
            ReportQueryCondition baseQueryCondition = new ReportQueryCondition(baseParams);
            BaseQueryFormAction queryForm = new BaseQueryFormAction(baseQueryCondition.SetVchConfigTitle(titlecaption, caption));
            queryForm.Form.ShowModal();
            return queryForm;
        }

        internal void btnDelete_OnClick(object sender, EventArgs e)
        {
            //先更改数据在删除
            SetGroupConfig(CurGroupId);
            // A group must exist and be selected before anything is deleted.
            if (Form.lstGroup.ItemCount > 0)
            {
                if (Form.lstGroup.SelectedIndex > -1)
                {
                    // Action code D deletes the selected group. Afterwards the first remaining
                    // group becomes current, or -1 when none are left, and its stored ticks are
                    // shown.
                    Service.SetGroup("D", "G", "", "", SelectedGroup,delegate(int result)
                    {
                        UIUtils.CheckError(result < 0, "删除失败。");
                        GetShowGroups();
                        Form.lstGroup.SelectedIndex = (Form.lstGroup.ItemCount > 0) ? 0 : -1;
                        CurGroupId = SelectedGroup;
                        LoadGroupConfig(CurGroupId);
                    });
                }
            }
        }

        private void GetShowGroups()
        {
            Form.lstGroup.DataSource = Service.GetGroups("M", "G", "","", 0);
        }

        internal void btnConfrim_OnClick(object sender, EventArgs e)
        {
            // When there are stock items to choose from, confirming requires at least one ticked
            // item; with an empty checkbox list this check is skipped.
            object[] values = this.Form.ckbChoosed.Value as object[];
            if (this.Form.ckbChoosed.Items.Count > 0)
                UIUtils.CheckError(values == null || values.Length <= 0, "请至少选择一个仓库。");
            // The current ticks are stored before the dictionary is serialized, so the last edits
            // are included in the save.
            SetGroupConfig(SelectedGroup);
            
            // After the save, the chosen group id goes back as Custom1. The follow-up report page
            // opens only when isInter is set, and the form then closes through DoOk.
            Service.SaveAllGroupConfig(PackageSaveData(), delegate { 
                this.PageParams["Custom1"] = SelectedGroup;
                if (this.PageParams.GetValue("isInter", false))
                    Galbenia.Windows.Controls.PageManager.ShowPage(string.Format("{0}/SaleManage/Report/GetSaleLay.gaml", "IndustryTrade"), PageParams);
                Saved = true;
                Form.DoOk(); 
            });
    
        }

        internal void DoClosing(object sender, CancelEventArgs e)
        {
            // Closing with nothing ticked skips saving. Otherwise, unless confirm has already
            // saved, the current ticks and the whole dictionary are sent without waiting for a
            // result.
            if (this.Form.ckbChoosed.SelectedItems.Count == 0)
                return;
            if (!Saved)
            {
                SetGroupConfig(SelectedGroup);
                Service.SaveAllGroupConfig(PackageSaveData());
            }
        }
    }
}
