/*
 * Parameterless void callback type for change handlers.
 */
namespace UReact
{
	public delegate void ChangeHandlerDelegate();
}
