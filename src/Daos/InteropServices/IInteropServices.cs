/*
 * Contract for host-side services: chumly audio and groups, sources by type, game launching, the
 * start-animation flag and quitting.
 */
using System.Collections.Generic;
using CalmeZo.Models;

namespace CalmeZo.Daos.InteropServices
{
	public interface IInteropServices
	{
		ChumlyAudioInfo getChumlyAudio();
		string getChumlyInChinema ();
		ChumlyGroupInfo[] getChumlyGroups ();
		List<SourceInfo> getSources (SourceType type);
		void openGame (string identity);
		MainDomainCommand getMainDomainCommand();
		bool isPlayStartAnimotion { get;  }
		void quit ();
	}
}
