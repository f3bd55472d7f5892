namespace IxroVio
{
    partial class frmBanVeRa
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

        private void InitializeComponent()
        {
            this.pBody = new System.Windows.Forms.Panel();
            this.pBodyCenter = new System.Windows.Forms.Panel();
            this.pBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // pBody
            // 
            this.pBody.Controls.Add(this.pBodyCenter);
            this.pBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBody.Location = new System.Drawing.Point(0, 0);
            this.pBody.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pBody.Name = "pBody";
            this.pBody.Size = new System.Drawing.Size(1152, 972);
            this.pBody.TabIndex = 1;
            // 
            // pBodyCenter
            // 
            this.pBodyCenter.AutoScroll = true;
            this.pBodyCenter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pBodyCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBodyCenter.Location = new System.Drawing.Point(0, 0);
            this.pBodyCenter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pBodyCenter.Name = "pBodyCenter";
            this.pBodyCenter.Size = new System.Drawing.Size(1152, 972);
            this.pBodyCenter.TabIndex = 4;
            // 
            // frmBanVeRa
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1152, 972);
            this.Controls.Add(this.pBody);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmBanVeRa";
            this.Text = "Bán vé ra";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmBanVeRa_FormClosing);
            this.Load += new System.EventHandler(this.frmBanVeRa_Load);
            this.Resize += new System.EventHandler(this.frmBanVeRa_Resize);
            this.pBody.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pBody;
        private System.Windows.Forms.Panel pBodyCenter;
    }
}
