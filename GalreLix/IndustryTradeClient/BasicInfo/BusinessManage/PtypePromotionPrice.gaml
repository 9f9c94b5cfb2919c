<?xml version="1.0" encoding="utf-8"?>
<!-- 存货数量价格 (IndustryTradeClient.BasicInfo.BusinessManage.PtypePromotionPriceForm / PtypePromotionPriceAction; opened by PtypePromotionPriceMenu; the service gives dataSource, treeList) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnNew" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnCopy" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <TextEdit Name="edtFilter" />
  <SpeedButton Name="btnSearch" />
  <Label Name="lblQueryCond" />
  <CMGridOperationTools Name="GridOperation" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
  <CMCheckBox Name="chkExpandAll" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
