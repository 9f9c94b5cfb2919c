<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.BusinessManage.SubjectCurBalanceForm / SubjectCurBalanceAction; opened by its own page) -->
<Form>
  <Label Name="lblAType" />
  <Label Name="lblAssint" />
  <Label Name="lblPeriod" />
  <Label Name="lblUnit" />
  <Label Name="lblCurrency" />
  <CMXWGrid Name="grid">
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
    <XWNumberColumn Name="xWNumberColumn3" />
    <TextColumn DataField="waibitotal" />
  </CMXWGrid>
</Form>
