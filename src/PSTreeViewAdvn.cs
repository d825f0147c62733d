namespace ATV12OperatePanel
{
    using Syncfusion.Windows.Forms.Tools;

    /// <summary>
    /// The operate panel's parameter tree, as the dialog's designer code creates it.
    /// </summary>
    public class PSTreeViewAdvn : TreeViewAdv
    {
    }
}
