/*
 * Assigns an operator to a permission group. The grid acts as single-choice: ChoseChange clears
 * every other row when one row changes. DoOk sends the id of the first selected row, or "-1" when
 * none is selected, together with cMode and EtypeID from the page parameters. Each zero or
 * negative result code from the server is checked in the callback before Form.DoOk is called.
 */
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 选择权限组
    /// </summary>
    public class BaseRightsGroupEmployeeAction : PageAction<BaseRightsGroupEmployeeForm, BaseRightsGroupEmployeeServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

        }
        internal void DoClose(object sender, System.EventArgs e)
        {
            this.Form.Close();
        }
        internal void DoOk(object sender, System.EventArgs e)
        {
            var id = "-1";
            // SaveData returns the grid rows, and the loop stops at the first row whose selected
            // flag is true.
            var rows = this.Form.grid.SaveData();
            for (int i = 0; i < rows.Count; i++)
            {
                if ((rows[i] as HashObject).GetValue<bool>("selected"))
                {
                    id = (rows[i] as HashObject).GetValue<string>("id");
                    break;
                }
            }
            // Result codes: 0 means the update failed, -1 the operator no longer exists, -2 the
            // operator is the accounting group manager, -3 the group no longer exists, -4 the
            // operator cannot join the super group. FullName is used only in these messages.
            Service.SetEmployeeToBaseGroup(
                PageParams.GetValue<char>("cMode"),
                PageParams.GetValue<string>("EtypeID"),
                id, result =>
                {
                    var name = PageParams.GetValue<string>("FullName");
                    UIUtils.CheckError(result == 0, string.Format("操作员“{0}”设置失败，请重试。",name));
                    UIUtils.CheckError(result == -1, string.Format("操作员“{0}”已经不存在，设置失败。", name));
                    UIUtils.CheckError(result == -2, string.Format("操作员“{0}”为会计组管，不能设置权限组。", name));
                    UIUtils.CheckError(result == -3, "设置的权限组已经不存在，设置失败。");
                    UIUtils.CheckError(result == -4, "不能将操作员“{0}”设置为超级组成员，设置失败。", name);
                    this.Form.DoOk();
                });

        }

        /// <summary>
        /// Keeps only row e.RowIndex selected. With RecordCount 0 nothing changes.
        /// </summary>
        internal void ChoseChange(object sender, ColumnChangeEventArgs e)
        {
            if (this.Form.grid.RecordCount > 0)
            {
                for (int i = 0; i < this.Form.grid.RecordCount; i++)
                {

                    if (i != e.RowIndex)
                        this.Form.grid.SetRowSelected(i, false);
                }

            }
        }
        public BaseRightsGroupEmployeeAction(BaseRightsGroupEmployeeForm form)
            : base(form)
        {
        }
        public BaseRightsGroupEmployeeAction()
            : base()
        {
        }
        protected override BaseRightsGroupEmployeeForm CreateForm()
        {
            return GamlReader.LoadForm<BaseRightsGroupEmployeeForm>("SysMaintainManage/BusinessManage/BaseRightsGroupEmployee.gaml");
        }
    }
}
