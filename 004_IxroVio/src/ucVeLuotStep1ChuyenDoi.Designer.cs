namespace IxroVio
{
    partial class ucVeLuotStep1ChuyenDoi
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            lblCategory = new System.Windows.Forms.Label();
            lblCategoryText = new System.Windows.Forms.Label();
            lblValidDate = new System.Windows.Forms.Label();
            grpDanhSachGaLenXuong = new System.Windows.Forms.GroupBox();
            lblOrder = new System.Windows.Forms.Label();
            btnXacNhan = new System.Windows.Forms.Button();
            txtMaVeNFC = new System.Windows.Forms.TextBox();
            grpProductInfo = new System.Windows.Forms.GroupBox();
            ucNgayHetHieuLuc = new ucTouchDateTimePicker();
            ucNgayHieuLuc = new ucTouchDateTimePicker();
            btnQuetCCCD = new System.Windows.Forms.Button();
            lblAddress = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            lblNgaySinh = new System.Windows.Forms.Label();
            labelNgaySinh = new System.Windows.Forms.Label();
            lblHoTen = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            txtCCCD = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            grpProductInfo.SuspendLayout();
            SuspendLayout();
            // 
            // lblCategory
            // 
            lblCategory.AutoSize = true;
            lblCategory.Font = new System.Drawing.Font("Segoe UI", 11F);
            lblCategory.Location = new System.Drawing.Point(49, 33);
            lblCategory.Name = "lblCategory";
            lblCategory.Size = new System.Drawing.Size(134, 25);
            lblCategory.TabIndex = 0;
            lblCategory.Text = "Loai sản phẩm";
            // 
            // lblCategoryText
            // 
            lblCategoryText.AutoSize = true;
            lblCategoryText.Font = new System.Drawing.Font("Segoe UI", 11F);
            lblCategoryText.Location = new System.Drawing.Point(230, 33);
            lblCategoryText.Name = "lblCategoryText";
            lblCategoryText.Size = new System.Drawing.Size(131, 25);
            lblCategoryText.TabIndex = 1;
            lblCategoryText.Text = "Vé chuyển đổi";
            // 
            // lblValidDate
            // 
            lblValidDate.AutoSize = true;
            lblValidDate.Font = new System.Drawing.Font("Segoe UI", 11F);
            lblValidDate.Location = new System.Drawing.Point(50, 197);
            lblValidDate.Name = "lblValidDate";
            lblValidDate.Size = new System.Drawing.Size(128, 25);
            lblValidDate.TabIndex = 2;
            lblValidDate.Text = "Ngày hiệu lực";
            // 
            // grpDanhSachGaLenXuong
            // 
            grpDanhSachGaLenXuong.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpDanhSachGaLenXuong.Font = new System.Drawing.Font("Segoe UI", 11F);
            grpDanhSachGaLenXuong.Location = new System.Drawing.Point(14, 350);
            grpDanhSachGaLenXuong.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            grpDanhSachGaLenXuong.Name = "grpDanhSachGaLenXuong";
            grpDanhSachGaLenXuong.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            grpDanhSachGaLenXuong.Size = new System.Drawing.Size(1007, 168);
            grpDanhSachGaLenXuong.TabIndex = 15;
            grpDanhSachGaLenXuong.TabStop = false;
            grpDanhSachGaLenXuong.Text = "Danh sách ga lên xuống";
            // 
            // lblOrder
            // 
            lblOrder.AutoSize = true;
            lblOrder.Font = new System.Drawing.Font("Segoe UI", 11F);
            lblOrder.Location = new System.Drawing.Point(75, 310);
            lblOrder.Name = "lblOrder";
            lblOrder.Size = new System.Drawing.Size(103, 25);
            lblOrder.TabIndex = 18;
            lblOrder.Text = "Mã vé NFC";
            // 
            // btnXacNhan
            // 
            btnXacNhan.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnXacNhan.Location = new System.Drawing.Point(938, 529);
            btnXacNhan.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnXacNhan.Name = "btnXacNhan";
            btnXacNhan.Size = new System.Drawing.Size(80, 55);
            btnXacNhan.TabIndex = 20;
            btnXacNhan.Text = "&Xác nhận";
            btnXacNhan.UseVisualStyleBackColor = true;
            // 
            // txtMaVeNFC
            // 
            txtMaVeNFC.Font = new System.Drawing.Font("Segoe UI", 11F);
            txtMaVeNFC.ForeColor = System.Drawing.SystemColors.WindowText;
            txtMaVeNFC.Location = new System.Drawing.Point(230, 310);
            txtMaVeNFC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtMaVeNFC.Name = "txtMaVeNFC";
            txtMaVeNFC.Size = new System.Drawing.Size(275, 32);
            txtMaVeNFC.TabIndex = 4;
            txtMaVeNFC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // grpProductInfo
            // 
            grpProductInfo.BackColor = System.Drawing.SystemColors.ControlLightLight;
            grpProductInfo.Controls.Add(ucNgayHetHieuLuc);
            grpProductInfo.Controls.Add(ucNgayHieuLuc);
            grpProductInfo.Controls.Add(btnQuetCCCD);
            grpProductInfo.Controls.Add(lblAddress);
            grpProductInfo.Controls.Add(label7);
            grpProductInfo.Controls.Add(lblNgaySinh);
            grpProductInfo.Controls.Add(labelNgaySinh);
            grpProductInfo.Controls.Add(lblHoTen);
            grpProductInfo.Controls.Add(label3);
            grpProductInfo.Controls.Add(txtCCCD);
            grpProductInfo.Controls.Add(label2);
            grpProductInfo.Controls.Add(label1);
            grpProductInfo.Controls.Add(txtMaVeNFC);
            grpProductInfo.Controls.Add(btnXacNhan);
            grpProductInfo.Controls.Add(lblOrder);
            grpProductInfo.Controls.Add(grpDanhSachGaLenXuong);
            grpProductInfo.Controls.Add(lblValidDate);
            grpProductInfo.Controls.Add(lblCategoryText);
            grpProductInfo.Controls.Add(lblCategory);
            grpProductInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            grpProductInfo.Location = new System.Drawing.Point(0, 0);
            grpProductInfo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            grpProductInfo.Name = "grpProductInfo";
            grpProductInfo.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            grpProductInfo.Size = new System.Drawing.Size(1024, 619);
            grpProductInfo.TabIndex = 1;
            grpProductInfo.TabStop = false;
            grpProductInfo.Text = "Thông tin sản phẩm";
            // 
            // ucNgayHetHieuLuc
            // 
            ucNgayHetHieuLuc.BackColor = System.Drawing.Color.Transparent;
            ucNgayHetHieuLuc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            ucNgayHetHieuLuc.Location = new System.Drawing.Point(230, 258);
            ucNgayHetHieuLuc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            ucNgayHetHieuLuc.Name = "ucNgayHetHieuLuc";
            ucNgayHetHieuLuc.SelectedDate = new System.DateTime(2025, 11, 13, 0, 0, 0, 0);
            ucNgayHetHieuLuc.Size = new System.Drawing.Size(275, 44);
            ucNgayHetHieuLuc.TabIndex = 38;
            // 
            // ucNgayHieuLuc
            // 
            ucNgayHieuLuc.BackColor = System.Drawing.Color.Transparent;
            ucNgayHieuLuc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            ucNgayHieuLuc.Location = new System.Drawing.Point(230, 197);
            ucNgayHieuLuc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            ucNgayHieuLuc.Name = "ucNgayHieuLuc";
            ucNgayHieuLuc.SelectedDate = new System.DateTime(2025, 11, 13, 0, 0, 0, 0);
            ucNgayHieuLuc.Size = new System.Drawing.Size(275, 44);
            ucNgayHieuLuc.TabIndex = 37;
            // 
            // btnQuetCCCD
            // 
            btnQuetCCCD.Font = new System.Drawing.Font("Segoe UI", 11F);
            btnQuetCCCD.Location = new System.Drawing.Point(511, 69);
            btnQuetCCCD.Name = "btnQuetCCCD";
            btnQuetCCCD.Size = new System.Drawing.Size(126, 40);
            btnQuetCCCD.TabIndex = 36;
            btnQuetCCCD.Text = "Quét CCCD";
            btnQuetCCCD.UseVisualStyleBackColor = true;
            // 
            // lblAddress
            // 
            lblAddress.AutoSize = true;
            lblAddress.Font = new System.Drawing.Font("Segoe UI", 11F);
            lblAddress.Location = new System.Drawing.Point(230, 160);
            lblAddress.Name = "lblAddress";
            lblAddress.Size = new System.Drawing.Size(24, 25);
            lblAddress.TabIndex = 35;
            lblAddress.Text = "...";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Segoe UI", 11F);
            label7.Location = new System.Drawing.Point(108, 160);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(70, 25);
            label7.TabIndex = 34;
            label7.Text = "Địa chỉ";
            // 
            // lblNgaySinh
            // 
            lblNgaySinh.AutoSize = true;
            lblNgaySinh.Font = new System.Drawing.Font("Segoe UI", 11F);
            lblNgaySinh.Location = new System.Drawing.Point(543, 121);
            lblNgaySinh.Name = "lblNgaySinh";
            lblNgaySinh.Size = new System.Drawing.Size(24, 25);
            lblNgaySinh.TabIndex = 31;
            lblNgaySinh.Text = "...";
            // 
            // labelNgaySinh
            // 
            labelNgaySinh.AutoSize = true;
            labelNgaySinh.Font = new System.Drawing.Font("Segoe UI", 11F);
            labelNgaySinh.Location = new System.Drawing.Point(441, 121);
            labelNgaySinh.Name = "labelNgaySinh";
            labelNgaySinh.Size = new System.Drawing.Size(96, 25);
            labelNgaySinh.TabIndex = 30;
            labelNgaySinh.Text = "Ngày sinh";
            // 
            // lblHoTen
            // 
            lblHoTen.AutoSize = true;
            lblHoTen.Font = new System.Drawing.Font("Segoe UI", 11F);
            lblHoTen.Location = new System.Drawing.Point(230, 121);
            lblHoTen.Name = "lblHoTen";
            lblHoTen.Size = new System.Drawing.Size(24, 25);
            lblHoTen.TabIndex = 29;
            lblHoTen.Text = "...";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Segoe UI", 11F);
            label3.Location = new System.Drawing.Point(110, 121);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(68, 25);
            label3.TabIndex = 28;
            label3.Text = "Họ tên";
            // 
            // txtCCCD
            // 
            txtCCCD.Font = new System.Drawing.Font("Segoe UI", 11F);
            txtCCCD.ForeColor = System.Drawing.SystemColors.WindowText;
            txtCCCD.Location = new System.Drawing.Point(230, 74);
            txtCCCD.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtCCCD.Name = "txtCCCD";
            txtCCCD.Size = new System.Drawing.Size(275, 32);
            txtCCCD.TabIndex = 1;
            txtCCCD.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Segoe UI", 11F);
            label2.Location = new System.Drawing.Point(67, 74);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(113, 25);
            label2.TabIndex = 27;
            label2.Text = "Số căn cước";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Segoe UI", 11F);
            label1.Location = new System.Drawing.Point(18, 251);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(160, 25);
            label1.TabIndex = 25;
            label1.Text = "Ngày hết hiệu lực";
            // 
            // ucVeLuotStep1ChuyenDoi
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(grpProductInfo);
            Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            Name = "ucVeLuotStep1ChuyenDoi";
            Size = new System.Drawing.Size(1024, 619);
            grpProductInfo.ResumeLayout(false);
            grpProductInfo.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
        public System.Windows.Forms.Label lblCategory;
        public System.Windows.Forms.Label lblCategoryText;
        public System.Windows.Forms.Label lblValidDate;
        public System.Windows.Forms.GroupBox grpDanhSachGaLenXuong;
        public System.Windows.Forms.Label lblOrder;
        public System.Windows.Forms.Button btnXacNhan;
        public System.Windows.Forms.TextBox txtMaVeNFC;
        public System.Windows.Forms.GroupBox grpProductInfo;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox txtCCCD;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label lblOrderText;
        public System.Windows.Forms.Label lblHoTen;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label lblNgaySinh;
        public System.Windows.Forms.Label labelNgaySinh;
        public System.Windows.Forms.Label lblAddress;
        public System.Windows.Forms.Label label7;

        public System.Windows.Forms.Button btnQuetCCCD;
        public ucTouchDateTimePicker ucNgayHieuLuc;
        public ucTouchDateTimePicker ucNgayHetHieuLuc;
    }
}
