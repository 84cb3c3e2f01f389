/*
 * Caches loaded character bundles by marker id. Preload starts loads for a fixed list and fires
 * OnPreloadCompeleted once every load has reported, whether it succeeded or failed.
 * RequireChumlyAssetbundle serves a cached bundle at once, or loads a new one and caches it on
 * success. Release unloads and drops entries, and Dispose unloads every cached bundle.
 */
using System.Collections.Generic;
using System;
using CalmeZo.Models;

namespace CalmeZo.Systems.Chumlies
{
	public delegate void OnPreloaderHandler ();

	public class ChumlyAssetbundlePreloader:IDisposable
	{
        private IContext context;

        private Dictionary<int, ChumlyAssetbundle> assetPool;
        
        private ChumlyInfo[] infos;

		private int ReportedCount = 0;

		public OnPreloaderHandler OnPreloadCompeleted;
        
		public ChumlyAssetbundlePreloader(IContext context,ChumlyInfo[] infos)
        {
            this.context = context;
            this.assetPool = new Dictionary<int, ChumlyAssetbundle>();
			this.infos = infos;
        }
        
		public void Preload()
        {
			// With nothing to load, the callback fires at once, since no bundle would ever report.
			if (infos == null || infos.Length == 0) {
				if (OnPreloadCompeleted != null)
					OnPreloadCompeleted ();
				return;
			}
			foreach (ChumlyInfo info in infos) {
				ChumlyAssetbundle chumlyAssetbundle = new ChumlyAssetbundle (context,info);
				chumlyAssetbundle.OnCompleted += OnChumlyAssetbundlePredloaded;
				chumlyAssetbundle.Load ();
            }
        }

		private void OnChumlyAssetbundlePredloaded(ChumlyAssetbundle chumlyAssetbundle,string error)
        {	
			// Only loaded bundles are cached; failed loads are counted toward completion too.
			if (string.IsNullOrEmpty (error) && !assetPool.ContainsKey (chumlyAssetbundle.chumlyInfo.markerId)) {
				assetPool.Add (chumlyAssetbundle.chumlyInfo.markerId, chumlyAssetbundle);
			}
            this.ReportedCount ++;
			// This counts reports, not successes: with three infos and one failed download,
			// completion still fires after the third report.
			if (ReportedCount == infos.Length && OnPreloadCompeleted!=null)
            {
                OnPreloadCompeleted.Invoke();
            }
        }

		public void RequireChumlyAssetbundle (ChumlyInfo info,OnChumlyAssetbundleHandler handler)
		{
			// A cache hit calls the handler synchronously with a null error.
			if (assetPool.ContainsKey (info.markerId))
			{
				handler.Invoke (assetPool [info.markerId],null);
			} else
			{
				ChumlyAssetbundle chumlyAssetbundle = new ChumlyAssetbundle (context, info);
				// This handler is added before the caller's handler, so the bundle is already
				// pooled when the caller's handler runs.
				chumlyAssetbundle.OnCompleted += this.OnChumlyAssetbundleHandler;
				chumlyAssetbundle.OnCompleted += handler;
				chumlyAssetbundle.Load ();
			}
		}


		private void OnChumlyAssetbundleHandler(ChumlyAssetbundle chumlyAssetbundle,string error)
		{	
			// A failed load is not cached, so the next request loads it again.
			if (string.IsNullOrEmpty (error) && !assetPool.ContainsKey (chumlyAssetbundle.chumlyInfo.markerId)) {
				// A bundle that finishes loading while another with the same marker id is already
				// pooled is handed to the caller but not pooled.
				assetPool.Add (chumlyAssetbundle.chumlyInfo.markerId, chumlyAssetbundle);
			}
		}

				
		public void Release (int markid)
        {
            if (!assetPool.ContainsKey(markid))
                return;
			
            // The entry leaves the pool with its unloading, so a later request loads it again.
            assetPool[markid].Unload();
            assetPool.Remove(markid);
        }
        
        public void Release(int[] markids)
        {
            // Ids that are not in the pool are skipped by the single-id overload.
            foreach( int markid in markids)
            {
                this.Release(markid);
            }
        }
        
        public void Dispose()
        {
            foreach(KeyValuePair<int,ChumlyAssetbundle> kv in assetPool)
            {
                kv.Value.Unload();
            }
        }

    }
}
