<?xml version="1.0" encoding="utf-8"?>
<!-- 会计对账 (IndustryTradeClient.GeneralManage.BusinessManage.AccountantCheckConditionForm / AccountantCheckConditionAction; opened by AccountantCheckMenu) -->
<Form>
  <HiddenField Name="queryParams" />
  <XWSelectorEdit Name="aTypeId" />
  <DateEdit Name="beginDate" />
  <DateEdit Name="endDate" />
  <VSpacer Name="sp1" />
  <VPanel Name="panel1" />
  <RadioButtonList Name="radio2" />
  <Button Name="preOption" />
  <Button Name="confirm" />
  <CancelButton Name="cancel" />
</Form>
