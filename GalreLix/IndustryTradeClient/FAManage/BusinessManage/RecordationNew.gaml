<?xml version="1.0" encoding="utf-8"?>
<!-- 记账 (IndustryTradeClient.FAManage.BusinessManage.RecordationNewForm / RecordationNewAction; opened by RecordationNewMenu) -->
<Form>
  <DateEdit Name="startDate" />
  <DateEdit Name="endDate" />
  <DropDownEdit Name="cbVoucherType" />
  <NumberEdit Name="StartNumber" />
  <NumberEdit Name="EndNumber" />
  <CheckBox Name="cbxContinue" />
  <Button Name="btnRecord" />
</Form>
