namespace IxroVio
{
    partial class ucPanelRight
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
            grpProductPrice = new System.Windows.Forms.Panel();
            grpBangGia = new System.Windows.Forms.GroupBox();
            rdBangGiaTienMat = new System.Windows.Forms.RadioButton();
            rdBangGiaCK = new System.Windows.Forms.RadioButton();
            grpSoBanIn = new System.Windows.Forms.GroupBox();
            grpBangGia.SuspendLayout();
            SuspendLayout();
            // 
            // grpProductPrice
            // 
            grpProductPrice.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpProductPrice.Font = new System.Drawing.Font("Segoe UI", 11F);
            grpProductPrice.Location = new System.Drawing.Point(3, 4);
            grpProductPrice.Name = "grpProductPrice";
            grpProductPrice.Size = new System.Drawing.Size(194, 330);
            grpProductPrice.TabIndex = 0;
            // 
            // grpBangGia
            // 
            grpBangGia.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpBangGia.Controls.Add(rdBangGiaTienMat);
            grpBangGia.Controls.Add(rdBangGiaCK);
            grpBangGia.Font = new System.Drawing.Font("Segoe UI", 11F);
            grpBangGia.Location = new System.Drawing.Point(3, 340);
            grpBangGia.Name = "grpBangGia";
            grpBangGia.Size = new System.Drawing.Size(194, 100);
            grpBangGia.TabIndex = 1;
            grpBangGia.TabStop = false;
            grpBangGia.Text = "Bảng giá";
            // 
            // rdBangGiaTienMat
            // 
            rdBangGiaTienMat.AutoSize = true;
            rdBangGiaTienMat.Checked = true;
            rdBangGiaTienMat.Location = new System.Drawing.Point(10, 30);
            rdBangGiaTienMat.Name = "rdBangGiaTienMat";
            rdBangGiaTienMat.Size = new System.Drawing.Size(100, 29);
            rdBangGiaTienMat.TabIndex = 0;
            rdBangGiaTienMat.TabStop = true;
            rdBangGiaTienMat.Text = "Tiền mặt";
            rdBangGiaTienMat.UseVisualStyleBackColor = true;
            // 
            // rdBangGiaCK
            // 
            rdBangGiaCK.AutoSize = true;
            rdBangGiaCK.Location = new System.Drawing.Point(10, 62);
            rdBangGiaCK.Name = "rdBangGiaCK";
            rdBangGiaCK.Size = new System.Drawing.Size(140, 29);
            rdBangGiaCK.TabIndex = 1;
            rdBangGiaCK.Text = "Chuyển khoản";
            rdBangGiaCK.UseVisualStyleBackColor = true;
            // 
            // grpSoBanIn
            // 
            grpSoBanIn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpSoBanIn.Font = new System.Drawing.Font("Segoe UI", 11F);
            grpSoBanIn.Location = new System.Drawing.Point(3, 446);
            grpSoBanIn.Name = "grpSoBanIn";
            grpSoBanIn.Size = new System.Drawing.Size(194, 100);
            grpSoBanIn.TabIndex = 2;
            grpSoBanIn.TabStop = false;
            grpSoBanIn.Text = "Số bản in";
            // 
            // ucPanelRight
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(grpProductPrice);
            Controls.Add(grpBangGia);
            Controls.Add(grpSoBanIn);
            Name = "ucPanelRight";
            Size = new System.Drawing.Size(200, 550);
            grpBangGia.ResumeLayout(false);
            grpBangGia.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
        public System.Windows.Forms.Panel grpProductPrice;
        public System.Windows.Forms.GroupBox grpBangGia;
        public System.Windows.Forms.RadioButton rdBangGiaTienMat;
        public System.Windows.Forms.RadioButton rdBangGiaCK;
        public System.Windows.Forms.GroupBox grpSoBanIn;
    }
}
