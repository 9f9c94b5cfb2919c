<?xml version="1.0" encoding="utf-8"?>
<!-- 现金流水账 (IndustryTradeClient.GeneralManage.Report.CashWaterAcntQueryCondForm / CashWaterAcntQueryCondAction; opened by CashWaterAccountMenu) -->
<Form>
  <HiddenField Name="queryParams" />
  <XWSelectorEdit Name="aTypeId" />
  <DateEdit Name="beginDate" />
  <DateEdit Name="endDate" />
  <VSpacer Name="sp2" />
  <VPanel Name="panel2" />
  <RadioButtonList Name="radio2" />
  <VPanel Name="radio2_List" />
  <DropDownEdit Name="beginPeriod" />
  <DropDownEdit Name="endPeriod" />
  <VSpacer Name="sp4" />
  <VPanel Name="panel4" />
  <NumberEdit Name="minSum" />
  <NumberEdit Name="maxSum" />
  <RadioButtonList Name="radio3" />
  <Button Name="preOption" />
  <Button Name="confirm" />
  <CancelButton Name="cancel" />
</Form>
