// Stand-in for the host's GUI library (GUILibraryInterfaces), the maker's, which cannot be had
// here: the dialog base class that the host shows in a form, the kernel it hands to dialogs, and
// the property model that its designer sets.
namespace GUILibraryInterfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// The host's kernel: its domain id and the provider of the elements registered in it.
    /// </summary>
    public class Kernel
    {
        public Kernel(object domainId)
        {
            this.DomainId = domainId;
            this.ElementsProvider = new ElementsProvider();
        }

        public object DomainId { get; }

        public ElementsProvider ElementsProvider { get; }
    }

    /// <summary>
    /// Elements registered by path.
    /// </summary>
    public class ElementsProvider
    {
        private readonly Dictionary<string, object> elements = new Dictionary<string, object>();

        public void Register(string path, object element)
        {
            this.elements[path] = element;
        }

        /// <summary>
        /// Returns the element registered under the path, or null when there is none or it is not
        /// a T.
        /// </summary>
        public T GetElement<T>(string path) where T : class
        {
            object element;
            return this.elements.TryGetValue(path, out element) ? element as T : null;
        }
    }
}

namespace GUILibraryInterfaces.Common
{
    /// <summary>
    /// Binds a widget property to a model attribute.
    /// </summary>
    public class PropertyModel
    {
        public enum OperationValue
        {
            EQUAL,
        }

        public string AttributeName { get; set; }

        public string AttributeType { get; set; }

        public OperationValue Operation { get; set; }
    }
}

namespace GUILibraryInterfaces.DialogBox
{
    using System.Windows.Forms;
    using GUILibraryInterfaces.Common;

    /// <summary>
    /// Base of the host's dialog boxes: a user control shown in a form, which writes its answer
    /// into Result and closes that form.
    /// </summary>
    public class PSDialogBoxGeneric : UserControl
    {
        protected Kernel kernel;

        /// <summary>
        /// One slot, written by the dialog and read by the caller once the dialog has closed.
        /// </summary>
        public object[] Result { get; } = new object[1];

        public PropertyModel PSBackColor { get; } = new PropertyModel();

        public PropertyModel PSVisible { get; } = new PropertyModel();

        public PropertyModel PSWidgetIdentifer { get; } = new PropertyModel();

        public void SetKernel(Kernel kernel)
        {
            this.kernel = kernel;
        }

        public virtual void SetUserData(params object[] userData)
        {
        }

        /// <summary>
        /// Closes the form that hosts the dialog.
        /// </summary>
        public void CloseDialogBox()
        {
            Form form = this.FindForm();
            if (form != null)
            {
                form.Close();
            }
        }
    }
}
