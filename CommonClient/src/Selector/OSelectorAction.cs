/*
 * Configures the shared base selector for employee records by setting its hash key and field names
 * and hiding the previous-level option and the add button. Each chosen row is turned into an
 * Employee and added to retRecords. The tick column is shown only when it can be used.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using System.Windows.Controls.Primitives;
using CommonServer.Selector.Proxy;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonClient.Common;

namespace CommonClient.Selector
{
    public class OSelectorAction : BaseSelectorAction<OSelectorForm,OSelectorServiceProxy>
    {
        public OSelectorAction(OSelectorForm form) : base(form) { }

        public OSelectorAction() { }

        protected override OSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<OSelectorForm>("Selector/OSelector.gaml");
        }

        #region 初始化
        public override void Initialize()
        {
            // Assigned before base.Initialize runs, so these keys are already in place during the
            // base setup.
            hashKey = "E";
            sonNumField = "sonnum";
            fullNameField = "fullname";
            Form.grid.IsModifyOnly = true;            
            base.Initialize();
            //前级按钮不需要显示
            selectOption.Remove(BaseSelectOption.PreLevel);

            btnAdd.IsVisible = false;
        }

        protected override string GetBaseHashKey()
        {
            return "E";
        }

        protected override void AddOneBaseInfo(IHashObject row)
        {
            Employee employee = new Employee();
            employee.TypeId = row.GetValue<string>("etypeid");
            employee.Rec = row.GetValue<int>("rec");
            employee.FullName = row.GetValue<string>("fullname");
            employee.UserCode = row.GetValue<string>("usercode");
            // Rows are added as leaves, with SonNum fixed at zero rather than read from the row.
            employee.SonNum = 0;
            retRecords.Add(employee);
        }
        #endregion

        #region 操作(Action)

        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            //chkColumn:无记录时不显示列；有记录但是不用选则业务员的时候也不显示
            this.chkColumn.IsVisible = this.Form.grid.DataSource.Count > 0 && this.useMutiSelect;
            // DesignVisible follows the same rule as IsVisible, so the two flags stay in step.
            this.chkColumn.DesignVisible = this.Form.grid.DataSource.Count > 0 && this.useMutiSelect;
        }
        #endregion

    }
}
