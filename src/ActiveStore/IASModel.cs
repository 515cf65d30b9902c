namespace ActiveStore
{
    /// <summary>
    /// Models are identified by UID, which is unique only within one type.
    /// </summary>
    public interface IASModel: IASSerialize
    {
        int UID{ get; set;}
    }
}
