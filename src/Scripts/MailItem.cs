/*
 * Setting Mail keeps the MailCell and fills the sender, icon and count from it. The take button
 * then asks the mail data to claim that mail by its id and send type.
 */
using UnityEngine;

/// <summary>
/// 邮件面板的一行：发件人、附件图标和数量，领取按钮
/// </summary>
public class MailItem : MonoBehaviour
{
    public UILabel senderName;
    public UISprite icon;
    public UILabel itemNum;

    MailCell mail;

    public MailCell Mail
    {
        set
        {
            mail = value;
            senderName.text = mail.senderName;
            icon.spriteName = mail.iconName;
            itemNum.text = mail.itemNum.ToString();
        }
    }

    //领取
    public void OnClickTake()
    {
        DataManager.GetInstance().mail.SendGetMailREQ(mail.mailId, mail.sendType);
    }
}
