/*
 * Holds a command split from a '|'-separated string into three parts.
 */
namespace CalmeZo.Models
{
	public class MainDomainCommand
	{
		public MainDomainCommand(string source)
		{
			// "a|b|c" gives MainCommand a, SubCommand b and Body c. Fewer than three pieces
			// throws, and pieces past the third are dropped.
			string[] arr = source.Split('|');
			this.MainCommand = arr[0];
			this.SubCommand=arr[1];
			this.Body = arr[2];
		}
		public MainDomainCommand(){}
		
		public string MainCommand {get;set;}
		public string SubCommand {get;set;}
		public string Body {get;set;}
	}
}
