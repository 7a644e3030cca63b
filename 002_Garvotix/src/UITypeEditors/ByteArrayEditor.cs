/*
 * Edits a byte[] property of a PropertyGrid in a dialog. The Modal edit style makes the grid show
 * a "..." button. EditValue then opens frmByteArrayTypeEditor through the grid's editor service
 * and returns the bytes from the form.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms.Design;

namespace Garvotix.UITypeEditors
{
    /// <summary>
    /// Edits a byte[] property of a PropertyGrid in the modal frmByteArrayTypeEditor.
    /// </summary>
    public class ByteArrayEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            // Without an editor service, for example outside a grid, the value is returned
            // unchanged.
            if (service == null) return value;
            using (frmByteArrayTypeEditor form = new frmByteArrayTypeEditor())
            {
                // A null value, or one that is not a byte[], leaves the form's own Bytes in place.
                if (value is byte[] bytes) form.Bytes = bytes.ToList();
                service.ShowDialog(form);
                // The result of ShowDialog is not checked: the property receives a new array built
                // from form.Bytes in every case.
                return form.Bytes.ToArray();
            }
        }
    }
}
