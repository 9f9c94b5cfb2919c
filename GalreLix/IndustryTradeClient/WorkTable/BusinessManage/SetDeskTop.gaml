<?xml version="1.0" encoding="utf-8"?>
<!-- 我的桌面设置 (IndustryTradeClient.WorkTable.BusinessManage.SetDeskTopForm / SetDeskTopAction; opened by its own page) -->
<Form>
  <TreeView Name="moduleTree" />
  <HPanel Name="hPanel1" />
  <CMXWGrid Name="rightGrid" />
  <HPanel Name="hPanel2" />
  <ImageButton Name="SoftIcon" />
  <TextEdit Name="edtFullName" />
  <TextEdit Name="editPatch" />
  <Button Name="AddSoft" />
  <Button Name="ModSoft" />
  <Button Name="DelSoft" />
  <HSpacer Name="hSpacer" />
  <ListBox Name="useSelectModule" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
  <Button Name="__button4" />
  <Button Name="__button5" />
  <Button Name="__button6" />
  <Label Name="__label1" />
  <Label Name="__label2" />
  <Button Name="__button7" />
  <Button Name="__button8" />
</Form>
