<?xml version="1.0" encoding="utf-8"?>
<!-- 获取凭证 (IndustryTradeClient.FAManage.BusinessManage.GetFinanceVoucherForm / GetFinanceVoucherAction; opened by its own page) -->
<Form>
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <DropDownEdit Name="selected" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid" />
  <CMXWGrid Name="detailGrid">
    <TextColumn DataField="bfullname" />
  </CMXWGrid>
</Form>
