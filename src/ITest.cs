/// <summary>
/// Empty marker interface of the test model Fuckee.
/// </summary>
public interface ITest
{
}
