<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.Dog.AlertRegisterForm / AlertRegisterAction -->
<Form>
  <MemoEdit Name="regText" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
</Form>
