/*
 * Edits a frame's title and URL in a modal dialog shown from the constructor, which returns only
 * after the dialog closes. The URL is split into a scheme picked in the combo box and the
 * remainder in the text box, then joined again on OK. Results leave through the static
 * FrameProperties event, raised only when something changed or the item was dropped.
 */
namespace WebPageSplitter
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class FramePropertiesForm : Form
	{
		private TextBox nameBox;
		private TextBox urlBox;
		private ComboBox urlTypeBox;
		/// <summary>
		/// The loop in InitializeFramePropertiesForm takes the first prefix that matches, so order
		/// matters. Index 1 is the default for a dropped item.
		/// </summary>
		private string[] urlTypes = { "\n",
										"http://", 
										"https://",
										"file://",
										"ftp://",
										"gopher://",
										"news://" };

		public delegate void FramePropertiesEventHandler(
			Object sender,
			FramePropertiesEventArgs e);

		public static event FramePropertiesEventHandler FrameProperties;

		private bool droppedItem = false;
		private bool urlTypeChanged = false;

		public FramePropertiesForm(Point start, string name, string url)
		{
			InitializeFramePropertiesForm(start, name, url);
		}

		public FramePropertiesForm(Point start, string name, string url, bool droppedItem)
		{
			// Must be set before initialization, which reads it to choose the default scheme.
			this.droppedItem = droppedItem;
			InitializeFramePropertiesForm(start, name, url);
		}

		private void InitializeFramePropertiesForm(Point start, string name, string url)
		{
			StartPosition = FormStartPosition.Manual;
			Location = start;
			ShowInTaskbar = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;

			Text = "Web Page Splitter: Frame Properties";

			Label nameLabel = new Label();
			Label urlLabel = new Label();

			nameLabel.Text = "Title:";
			urlLabel.Text = "URL:";

			nameBox = new System.Windows.Forms.TextBox();
			nameBox.Text = name;

			urlTypeBox = new System.Windows.Forms.ComboBox();
			urlTypeBox.Items.AddRange(urlTypes);
			if (droppedItem)
			{
				urlTypeBox.SelectedIndex = 1;
			}
			else
			{
				urlTypeBox.SelectedIndex = 0;
			}
			char[] charsToTrim = { ' ', '\t' };
			string httpUrl = url.TrimStart(charsToTrim);
			for (int i = 0; i < urlTypes.Length; i++)
			{
				if (httpUrl.ToLower().StartsWith(urlTypes[i]))
				{
					httpUrl = httpUrl.Substring(urlTypes[i].Length, httpUrl.Length - urlTypes[i].Length);
					urlTypeBox.SelectedIndex = i;
					break;
				}
			}
			// Hooked after the initial selection so that setting it does not count as a user
			// change.
			urlTypeBox.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);

			urlBox = new System.Windows.Forms.TextBox();
			urlBox.Text = httpUrl;

			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.Click += new EventHandler(OkButtonClick);

			Button cancelButton = new Button();
			cancelButton.Text = "Cancel";

			AcceptButton = okButton;
			CancelButton = cancelButton;

			int ctrlHeight = 20;
			int ctrlWidthSmall = 40;
			int lrMargin = 15;
			int vMargin = 15;

			// Three rows of 20 pixels with four 15-pixel gaps give a client height of 120.
			ClientSize = new Size(400,(3 * ctrlHeight) + (4 * vMargin));

			nameLabel.Size = new Size(ctrlWidthSmall, ctrlHeight);
			nameLabel.Location = new Point(lrMargin, ctrlHeight);
			nameBox.Size = new Size(Width - (3 * lrMargin) - nameLabel.Width, ctrlHeight);
			nameBox.Location = new Point(nameLabel.Right + lrMargin, nameLabel.Top);

			urlLabel.Size = nameLabel.Size;
			urlLabel.Location = new Point(nameLabel.Left, nameLabel.Bottom + vMargin);
			urlTypeBox.Size = new Size(75, ctrlHeight);
			urlTypeBox.Location = new Point(urlLabel.Right + lrMargin, urlLabel.Top);
			urlBox.Size = new Size(Width - (3 * lrMargin) - urlLabel.Width - urlTypeBox.Width, ctrlHeight);
			urlBox.Location = new Point(urlTypeBox.Right, urlLabel.Top);

			okButton.Size = new Size(100, ctrlHeight);
			// Centres the two 100-pixel buttons and the 15-pixel gap between them.
			okButton.Location = new Point((Width - (2 * okButton.Width) - lrMargin)/2, urlLabel.Bottom + vMargin);
			cancelButton.Size = okButton.Size; 
			cancelButton.Location = new Point(okButton.Right + lrMargin, okButton.Top);

			Controls.Add(nameLabel);
			Controls.Add(nameBox);
			Controls.Add(urlLabel);
			Controls.Add(urlTypeBox);
			Controls.Add(urlBox);
			Controls.Add(okButton);
			Controls.Add(cancelButton);

			ShowDialog();
		}

		protected void SelectedIndexChanged(object sender, System.EventArgs e)
		{
			urlTypeChanged = true;
		}

		protected void OkButtonClick(object sender, System.EventArgs e)
		{
			// Modified is only set by user edits, so the text filled in at start counts as
			// unchanged, while a dropped item raises the event even if untouched. Cancel has no
			// Click handler and never raises it.
			if (nameBox.Modified || urlBox.Modified || urlTypeChanged || droppedItem)
			{
				// The URL is rebuilt as combo text plus box text; the blank entry's "\n" is trimmed away.
				FramePropertiesEventArgs fpe = new FramePropertiesEventArgs(nameBox.Text, urlTypeBox.Text.Trim() + urlBox.Text);
				FrameProperties(this, fpe);
			}
			this.Close();
		}

		private void InitializeComponent() 
		{
			// 
			// FramePropertiesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "FramePropertiesForm";
			this.Load += new System.EventHandler(this.FramePropertiesForm_Load);
		}

		private void FramePropertiesForm_Load(object sender, System.EventArgs e)
		{

		}
	}
}
