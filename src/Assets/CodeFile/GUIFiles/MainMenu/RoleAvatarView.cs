/*
 * Shows an avatar image downloaded from url, with the default sprite in place while nothing is
 * loaded. DownloadImg does nothing once a texture is assigned, and for a player reuses a texture
 * cached in a static field shared by every instance.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 玩家头像：按地址下载头像图片，失败或没有地址时显示默认头像
/// </summary>
public class RoleAvatarView : MonoBehaviour
{
    private static Texture playerAvatar;

    public UITexture avatar;
    public UISprite defaultAvatar;

    public string url;
    public bool isPlayer;
    public bool avatarAssigned;

    public void DownloadImg()
    {
        if (avatarAssigned)
        {
            return;
        }
        if (isPlayer && playerAvatar != null)
        {
            ShowAvatar(playerAvatar);
            return;
        }
        ShowAvatar(null);
        // StartCoroutine needs an active object, so an inactive one keeps the default avatar and
        // starts no download.
        if (!string.IsNullOrEmpty(url) && gameObject.activeInHierarchy)
        {
            StartCoroutine(Download(url));
        }
    }

    private IEnumerator Download(string address)
    {
        WWW www = new WWW(address);
        yield return www;
        // The address != url check drops a download that finished after url was changed to another
        // address.
        if (!string.IsNullOrEmpty(www.error) || www.bytes == null || www.bytes.Length == 0 || address != url)
        {
            yield break;
        }
        Texture2D texture = www.texture;
        texture.name = address;
        if (isPlayer)
        {
            playerAvatar = texture;
        }
        ShowAvatar(texture);
    }

    private void ShowAvatar(Texture texture)
    {
        avatarAssigned = texture != null;
        avatar.mainTexture = texture;
        avatar.gameObject.SetActive(texture != null);
        defaultAvatar.gameObject.SetActive(texture == null);
    }
}
