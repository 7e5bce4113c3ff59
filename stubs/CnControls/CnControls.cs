// Stand-in for CnControls (joystick): the game's files only name its namespace (using CnControls;) and call nothing of it.
namespace CnControls
{
    internal static class NamespaceOnly
    {
    }
}
