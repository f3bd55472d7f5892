using System.Drawing;
using System.Windows.Forms;

namespace IxroVio
{
    partial class ucTouchDateTimePicker
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TextBox txtDate;
        private Button btnShowCalendar;
        private Form popupForm;
        private TouchCalendar calendar;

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
            SuspendLayout();
            // 
            // ucTouchDateTimePicker
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BorderStyle = BorderStyle.FixedSingle;
            Margin = new Padding(3, 4, 3, 4);
            Name = "ucTouchDateTimePicker";
            Size = new Size(435, 163);
            ResumeLayout(false);
        }

        #endregion
    }
}
