/*
 * Node of the page layout tree: each frame holds a name, a URL and a size whose width and height
 * are percentages of its parent. A frame may be split into two children stacked top and bottom or
 * side by side. Each split method replaces any existing children.
 */
using System;
using System.Drawing;

namespace WebPageSplitter
{
	public class Frame
	{
		public Frame(SizeF size)
		{
			InitializeFrame(size);
		}

		public SizeF FrameSize
		{
			get
			{
				return frameSize;
			}
			set
			{
				frameSize = value;
			}
		}

		public Single Width
		{
			get
			{
				return frameSize.Width;
			}
			set
			{
				frameSize.Width = value;
			}
		}

		public Single Height
		{
			get
			{
				return frameSize.Height;
			}
			set
			{
				frameSize.Height = value;
			}
		}

		public String Name	
		{			
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public String Url	
		{			
			get
			{
				return url;
			}
			set
			{
				url = value;
			}
		}

		public Frame[] Children
		{
			get
			{
				return children;
			}
		}

		public Split SplitType
		{
			get
			{
				return splitType;
			}
		}

		private void InitializeFrame(SizeF size)
		{	
			name = "Untitled";
			url = "http://";
			frameSize = size;
		}

		/// <summary>
		/// Children keep the full width and divide the height, so percent 30 gives heights 30 and
		/// 70.
		/// </summary>
		public void SplitHorizontal(int percent)
		{
			children = new Frame[2];
			children[0] = new Frame(new Size(100, percent));
			children[1] = new Frame(new Size(100, 100-percent));
			splitType = Split.Horizontal;
		}

		public void SplitVertical(int percent)
		{
			children = new Frame[2];
			children[0] = new Frame(new Size(percent, 100));
			children[1] = new Frame(new Size(100-percent, 100));
			splitType = Split.Vertical;
		}

		/// <summary>
		/// Copies the children array reference, so both frames share the same child objects; the
		/// size is not copied.
		/// </summary>
		public void CopyFrameContent(Frame frame)
		{
			name = frame.Name;
			url	= frame.Url;
			splitType = frame.SplitType;
			children = frame.Children;
		}
	
		// private:
		private String name;
		private String url;
		private SizeF frameSize;
		private Frame[] children;
		private Split splitType;

		// public
		public enum Split {None, Horizontal, Vertical};
	}
}
