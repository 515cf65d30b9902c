namespace ActiveStore
{
	/// <summary>
	/// Implementers supply IASSerialize members as well as Save, Delete and Pull.
	/// </summary>
	public interface IASModel : IASSerialize
	{
		void Save();

		void Delete();

		void Pull();
	}
}
