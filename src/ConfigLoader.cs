/*
 * Other code, such as the table helpers, reads the static Config directly, so it must wait for
 * ConfigLoadFinish. LoadConfig is an iterator and does nothing until a coroutine runner steps
 * through it.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using gamedef;
using ProtoBuf;

/// <summary>
/// 读取配置表: Resources 下 protobuf 序列化的 ClientConfig, 读取完毕发出 ConfigLoadFinish
/// </summary>
public class ConfigLoader
{
    public static ClientConfig Config;

    public static event Action ConfigLoadFinish;

    public static IEnumerator LoadConfig(string fileName)
    {
        yield return null;

        // Only the bare name is used: "Data/client.bytes" becomes "client", so the asset must sit
        // at the top level of a Resources folder.
        TextAsset asset = Resources.Load<TextAsset>(Path.GetFileNameWithoutExtension(fileName));
        if (asset == null)
        {
            Debug.LogError("配置文件不存在:" + fileName);
            // When the asset is missing, Config keeps its previous value and ConfigLoadFinish is
            // not raised.
            yield break;
        }
        using (MemoryStream stream = new MemoryStream(asset.bytes))
        {
            Config = Serializer.Deserialize<ClientConfig>(stream);
        }

        if (ConfigLoadFinish != null)
        {
            ConfigLoadFinish();
        }
    }
}
