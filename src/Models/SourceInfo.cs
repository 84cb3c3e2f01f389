/*
 * Serializable holder of three strings that are set together by the constructor.
 */
using System;

namespace CalmeZo.Models
{
	[Serializable]
	public class SourceInfo
	{
		public SourceInfo (string firgure, string title, string file)
		{
			Firgure = firgure;
			Title = title;
			File = file;
		}
		public string Firgure{get; set;}
		public string Title{get; set;}
		public string File{get; set;}
	}
}
