/*
 * Shows a list of radio choices and reports which one was confirmed. The params constructor stores
 * the choices in PageParams["items"], and Initialize turns them into list items, using a two-item
 * default when the parameter is missing. On confirm, the chosen value is saved as "result", which
 * SelectedIndex reads, the form closes, and OnSelected receives the value as an int.
 */
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonServer.CommonBox.Proxy;

namespace CommonClient.CommonBox
{
    public class MultiRadioBoxAction : PageAction<MultiRadioBoxForm,
                                                    MultiRadioBoxServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // The default applies only when "items" is absent. The params constructor always sets
            // it, even to an empty array, which leaves the list empty.
            CreateListItem(Form.rbList, PageParams.GetValue("items", new string[] { "全部列表", "当前列表" }));
        }

        public MultiRadioBoxAction(params string[] items)
        {
            PageParams["items"] = items;
        }

        /// <summary>
        /// 选中项的位置（确定后的 PageParams["result"]；没有确定时为 -1）
        /// </summary>
        public int SelectedIndex
        {
            get { return PageParams.GetValue<int>("result", -1); }
        }

        /// <summary>
        /// 选项列表
        /// </summary>
        public RadioButtonList MultiRadioBox
        {
            get { return Form.rbList; }
        }

        /// <summary>
        /// Empty strings are skipped, but each item keeps its original index as its value. For
        /// {"A", "", "B"}, the values are 0 and 2.
        /// </summary>
        private void CreateListItem(RadioButtonList rbList, string[] items)
        {
            if (items == null) return;
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] != string.Empty)
                {
                    ListItem li = new ListItem();
                    li.Text = items[i];
                    li.Value = i;
                    rbList.Items.Add(li);
                }
            }
        }

        internal void doConfirm(object sender, System.EventArgs e)
        {
            PageParams["result"] = Form.rbList.Value;
            Form.DoOk();
            // OnSelected runs after DoOk and only when a choice exists. The value is parsed from
            // its string form.
            if (OnSelected != null && Form.rbList.Value != null)
                OnSelected(int.Parse(Form.rbList.Value.ToString()));
        }

        internal void doCancel(object sender, System.EventArgs e)
        {
            Form.DoCancel();
        }

        public SelectorSelectedIndex OnSelected;


        public MultiRadioBoxAction(MultiRadioBoxForm form)
            : base(form)
        {
        }

        public MultiRadioBoxAction()
        {
        }

        protected override MultiRadioBoxForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<MultiRadioBoxForm>("CommonBox/MultiRadioBox.gaml");
        }
    }
}
