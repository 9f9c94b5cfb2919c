<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.PlugIn.RightGroupInputForm / RightGroupInputAction; opened by its own page) -->
<Form>
  <HiddenField Name="hdnGroupId" />
  <CMTitleLable Name="lTitle" />
  <TextEdit Name="groupName" />
  <MemoEdit Name="groupMemo" />
  <Button Name="btnOk" />
  <Button Name="__button1" />
</Form>
