/*
 * Repeats the task list and reward response values that are also found in MessageTask and MSGID.
 */
namespace PKGMETA
{
    public enum SC_MESSAGE_ID
    {
        SC_MSG_ID_TASK_LIST_NOTIFY=1125,
        SC_MSG_ID_TASK_GET_REWARD_NEW_RSP=1210,
    }
}
