/*
 * Builds five one-level trees of subject entries for a selector page, one for each leading
 * usercode digit from "1" to "5". GetSubjectDiary stores the posted list in the current session,
 * and Initialize reads it back, so the list must be sent before the page initializes or every tree
 * holds only its root.
 */
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Collections;

namespace CommonServer.Selector
{
    public class AtypeAccountSelectService : PageService
    {
        //科目列表由 GetSubjectDiary 送来，页面打开(Initialize)时读取；两次调用不是同一个对象，
        //所以按当前用户的会话保存，而不是所有用户共用一个静态字段。
        IList subjectDiary
        {
            // With nothing stored in the session, an empty list comes back, so the trees are built
            // without children instead of failing.
            get { return AppUtils.CurrentSession["AtypeAccountSelectService.subjectDiary"] as IList ?? new ArrayList(); }
            set { AppUtils.CurrentSession["AtypeAccountSelectService.subjectDiary"] = value; }
        }

        public override void Initialize()
        {
            base.Initialize();
            Context["treeView1"] = GetTreeData("1");
            Context["treeView2"] = GetTreeData("2");
            Context["treeView3"] = GetTreeData("3");
            Context["treeView4"] = GetTreeData("4");
            Context["treeView5"] = GetTreeData("5");
        }

        private TreeNodeData GetTreeData(string ret)
        {
            TreeNodeData rootNode = new TreeNodeData();
            HashObject root = new HashObject();
            root.Add("typeid", "AAAAA");
            rootNode.Data = root;

            foreach (IHashObject obj in subjectDiary)
            {
                // Only the first character picks the tree; an empty usercode makes Substring
                // throw.
                string usercode = obj.GetValue<string>("usercode").Substring(0, 1);
                TreeNodeData node = new TreeNodeData();

                if (usercode == ret)
                {
                    // For example, usercode "1001" with fullname "Cash" becomes the node text
                    // "1001 Cash" under treeView1.
                    node.Text = string.Format("{0} {1}", obj.GetValue<string>("usercode"), obj.GetValue<string>("fullname"));
                    node.Data = obj;
                    rootNode.AddChild(node);
                }
            }
            return rootNode;
        }

        [WebMethod]
        [NeedSyncProxy]
        public void GetSubjectDiary(IList subjectDiary1)
        {
            // Each call replaces the stored list rather than adding to it.
            subjectDiary = subjectDiary1;
        }
    }
}
