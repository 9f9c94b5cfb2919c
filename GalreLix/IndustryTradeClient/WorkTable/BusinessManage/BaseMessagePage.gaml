<?xml version="1.0" encoding="utf-8"?>
<!-- 消息 (IndustryTradeClient.WorkTable.BusinessManage.BaseMessagePageForm / BaseMessagePageAction; no menu or page opens it) -->
<Form Title="消息">
  <TextEdit Name="inputOper" />
  <Button Name="operQuery" />
  <ListBox Name="operatorList" />
  <Button Name="btnMsgQuery" />
  <Button Name="btnOnlineQuery" />
  <Button Name="btnMultiSend" />
  <Button Name="btnContact" />
  <Run Name="msgPage" />
</Form>
