// The namespace that PlayerStamina names with a using; nothing of it is called.
namespace DeviceInfo
{
}
