/*
 * Gives the task list request 1152 and the task reward request 1126.
 */
namespace PKGMETA
{
    public enum CS_MESSAGE_ID
    {
        CS_MSG_ID_TASK_LIST_REQ=1152,
        CS_MSG_ID_TASK_GET_REWARD_REQ=1126,
    }
}
