<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WAManage.BusinessManage.Setting.GZSalaryItemEditForm / GZSalaryItemEditAction; opened by its own page) -->
<Form>
  <CMTitleLable Name="lbTitle" />
  <TextEdit Name="txtName" />
  <XWSelectorEdit Name="txtType" />
  <RadioButtonList Name="rblType" />
  <CheckBox Name="cbUse" />
  <CheckBox Name="cbIsFixed" />
  <Button Name="btnOK" />
</Form>
