/*
 * Declares a callback type taking an action type and a page number.
 */
namespace Common
{
    public delegate void ShowText(int actionType, int page);
}
