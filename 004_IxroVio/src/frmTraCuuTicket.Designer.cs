namespace IxroVio
{
    partial class frmTraCuuTicket
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            pBodyLeft = new System.Windows.Forms.Panel();
            panelTraCuu = new System.Windows.Forms.Panel();
            pListTicket = new System.Windows.Forms.Panel();
            panelTraCuu_Header = new System.Windows.Forms.Panel();
            panelTraCuu.SuspendLayout();
            SuspendLayout();
            // 
            // pBodyLeft
            // 
            pBodyLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pBodyLeft.Dock = System.Windows.Forms.DockStyle.Left;
            pBodyLeft.Location = new System.Drawing.Point(0, 79);
            pBodyLeft.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pBodyLeft.Name = "pBodyLeft";
            pBodyLeft.Size = new System.Drawing.Size(263, 893);
            pBodyLeft.TabIndex = 0;
            // 
            // panelTraCuu
            // 
            panelTraCuu.Controls.Add(pListTicket);
            panelTraCuu.Controls.Add(pBodyLeft);
            panelTraCuu.Controls.Add(panelTraCuu_Header);
            panelTraCuu.Dock = System.Windows.Forms.DockStyle.Fill;
            panelTraCuu.Location = new System.Drawing.Point(0, 0);
            panelTraCuu.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            panelTraCuu.Name = "panelTraCuu";
            panelTraCuu.Size = new System.Drawing.Size(1152, 972);
            panelTraCuu.TabIndex = 1;
            // 
            // pListTicket
            // 
            pListTicket.AutoScroll = true;
            pListTicket.BackColor = System.Drawing.SystemColors.Window;
            pListTicket.Dock = System.Windows.Forms.DockStyle.Fill;
            pListTicket.Location = new System.Drawing.Point(263, 79);
            pListTicket.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pListTicket.Name = "pListTicket";
            pListTicket.Size = new System.Drawing.Size(889, 893);
            pListTicket.TabIndex = 1;
            // 
            // panelTraCuu_Header
            // 
            panelTraCuu_Header.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelTraCuu_Header.Dock = System.Windows.Forms.DockStyle.Top;
            panelTraCuu_Header.Location = new System.Drawing.Point(0, 0);
            panelTraCuu_Header.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            panelTraCuu_Header.Name = "panelTraCuu_Header";
            panelTraCuu_Header.Size = new System.Drawing.Size(1152, 79);
            panelTraCuu_Header.TabIndex = 0;
            // 
            // frmTraCuuTicket
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1152, 972);
            Controls.Add(panelTraCuu);
            Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            Name = "frmTraCuuTicket";
            Text = "frmTraCuuTicket";
            FormClosing += frmTraCuuTicket_FormClosing;
            Load += frmTraCuuTicket_Load;
            Shown += frmTraCuuTicket_Shown;
            Resize += frmTraCuuTicket_Resize;
            panelTraCuu.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pBodyLeft;
        private System.Windows.Forms.Panel panelTraCuu;
        private System.Windows.Forms.Panel panelTraCuu_Header;
        private System.Windows.Forms.Panel pListTicket;
    }
}
