<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.BusinessManage.OftenVoucherEditForm / OftenVoucherEditAction; opened by its own page; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <TextEdit Name="txtNumber" />
  <DropDownEdit Name="dpVoucherType" />
  <TextEdit Name="txtExplain" />
  <NumberEdit Name="txtQty" />
  <CheckBox Name="ckbNotClose" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWSelectorColumn Name="xWSelectorColumn1" />
    <XWSelectorColumn Name="xWSelectorColumn2" />
    <XWSelectorColumn Name="xWSelectorColumn3" />
    <NumberColumn Name="numberColumn1" />
    <NumberColumn Name="numberColumn2" />
  </CMXWGrid>
</Form>
