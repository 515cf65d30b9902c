namespace ActiveStore
{
    /// <summary>
    /// Models are identified by UID, which is unique only within one type.
    /// Implementers supply IASSerialize members as well as Save, Delete and Pull.
    /// </summary>
    public interface IASModel: IASSerialize
    {
        int UID{ get; set;}

        void Save();

        void Delete();

        void Pull();
    }
}
