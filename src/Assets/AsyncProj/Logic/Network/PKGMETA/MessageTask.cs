/*
 * Lists task ids whose values match the MSGID constants for the task list notification, the reward
 * request and the reward response.
 */
namespace PKGMETA
{
    public enum MessageTask
    {
        TASK_LIST_NOTIFY=1125,
        TASK_GET_REWARD_REQ=1126,
        TASK_GET_REWARD_NEW_RSP=1210,
    }
}
