/*
 * Asks the user for a group name, pre-filled from PageParams["GroupName"] and written back there,
 * trimmed, when accepted. The form binds its text box and two buttons and passes the clicks to
 * QueryConditionGroupNameAction. Initialize copies the incoming name into the box. btnOKClick runs
 * CheckData before storing the name and closing with OK, while BtnCloseClick closes with cancel
 * and leaves the stored name as it was.
 */
namespace CommonClient.CommonBox
{
    using System;
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using Galbenia.Windows.Common;
    using CommonServer.CommonBox.Proxy;

    /// <summary>
    /// 《收藏方案-方案名称对话框》窗体。
    /// </summary>
    public class QueryConditionGroupNameForm : Form
    {
        // Controls:
        internal TextEdit edtGroupName;
        internal Button btnOK;
        internal Button btnClose;

        #region 重载方法
        /// <summary>
        /// 初始化此窗体对象。
        /// </summary>
        protected override void InitializeAction()
        {
            edtGroupName = this.GetControl<TextEdit>("edtGroupName");
            btnOK = this.GetControl<Button>("btnOK");
            btnClose = this.GetControl<Button>("btnClose");

            // Requires the form's Action to be a QueryConditionGroupNameAction; the OK and close
            // buttons call its handlers directly.
            QueryConditionGroupNameAction vAction = (QueryConditionGroupNameAction)this.Action;
            btnOK.Click += new EventHandler(vAction.btnOKClick);
            btnClose.Click += new EventHandler(vAction.BtnCloseClick);
        }
        #endregion
    }

    /// <summary>
    /// 《收藏方案-方案名称对话框》窗体动作类。
    /// </summary>
    public class QueryConditionGroupNameAction
        : PageAction<QueryConditionGroupNameForm, QueryConditionGroupNameServiceProxy>
    {
        /// <summary>
        /// 使用指定的窗体实例初始化 <c>QueryConditionGroupNameAction</c> 的新实例。
        /// </summary>
        /// <param name="form">控制器对应的窗体实例。</param>
        public QueryConditionGroupNameAction(QueryConditionGroupNameForm form)
            : base(form)
        { }

        public QueryConditionGroupNameAction() { }
        #region 重载基类的方法

        /// <summary>
        /// 创建框架中相关需要控制的窗体类。
        /// </summary>
        /// <returns>返回 <see cref="QueryConditionGroupNameForm"/> 对象的实例。</returns>
        protected override QueryConditionGroupNameForm CreateForm()
        {
            return GamlReader.LoadForm<QueryConditionGroupNameForm>("CommonBox/QueryConditionGroupName.gaml");
        }

        /// <summary>
        /// 初始化《收藏方案-方案名称对话框》窗体的动作。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            
            // The incoming name is shown as given; trimming happens only on the way back out, in
            // btnOKClick.
            this.Form.edtGroupName.Text = this.PageParams.GetValue<string>("GroupName");
        }
        #endregion

        #region 数据检查

        /// <summary>
        /// 检查数据合法性。
        /// </summary>
        /// <returns>合法返回true；不合法返回false。</returns>
        private bool CheckData()
        {
            // All checks run on the trimmed text, so "  plan  " is tested as "plan" and leading or
            // trailing spaces never count toward the length limit.
            string strGroupName = this.Form.edtGroupName.Text.Trim();

            // CheckData returns true on every path that reaches its end, so whether a failed
            // condition stops btnOKClick depends on what UIUtils.CheckError does when its
            // condition is true.
            UIUtils.CheckError(string.IsNullOrEmpty(strGroupName), "方案名称不能为空。");

            // A single quote, an ampersand or a double quote is rejected anywhere in the name.
            UIUtils.CheckError(strGroupName.Contains("'"), "方案名称不允许有特殊字符：'。");
            UIUtils.CheckError(strGroupName.Contains("&"), "方案名称不允许有特殊字符：&。");
            UIUtils.CheckError(strGroupName.Contains("\""), "方案名称不允许有特殊字符：\"。");
            
            // The limit applies after trimming: a 50-character name passes and a 51-character name
            // fails.
            UIUtils.CheckError(strGroupName.Length > 50, "方案名称录入太长，不能超过50个字符。");

            return true;
        }

        #endregion

        #region 事件处理

        internal void btnOKClick(object sender, EventArgs e)
        {
            if (!CheckData())
                return;

            // Trims the text box again instead of reusing CheckData's local value, which yields
            // the same string that was checked.
            this.PageParams["GroupName"] = this.Form.edtGroupName.Text.Trim();
            
            this.Form.DoOk();
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            this.Form.DoCancel();
        }

        #endregion //事件处理
    }
}
