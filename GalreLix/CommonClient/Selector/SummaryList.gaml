<?xml version="1.0" encoding="utf-8"?>
<!-- 常用摘要 (CommonClient.Selector.SummaryListForm / SummaryListAction; opened by SummaryListMenu, BillBuyQMCheckAction, BuyTestingReportAction; the service gives dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <Button Name="btnPitchOn" />
  <Button Name="btnAddSummary" />
  <Button Name="btnModifySummary" />
  <Button Name="btnDeleteSummary" />
  <Button Name="btnRefresh" />
  <Button Name="btnHelp" />
  <CloseButton Name="btnCancel" />
  <CMGridOperationTools Name="GridOperation" />
  <ListBox Name="lbSummaryType" />
  <CMImageButton Name="imgAddType" />
  <CMImageButton Name="imgModifyType" />
  <CMImageButton Name="imgDeleteType" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
