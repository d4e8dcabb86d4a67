/*
 * Holds a page's name and root frame; each new page is named "Untitled Page.wpsp", numbered 1
 * unless a number is given, and gets a fresh 100 by 100 root frame.
 */
namespace WebPageSplitter
{
	using System.Drawing;
	using System.Windows.Forms;

	public class Page
	{
		int pageNumber;
		string name; 
		Frame rootFrame;
		int numFrames;

		public Page()
		{
			InitializePage(1);
		}

		public Page(int pageNumber)
		{
			InitializePage(pageNumber);
		}

		public Frame RootFrame
		{
			get
			{
				return rootFrame;
			}
		}

		public string Name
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

		private void InitializePage(int pageNumber)
		{
			this.pageNumber = pageNumber;
			name = "Untitled Page.wpsp";
			SizeF rootSize = new SizeF(100.0F, 100.0F);
			rootFrame = new Frame(rootSize);
		}
	}
}
