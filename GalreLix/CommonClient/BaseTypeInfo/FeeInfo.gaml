<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.FeeInfoForm / FeeInfoAction -->
<Form>
  <HiddenField Name="hidrec" />
  <CheckBox Name="ckbaddcontinue" />
  <XWSelectorEdit Name="edtAType" />
  <TextEdit Name="txtName" />
  <DropDownEdit Name="ddlname" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
