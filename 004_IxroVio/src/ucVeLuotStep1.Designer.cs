using System.Drawing;
using System.Windows.Forms;

namespace IxroVio
{
    partial class ucVeLuotStep1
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
            grpProductInfo = new GroupBox();
            lblTraiLai = new Label();
            txtNhanTienMat = new TextBox();
            btnNhanTienMat = new Label();
            btnXuatVeNFC = new Button();
            btnXacNhanCCCD = new Button();
            label2 = new Label();
            btnXacNhan = new Button();
            lblOrderText = new Label();
            lblOrder = new Label();
            grpPhuongThuTT = new GroupBox();
            chkKhachCKTKCongTy = new CheckBox();
            rdPhuongThucCK = new RadioButton();
            rdPhuongThucTM = new RadioButton();
            grpDanhSachGaLenXuong = new GroupBox();
            txtSoBanIn = new TextBox();
            lblTicketCount = new Label();
            label1 = new Label();
            txtTicketPrice = new TextBox();
            lblProductPrice = new Label();
            lblGaDiText = new Label();
            lblStationDeparture = new Label();
            lblPassengerCategoryText = new Label();
            lblPassengerCategory = new Label();
            lblValidDateText = new Label();
            lblValidDate = new Label();
            lblCategoryText = new Label();
            lblCategory = new Label();
            lblThanhTien = new TextBox();
            grpProductInfo.SuspendLayout();
            grpPhuongThuTT.SuspendLayout();
            SuspendLayout();
            // 
            // grpProductInfo
            // 
            grpProductInfo.BackColor = SystemColors.ControlLightLight;
            grpProductInfo.Controls.Add(lblThanhTien);
            grpProductInfo.Controls.Add(lblTraiLai);
            grpProductInfo.Controls.Add(txtNhanTienMat);
            grpProductInfo.Controls.Add(btnNhanTienMat);
            grpProductInfo.Controls.Add(btnXuatVeNFC);
            grpProductInfo.Controls.Add(btnXacNhanCCCD);
            grpProductInfo.Controls.Add(label2);
            grpProductInfo.Controls.Add(btnXacNhan);
            grpProductInfo.Controls.Add(lblOrderText);
            grpProductInfo.Controls.Add(lblOrder);
            grpProductInfo.Controls.Add(grpPhuongThuTT);
            grpProductInfo.Controls.Add(grpDanhSachGaLenXuong);
            grpProductInfo.Controls.Add(txtSoBanIn);
            grpProductInfo.Controls.Add(lblTicketCount);
            grpProductInfo.Controls.Add(label1);
            grpProductInfo.Controls.Add(txtTicketPrice);
            grpProductInfo.Controls.Add(lblProductPrice);
            grpProductInfo.Controls.Add(lblGaDiText);
            grpProductInfo.Controls.Add(lblStationDeparture);
            grpProductInfo.Controls.Add(lblPassengerCategoryText);
            grpProductInfo.Controls.Add(lblPassengerCategory);
            grpProductInfo.Controls.Add(lblValidDateText);
            grpProductInfo.Controls.Add(lblValidDate);
            grpProductInfo.Controls.Add(lblCategoryText);
            grpProductInfo.Controls.Add(lblCategory);
            grpProductInfo.Dock = DockStyle.Fill;
            grpProductInfo.Font = new Font("Segoe UI", 11F);
            grpProductInfo.Location = new Point(0, 0);
            grpProductInfo.Margin = new Padding(3, 4, 3, 4);
            grpProductInfo.Name = "grpProductInfo";
            grpProductInfo.Padding = new Padding(3, 4, 3, 4);
            grpProductInfo.Size = new Size(1152, 905);
            grpProductInfo.TabIndex = 1;
            grpProductInfo.TabStop = false;
            grpProductInfo.Text = "Thông tin sản phẩm";
            // 
            // lblTraiLai
            // 
            lblTraiLai.AutoSize = true;
            lblTraiLai.Location = new Point(428, 320);
            lblTraiLai.Name = "lblTraiLai";
            lblTraiLai.Size = new Size(24, 25);
            lblTraiLai.TabIndex = 27;
            lblTraiLai.Text = "...";
            // 
            // txtNhanTienMat
            // 
            txtNhanTienMat.ForeColor = SystemColors.WindowText;
            txtNhanTienMat.Location = new Point(270, 316);
            txtNhanTienMat.Margin = new Padding(3, 4, 3, 4);
            txtNhanTienMat.MaxLength = 10;
            txtNhanTienMat.Name = "txtNhanTienMat";
            txtNhanTienMat.Size = new Size(116, 32);
            txtNhanTienMat.TabIndex = 26;
            txtNhanTienMat.Text = "0";
            txtNhanTienMat.TextAlign = HorizontalAlignment.Right;
            // 
            // btnNhanTienMat
            // 
            btnNhanTienMat.AutoSize = true;
            btnNhanTienMat.Location = new Point(11, 320);
            btnNhanTienMat.Name = "btnNhanTienMat";
            btnNhanTienMat.Size = new Size(132, 25);
            btnNhanTienMat.TabIndex = 25;
            btnNhanTienMat.Text = "Nhận tiền mặt";
            // 
            // btnXuatVeNFC
            // 
            btnXuatVeNFC.Enabled = false;
            btnXuatVeNFC.FlatAppearance.BorderColor = SystemColors.HotTrack;
            btnXuatVeNFC.Location = new Point(306, 451);
            btnXuatVeNFC.Margin = new Padding(3, 4, 3, 4);
            btnXuatVeNFC.Name = "btnXuatVeNFC";
            btnXuatVeNFC.Size = new Size(157, 57);
            btnXuatVeNFC.TabIndex = 24;
            btnXuatVeNFC.Text = "&Xuất vé NFC";
            btnXuatVeNFC.UseVisualStyleBackColor = true;
            // 
            // btnXacNhanCCCD
            // 
            btnXacNhanCCCD.Enabled = false;
            btnXacNhanCCCD.FlatAppearance.BorderColor = SystemColors.HotTrack;
            btnXacNhanCCCD.Location = new Point(11, 451);
            btnXacNhanCCCD.Margin = new Padding(3, 4, 3, 4);
            btnXacNhanCCCD.Name = "btnXacNhanCCCD";
            btnXacNhanCCCD.Size = new Size(147, 55);
            btnXacNhanCCCD.TabIndex = 23;
            btnXacNhanCCCD.Text = "&Xuất vé CCCD";
            btnXacNhanCCCD.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Segoe UI", 11F, FontStyle.Bold);
            label2.Location = new Point(11, 279);
            label2.Name = "label2";
            label2.Size = new Size(106, 25);
            label2.TabIndex = 21;
            label2.Text = "Thành tiền";
            // 
            // btnXacNhan
            // 
            btnXacNhan.FlatAppearance.BorderColor = SystemColors.HotTrack;
            btnXacNhan.Location = new Point(164, 451);
            btnXacNhan.Margin = new Padding(3, 4, 3, 4);
            btnXacNhan.Name = "btnXacNhan";
            btnXacNhan.Size = new Size(119, 57);
            btnXacNhan.TabIndex = 20;
            btnXacNhan.Text = "&Xuất vé QR";
            btnXacNhan.UseVisualStyleBackColor = true;
            // 
            // lblOrderText
            // 
            lblOrderText.AutoSize = true;
            lblOrderText.Location = new Point(270, 36);
            lblOrderText.Name = "lblOrderText";
            lblOrderText.Size = new Size(24, 25);
            lblOrderText.TabIndex = 19;
            lblOrderText.Text = "...";
            // 
            // lblOrder
            // 
            lblOrder.AutoSize = true;
            lblOrder.Location = new Point(11, 36);
            lblOrder.Name = "lblOrder";
            lblOrder.Size = new Size(109, 25);
            lblOrder.TabIndex = 18;
            lblOrder.Text = "Mã yêu cầu";
            // 
            // grpPhuongThuTT
            // 
            grpPhuongThuTT.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpPhuongThuTT.Controls.Add(chkKhachCKTKCongTy);
            grpPhuongThuTT.Controls.Add(rdPhuongThucCK);
            grpPhuongThuTT.Controls.Add(rdPhuongThucTM);
            grpPhuongThuTT.Location = new Point(10, 352);
            grpPhuongThuTT.Margin = new Padding(3, 4, 3, 4);
            grpPhuongThuTT.Name = "grpPhuongThuTT";
            grpPhuongThuTT.Padding = new Padding(3, 4, 3, 4);
            grpPhuongThuTT.Size = new Size(1135, 91);
            grpPhuongThuTT.TabIndex = 16;
            grpPhuongThuTT.TabStop = false;
            grpPhuongThuTT.Text = "Phương thức thanh toán";
            // 
            // chkKhachCKTKCongTy
            // 
            chkKhachCKTKCongTy.AutoSize = true;
            chkKhachCKTKCongTy.Location = new Point(143, 28);
            chkKhachCKTKCongTy.Name = "chkKhachCKTKCongTy";
            chkKhachCKTKCongTy.Size = new Size(233, 29);
            chkKhachCKTKCongTy.TabIndex = 2;
            chkKhachCKTKCongTy.Text = "Khách quét tiền mặt QR";
            chkKhachCKTKCongTy.UseVisualStyleBackColor = true;
            // 
            // rdPhuongThucCK
            // 
            rdPhuongThucCK.AutoSize = true;
            rdPhuongThucCK.Location = new Point(521, 28);
            rdPhuongThucCK.Margin = new Padding(3, 4, 3, 4);
            rdPhuongThucCK.Name = "rdPhuongThucCK";
            rdPhuongThucCK.Size = new Size(154, 29);
            rdPhuongThucCK.TabIndex = 1;
            rdPhuongThucCK.Tag = "0";
            rdPhuongThucCK.Text = "Chuyển khoản";
            rdPhuongThucCK.UseVisualStyleBackColor = true;
            // 
            // rdPhuongThucTM
            // 
            rdPhuongThucTM.AutoSize = true;
            rdPhuongThucTM.Checked = true;
            rdPhuongThucTM.Location = new Point(19, 28);
            rdPhuongThucTM.Margin = new Padding(3, 4, 3, 4);
            rdPhuongThucTM.Name = "rdPhuongThucTM";
            rdPhuongThucTM.Size = new Size(106, 29);
            rdPhuongThucTM.TabIndex = 0;
            rdPhuongThucTM.TabStop = true;
            rdPhuongThucTM.Tag = "1";
            rdPhuongThucTM.Text = "Tiền mặt";
            rdPhuongThucTM.UseVisualStyleBackColor = true;
            // 
            // grpDanhSachGaLenXuong
            // 
            grpDanhSachGaLenXuong.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpDanhSachGaLenXuong.Location = new Point(6, 513);
            grpDanhSachGaLenXuong.Margin = new Padding(3, 4, 3, 4);
            grpDanhSachGaLenXuong.Name = "grpDanhSachGaLenXuong";
            grpDanhSachGaLenXuong.Padding = new Padding(3, 4, 3, 4);
            grpDanhSachGaLenXuong.Size = new Size(1135, 111);
            grpDanhSachGaLenXuong.TabIndex = 15;
            grpDanhSachGaLenXuong.TabStop = false;
            grpDanhSachGaLenXuong.Text = "Danh sách ga lên xuống";
            // 
            // txtSoBanIn
            // 
            txtSoBanIn.ForeColor = SystemColors.WindowText;
            txtSoBanIn.Location = new Point(270, 244);
            txtSoBanIn.Margin = new Padding(3, 4, 3, 4);
            txtSoBanIn.Name = "txtSoBanIn";
            txtSoBanIn.Size = new Size(116, 32);
            txtSoBanIn.TabIndex = 12;
            txtSoBanIn.Text = "1";
            txtSoBanIn.TextAlign = HorizontalAlignment.Right;
            // 
            // lblTicketCount
            // 
            lblTicketCount.AutoSize = true;
            lblTicketCount.Location = new Point(11, 248);
            lblTicketCount.Name = "lblTicketCount";
            lblTicketCount.Size = new Size(111, 25);
            lblTicketCount.TabIndex = 11;
            lblTicketCount.Text = "Số lượng vé";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(399, 211);
            label1.Name = "label1";
            label1.Size = new Size(51, 25);
            label1.TabIndex = 10;
            label1.Text = "VNĐ";
            // 
            // txtTicketPrice
            // 
            txtTicketPrice.Enabled = false;
            txtTicketPrice.ForeColor = SystemColors.WindowText;
            txtTicketPrice.Location = new Point(270, 207);
            txtTicketPrice.Margin = new Padding(3, 4, 3, 4);
            txtTicketPrice.Name = "txtTicketPrice";
            txtTicketPrice.Size = new Size(116, 32);
            txtTicketPrice.TabIndex = 9;
            txtTicketPrice.Text = "0";
            txtTicketPrice.TextAlign = HorizontalAlignment.Right;
            // 
            // lblProductPrice
            // 
            lblProductPrice.AutoSize = true;
            lblProductPrice.Location = new Point(11, 205);
            lblProductPrice.Name = "lblProductPrice";
            lblProductPrice.Size = new Size(78, 25);
            lblProductPrice.TabIndex = 8;
            lblProductPrice.Text = "Đơn giá";
            // 
            // lblGaDiText
            // 
            lblGaDiText.AutoSize = true;
            lblGaDiText.Location = new Point(262, 175);
            lblGaDiText.Name = "lblGaDiText";
            lblGaDiText.Size = new Size(109, 25);
            lblGaDiText.TabIndex = 7;
            lblGaDiText.Text = "Ga Cát Linh";
            // 
            // lblStationDeparture
            // 
            lblStationDeparture.AutoSize = true;
            lblStationDeparture.Location = new Point(11, 177);
            lblStationDeparture.Name = "lblStationDeparture";
            lblStationDeparture.Size = new Size(35, 25);
            lblStationDeparture.TabIndex = 6;
            lblStationDeparture.Text = "Ga";
            // 
            // lblPassengerCategoryText
            // 
            lblPassengerCategoryText.AutoSize = true;
            lblPassengerCategoryText.Location = new Point(262, 147);
            lblPassengerCategoryText.Name = "lblPassengerCategoryText";
            lblPassengerCategoryText.Size = new Size(77, 25);
            lblPassengerCategoryText.TabIndex = 5;
            lblPassengerCategoryText.Text = "Thường";
            // 
            // lblPassengerCategory
            // 
            lblPassengerCategory.AutoSize = true;
            lblPassengerCategory.Location = new Point(11, 147);
            lblPassengerCategory.Name = "lblPassengerCategory";
            lblPassengerCategory.Size = new Size(96, 25);
            lblPassengerCategory.TabIndex = 4;
            lblPassengerCategory.Text = "Đối tượng";
            // 
            // lblValidDateText
            // 
            lblValidDateText.AutoSize = true;
            lblValidDateText.Location = new Point(262, 112);
            lblValidDateText.Name = "lblValidDateText";
            lblValidDateText.Size = new Size(106, 25);
            lblValidDateText.TabIndex = 3;
            lblValidDateText.Text = "01/08/2025";
            // 
            // lblValidDate
            // 
            lblValidDate.AutoSize = true;
            lblValidDate.Location = new Point(11, 112);
            lblValidDate.Name = "lblValidDate";
            lblValidDate.Size = new Size(158, 25);
            lblValidDate.TabIndex = 2;
            lblValidDate.Text = "Thời hạn hiệu lực";
            // 
            // lblCategoryText
            // 
            lblCategoryText.AutoSize = true;
            lblCategoryText.Location = new Point(262, 75);
            lblCategoryText.Name = "lblCategoryText";
            lblCategoryText.Size = new Size(123, 25);
            lblCategoryText.TabIndex = 1;
            lblCategoryText.Text = "Vé đi một lần";
            // 
            // lblCategory
            // 
            lblCategory.AutoSize = true;
            lblCategory.Location = new Point(11, 75);
            lblCategory.Name = "lblCategory";
            lblCategory.Size = new Size(71, 25);
            lblCategory.TabIndex = 0;
            lblCategory.Text = "Loai vé";
            // 
            // lblThanhTien
            // 
            lblThanhTien.Enabled = false;
            lblThanhTien.ForeColor = SystemColors.WindowText;
            lblThanhTien.Location = new Point(270, 279);
            lblThanhTien.Margin = new Padding(3, 4, 3, 4);
            lblThanhTien.Name = "lblThanhTien";
            lblThanhTien.Size = new Size(116, 32);
            lblThanhTien.TabIndex = 28;
            lblThanhTien.Text = "0";
            lblThanhTien.TextAlign = HorizontalAlignment.Right;
            // 
            // ucVeLuotStep1
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(grpProductInfo);
            Margin = new Padding(3, 4, 3, 4);
            Name = "ucVeLuotStep1";
            Size = new Size(1152, 905);
            grpProductInfo.ResumeLayout(false);
            grpProductInfo.PerformLayout();
            grpPhuongThuTT.ResumeLayout(false);
            grpPhuongThuTT.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        public GroupBox grpProductInfo;
        public Label lblOrderText;
        public Label lblOrder;
        public GroupBox grpPhuongThuTT;
        public RadioButton rdPhuongThucCK;
        public RadioButton rdPhuongThucTM;
        public GroupBox grpDanhSachGaLenXuong;
        public TextBox txtSoBanIn;
        public Label lblTicketCount;
        public Label label1;
        public TextBox txtTicketPrice;
        public Label lblProductPrice;
        public Label lblGaDiText;
        public Label lblStationDeparture;
        public Label lblPassengerCategoryText;
        public Label lblPassengerCategory;
        public Label lblValidDateText;
        public Label lblValidDate;
        public Label lblCategoryText;
        public Label lblCategory;
        public Button btnXacNhan;
        public Label label2;
        public Button btnXacNhanCCCD;
        public CheckBox chkKhachCKTKCongTy;
        public Button btnXuatVeNFC;
        public TextBox txtNhanTienMat;
        public Label btnNhanTienMat;
        public Label lblTraiLai;
        public TextBox lblThanhTien;
    }
}
