<?xml version="1.0" encoding="utf-8"?>
<!-- 序列号的编辑界面Action (IndustryTradeClient.SysMaintainManage.BusinessManage.SerialNumEditForm / SerialNumEditAction; opened by its own page) -->
<Form>
  <TextEdit Name="edtCode" />
  <TextEdit Name="edtName" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
