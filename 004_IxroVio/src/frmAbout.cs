using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace IxroVio
{
	public class frmAbout : Form
	{

		private IContainer components;

		private PictureBox pictureBox1;

		private GroupBox groupBox1;

		private Label lblProduction;

		private Label lblVersion;

		private Label lblCopyright;

		public frmAbout()
		{
			InitializeComponent();
			// Set after InitializeComponent, so it overrides the FixedSingle border set there.
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.lblProduction.Text = "Tên: Phần mềm bán vé tại ga";
			// With no version present, `?.` leaves only the label text.
			this.lblVersion.Text = "Phiên bản: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version?.ToString();
			this.lblCopyright.Text = "Copyright © all rights reserved";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxroVio.frmAbout));
			pictureBox1 = new System.Windows.Forms.PictureBox();
			groupBox1 = new System.Windows.Forms.GroupBox();
			lblVersion = new System.Windows.Forms.Label();
			lblProduction = new System.Windows.Forms.Label();
			lblCopyright = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
			groupBox1.SuspendLayout();
			SuspendLayout();
			// 
			// pictureBox1
			// 
			pictureBox1.Image = (System.Drawing.Image)resources.GetObject("pictureBox1.Image");
			pictureBox1.Location = new System.Drawing.Point(2, 1);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new System.Drawing.Size(61, 50);
			pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pictureBox1.TabIndex = 0;
			pictureBox1.TabStop = false;
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(lblVersion);
			groupBox1.Controls.Add(lblProduction);
			groupBox1.Location = new System.Drawing.Point(74, 4);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(267, 68);
			groupBox1.TabIndex = 1;
			groupBox1.TabStop = false;
			groupBox1.Text = "Thông tin phần mềm";
			// 
			// lblVersion
			// 
			lblVersion.AutoSize = true;
			lblVersion.Location = new System.Drawing.Point(10, 39);
			lblVersion.Name = "lblVersion";
			lblVersion.Size = new System.Drawing.Size(63, 15);
			lblVersion.TabIndex = 1;
			lblVersion.Text = "Phiên bản:";
			// 
			// lblProduction
			// 
			lblProduction.AutoSize = true;
			lblProduction.Location = new System.Drawing.Point(10, 20);
			lblProduction.Name = "lblProduction";
			lblProduction.Size = new System.Drawing.Size(28, 15);
			lblProduction.TabIndex = 0;
			lblProduction.Text = "Tên:";
			// 
			// lblCopyright
			// 
			lblCopyright.AutoSize = true;
			lblCopyright.Location = new System.Drawing.Point(74, 78);
			lblCopyright.Name = "lblCopyright";
			lblCopyright.Size = new System.Drawing.Size(60, 15);
			lblCopyright.TabIndex = 2;
			lblCopyright.Text = "Copyright";
			// 
			// frmAbout
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			AutoSize = true;
			ClientSize = new System.Drawing.Size(353, 102);
			Controls.Add(lblCopyright);
			Controls.Add(groupBox1);
			Controls.Add(pictureBox1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmAbout";
			Text = "Thông tin phần mềm";
			((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();

		}

	}
}
