/*
 * Declares a Settings class that has no members.
 */
namespace WindowsFormsApplication1
{
    class Settings
    {
    }
}
