namespace IxroVio
{
    partial class frmTraCuu
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pLuotHeader;
        private System.Windows.Forms.Panel pBody;
        private System.Windows.Forms.Panel pBodyLeft;
        private System.Windows.Forms.Panel pBodyCenter;
        private System.Windows.Forms.Panel pBodyTop;
        private System.Windows.Forms.Panel pBodyUnder;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pLuotHeader = new System.Windows.Forms.Panel();
            this.pBody = new System.Windows.Forms.Panel();
            this.pBodyCenter = new System.Windows.Forms.Panel();
            this.pBodyUnder = new System.Windows.Forms.Panel();
            this.pBodyTop = new System.Windows.Forms.Panel();
            this.pBodyLeft = new System.Windows.Forms.Panel();
            this.pBody.SuspendLayout();
            this.pBodyCenter.SuspendLayout();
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
            this.pBodyCenter.Controls.Add(this.pBodyUnder);
            this.pBodyCenter.Controls.Add(this.pBodyTop);
            this.pBodyCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBodyCenter.Location = new System.Drawing.Point(263, 0);
            this.pBodyCenter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pBodyCenter.Name = "pBodyCenter";
            this.pBodyCenter.Size = new System.Drawing.Size(889, 889);
            this.pBodyCenter.TabIndex = 4;
            // 
            // pBodyUnder
            // 
            this.pBodyUnder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pBodyUnder.Location = new System.Drawing.Point(0, 231);
            this.pBodyUnder.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pBodyUnder.Name = "pBodyUnder";
            this.pBodyUnder.Size = new System.Drawing.Size(887, 656);
            this.pBodyUnder.TabIndex = 1;
            // 
            // pBodyTop
            // 
            this.pBodyTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pBodyTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pBodyTop.Location = new System.Drawing.Point(0, 0);
            this.pBodyTop.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pBodyTop.Name = "pBodyTop";
            this.pBodyTop.Size = new System.Drawing.Size(887, 222);
            this.pBodyTop.TabIndex = 0;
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
            // frmTraCuu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1152, 972);
            this.Controls.Add(this.pBody);
            this.Controls.Add(this.pLuotHeader);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmTraCuu";
            this.Text = "Tra cuu ve";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTraCuu_FormClosing);
            this.Load += new System.EventHandler(this.frmTraCuu_Load);
            this.Shown += new System.EventHandler(this.frmTraCuu_Shown);
            this.Resize += new System.EventHandler(this.frmTraCuu_Resize);
            this.pBody.ResumeLayout(false);
            this.pBodyCenter.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
