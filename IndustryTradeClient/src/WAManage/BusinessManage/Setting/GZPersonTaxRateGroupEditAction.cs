/*
 * Runs a dialog that adds or modifies a personal tax group. Initialize reads the mode from the
 * page parameters and, in modify mode, also reads the record number, then sets the title. The OK
 * handler checks the name, sends the mode, record number and name to the service, and acts on the
 * returned code. On success the saved record number and name stay in nRec and nName for the opener
 * to read, and the form then closes through DoOk.
 */
namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    using System;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy;

    public class GZPersonTaxRateGroupEditAction : PageAction<GZPersonTaxRateGroupEditForm, GZPersonTaxRateGroupEditServiceProxy>
    {
        /// <summary>
        /// Holds 0 in add mode until a save succeeds, which matches the service's rule that adding
        /// requires a record number of 0.
        /// </summary>
        public int nRec = 0;
        public string nName = string.Empty;

        private char cMode;
        // cMode： A-增加个税分组, M-修改个税分组 输入参数。
        // nRec：如果 cMode = 'M' , nRec 需赋值，否则要求 nRec = 0。为输入参数。
        // nNewRec；保存后返回的值。用包定义的属性 nRec 表示。
        // sFullName；名称。用包定义的属性 nName 表示。
        public override void Initialize()
        {
            base.Initialize();

            cMode = PageParams.GetValue<char>("cMode");

            if (cMode == 'A')
            {
                Form.txtTitle.Text = Form.Title = "新增个税分组信息";
            }
            else if (cMode == 'M')
            {
                Form.txtTitle.Text = Form.Title = "修改个税分组信息";
                // Only mode 'M' reads "Rec". Any other mode leaves nRec at 0 and the title
                // unchanged.
                this.nRec = PageParams.GetValue<int>("Rec");
            }
        }

        internal void btnOKClick(object sender, EventArgs e)
        {
            string sFullName = Form.txtFullName.Text.Trim();
            if (string.IsNullOrEmpty(sFullName))
            {
                MessageBox.Show("请先输入名称。");
                Form.txtFullName.Focus();
                return;
            }

            // The code handles three kinds of result: -1 means a duplicate name, 0 means a failed
            // save, and any other value is the saved record number. For example, if an add returns
            // 57, nRec becomes 57.
            int nNewRec = Service.SaveTaxGroup(cMode, this.nRec, sFullName);
            if (nNewRec == -1)
            {
                MessageBox.Show("名称重复。");
                Form.txtFullName.Focus();
            }
            else if (nNewRec == 0)
            {
                MessageBox.Show("保存失败。");
                Form.txtFullName.Focus();
            }
            else
            {
                // Both results are stored before DoOk so the opener can read them once the dialog
                // has closed.
                this.nRec = nNewRec;
                this.nName = sFullName;
                Form.DoOk();
            }
        }

        public GZPersonTaxRateGroupEditAction(GZPersonTaxRateGroupEditForm form)
            : base(form)
        {
        }

        public GZPersonTaxRateGroupEditAction()
        {
        }

        protected override GZPersonTaxRateGroupEditForm CreateForm()
        {
            return GamlReader.LoadForm<GZPersonTaxRateGroupEditForm>("WAManage/BusinessManage/Setting/GZPersonTaxRateGroupEdit.gaml");
        }
    }
}
