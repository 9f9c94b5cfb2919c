<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.BusinessManage.GetOftenVoucherForm / GetOftenVoucherAction; opened by its own page; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnNew" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMXWGrid Name="detailGrid" />
</Form>
