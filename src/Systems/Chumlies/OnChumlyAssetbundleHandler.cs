/*
 * Completion callback for a bundle load; error is null or empty on success.
 */
namespace CalmeZo.Systems.Chumlies
{
	public delegate void OnChumlyAssetbundleHandler (ChumlyAssetbundle chumlyAssetbundle,string error);
}
