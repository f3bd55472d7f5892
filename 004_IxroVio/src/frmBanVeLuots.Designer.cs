namespace IxroVio
{
    partial class frmBanVeLuots
    {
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
            this.components = new System.ComponentModel.Container();
            this.pLuotHeader = new System.Windows.Forms.Panel();
            this.pBody = new System.Windows.Forms.Panel();
            this.pBodyCenter = new System.Windows.Forms.Panel();
            this.pBodyLeft = new System.Windows.Forms.Panel();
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
            this.pBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBody.Location = new System.Drawing.Point(0, 83);
            this.pBody.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pBody.Name = "pBody";
            this.pBody.Size = new System.Drawing.Size(1152, 817);
            this.pBody.TabIndex = 1;
            // 
            // pBodyCenter
            // 
            this.pBodyCenter.AutoScroll = true;
            this.pBodyCenter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pBodyCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBodyCenter.Location = new System.Drawing.Point(360, 0);
            this.pBodyCenter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pBodyCenter.Name = "pBodyCenter";
            this.pBodyCenter.Size = new System.Drawing.Size(792, 817);
            this.pBodyCenter.TabIndex = 3;
            // 
            // pBodyLeft
            // 
            this.pBodyLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pBodyLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pBodyLeft.Location = new System.Drawing.Point(0, 0);
            this.pBodyLeft.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pBodyLeft.Name = "pBodyLeft";
            this.pBodyLeft.Size = new System.Drawing.Size(360, 817);
            this.pBodyLeft.TabIndex = 2;
            // 
            // frmBanVeLuots
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1152, 900);
            this.Controls.Add(this.pBody);
            this.Controls.Add(this.pLuotHeader);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmBanVeLuots";
            this.Text = "Bán vé lượt";
            this.Load += new System.EventHandler(this.frmBanVeLuot_Load);
            this.Resize += new System.EventHandler(this.frmBanVeLuots_Resize);
            this.pBody.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
