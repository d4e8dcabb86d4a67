using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WebPageSplitter.Tests
{
	/// <summary>
	/// The program's main window, shown, with its keys, shortcuts, menus and frame panels driven
	/// the way the form receives them.
	/// </summary>
	class Editor : WebPageSplitter
	{
		public Editor()
		{
			Show();
		}

		public Editor(string fileName) : base(fileName)
		{
			Show();
		}

		public MenuItem FrameMenu
		{
			get { return Menu.MenuItems[1]; }
		}

		// The leaf frame panels, each holding its title label.
		public Panel[] Frames
		{
			get { return Leaves(this).ToArray(); }
		}

		public string[] Selected
		{
			get { return Frames.Where(p => p.BackColor == System.Drawing.Color.DodgerBlue).Select(p => p.Controls[0].Text).ToArray(); }
		}

		public void Key(Keys keys)
		{
			KeyPressedEventHandler(this, new KeyEventArgs(keys));
		}

		public void Shortcut(Keys keys)
		{
			Message msg = Message.Create(Handle, 0x100, (IntPtr)keys, IntPtr.Zero);
			ProcessCmdKey(ref msg, keys);
		}

		public new void Click(string menu, string item)
		{
			MenuItem top = Menu.MenuItems.Cast<MenuItem>().First(m => m.Text.Replace("&", "") == menu);
			top.MenuItems.Cast<MenuItem>().First(m => m.Text.Replace("&", "") == item).PerformClick();
		}

		public void ClickFrame(string title, MouseButtons button)
		{
			Raise(Frame(title), "OnMouseDown", new MouseEventArgs(button, 1, 5, 5, 0));
		}

		public void Drop(string title, IDataObject data)
		{
			Raise(Frame(title), "OnDragDrop", new DragEventArgs(data, 0, 5, 5, DragDropEffects.Copy, DragDropEffects.Copy));
		}

		public Panel Frame(string title)
		{
			return Frames.First(p => p.Controls[0].Text == title);
		}

		// The frame panels and the properties dialog raise static events; a closed window must
		// not answer those of the next one.
		protected override void Dispose(bool disposing)
		{
			FramePanel.FramePanelClick -= FramePanelClickEventHandler;
			FramePanel.FramePanelDoubleClick -= FramePanelDoubleClickEventHandler;
			FramePanel.FramePanelSplitterMoved -= FramePanelSplitterMovedEventHandler;
			FramePanel.FramePanelDragDrop -= FramePanelDragDropEventHandler;
			FramePropertiesForm.FrameProperties -= FramePropertiesChangedEventHandler;
			base.Dispose(disposing);
		}

		static IEnumerable<Panel> Leaves(Control control)
		{
			foreach (Control child in control.Controls)
			{
				if (child is Panel && child.Controls.OfType<Label>().Any())
					yield return (Panel)child;
				foreach (Panel leaf in Leaves(child))
					yield return leaf;
			}
		}

		// A panel's mouse and drop events come from the windowing system; this raises them as it does.
		static void Raise(Control control, string method, EventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}

		/// <summary>
		/// Runs open, answering the first modal dialog it shows (the program's dialogs block
		/// until they close).
		/// </summary>
		public static void Answer(Action<Form> answer, Action open)
		{
			using (Timer timer = new Timer())
			{
				timer.Interval = 100;
				timer.Tick += (sender, e) =>
				{
					Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
					if (dialog != null)
					{
						timer.Stop();
						answer(dialog);
					}
				};
				timer.Start();
				open();
			}
		}

		public static Action<Form> Reply(DialogResult result)
		{
			return box => box.DialogResult = result;
		}

		// Types a path into a file dialog's name box and presses Save or Open.
		public static Action<Form> FileName(string path)
		{
			return dialog =>
			{
				dialog.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => c.Top).First().Text = path;
				dialog.Controls.OfType<Button>().OrderBy(b => b.Top).First().PerformClick();
			};
		}

		// Fills in the Frame Properties dialog and presses its accept button.
		public static Action<Form> Properties(string title, int urlType, string url)
		{
			return dialog =>
			{
				TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
				boxes[0].Text = title;
				boxes[1].Text = url;
				dialog.Controls.OfType<ComboBox>().Single().SelectedIndex = urlType;
				dialog.AcceptButton.PerformClick();
			};
		}
	}
}
