/*
 * Mirrors a Frame tree as nested WinForms panels: each FramePanel wraps one Frame, builds a Panel,
 * and for a split frame recursively builds two child FramePanels separated by a docked Splitter.
 * Pixel sizes flow downward, each panel's size being its parent's size times the frame's
 * percentages. DrawFramePanel on the root puts the controls in place and numbers the leaves
 * through a static counter shared by all instances. Mouse, drag-drop and splitter events from any
 * panel are relayed through static events with the FramePanel as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WebPageSplitter
{
	public class FramePanel
	{
		public FramePanel(FramePanel parent, Frame frame, SizeF size, Child childType)
		{									
			InitializeFramePanel(parent, frame, size, childType);
		}

		/// <summary>
		/// The color is set before initialization because InitializeFramePanel paints the panel
		/// with framePanelColor; it is also the color FramePanelUnselect restores.
		/// </summary>
		public FramePanel(FramePanel parent, Frame frame, SizeF size, Child childType, Color color)
		{
			framePanelColor = color;
			InitializeFramePanel(parent, frame, size, childType);
		}

		public FramePanel Parent
		{
			get
			{
				return parent;
			}
		}

		public FramePanel[] Children
		{
			get
			{
				return children;
			}
			set
			{
				children = value;
			}
		}

		public Child ChildType
		{
			get
			{
				return childType;
			}
		}

		public Int32 FramePanelNumber
		{			
			get
			{
				return framePanelNumber;
			}
			set
			{
				framePanelNumber = value;
			}
		}

		public static Int32 FramePanelTotalNumber
		{			
			get
			{
				return framePanelTotalNumber;
			}
		}

		public SizeF FramePanelSize
		{
			get
			{
				return framePanelSize;
			}
		}

		public PointF FramePanelStart
		{			
			get
			{
				return framePanelStart;
			}
		}

		public Frame Frame
		{
			get
			{
				return frame;
			}
		}

		public Panel Panel
		{						
			get
			{
				return panel;
			}
		}

		public Label Label
		{
			get
			{
				return label;
			}
		}

		/// <summary>
		/// Computes geometry first, then wires the same handlers to the panel and its label so
		/// clicks and drops on the label act like ones on the panel. Children are built last
		/// because SplitFramePanel passes this panel's already computed size down.
		/// </summary>
		private void InitializeFramePanel(FramePanel parent, Frame frame, SizeF size, Child childType)
		{
			this.parent = parent;
			this.frame = frame;
			this.childType = childType;			

			panel = new Panel();
			panel.SuspendLayout();
			panel.BackColor = framePanelColor;
			framePanelStart = new PointF();
			framePanelSize = new SizeF();	

			label = new Label();
			label.AutoSize = true;
			label.UseMnemonic = false;
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.BackColor = FramePanel.labelColor;

			AdjustFramePanel(size);	

			panel.MouseDown += new MouseEventHandler(FramePanelClickRelay);
			panel.DoubleClick += new EventHandler(FramePanelDoubleClickRelay);
			panel.AllowDrop = true;
			panel.DragEnter += new DragEventHandler(FramePanelDragEnter);
			panel.DragDrop += new DragEventHandler(FramePanelDragDropRelay);

			label.MouseDown += new MouseEventHandler(FramePanelClickRelay);
			label.DoubleClick += new EventHandler(FramePanelDoubleClickRelay);
			label.AllowDrop = true;
			label.DragEnter += new DragEventHandler(FramePanelDragEnter);
			label.DragDrop += new DragEventHandler(FramePanelDragDropRelay);
			// The first child docks to the top or left edge and the second fills the rest; the
			// root keeps no docking and relies on the explicit bounds below.
			if (childType==Child.HorizontalSecond | childType==Child.VerticalSecond)
				panel.Dock = DockStyle.Fill;
			else if (childType==Child.HorizontalFirst)
				panel.Dock = DockStyle.Top;
			else if (childType==Child.VerticalFirst)
				panel.Dock = DockStyle.Left;
			panel.Left = (Int32)Math.Round(framePanelStart.X);
			panel.Top = (Int32)Math.Round(framePanelStart.Y);
			panel.Width = (Int32)Math.Round(framePanelSize.Width);
			panel.Height = (Int32)Math.Round(framePanelSize.Height); 
			
			if (frame.Children != null)
			{
				SplitFramePanel();
			}

			panel.ResumeLayout();
		}

        private void SplitFramePanel()
        {
            children = new FramePanel[2];
            frameSplitter = new Splitter();
            frameSplitterPercent = new ToolTip();

            if (frame.SplitType == Frame.Split.Horizontal)
            {
                children[0] = new FramePanel(this, frame.Children[0], framePanelSize, Child.HorizontalFirst);
                children[1] = new FramePanel(this, frame.Children[1], framePanelSize, Child.HorizontalSecond);
            }

            else if (frame.SplitType == Frame.Split.Vertical)
            {
                children[0] = new FramePanel(this, frame.Children[0], framePanelSize, Child.VerticalFirst);
                children[1] = new FramePanel(this, frame.Children[1], framePanelSize, Child.VerticalSecond);
            }

            // The flag keeps Move events from this programmatic placement away from
            // FramePanelSplitterMoved subscribers.
            disableSplitterEvent = true;
            this.AdjustSplitter();
            disableSplitterEvent = false;

            frameSplitter.Move += new EventHandler(FramePanelSplitterMovedRelay);
        }

		/// <summary>
		/// Turns the parent size into this panel's pixel size and position. A split child loses
		/// half the splitter width (8/2 = 4) in the split direction: with parent height 400 and a
		/// 50% horizontal child the height is 196, and the second child starts at 400 - 196 = 204.
		/// </summary>
		private void AdjustFramePanel(SizeF size)
		{
			if (childType == Child.None)
			{
				framePanelSize.Width = size.Width * frame.FrameSize.Width / 100;
				framePanelSize.Height = size.Height * frame.FrameSize.Height / 100;
			}
			else if (childType==Child.HorizontalFirst | childType==Child.HorizontalSecond)
			{
				framePanelSize.Width = size.Width * frame.Width / 100;
				framePanelSize.Height = size.Height * frame.Height / 100 - FramePanel.splitterSize/2;
			}				
			else if (childType==Child.VerticalFirst | childType==Child.VerticalSecond)
			{
				framePanelSize.Width = size.Width * frame.Width / 100 - FramePanel.splitterSize/2;
				framePanelSize.Height = size.Height * frame.Height / 100;
			}
				
			framePanelStart.X = 0;
			framePanelStart.Y = 0;
			if (childType==Child.HorizontalSecond)
				framePanelStart.Y = size.Height - framePanelSize.Height;
			else if (childType==Child.VerticalSecond)
				framePanelStart.X = size.Width - framePanelSize.Width;
		
			label.AutoSize = true;
			label.Text = frame.Name;
			// A label wider than 80% of the panel stops auto-sizing and is clipped to that width,
			// e.g. 156 pixels in a 196-pixel panel, before being centered.
			if (label.PreferredWidth > (Int32)framePanelSize.Width * 8 / 10)
			{
				label.AutoSize = false;
				label.Width = (Int32)framePanelSize.Width * 8 / 10;
			}
			label.Left = (Int32)Math.Round((framePanelSize.Width / 2 - label.Width / 2));
			label.Top = (Int32)Math.Round((framePanelSize.Height / 2 - label.Height / 2));
		}

		/// <summary>
		/// Places the splitter just past the first child's edge and sets its tooltip to both
		/// children's percentages rounded to one decimal, e.g. '30%, 70%'.
		/// </summary>
		private void AdjustSplitter()
		{
			if (frame.SplitType == Frame.Split.Horizontal)
			{		
				frameSplitter.Dock = DockStyle.Top;						
				frameSplitter.Location =  new Point(0, (Int32)Math.Round(children[0].framePanelStart.Y + children[0].framePanelSize.Height));
				frameSplitter.Size = new Size((Int32)Math.Round(children[0].framePanelSize.Width), FramePanel.splitterSize);
				frameSplitter.BackColor = FramePanel.splitterColor;
				
				frameSplitterPercent.SetToolTip(frameSplitter, 
					Math.Round(children[0].Frame.Height, 1) + "%, " + 					
					Math.Round(children[1].Frame.Height, 1) + "%");
			}
			
			else if (frame.SplitType == Frame.Split.Vertical)
			{					
				frameSplitter.Dock = DockStyle.Left;
				frameSplitter.Location = new Point((Int32)Math.Round(children[0].framePanelStart.X + children[0].framePanelSize.Width), 0);
				frameSplitter.Size = new Size(FramePanel.splitterSize, (Int32)Math.Round(children[0].framePanelSize.Height));
				frameSplitter.BackColor = FramePanel.splitterColor;

				frameSplitterPercent.SetToolTip(frameSplitter, 
					Math.Round(children[0].Frame.Width, 1) + "%, " + 					
					Math.Round(children[1].Frame.Width, 1) + "%");
			}
		}
		
		/// <summary>
		/// The splitter is adjusted between the two child resizes because it reads the first
		/// child's new start and size; the flag keeps these moves from being reported as user
		/// drags.
		/// </summary>
		public void FramePanelResize(SizeF size)
		{
			disableSplitterEvent = true;			
			
			this.AdjustFramePanel(size);

			panel.Left = (Int32)Math.Round(framePanelStart.X);
			panel.Top = (Int32)Math.Round(framePanelStart.Y);
			panel.Width = (Int32)Math.Round(framePanelSize.Width);
			panel.Height = (Int32)Math.Round(framePanelSize.Height);

			if (children != null)
			{
				children[0].FramePanelResize(framePanelSize);
				this.AdjustSplitter();
				children[1].FramePanelResize(framePanelSize);
			}

			disableSplitterEvent = false;

		}

		/// <summary>
		/// Searches depth first, first child before second; only leaves compare their number, and
		/// null means no leaf has it.
		/// </summary>
		public FramePanel FramePanelFindByNumber(Int32 number)
		{
			if (children == null)
			{
				if (framePanelNumber == number)
					return this;
				else
					return null;
			}
			FramePanel panelFound = children[0].FramePanelFindByNumber(number);
			if (panelFound != null)
				return panelFound;
			return children[1].FramePanelFindByNumber(number);
		}

		public void FramePanelSelect()
		{
			panel.BackColor = FramePanel.selectedFramePanelColor;
		}

		public void FramePanelUnselect()
		{
			panel.BackColor = framePanelColor;
		}

		/// <summary>
		/// Called on the root (Child.None), which resets the shared counter. Leaves get their label
		/// and the next number, while inner panels get 0. The second child is drawn before the
		/// first, so in a single split the second leaf becomes 1 and the first becomes 2.
		/// </summary>
		public void DrawFramePanel()
		{
			if (childType == Child.None)
				framePanelTotalNumber = 0;

			if (children == null)
			{
				panel.Controls.Add(label);
				framePanelTotalNumber++;
				framePanelNumber = framePanelTotalNumber;
			}
			else
			{
				panel.Controls.Remove(label);
				disableSplitterEvent = true;	// work-around for Splitter bug
				// Add order matters for WinForms docking: the Fill-docked second child goes in
				// first, then the splitter, then the edge-docked first child.
				panel.Controls.Add(children[1].panel);
				panel.Controls.Add(frameSplitter);
				panel.Controls.Add(children[0].panel);
				children[1].DrawFramePanel();
				children[0].DrawFramePanel();
				disableSplitterEvent = false;
				framePanelNumber = 0;
			}
		}

		// private:
		private Int32 framePanelNumber;
		private static Int32 framePanelTotalNumber = 0;
		private PointF framePanelStart;
		private SizeF framePanelSize;
		private FramePanel parent;
		private FramePanel[] children;
		private Splitter frameSplitter;
		private ToolTip frameSplitterPercent;
		private Frame frame;
		private Child childType;
		private Panel panel;
		private Label label;
		private static Color unselectedFramePanelColor = Color.LightGray;
		private static Color selectedFramePanelColor = Color.DodgerBlue;
		private Color framePanelColor = unselectedFramePanelColor;
		private static Int32 splitterSize = 8;
		private static Color splitterColor = Color.Gray;
		private static Color labelColor = Color.White;
		/// <summary>
		/// True while code moves splitters itself, so FramePanelSplitterMovedRelay drops those Move
		/// events.
		/// </summary>
		private bool disableSplitterEvent = false;

		/// <summary>
		/// Static delegates behind the static events, so every FramePanel raises through the same
		/// handler lists.
		/// </summary>
		private static EventHandler framePanelClick;
		private static EventHandler framePanelDoubleClick;
		private static EventHandler framePanelSplitterMoved;
		private static DragEventHandler framePanelDragDrop;

		// protected
		protected void FramePanelClickRelay(Object sender, MouseEventArgs e)
		{
			// Only left and right button presses are relayed, and the FramePanel rather than the
			// control clicked is passed as sender.
			if ((e.Button == MouseButtons.Left)||(e.Button == MouseButtons.Right))
				if (framePanelClick != null) {framePanelClick(this, e);}
		}

		protected void FramePanelDoubleClickRelay(Object sender, EventArgs e)
		{
			if (framePanelDoubleClick != null) {framePanelDoubleClick(this, e);}
		}

		protected void FramePanelSplitterMovedRelay(Object sender, EventArgs e)
		{
			if (!disableSplitterEvent && framePanelSplitterMoved != null) {framePanelSplitterMoved(this, e);}
		}

		/// <summary>
		/// Offers a copy effect for the same two formats that FileHandling.ReadDroppedItem reads.
		/// </summary>
		protected void FramePanelDragEnter(Object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop) || e.Data.GetDataPresent(DataFormats.Text))
				e.Effect = DragDropEffects.Copy;
		}

		protected void FramePanelDragDropRelay(Object sender, DragEventArgs e)
		{
			if (framePanelDragDrop != null) {framePanelDragDrop(this, e);}
		}

		// public 
		public enum Child {None, HorizontalFirst, HorizontalSecond, VerticalFirst, VerticalSecond};

		/// <summary>
		/// A subscription here covers all panels, including ones created later, because the
		/// handlers live in a static field.
		/// </summary>
		public static event EventHandler FramePanelClick
		{
			add 
			{
				FramePanel.framePanelClick += value;
			}
			remove 
			{
				FramePanel.framePanelClick -= value;
			}
		}

		public static event EventHandler FramePanelDoubleClick
		{
			add 
			{
				FramePanel.framePanelDoubleClick += value;
			}
			remove 
			{
				FramePanel.framePanelDoubleClick -= value;
			}
		}

		public static event EventHandler FramePanelSplitterMoved
		{
			add 
			{
				FramePanel.framePanelSplitterMoved += value;
			}
			remove 
			{
				FramePanel.framePanelSplitterMoved -= value;
			}
		}
	
		public static event DragEventHandler FramePanelDragDrop
		{
			add 
			{
				FramePanel.framePanelDragDrop += value;
			}
			remove 
			{
				FramePanel.framePanelDragDrop -= value;
			}
		}
	}
}
