/*
 * Maintains the list of child subjects for one multi-column ledger subject. In modify mode the
 * load handler reads the stored children from the service and lists them in a flat tree. In add
 * mode, choosing a parent subject in the selector fetches that subject's children with a check
 * request and lists them instead. Every server request goes through GetSonColAtype with the same
 * set of keys; only cMode, DbName, Atypeid, Fullname and the order values change. The fields
 * lstAtypes and oldAtypeId carry the state between these steps. OK writes one header record and
 * then one record per listed child, while Delete removes the selected child and reloads the list.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Data=Carpa.Collections;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using IndustryTradeClient.FAManage.Common;
using Galbenia.Windows.Common;
using System.Collections.Generic;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 多栏账科目维护
    /// </summary>
    public class DlaSonColAtypeAction : PageAction<DlaSonColAtypeForm, IndustryTradeServer.FAManage.Report.Proxy.DlaSonColAtypeServiceProxy>
    {
        #region construct
        public DlaSonColAtypeAction(DlaSonColAtypeForm form) : base(form)
        {
        }
        public DlaSonColAtypeAction()
        {
        }
        #endregion
        #region 加载窗口
        protected override DlaSonColAtypeForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<DlaSonColAtypeForm>("FAManage/Report/DlaSonColAtype.gaml");
        }
        #endregion

        #region 参数
        /// <summary>
        /// Mode codes sent to the service as cMode; SetCtrlState also compares the page's cMychar
        /// against ADD_CHAR and MOD_CHAR.
        /// </summary>
        private const string ADD_CHAR = "A";
        private const string MOD_CHAR = "M";
        private const string FX_READ_CHAR = "R";
        private const string CHECK_CAHR = "C";
        private const string WRITE_CHAR = "M";
        private const string DELETE_CHAR = "D";
        /// <summary>
        /// DBNAME is the target only of the header write in WriteData; DBNAME2 is used for reads,
        /// checks, deletes and the per-child writes.
        /// </summary>
        private const string DBNAME = "ASONCOLNDX";
        private const string DBNAME2 = "ASONCOL";
        //多栏账科目列表
        private System.Collections.IList lstAtypes;
        //上次选择的科目的typeID
        private string oldAtypeId;
        /// <summary>
        /// Starts as an empty string, so restoring the selector text after a rejected pick never
        /// assigns null, even if the selector was never clicked first.
        /// </summary>
        private string oldAtype = "";
        /// <summary>
        /// Read from the page parameters in Initialize and passed as IsCheckAType on both the read
        /// and the check requests.
        /// </summary>
        private bool checkAType;
        #endregion

        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
            this.Form.imgLeft.Url = ClientCommonLibrary.Common.CommonFunc.GetSYSImageName("zt1副本.png", true);
            // The selector shows user codes only and searches by user code and name.
            this.Form.sedtAtype.SelectorPageParams["OnlyShowUsercode"] = true;
            this.Form.sedtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.ByUsercodeAndName };
            this.Form.Loaded += new EventHandler(this.FormLoaded);
            // Both handlers walk the whole tree, so the selected-node icon moves with the
            // selection and nodes rendered later also get an icon.
            this.Form.tvAtypeChilds.SelectionChanged += delegate(object sender, EventArgs e) {
                RefreshTreeNodeIcon(this.Form.tvAtypeChilds, this.Form.tvAtypeChilds.ChildNodes);
            };
            this.Form.tvAtypeChilds.TreeNodeRendering += delegate(object sender, TreeNodeRenderingEventArgs e) {
                RefreshTreeNodeIcon(this.Form.tvAtypeChilds, this.Form.tvAtypeChilds.ChildNodes);
            };
            // Defaults to false when the caller did not pass checkAType.
            this.checkAType = this.PageParams.GetValue<bool>("checkAType", false);
        }
        /// <summary>
        /// 窗体加载
        /// </summary>

        internal void FormLoaded(object sender, EventArgs e)
        {
            // Button state is set before any data loads; a mode other than A or M leaves the
            // buttons as the layout defines them.
            this.SetCtrlState(this.PageParams.GetValue<string>("cMychar"));
            //如果是修改，显示科目及科目的各级子科目
            if (this.PageParams.GetValue<string>("cMychar") == MOD_CHAR)
            {
                //当前科目
                this.Form.sedtAtype.Value = this.PageParams.GetValue<string>("szTypeId");
                // Seeding oldAtypeId here lets a later rejected selection fall back to this
                // subject, and WriteData sends it as the header's Atypeid.
                oldAtypeId = this.Form.sedtAtype.Value.ToString();
                this.Form.sedtAtype.Text = this.PageParams.GetValue<string>("szCode");
                this.Form.edtAtypeName.Text = this.PageParams.GetValue<string>("szName");
                //子科目
                if (!this.LoadATypeData())
                {
                    return;
                }
                // Called with no user code, so the first child node ends up selected.
                this.Display();
            }

        }
        /// <summary>
        /// 刷新所有节点图标
        /// </summary>
        /// <param name="treeView"></param>
        /// <param name="nodeList"></param>
        protected void RefreshTreeNodeIcon(TreeView treeView, TreeNodeCollection nodeList)
        {
            // Depth-first walk: each node gets its icon before its own children are visited.
            foreach (TreeNode node in nodeList)
            {
                this.SetTreeNodeIcon(treeView, node);
                if (node.ChildNodes.Count > 0)
                    this.RefreshTreeNodeIcon(treeView, node.ChildNodes);
            }
        }

        /// <summary>
        /// 设置选择的节点的图标改变
        /// </summary>
        /// <param name="treeView"></param>
        /// <param name="node"></param>
        protected void SetTreeNodeIcon(TreeView treeView, TreeNode node)
        {
            if (node == null)
                return;
            // With no selection every node gets the unfocused icon; with a selection only the node
            // equal to it gets the focused one.
            if (treeView.SelectedNode != null)
            {

                if (node == treeView.SelectedNode)
                    //如果选中节点和当前节点相同，设置为选中颜色
                    node.Icon = string.Format("{0}Images/lstFocus2.png", "/ClientCommonLibrary;component/");
                else
                    node.Icon = string.Format("{0}Images/lstFocus1.png", "/ClientCommonLibrary;component/");

            }
            else
            {
                node.Icon = string.Format("{0}Images/lstFocus1.png", "/ClientCommonLibrary;component/");
            }

        }
        /// <summary>
        /// 设置控件状态
        /// </summary>
        /// <param name="mode"></param>
        private void SetCtrlState(string mode)
        {
            //如果是增加
            if (mode == ADD_CHAR)
            {
                //设置BtnDel为不可用
                this.Form.btnDel.IsEnabled = false;
                //设置BtnOk为可用
                this.Form.btnOK.IsEnabled = true;
                //设置BtnCancel.Text为“取消”
                this.Form.btnCancel.Text = "取消";
            }
            else if (mode == MOD_CHAR)
            {
                //如果是修改，
                //设置BtnDel为可用
                this.Form.btnDel.IsEnabled = true;
                //设置BtnOk为不可用
                this.Form.btnOK.IsEnabled = false;
                //设置BtnCancel.Text为“关闭”
                this.Form.btnCancel.Text = "关闭";
            }
        }
        #endregion
        #region 加载科目
        /// <summary>
        /// 加载科目
        /// </summary>
        /// <returns></returns>
        private bool LoadATypeData()
        {
            // Builds a read request (cMode R) against DBNAME2. The order index comes from the page
            // parameter lOrderNdxBak and lOrderId is 0, so the service returns the children stored
            // for that index.
            bool isPass = false;
            //判断是否存在，
            Data.IHashObject ret;
            var hashEntity = new Data.HashObject();
            hashEntity.Add("cMode", FX_READ_CHAR);
            hashEntity.Add("IsCheckBase", 0);
            hashEntity.Add("IsCheckAType", this.checkAType);
            hashEntity.Add("DbName", DBNAME2);
            hashEntity.Add("STime", "");
            hashEntity.Add("ETime", "");
            hashEntity.Add("lCheck", 0);
            hashEntity.Add("Atypeid", "");
            hashEntity.Add("Dtypeid", "");
            hashEntity.Add("Btypeid", "");
            hashEntity.Add("Etypeid", "");
            hashEntity.Add("Mtypeid", "");
            hashEntity.Add("Fullname", "");
            hashEntity.Add("lOrderIdNdx", PageParams.GetValue<int>("lOrderNdxBak"));
            hashEntity.Add("lOrderId", 0);
            hashEntity.Add("DidTimes", 0);
            hashEntity.Add("prm_SummFlat", "1111111111111111111111111111");
            ret = this.Service.GetSonColAtype(hashEntity);
            //如果取成功，就取出来，否则窗口不执行
            this.lstAtypes = ret.GetValue<System.Collections.IList>("table");
            // A message is shown only for negative values other than -102. For example, -5 shows a
            // message, while -102, 0 or any positive value passes silently.
            if (ret.GetValue<int>("value") != -102 && ret.GetValue<int>("value") < 0)
            {
                //弹出提示窗口，不让它关闭
                IndustryTradeClient.FAManage.Common.AccountCommon.GetReturnMessageBox(ret.GetValue<int>("value"), delegate(bool isSuccess) { });
            }
            // The result is true whatever value the service returned; only an exception keeps the
            // caller from continuing.
            isPass = true;
            return isPass;
        }
        /// <summary>
        /// 显示科目
        /// </summary>
        private void Display(string userCode="")
        {
            // The tree is emptied first, so reloads do not append duplicates.
            this.TreeViewClear();
            TreeNode defaultNode = null;
            for (int i = 0; i < this.lstAtypes.Count; i++)
            {
                var atype = this.lstAtypes[i] as Carpa.Collections.IHashObject;
                //显示表中数据
                TreeNode tn = new TreeNode();
                tn.Data = atype;
                // Node text is user code, a space, then full name; for example, code 5101 and name
                // Sales give "5101 Sales".
                tn.Text = atype.GetValue<string>("usercode") + " " + atype.GetValue<string>("fullname");
                // An empty userCode matches nothing, so defaultNode stays null and the first node
                // is chosen below.
                if (!string.IsNullOrEmpty(userCode) && userCode==atype.GetValue<string>("usercode",string.Empty))
                    defaultNode = tn;
                this.Form.tvAtypeChilds.AppendChild(tn);
            }

            // Selection is queued on the dispatcher, so it runs after this method returns. The
            // selection change then triggers the icon refresh.
            this.Form.Dispatcher.BeginInvoke(()=> {
                // Priority: the node matching userCode, else the first node, else null when the
                // list is empty.
                this.Form.tvAtypeChilds.SelectedNode = defaultNode == null ? this.Form.tvAtypeChilds.ChildNodes.Count > 0 ? this.Form.tvAtypeChilds.ChildNodes[0]: null :defaultNode;
            });
            
        }
        /// <summary>
        /// 清空科目树
        /// </summary>
        private void TreeViewClear()
        {
            // Removing from the end keeps the remaining indexes valid; walking forward would skip
            // every other node as the collection shrinks.
            for (int i = this.Form.tvAtypeChilds.ChildNodes.Count - 1; i >= 0; i--)
            {
                this.Form.tvAtypeChilds.ChildNodes[i].Remove();
            }
        }
        #endregion
        #region  删除指定科目及其子科目
        /// <summary>
        /// 删除指定科目及其子科目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnDelClick(object sender, EventArgs e)
        {
            int orderid = 0;
            if (this.Form.tvAtypeChilds.SelectedNode == null)
                return;
            Carpa.Collections.IHashObject ret;
            // Picks the neighbour to reselect after deletion. With nodes 0, 1 and 2, deleting 2
            // gives 1, and deleting 0 gives -1, which switches to 1. With a single node the result
            // stays -1, and the user code is empty.
            int atypeNdx = this.Form.tvAtypeChilds.ChildNodes.IndexOf(this.Form.tvAtypeChilds.SelectedNode);
            int atypeNdx2 = atypeNdx - 1;
            if (atypeNdx2 < 0 && this.Form.tvAtypeChilds.ChildNodes.Count > 1)
                atypeNdx2 = atypeNdx + 1;
            // The neighbour's user code is captured before the delete because the reload rebuilds
            // every node.
            string lastUserCode = atypeNdx2 >= 0 ? (this.Form.tvAtypeChilds.ChildNodes[atypeNdx2].Data as Carpa.Collections.HashObject).GetValue<string>("usercode") : string.Empty;
            try
            {
                // The selected node's orderid identifies the record; it travels as lOrderId with
                // cMode D.
                orderid = (this.Form.tvAtypeChilds.SelectedNode.Data as Carpa.Collections.IHashObject).GetValue<int>("orderid");
                //co_Delete
                var hashEntity = new Data.HashObject();
                hashEntity.Add("cMode", DELETE_CHAR);
                hashEntity.Add("IsCheckBase", 0);
                hashEntity.Add("DbName", DBNAME2);
                hashEntity.Add("STime", "");
                hashEntity.Add("ETime", "");
                hashEntity.Add("lCheck", 0);
                hashEntity.Add("Atypeid", "");
                hashEntity.Add("Dtypeid", "");
                hashEntity.Add("Btypeid", "");
                hashEntity.Add("Etypeid", "");
                hashEntity.Add("Mtypeid", "");
                hashEntity.Add("Fullname", "");
                hashEntity.Add("lOrderIdNdx", PageParams.GetValue<int>("lOrderNdxBak"));
                hashEntity.Add("lOrderId", orderid);
                hashEntity.Add("DidTimes", 0);
                hashEntity.Add("prm_SummFlat", "1111111111111111111111111111");
                ret = this.Service.GetSonColAtype(hashEntity);
                //提示成功与否
                IndustryTradeClient.FAManage.Common.AccountCommon.GetReturnMessageBox(ret.GetValue<int>("value"), delegate(bool isSuccess) { });
                //再次加载科目列表
                if (!this.LoadATypeData())
                    return;
                // Redisplays the reloaded list and reselects the neighbour by user code, or the
                // first node if none matches.
                this.Display(lastUserCode);
            }
            catch
            {
                //如果出错，说明结果集中已不存在，除非在数据库中删除了该科目及子科目
                //系统不允许发生异常
            }
            //如果所有的子科目都被删除了，返回true
            if (this.Form.tvAtypeChilds.ChildNodes.Count == 0)
            {
                // When no children remain, the dialog closes as if OK were pressed, without
                // calling WriteData.
                this.Form.DoOk();
            }
        }


        #endregion
        #region 写数据
        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="orderNex"></param>
        private bool WriteData(int orderNex)
        {
            string mode;
            //返回值
            Carpa.Collections.IHashObject ret, ret2;
            //判断当前科目是否已经存在，如果存在，提示并重新选择科目，返回false；
            //如果当前科目的子科目集合中的已无子科目，退出函数；
            if (this.Form.tvAtypeChilds.ChildNodes.Count == 0)
            {
                // An empty tree writes nothing and returns true, so DoOk closes the dialog.
                return true;
            }
            // The per-child writes use A when the page is in modify mode and pass any other mode
            // through unchanged. The header record below sends the raw cMychar instead.
            mode = (PageParams.GetValue<string>("cMychar") == MOD_CHAR) ? ADD_CHAR : PageParams.GetValue<string>("cMychar");
            try
            {
                var hashEntity = new Data.HashObject();
                hashEntity.Add("cMode", PageParams.GetValue<string>("cMychar"));
                hashEntity.Add("IsCheckBase", 0);
                hashEntity.Add("DbName", DBNAME);
                hashEntity.Add("STime", "");
                hashEntity.Add("ETime", "");
                hashEntity.Add("lCheck", 0);
                // The header record carries the chosen parent subject and its name with the prefix
                // before the first hyphen removed. The page's order index is used as both
                // lOrderIdNdx and lOrderId.
                hashEntity.Add("Atypeid", oldAtypeId);
                hashEntity.Add("Dtypeid", "");
                hashEntity.Add("Btypeid", "");
                hashEntity.Add("Etypeid", "");
                hashEntity.Add("Mtypeid", "");
                hashEntity.Add("Fullname", this.GetFullName(this.Form.edtAtypeName.Text));
                hashEntity.Add("lOrderIdNdx", orderNex);
                hashEntity.Add("lOrderId", orderNex);
                hashEntity.Add("DidTimes", 0);
                hashEntity.Add("prm_SummFlat", "1111111111111111111111111111");
                ret = this.Service.GetSonColAtype(hashEntity);
                // On -200 the page shows the already-exists prompt, clears the tree, selector,
                // stored id and name, and returns false, so DoOk keeps the dialog open.
                if (ret.GetValue<int>("value") == -200)
                {
                    //多栏账科目已经存在
                    Galbenia.Windows.Common.MessageBox.Show("您所选择的多栏账科目已经存在，请重新选择。");
                    this.TreeViewClear();
                    this.Form.sedtAtype.Value = null;
                    oldAtypeId = "";
                    this.Form.edtAtypeName.Text = string.Empty;
                    return false;
                }
                // Any other value goes to the shared message helper before the child writes start.
                IndustryTradeClient.FAManage.Common.AccountCommon.GetReturnMessageBox(ret.GetValue<int>("value"), delegate(bool isSuccess) { });
                //写入科目
                for (int i = 0; i < this.lstAtypes.Count; i++)
                {
                    //co_Write
                    hashEntity = new Data.HashObject();
                    // One write per entry in lstAtypes, not per tree node. Each write sends the
                    // child's typeid, fullname and orderid under the parent's order index.
                    hashEntity.Add("cMode", mode);
                    hashEntity.Add("IsCheckBase", 0);
                    hashEntity.Add("DbName", DBNAME2);
                    hashEntity.Add("STime", "");
                    hashEntity.Add("ETime", "");
                    hashEntity.Add("lCheck", 0);
                    hashEntity.Add("Atypeid", (this.lstAtypes[i] as Carpa.Collections.IHashObject).GetValue<string>("typeid"));
                    hashEntity.Add("Dtypeid", "");
                    hashEntity.Add("Btypeid", "");
                    hashEntity.Add("Etypeid", "");
                    hashEntity.Add("Mtypeid", "");
                    hashEntity.Add("Fullname", (this.lstAtypes[i] as Carpa.Collections.IHashObject).GetValue<string>("fullname"));
                    hashEntity.Add("lOrderIdNdx", orderNex);
                    hashEntity.Add("lOrderId", (this.lstAtypes[i] as Carpa.Collections.IHashObject).GetValue<int>("orderid"));
                    hashEntity.Add("DidTimes", 0);
                    hashEntity.Add("prm_SummFlat", "1111111111111111111111111111");
                    ret2 = this.Service.GetSonColAtype(hashEntity);
                    //提示成功与否
                    IndustryTradeClient.FAManage.Common.AccountCommon.GetReturnMessageBox(ret2.GetValue<int>("value"), delegate(bool isSuccess) { });
                }
            }
            catch
            {
                // Any exception only shows the re-select prompt; the method still returns true, so
                // DoOk closes the dialog.
                Galbenia.Windows.Common.MessageBox.Show("请重新选择多栏账的科目。");
            }
            return true;
        }
        #endregion
        #region 得到科目全名
        /// <summary>
        /// 得到科目全名
        /// </summary>
        /// <param name="txt"></param>
        /// <returns></returns>
        private string GetFullName(string txt)
        {
            // Returns the text after the first hyphen. For "1001-Cash", start is 4 and len is
            // 9-4-1=4, giving "Cash". Without a hyphen, start is -1 and the whole text is
            // returned; a trailing hyphen gives an empty string.
            int start = txt.IndexOf("-");
            int len = txt.Length - start - 1;
            return txt.Substring(start + 1, len);
        }
        #endregion
        #region 点击“确定”按钮时
        /// <summary>
        /// 点击“确定”按钮时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoOk(object sender, EventArgs e)
        {
            //检查下级科目是否合法（确定按钮）
            if (!this.WriteData(this.PageParams.GetValue<int>("lOrderNdxBak")))
            {
                return;
            }
            // Reached only when WriteData returned true.
            this.Form.DoOk();
        }
        #endregion
        #region 科目值变更
        /// <summary>
        /// 科目值变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void sedtAtypeSelectorSelected(object sender, Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            //检查输入的科目参照数据是否合法
            if (!this.Service.CheckBasicIsGroup(this.Form.sedtAtype.Value.ToString(), ADD_CHAR))
            {
                Galbenia.Windows.Common.MessageBox.Show("多栏账的科目必须选择父类科目，即含有子科目。");
                //设置为上次的 科目
                this.Form.sedtAtype.Value = oldAtypeId;
                this.Form.sedtAtype.Text = this.oldAtype;
                return;
            }
            // An accepted pick becomes the new fallback and the header Atypeid for WriteData.
            oldAtypeId = this.Form.sedtAtype.Value.ToString();
            //设置控件状态  
            this.SetCtrlState(ADD_CHAR);
            var form = e.Form;
            var retRecords = form.FindControl<HiddenField>("retRecords");
            // The subject's full name is taken from the first record in the selector form's hidden
            // retRecords field.
            var atype = retRecords.Value.As<IList<BaseInfo>>()[0] as Atype;
            this.Form.edtAtypeName.Text = atype.FullName;

            Carpa.Collections.IHashObject ret;
            //调用co_check取下级科目
            var hashEntity = new Carpa.Collections.HashObject();
            // A check request (cMode C) for the chosen subject returns its children, which replace
            // lstAtypes below.
            hashEntity.Add("cMode", CHECK_CAHR);
            hashEntity.Add("IsCheckBase", 0);
            hashEntity.Add("IsCheckAType", this.checkAType);
            hashEntity.Add("DbName", DBNAME2);
            hashEntity.Add("STime", "");
            hashEntity.Add("ETime", "");
            hashEntity.Add("lCheck", 0);
            hashEntity.Add("Atypeid", this.Form.sedtAtype.Value.ToString());
            hashEntity.Add("Dtypeid", "");
            hashEntity.Add("Btypeid", "");
            hashEntity.Add("Etypeid", "");
            hashEntity.Add("Mtypeid", "");
            hashEntity.Add("Fullname", "");
            hashEntity.Add("lOrderIdNdx", PageParams.GetValue<int>("lOrderNdxBak"));
            hashEntity.Add("lOrderId", 0);
            hashEntity.Add("DidTimes", 0);
            hashEntity.Add("prm_SummFlat", "1111111111111111111111111111");
            ret = this.Service.GetSonColAtype(hashEntity);
            //如果取成功，就取出来，否则窗口不执行
            this.lstAtypes = ret.GetValue<System.Collections.IList>("table");
            // The returned value goes to the message helper whatever its sign, and the tree is
            // rebuilt from the table either way.
            IndustryTradeClient.FAManage.Common.AccountCommon.GetReturnMessageBox(ret.GetValue<int>("value"), delegate(bool isSuccess) { });
            //显示科目
            this.Display();
        }
        #endregion
        #region 多栏账科目点击修改事件
        internal void btnModifyClick(object sender, System.EventArgs e)
        {

        }

        #endregion

        #region 记录之前选择的科目
        internal void sedtAtypeClick(object sender, EventArgs e)
        {
            // Stores the selector text before a pick, so a rejected pick can restore it.
            oldAtype = this.Form.sedtAtype.Text ;
        }
        #endregion

        #region 关闭窗口
        internal void DoCancel(object sender, EventArgs e)
        {
            // Closes through DoCancel rather than DoOk, with nothing written.
            this.Form.DoCancel();
        }
        #endregion
    }
}
