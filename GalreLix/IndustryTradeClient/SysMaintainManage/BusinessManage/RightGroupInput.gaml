<?xml version="1.0" encoding="utf-8"?>
<!-- 权限组维护Action (IndustryTradeClient.SysMaintainManage.BusinessManage.RightGroupInputForm / RightGroupInputAction; opened by its own page) -->
<Form>
  <CMTitleLable Name="lTitle" />
  <TextEdit Name="groupName" />
  <MemoEdit Name="groupMemo" />
  <Button Name="btnOk" />
  <Button Name="__button1" />
</Form>
