namespace IxroVio
{
    partial class frmBanVeChuyenDoi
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
            this.pLuotHeader = new System.Windows.Forms.Panel();
            this.pBody = new System.Windows.Forms.Panel();
            this.pBodyCenter = new System.Windows.Forms.Panel();
            this.pBodyLeft = new System.Windows.Forms.Panel();
            this.pnBodyRight = new System.Windows.Forms.Panel();
            this.pBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // pLuotHeader
            // 
            this.pLuotHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pLuotHeader.Location = new System.Drawing.Point(0, 0);
            this.pLuotHeader.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pLuotHeader.Name = "pLuotHeader";
            this.pLuotHeader.Size = new System.Drawing.Size(1152, 83);
            this.pLuotHeader.TabIndex = 0;
            // 
            // pBody
            // 
            this.pBody.Controls.Add(this.pBodyCenter);
            this.pBody.Controls.Add(this.pBodyLeft);
            this.pBody.Controls.Add(this.pnBodyRight);
            this.pBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBody.Location = new System.Drawing.Point(0, 83);
            this.pBody.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pBody.Name = "pBody";
            this.pBody.Size = new System.Drawing.Size(1152, 889);
            this.pBody.TabIndex = 1;
            // 
            // pBodyCenter
            // 
            this.pBodyCenter.AutoScroll = true;
            this.pBodyCenter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pBodyCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBodyCenter.Location = new System.Drawing.Point(263, 0);
            this.pBodyCenter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pBodyCenter.Name = "pBodyCenter";
            this.pBodyCenter.Size = new System.Drawing.Size(661, 889);
            this.pBodyCenter.TabIndex = 4;
            // 
            // pBodyLeft
            // 
            this.pBodyLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pBodyLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pBodyLeft.Location = new System.Drawing.Point(0, 0);
            this.pBodyLeft.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pBodyLeft.Name = "pBodyLeft";
            this.pBodyLeft.Size = new System.Drawing.Size(263, 889);
            this.pBodyLeft.TabIndex = 3;
            // 
            // pnBodyRight
            // 
            this.pnBodyRight.AutoScroll = true;
            this.pnBodyRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnBodyRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnBodyRight.Location = new System.Drawing.Point(924, 0);
            this.pnBodyRight.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnBodyRight.Name = "pnBodyRight";
            this.pnBodyRight.Size = new System.Drawing.Size(228, 889);
            this.pnBodyRight.TabIndex = 2;
            // 
            // frmBanVeChuyenDoi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1152, 972);
            this.Controls.Add(this.pBody);
            this.Controls.Add(this.pLuotHeader);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmBanVeChuyenDoi";
            this.Text = "Bán vé chuyển đồi";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmBanVeChuyenDoi_FormClosing);
            this.Load += new System.EventHandler(this.frmBanVeChuyenDoi_Load);
            this.Resize += new System.EventHandler(this.frmBanVeChuyenDoi_Resize);
            this.pBody.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pLuotHeader;
        private System.Windows.Forms.Panel pBody;
        private System.Windows.Forms.Panel pnBodyRight;
        private System.Windows.Forms.Panel pBodyLeft;
        private System.Windows.Forms.Panel pBodyCenter;
    }
}
