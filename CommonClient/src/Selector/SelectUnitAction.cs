/*
 * Lets the user pick a unit from a grid and passes the chosen row's unit name, rate and type to
 * whoever set OnSelected. The select button and a row double-click run the same steps: read the
 * row, close the form with DoOk, then raise OnSelected.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector {
    public class SelectUnitAction : PageAction<SelectUnitForm, SelectUnitServiceProxy> {
        /// <summary>
        /// 选择成功的响应事件
        /// </summary>
        public SelectorEventHander OnSelected;

        /// <summary>
        /// 初始化 
        /// </summary>
        public override void Initialize() {
            Form.Title = "选择单位";
            Form.lbTitle.Text = Form.Title;
            Form.grid.AllowExport = false;
            Form.grid.AllowSort = false;
            base.Initialize();
        }

        IHashObject GetRetValues() {
            IHashObject ret = new HashObject();
            IHashObject selectedRow = Form.grid.SelectedRowData;
            UIUtils.CheckError(selectedRow == null, "请选择一条有效记录。");
            // Missing values default to an empty name, a rate of 1 and a type of 1. The row's
            // unittype is returned under the key unit.
            ret["units"] = selectedRow.GetValue<string>("units", "");
            ret["unitrate"] = selectedRow.GetValue<double>("unitrate", 1);
            ret["unit"] = selectedRow.GetValue<int>("unittype", 1);
            return ret;
        }

        internal void OnSelectedClick(object sender, EventArgs e) {
            IHashObject ret = GetRetValues();
            Form.DoOk();
            // OnSelected is a public field that may be unset, so it is checked for null, and it
            // runs only after the form has been closed.
            if (OnSelected != null) OnSelected(ret);
        }

        internal void OnRowDoubleClick(object sender, EventArgs e) {
            IHashObject ret = GetRetValues();
            Form.DoOk();
            if (OnSelected != null) OnSelected(ret);
        }

        #region 构造函数
        public SelectUnitAction(SelectUnitForm form)
            : base(form) {
        }

        public SelectUnitAction() {
        }
        #endregion 构造函数

        /// <summary>
        /// 创建表单
        /// </summary>
        protected override SelectUnitForm CreateForm() {
            return GamlReader.LoadForm<SelectUnitForm>("Selector/SelectUnit.gaml");
        }
    }
}
