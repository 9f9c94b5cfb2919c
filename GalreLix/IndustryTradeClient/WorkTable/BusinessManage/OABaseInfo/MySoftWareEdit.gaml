<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo.MySoftWareEditForm / MySoftWareEditAction; opened by its own page) -->
<Form>
  <CMCustomButton2 Name="__cMCustomButton21" />
  <CMCustomButton2 Name="__cMCustomButton22" />
  <CMCustomButton2 Name="__cMCustomButton23" />
  <CMCustomButton2 Name="__cMCustomButton24" />
  <CMCustomButton2 Name="__cMCustomButton25" />
  <CMCustomButton2 Name="__cMCustomButton26" />
  <CMCustomButton2 Name="__cMCustomButton27" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
