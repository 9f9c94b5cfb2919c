<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.Dog.FailValidMessageForm / FailValidMessageAction -->
<Form>
  <Button Name="__button1" />
</Form>
