/*
 * Builds the selector columns of the bill's main grid: workshop, department, trading unit, trading
 * unit contact, two staff columns, project, stock item and storage position, each as a code column
 * and a full-name column. Each factory sets the bound field, caption and report field, then wires
 * the column's events to handler methods of this class, so the grid calls back into the bill
 * action whenever a cell changes, a selector opens, Enter is pressed or an entry is picked. Some
 * factories also mark their column as hidden by default and record its field in
 * billMainGrid.AllDefaultHideColumn, so billMainGrid must be assigned before those factories run.
 * Both columns of a pair share one TypeName and one SelectorInit handler. The code column usually
 * picks through a type-specific handler, while the full-name column uses the shared
 * DoMainGridSelectorSelected with its own field names.
 */
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillSelector;
using Galbenia.Windows.Controls;
using CommonClient.Bills;
using CommonServer.Bills.Proxy;
using Grasp.IndustryTrade.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace CommonClient.Bills
{
    /// <typeparam name="TForm">窗体类型</typeparam>
    /// <typeparam name="TService">服务类型</typeparam>
    public abstract partial class BillParentAction<TForm,TService> : PageAction<TForm,TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight, ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        #region 表格列定义
        /// <summary>
        /// 创建表格车间列
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridWtypeCodeColumn()
        {
            // The workshop code column is hidden by default but can still be shown at design time.
            // DataField "wusercode" is the field the full-name column passes as its code field.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "wusercode";
            xwSelColumn.Caption = "车间编号";
            xwSelColumn.TypeName = "wtypecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = "车间编号";
            // Every XW column in this file uses the same Change and EnterPress handlers, so all
            // code and name cells funnel into one edit path and one Enter-key path.
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridWtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            xwSelColumn.IsVisible = false;
            xwSelColumn.DesignVisible = true;
            // IsVisible false hides the column on screen. DesignVisible keeps it listed for layout
            // design. The two SaveInit flags ask the grid to store this starting visibility and
            // configuration.
            xwSelColumn.SaveInitConfig = true;
            xwSelColumn.SaveInitVisible = true;
            // Registers the field as a default-hidden column on the shared grid. Each call to this
            // factory performs another Add, so it is meant to run once per grid build.
            billMainGrid.AllDefaultHideColumn.Add("wusercode");
            // The lambda ignores sender and e and passes only the TypeName "wtypecolumn" and an
            // empty string. Unlike the department or staff code columns, it gives no code field
            // name.
            xwSelColumn.SelectorSelected += (sender, e) => DoWtypeMainGridSelectorSelected("wtypecolumn", "");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格车间列
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridWtypeFullNameColumn()
        {
            // Full-name partner of the workshop code column. It has the same TypeName and
            // SelectorInit handler, so both cells open the same workshop selector.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "wfullname";
            xwSelColumn.Caption = "车间全名";
            xwSelColumn.TypeName = "wtypecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = " 车间全名";
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridWtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // The shared handler gets the name field, the code field "wusercode", the id field
            // "wid", the TypeName and an empty fifth argument. The department and unit name
            // columns call it with only three arguments.
            xwSelColumn.SelectorSelected += (sender, e) => DoMainGridSelectorSelected("wfullname", "wusercode", "wid", "wtypecolumn", "");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格部门列
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridDtypeCodeColumn()
        {
            // The department code column mirrors the workshop one: it is hidden by default and
            // registered in AllDefaultHideColumn under "dusercode".
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "dusercode";
            xwSelColumn.Caption = "部门编号";
            xwSelColumn.TypeName = "dtypecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = "部门编号";
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridDtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            xwSelColumn.IsVisible = false;
            xwSelColumn.DesignVisible = true;
            xwSelColumn.SaveInitConfig = true;
            xwSelColumn.SaveInitVisible = true;
            billMainGrid.AllDefaultHideColumn.Add("dusercode");
            // The code field name and the literal " 1=0 " are handed on unchanged. Their meaning
            // is decided inside DoDtypeMainGridSelectorSelected.
            xwSelColumn.SelectorSelected += (sender, e) => DoDtypeMainGridSelectorSelected("dusercode", " 1=0 ");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格部门列
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridDtypeFullNameColumn()
        {
            // The department full-name column stays visible and adds no entry to
            // AllDefaultHideColumn, so only the code half of this pair is hidden by default.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "dfullname";
            xwSelColumn.Caption = "部门全名";
            xwSelColumn.TypeName = "dtypecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = "部门全名";
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridDtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // This is the three-argument form of the shared handler: name field "dfullname", code
            // field "dusercode" and the condition string.
            xwSelColumn.SelectorSelected += (sender, e) => DoMainGridSelectorSelected("dfullname", "dusercode", " 1=0 ");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格往来单位列(购货单位、供应商、客户)
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridBtypeCodeColumn(BillColumn billColumn)
        {
            // The caption comes from the bill's column definition, so one factory serves buyer,
            // supplier and customer bills. For example, sysCaption "客户" gives the caption and
            // report field "客户编号".
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "busercode";
            xwSelColumn.Caption = billColumn.sysCaption + "编号";
            xwSelColumn.TypeName = "bctypecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = billColumn.sysCaption + "编号";
            xwSelColumn.Change += DoSelectionColumnChange;
            // The trading unit and unit contact columns all share this one SelectorInit handler.
            // They differ only in TypeName and in the selected handlers they use.
            xwSelColumn.SelectorInit += DoMainGridBtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // The lambda captures billColumn, so the type-specific handler still sees the caption
            // definition that was in force when the column was built.
            xwSelColumn.SelectorSelected += (sender, e) => DoBtypeMainGridSelectorSelected(billColumn, "busercode", " 1=0 ");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格往来单位列(购货单位、供应商、客户)
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridBtypeFullNameColumn(BillColumn billColumn)
        {
            // This full-name column binds "bfullname". Its caption and report field are sysCaption
            // plus "全名", built the same way as in the code column.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "bfullname";
            xwSelColumn.Caption = billColumn.sysCaption + "全名";
            xwSelColumn.TypeName = "bctypecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = billColumn.sysCaption + "全名";
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridBtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // Name-column picks go through the shared handler with "bfullname" and "busercode".
            // This is the same call the contact full-name column makes.
            xwSelColumn.SelectorSelected += (sender, e) => DoMainGridSelectorSelected("bfullname", "busercode", " 1=0 ");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格往来单位联系人列(购货单位、供应商、客户)
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridBWtypeCodeColumn(BillColumn billColumn)
        {
            // This column binds the same "busercode" field as the trading unit code column. Only
            // the TypeName "bwtypecolumn" and the selected handler set it apart, so a bill is
            // expected to add just one of the two.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "busercode";
            xwSelColumn.Caption = billColumn.sysCaption + "编号";
            xwSelColumn.TypeName = "bwtypecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = billColumn.sysCaption + "编号";
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridBtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // Unlike the trading unit code column, this handler gets no billColumn. The parameter
            // is used only for the caption and report field.
            xwSelColumn.SelectorSelected += (sender, e) => DoBWtypeMainGridSelectorSelected("busercode", " 1=0 ");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格往来单位联系人列(购货单位、供应商、客户)
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridBWtypeFullNameColumn(BillColumn billColumn)
        {
            // The contact full-name column reuses "bfullname" and the shared Btype SelectorInit
            // handler. Its TypeName is "bwtypecolumn".
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "bfullname";
            xwSelColumn.Caption = billColumn.sysCaption + "全名";
            xwSelColumn.TypeName = "bwtypecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = billColumn.sysCaption + "全名";
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridBtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // The handler arguments are identical to those of the trading unit full-name column,
            // so after a pick the two columns differ only by TypeName.
            xwSelColumn.SelectorSelected += (sender, e) => DoMainGridSelectorSelected("bfullname", "busercode", " 1=0 ");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格人员列
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridEtypeCodeColumn(BillColumn billColumn)
        {
            // The staff code column takes its caption from billColumn. A sysCaption such as "经手人"
            // gives "经手人编号". It is not hidden by default.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "eusercode";
            xwSelColumn.Caption = billColumn.sysCaption + "编号";
            xwSelColumn.TypeName = "etypecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = billColumn.sysCaption + "编号";
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridEtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // The staff-specific handler gets the captured billColumn, the code field "eusercode"
            // and the condition literal.
            xwSelColumn.SelectorSelected += (sender, e) => DoEtypeMainGridSelectorSelected(billColumn, "eusercode", " 1=0 ");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格人员列
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridEtypeFullNameColumn(BillColumn billColumn)
        {
            // The staff full-name column pairs with "eusercode" through the shared selected
            // handler and uses the same Etype SelectorInit handler.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "efullname";
            xwSelColumn.Caption = billColumn.sysCaption + "全名";
            xwSelColumn.TypeName = "etypecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = billColumn.sysCaption + "全名";
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridEtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            xwSelColumn.SelectorSelected += (sender, e) => DoMainGridSelectorSelected("efullname", "eusercode", " 1=0 ");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格人员2列
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridEtype2CodeColumn(BillColumn billColumn)
        {
            // The second staff pair copies the first pair, but each field, the TypeName and the
            // handlers carry the suffix 2. This lets one bill hold two independent staff columns.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "eusercode2";
            xwSelColumn.Caption = billColumn.sysCaption + "编号";
            xwSelColumn.TypeName = "etypecolumn2";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = billColumn.sysCaption + "编号";
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridEtype2SelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // The same billColumn is passed on, but to the Etype2 handler, so changes made there
            // touch the "2" fields.
            xwSelColumn.SelectorSelected += (sender, e) => DoEtype2MainGridSelectorSelected(billColumn, "eusercode2", " 1=0 ");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格人员2列
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridEtype2FullNameColumn(BillColumn billColumn)
        {
            // Picks here write through the shared handler using "efullname2" and "eusercode2".
            // They do not use the first staff pair's fields.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "efullname2";
            xwSelColumn.Caption = billColumn.sysCaption + "全名";
            xwSelColumn.TypeName = "etypecolumn2";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = billColumn.sysCaption + "全名";
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridEtype2SelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            xwSelColumn.SelectorSelected += (sender, e) => DoMainGridSelectorSelected("efullname2", "eusercode2", " 1=0 ");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格项目大类列
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridMtypeCodeColumn()
        {
            // The project code column is hidden by default and registered as "musercode".
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "musercode";
            xwSelColumn.Caption = "项目编号";
            xwSelColumn.TypeName = "mtypecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = "项目编号";
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridMtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            xwSelColumn.IsVisible = false;
            xwSelColumn.DesignVisible = true;
            xwSelColumn.SaveInitConfig = true;
            xwSelColumn.SaveInitVisible = true;
            billMainGrid.AllDefaultHideColumn.Add("musercode");
            // The project handler gets the TypeName, both field names and " mfatherid ". The other
            // code columns pass a code field and a plain condition instead.
            xwSelColumn.SelectorSelected += (sender, e) => DoMtypeMainGridSelectorSelected("mtypecolumn", "musercode", "mfullname", " mfatherid ");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格项目大类列
        /// </summary>
        /// <returns>返回选择列</returns>
        private XWSelectorColumn MainGridMtypeFullNameColumn()
        {
            // Unlike the other pairs, the project full-name column is also hidden by default, so
            // neither project column shows until a user turns it on.
            XWSelectorColumn xwSelColumn = new XWSelectorColumn();
            xwSelColumn.DataField = "mfullname";
            xwSelColumn.Caption = "项目全名";
            xwSelColumn.TypeName = "mtypecolumn";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = "项目全名";
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.SelectorInit += DoMainGridMtypeSelectorColumnInit;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            xwSelColumn.IsVisible = false;
            xwSelColumn.DesignVisible = true;
            xwSelColumn.SaveInitConfig = true;
            xwSelColumn.SaveInitVisible = true;
            // A second entry in AllDefaultHideColumn, "mfullname", so both project fields are
            // tracked as default-hidden.
            billMainGrid.AllDefaultHideColumn.Add("mfullname");
            // The five-argument form names the id field "mid" and the TypeName. It passes the same
            // " mfatherid " string as the code column.
            xwSelColumn.SelectorSelected += (sender, e) => DoMainGridSelectorSelected("mfullname", "musercode", "mid", "mtypecolumn", " mfatherid ");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格物品列
        /// </summary>
        /// <returns>返回选择列</returns>
        private SelectorColumn MainGridPtypeCodeColumn()
        {
            // The stock item column is a plain SelectorColumn, not an XW one. It sets no TypeName
            // and has no SelectorSelected hook. Picking runs through
            // DoMainGridPtypeColumnButtonClick.
            var xwSelColumn = new SelectorColumn();
            xwSelColumn.DataField = "pusercode";
            xwSelColumn.Caption = "存货编号";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = "存货编号";
            xwSelColumn.SelectorInit += DoMainGridPtypeSelectorColumnInit;
            xwSelColumn.Change += DoSelectionColumnChange;
            // Both stock item columns share this ButtonClick handler, so the code cell and the
            // name cell start the same item selection.
            xwSelColumn.ButtonClick += DoMainGridPtypeColumnButtonClick;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            return xwSelColumn;
        }

        /// <summary>
        /// 创建表格物品列
        /// </summary>
        /// <returns>返回选择列</returns>
        private SelectorColumn MainGridPtypeFullNameColumn()
        {
            // The full-name stock item column uses the same init, change, button and Enter
            // handlers as the code column. Only its field and caption differ.
            var xwSelColumn = new SelectorColumn();
            xwSelColumn.DataField = "pfullname";
            xwSelColumn.Caption = "存货全名";
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = "存货全名";
            xwSelColumn.SelectorInit += DoMainGridPtypeSelectorColumnInit;
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.ButtonClick += DoMainGridPtypeColumnButtonClick;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // AllowHide false keeps the user from hiding the item name column, so each row always
            // shows at least one stock item column.
            xwSelColumn.AllowHide = false;
            return xwSelColumn;
        }

        /// <summary>
        /// 创建货位列
        /// </summary>
        /// <param name="basicName">货位名称</param>
        /// <returns>返回选择列</returns>
        private SelectorColumn MainGridPositionCodeColumn(string basicName)
        {
            // basicName supplies the position label. For example, "货位" gives the caption and
            // report field "货位编号".
            var xwSelColumn = new SelectorColumn();
            xwSelColumn.DataField = "psusercode";
            // Caption and ReportField use the same format, so the printed report label always
            // matches the on-screen header.
            xwSelColumn.Caption = string.Format("{0}编号", basicName);
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = string.Format("{0}编号", basicName);
            xwSelColumn.SelectorInit += DoMainGridPositionSelectorColumnInit;
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.ButtonClick += DoMainGridPositionColumnButtonClick;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            xwSelColumn.IsVisible = false;
            xwSelColumn.DesignVisible = true;
            xwSelColumn.SaveInitConfig = true;
            xwSelColumn.SaveInitVisible = true;
            // Only the position code column is registered as default-hidden. Its full-name partner
            // stays visible.
            billMainGrid.AllDefaultHideColumn.Add("psusercode");
            return xwSelColumn;
        }

        /// <summary>
        /// 创建货位列
        /// </summary>
        /// <param name="basicName">货位名称</param>
        /// <returns>返回选择列</returns>
        private SelectorColumn MainGridPositionFullNameColumn(string basicName)
        {
            // Like the stock item columns, the position columns are plain SelectorColumns driven
            // by a shared ButtonClick handler, with no SelectorSelected hook.
            var xwSelColumn = new SelectorColumn();
            xwSelColumn.DataField = "psfullname";
            xwSelColumn.Caption = string.Format("{0}全名", basicName);
            xwSelColumn.ReportVisible = true;
            xwSelColumn.ReportField = string.Format("{0}全名", basicName);
            xwSelColumn.SelectorInit += DoMainGridPositionSelectorColumnInit;
            xwSelColumn.Change += DoSelectionColumnChange;
            xwSelColumn.ButtonClick += DoMainGridPositionColumnButtonClick;
            xwSelColumn.EnterPress += DoMainGridSelectorEnterPress;
            // AllowHide false keeps the position name column on screen, matching the rule for the
            // stock item name column.
            xwSelColumn.AllowHide = false;
            return xwSelColumn;
        }
        #endregion
    }
}
