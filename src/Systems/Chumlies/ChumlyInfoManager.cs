/*
 * Reads chumly groups from the interop service once, at construction, and answers queries over
 * them: lookups by marker or group id, the first non-group entries to preload, all marker ids, and
 * a random scene bundle.
 */
using System;
using System.Collections.Generic;
using CalmeZo.Daos.InteropServices;
using CalmeZo.Models;
namespace CalmeZo.Systems.Chumlies
{
	public class ChumlyInfoManager
	{
		public ChumlyInfoManager ()
		{
			this.chumlyGroups = InteropServicesProxy.Instance.getChumlyGroups ();
		}

		public ChumlyGroupInfo[] chumlyGroups {
			get;
			private set;
		}

		/// <summary>
		/// i counts the entries added so far, starting at 1: with count 2 the first two non-group
		/// children across all groups are returned, and count 0 returns none.
		/// </summary>
		public ChumlyInfo[] GetPreloadChumlyInfos (int count)
		{
			List<ChumlyInfo> li = new List<ChumlyInfo>();
			int i = 1;
			foreach (ChumlyGroupInfo group in chumlyGroups) {
				foreach (ChumlyInfo info in group.children) {
					if (i > count) {
						return li.ToArray (); 
					}
					if (!info.isGroup) {
						li.Add (info);
						i++;
					}
				}
			}
			return li.ToArray ();
		}

		public ChumlyInfo FindChumlyInfo (int markerId)
		{
			if (chumlyGroups == null)
				return null;
			foreach (ChumlyGroupInfo group in chumlyGroups) {
				foreach (ChumlyInfo info in group.children) {
					// Group entries are matched too, and the first match in group order wins.
					if (markerId == info.markerId) {
						return info;
					}
				}
			}
			return null;
		}

		public ChumlyGroupInfo FindChumlyGroupInfo (int groupId)
		{
			if (chumlyGroups == null)
				return null;
			foreach (ChumlyGroupInfo group in chumlyGroups) {
				if (groupId == group.groupId) {
					return group;
				}
			}
			return null;
		}
		
		public string GetRandomScene ()
		{
			string emptyScene = "null";
			string sceneAB = string.Empty;
			int maxTry = 0;
			Random r = new Random ();
			int sceneCount = this.chumlyGroups.Length;
			// Up to ten random picks skip empty names and names containing null; if all ten fail,
			// the last pick is returned as it is.
			while((string.IsNullOrEmpty(sceneAB) || sceneAB.IndexOf(emptyScene)>-1) && maxTry < 10)
			{	
				sceneAB = chumlyGroups [r.Next (0, sceneCount)].sceneAssetBundle;
				maxTry++;
			}
			return sceneAB;
		}

		public  List<int>  GetMarkIds ()
		{
			List<int> ids = new List<int> ();
			if (chumlyGroups == null)
				return ids;
			foreach (ChumlyGroupInfo group in chumlyGroups) {
				foreach (ChumlyInfo info in group.children) {
					ids.Add (info.markerId);
				}
			}
			return ids;
		}
		
	}
}
