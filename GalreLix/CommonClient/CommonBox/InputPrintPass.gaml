<?xml version="1.0" encoding="utf-8"?>
<!-- 打印密码 (CommonClient.CommonBox.InputPrintPassForm / InputPrintPassAction; opened by a bill's print, BillParentAction.DoBeforePrint, when the bill has a print password) -->
<Form Title="打印密码">
  <PasswordEdit Name="edtPrintPsw" Label="打印密码" />
  <Button Name="btnOK" Text="确定" />
  <Button Name="btnCancel" Text="取消" />
</Form>
