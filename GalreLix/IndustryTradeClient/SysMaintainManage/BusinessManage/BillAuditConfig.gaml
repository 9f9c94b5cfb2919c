<?xml version="1.0" encoding="utf-8"?>
<!-- 单据审核设置 (IndustryTradeClient.SysMaintainManage.BusinessManage.BillAuditConfigForm / BillAuditConfigAction; opened by MultiLevelAuditMenu; the service gives dataSource) -->
<Form>
  <CMToolButton Name="btnNew" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnCopy" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnBarcodeConfig" />
  <CMToolButton Name="btnStart" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <TreeView Name="tvList" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <PopupMenu Name="groupMenu">
    <MenuItem Name="miStart" />
    <MenuItem Name="miStop" />
  </PopupMenu>
</Form>
