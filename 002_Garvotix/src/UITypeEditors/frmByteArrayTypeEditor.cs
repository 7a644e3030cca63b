/*
 * A fixed dialog for editing a list of bytes, either as space-separated decimal numbers or as
 * text, converting between the two with the Serializer in ASCII or UTF8 mode. Bytes holds the
 * result. On load, its contents are written into the byte box and converted to text. The arrow
 * buttons convert in either direction and replace Bytes each time, and picking an encoding
 * re-encodes the current text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Garvotix.Serializing;

namespace Garvotix.UITypeEditors
{
    /// <summary>
    /// A simple form for convenient editing of byte enumerations
    /// </summary>
    public class frmByteArrayTypeEditor : Form
    {
        /// <summary>
        /// Serializer shared by both conversion directions.
        /// </summary>
        private Serializer _ser;
        private TextBox tbBytes;
        private Label label1;
        private TextBox tbText;
        private Label label2;
        private GroupBox groupBox1;
        private RadioButton rbUtf8;
        private RadioButton rbAscii;
        private Button butToText;
        private Button butToBytes;

        /// <summary>
        /// Gets or sets the bytes.
        /// </summary>
        /// <value>The bytes.</value>
        public List<byte> Bytes { get; set; }

        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="frmByteArrayTypeEditor"/> class.
        /// </summary>
        public frmByteArrayTypeEditor()
        {
            InitializeComponent();
            // Starts empty, so the caller must assign Bytes after construction and before the form
            // loads for it to be shown.
            Bytes = new List<byte>();
            _ser = new Serializer();
        }

        private void butToText_Click(object sender, EventArgs e)
        {
            // Splits on spaces only; "72 105" becomes Bytes [72, 105], shown as "Hi" in ASCII
            // mode.
            var tokens = tbBytes.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Bytes.Clear();
            foreach (var s in tokens)
            {
                byte value;
                // The TryParse result is not checked, so a token that does not parse or lies
                // outside 0-255, such as "300", adds a 0 byte.
                byte.TryParse(s, out value);
                Bytes.Add(value);
            }
            // Only one radio button in the group can be checked, so at most one branch runs.
            if (rbAscii.Checked)
                tbText.Text = _ser.Deserialize(Bytes.ToArray(), SerializationMode.ASCII, null).ToString();
            if (rbUtf8.Checked)
                tbText.Text = _ser.Deserialize(Bytes.ToArray(), SerializationMode.UTF8, null).ToString();
        }


        private void butToBytes_Click(object sender, EventArgs e)
        {
            // Cleared first because the loop below appends to it.
            tbBytes.Text = "";
            var ms = new MemoryStream();
            if (rbAscii.Checked)
                _ser.Serialize(ms, tbText.Text, SerializationMode.ASCII, null);
            if (rbUtf8.Checked)
                _ser.Serialize(ms, tbText.Text, SerializationMode.UTF8, null);
            // Writes each byte in decimal followed by a space, then trims the last space; "Hi" in
            // ASCII gives "72 105".
            foreach (var b in ms.ToArray())
            {
                tbBytes.Text += b + " ";
            }
            tbBytes.Text = tbBytes.Text.TrimEnd();
            // Replaces Bytes with the encoded text, so Bytes follows the text box after this
            // conversion.
            Bytes = ms.ToArray().ToList();
        }

        private void rbAscii_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for both the button losing and the one gaining the check, so
            // this test re-encodes just once per switch.
            if (rbAscii.Checked)
                butToBytes_Click(null, null);
        }

        private void rbUtf8_CheckedChanged(object sender, EventArgs e)
        {
            if (rbUtf8.Checked)
                butToBytes_Click(null, null);            
        }

        private void frmByteArrayTypeEditor_Load(object sender, EventArgs e)
        {
            foreach (var b in Bytes)
            {
                tbBytes.Text += b + " ";
            }
            tbBytes.Text = tbBytes.Text.TrimEnd();
            // Converts the loaded bytes with the default ASCII selection, which also rebuilds
            // Bytes from the parsed text.
            butToText_Click(null, null);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbBytes = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbText = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbUtf8 = new System.Windows.Forms.RadioButton();
            this.rbAscii = new System.Windows.Forms.RadioButton();
            this.butToText = new System.Windows.Forms.Button();
            this.butToBytes = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbBytes
            // 
            this.tbBytes.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbBytes.Location = new System.Drawing.Point(3, 28);
            this.tbBytes.Multiline = true;
            this.tbBytes.Name = "tbBytes";
            this.tbBytes.Size = new System.Drawing.Size(252, 131);
            this.tbBytes.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Byte Sequence";
            // 
            // tbText
            // 
            this.tbText.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbText.Location = new System.Drawing.Point(295, 28);
            this.tbText.Multiline = true;
            this.tbText.Name = "tbText";
            this.tbText.Size = new System.Drawing.Size(139, 131);
            this.tbText.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(278, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Text";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbUtf8);
            this.groupBox1.Controls.Add(this.rbAscii);
            this.groupBox1.Location = new System.Drawing.Point(440, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(76, 147);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Encoding";
            // 
            // rbUtf8
            // 
            this.rbUtf8.AutoSize = true;
            this.rbUtf8.Location = new System.Drawing.Point(6, 42);
            this.rbUtf8.Name = "rbUtf8";
            this.rbUtf8.Size = new System.Drawing.Size(52, 17);
            this.rbUtf8.TabIndex = 1;
            this.rbUtf8.Text = "UTF8";
            this.rbUtf8.UseVisualStyleBackColor = true;
            this.rbUtf8.CheckedChanged += new System.EventHandler(this.rbUtf8_CheckedChanged);
            // 
            // rbAscii
            // 
            this.rbAscii.AutoSize = true;
            this.rbAscii.Checked = true;
            this.rbAscii.Location = new System.Drawing.Point(6, 19);
            this.rbAscii.Name = "rbAscii";
            this.rbAscii.Size = new System.Drawing.Size(52, 17);
            this.rbAscii.TabIndex = 0;
            this.rbAscii.TabStop = true;
            this.rbAscii.Text = "ASCII";
            this.rbAscii.UseVisualStyleBackColor = true;
            this.rbAscii.CheckedChanged += new System.EventHandler(this.rbAscii_CheckedChanged);
            // 
            // butToText
            // 
            this.butToText.Location = new System.Drawing.Point(261, 65);
            this.butToText.Name = "butToText";
            this.butToText.Size = new System.Drawing.Size(28, 23);
            this.butToText.TabIndex = 5;
            this.butToText.Text = "->";
            this.butToText.UseVisualStyleBackColor = true;
            this.butToText.Click += new System.EventHandler(this.butToText_Click);
            // 
            // butToBytes
            // 
            this.butToBytes.Location = new System.Drawing.Point(261, 94);
            this.butToBytes.Name = "butToBytes";
            this.butToBytes.Size = new System.Drawing.Size(28, 23);
            this.butToBytes.TabIndex = 6;
            this.butToBytes.Text = "<-";
            this.butToBytes.UseVisualStyleBackColor = true;
            this.butToBytes.Click += new System.EventHandler(this.butToBytes_Click);
            // 
            // frmByteArrayTypeEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(525, 166);
            this.Controls.Add(this.butToBytes);
            this.Controls.Add(this.butToText);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbText);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbBytes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmByteArrayTypeEditor";
            this.Text = "Byte Editor";
            this.Load += new System.EventHandler(this.frmByteArrayTypeEditor_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
