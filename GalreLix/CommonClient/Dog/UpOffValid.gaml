<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.Dog.UpOffValidForm / UpOffValidAction -->
<Form>
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
</Form>
