using Galbenia.Windows.Controls;

namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService>
    {
        bool ICheckFormCanOpen.CheckFormCanOpen()
        {
            throw new System.NotImplementedException(); // TEMPORARY scaffold: to be written
        }
    }
}
