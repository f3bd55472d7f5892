namespace IxroVio
{
    partial class frmPrintCCCD3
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
            this.lblThongTin = new System.Windows.Forms.Label();
            this.labelCCCD = new System.Windows.Forms.Label();
            this.txtCCCD = new System.Windows.Forms.TextBox();
            this.btnDongY = new System.Windows.Forms.Button();
            this.btnDong = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblThongTin
            // 
            this.lblThongTin.AutoSize = true;
            this.lblThongTin.Location = new System.Drawing.Point(20, 20);
            this.lblThongTin.Name = "lblThongTin";
            this.lblThongTin.Text = "Quét căn cước công dân";
            // 
            // labelCCCD
            // 
            this.labelCCCD.AutoSize = true;
            this.labelCCCD.Location = new System.Drawing.Point(20, 60);
            this.labelCCCD.Name = "labelCCCD";
            this.labelCCCD.Text = "Số căn cước công dân";
            // 
            // txtCCCD
            // 
            this.txtCCCD.Location = new System.Drawing.Point(20, 90);
            this.txtCCCD.Name = "txtCCCD";
            this.txtCCCD.Size = new System.Drawing.Size(380, 27);
            this.txtCCCD.TabIndex = 0;
            this.txtCCCD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCCCD_KeyDown);
            // 
            // btnDongY
            // 
            this.btnDongY.Location = new System.Drawing.Point(20, 150);
            this.btnDongY.Name = "btnDongY";
            this.btnDongY.Size = new System.Drawing.Size(110, 52);
            this.btnDongY.TabIndex = 1;
            this.btnDongY.Text = "Đồng ý";
            this.btnDongY.UseVisualStyleBackColor = true;
            this.btnDongY.Click += new System.EventHandler(this.btnDongY_Click);
            // 
            // btnDong
            // 
            this.btnDong.Location = new System.Drawing.Point(290, 150);
            this.btnDong.Name = "btnDong";
            this.btnDong.Size = new System.Drawing.Size(110, 52);
            this.btnDong.TabIndex = 2;
            this.btnDong.Text = "Đóng";
            this.btnDong.UseVisualStyleBackColor = true;
            this.btnDong.Click += new System.EventHandler(this.btnDong_Click);
            // 
            // frmPrintCCCD3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 220);
            this.Controls.Add(this.btnDong);
            this.Controls.Add(this.btnDongY);
            this.Controls.Add(this.txtCCCD);
            this.Controls.Add(this.labelCCCD);
            this.Controls.Add(this.lblThongTin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPrintCCCD3";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Căn cước công dân";
            this.Load += new System.EventHandler(this.frmPrintCCCD3_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblThongTin;
        private System.Windows.Forms.Label labelCCCD;
        public System.Windows.Forms.TextBox txtCCCD;
        public System.Windows.Forms.Button btnDongY;
        public System.Windows.Forms.Button btnDong;
    }
}
