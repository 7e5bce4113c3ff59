/*
 * Parses a binary resource table held in a TextAsset: a 140-byte header, then `count` records of
 * `size` bytes each. Each record is indexed by the int32 in its first four bytes. LoadResource
 * pulls the asset from Resources and passes it to LoadData. The resulting ResData holds the record
 * bytes and a key-to-index map. LoadItem and LoadAllItems copy one record at a time and let the
 * record type fill itself through its load method, while GetItemData returns a raw copy of one
 * record by index.
 */
using System.Collections.Generic;
using System.IO;
using OvRes;
using UnityEngine;

public static class OvResLoader
{
    public class RESHEAD
    {
        public int magic;
        public int version;
        public int size;
        public int count;
        public byte[] metalibHash;
        public int resVersion;
        public ulong createTime;
        public byte[] resEncording;
        public byte[] contentHash;
        public byte[] reserved;
    }

    public class ResData
    {
        public int itemCount;
        public int itemSize;
        public byte[] rawData;
        public Dictionary<int, int> keyDictionary;
    }

    public const int TRES_TRANSLATE_METALIB_HASH_LEN = 36;
    public const int TRES_ENCORDING_LEN = 32;
    /// <summary>
    /// The sum of the header fields read below: four ints (16), metalib hash (36), resVersion (4),
    /// createTime (8), encoding (32), content hash (36) and reserved (8) come to 140 bytes.
    /// </summary>
    public const int FILE_HEAD_LENGTH = 140;

    public static ResData LoadData(TextAsset asset)
    {
        var head = new RESHEAD();
        head.metalibHash = new byte[TRES_TRANSLATE_METALIB_HASH_LEN];
        head.resEncording = new byte[TRES_ENCORDING_LEN];
        head.contentHash = new byte[TRES_TRANSLATE_METALIB_HASH_LEN];
        head.reserved = new byte[8];

        var result = new ResData();

        using (MemoryStream ms = new MemoryStream(asset.bytes))
        using (BinaryReader reader = new BinaryReader(ms))
        {
            // A file of exactly 140 bytes is rejected as well, so a table with no records cannot
            // load. The asset is unloaded on each failure path before null is returned.
            if (ms.Length <= FILE_HEAD_LENGTH)
            {
                GameDebug.LogError("Data size smaller than the header");
                Resources.UnloadAsset(asset);
                return null;
            }

            // read header
            head.magic = reader.ReadInt32();
            head.version = reader.ReadInt32();
            head.size = reader.ReadInt32();
            head.count = reader.ReadInt32();
            reader.Read(head.metalibHash, 0, TRES_TRANSLATE_METALIB_HASH_LEN);
            head.resVersion = reader.ReadInt32();
            head.createTime = reader.ReadUInt64();
            reader.Read(head.resEncording, 0, TRES_ENCORDING_LEN);
            // 44 = 36 content-hash bytes + 8 reserved bytes, which leaves the stream at offset
            // 140, where the records begin.
            ms.Position += 44; // content hash and reserved


            // For example, size 24 and count 10 give 240 bytes of records, so the file must be at
            // least 380 bytes long. Longer files are accepted, and their trailing bytes are
            // ignored.
            int dataSize = head.size * head.count;

            if (dataSize + FILE_HEAD_LENGTH > ms.Length)
            {
                GameDebug.LogError("Invalid data size");
                Resources.UnloadAsset(asset);
                return null;
            }

            result.itemSize = head.size;
            result.itemCount = head.count;

            // read data
            byte[] data = new byte[dataSize];
            ms.Read(data, 0, dataSize);
            result.rawData = data;
        }

        // fill dictionary
        var dict = new Dictionary<int, int>();
        for (int i = 0; i < result.itemCount; i++)
        {
            int position = result.itemSize * i;
            int key = System.BitConverter.ToInt32(result.rawData, position);
            dict.Add(key, i);
        }

        result.keyDictionary = dict;

        return result;
    }

    public static ResData LoadResource(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        var result = LoadData(asset);
        // The asset is released once parsing is done; rawData is its own array, filled by the
        // stream read.
        Resources.UnloadAsset(asset);
        return result;
    }

    public static byte[] GetItemData(ResData resData, int index)
    {
        // The index is not checked against itemCount. A position past the end of rawData makes
        // BlockCopy throw.
        int position = index * resData.itemSize;
        var result = new byte[resData.itemSize];
        System.Buffer.BlockCopy(resData.rawData, position, result, 0, result.Length);
        return result;
    }


    public static T LoadItem<T>(ResData resData, int key) where T : class, tsf4g_csharp_interface, new()
    {
        // An unknown key logs an error and returns null instead of throwing.
        if (!resData.keyDictionary.ContainsKey(key))
        {
            GameDebug.LogError("Invalid key");
            return null;
        }

        int index = resData.keyDictionary[key];
        int position = index * resData.itemSize;
        var info = new byte[resData.itemSize];
        System.Buffer.BlockCopy(resData.rawData, position, info, 0, info.Length);

        var result = new T();
        int offset = 0;
        // Deserialization starts at offset 0 of the copied record, and the whole record length is
        // offered to load.
        result.load(ref info, info.Length, ref offset);
        return result;
    }

    public static Dictionary<int, T> LoadAllItems<T>(ResData resData) where T : class, tsf4g_csharp_interface, new()
    {
        Dictionary<int, T> result = new Dictionary<int, T>();

        for (int i = 0; i < resData.itemCount; i++)
        {
            int position = i * resData.itemSize;
            byte[] info = new byte[resData.itemSize];
            System.Buffer.BlockCopy(resData.rawData, position, info, 0, info.Length);

            T item = new T();
            int offset = 0;
            item.load(ref info, info.Length, ref offset);

            // The key is read from the copied record, just as LoadData builds its map. A duplicate
            // key makes Add throw.
            int key = System.BitConverter.ToInt32(info, 0);
            result.Add(key, item);
        }

        return result;
    }
}
