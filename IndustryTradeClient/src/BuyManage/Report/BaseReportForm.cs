/*
 * Base for report forms. The action's initialization calls the overridable Load, where derived
 * forms fetch their view controls. InitField fills each field of the derived form with the view
 * control of the same name.
 */
using System.Reflection;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 报表窗体：初始化时调用 Load()，派生窗体在其中取得视图中的控件（BuyVchOrderQuery.gaml.cs）
    /// </summary>
    public class BaseReportForm : Form
    {
        protected override void InitializeAction()
        {
            Load();
        }

        protected virtual void Load()
        { }

        /// <summary>
        /// 视图已由动作读入（GamlReader.LoadForm），这里没有要再读的
        /// </summary>
        protected void LoadComponent(string typeName)
        { }

        /// <summary>
        /// 派生窗体的每个字段取视图中同名的控件
        /// </summary>
        protected void InitField()
        {
            // DeclaredOnly takes only the fields declared on the runtime type, not those of its
            // base classes.
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // SetValue throws if the control returned cannot be assigned to the field's type.
                field.SetValue(this, GetControl<object>(field.Name));
            }
        }
    }
}
