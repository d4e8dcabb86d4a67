/*
 * Carries a frame's title and URL, fixed at construction, to handlers of the frame-properties
 * event.
 */
namespace WebPageSplitter
{
	using System;

	public class FramePropertiesEventArgs : EventArgs
	{
		private string name;
		private string url;

		public FramePropertiesEventArgs(string name, string url)
		{
			this.name = name;
			this.url = url;
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public string Url
		{
			get
			{
				return url;
			}
		}
	}
}
