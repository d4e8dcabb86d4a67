/*
 * Tests drive the main window through the Editor helper. Each test writes layout files into its
 * own temporary folder, opens them in an editor, clicks menus, presses keys or answers dialogs,
 * and then checks the window or the text written back to disk. A layout lists frames depth first,
 * five lines each: title, URL, width percent, height percent and split direction, with a split's
 * two children following it. Because the program's dialogs block, the call that opens one has to
 * run inside Answer, whose timer answers the dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static WebPageSplitter.Tests.Editor;

// The windows share the static frame events and one message queue.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebPageSplitter.Tests
{
	public class WebPageSplitterTests : IDisposable
	{
		/// <summary>
		/// One unsplit frame covering 100% by 100%, the layout most single-frame tests start from.
		/// </summary>
		const string OneFrame = "Untitled\nhttp://\n100\n100\nNone\n";
		// Rows of 30% (A) and 70% (B); B is split into columns of 25% (C) and 75% (D).
		const string Nested = "Root\nhttp://\n100\n100\nHorizontal\nA\na.html\n100\n30\nNone\n" +
			"B\nhttp://b\n100\n70\nVertical\nC\nc.html\n25\n100\nNone\nD\nd.html\n75\n100\nNone\n";
		const string NestedHtml = "<FRAMESET>\n<FRAMESET ROWS=\"30%,70%\">\n<FRAME SRC=\"a.html\">\n" +
			"<FRAMESET COLS=\"25%,75%\">\n<FRAME SRC=\"c.html\">\n<FRAME SRC=\"d.html\">\n</FRAMESET>\n</FRAMESET>\n</FRAMESET>\n";

		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets its own random folder and
		/// no two tests share files.
		/// </summary>
		readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		public void Dispose()
		{
			// The recursive delete also removes saved files and the "other" subfolder.
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Every call in a test writes to the same page.wpsp, so a later call overwrites the
		/// earlier layout.
		/// </summary>
		string Layout(string content)
		{
			string path = Path.Combine(dir, "page.wpsp");
			File.WriteAllText(path, content);
			return path;
		}

		[Fact]
		public void StartsEmptyOrWithTheLayoutGivenOrWarnsOfABadOne()
		{
			using (Editor empty = new Editor())
			{
				Assert.Equal("Web Page Splitter", empty.Text);
				Assert.Equal(new Size(300, 100), empty.Size);
				Assert.Empty(empty.Frames);
			}
			using (Editor opened = new Editor(Layout(Nested)))
			{
				Assert.Equal("Web Page Splitter: page.wpsp", opened.Text);
				Assert.Equal(new[] { "A", "C", "D" }, opened.Frames.Select(p => p.Controls[0].Text).OrderBy(t => t));
			}
			string caption = null;
			Editor bad = null;
			// The bad layout stops two lines into a frame's five. The warning shows during
			// construction, so the editor is built inside Answer and only wrapped in using
			// afterwards.
			Answer(box => { caption = box.Text; box.DialogResult = DialogResult.OK; }, () => bad = new Editor(Layout("Untitled\nhttp://\n")));
			using (bad)
			{
				Assert.Equal("Warning", caption);
				Assert.Equal("Web Page Splitter", bad.Text);
				Assert.Empty(bad.Frames);
			}
		}

		/// <summary>
		/// A new page has no file name yet, so Save has to open the file dialog before it can
		/// write.
		/// </summary>
		[Fact]
		public void NewPageHasOneUntitledFrameAndItsFirstSaveGoesThroughSaveAs()
		{
			string path = Path.Combine(dir, "new.wpsp");
			using (Editor editor = new Editor())
			{
				editor.Click("File", "New");
				Assert.Equal(600, editor.Width);
				Assert.Equal(FormBorderStyle.Sizable, editor.FormBorderStyle);
				Assert.Equal("Untitled", editor.Frames.Single().Controls[0].Text);
				Answer(FileName(path), () => editor.Click("File", "Save"));
				Assert.Equal("Web Page Splitter: new.wpsp", editor.Text);
			}
			// The expected text is OneFrame followed by the blank line that every save ends with.
			Assert.Equal(OneFrame + "\n", File.ReadAllText(path));
		}

		[Fact]
		public void OpenReadsTheChosenLayout()
		{
			string path = Layout(Nested);
			using (Editor editor = new Editor())
			{
				Answer(FileName(path), () => editor.Click("File", "Open"));
				Assert.Equal("Web Page Splitter: page.wpsp", editor.Text);
				Assert.Equal(3, editor.Frames.Length);
			}
		}

		[Fact]
		public void SaveWritesTheOpenedFileWhateverTheWorkingDirectory()
		{
			string path = Layout(OneFrame);
			string workingDirectory = Environment.CurrentDirectory;
			string other = Directory.CreateDirectory(Path.Combine(dir, "other")).FullName;
			// Any save that used a relative name would land in this empty folder, which the last
			// assertion checks.
			Environment.CurrentDirectory = other;
			try
			{
				using (Editor editor = new Editor(path))
				{
					// Tab selects the only frame, which the Frame menu's split needs.
					editor.Key(Keys.Tab);
					editor.Click("Frame", "Split Horizontally");
					editor.Click("File", "Save");
				}
			}
			finally
			{
				Environment.CurrentDirectory = workingDirectory;
			}
			Assert.Contains("Horizontal", File.ReadAllText(path));
			Assert.Empty(Directory.GetFiles(other));
		}

		[Fact]
		public void ClosingAModifiedPageAsksFirstAndCancelKeepsIt()
		{
			string path = Layout(OneFrame);
			using (Editor editor = new Editor(path))
			{
				editor.Key(Keys.Tab);
				editor.Click("Frame", "Split Vertically");
				// Each of the three ways of closing asks first, and Cancel on each leaves both
				// frames and the window in place. Yes then saves before closing, as the file's
				// contents show.
				Answer(Reply(DialogResult.Cancel), () => editor.Click("File", "Close"));
				Answer(Reply(DialogResult.Cancel), () => editor.Click("File", "Exit"));
				Answer(Reply(DialogResult.Cancel), editor.Close);
				Assert.Equal(2, editor.Frames.Length);
				Assert.False(editor.IsDisposed);
				Answer(Reply(DialogResult.Yes), editor.Close);
				Assert.True(editor.IsDisposed);
			}
			Assert.Contains("Vertical", File.ReadAllText(path));
		}

		[Fact]
		public void SaveAsHtmlWritesNestedFramesets()
		{
			string html = Path.Combine(dir, "page.html");
			using (Editor editor = new Editor(Layout(Nested)))
			{
				Answer(FileName(html), () => editor.Click("File", "Save as HTML"));
			}
			Assert.Equal(NestedHtml, File.ReadAllText(html));
		}

		[Fact]
		public void PreviewWritesTheHtmlToTemp()
		{
			string temp = Environment.GetEnvironmentVariable("TEMP");
			// Preview writes into the folder named by TEMP, so TEMP points at the test folder
			// until the finally block restores it.
			Environment.SetEnvironmentVariable("TEMP", dir);
			try
			{
				using (Editor editor = new Editor(Layout(Nested)))
				{
					// Mono 6.8 cannot hand the written file to a browser: Process.Start throws there.
					Record.Exception(() => editor.Click("File", "Preview in Browser"));
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("TEMP", temp);
			}
			Assert.Equal(NestedHtml, File.ReadAllText(Path.Combine(dir, "Web Page Splitter.htm")));
		}

		/// <summary>
		/// Tab selects the one frame, and the split gives two rows of 50. The second Tab moves the
		/// selection to the second row, which the saved text shows split into two columns of 50.
		/// </summary>
		[Fact]
		public void SplitsHalveTheSelectedFrame()
		{
			string path = Layout(OneFrame);
			using (Editor editor = new Editor(path))
			{
				editor.Key(Keys.Tab);
				editor.Click("Frame", "Split Horizontally");
				editor.Key(Keys.Tab);
				editor.Click("Frame", "Split Vertically");
				editor.Click("File", "Save");
			}
			Assert.Equal("Untitled\nhttp://\n100\n100\nHorizontal\nUntitled\nhttp://\n100\n50\nNone\n" +
				"Untitled\nhttp://\n100\n50\nVertical\nUntitled\nhttp://\n50\n100\nNone\nUntitled\nhttp://\n50\n100\nNone\n\n",
				File.ReadAllText(path));
		}

		[Fact]
		public void DeleteMovesTheSiblingUpAndDeletingTheOnlyFrameClosesThePage()
		{
			string path = Layout(Nested);
			using (Editor editor = new Editor(path))
			{
				// Deleting A puts B in the root's place, and deleting C then leaves D alone at 100
				// by 100.
				editor.ClickFrame("A", MouseButtons.Left);
				editor.Click("Frame", "Delete");
				editor.ClickFrame("C", MouseButtons.Left);
				editor.Click("Frame", "Delete");
				editor.Click("File", "Save");
				Assert.Equal("D\nd.html\n100\n100\nNone\n\n", File.ReadAllText(path));
				editor.ClickFrame("D", MouseButtons.Left);
				editor.Click("Frame", "Delete");
				Assert.Equal("Web Page Splitter", editor.Text);
				Assert.Empty(editor.Frames);
			}
		}

		[Fact]
		public void PropertiesSetTitleAndUrlAndLeaveNoFrameSelected()
		{
			string path = Layout(OneFrame);
			using (Editor editor = new Editor(path))
			{
				editor.ClickFrame("Untitled", MouseButtons.Left);
				Answer(Properties("Home", 2, "example.com"), () => editor.Key(Keys.Enter));
				Assert.False(editor.FrameMenu.Enabled);
				Assert.Null(editor.ContextMenu);
				editor.Shortcut(Keys.Control | Keys.D);
				editor.Click("File", "Save");
				Assert.Equal("Home\nhttps://example.com\n100\n100\nNone\n\n", File.ReadAllText(path));
				// Once selected again, Ctrl+D deletes the only frame, and the page closes.
				editor.ClickFrame("Home", MouseButtons.Left);
				editor.Shortcut(Keys.Control | Keys.D);
				Assert.Equal("Web Page Splitter", editor.Text);
			}
		}

		[Fact]
		public void PropertiesUrlCarriesNoTextForTheBlankEntry()
		{
			string url = null;
			// The event is static, so the listener is removed in finally; otherwise it would keep
			// hearing later dialogs.
			FramePropertiesForm.FramePropertiesEventHandler listener = (sender, e) => url = e.Url;
			FramePropertiesForm.FrameProperties += listener;
			try
			{
				Answer(Properties("Plain", 0, "www.test.com"), () => new FramePropertiesForm(Point.Empty, "Plain", "http://www.test.com"));
				Assert.Equal("www.test.com", url);
				Answer(Properties("Plain", 1, "example.com"), () => new FramePropertiesForm(Point.Empty, "Plain", "example.com"));
				Assert.Equal("http://example.com", url);
			}
			finally
			{
				FramePropertiesForm.FrameProperties -= listener;
			}
		}

		[Fact]
		public void FramesAreSelectedByClickOrTabAndUnselectedByEscape()
		{
			using (Editor editor = new Editor(Layout(Nested)))
			{
				// A right click selects the frame and gives the window a context menu with every
				// item enabled.
				editor.ClickFrame("A", MouseButtons.Right);
				Assert.Equal(new[] { "A" }, editor.Selected);
				Assert.True(editor.ContextMenu.MenuItems.Cast<MenuItem>().All(m => m.Enabled));
				// Tab goes by panel number (D, C, A here) and wraps both ways.
				editor.Key(Keys.Tab);
				Assert.Equal(new[] { "D" }, editor.Selected);
				editor.Key(Keys.Shift | Keys.Tab);
				Assert.Equal(new[] { "A" }, editor.Selected);
				editor.Key(Keys.Escape);
				Assert.Empty(editor.Selected);
				Assert.Null(editor.ContextMenu);
				Assert.False(editor.FrameMenu.Enabled);
			}
		}

		[Fact]
		public void FrameShortcutsActOnlyOnASelectedFrame()
		{
			using (Editor editor = new Editor(Layout(OneFrame)))
			{
				// With no frame selected, none of these shortcuts changes the title or the number
				// of frames.
				foreach (Keys key in new[] { Keys.D, Keys.H, Keys.V, Keys.P })
					editor.Shortcut(Keys.Control | key);
				Assert.Equal("Web Page Splitter: page.wpsp", editor.Text);
				Assert.Single(editor.Frames);
				editor.ClickFrame("Untitled", MouseButtons.Left);
				editor.Shortcut(Keys.Control | Keys.H);
				Assert.Equal(2, editor.Frames.Length);
			}
		}

		[Fact]
		public void DraggingASplitterScalesThePercentagesWithin5And95()
		{
			string path = Layout(Nested);
			using (Editor editor = new Editor(path))
			{
				// The rows' heights, A's and B's, as File > Save writes them.
				Func<float[]> rows = () =>
				{
					editor.Click("File", "Save");
					string[] lines = File.ReadAllLines(path);
					return new[] { float.Parse(lines[8]), float.Parse(lines[13]) };
				};
				System.Windows.Forms.Splitter bar = editor.Controls[0].Controls.OfType<System.Windows.Forms.Splitter>().Single();
				// Doubling the splitter position from 30% should give about 60%. The range allows
				// for pixel rounding, and the two rows still add up to 100.
				bar.SplitPosition *= 2;
				float[] doubled = rows();
				Assert.InRange(doubled[0], 59.5F, 60.5F);
				Assert.Equal(100F, doubled[0] + doubled[1]);
				bar = editor.Controls[0].Controls.OfType<System.Windows.Forms.Splitter>().Single();
				// Moving the bar to 1 pixel is held at the 5% floor, which leaves 95% for B.
				bar.SplitPosition = 1;
				Assert.Equal(new[] { 5F, 95F }, rows());
			}
		}

		[Fact]
		public void DroppingTextOpensPropertiesFilledWithIt()
		{
			string path = Layout(OneFrame);
			using (Editor editor = new Editor(path))
			{
				Answer(dialog => dialog.AcceptButton.PerformClick(),
					() => editor.Drop("Untitled", new DataObject(DataFormats.Text, "http://dropped.example/")));
				editor.Click("File", "Save");
			}
			// The dropped text becomes both the title and the URL once the dialog is accepted
			// unchanged.
			Assert.Equal("http://dropped.example/\nhttp://dropped.example/\n100\n100\nNone\n\n", File.ReadAllText(path));
		}

		[Fact]
		public void ResizingLaysTheFramesOutAgain()
		{
			using (Editor editor = new Editor(Layout(Nested)))
			{
				editor.ClientSize = new Size(400, 300);
				// Worked example: A's share of 300 is 30%, or 90 pixels, and 90 minus 4 gives 86
				// pixels high across the full 400 width.
				Assert.Equal(new Size(400, 300 * 30 / 100 - 4), editor.Frame("A").Size);
			}
		}

		[Fact]
		public void HelpFileShipsBesideTheProgramAndAboutShowsItsBox()
		{
			// CodeBase is a URI, so its local path is needed to find the program's folder. The
			// help file must begin with the %PDF signature.
			string program = Path.GetDirectoryName(new Uri(typeof(WebPageSplitter).Assembly.CodeBase).LocalPath);
			Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(program, "Web Page Splitter Help.pdf")));
			using (Editor editor = new Editor())
			{
				string title = null;
				Answer(about => { title = about.Text; about.DialogResult = DialogResult.OK; }, () => editor.Click("Help", "About"));
				Assert.Equal("Web Page Splitter", title);
				// Mono 6.8 cannot hand a document to a viewer, so there the menu ends in its warning.
				Answer(Reply(DialogResult.OK), () => editor.Click("Help", "Web Page Splitter Help"));
			}
		}

		[Fact]
		public void OpeningAMissingOrCutShortLayoutAndSavingIntoAMissingFolderFail()
		{
			// The OpenPage and SavePage calls return -1 on failure: a missing file, a layout that
			// stops after the root's split and one child line, and a target folder that does not
			// exist.
			Assert.Equal(-1, FileHandling.OpenPage(Path.Combine(dir, "missing.wpsp"), new Page()));
			Assert.Equal(-1, FileHandling.OpenPage(Layout("Root\nhttp://\n100\n100\nHorizontal\nA\n"), new Page()));
			Assert.Equal(-1, FileHandling.SavePage(new Page(), Path.Combine(dir, "missing", "page.wpsp")));
		}

		[Fact]
		public void DroppedShortcutsAndFilesAreReadAsUrls()
		{
			string shortcut = Path.Combine(dir, "site.url");
			File.WriteAllText(shortcut, "[InternetShortcut]\n  URL = http://shortcut.example/\nIconIndex=0\n");
			Assert.Equal("http://shortcut.example/", FileHandling.ReadDroppedItem(new DataObject(DataFormats.FileDrop, new[] { shortcut })));
			string plain = Layout(OneFrame);
			Assert.Equal("file://" + plain, FileHandling.ReadDroppedItem(new DataObject(DataFormats.FileDrop, new[] { plain })));
		}
	}
}
