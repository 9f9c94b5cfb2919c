/*
 * Runs the filter dialog of the department three-column balance report. It adds a department
 * selector and an accounting-account selector to the filter its base class provides. Each override
 * calls its base version first and then handles these two fields. The fields travel as the hash
 * keys condition04 to condition07: SetSummaryQueryParam writes them and SetValueForNode reads them
 * back. SetCondition passes only their Values into PageParams for the query. Both check methods
 * require the two fields and ask the server whether the user has rights on the chosen department.
 */
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    /// 部门三栏余额表过滤器
    /// </summary>
    public class DepartmentThreeColBalanceQueryAction : AssReportQueryParentAction<DepartmentThreeColBalanceQueryForm, DepartmentThreeColBalanceQueryServiceProxy>
    {
        #region 初始化

        public override void Initialize()
        {
            base.Initialize();
            Form.edtAtype.SelectorPageParams["ShowUsercode"] = true;
            // Passed unchanged as the account selector's CheckAssis option.
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0001000000";
            //新增加科目参照不支持上级科目，这里禁用上级科目
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.DisableAllSelect };
            Form.edtDepartment.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.DisableAllSelect };//禁选择上级
        }
        #endregion

        #region 方法

        /// <summary>
        /// 为一级节点赋值
        /// </summary>
        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            // The root node has no department or account, so both the Value and the Text of each
            // selector are cleared.
            Form.edtDepartment.Value = "";
            Form.edtDepartment.Text = "";
            Form.edtAtype.Value = "";
            Form.edtAtype.Text = "";
        }

        /// <summary>
        /// 为非一级节点复制
        /// </summary>
        /// <param name="hs"></param>
        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);
            // Reads back the keys SetSummaryQueryParam writes: 04 and 05 are the department id and
            // name, and 06 and 07 are the account id and name.
            Form.edtDepartment.Value = hs["condition04"].ToString();
            Form.edtDepartment.Text = hs["condition05"].ToString();
            Form.edtAtype.Value = hs["condition06"].ToString();
            Form.edtAtype.Text = hs["condition07"].ToString();
        }

        /// <summary>
        /// 查询条件检查
        /// </summary>
        protected override void CheckSummaryQueryParam()
        {
            // The base checks run before these two fields are looked at.
            base.CheckSummaryQueryParam();
            // Emptiness is judged by the shown Text, not by Value.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtDepartment.Text), "部门条件不能为空，请选择部门。");
            //判断有无基本信息权限
            UIUtils.CheckError(!Service.DepartmentHasRights(Form.edtDepartment.Value.ToString()), string.Format("您没有\"{0}\"部门的基本信息权限，请重新选择部门。", Form.edtDepartment.Text));
        }

        /// <summary>
        /// 查询条件检查
        /// </summary>
        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
            // These are the same three checks as in CheckSummaryQueryParam, so the summary query
            // and the normal query accept the same conditions.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtDepartment.Text), "部门条件不能为空，请选择部门。");
            //判断有无基本信息权限
            UIUtils.CheckError(!Service.DepartmentHasRights(Form.edtDepartment.Value.ToString()), string.Format("您没有\"{0}\"部门的基本信息权限，请重新选择部门。", Form.edtDepartment.Text));
        }

        /// <summary>
        /// 设置导航参数
        /// </summary>
        /// <param name="as_mode"></param>
        /// <param name="param"></param>
        protected override void SetSummaryQueryParam(string as_mode,IHashObject param)
        {
            // Both Value and Text are stored so SetValueForNode can restore the id and the shown
            // name of each selector, and the key numbers here must match that method.
            base.SetSummaryQueryParam(as_mode, param);
            param["condition04"] = Form.edtDepartment.Value;
            param["condition05"] = Form.edtDepartment.Text;
            param["condition06"] = Form.edtAtype.Value;
            param["condition07"] = Form.edtAtype.Text;
        }

        /// <summary>
        /// 设置过滤条件
        /// </summary>
        protected override void SetCondition()
        {
            // The department goes into is_Xtypeid and the account into is_AtypeId for the query.
            base.SetCondition();
            PageParams["is_Xtypeid"] = Form.edtDepartment.Value;
            // Only the Values go into the query parameters, and the names in Text stay on the
            // form.
            PageParams["is_AtypeId"] = Form.edtAtype.Value;
        }
        #endregion

        #region 构造函数

        public DepartmentThreeColBalanceQueryAction(DepartmentThreeColBalanceQueryForm form)
            : base(form)
        {
        }
        public DepartmentThreeColBalanceQueryAction()
        {
        }

        /// <summary>
        /// 创建窗体
        /// </summary>
        protected override DepartmentThreeColBalanceQueryForm CreateForm()
        {
            return GamlReader.LoadForm<DepartmentThreeColBalanceQueryForm>("FAManage/Report/AssReport/DepartmentReport/DepartmentThreeColBalanceQuery.gaml");
        }

        #endregion
    }
}
