/*
 * Builds a fixed-size, non-resizable about dialog in code, with four labels and an OK button, and
 * shows it modally during construction. Because InitializeAboutForm ends by calling ShowDialog,
 * creating an AboutForm blocks until the user closes the dialog, and the caller gets the object
 * back only afterwards.
 */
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

			Label titleLabel = new Label();
			titleLabel.Font = new Font("Arial", 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
			titleLabel.Location = new System.Drawing.Point(16, 24);
			titleLabel.Size = new System.Drawing.Size(208, 32);
			titleLabel.Text = "Web Page Splitter";
			
			Label versionLabel = new Label();
			versionLabel.Location = new System.Drawing.Point(20, 64);
			versionLabel.Size = new System.Drawing.Size(100, 23);
			versionLabel.Text = "Version 1.0";

			Label copyrightLabel = new Label();
			copyrightLabel.Location = new System.Drawing.Point(20, 96);
			copyrightLabel.Size = new System.Drawing.Size(160, 23);
			copyrightLabel.Text = "Copyright © 2005 Jane Doe";
			
			Label contactLabel = new Label();
			contactLabel.Location = new System.Drawing.Point(20, 128);
			contactLabel.Size = new System.Drawing.Size(236, 33);
			contactLabel.Text = "For questions, comments and suggestions, please email: jane.doe@mail.example";
			
			Button okButton = new Button();
			// Setting DialogResult on the button lets a click close the modal dialog without any
			// click handler.
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new System.Drawing.Point(80, 176);
			okButton.Text = "OK";

			Controls.Add(titleLabel);
			Controls.Add(versionLabel);
			Controls.Add(copyrightLabel);
			Controls.Add(contactLabel);
			Controls.Add(okButton);

			// Must stay last: ShowDialog blocks, so any control added after this call would not
			// appear in the dialog the user sees.
			ShowDialog();
		}
    }
}
