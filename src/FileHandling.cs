/*
 * Converts a Frame tree to and from a line-based text file, exports it as nested HTML framesets,
 * and turns a dragged-in item into a URL string. Saving walks the tree in preorder, writing five
 * lines per frame (name, URL, width, height, split type), and loading reads the same sequence
 * back, splitting frames as it goes. The three file methods return 0 on success and -1 when any
 * exception occurs, values that match PageFunctionRetVals.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace WebPageSplitter
{
	public class FileHandling
	{
		public FileHandling()
		{
		}

		/// <summary>
		/// Reads the whole file into one string with each line ending in a newline, then splits it
		/// back into lines; any lines ReadFrame leaves over, such as the final empty entry, are
		/// ignored. Too few lines, or a width or height that Convert.ToSingle cannot parse, throws
		/// and gives -1.
		/// </summary>
		public static int OpenPage(String fileName, Page page)
		{
			try 
			{
				TextReader FileOpen = new StreamReader(fileName);
				String inputString = String.Empty;
				String TextRead = String.Empty;
				do 
				{
					TextRead = FileOpen.ReadLine();
					if(TextRead!= null)
						inputString+=TextRead+"\n";
				} while (TextRead !=null);
				FileOpen.Close();
				String[] tokenString = inputString.Split('\n');
				ReadFrame(tokenString, page.RootFrame);
			}
			catch 
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Consumes five lines for this frame and returns the lines after its subtree. For a split
		/// it creates two children at 50%, the recursive reads then overwrite their sizes, and the
		/// first child's leftover lines feed the second. Example: Root, u, 100, 100, Horizontal, A,
		/// u, 100, 30, None, B, u, 100, 70, None gives children of height 30 and 70.
		/// </summary>
		private static String[] ReadFrame(String[] inputString, Frame frame)
		{
			frame.Name = inputString[0];
			frame.Url = inputString[1];
			frame.Width = Convert.ToSingle(inputString[2]);
			frame.Height = Convert.ToSingle(inputString[3]);
			String[] newString = new String[inputString.Length - 5];
			for (int i=5; i<inputString.Length; i++)
			{
				newString[i-5] = inputString[i];
			}
			if (inputString[4] == "Horizontal")
			{
				frame.SplitHorizontal(50);
				String[] leftOverString = ReadFrame(newString, frame.Children[0]);
				return ReadFrame(leftOverString, frame.Children[1]);
			}
			else if (inputString[4] == "Vertical")
			{
				frame.SplitVertical(50);
				String[] leftOverString = ReadFrame(newString, frame.Children[0]);
				return ReadFrame(leftOverString, frame.Children[1]);
			}
			return newString;
		}

		public static int SavePage(Page page, String fileName)
		{			
			try
			{
				TextWriter FileSave = new StreamWriter(fileName);
				String outputString = writeFrame(page.RootFrame, "");
				String[] splitString = outputString.Split('\n');
				foreach (String outputSplitString in splitString)
					FileSave.WriteLine(outputSplitString);
				FileSave.Close();
			}
			catch
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Appends to the text accumulated so far and returns it, building one preorder string;
		/// leaves end with the line None, which ReadFrame treats as no split.
		/// </summary>
		private static String writeFrame(Frame frame, String parentString)
		{
			String thisString = parentString;
			thisString+=frame.Name+"\n";
			thisString+=frame.Url+"\n";
			thisString+=frame.FrameSize.Width.ToString()+"\n";
			thisString+=frame.FrameSize.Height.ToString()+"\n";
			if (frame.Children != null)
			{
				thisString+=frame.SplitType.ToString()+"\n";
				thisString = writeFrame(frame.Children[0], thisString);
				thisString = writeFrame(frame.Children[1], thisString);
			}
			else
				thisString+="None"+"\n";
			return thisString;
		}

		public static int SavePageAsHtml(Page page, String fileName)
		{			
			try
			{
				TextWriter htmlFile = new StreamWriter(fileName);
				htmlFile.WriteLine("<FRAMESET>");
				writeFrameToHtml(page.RootFrame, htmlFile);
				htmlFile.WriteLine("</FRAMESET>");
				htmlFile.Close();
			}
			catch
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Emits a FRAMESET for each split, with the children's heights as ROWS or widths as COLS
		/// rounded to one decimal (33.333 becomes 33.3), and a FRAME for each leaf.
		/// </summary>
		private static void writeFrameToHtml(Frame frame, TextWriter htmlFile)
		{
			if (frame.Children != null)
			{
				if (frame.SplitType == Frame.Split.Horizontal)
					htmlFile.WriteLine("<FRAMESET ROWS=\"" +
						Math.Round(frame.Children[0].Height, 1) + "%," +
						Math.Round(frame.Children[1].Height, 1) + "%\">");
				else if (frame.SplitType == Frame.Split.Vertical)
					htmlFile.WriteLine("<FRAMESET COLS=\"" +
						Math.Round(frame.Children[0].Width, 1) + "%," +
						Math.Round(frame.Children[1].Width, 1) + "%\">");

				writeFrameToHtml(frame.Children[0], htmlFile);
				writeFrameToHtml(frame.Children[1], htmlFile);
				htmlFile.WriteLine("</FRAMESET>");
			}
			else
 				htmlFile.WriteLine("<FRAME SRC=\"" + frame.Url + "\">");		
		}

		public static String ReadDroppedItem(IDataObject data)
		{
			String Url = String.Empty;
			if (data.GetDataPresent(DataFormats.Text))
			{
				Url = (String)data.GetData(DataFormats.Text);
			}
			else if (data.GetDataPresent(DataFormats.FileDrop))
			{
				String[] dropFilenames = (String[])data.GetData(DataFormats.FileDrop);
				String dropFilename = dropFilenames[0];
				if (dropFilename.ToLower().EndsWith(".url"))
				{
					TextReader UrlFile = new StreamReader(dropFilename);
					String TextRead;
					char[] delimiters = new char[] {' ', '\t'};
					do 
					{
						TextRead = UrlFile.ReadLine();
						if (TextRead != null)
						{
							TextRead = TextRead.TrimStart(delimiters);	
							if (TextRead.ToLower().StartsWith("url"))
							{
								String TextAfterUrl = TextRead.Substring(3, TextRead.Length-3).TrimStart(delimiters);	
								if (TextAfterUrl.StartsWith("="))
									Url = TextAfterUrl.Substring(1, TextAfterUrl.Length-1).TrimStart(delimiters);	
							}
						}
					} while (TextRead !=null);
					UrlFile.Close();
				}
				else
					Url = "file://" + dropFilename;
			}
			return Url;
		}

		// public
		public enum PageFunctionRetVals {Success = 0, Cancel = -1};
	}
}
