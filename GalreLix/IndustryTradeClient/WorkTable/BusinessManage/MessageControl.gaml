<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.BusinessManage.MessageControlForm / MessageControlAction; opened by its own page; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Button Name="btnQuery" />
  <ListBox Name="operatorList" />
  <Button Name="btnMsgQuery" />
  <Button Name="btnGetOnline" />
  <Button Name="btnMultiMsg" />
  <Button Name="btnContact" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="showAllSysMsg" />
  <Button Name="clearAllSysMsg" />
  <Button Name="showAllUserMsg" />
  <Button Name="sendMsg" />
</Form>
