<?xml version="1.0" encoding="utf-8"?>
<!-- 工作量录入 (IndustryTradeClient.PAManage.BusinessManage.WorkTimeInputForm / WorkTimeInputAction; opened by WorkTimeInputMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Button Name="btnHelp" />
  <Button Name="btnClose" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
  <Button Name="cancel" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
