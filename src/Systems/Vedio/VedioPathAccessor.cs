/*
 * Lazily created shared instance that holds one settable video path.
 */
namespace CalmeZo.Systems.Vedio
{
	public class VedioPathAccessor
	{
		private static VedioPathAccessor _instance;

		public VedioPathAccessor ()
		{
		}

		/// <summary>
		/// The constructor is public, so separate instances can also exist.
		/// </summary>
		public static VedioPathAccessor Instance {
			get {
				if (_instance == null) {
					_instance = new VedioPathAccessor ();
				}
				return _instance;
			}
		}

		public string Path {
			set;
			get;
		}
		
	}
}
