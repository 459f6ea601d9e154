/*
 * Keeps a fixed number of recent strings, newest at index 0 and initially all empty; Add pushes a
 * new string in front and drops the last one.
 */
using System;
using System.Collections;

namespace belneLor
{
	/// <summary>
	/// Clipboard ring 
	/// </summary>
	public class ClipBoardRing : CollectionBase
	{
		public ClipBoardRing(int count)
		{
			for (int i = 0; i < count; i++)
			{
				this.List.Add("");
			}
		}

		public string this[int index]
		{
			get { return (string) this.List[index]; }
		}

		public void Add(string value)
		{
			// A string already in the ring, including the empty filler, is ignored rather than
			// moved to the front.
			if (this.List.IndexOf(value) < 0)
			{
				for (int i = this.List.Count - 1; i > 0; i--)
				{
					this.List[i] = this.List[i - 1];
				}
				this.List[0] = value;
			}
		}
	}
}
