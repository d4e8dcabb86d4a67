using System;
using System.Drawing;
using System.Windows.Forms;

namespace WebPageSplitter
{
    /// <summary>
    /// Summary description for AboutForm.
    /// </summary>
    public class AboutForm : System.Windows.Forms.Form
    {
		public AboutForm()
		{
			InitializeAboutForm();
		}

		private void InitializeAboutForm()
		{
			ClientSize = new System.Drawing.Size(245, 220);
			StartPosition = FormStartPosition.CenterScreen;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			this.Text = "Web Page Splitter";

			Label l1 = new Label();
			l1.Font = new Font("Arial", 15.75F, FontStyle.Bold, GraphicsUnit.Point, (byte)(0));
			l1.Location = new System.Drawing.Point(16, 24);
			l1.Size = new System.Drawing.Size(208, 32);
			l1.Text = "Web Page Splitter";
			
			Label l2 = new Label();
			l2.Location = new System.Drawing.Point(20, 64);
			l2.Size = new System.Drawing.Size(100, 23);
			l2.Text = "Version 1.0";

			Label l3 = new Label();
			l3.Location = new System.Drawing.Point(20, 96);
			l3.Size = new System.Drawing.Size(160, 23);
			l3.Text = "Copyright © 2005 Jane Doe";
			
			Label l4 = new Label();
			l4.Location = new System.Drawing.Point(20, 128);
			l4.Size = new System.Drawing.Size(236, 33);
			l4.Text = "For questions, comments and suggestions, please email: jane.doe@mail.example";
			
			Button b = new Button();
			b.DialogResult = DialogResult.OK;
			b.Location = new System.Drawing.Point(80, 176);
			b.Text = "OK";

			Controls.Add(l1);
			Controls.Add(l2);
			Controls.Add(l3);
			Controls.Add(l4);
			Controls.Add(b);

			ShowDialog();
		}
    }
}
