/*
 * Gives derived combo boxes a ResourceManager taken from Application.Instance, which subclasses
 * can override.
 */
using System.Resources;
using System.Windows.Forms;

namespace VeldaTia.Forms.Controls
{
    public class BaseComboBox : ComboBox
    {
        protected virtual ResourceManager ResourceManager
        {
            get { return Application.Instance.ResourceManager; }
        }
    }
}
