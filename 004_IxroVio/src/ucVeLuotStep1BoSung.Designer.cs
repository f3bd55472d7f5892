namespace IxroVio
{
    partial class ucVeLuotStep1BoSung
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.GroupBox grpProductInfo;
        public System.Windows.Forms.GroupBox grpPhuongThuTT;
        public System.Windows.Forms.RadioButton rdPhuongThucCK;
        public System.Windows.Forms.RadioButton rdPhuongThucTM;
        public System.Windows.Forms.GroupBox grpDanhSachGaLenXuong;
        public System.Windows.Forms.TextBox txtSoBanIn;
        public System.Windows.Forms.Label lblTicketCount;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox txtTicketPrice;
        public System.Windows.Forms.Label lblProductPrice;
        public System.Windows.Forms.Label lblGaDiText;
        public System.Windows.Forms.Label lblStationDeparture;
        public System.Windows.Forms.Label lblPassengerCategoryText;
        public System.Windows.Forms.Label lblPassengerCategory;
        public System.Windows.Forms.Label lblValidDateText;
        public System.Windows.Forms.Label lblValidDate;
        public System.Windows.Forms.Label lblCategoryText;
        public System.Windows.Forms.Label lblCategory;
        public System.Windows.Forms.Button btnXacNhan;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label lblThanhTien;
        public System.Windows.Forms.Label lblTienToanChangText;
        public System.Windows.Forms.Label lblTienToanChang;
        public System.Windows.Forms.Label lblGhiChu;
        public System.Windows.Forms.CheckBox chkKhachCKTKCongTy;
        public System.Windows.Forms.Label lblTraiLai;
        public System.Windows.Forms.TextBox txtNhanTienMat;
        public System.Windows.Forms.Label btnNhanTienMat;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpProductInfo = new System.Windows.Forms.GroupBox();
            this.lblTraiLai = new System.Windows.Forms.Label();
            this.txtNhanTienMat = new System.Windows.Forms.TextBox();
            this.btnNhanTienMat = new System.Windows.Forms.Label();
            this.lblGhiChu = new System.Windows.Forms.Label();
            this.lblTienToanChangText = new System.Windows.Forms.Label();
            this.lblTienToanChang = new System.Windows.Forms.Label();
            this.lblThanhTien = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnXacNhan = new System.Windows.Forms.Button();
            this.grpPhuongThuTT = new System.Windows.Forms.GroupBox();
            this.chkKhachCKTKCongTy = new System.Windows.Forms.CheckBox();
            this.rdPhuongThucCK = new System.Windows.Forms.RadioButton();
            this.rdPhuongThucTM = new System.Windows.Forms.RadioButton();
            this.grpDanhSachGaLenXuong = new System.Windows.Forms.GroupBox();
            this.txtSoBanIn = new System.Windows.Forms.TextBox();
            this.lblTicketCount = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtTicketPrice = new System.Windows.Forms.TextBox();
            this.lblProductPrice = new System.Windows.Forms.Label();
            this.lblGaDiText = new System.Windows.Forms.Label();
            this.lblStationDeparture = new System.Windows.Forms.Label();
            this.lblPassengerCategoryText = new System.Windows.Forms.Label();
            this.lblPassengerCategory = new System.Windows.Forms.Label();
            this.lblValidDateText = new System.Windows.Forms.Label();
            this.lblValidDate = new System.Windows.Forms.Label();
            this.lblCategoryText = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.grpProductInfo.SuspendLayout();
            this.grpPhuongThuTT.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpProductInfo
            // 
            this.grpProductInfo.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.grpProductInfo.Controls.Add(this.lblTraiLai);
            this.grpProductInfo.Controls.Add(this.txtNhanTienMat);
            this.grpProductInfo.Controls.Add(this.btnNhanTienMat);
            this.grpProductInfo.Controls.Add(this.lblGhiChu);
            this.grpProductInfo.Controls.Add(this.lblTienToanChangText);
            this.grpProductInfo.Controls.Add(this.lblTienToanChang);
            this.grpProductInfo.Controls.Add(this.lblThanhTien);
            this.grpProductInfo.Controls.Add(this.label2);
            this.grpProductInfo.Controls.Add(this.btnXacNhan);
            this.grpProductInfo.Controls.Add(this.grpPhuongThuTT);
            this.grpProductInfo.Controls.Add(this.grpDanhSachGaLenXuong);
            this.grpProductInfo.Controls.Add(this.txtSoBanIn);
            this.grpProductInfo.Controls.Add(this.lblTicketCount);
            this.grpProductInfo.Controls.Add(this.label1);
            this.grpProductInfo.Controls.Add(this.txtTicketPrice);
            this.grpProductInfo.Controls.Add(this.lblProductPrice);
            this.grpProductInfo.Controls.Add(this.lblGaDiText);
            this.grpProductInfo.Controls.Add(this.lblStationDeparture);
            this.grpProductInfo.Controls.Add(this.lblPassengerCategoryText);
            this.grpProductInfo.Controls.Add(this.lblPassengerCategory);
            this.grpProductInfo.Controls.Add(this.lblValidDateText);
            this.grpProductInfo.Controls.Add(this.lblValidDate);
            this.grpProductInfo.Controls.Add(this.lblCategoryText);
            this.grpProductInfo.Controls.Add(this.lblCategory);
            this.grpProductInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpProductInfo.Location = new System.Drawing.Point(0, 0);
            this.grpProductInfo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpProductInfo.Name = "grpProductInfo";
            this.grpProductInfo.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpProductInfo.Size = new System.Drawing.Size(720, 533);
            this.grpProductInfo.TabIndex = 1;
            this.grpProductInfo.TabStop = false;
            this.grpProductInfo.Text = "Thông tin sản phẩm";
            // 
            // lblTraiLai
            // 
            this.lblTraiLai.AutoSize = true;
            this.lblTraiLai.Location = new System.Drawing.Point(277, 226);
            this.lblTraiLai.Name = "lblTraiLai";
            this.lblTraiLai.Size = new System.Drawing.Size(18, 20);
            this.lblTraiLai.TabIndex = 30;
            this.lblTraiLai.Text = "...";
            // 
            // txtNhanTienMat
            // 
            this.txtNhanTienMat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNhanTienMat.Location = new System.Drawing.Point(155, 223);
            this.txtNhanTienMat.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtNhanTienMat.MaxLength = 10;
            this.txtNhanTienMat.Name = "txtNhanTienMat";
            this.txtNhanTienMat.Size = new System.Drawing.Size(116, 27);
            this.txtNhanTienMat.TabIndex = 29;
            this.txtNhanTienMat.Text = "0";
            this.txtNhanTienMat.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnNhanTienMat
            // 
            this.btnNhanTienMat.AutoSize = true;
            this.btnNhanTienMat.Location = new System.Drawing.Point(47, 226);
            this.btnNhanTienMat.Name = "btnNhanTienMat";
            this.btnNhanTienMat.Size = new System.Drawing.Size(103, 20);
            this.btnNhanTienMat.TabIndex = 28;
            this.btnNhanTienMat.Text = "Nhận tiền mặt";
            // 
            // lblGhiChu
            // 
            this.lblGhiChu.AutoSize = true;
            this.lblGhiChu.Location = new System.Drawing.Point(314, 124);
            this.lblGhiChu.Name = "lblGhiChu";
            this.lblGhiChu.Size = new System.Drawing.Size(268, 20);
            this.lblGhiChu.TabIndex = 25;
            this.lblGhiChu.Text = "Đơn giá = Tiền Toàn chặng - Tiền vé cũ";
            // 
            // lblTienToanChangText
            // 
            this.lblTienToanChangText.AutoSize = true;
            this.lblTienToanChangText.Location = new System.Drawing.Point(153, 96);
            this.lblTienToanChangText.Name = "lblTienToanChangText";
            this.lblTienToanChangText.Size = new System.Drawing.Size(21, 20);
            this.lblTienToanChangText.TabIndex = 24;
            this.lblTienToanChangText.Text = "....";
            // 
            // lblTienToanChang
            // 
            this.lblTienToanChang.AutoSize = true;
            this.lblTienToanChang.Location = new System.Drawing.Point(37, 96);
            this.lblTienToanChang.Name = "lblTienToanChang";
            this.lblTienToanChang.Size = new System.Drawing.Size(115, 20);
            this.lblTienToanChang.TabIndex = 23;
            this.lblTienToanChang.Text = "Tiền toàn chặng";
            // 
            // lblThanhTien
            // 
            this.lblThanhTien.AutoSize = true;
            this.lblThanhTien.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblThanhTien.Location = new System.Drawing.Point(153, 192);
            this.lblThanhTien.Name = "lblThanhTien";
            this.lblThanhTien.Size = new System.Drawing.Size(18, 20);
            this.lblThanhTien.TabIndex = 22;
            this.lblThanhTien.Text = "0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(66, 192);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 20);
            this.label2.TabIndex = 21;
            this.label2.Text = "Thành tiền";
            // 
            // btnXacNhan
            // 
            this.btnXacNhan.Location = new System.Drawing.Point(6, 355);
            this.btnXacNhan.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnXacNhan.Name = "btnXacNhan";
            this.btnXacNhan.Size = new System.Drawing.Size(80, 55);
            this.btnXacNhan.TabIndex = 20;
            this.btnXacNhan.Text = "&Xác nhận";
            this.btnXacNhan.UseVisualStyleBackColor = true;
            // 
            // grpPhuongThuTT
            // 
            this.grpPhuongThuTT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpPhuongThuTT.Controls.Add(this.chkKhachCKTKCongTy);
            this.grpPhuongThuTT.Controls.Add(this.rdPhuongThucCK);
            this.grpPhuongThuTT.Controls.Add(this.rdPhuongThucTM);
            this.grpPhuongThuTT.Location = new System.Drawing.Point(6, 276);
            this.grpPhuongThuTT.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpPhuongThuTT.Name = "grpPhuongThuTT";
            this.grpPhuongThuTT.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpPhuongThuTT.Size = new System.Drawing.Size(710, 71);
            this.grpPhuongThuTT.TabIndex = 16;
            this.grpPhuongThuTT.TabStop = false;
            this.grpPhuongThuTT.Text = "Phương thức thanh toán";
            // 
            // chkKhachCKTKCongTy
            // 
            this.chkKhachCKTKCongTy.AutoSize = true;
            this.chkKhachCKTKCongTy.Location = new System.Drawing.Point(112, 29);
            this.chkKhachCKTKCongTy.Name = "chkKhachCKTKCongTy";
            this.chkKhachCKTKCongTy.Size = new System.Drawing.Size(188, 24);
            this.chkKhachCKTKCongTy.TabIndex = 3;
            this.chkKhachCKTKCongTy.Text = "Khách quét tiền mặt QR";
            this.chkKhachCKTKCongTy.UseVisualStyleBackColor = true;
            // 
            // rdPhuongThucCK
            // 
            this.rdPhuongThucCK.AutoSize = true;
            this.rdPhuongThucCK.Enabled = false;
            this.rdPhuongThucCK.Location = new System.Drawing.Point(513, 28);
            this.rdPhuongThucCK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdPhuongThucCK.Name = "rdPhuongThucCK";
            this.rdPhuongThucCK.Size = new System.Drawing.Size(122, 24);
            this.rdPhuongThucCK.TabIndex = 1;
            this.rdPhuongThucCK.TabStop = true;
            this.rdPhuongThucCK.Tag = "0";
            this.rdPhuongThucCK.Text = "Chuyển khoản";
            this.rdPhuongThucCK.UseVisualStyleBackColor = true;
            // 
            // rdPhuongThucTM
            // 
            this.rdPhuongThucTM.AutoSize = true;
            this.rdPhuongThucTM.Checked = true;
            this.rdPhuongThucTM.Location = new System.Drawing.Point(19, 28);
            this.rdPhuongThucTM.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdPhuongThucTM.Name = "rdPhuongThucTM";
            this.rdPhuongThucTM.Size = new System.Drawing.Size(88, 24);
            this.rdPhuongThucTM.TabIndex = 0;
            this.rdPhuongThucTM.TabStop = true;
            this.rdPhuongThucTM.Tag = "1";
            this.rdPhuongThucTM.Text = "Tiền mặt";
            this.rdPhuongThucTM.UseVisualStyleBackColor = true;
            // 
            // grpDanhSachGaLenXuong
            // 
            this.grpDanhSachGaLenXuong.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDanhSachGaLenXuong.Location = new System.Drawing.Point(3, 418);
            this.grpDanhSachGaLenXuong.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpDanhSachGaLenXuong.Name = "grpDanhSachGaLenXuong";
            this.grpDanhSachGaLenXuong.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpDanhSachGaLenXuong.Size = new System.Drawing.Size(705, 100);
            this.grpDanhSachGaLenXuong.TabIndex = 15;
            this.grpDanhSachGaLenXuong.TabStop = false;
            this.grpDanhSachGaLenXuong.Text = "Danh sách ga lên xuống";
            // 
            // txtSoBanIn
            // 
            this.txtSoBanIn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoBanIn.Location = new System.Drawing.Point(153, 156);
            this.txtSoBanIn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtSoBanIn.Name = "txtSoBanIn";
            this.txtSoBanIn.Size = new System.Drawing.Size(116, 27);
            this.txtSoBanIn.TabIndex = 12;
            this.txtSoBanIn.Text = "1";
            this.txtSoBanIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTicketCount
            // 
            this.lblTicketCount.AutoSize = true;
            this.lblTicketCount.Location = new System.Drawing.Point(48, 160);
            this.lblTicketCount.Name = "lblTicketCount";
            this.lblTicketCount.Size = new System.Drawing.Size(104, 20);
            this.lblTicketCount.TabIndex = 11;
            this.lblTicketCount.Text = "Số tấm vé bán";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(274, 124);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 20);
            this.label1.TabIndex = 10;
            this.label1.Text = "VNĐ";
            // 
            // txtTicketPrice
            // 
            this.txtTicketPrice.Enabled = false;
            this.txtTicketPrice.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTicketPrice.Location = new System.Drawing.Point(153, 119);
            this.txtTicketPrice.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtTicketPrice.Name = "txtTicketPrice";
            this.txtTicketPrice.Size = new System.Drawing.Size(116, 27);
            this.txtTicketPrice.TabIndex = 9;
            this.txtTicketPrice.Text = "0";
            this.txtTicketPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblProductPrice
            // 
            this.lblProductPrice.AutoSize = true;
            this.lblProductPrice.Location = new System.Drawing.Point(87, 124);
            this.lblProductPrice.Name = "lblProductPrice";
            this.lblProductPrice.Size = new System.Drawing.Size(62, 20);
            this.lblProductPrice.TabIndex = 8;
            this.lblProductPrice.Text = "Đơn giá";
            // 
            // lblGaDiText
            // 
            this.lblGaDiText.AutoSize = true;
            this.lblGaDiText.Location = new System.Drawing.Point(153, 75);
            this.lblGaDiText.Name = "lblGaDiText";
            this.lblGaDiText.Size = new System.Drawing.Size(84, 20);
            this.lblGaDiText.TabIndex = 7;
            this.lblGaDiText.Text = "Ga Cát Linh";
            // 
            // lblStationDeparture
            // 
            this.lblStationDeparture.AutoSize = true;
            this.lblStationDeparture.Location = new System.Drawing.Point(118, 75);
            this.lblStationDeparture.Name = "lblStationDeparture";
            this.lblStationDeparture.Size = new System.Drawing.Size(27, 20);
            this.lblStationDeparture.TabIndex = 6;
            this.lblStationDeparture.Text = "Ga";
            // 
            // lblPassengerCategoryText
            // 
            this.lblPassengerCategoryText.AutoSize = true;
            this.lblPassengerCategoryText.Location = new System.Drawing.Point(153, 51);
            this.lblPassengerCategoryText.Name = "lblPassengerCategoryText";
            this.lblPassengerCategoryText.Size = new System.Drawing.Size(60, 20);
            this.lblPassengerCategoryText.TabIndex = 5;
            this.lblPassengerCategoryText.Text = "Thường";
            // 
            // lblPassengerCategory
            // 
            this.lblPassengerCategory.AutoSize = true;
            this.lblPassengerCategory.Location = new System.Drawing.Point(34, 51);
            this.lblPassengerCategory.Name = "lblPassengerCategory";
            this.lblPassengerCategory.Size = new System.Drawing.Size(115, 20);
            this.lblPassengerCategory.TabIndex = 4;
            this.lblPassengerCategory.Text = "Loại hành khách";
            // 
            // lblValidDateText
            // 
            this.lblValidDateText.AutoSize = true;
            this.lblValidDateText.Location = new System.Drawing.Point(414, 25);
            this.lblValidDateText.Name = "lblValidDateText";
            this.lblValidDateText.Size = new System.Drawing.Size(85, 20);
            this.lblValidDateText.TabIndex = 3;
            this.lblValidDateText.Text = "01/08/2025";
            // 
            // lblValidDate
            // 
            this.lblValidDate.AutoSize = true;
            this.lblValidDate.Location = new System.Drawing.Point(277, 25);
            this.lblValidDate.Name = "lblValidDate";
            this.lblValidDate.Size = new System.Drawing.Size(142, 20);
            this.lblValidDate.TabIndex = 2;
            this.lblValidDate.Text = "Thời hạn có hiệu lực";
            // 
            // lblCategoryText
            // 
            this.lblCategoryText.AutoSize = true;
            this.lblCategoryText.Location = new System.Drawing.Point(153, 25);
            this.lblCategoryText.Name = "lblCategoryText";
            this.lblCategoryText.Size = new System.Drawing.Size(97, 20);
            this.lblCategoryText.TabIndex = 1;
            this.lblCategoryText.Text = "Vé đi một lần";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Location = new System.Drawing.Point(46, 25);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(105, 20);
            this.lblCategory.TabIndex = 0;
            this.lblCategory.Text = "Loai sản phẩm";
            // 
            // ucVeLuotStep1BoSung
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpProductInfo);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ucVeLuotStep1BoSung";
            this.Size = new System.Drawing.Size(720, 533);
            this.grpProductInfo.ResumeLayout(false);
            this.grpProductInfo.PerformLayout();
            this.grpPhuongThuTT.ResumeLayout(false);
            this.grpPhuongThuTT.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
