/*
 * Shows a dialog of check boxes built from two parallel string arrays, one of display texts and
 * one of values, and returns the ticked value. The MultiCheckBoxAction constructors put the arrays
 * into PageParams under "items", "values" and "selItems". CreateForm loads the form from its GAML
 * file. The form's InitializeAction finds its controls and hooks the two buttons to the action,
 * and Initialize fills the list from PageParams. On confirm, the list's Value is stored under
 * "result" and the form closes with OK. An optional OnSelected callback then receives that value
 * as an integer when it parses as one.
 */
namespace CommonClient.CommonBox
{
    using System;
    using System.Windows;
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using Galbenia.Windows.Common;
    using CommonServer.CommonBox.Proxy;

    /// <summary>
    /// 《多选对话框》窗体。
    /// </summary>
    public class MultiCheckBoxForm : Form
    {
        // Controls:
        internal CheckBoxList cbList;
        internal Button btnOk;
        internal Button btnCancel;

        #region 重载方法
        /// <summary>
        /// 初始化此窗体对象。
        /// </summary>
        protected override void InitializeAction()
        {
            // Controls are looked up by their names in the GAML layout, and they must be set
            // before the click handlers below are attached to them.
            cbList = this.GetControl<CheckBoxList>("cbList");
            btnOk = this.GetControl<Button>("btnOk");
            btnCancel = this.GetControl<Button>("btnCancel");

            // The cast requires the form's Action to be a MultiCheckBoxAction; the buttons call
            // its internal handlers directly.
            MultiCheckBoxAction vAction = (MultiCheckBoxAction)this.Action;
            btnOk.Click += new EventHandler(vAction.doConfirm);
            btnCancel.Click += new EventHandler(vAction.doCancel);
        }
        #endregion
    }

    /// <summary>
    /// 《多选对话框》窗体动作类。
    /// </summary>
    public class MultiCheckBoxAction
        : PageAction<MultiCheckBoxForm, MultiCheckBoxServiceProxy>
    {
        /// <summary>
        /// 使用指定的窗体实例初始化 <c>MultiCheckBoxAction</c> 的新实例。
        /// </summary>
        /// <param name="form">控制器对应的窗体实例。</param>
        public MultiCheckBoxAction(MultiCheckBoxForm form)
            : base(form)
        { }
        public MultiCheckBoxAction() : base() { }
        #region 重载基类的方法

        /// <summary>
        /// 创建框架中相关需要控制的窗体类。
        /// </summary>
        /// <returns>返回 <see cref="MultiCheckBoxForm"/> 对象的实例。</returns>
        protected override MultiCheckBoxForm CreateForm()
        {
            return GamlReader.LoadForm<MultiCheckBoxForm>("CommonBox/MultiCheckBox.gaml");
        }

        /// <summary>
        /// 初始化《多选对话框》窗体的动作。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            CreateListItem(this.Form.cbList,
                this.PageParams.GetValue<string[]>("items"),
                this.PageParams.GetValue<string[]>("values"),
                this.PageParams.GetValue<string[]>("selItems"));
        }
        /// <summary>
        /// Generates values from item positions, so items {"A","B","C"} get values {"0","1","2"}; a
        /// null items array fails at items.Length here and never reaches CreateListItem's null
        /// check.
        /// </summary>
        public MultiCheckBoxAction(string[] items, string[] selItems)
        {
            this.PageParams["items"] = items;
            string[] values = new string[items.Length];
            for (int i = 0; i < items.Length; i++)
                values[i] = i.ToString();
            this.PageParams["values"] = values;

            this.PageParams["selItems"] = selItems;
        }
        public MultiCheckBoxAction(string[] items, string[] values, string[] selItems)
        {
            this.PageParams["items"] = items;
            this.PageParams["values"] = values;

            this.PageParams["selItems"] = selItems;
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// Leaves the list untouched, with no selection applied, if either array is null or their
        /// lengths differ. Empty texts are skipped but the index still advances: with items
        /// {"A","","C"} and values {"0","1","2"}, the list holds A=0 and C=2, and value "1" is
        /// never used.
        /// </summary>
        private void CreateListItem
            (CheckBoxList cbList, string[] items, string[] values, string[] selItems)
        {
            if ((items == null) || (values == null))
                return;
            if (items.Length != values.Length)
                return;
            for (int i = 0; i < items.Length; i++)
            {
                string vItem = items[i];
                if (vItem != string.Empty)
                {
                    ListItem vli = new ListItem();
                    vli.Text = vItem;
                    vli.Value = values[i];
                    cbList.Items.Add(vli);
                }
            }
            // The selection is applied only after every item has been added.
            cbList.SelectedItems = selItems;
        }
        #endregion

        #region 事件处理

        /// <summary>
        /// The result is written to PageParams before DoOk, and the callback runs after the form is
        /// closed with OK. With Value "2", OnSelected receives 2; a null or non-numeric value skips
        /// the callback but is still stored under "result".
        /// </summary>
        internal void doConfirm(object sender, EventArgs e)
        {
            this.PageParams["result"] = this.Form.cbList.Value;
            this.Form.DoOk();
            int vIndex;
            if (OnSelected != null && this.Form.cbList.Value != null
                && int.TryParse(this.Form.cbList.Value.ToString(), out vIndex))
                OnSelected(vIndex);
        }
        internal void doCancel(object sender, EventArgs e)
        {
            this.Form.DoCancel();
        }
        #endregion
        /// <summary>
        /// Optional callback that stays unset unless a caller assigns it; doConfirm invokes it with
        /// the parsed integer.
        /// </summary>
        public SelectorSelectedIndex OnSelected;
    }
}
