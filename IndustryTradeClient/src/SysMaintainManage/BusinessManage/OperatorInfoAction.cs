/*
 * Edits one operator's account code, full name and permission groups. Initialize reads the
 * operator id and manager flag from the page parameters and seeds FGroupList from the GroupList
 * entry of the server context. The group picker replaces that list, and the service turns it into
 * the group names shown on the form. On OK the inputs are validated and the list is serialised to
 * Root/Record XML. The save callback then either shows the server error or, when the edited
 * operator is the one logged in, updates the globally stored code and name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Selector;
using CommonClient.Message;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 操作员信息维护Action
    /// </summary>
    public class OperatorInfoAction : PageAction<OperatorInfoForm, OperatorInfoServiceProxy>
    {
        /// <summary>
        /// 操作员Id
        /// </summary>
        private string FOperatorId = "";

        /// <summary>
        /// 是否系统管理员
        /// </summary>
        private bool FIsManager = false;

        /// <summary>
        /// 权限组清单
        /// </summary>
        private List<int> FGroupList = new List<int>();

        public override void Initialize()
        {
            base.Initialize();
            FOperatorId = PageParams.GetValue<string>("OperatorId");
            FIsManager = PageParams["IsManager"].ToBoolean();

            IList list = ServerContext["GroupList"] as IList;
            foreach (object item in list)
            {
                // Each entry is converted with ToInt32, so the list holds group ids as ints for
                // the XML builders.
                FGroupList.Add(item.ToInt32());
            }
        }

        internal void doSelectEtype(object sender, EventArgs e)
        {
            List<BaseSelectOption> options = new List<BaseSelectOption>();
            // The single option value 0 is commented as selecting persons; only the first returned
            // record fills the code and name boxes.
            options.Add(0);//人员
            SelectorIntf.SelectEtype(null, options, records =>
            {
                Form.edtUserCode.Text = records[0].UserCode;
                Form.edtFullName.Text = records[0].FullName;
            });
        }

        internal void doSelectGroup(object sender, EventArgs e)
        {
            string name = Form.edtFullName.Text.Trim();

            // The trimmed name, operator id, manager flag and current group XML become the
            // picker's page parameters.
            IHashObject hash = new HashObject();
            hash["userid"] = FOperatorId;
            hash["name"] = name;
            hash["isManager"] = FIsManager;
            hash["GroupXml"] = GetGroupXml();

            var action = new SelectGroupAction();
            action.PageParams = hash;
            action.ExecuteModal();
            SelectGroupForm selectForm = action.Form;
            selectForm.Ok += delegate(object o, System.ComponentModel.CancelEventArgs c)
            {
                // On confirmation the list is cleared and rebuilt from the picker's selected
                // records, each read by its id key. The service then resolves the new XML into the
                // text shown in the group box.
                FGroupList.Clear();
                IList valueList = (IList)selectForm.selectValue.Value;
                foreach (object valueHash in valueList)
                {
                    IHashObject hashObject = valueHash as HashObject;
                    FGroupList.Add(hashObject["id"].ToInt32());
                }
                Service.GetGroupName(GetGroupXml(), result => { Form.edtGroup.Text = result; });
            };
        }

        /// <summary>
        /// 构造组信息xml结构
        /// </summary>
        /// <returns></returns>
        private string GetGroupXml()
        {
            // Emits one self-closing Record per group id. For example, ids 3 and 7 give
            // <Root><Record GroupId="3" /><Record GroupId="7" /></Root>, and an empty list gives
            // <Root></Root>.
            StringBuilder sb = new StringBuilder();
            sb.Append("<Root>");
            foreach (int id in FGroupList)
            {
                sb.Append("<Record ");
                sb.Append(string.Format("GroupId=\"{0}\"{1}", id, " "));
                sb.Append("/>");
            }
            sb.Append("</Root>");
            return sb.ToString();
        }

        internal void DobtnOKClick(object sender, EventArgs e)
        {
            // Every check runs and all failures are shown together; for example, a code of a,b
            // with an empty name yields two messages. Lengths are counted after trimming, with the
            // code limited to 50 characters and the name to 100.
            List<string> message = new List<string>();
            //账号、姓名不能为空及长度限制
            string sUserCode = Form.edtUserCode.Text.Trim();
            string sFullName = Form.edtFullName.Text.Trim();
            if (string.IsNullOrEmpty(sUserCode)) message.Add("【账号】不能为空。");
            if (sUserCode.Length > 50) message.Add("【账号】长度太长。");
            if (sUserCode.Contains("'")) message.Add("【账号】不允许有特殊字符：'。");
            if (sUserCode.Contains("\"")) message.Add("【账号】不允许有特殊字符：\"。");
            if (sUserCode.Contains(",")) message.Add("【账号】不允许有特殊字符：,。");
            if (string.IsNullOrEmpty(sFullName)) message.Add("【姓名】不能为空。");
            if (sFullName.Equals("系统")) message.Add("【姓名】不能为：系统。");
            if (sFullName.Length > 100) message.Add("【姓名】长度太长。");
            if (sFullName.Contains("'")) message.Add("【姓名】不允许有特殊字符：'。");
            if (sFullName.Contains("\"")) message.Add("【姓名】不允许有特殊字符：\"。");
            if (sFullName.Contains(",")) message.Add("【姓名】不允许有特殊字符：,。");

            //检查
            if (message.Count > 0)
            {
                MessageComm msg = new MessageComm();
                msg.AddMsg(message);
                msg.ShowMsg();
            }
            else
            {
                //构造权限组信息
                StringBuilder sb = new StringBuilder();
                // Builds the same XML as GetGroupXml from the current FGroupList.
                sb.Append("<Root>");
                foreach (int id in FGroupList)
                {
                    sb.Append("<Record ");
                    sb.Append(string.Format("GroupId=\"{0}\"{1}", id, " "));
                    sb.Append("/>");
                }
                sb.Append("</Root>");
                Service.SaveOperaotr(FOperatorId, sUserCode, sFullName, sb.ToString(), result => 
                {
                    // A negative retCode means the save failed: errMsg is shown and the form stays
                    // open.
                    if (result["retCode"].ToInt32() < 0)
                    {
                        MessageBox.Show(result["errMsg"].ToString());
                    }
                    else
                    {
                        // The global code and name are updated only when editing the logged-in
                        // operator. The name comparison must stay before the assignment, otherwise
                        // a rename would never re-register the push client.
                        if (!string.IsNullOrEmpty(FOperatorId) && FOperatorId.Equals(GlobalStaticParams.CurrOperatorId))
                        {
                            if (GlobalStaticParams.CurrOperatorName != sFullName)
                                //当前修改的操作员登录
                                PushServiceClientDelegate.RegsiterCurrentClient();
                            GlobalStaticParams.CurrOperatorCode = sUserCode;
                            GlobalStaticParams.CurrOperatorName = sFullName;
                        }
                        Form.DoOk();
                    }
                });
            }
        }

        internal void DobtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        public OperatorInfoAction(OperatorInfoForm form)
            : base(form)
        {
        }

        public OperatorInfoAction()
        {
        }

        protected override OperatorInfoForm CreateForm()
        {
            return GamlReader.LoadForm<OperatorInfoForm>("SysMaintainManage/BusinessManage/OperatorInfo.gaml");
        }
    }
}
