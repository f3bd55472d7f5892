namespace IxroVio
{
    partial class frmDoKetCa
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            pLuotHeader = new System.Windows.Forms.Panel();
            pBody = new System.Windows.Forms.Panel();
            pBodyCenter = new System.Windows.Forms.Panel();
            grp = new System.Windows.Forms.GroupBox();
            lblSLVeChuyenDoi = new System.Windows.Forms.Label();
            label17 = new System.Windows.Forms.Label();
            lblTienMatQR = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            lblSLVeTienMatQR = new System.Windows.Forms.Label();
            label18 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            txtSLPhoiVeCuoiCa = new System.Windows.Forms.TextBox();
            lblSLPhoiVeDauCa = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            btnTrangThai = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            lblQuayVe_Number = new System.Windows.Forms.Label();
            lblTienCK = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            lblCaBanVeSo = new System.Windows.Forms.Label();
            lblSoLuongVeCK = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            lblThoiGianBD = new System.Windows.Forms.Label();
            lblTienMat = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            lblTienMatDauCa = new System.Windows.Forms.Label();
            lblSoLuongVeTM = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            txtTienMatCuoiCa = new System.Windows.Forms.TextBox();
            btnKetCa = new System.Windows.Forms.Button();
            label6 = new System.Windows.Forms.Label();
            lblThoiGianKT = new System.Windows.Forms.Label();
            txtLyDo = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            pBodyLeft = new System.Windows.Forms.Panel();
            pnBodyRight = new System.Windows.Forms.Panel();
            pBody.SuspendLayout();
            pBodyCenter.SuspendLayout();
            grp.SuspendLayout();
            SuspendLayout();
            // 
            // pLuotHeader
            // 
            pLuotHeader.Dock = System.Windows.Forms.DockStyle.Top;
            pLuotHeader.Location = new System.Drawing.Point(0, 0);
            pLuotHeader.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pLuotHeader.Name = "pLuotHeader";
            pLuotHeader.Size = new System.Drawing.Size(1152, 83);
            pLuotHeader.TabIndex = 0;
            // 
            // pBody
            // 
            pBody.Controls.Add(pBodyCenter);
            pBody.Controls.Add(pBodyLeft);
            pBody.Controls.Add(pnBodyRight);
            pBody.Dock = System.Windows.Forms.DockStyle.Fill;
            pBody.Location = new System.Drawing.Point(0, 83);
            pBody.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pBody.Name = "pBody";
            pBody.Size = new System.Drawing.Size(1152, 889);
            pBody.TabIndex = 1;
            // 
            // pBodyCenter
            // 
            pBodyCenter.AutoScroll = true;
            pBodyCenter.BackColor = System.Drawing.SystemColors.ControlLightLight;
            pBodyCenter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pBodyCenter.Controls.Add(grp);
            pBodyCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            pBodyCenter.Location = new System.Drawing.Point(263, 0);
            pBodyCenter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pBodyCenter.Name = "pBodyCenter";
            pBodyCenter.Size = new System.Drawing.Size(661, 889);
            pBodyCenter.TabIndex = 4;
            // 
            // grp
            // 
            grp.Controls.Add(lblSLVeChuyenDoi);
            grp.Controls.Add(label17);
            grp.Controls.Add(lblTienMatQR);
            grp.Controls.Add(label16);
            grp.Controls.Add(lblSLVeTienMatQR);
            grp.Controls.Add(label18);
            grp.Controls.Add(label14);
            grp.Controls.Add(txtSLPhoiVeCuoiCa);
            grp.Controls.Add(lblSLPhoiVeDauCa);
            grp.Controls.Add(label12);
            grp.Controls.Add(label10);
            grp.Controls.Add(btnTrangThai);
            grp.Controls.Add(label1);
            grp.Controls.Add(lblQuayVe_Number);
            grp.Controls.Add(lblTienCK);
            grp.Controls.Add(label2);
            grp.Controls.Add(label11);
            grp.Controls.Add(lblCaBanVeSo);
            grp.Controls.Add(lblSoLuongVeCK);
            grp.Controls.Add(label4);
            grp.Controls.Add(label13);
            grp.Controls.Add(lblThoiGianBD);
            grp.Controls.Add(lblTienMat);
            grp.Controls.Add(label5);
            grp.Controls.Add(label9);
            grp.Controls.Add(lblTienMatDauCa);
            grp.Controls.Add(lblSoLuongVeTM);
            grp.Controls.Add(label3);
            grp.Controls.Add(label8);
            grp.Controls.Add(txtTienMatCuoiCa);
            grp.Controls.Add(btnKetCa);
            grp.Controls.Add(label6);
            grp.Controls.Add(lblThoiGianKT);
            grp.Controls.Add(txtLyDo);
            grp.Controls.Add(label7);
            grp.Font = new System.Drawing.Font("Segoe UI", 12F);
            grp.Location = new System.Drawing.Point(7, 6);
            grp.Name = "grp";
            grp.Size = new System.Drawing.Size(649, 723);
            grp.TabIndex = 25;
            grp.TabStop = false;
            grp.Text = "Thông tin ca bán vé";
            // 
            // lblSLVeChuyenDoi
            // 
            lblSLVeChuyenDoi.AutoSize = true;
            lblSLVeChuyenDoi.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblSLVeChuyenDoi.Location = new System.Drawing.Point(326, 499);
            lblSLVeChuyenDoi.Name = "lblSLVeChuyenDoi";
            lblSLVeChuyenDoi.Size = new System.Drawing.Size(27, 28);
            lblSLVeChuyenDoi.TabIndex = 34;
            lblSLVeChuyenDoi.Text = "...";
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Font = new System.Drawing.Font("Segoe UI", 12F);
            label17.Location = new System.Drawing.Point(127, 499);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(158, 28);
            label17.TabIndex = 33;
            label17.Text = "SL vé chuyển đổi";
            // 
            // lblTienMatQR
            // 
            lblTienMatQR.AutoSize = true;
            lblTienMatQR.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblTienMatQR.Location = new System.Drawing.Point(509, 237);
            lblTienMatQR.Name = "lblTienMatQR";
            lblTienMatQR.Size = new System.Drawing.Size(27, 28);
            lblTienMatQR.TabIndex = 32;
            lblTienMatQR.Text = "...";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Font = new System.Drawing.Font("Segoe UI", 12F);
            label16.Location = new System.Drawing.Point(374, 237);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(119, 28);
            label16.TabIndex = 31;
            label16.Text = "Tiền mặt QR";
            // 
            // lblSLVeTienMatQR
            // 
            lblSLVeTienMatQR.AutoSize = true;
            lblSLVeTienMatQR.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblSLVeTienMatQR.Location = new System.Drawing.Point(319, 237);
            lblSLVeTienMatQR.Name = "lblSLVeTienMatQR";
            lblSLVeTienMatQR.Size = new System.Drawing.Size(27, 28);
            lblSLVeTienMatQR.TabIndex = 30;
            lblSLVeTienMatQR.Text = "...";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Font = new System.Drawing.Font("Segoe UI", 12F);
            label18.Location = new System.Drawing.Point(14, 237);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(271, 28);
            label18.TabIndex = 29;
            label18.Text = "Số lượng vé tiền mặt quét QR";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Font = new System.Drawing.Font("Segoe UI", 12F);
            label14.Location = new System.Drawing.Point(114, 375);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(171, 28);
            label14.TabIndex = 28;
            label14.Text = "Số phôi vé cuối ca";
            // 
            // txtSLPhoiVeCuoiCa
            // 
            txtSLPhoiVeCuoiCa.Font = new System.Drawing.Font("Segoe UI", 12F);
            txtSLPhoiVeCuoiCa.Location = new System.Drawing.Point(326, 368);
            txtSLPhoiVeCuoiCa.MaxLength = 5;
            txtSLPhoiVeCuoiCa.Name = "txtSLPhoiVeCuoiCa";
            txtSLPhoiVeCuoiCa.Size = new System.Drawing.Size(272, 34);
            txtSLPhoiVeCuoiCa.TabIndex = 1;
            txtSLPhoiVeCuoiCa.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtSLPhoiVeCuoiCa.TextChanged += new System.EventHandler(txtSLPhoiVeCuoiCa_TextChanged);
            // 
            // lblSLPhoiVeDauCa
            // 
            lblSLPhoiVeDauCa.AutoSize = true;
            lblSLPhoiVeDauCa.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblSLPhoiVeDauCa.Location = new System.Drawing.Point(319, 198);
            lblSLPhoiVeDauCa.Name = "lblSLPhoiVeDauCa";
            lblSLPhoiVeDauCa.Size = new System.Drawing.Size(27, 28);
            lblSLPhoiVeDauCa.TabIndex = 26;
            lblSLPhoiVeDauCa.Text = "...";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Font = new System.Drawing.Font("Segoe UI", 12F);
            label12.Location = new System.Drawing.Point(61, 198);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(224, 28);
            label12.TabIndex = 25;
            label12.Text = "Số lượng phôi vé đầu ca";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new System.Drawing.Font("Segoe UI", 12F);
            label10.Location = new System.Drawing.Point(188, 24);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(98, 28);
            label10.TabIndex = 23;
            label10.Text = "Trạng thái";
            // 
            // btnTrangThai
            // 
            btnTrangThai.Font = new System.Drawing.Font("Segoe UI", 12F);
            btnTrangThai.Location = new System.Drawing.Point(319, 20);
            btnTrangThai.Name = "btnTrangThai";
            btnTrangThai.Size = new System.Drawing.Size(154, 34);
            btnTrangThai.TabIndex = 24;
            btnTrangThai.Text = "...";
            btnTrangThai.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Segoe UI", 12F);
            label1.Location = new System.Drawing.Point(200, 57);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(83, 28);
            label1.TabIndex = 0;
            label1.Text = "Quấy vé";
            // 
            // lblQuayVe_Number
            // 
            lblQuayVe_Number.AutoSize = true;
            lblQuayVe_Number.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblQuayVe_Number.Location = new System.Drawing.Point(318, 57);
            lblQuayVe_Number.Name = "lblQuayVe_Number";
            lblQuayVe_Number.Size = new System.Drawing.Size(27, 28);
            lblQuayVe_Number.TabIndex = 1;
            lblQuayVe_Number.Text = "...";
            // 
            // lblTienCK
            // 
            lblTienCK.AutoSize = true;
            lblTienCK.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblTienCK.Location = new System.Drawing.Point(509, 327);
            lblTienCK.Name = "lblTienCK";
            lblTienCK.Size = new System.Drawing.Size(27, 28);
            lblTienCK.TabIndex = 22;
            lblTienCK.Text = "...";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Segoe UI", 12F);
            label2.Location = new System.Drawing.Point(188, 87);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(97, 28);
            label2.TabIndex = 2;
            label2.Text = "Ca bán vé";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Font = new System.Drawing.Font("Segoe UI", 12F);
            label11.Location = new System.Drawing.Point(377, 327);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(77, 28);
            label11.TabIndex = 21;
            label11.Text = "Tiền CK";
            // 
            // lblCaBanVeSo
            // 
            lblCaBanVeSo.AutoSize = true;
            lblCaBanVeSo.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblCaBanVeSo.Location = new System.Drawing.Point(318, 87);
            lblCaBanVeSo.Name = "lblCaBanVeSo";
            lblCaBanVeSo.Size = new System.Drawing.Size(27, 28);
            lblCaBanVeSo.TabIndex = 3;
            lblCaBanVeSo.Text = "...";
            // 
            // lblSoLuongVeCK
            // 
            lblSoLuongVeCK.AutoSize = true;
            lblSoLuongVeCK.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblSoLuongVeCK.Location = new System.Drawing.Point(319, 327);
            lblSoLuongVeCK.Name = "lblSoLuongVeCK";
            lblSoLuongVeCK.Size = new System.Drawing.Size(27, 28);
            lblSoLuongVeCK.TabIndex = 20;
            lblSoLuongVeCK.Text = "...";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("Segoe UI", 12F);
            label4.Location = new System.Drawing.Point(120, 123);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(165, 28);
            label4.TabIndex = 4;
            label4.Text = "Thời gian bắt đầu";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Font = new System.Drawing.Font("Segoe UI", 12F);
            label13.Location = new System.Drawing.Point(42, 327);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(243, 28);
            label13.TabIndex = 19;
            label13.Text = "Số lượng vé chuyển khoản";
            // 
            // lblThoiGianBD
            // 
            lblThoiGianBD.AutoSize = true;
            lblThoiGianBD.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblThoiGianBD.Location = new System.Drawing.Point(318, 123);
            lblThoiGianBD.Name = "lblThoiGianBD";
            lblThoiGianBD.Size = new System.Drawing.Size(27, 28);
            lblThoiGianBD.TabIndex = 5;
            lblThoiGianBD.Text = "...";
            // 
            // lblTienMat
            // 
            lblTienMat.AutoSize = true;
            lblTienMat.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblTienMat.Location = new System.Drawing.Point(509, 282);
            lblTienMat.Name = "lblTienMat";
            lblTienMat.Size = new System.Drawing.Size(27, 28);
            lblTienMat.TabIndex = 18;
            lblTienMat.Text = "...";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Segoe UI", 12F);
            label5.Location = new System.Drawing.Point(88, 157);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(197, 28);
            label5.TabIndex = 6;
            label5.Text = "Tiền mặt nhận đầu ca";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Font = new System.Drawing.Font("Segoe UI", 12F);
            label9.Location = new System.Drawing.Point(377, 282);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(87, 28);
            label9.TabIndex = 17;
            label9.Text = "Tiền mặt";
            // 
            // lblTienMatDauCa
            // 
            lblTienMatDauCa.AutoSize = true;
            lblTienMatDauCa.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblTienMatDauCa.Location = new System.Drawing.Point(318, 157);
            lblTienMatDauCa.Name = "lblTienMatDauCa";
            lblTienMatDauCa.Size = new System.Drawing.Size(27, 28);
            lblTienMatDauCa.TabIndex = 7;
            lblTienMatDauCa.Text = "...";
            // 
            // lblSoLuongVeTM
            // 
            lblSoLuongVeTM.AutoSize = true;
            lblSoLuongVeTM.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblSoLuongVeTM.Location = new System.Drawing.Point(319, 282);
            lblSoLuongVeTM.Name = "lblSoLuongVeTM";
            lblSoLuongVeTM.Size = new System.Drawing.Size(27, 28);
            lblSoLuongVeTM.TabIndex = 16;
            lblSoLuongVeTM.Text = "...";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Segoe UI", 12F);
            label3.Location = new System.Drawing.Point(70, 416);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(215, 28);
            label3.TabIndex = 8;
            label3.Text = "Tiền mặt còn lại cuối ca";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new System.Drawing.Font("Segoe UI", 12F);
            label8.Location = new System.Drawing.Point(91, 282);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(194, 28);
            label8.TabIndex = 15;
            label8.Text = "Số lượng vé tiền mặt";
            // 
            // txtTienMatCuoiCa
            // 
            txtTienMatCuoiCa.Font = new System.Drawing.Font("Segoe UI", 12F);
            txtTienMatCuoiCa.Location = new System.Drawing.Point(326, 420);
            txtTienMatCuoiCa.Name = "txtTienMatCuoiCa";
            txtTienMatCuoiCa.Size = new System.Drawing.Size(272, 34);
            txtTienMatCuoiCa.TabIndex = 2;
            txtTienMatCuoiCa.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtTienMatCuoiCa.TextChanged += new System.EventHandler(txtTienMatCuoiCa_TextChanged);
            txtTienMatCuoiCa.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtTienMatCuoiCa_KeyPress);
            // 
            // btnKetCa
            // 
            btnKetCa.Font = new System.Drawing.Font("Segoe UI", 12F);
            btnKetCa.Location = new System.Drawing.Point(467, 628);
            btnKetCa.Name = "btnKetCa";
            btnKetCa.Size = new System.Drawing.Size(135, 68);
            btnKetCa.TabIndex = 4;
            btnKetCa.Text = "Xác nhận ";
            btnKetCa.UseVisualStyleBackColor = true;
            btnKetCa.Click += new System.EventHandler(btnKetCa_Click);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Segoe UI", 12F);
            label6.Location = new System.Drawing.Point(249, 541);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(59, 28);
            label6.TabIndex = 10;
            label6.Text = "Lý do";
            // 
            // lblThoiGianKT
            // 
            lblThoiGianKT.AutoSize = true;
            lblThoiGianKT.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            lblThoiGianKT.Location = new System.Drawing.Point(326, 459);
            lblThoiGianKT.Name = "lblThoiGianKT";
            lblThoiGianKT.Size = new System.Drawing.Size(27, 28);
            lblThoiGianKT.TabIndex = 13;
            lblThoiGianKT.Text = "...";
            // 
            // txtLyDo
            // 
            txtLyDo.Font = new System.Drawing.Font("Segoe UI", 12F);
            txtLyDo.Location = new System.Drawing.Point(327, 538);
            txtLyDo.MaxLength = 255;
            txtLyDo.Multiline = true;
            txtLyDo.Name = "txtLyDo";
            txtLyDo.Size = new System.Drawing.Size(272, 78);
            txtLyDo.TabIndex = 3;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Segoe UI", 12F);
            label7.Location = new System.Drawing.Point(93, 459);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(192, 28);
            label7.TabIndex = 12;
            label7.Text = "Thời gian kết thúc ca";
            // 
            // pBodyLeft
            // 
            pBodyLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pBodyLeft.Dock = System.Windows.Forms.DockStyle.Left;
            pBodyLeft.Location = new System.Drawing.Point(0, 0);
            pBodyLeft.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pBodyLeft.Name = "pBodyLeft";
            pBodyLeft.Size = new System.Drawing.Size(263, 889);
            pBodyLeft.TabIndex = 3;
            // 
            // pnBodyRight
            // 
            pnBodyRight.AutoScroll = true;
            pnBodyRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pnBodyRight.Dock = System.Windows.Forms.DockStyle.Right;
            pnBodyRight.Location = new System.Drawing.Point(924, 0);
            pnBodyRight.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pnBodyRight.Name = "pnBodyRight";
            pnBodyRight.Size = new System.Drawing.Size(228, 889);
            pnBodyRight.TabIndex = 2;
            // 
            // frmDoKetCa
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1152, 972);
            Controls.Add(pBody);
            Controls.Add(pLuotHeader);
            Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            Name = "frmDoKetCa";
            Text = "Thực hiện đóng ca";
            Load += new System.EventHandler(frmDoKetCa_Load);
            Resize += new System.EventHandler(frmDoKetCa_Resize);
            pBody.ResumeLayout(false);
            pBodyCenter.ResumeLayout(false);
            grp.ResumeLayout(false);
            grp.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pLuotHeader;
        private System.Windows.Forms.Panel pBody;
        private System.Windows.Forms.Panel pnBodyRight;
        private System.Windows.Forms.Panel pBodyLeft;
        private System.Windows.Forms.Panel pBodyCenter;
        private System.Windows.Forms.Label lblCaBanVeSo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblQuayVe_Number;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblThoiGianBD;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblTienMatDauCa;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtTienMatCuoiCa;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtLyDo;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblThoiGianKT;
        private System.Windows.Forms.Button btnKetCa;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblSoLuongVeTM;
        private System.Windows.Forms.Label lblTienMat;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblTienCK;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lblSoLuongVeCK;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnTrangThai;
        private System.Windows.Forms.GroupBox grp;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lblSLPhoiVeDauCa;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtSLPhoiVeCuoiCa;
        private System.Windows.Forms.Label lblTienMatQR;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label lblSLVeTienMatQR;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label lblSLVeChuyenDoi;
        private System.Windows.Forms.Label label17;
    }
}
