/*
 * Walks a form's controls depth-first, descending into each Block's Items, and applies one setting
 * to the kinds that match: text color on edit controls and labels, or the read-only state or a
 * cleared value on edit controls and check boxes. The three public methods share only the form
 * kept from construction and do not depend on one another.
 */
using System.Collections.Generic;
using Galbenia.Windows.Controls;

namespace ClientCommonLibrary.Bills.Common
{
    /// <summary>
    /// Works on the controls of the form passed to its constructor (those in its panels too).
    /// </summary>
    public class ControlFactory
    {
        private Form form;

        public ControlFactory(Form form)
        {
            this.form = form;
        }

        /// <summary>
        /// The form's controls, each panel's controls after the panel.
        /// </summary>
        private IEnumerable<Control> AllControls(IEnumerable<Control> controls)
        {
            // The iterator is lazy, so the control lists are read only while a caller enumerates
            // the result.
            foreach (Control control in controls)
            {
                yield return control;

                Block block = control as Block;

                if (block != null)
                {
                    // OfType drops items that are not Controls, and the recursion reaches blocks
                    // nested at any depth.
                    foreach (Control item in AllControls(System.Linq.Enumerable.OfType<Control>(block.Items))) yield return item;
                }
            }
        }

        /// <summary>
        /// 单据的文字颜色（如红字单据为 Red）：编辑框与标签的文字
        /// </summary>
        public void SetControlTextColor(string color)
        {
            foreach (Control control in AllControls(form.Controls))
            {
                // Check boxes and other control kinds keep their current color.
                if (control is EditControl || control is Label) control.TextColor = color;
            }
        }

        /// <summary>
        /// 只读（如查看单据）时编辑框与复选框不能改，其按钮也不打开选择器
        /// </summary>
        public void SetControlButtonEnable(bool readOnly)
        {
            foreach (Control control in AllControls(form.Controls))
            {
                if (control is EditControl) ((EditControl)control).IsReadOnly = readOnly;
                else if (control is CheckBox) ((CheckBox)control).IsReadOnly = readOnly;
            }
        }

        /// <summary>
        /// 清空编辑框的值，复选框不选
        /// </summary>
        public void ClearAllControlData()
        {
            foreach (Control control in AllControls(form.Controls))
            {
                if (control is EditControl) ((EditControl)control).Value = null;
                else if (control is CheckBox) ((CheckBox)control).IsChecked = false;
            }
        }
    }
}
