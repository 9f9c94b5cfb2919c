<?xml version="1.0" encoding="utf-8"?>
<!-- 工资费用分配 (IndustryTradeClient.WAManage.BusinessManage.Pay.GZPayAllotForm / GZPayAllotAction; opened by GZPayAllotMenu) -->
<Form>
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnAllot" />
  <CMToolButton Name="btnSubject" />
  <CMToolButton Name="btnVoucher" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <TextLabel Name="txtPeriod" />
  <XWSelectorEdit Name="txtEType" />
  <DateEdit Name="txtDate" />
  <CMXWGrid Name="gridLend">
    <TextColumn DataField="total" />
  </CMXWGrid>
  <CMXWGrid Name="gridDebitWithEtype" />
  <CMXWGrid Name="gridDebitWithAtype" />
  <CMXWGrid Name="gridDebitHand">
    <XWSelectorColumn Name="xWSelectorColumn1" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <NumberColumn DataField="total" />
  </CMXWGrid>
</Form>
