using System.Drawing;
using System.Windows.Forms;

namespace IxroVio
{
    partial class ucPrintCCCD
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
            lblQRContent = new Label();
            txtQRContent = new TextBox();
            picQRCode = new PictureBox();
            txtContent = new TextBox();
            btnPrintCCCD = new Button();
            btnNhapLai = new Button();
            ((System.ComponentModel.ISupportInitialize)picQRCode).BeginInit();
            SuspendLayout();
            // 
            // lblQRContent
            // 
            lblQRContent.AutoSize = true;
            lblQRContent.Location = new Point(20, 20);
            lblQRContent.Name = "lblQRContent";
            lblQRContent.Size = new Size(180, 15);
            lblQRContent.TabIndex = 0;
            lblQRContent.Text = "Quét CCCD (dữ liệu đầu đọc):";
            // 
            // txtQRContent
            // 
            txtQRContent.Location = new Point(20, 40);
            txtQRContent.Name = "txtQRContent";
            txtQRContent.Size = new Size(740, 23);
            txtQRContent.TabIndex = 1;
            // 
            // picQRCode
            // 
            picQRCode.BorderStyle = BorderStyle.FixedSingle;
            picQRCode.Location = new Point(20, 80);
            picQRCode.Name = "picQRCode";
            picQRCode.Size = new Size(250, 250);
            picQRCode.SizeMode = PictureBoxSizeMode.Zoom;
            picQRCode.TabIndex = 2;
            picQRCode.TabStop = false;
            // 
            // txtContent
            // 
            txtContent.Location = new Point(290, 80);
            txtContent.Name = "txtContent";
            txtContent.ReadOnly = true;
            txtContent.Size = new Size(470, 23);
            txtContent.TabIndex = 3;
            // 
            // btnPrintCCCD
            // 
            btnPrintCCCD.Location = new Point(290, 270);
            btnPrintCCCD.Name = "btnPrintCCCD";
            btnPrintCCCD.Size = new Size(140, 60);
            btnPrintCCCD.TabIndex = 4;
            btnPrintCCCD.Text = "In CCCD";
            btnPrintCCCD.UseVisualStyleBackColor = true;
            // 
            // btnNhapLai
            // 
            btnNhapLai.Location = new Point(450, 270);
            btnNhapLai.Name = "btnNhapLai";
            btnNhapLai.Size = new Size(140, 60);
            btnNhapLai.TabIndex = 5;
            btnNhapLai.Text = "Nhập lại";
            btnNhapLai.UseVisualStyleBackColor = true;
            // 
            // ucPrintCCCD
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(btnNhapLai);
            Controls.Add(btnPrintCCCD);
            Controls.Add(txtContent);
            Controls.Add(picQRCode);
            Controls.Add(txtQRContent);
            Controls.Add(lblQRContent);
            Name = "ucPrintCCCD";
            Size = new Size(800, 450);
            ((System.ComponentModel.ISupportInitialize)picQRCode).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label lblQRContent;
        public TextBox txtQRContent;
        public PictureBox picQRCode;
        public TextBox txtContent;
        public Button btnPrintCCCD;
        public Button btnNhapLai;
    }
}
