/*
 * Lists mails in a grid. On enable it subscribes UpdateView to MSG_REFRESHMAIL and builds once,
 * and it unsubscribes on disable. UpdateView clears the grid, then adds one MailItem per cell:
 * friend mails first, then system mails, each in dictionary enumeration order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 邮件面板：列出好友邮件和系统邮件
/// </summary>
public class MailMenuController : MonoBehaviour
{
    public UIGrid grid;
    public GameObject itemPrefab;

    void OnEnable()
    {
        EventManager.RegisterHandler("MSG_REFRESHMAIL", UpdateView);
        UpdateView();
    }

    void OnDisable()
    {
        EventManager.RemoveHandler("MSG_REFRESHMAIL", UpdateView);
    }

    public void UpdateView()
    {
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
        grid.transform.DetachChildren();
        PlayerMail mail = DataManager.GetInstance().mail;
        foreach (Dictionary<uint, MailCell> mails in new[] { mail.friendMails, mail.sysMails })
        {
            foreach (MailCell cell in mails.Values)
            {
                NGUITools.AddChild(grid.gameObject, itemPrefab).GetComponent<MailItem>().Mail = cell;
            }
        }
        grid.Reposition();
    }
}
