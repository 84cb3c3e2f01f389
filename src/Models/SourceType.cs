namespace CalmeZo.Models
{
	/// <summary>
	/// Source type.
	/// 开放给AR的最小原则
	/// </summary>
	public enum SourceType
	{
		/// <summary>
		/// The explicit values must be kept if these numbers are exchanged with the host app.
		/// </summary>
		Video=1,
		LocalVideo=2,
		Cenima=3,
		LocalCenima=4,
		Game=5
	}
	
}
