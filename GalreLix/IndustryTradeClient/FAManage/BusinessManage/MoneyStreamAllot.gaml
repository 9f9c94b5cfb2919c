<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.BusinessManage.MoneyStreamAllotForm / MoneyStreamAllotAction; opened by its own page) -->
<Form>
  <CMXWGrid Name="grid">
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
  <Button Name="__button1" />
</Form>
