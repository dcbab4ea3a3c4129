/*
 * Declares a callback taking a process id and a text string.
 */
namespace iCheck
{
    public delegate void OnOutputDebugStringHandler(int pid, string text);
}
