namespace IxroVio
{
    partial class frmPrintCCCD2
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrintCCCD2));
            this.pPrint = new System.Windows.Forms.Panel();
            this.btnThoat = new System.Windows.Forms.Button();
            this.lblContent = new System.Windows.Forms.Label();
            this.picQRCode = new System.Windows.Forms.PictureBox();
            this.pPrint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picQRCode)).BeginInit();
            this.SuspendLayout();
            // 
            // pPrint
            // 
            this.pPrint.BackColor = System.Drawing.SystemColors.Window;
            this.pPrint.Controls.Add(this.btnThoat);
            this.pPrint.Controls.Add(this.lblContent);
            this.pPrint.Controls.Add(this.picQRCode);
            this.pPrint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pPrint.Location = new System.Drawing.Point(0, 0);
            this.pPrint.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pPrint.Name = "pPrint";
            this.pPrint.Size = new System.Drawing.Size(330, 384);
            this.pPrint.TabIndex = 0;
            // 
            // btnThoat
            // 
            this.btnThoat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnThoat.Location = new System.Drawing.Point(241, 316);
            this.btnThoat.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnThoat.Name = "btnThoat";
            this.btnThoat.Size = new System.Drawing.Size(86, 64);
            this.btnThoat.TabIndex = 7;
            this.btnThoat.Text = "Đóng";
            this.btnThoat.UseVisualStyleBackColor = true;
            this.btnThoat.Click += new System.EventHandler(this.btnThoat_Click);
            // 
            // lblContent
            // 
            this.lblContent.AutoSize = true;
            this.lblContent.ForeColor = System.Drawing.Color.Red;
            this.lblContent.Location = new System.Drawing.Point(37, 253);
            this.lblContent.Name = "lblContent";
            this.lblContent.Size = new System.Drawing.Size(18, 20);
            this.lblContent.TabIndex = 6;
            this.lblContent.Text = "...";
            // 
            // picQRCode
            // 
            this.picQRCode.BackColor = System.Drawing.SystemColors.Window;
            this.picQRCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picQRCode.Location = new System.Drawing.Point(58, 16);
            this.picQRCode.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.picQRCode.Name = "picQRCode";
            this.picQRCode.Size = new System.Drawing.Size(205, 207);
            this.picQRCode.TabIndex = 5;
            this.picQRCode.TabStop = false;
            // 
            // frmPrintCCCD2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 384);
            this.Controls.Add(this.pPrint);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPrintCCCD2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "In căn cước công dân";
            this.Load += new System.EventHandler(this.frmPrintCCCD2_Load);
            this.pPrint.ResumeLayout(false);
            this.pPrint.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picQRCode)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pPrint;
        public System.Windows.Forms.PictureBox picQRCode;
        private System.Windows.Forms.Label lblContent;
        private System.Windows.Forms.Button btnThoat;
    }
}
