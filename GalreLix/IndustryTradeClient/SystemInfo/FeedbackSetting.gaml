<?xml version="1.0" encoding="utf-8"?>
<!-- 意见反馈设置 (IndustryTradeClient.SystemInfo.FeedbackSettingForm / FeedbackSettingAction; opened by FeedbackSettingMenu) -->
<Form>
  <TextEdit Name="edtUserName" />
  <PasswordEdit Name="edtPassWord" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
