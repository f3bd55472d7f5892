namespace SelviDex.QuayVe
{
    partial class frmChangePwd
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChangePwd));
            groupBox1 = new GroupBox();
            txtPasswordConfirm = new TextBox();
            label4 = new Label();
            btnThoat = new Button();
            btnLuu = new Button();
            txtPassword = new TextBox();
            label2 = new Label();
            txtOldPwd = new TextBox();
            label1 = new Label();
            label3 = new Label();
            lblWarning = new Label();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(txtPasswordConfirm);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(btnThoat);
            groupBox1.Controls.Add(btnLuu);
            groupBox1.Controls.Add(txtPassword);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(txtOldPwd);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(390, 196);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Thông tin đăng nhập";
            // 
            // txtPasswordConfirm
            // 
            txtPasswordConfirm.Location = new Point(146, 89);
            txtPasswordConfirm.Name = "txtPasswordConfirm";
            txtPasswordConfirm.PasswordChar = '*';
            txtPasswordConfirm.Size = new Size(237, 23);
            txtPasswordConfirm.TabIndex = 3;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(7, 93);
            label4.Name = "label4";
            label4.Size = new Size(133, 15);
            label4.TabIndex = 6;
            label4.Text = "Xác nhận mật khẩu mới";
            // 
            // btnThoat
            // 
            btnThoat.Location = new Point(247, 132);
            btnThoat.Name = "btnThoat";
            btnThoat.Size = new Size(75, 53);
            btnThoat.TabIndex = 5;
            btnThoat.Text = "Thoát";
            btnThoat.UseVisualStyleBackColor = true;
            btnThoat.Click += btnThoat_Click;
            // 
            // btnLuu
            // 
            btnLuu.Location = new Point(68, 132);
            btnLuu.Name = "btnLuu";
            btnLuu.Size = new Size(75, 53);
            btnLuu.TabIndex = 4;
            btnLuu.Text = "Lưu";
            btnLuu.UseVisualStyleBackColor = true;
            btnLuu.Click += btnLuu_Click;
            // 
            // txtPassword
            // 
            txtPassword.Location = new Point(146, 55);
            txtPassword.Name = "txtPassword";
            txtPassword.PasswordChar = '*';
            txtPassword.Size = new Size(236, 23);
            txtPassword.TabIndex = 2;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(59, 59);
            label2.Name = "label2";
            label2.Size = new Size(81, 15);
            label2.TabIndex = 2;
            label2.Text = "Mật khẩu mới";
            // 
            // txtOldPwd
            // 
            txtOldPwd.Location = new Point(146, 26);
            txtOldPwd.Name = "txtOldPwd";
            txtOldPwd.PasswordChar = '*';
            txtOldPwd.Size = new Size(238, 23);
            txtOldPwd.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(67, 30);
            label1.Name = "label1";
            label1.Size = new Size(73, 15);
            label1.TabIndex = 0;
            label1.Text = "Mật khầu cũ";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.ForeColor = Color.Red;
            label3.Location = new Point(12, 211);
            label3.Name = "label3";
            label3.Size = new Size(58, 15);
            label3.TabIndex = 1;
            label3.Text = "Cảnh báo";
            // 
            // lblWarning
            // 
            lblWarning.AutoSize = true;
            lblWarning.ForeColor = Color.Red;
            lblWarning.Location = new Point(75, 211);
            lblWarning.MaximumSize = new Size(400, 100);
            lblWarning.Name = "lblWarning";
            lblWarning.Size = new Size(16, 15);
            lblWarning.TabIndex = 2;
            lblWarning.Text = "...";
            // 
            // frmChangePwd
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(406, 265);
            Controls.Add(lblWarning);
            Controls.Add(label3);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmChangePwd";
            Text = "Đổi mật khẩu";
            FormClosed += frmChangePwd_FormClosed;
            Load += frmChangePwd_Load;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private GroupBox groupBox1;
        private TextBox txtPassword;
        private Label label2;
        private TextBox txtOldPwd;
        private Label label1;
        private Button btnThoat;
        private Button btnLuu;
        private Label lblWarning;
        private Label label3;
        private TextBox txtPasswordConfirm;
        private Label label4;
    }
}
