<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.Dog.UPRegInfoForm / UPRegInfoAction -->
<Form>
  <DropDownEdit Name="cbbTrade" />
  <DropDownEdit Name="cbArea" />
  <DropDownEdit Name="cbCity" />
  <HPanel Name="hpmt" />
  <HPanel Name="hpwz" />
  <HPanel Name="hpsl" />
  <HPanel Name="hpzw" />
  <HPanel Name="hpjg" />
  <Button Name="__button1" />
</Form>
