<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.BusinessManage.IniBeginDataCalBalanceForm / IniBeginDataCalBalanceAction; opened by its own page) -->
<Form>
  <VPanel Name="pnBeginLeft" />
  <VPanel Name="pnBeginRight" />
  <HPanel Name="pnYearBegin" />
  <VPanel Name="pnYearLeft" />
  <VPanel Name="pnYearRight" />
  <HPanel Name="pnTotal" />
  <Label Name="lbDebitTotal" />
  <Label Name="lblBalance" />
  <Label Name="lbLendTotal" />
  <Label Name="lblShowResult" />
  <Button Name="btnHelp" />
</Form>
