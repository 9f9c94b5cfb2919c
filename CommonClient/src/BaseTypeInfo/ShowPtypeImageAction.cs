/*
 * Shows a product image in a page whose form is built from a GAML layout. The constructor argument
 * sets the starting image. Initialize can replace it with the ImagePath page parameter. The exit
 * handler closes the form.
 */
using System;
using Galbenia.Windows.Controls;
using CommonServer.BaseTypeInfo.Proxy;
using Galbenia.Windows.Gaml;

namespace CommonClient.BaseTypeInfo
{
    public class ShowPtypeImageAction : PageAction<ShowPtypeImageForm, ShowPtypeImageServiceProxy>
    {
        public ShowPtypeImageAction(string imagePath)
        {
            Form.btnImage.Image = imagePath;
        }

        public override void Initialize()
        {
            base.Initialize();
            // The image set by the constructor is the fallback, so it stays if the ImagePath
            // parameter is absent.
            Form.btnImage.Image = PageParams.GetValue<string>("ImagePath", Form.btnImage.Image);
        }

        internal void DoExitClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        public ShowPtypeImageAction(ShowPtypeImageForm form)
            : base(form)
        {
        }

        public ShowPtypeImageAction()
        {
            
        }
        protected override ShowPtypeImageForm CreateForm()
        {
            return GamlReader.LoadForm<ShowPtypeImageForm>("BaseTypeInfo/ShowPtypeImage.gaml");
        }
    }
}
