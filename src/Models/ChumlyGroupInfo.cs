using System.Collections.Generic;
namespace CalmeZo.Models
{
	/// <summary>
	/// Assetbundle's data transfer object
	/// </summary>
	public class ChumlyGroupInfo
	{
		public int groupId{get;set;}
		public string sceneAssetBundle{get;set;}
		public ChumlyInfo[] children{get;set;}
		
		/// <summary>
		/// Gets the children that are not groups.
		/// </summary>
		/// <returns>
		/// The infos without group.
		/// </returns>
		public ChumlyInfo[] childrenWithoutGroup ()
		{
			// Returns the non-group children in their original order. If children is null, this
			// throws.
			List<ChumlyInfo> list = new List<ChumlyInfo> ();
			
			foreach (ChumlyInfo info in children) {
				if (info.isGroup)
					continue;
				list.Add (info);
			}
			return list.ToArray ();
		}
	}
}
