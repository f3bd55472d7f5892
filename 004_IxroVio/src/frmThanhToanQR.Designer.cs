namespace IxroVio
{
    partial class frmThanhToanQR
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmThanhToanQR));
            this.pPrint = new System.Windows.Forms.Panel();
            this.lblTongSoTien = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblSoBanIn = new System.Windows.Forms.Label();
            this.labelSoLuongVe = new System.Windows.Forms.Label();
            this.lblThongTinGa = new System.Windows.Forms.Label();
            this.labelThongTinGa = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.labelCategory = new System.Windows.Forms.Label();
            this.lblProductType = new System.Windows.Forms.Label();
            this.labelProductType = new System.Windows.Forms.Label();
            this.lblThoiGianHetHan = new System.Windows.Forms.Label();
            this.picQRCode = new System.Windows.Forms.PictureBox();
            this.timerThoiGianHetHan = new System.Windows.Forms.Timer(this.components);
            this.btnDong = new System.Windows.Forms.Button();
            this.pPrint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picQRCode)).BeginInit();
            this.SuspendLayout();
            // 
            // pPrint
            // 
            this.pPrint.Controls.Add(this.btnDong);
            this.pPrint.Controls.Add(this.lblTongSoTien);
            this.pPrint.Controls.Add(this.label2);
            this.pPrint.Controls.Add(this.lblSoBanIn);
            this.pPrint.Controls.Add(this.labelSoLuongVe);
            this.pPrint.Controls.Add(this.lblThongTinGa);
            this.pPrint.Controls.Add(this.labelThongTinGa);
            this.pPrint.Controls.Add(this.lblCategory);
            this.pPrint.Controls.Add(this.labelCategory);
            this.pPrint.Controls.Add(this.lblProductType);
            this.pPrint.Controls.Add(this.labelProductType);
            this.pPrint.Controls.Add(this.lblThoiGianHetHan);
            this.pPrint.Controls.Add(this.picQRCode);
            this.pPrint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pPrint.Location = new System.Drawing.Point(0, 0);
            this.pPrint.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pPrint.Name = "pPrint";
            this.pPrint.Size = new System.Drawing.Size(842, 384);
            this.pPrint.TabIndex = 0;
            // 
            // lblTongSoTien
            // 
            this.lblTongSoTien.AutoSize = true;
            this.lblTongSoTien.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.lblTongSoTien.Location = new System.Drawing.Point(577, 203);
            this.lblTongSoTien.Name = "lblTongSoTien";
            this.lblTongSoTien.Size = new System.Drawing.Size(24, 25);
            this.lblTongSoTien.TabIndex = 11;
            this.lblTongSoTien.Text = "...";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.label2.Location = new System.Drawing.Point(434, 203);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 25);
            this.label2.TabIndex = 10;
            this.label2.Text = "Tổng số tiền:";
            // 
            // lblSoBanIn
            // 
            this.lblSoBanIn.AutoSize = true;
            this.lblSoBanIn.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.lblSoBanIn.Location = new System.Drawing.Point(577, 161);
            this.lblSoBanIn.Name = "lblSoBanIn";
            this.lblSoBanIn.Size = new System.Drawing.Size(24, 25);
            this.lblSoBanIn.TabIndex = 9;
            this.lblSoBanIn.Text = "...";
            // 
            // labelSoLuongVe
            // 
            this.labelSoLuongVe.AutoSize = true;
            this.labelSoLuongVe.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.labelSoLuongVe.Location = new System.Drawing.Point(439, 161);
            this.labelSoLuongVe.Name = "labelSoLuongVe";
            this.labelSoLuongVe.Size = new System.Drawing.Size(115, 25);
            this.labelSoLuongVe.TabIndex = 8;
            this.labelSoLuongVe.Text = "Số lượng vé:";
            // 
            // lblThongTinGa
            // 
            this.lblThongTinGa.AutoSize = true;
            this.lblThongTinGa.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.lblThongTinGa.Location = new System.Drawing.Point(577, 116);
            this.lblThongTinGa.Name = "lblThongTinGa";
            this.lblThongTinGa.Size = new System.Drawing.Size(24, 25);
            this.lblThongTinGa.TabIndex = 7;
            this.lblThongTinGa.Text = "...";
            // 
            // labelThongTinGa
            // 
            this.labelThongTinGa.AutoSize = true;
            this.labelThongTinGa.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.labelThongTinGa.Location = new System.Drawing.Point(431, 116);
            this.labelThongTinGa.Name = "labelThongTinGa";
            this.labelThongTinGa.Size = new System.Drawing.Size(123, 25);
            this.labelThongTinGa.TabIndex = 6;
            this.labelThongTinGa.Text = "Thông tin ga:";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.lblCategory.Location = new System.Drawing.Point(577, 72);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(24, 25);
            this.lblCategory.TabIndex = 5;
            this.lblCategory.Text = "...";
            // 
            // labelCategory
            // 
            this.labelCategory.AutoSize = true;
            this.labelCategory.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.labelCategory.Location = new System.Drawing.Point(450, 72);
            this.labelCategory.Name = "labelCategory";
            this.labelCategory.Size = new System.Drawing.Size(100, 25);
            this.labelCategory.TabIndex = 4;
            this.labelCategory.Text = "Đối tượng:";
            // 
            // lblProductType
            // 
            this.lblProductType.AutoSize = true;
            this.lblProductType.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.lblProductType.Location = new System.Drawing.Point(577, 28);
            this.lblProductType.Name = "lblProductType";
            this.lblProductType.Size = new System.Drawing.Size(24, 25);
            this.lblProductType.TabIndex = 3;
            this.lblProductType.Text = "...";
            // 
            // labelProductType
            // 
            this.labelProductType.AutoSize = true;
            this.labelProductType.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.labelProductType.Location = new System.Drawing.Point(412, 28);
            this.labelProductType.Name = "labelProductType";
            this.labelProductType.Size = new System.Drawing.Size(138, 25);
            this.labelProductType.TabIndex = 2;
            this.labelProductType.Text = "Loại sản phẩm:";
            // 
            // lblThoiGianHetHan
            // 
            this.lblThoiGianHetHan.AutoSize = true;
            this.lblThoiGianHetHan.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic);
            this.lblThoiGianHetHan.Location = new System.Drawing.Point(17, 323);
            this.lblThoiGianHetHan.Name = "lblThoiGianHetHan";
            this.lblThoiGianHetHan.Size = new System.Drawing.Size(121, 20);
            this.lblThoiGianHetHan.TabIndex = 1;
            this.lblThoiGianHetHan.Text = "Thòi gian hết hạn";
            // 
            // picQRCode
            // 
            this.picQRCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picQRCode.Location = new System.Drawing.Point(12, 12);
            this.picQRCode.Name = "picQRCode";
            this.picQRCode.Size = new System.Drawing.Size(300, 300);
            this.picQRCode.TabIndex = 0;
            this.picQRCode.TabStop = false;
            // 
            // timerThoiGianHetHan
            // 
            this.timerThoiGianHetHan.Interval = 1000;
            this.timerThoiGianHetHan.Tick += new System.EventHandler(this.timerThoiGianHetHan_Tick);
            // 
            // btnDong
            // 
            this.btnDong.Location = new System.Drawing.Point(736, 309);
            this.btnDong.Name = "btnDong";
            this.btnDong.Size = new System.Drawing.Size(94, 63);
            this.btnDong.TabIndex = 12;
            this.btnDong.Text = "Đóng";
            this.btnDong.UseVisualStyleBackColor = true;
            this.btnDong.Click += new System.EventHandler(this.btnDong_Click);
            // 
            // frmThanhToanQR
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 384);
            this.Controls.Add(this.pPrint);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmThanhToanQR";
            this.Text = "Thanh toán chuyển khoản";
            this.Load += new System.EventHandler(this.frmThanhToanQR_Load);
            this.pPrint.ResumeLayout(false);
            this.pPrint.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picQRCode)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pPrint;
        private System.Windows.Forms.PictureBox picQRCode;
        private System.Windows.Forms.Label lblThoiGianHetHan;
        private System.Windows.Forms.Timer timerThoiGianHetHan;
        private System.Windows.Forms.Label labelProductType;
        private System.Windows.Forms.Label lblProductType;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label labelCategory;
        private System.Windows.Forms.Label labelThongTinGa;
        private System.Windows.Forms.Label lblThongTinGa;
        private System.Windows.Forms.Label lblSoBanIn;
        private System.Windows.Forms.Label labelSoLuongVe;
        private System.Windows.Forms.Label lblTongSoTien;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnDong;
    }
}
