/*
 * Plain settable record with two constructors: an empty one for filling properties one by one, and
 * one that sets all five values at once.
 */
namespace CalmeZo.Models
{
	/// <summary>
	/// Assetbundle's data transfer object
	/// </summary>
	public class ChumlyInfo
	{
		public ChumlyInfo (){}
		public ChumlyInfo (string assetBundle, int markerId, int groupId, bool isGroup, string name)
		{
			this.assetBundle = assetBundle;
			this.markerId = markerId;
			this.groupId = groupId;
			this.isGroup = isGroup;
			this.name = name;
		}

		public string assetBundle{get;set;}
		public int markerId{get;set;}
		public int groupId{get;set;}
		/// <summary>
		/// DreamlandScene skips entries with this set when it loads a group, and ChumlyGroupInfo
		/// leaves them out of childrenWithoutGroup.
		/// </summary>
		public bool isGroup{get;set;}
		public string name{get;set;}
	}
}
