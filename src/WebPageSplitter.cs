/*
 * Main window of an editor that lays out a page as a tree of frames, each split in two, and shows
 * that tree as nested FramePanel controls. Menus, keys, clicks, double-clicks, splitter drags and
 * drag-drop all feed private routines that change the frame tree and then call PageModified and
 * LoadPage; LoadPage throws away the panel tree and rebuilds it from page.RootFrame. File routines
 * go through FileHandling, whose int results are negative on failure. The fields pageModified,
 * pageSavedOnce and pageFileName record the save state. Every path that drops the current page
 * (new, open, close, exit, window closing) first passes the same Yes/No/Cancel save prompt.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WebPageSplitter
{
    public class WebPageSplitter : System.Windows.Forms.Form
    {
        /// <summary>
        /// Title-bar prefix and message-box caption; PROGRAM_EXTENSION supplies the default
        /// extension and filter for the open and save dialogs.
        /// </summary>
        public const string PROGRAM_NAME = "Web Page Splitter";
        public const string PROGRAM_EXTENSION = "wpsp";

        // Data
        Page page;

        /// <summary>
        /// Root panel of the current page, or null while no page is open. LoadPage replaces it
        /// after every edit, so other panel references can go stale after a rebuild.
        /// </summary>
        FramePanel mainPanel;
        /// <summary>
        /// Null when nothing is selected. The split, delete and properties routines use it without
        /// a null check, so they depend on the Frame menu being disabled whenever it is null.
        /// </summary>
        FramePanel selectedFramePanel;

        // Frame Context Menu
        ContextMenu frameContextMenu;

        // Menus
        MenuItem fileSaveMenu;
        /// <summary>
        /// Menu items kept as fields so EnablePageGUI, DisablePageGUI, PageModified and PageSaved
        /// can switch them on and off.
        /// </summary>
        MenuItem fileSaveAsMenu;
        MenuItem fileSaveAsHtmlMenu;
        MenuItem filePreviewInBrowserMenu;
        MenuItem fileCloseMenu;
        MenuItem frameMenu;

        // File Dialog Boolean Clicks
        bool saveClicked = false;
        /// <summary>
        /// The FileOk handlers set these flags, and each is cleared just before ShowDialog, so
        /// after the modal dialog returns they show whether a file was confirmed. saveClicked is
        /// shared by Save As and Save as HTML.
        /// </summary>
        bool openClicked = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set by any edit and cleared by PageSaved or DeletePage. While true, close, open and new
        /// ask whether to save first.
        /// </summary>
        private bool pageModified = false;
        /// <summary>
        /// When false, SavePage goes through the Save As dialog instead of writing to pageFileName;
        /// DeletePage resets it for each new page.
        /// </summary>
        private bool pageSavedOnce = false;
        /// <summary>
        /// Full path of the last successful open or save. Only read by SavePage, and only after
        /// pageSavedOnce has been set.
        /// </summary>
        private string pageFileName;

        /// <summary>
        /// Starts with no page: InitializeComponent leaves the window small and fixed-size with the
        /// page menus disabled.
        /// </summary>
        public WebPageSplitter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the file given on the command line. If it cannot be read, a warning is shown and
        /// the window stays in the same empty state as the parameterless constructor.
        /// </summary>
        public WebPageSplitter(string fileName)
        {
            InitializeComponent();

            Page openedPage = new Page();
            // The file is read into a fresh Page, so a failed read never touches the page field; a
            // result of zero or more means success.
            if(FileHandling.OpenPage(fileName, openedPage) >= 0)
            {
                page = openedPage;
                page.Name = new System.IO.FileInfo(fileName).Name;
                pageFileName = new System.IO.FileInfo(fileName).FullName;
                this.Text = PROGRAM_NAME + ": " + page.Name;
                LoadPage();
                EnablePageGUI();
                // Marks the loaded page as saved, so Save writes back to the same path without a
                // dialog until the next edit.
                PageSaved();
            }
            else
            {
                MessageBox.Show("Problem Opening File.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the menus, wires the handlers and finishes in the no-page state. The panel and
        /// properties-form handlers are attached to static events on FramePanel and
        /// FramePropertiesForm, so every panel and every properties form reports here, with the
        /// panel as sender. DisablePageGUI runs after the menu fields are created because it sets
        /// their Enabled flags.
        /// </summary>
        private void InitializeComponent()
        {
            //
            // WebPageSplitter
            //
            components = new System.ComponentModel.Container();
            this.Text = PROGRAM_NAME;

            // ***********
            // Main Menu
            // ***********

            // *** Top Menu ***
            MainMenu mainMenu = new MainMenu();

            // *** Context Menu ***
            frameContextMenu = new ContextMenu();

            // *** File Menu ***
            MenuItem fileMenu = mainMenu.MenuItems.Add("&File");

            // New
            fileMenu.MenuItems.Add(new MenuItem("&New", new EventHandler(FileNewFromMenu), Shortcut.CtrlN));

            // Open
            fileMenu.MenuItems.Add(new MenuItem("&Open", new EventHandler(FileOpenFromMenu), Shortcut.CtrlO));

            // Save
            fileSaveMenu = new MenuItem("&Save", new EventHandler(FileSaveFromMenu), Shortcut.CtrlS);
            fileMenu.MenuItems.Add(fileSaveMenu);

            // Save As
            fileSaveAsMenu = new MenuItem("S&ave As", new EventHandler(FileSaveAsFromMenu));
            fileMenu.MenuItems.Add(fileSaveAsMenu);

            // Close
            fileCloseMenu = new MenuItem("&Close", new EventHandler(FileCloseFromMenu));
            fileMenu.MenuItems.Add(fileCloseMenu);

            // -
            fileMenu.MenuItems.Add("-");

            // Save As HTML
            fileSaveAsHtmlMenu = new MenuItem("Save as HTM&L", new EventHandler(FileSaveAsHtmlFromMenu), Shortcut.CtrlL);
            fileMenu.MenuItems.Add(fileSaveAsHtmlMenu);

            // Preview In Browser
            filePreviewInBrowserMenu = new MenuItem("Preview in &Browser", new EventHandler(FilePreviewInBrowserFromMenu), Shortcut.CtrlB);
            fileMenu.MenuItems.Add(filePreviewInBrowserMenu);

            // -
            fileMenu.MenuItems.Add("-");

            // Exit
            fileMenu.MenuItems.Add(new MenuItem("E&xit", new EventHandler(FileExitFromMenu)));

            // *** Frame Menu ***
            frameMenu = new MenuItem("&Frame");
            mainMenu.MenuItems.Add(frameMenu);

            // Split Horizontally...
            frameMenu.MenuItems.Add(new MenuItem("Split &Horizontally", new EventHandler(FrameSplitHorizontallyFromMenu), Shortcut.CtrlH));

            // Split Vertically...
            frameMenu.MenuItems.Add(new MenuItem("Split &Vertically", new EventHandler(FrameSplitVerticallyFromMenu), Shortcut.CtrlV));

            // Delete
            frameMenu.MenuItems.Add(new MenuItem("&Delete", new EventHandler(FrameDeleteFromMenu), Shortcut.CtrlD));

            // -
            frameMenu.MenuItems.Add("-");

            // Properties...
            frameMenu.MenuItems.Add(new MenuItem("&Properties", new EventHandler(FramePropertiesFromMenu), Shortcut.CtrlP));

            frameMenu.Enabled = false;

            // *** Help Menu ***
            MenuItem helpMenu = mainMenu.MenuItems.Add("&Help");

            // Show Help
            helpMenu.MenuItems.Add(new MenuItem("Web Page Splitter &Help", new EventHandler(HelpWebPageSplitterHelpFromMenu), Shortcut.F1));

            // About
            helpMenu.MenuItems.Add(new MenuItem("&About", new EventHandler(HelpAboutFromMenu)));

            // Add the menu
            this.Menu = mainMenu;

            // ***********
            // Event Handlers
            // ***********
            Closing += new System.ComponentModel.CancelEventHandler(CloseClicked);
            Resize += new System.EventHandler(FormResize);
            KeyDown += new KeyEventHandler(KeyPressedEventHandler);

            FramePanel.FramePanelClick += new EventHandler(FramePanelClickEventHandler);
            FramePanel.FramePanelDoubleClick += new EventHandler(FramePanelDoubleClickEventHandler);
            FramePanel.FramePanelSplitterMoved += new EventHandler(FramePanelSplitterMovedEventHandler);
            FramePanel.FramePanelDragDrop += new DragEventHandler(FramePanelDragDropEventHandler);

            FramePropertiesForm.FrameProperties += new FramePropertiesForm.FramePropertiesEventHandler(FramePropertiesChangedEventHandler);

            // ***********
            // GUI
            // ***********

            // Page GUI
            DisablePageGUI();

            // Frame Context Menu
            foreach(MenuItem item in frameMenu.MenuItems)
            {
                frameContextMenu.MenuItems.Add(item.CloneMenu());
            }
            // Disabled after cloning, so the context menu's copies stay enabled.
            EnableFrameMenu(false);
        }

        // ****************
        // Event Handlers
        // ***************

        // *** Menu Item Click Handlers ***

        // File Menu Item Click Handlers
        protected void FileNewFromMenu(object sender, EventArgs e)
        {
            // These menu handlers only forward to the routines below and discard their int
            // results.
            NewPage();
        }

        protected void FileOpenFromMenu(object sender, EventArgs e)
        {
            OpenPage();
        }

        protected void FileSaveFromMenu(object sender, EventArgs e)
        {
            SavePage();
        }

        protected void FileSaveAsFromMenu(object sender, EventArgs e)
        {
            SavePageAs();
        }

        protected void FileCloseFromMenu(object sender, EventArgs e)
        {
            ClosePage();
        }

        protected void FileSaveAsHtmlFromMenu(object sender, EventArgs e)
        {
            SavePageAsHtml();
        }

        protected void FilePreviewInBrowserFromMenu(object sender, EventArgs e)
        {
            PreviewPageInBrowser();
        }

        protected void FileExitFromMenu(object sender, EventArgs e)
        {
            ExitProgram();
        }

        // Frame Menu Item Click Handlers
        protected void FrameSplitHorizontallyFromMenu(object sender, EventArgs e)
        {
            HorizontalSplit();
        }

        protected void FrameSplitVerticallyFromMenu(object sender, EventArgs e)
        {
            VerticalSplit();
        }

        protected void FrameDeleteFromMenu(object sender, EventArgs e)
        {
            DeleteFrame();
        }

        protected void FramePropertiesFromMenu(object sender, EventArgs e)
        {
            FrameProperties();
        }

        // Help Menu Item Click Handlers
        protected void HelpWebPageSplitterHelpFromMenu(object sender, EventArgs e)
        {
            ShowHelp();
        }

        protected void HelpAboutFromMenu(object sender, EventArgs e)
        {
            ShowAbout();
        }

        // *** Form Closing Event Handler ***
        protected void CloseClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing the window runs the same save prompt as Close. Choosing Cancel, or a failed
            // save, keeps the window open. With no page open, ClosePage returns Success without
            // asking.
            if(ClosePage() != (int)FileHandling.PageFunctionRetVals.Success)
            {
                e.Cancel = true;
            }
        }

        // *** Frame Event Handlers ***
        protected void FramePanelClickEventHandler(object sender, EventArgs e)
        {
            // The static event's sender is the panel that was clicked, so it is cast back to
            // select it.
            SelectFramePanel((FramePanel)sender);
        }

        protected void FramePanelDoubleClickEventHandler(object sender, EventArgs e)
        {
            FrameProperties();
        }

        /// <summary>
        /// Sender is the parent panel whose splitter moved, and frame sizes are percentages of that
        /// parent. The first child's percentage is scaled by its new pixel size over its previous
        /// pixel size (FramePanelSize), clamped to 5..95, and the second child gets the remainder.
        /// Example: a first child at 50 that goes from 150 to 300 px gives 50 * (300/150) = 100,
        /// clamped to 95, leaving 5 for the second.
        /// </summary>
        protected void FramePanelSplitterMovedEventHandler(object sender, EventArgs e)
        {
            FramePanel selectedPanel = (FramePanel)sender;
            Frame selectedFrame = selectedPanel.Frame;

            if(selectedFrame.SplitType == Frame.Split.Horizontal)
            {
                selectedFrame.Children[0].Height *= selectedPanel.Children[0].Panel.Height / selectedPanel.Children[0].FramePanelSize.Height;
                if(selectedFrame.Children[0].Height > 95)
                {
                    selectedFrame.Children[0].Height = 95;
                }
                else if(selectedFrame.Children[0].Height < 5)
                {
                    selectedFrame.Children[0].Height = 5;
                }
                selectedFrame.Children[1].Height = 100 - selectedFrame.Children[0].FrameSize.Height;
            }
            else if(selectedFrame.SplitType == Frame.Split.Vertical)
            {
                selectedFrame.Children[0].Width *= selectedPanel.Children[0].Panel.Width / selectedPanel.Children[0].FramePanelSize.Width;
                if(selectedFrame.Children[0].Width > 95)
                {
                    selectedFrame.Children[0].Width = 95;
                }
                else if(selectedFrame.Children[0].Width < 5)
                {
                    selectedFrame.Children[0].Width = 5;
                }
                selectedFrame.Children[1].Width = 100 - selectedFrame.Children[0].FrameSize.Width;
            }

            // The panels are rebuilt from the new percentages, so the layout is drawn from the
            // frame data rather than from where the splitter was dropped.
            PageModified();
            LoadPage();
        }

        // *** Keyboard Event Handlers ***
        protected void KeyPressedEventHandler(object sender, KeyEventArgs e)
        {
            // Escape clears the selection. Enter and Space open properties only when a panel is
            // selected. Tab moves the selection, and Shift+Tab reverses the direction.
            if(e.KeyCode == Keys.Escape)
            {
                if(selectedFramePanel != null)
                {
                    UnselectFramePanel();
                }
            }
            else if(e.KeyCode == Keys.Enter | e.KeyCode == Keys.Space)
            {
                if(selectedFramePanel != null)
                {
                    FrameProperties();
                }
            }
            else if(e.KeyCode == Keys.Tab)
            {
                TabPressed(e.Shift);
            }
        }

        // *** Drag/Drop Event Handlers ***
        protected void FramePanelDragDropEventHandler(object sender, DragEventArgs e)
        {
            // The drop target is activated and selected before the properties form is created,
            // because FramePropertiesChangedEventHandler writes the result into
            // selectedFramePanel.
            FramePanel framePanel = (FramePanel)sender;
            Activate();
            SelectFramePanel(framePanel);

            string text = FileHandling.ReadDroppedItem(e.Data);
            // An empty string from ReadDroppedItem means nothing usable was dropped, so the frame
            // is left alone. Otherwise the dropped text is offered as both name and URL.
            if(text != string.Empty)
            {
                new FramePropertiesForm(framePanel.Panel.PointToScreen(new Point(0, 0)), text, text, true);
                UnselectFramePanel();
                LoadPage();
            }
        }

        // ***********
        // FramePropertiesForm Event Handlers
        // ***********
        protected void FramePropertiesChangedEventHandler(object sender, FramePropertiesEventArgs e)
        {
            // Applies the name and URL from the properties form to the selected frame, then clears
            // the selection, marks the page modified and rebuilds the panels so the change is
            // shown.
            selectedFramePanel.Frame.Name = e.Name;
            selectedFramePanel.Frame.Url = e.Url;
            UnselectFramePanel();
            PageModified();
            LoadPage();
        }

        protected void FormResize(object sender, EventArgs e)
        {
            // page and mainPanel are set and cleared together, so checking page guards the
            // mainPanel call while no page is open.
            if(page != null)
            {
                mainPanel.FramePanelResize(ClientSize);
            }
        }

        // ****************
        // File Handling
        // ****************

        // *** New Page ***
        private int NewPage()
        {
            // An open page is closed first through the save prompt; a negative result (cancel or
            // failed save) leaves everything as it was. The new page is never marked saved, so its
            // first Save opens the Save As dialog.
            if(page != null)
            {
                if(ClosePage() < 0)
                {
                    return (int)FileHandling.PageFunctionRetVals.Cancel;
                }
            }

            page = new Page();
            Text = WebPageSplitter.PROGRAM_NAME + ": " + page.Name;

            LoadPage();
            EnablePageGUI();

            return (int)FileHandling.PageFunctionRetVals.Success;
        }

        // *** Open Page ***
        private int OpenPage()
        {
            // Uses the same save prompt as ClosePage, but the current page is kept until the
            // chosen file has loaded. Cancelling the prompt or the dialog, or a failed read,
            // leaves the current page in place.
            bool proceedForOpen = false;

            // If page modified, ask for save
            if(pageModified)
            {
                DialogResult answer = PromptForSave();

                // If yes,
                if(answer == DialogResult.Yes)
                {
                    int retValue = SavePage();
                    proceedForOpen = retValue >= 0;
                }
                else if(answer == DialogResult.No)
                {
                    proceedForOpen = true;
                }
            }
            else
            {
                proceedForOpen = true;
            }

            if(proceedForOpen)
            {
                // Create open file dialog
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = "Open";
                openFileDialog.DefaultExt = WebPageSplitter.PROGRAM_EXTENSION;
                openFileDialog.Filter = "Web Page Splitter Files|*." + WebPageSplitter.PROGRAM_EXTENSION + "|All Files|*.*";
                // Whether to load is decided by openClicked, set in FileOk, rather than by the
                // value ShowDialog returns.
                openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(OpenDialogOpenClicked);
                openClicked = false;

                openFileDialog.ShowDialog();

                if(openClicked)
                {
                    string fileName = openFileDialog.FileName;

                    Page openedPage = new Page();
                    if(FileHandling.OpenPage(fileName, openedPage) >= 0)
                    {
                        // DeletePage resets the GUI and the flags. EnablePageGUI and PageSaved
                        // then set them again for the loaded page.
                        DeletePage();
                        page = openedPage;
                        page.Name = new System.IO.FileInfo(fileName).Name;
                        pageFileName = new System.IO.FileInfo(fileName).FullName;
                        this.Text = WebPageSplitter.PROGRAM_NAME + ": " + page.Name;
                        LoadPage();
                        EnablePageGUI();
                        PageSaved();

                        return (int)FileHandling.PageFunctionRetVals.Success;
                    }
                    else
                    {
                        MessageBox.Show("Problem Opening File.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }

            return (int)FileHandling.PageFunctionRetVals.Cancel;
        }

        protected void OpenDialogOpenClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            openClicked = true;
        }

        // *** Save Page ***
        private int SavePage()
        {
            // Returns the FileHandling result, where negative means failure. OpenPage and
            // ClosePage go on only when the result is zero or more.
            if(!pageSavedOnce)
            {
                return SavePageAs();
            }

            // page.Name is only the file name; pageFileName keeps the full path of the last open or save.
            int retValue = FileHandling.SavePage(page, pageFileName);
            if(retValue < 0)
            {
                System.Windows.Forms.MessageBox.Show("Problem Saving File.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                PageSaved();
            }

            return retValue;
        }

        private int SavePageAs()
        {
            // Create save file dialog
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Save As";
            // Starts the dialog at the page's current file name.
            saveFileDialog.FileName = page.Name;
            saveFileDialog.DefaultExt = WebPageSplitter.PROGRAM_EXTENSION;
            saveFileDialog.Filter = "Web Page Splitter Files|*." + WebPageSplitter.PROGRAM_EXTENSION + "|All Files|*.*";
            saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(SaveDialogSaveClicked);
            saveClicked = false;

            saveFileDialog.ShowDialog();

            if(saveClicked)
            {
                // Determine saved file name
                string fileName = saveFileDialog.FileName;

                // Save current page
                int retValue = FileHandling.SavePage(page, fileName);
                // A failed save leaves the name, path and modified flag unchanged. They are
                // updated only after a successful write.
                if(retValue < 0)
                {
                    System.Windows.Forms.MessageBox.Show("Problem Saving File.", WebPageSplitter.PROGRAM_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // Only the file name part is kept as the page name, shown in the title bar;
                    // SavePage reuses the full path.
                    page.Name = new System.IO.FileInfo(fileName).Name;
                    pageFileName = new System.IO.FileInfo(fileName).FullName;
                    Text = WebPageSplitter.PROGRAM_NAME + ": " + page.Name;
                    PageSaved();
                }

                return retValue;
            }

            return (int)FileHandling.PageFunctionRetVals.Cancel;
        }

        protected void SaveDialogSaveClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            saveClicked = true;
        }

        // *** Close Page ***
        private int ClosePage()
        {
            // Yes closes only if the save succeeds; No discards the changes; Cancel or dismissing
            // the box keeps the page. An unmodified page, or no page at all, closes without asking
            // and returns Success.
            bool proceedForClose = false;

            // If page modified, ask for save
            if(pageModified)
            {
                DialogResult answer = PromptForSave();

                // If yes,
                if(answer == DialogResult.Yes)
                {
                    int retValue = SavePage();
                    proceedForClose = retValue >= 0;
                }
                else if(answer == DialogResult.No)
                {
                    proceedForClose = true;
                }
            }
            else
            {
                proceedForClose = true;
            }

            if(proceedForClose)
            {
                // DeletePage does nothing when no page is shown, which lets this run safely from
                // window closing with an empty editor.
                DeletePage();

                return (int)FileHandling.PageFunctionRetVals.Success;
            }

            return (int)FileHandling.PageFunctionRetVals.Cancel;
        }

        // *** Save as HTML ***
        int SavePageAsHtml()
        {
            // Create save file dialog
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // Exports the page as HTML without changing its name, its saved path or its modified
            // state.
            saveFileDialog.Title = "Save As HTML";
            saveFileDialog.DefaultExt = "html";
            saveFileDialog.Filter = "HTML Files|*.htm;*.html|All Files|*.*";
            saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(SaveDialogSaveClicked);
            saveClicked = false;

            saveFileDialog.ShowDialog();

            if(saveClicked)
            {
                // Determine saved file name
                string fileName = saveFileDialog.FileName;

                // Save current page
                int retValue = FileHandling.SavePageAsHtml(page, fileName);
                if(retValue < 0)
                {
                    System.Windows.Forms.MessageBox.Show("Problem Saving HTML File.", WebPageSplitter.PROGRAM_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return retValue;
            }

            return (int)FileHandling.PageFunctionRetVals.Cancel;
        }

        // *** Preview Page in Browser ***

        private int PreviewPageInBrowser()
        {
            // Always writes the same file in the TEMP folder, overwriting the previous preview,
            // then opens it with the program associated with .htm files.
            string fileName = Environment.GetEnvironmentVariable("TEMP") + "\\Web Page Splitter.htm";

            int retValue = FileHandling.SavePageAsHtml(page, fileName);
            if(retValue < 0)
            {
                System.Windows.Forms.MessageBox.Show("Problem Saving Temporary HTML File.", PROGRAM_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (int)FileHandling.PageFunctionRetVals.Cancel;
            }
            else
            {
                System.Diagnostics.Process.Start(fileName);
                return (int)FileHandling.PageFunctionRetVals.Success;
            }
        }

        // *** Exit Program ***
        private void ExitProgram()
        {
            // Exits only after the page has closed through the save prompt; cancelling keeps the
            // program running.
            if(ClosePage() == (int)FileHandling.PageFunctionRetVals.Success)
            {
                System.Windows.Forms.Application.Exit();
            }
        }

        // ****************
        // Page/Frame Editing
        // **************

        // *** Horizontal Split ***
        private void HorizontalSplit()
        {
            // Splits the selected frame into two children at 50 percent. The selection is cleared
            // before LoadPage because the rebuild replaces every panel. VerticalSplit follows the
            // same steps.
            selectedFramePanel.Frame.SplitHorizontal(50);
            UnselectFramePanel();
            PageModified();
            LoadPage();
        }

        // *** Vertical Split ***
        private void VerticalSplit()
        {
            selectedFramePanel.Frame.SplitVertical(50);
            UnselectFramePanel();
            PageModified();
            LoadPage();
        }

        // *** Delete Frame ***
        private void DeleteFrame()
        {
            // For a child panel, the parent frame takes over the sibling's content, so the split
            // and the deleted frame both disappear. Example: a parent split into A (first) and B
            // (second); deleting A copies B into the parent. Deleting the root panel closes the
            // page through the save prompt instead.
            if(selectedFramePanel != mainPanel)
            {
                // Move up children into this frame panel
                Frame selectedFrame = selectedFramePanel.Parent.Frame;

                if(selectedFramePanel.ChildType == FramePanel.Child.HorizontalFirst | selectedFramePanel.ChildType == FramePanel.Child.VerticalFirst)
                {
                    selectedFrame.CopyFrameContent(selectedFrame.Children[1]);
                }
                else if(selectedFramePanel.ChildType == FramePanel.Child.HorizontalSecond | selectedFramePanel.ChildType == FramePanel.Child.VerticalSecond)
                {
                    selectedFrame.CopyFrameContent(selectedFrame.Children[0]);
                }

                UnselectFramePanel();
                PageModified();
                LoadPage();
            }
            else
            {
                ClosePage();
            }
        }

        // *** Frame Properties ***
        private void FrameProperties()
        {
            // Opens the properties form at the panel's top-left corner on screen, filled with the
            // frame's current name and URL. Edits come back through the static FrameProperties
            // event.
            new FramePropertiesForm(selectedFramePanel.Panel.PointToScreen(
                new Point(0, 0)), selectedFramePanel.Frame.Name, selectedFramePanel.Frame.Url);
        }

        // *** Show Help ***
        void ShowHelp()
        {
            try
            {
                // The help PDF is expected in the program's folder. Process.Start opens it with
                // the associated viewer, and any exception (missing file, no viewer) becomes a
                // warning.
                string helpPath = Application.StartupPath + @"\Web Page Splitter Help.pdf";

                System.Diagnostics.Process.Start(helpPath);
            }
            catch
            {
                MessageBox.Show("Problem Showing Help File.", PROGRAM_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // *** Show About ***
        private void ShowAbout()
        {
            new AboutForm();
        }

        // ****************
        // GUI Handling
        // ****************

        // *** Update GUI ***

        private void LoadPage()
        {
            // Requires page to be set. The old root control is removed before a new FramePanel
            // tree is built for page.RootFrame at the current client size, with no parent panel
            // and Child.None marking it as the root.
            if(mainPanel != null)
            {
                Controls.Remove(mainPanel.Panel);
            }

            mainPanel = new FramePanel(null, page.RootFrame, ClientSize, FramePanel.Child.None);
            Controls.Add(mainPanel.Panel);

            mainPanel.DrawFramePanel();
        }

        private void DeletePage()
        {
            // Does nothing when no page is shown. Otherwise it clears the selection, removes the
            // panels, resets the page flags and shrinks the window. pageFileName is kept, but
            // pageSavedOnce = false stops SavePage from using it.
            if(mainPanel != null)
            {
                UnselectFramePanel();
                Controls.Remove(mainPanel.Panel);
                page = null;
                mainPanel = null;

                DisablePageGUI();
                pageModified = false;
                pageSavedOnce = false;
                Text = WebPageSplitter.PROGRAM_NAME;
            }
        }

        // *** Frame GUI Handling ***
        private void TabPressed(bool shift)
        {
            // Panels are numbered from 1 to FramePanel.FramePanelTotalNumber, and selection wraps
            // at either end. With 3 panels, Tab from 3 selects 1 and Shift+Tab from 1 selects 3.
            // With nothing selected, Tab starts at 1 and Shift+Tab starts at the last panel.
            if(mainPanel != null)
            {
                if(!shift)
                {
                    if(selectedFramePanel == null || selectedFramePanel.FramePanelNumber == FramePanel.FramePanelTotalNumber)
                    {
                        SelectFramePanel(mainPanel.FramePanelFindByNumber(1));
                    }
                    else
                    {
                        SelectFramePanel(mainPanel.FramePanelFindByNumber(selectedFramePanel.FramePanelNumber + 1));
                    }
                }
                else
                {
                    if(selectedFramePanel == null || selectedFramePanel.FramePanelNumber == 1)
                    {
                        SelectFramePanel(mainPanel.FramePanelFindByNumber(FramePanel.FramePanelTotalNumber));
                    }
                    else
                    {
                        SelectFramePanel(mainPanel.FramePanelFindByNumber(selectedFramePanel.FramePanelNumber - 1));
                    }
                }
            }
        }

        void SelectFramePanel(FramePanel framePanel)
        {
            // Selecting the panel that is already selected does nothing. Otherwise the old panel
            // is unhighlighted first, then the new one is highlighted and gets the Frame menu and
            // the right-click menu.
            if(selectedFramePanel != framePanel)
            {
                if(selectedFramePanel != null)
                {
                    UnselectFramePanel();
                }

                selectedFramePanel = framePanel;

                framePanel.FramePanelSelect();
                EnableFrameMenu(true);
                ContextMenu = frameContextMenu;
            }
        }

        void UnselectFramePanel()
        {
            if(selectedFramePanel != null)
            {
                selectedFramePanel.FramePanelUnselect();
            }

            // Disabling the frame menu and its items keeps split, delete and properties, and
            // their shortcuts, from running with selectedFramePanel null.
            EnableFrameMenu(false);
            selectedFramePanel = null;
            ContextMenu = null;
        }

        void EnableFrameMenu(bool enabled)
        {
            // Both the Frame menu and each of its items are switched. The context menu holds
            // clones of these items and is not affected.
            frameMenu.Enabled = enabled;
            foreach(MenuItem item in frameMenu.MenuItems)
            {
                item.Enabled = enabled;
            }
        }

        void PageModified()
        {
            // Enables Save as soon as anything changes.
            pageModified = true;
            fileSaveMenu.Enabled = true;
        }

        void PageSaved()
        {
            // Save stays disabled until the next edit. pageSavedOnce lets later saves skip the
            // dialog.
            pageModified = false;
            fileSaveMenu.Enabled = false;
            pageSavedOnce = true;
        }

        // *** Page GUI Handling ***
        private void EnablePageGUI()
        {
            // With a page open, the window becomes a resizable 600x600 editor and the file
            // commands that need a page are enabled.
            Size = new Size(600, 600);

            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = true;

            fileSaveMenu.Enabled = true;
            fileSaveAsMenu.Enabled = true;
            fileSaveAsHtmlMenu.Enabled = true;
            filePreviewInBrowserMenu.Enabled = true;
            fileCloseMenu.Enabled = true;
        }

        private void DisablePageGUI()
        {
            // The window is restored first so the fixed 300x100 size applies even when it was
            // maximized.
            WindowState = FormWindowState.Normal;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;

            Size = new Size(300, 100);

            fileSaveMenu.Enabled = false;
            fileSaveAsMenu.Enabled = false;
            fileSaveAsHtmlMenu.Enabled = false;
            filePreviewInBrowserMenu.Enabled = false;
            fileCloseMenu.Enabled = false;
        }

        private DialogResult PromptForSave()
        {
            // Returns Yes, No or Cancel; OpenPage and ClosePage treat anything other than Yes or
            // No as cancel. page is always set here, since pageModified is only true while a page
            // is open.
            return MessageBox.Show(page.Name + " has been modified.\nWould you like to save it?",
                WebPageSplitter.PROGRAM_NAME, MessageBoxButtons.YesNoCancel);
        }

        // ****************
        // Entry Point
        // ****************

        [STAThread]
        static void Main(string[] args)
        {
            // Only the first argument is used, as the path of a page file to open. STAThread is
            // required for the Windows Forms dialogs and drag-drop used here.
            if(args.Length > 0)
            {
                Application.Run(new WebPageSplitter(args[0]));
            }
            else
            {
                Application.Run(new WebPageSplitter());
            }
        }
    }
}
