namespace IxroVio
{
    partial class frmThanhToanNFC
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
            this.labelCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.labelProductType = new System.Windows.Forms.Label();
            this.lblProductType = new System.Windows.Forms.Label();
            this.labelThongTinGa = new System.Windows.Forms.Label();
            this.lblThongTinGa = new System.Windows.Forms.Label();
            this.labelTongSoTien = new System.Windows.Forms.Label();
            this.lblTongSoTien = new System.Windows.Forms.Label();
            this.lblThongBao = new System.Windows.Forms.Label();
            this.btnDong = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelCategory
            // 
            this.labelCategory.AutoSize = true;
            this.labelCategory.Location = new System.Drawing.Point(20, 20);
            this.labelCategory.Name = "labelCategory";
            this.labelCategory.Text = "Đối tượng:";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Location = new System.Drawing.Point(160, 20);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Text = "...";
            // 
            // labelProductType
            // 
            this.labelProductType.AutoSize = true;
            this.labelProductType.Location = new System.Drawing.Point(20, 50);
            this.labelProductType.Name = "labelProductType";
            this.labelProductType.Text = "Loại vé:";
            // 
            // lblProductType
            // 
            this.lblProductType.AutoSize = true;
            this.lblProductType.Location = new System.Drawing.Point(160, 50);
            this.lblProductType.Name = "lblProductType";
            this.lblProductType.Text = "...";
            // 
            // labelThongTinGa
            // 
            this.labelThongTinGa.AutoSize = true;
            this.labelThongTinGa.Location = new System.Drawing.Point(20, 80);
            this.labelThongTinGa.Name = "labelThongTinGa";
            this.labelThongTinGa.Text = "Thông tin ga:";
            // 
            // lblThongTinGa
            // 
            this.lblThongTinGa.AutoSize = true;
            this.lblThongTinGa.Location = new System.Drawing.Point(160, 80);
            this.lblThongTinGa.Name = "lblThongTinGa";
            this.lblThongTinGa.Text = "...";
            // 
            // labelTongSoTien
            // 
            this.labelTongSoTien.AutoSize = true;
            this.labelTongSoTien.Location = new System.Drawing.Point(20, 110);
            this.labelTongSoTien.Name = "labelTongSoTien";
            this.labelTongSoTien.Text = "Tổng số tiền:";
            // 
            // lblTongSoTien
            // 
            this.lblTongSoTien.AutoSize = true;
            this.lblTongSoTien.Location = new System.Drawing.Point(160, 110);
            this.lblTongSoTien.Name = "lblTongSoTien";
            this.lblTongSoTien.Text = "0";
            // 
            // lblThongBao
            // 
            this.lblThongBao.AutoSize = true;
            this.lblThongBao.ForeColor = System.Drawing.Color.Red;
            this.lblThongBao.Location = new System.Drawing.Point(20, 150);
            this.lblThongBao.Name = "lblThongBao";
            this.lblThongBao.Text = "Đặt thẻ NFC vào đầu đọc";
            // 
            // btnDong
            // 
            this.btnDong.Location = new System.Drawing.Point(330, 190);
            this.btnDong.Name = "btnDong";
            this.btnDong.Size = new System.Drawing.Size(110, 52);
            this.btnDong.TabIndex = 0;
            this.btnDong.Text = "Đóng";
            this.btnDong.UseVisualStyleBackColor = true;
            this.btnDong.Click += new System.EventHandler(this.btnDong_Click);
            // 
            // frmThanhToanNFC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(460, 260);
            this.Controls.Add(this.btnDong);
            this.Controls.Add(this.lblThongBao);
            this.Controls.Add(this.lblTongSoTien);
            this.Controls.Add(this.labelTongSoTien);
            this.Controls.Add(this.lblThongTinGa);
            this.Controls.Add(this.labelThongTinGa);
            this.Controls.Add(this.lblProductType);
            this.Controls.Add(this.labelProductType);
            this.Controls.Add(this.lblCategory);
            this.Controls.Add(this.labelCategory);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmThanhToanNFC";
            this.Text = "Xác nhận thanh toán";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmThanhToanNFC_FormClosed);
            this.Load += new System.EventHandler(this.frmThanhToanNFC_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label labelProductType;
        private System.Windows.Forms.Label lblProductType;
        private System.Windows.Forms.Label labelThongTinGa;
        private System.Windows.Forms.Label lblThongTinGa;
        private System.Windows.Forms.Label labelTongSoTien;
        private System.Windows.Forms.Label lblTongSoTien;
        public System.Windows.Forms.Label lblThongBao;
        public System.Windows.Forms.Button btnDong;
    }
}
