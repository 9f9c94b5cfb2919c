<?xml version="1.0" encoding="utf-8"?>
<!-- 科目界面事件 (IndustryTradeClient.FAManage.BusinessManage.MoneyStreamEquivalentAtypeForm / MoneyStreamEquivalentAtypeAction; opened by its own page) -->
<Form>
  <CMXWGrid Name="MainGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <CMXWGrid Name="gridSelect" />
  <Button Name="btnOK" />
  <Button Name="btnPrev" />
  <CancelButton Name="btnClose" />
</Form>
