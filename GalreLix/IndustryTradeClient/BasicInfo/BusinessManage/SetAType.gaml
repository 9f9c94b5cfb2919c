<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.BasicInfo.BusinessManage.SetATypeForm / SetATypeAction; opened by its own page) -->
<Form>
  <HiddenField Name="currType" />
  <RadioButtonList Name="currSelectAtype" />
  <ListBox Name="notSelectAtype" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
  <Button Name="__button4" />
  <ListBox Name="useSelectAtype" />
  <Button Name="btnSave" />
</Form>
