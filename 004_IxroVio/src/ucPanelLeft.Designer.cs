using System.Drawing;
using System.Windows.Forms;

namespace IxroVio
{
    partial class ucPanelLeft
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            grpGaDen = new GroupBox();
            grpGaDi = new GroupBox();
            SuspendLayout();
            // 
            // grpGaDen
            // 
            grpGaDen.Dock = DockStyle.Top;
            grpGaDen.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            grpGaDen.Location = new Point(0, 220);
            grpGaDen.Name = "grpGaDen";
            grpGaDen.Size = new Size(261, 220);
            grpGaDen.TabIndex = 1;
            grpGaDen.TabStop = false;
            grpGaDen.Text = "Ga đến";
            // 
            // grpGaDi
            // 
            grpGaDi.Dock = DockStyle.Top;
            grpGaDi.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            grpGaDi.Location = new Point(0, 0);
            grpGaDi.Name = "grpGaDi";
            grpGaDi.Size = new Size(261, 220);
            grpGaDi.TabIndex = 0;
            grpGaDi.TabStop = false;
            grpGaDi.Text = "Ga đi";
            // 
            // ucPanelLeft
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(grpGaDen);
            Controls.Add(grpGaDi);
            Name = "ucPanelLeft";
            Size = new Size(261, 887);
            ResumeLayout(false);
        }

        #endregion

        public GroupBox grpGaDi;
        public GroupBox grpGaDen;
    }
}
