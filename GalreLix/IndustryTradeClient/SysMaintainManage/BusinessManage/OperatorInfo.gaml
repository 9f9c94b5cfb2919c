<?xml version="1.0" encoding="utf-8"?>
<!-- 操作员信息维护Action (IndustryTradeClient.SysMaintainManage.BusinessManage.OperatorInfoForm / OperatorInfoAction; opened by its own page) -->
<Form>
  <ButtonEdit Name="edtUserCode" />
  <ButtonEdit Name="edtFullName" />
  <ButtonEdit Name="edtGroup" />
  <Button Name="btnOK" />
  <Button Name="btnClose" />
</Form>
