<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.Dog.NetMessForm / NetMessAction -->
<Form>
  <Label Name="__label1" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
