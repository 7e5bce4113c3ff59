// The namespace that the FenneTor menus name with a using; nothing of it is called.
namespace OvSDKUtilFunc
{
}
