<?xml version="1.0" encoding="utf-8"?>
<!-- 计件模板编辑 (IndustryTradeClient.WAManage.BusinessManage.Setting.GZPieceWorkTemplateAddForm / GZPieceWorkTemplateAddAction; opened from 计件工资模板) -->
<Form>
  <CMTitleLable Name="lbTitle" />
  <TextEdit Name="txtUserCode" DataField="UserCode" />
  <TextEdit Name="txtName" DataField="Name" />
  <CheckBox Name="cbUse" DataField="Use" />
  <Button Name="__button1" />
</Form>
