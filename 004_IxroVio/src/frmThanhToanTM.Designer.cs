namespace IxroVio
{
    partial class frmThanhToanTM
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmThanhToanTM));
            this.pPrint = new System.Windows.Forms.Panel();
            this.lblConfirm = new System.Windows.Forms.Label();
            this.btnNotDongY = new System.Windows.Forms.Button();
            this.btnDongY = new System.Windows.Forms.Button();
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
            this.lblThongBao = new System.Windows.Forms.Label();
            this.picQRCode = new System.Windows.Forms.PictureBox();
            this.pPrint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picQRCode)).BeginInit();
            this.SuspendLayout();
            // 
            // pPrint
            // 
            this.pPrint.Controls.Add(this.lblConfirm);
            this.pPrint.Controls.Add(this.btnNotDongY);
            this.pPrint.Controls.Add(this.btnDongY);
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
            this.pPrint.Controls.Add(this.lblThongBao);
            this.pPrint.Controls.Add(this.picQRCode);
            this.pPrint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pPrint.Location = new System.Drawing.Point(0, 0);
            this.pPrint.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pPrint.Name = "pPrint";
            this.pPrint.Size = new System.Drawing.Size(842, 353);
            this.pPrint.TabIndex = 0;
            // 
            // lblConfirm
            // 
            this.lblConfirm.AutoSize = true;
            this.lblConfirm.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.lblConfirm.Location = new System.Drawing.Point(364, 246);
            this.lblConfirm.Name = "lblConfirm";
            this.lblConfirm.Size = new System.Drawing.Size(418, 32);
            this.lblConfirm.TabIndex = 14;
            this.lblConfirm.Text = "Bạn đã nhận đủ tiền để xuất vé chưa?";
            // 
            // btnNotDongY
            // 
            this.btnNotDongY.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.btnNotDongY.Location = new System.Drawing.Point(645, 290);
            this.btnNotDongY.Name = "btnNotDongY";
            this.btnNotDongY.Size = new System.Drawing.Size(173, 52);
            this.btnNotDongY.TabIndex = 13;
            this.btnNotDongY.Text = "Đóng";
            this.btnNotDongY.UseVisualStyleBackColor = true;
            this.btnNotDongY.Click += new System.EventHandler(this.btnNotDongY_Click);
            // 
            // btnDongY
            // 
            this.btnDongY.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.btnDongY.Location = new System.Drawing.Point(12, 290);
            this.btnDongY.Name = "btnDongY";
            this.btnDongY.Size = new System.Drawing.Size(94, 52);
            this.btnDongY.TabIndex = 12;
            this.btnDongY.Text = "Đồng ý";
            this.btnDongY.UseVisualStyleBackColor = true;
            this.btnDongY.Click += new System.EventHandler(this.btnDongY_Click);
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
            // lblThongBao
            // 
            this.lblThongBao.AutoSize = true;
            this.lblThongBao.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic);
            this.lblThongBao.Location = new System.Drawing.Point(12, 258);
            this.lblThongBao.Name = "lblThongBao";
            this.lblThongBao.Size = new System.Drawing.Size(18, 20);
            this.lblThongBao.TabIndex = 1;
            this.lblThongBao.Text = "...";
            // 
            // picQRCode
            // 
            this.picQRCode.Image = global::IxroVio.Properties.Resources.cash;
            this.picQRCode.Location = new System.Drawing.Point(12, 12);
            this.picQRCode.Name = "picQRCode";
            this.picQRCode.Size = new System.Drawing.Size(300, 229);
            this.picQRCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picQRCode.TabIndex = 0;
            this.picQRCode.TabStop = false;
            // 
            // frmThanhToanTM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 353);
            this.Controls.Add(this.pPrint);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmThanhToanTM";
            this.Text = "Xác nhận thanh toán";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmThanhToanTM_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmThanhToanTM_FormClosed);
            this.Load += new System.EventHandler(this.frmThanhToanTM_Load);
            this.pPrint.ResumeLayout(false);
            this.pPrint.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picQRCode)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pPrint;
        private System.Windows.Forms.PictureBox picQRCode;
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
        public System.Windows.Forms.Label lblThongBao;
        public System.Windows.Forms.Button btnDongY;
        public System.Windows.Forms.Button btnNotDongY;
        public System.Windows.Forms.Label lblConfirm;
    }
}
