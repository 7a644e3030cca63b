/*
 * Checks that ByteArrayEditor edits bytes in a modal form: the form shows the current bytes as
 * text, and after butToBytes is clicked the editor returns the bytes of the typed text.
 * TypingEditorService acts as the designer's editor service: GetService hands back itself only for
 * IWindowsFormsEditorService, and ShowDialog runs a scripted user on the form and then closes it.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Garvotix.UITypeEditors;
using Xunit;

namespace Garvotix.Tests
{
    /// <summary>An edit service that shows the form and, once shown, types into it as a user would.</summary>
    public class TypingEditorService : IWindowsFormsEditorService, IServiceProvider
    {
        private readonly Action<Form> _user;
        public TypingEditorService(Action<Form> user) { _user = user; }
        public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
        public DialogResult ShowDialog(Form dialog)
        {
            // Closing right after the script lets the blocking ShowDialog return; without it the
            // test would wait forever.
            dialog.Shown += (s, e) => { _user(dialog); dialog.Close(); };
            return dialog.ShowDialog();
        }
        public void CloseDropDown() { }
        public void DropDownControl(Control control) { }
    }

    public class ByteEditorTests
    {
        [Fact]
        public void ByteArrayEditor_GivesBackTheBytesEditedInTheForm()
        {
            string shown = null;
            var service = new TypingEditorService(form =>
            {
                shown = form.Controls["tbText"].Text;
                form.Controls["tbText"].Text = "Hi";
                ((Button)form.Controls["butToBytes"]).PerformClick();
            });
            var editor = new ByteArrayEditor();

            object edited = editor.EditValue(null, service, new ByteStreamSettings().Signature);

            Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.Modal, editor.GetEditStyle(null));
            Assert.Equal("cBc", shown);
            Assert.Equal(new byte[] { 72, 105 }, edited);
        }
    }
}
