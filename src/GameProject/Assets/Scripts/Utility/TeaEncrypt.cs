/*
 * Encrypts and decrypts byte arrays with a 16-round cipher on 8-byte blocks and a 16-byte key.
 * tea_encrypt prepends a pad-count byte and zero padding so the total length is a multiple of 8.
 * It then turns each block into two little-endian uints, runs encrypt and writes them back.
 * tea_decrypt reverses this block by block and strips the prefix using the first decrypted byte.
 * Both directions derive the four key words through FormatKey, and each block is processed on its
 * own, with no link to its neighbors.
 */
using System;

internal class TeaEncrypt
{
    public static byte[] tea_encrypt(byte[] inbuf, byte[] key)
    {
        int padLen = 0; ;
        // One header byte is counted before padding; e.g. 10 input bytes give remain 3, padLen 5
        // and a 16-byte buffer, while 7 bytes need no padding and give 8.
        int remain = (inbuf.Length + 1) % 8;
        if (remain > 0)
        {
            padLen = 8 - remain;
        }
        int len = inbuf.Length + 1 + padLen;

        byte[] plaintext = new byte[len];
        // The first byte records the pad count so decryption knows how many bytes to skip; zero
        // bytes follow, then the input.
        plaintext[0] = (byte)padLen;
        int i = 1;
        while (padLen>0)
        {
            plaintext[i++] = 0;
            padLen--;
        }
        System.Array.Copy(inbuf, 0, plaintext, i, inbuf.Length);

        byte[] res = new byte[len];

        uint[] k = FormatKey(key);
        uint[] v = new uint[2];

        for (int starPos = 0; starPos < plaintext.Length; starPos += 8)
        {
            v[0] = ConvertByteArrayToUInt(plaintext, starPos);
            v[1] = ConvertByteArrayToUInt(plaintext, starPos + 4);
            encrypt(v, k);
            System.Array.Copy(ConvertUIntToByteArray(v[0]), 0, res, starPos, 4);
            System.Array.Copy(ConvertUIntToByteArray(v[1]), 0, res, starPos + 4, 4);
        }

        return res;
    }

    public static byte[] tea_decrypt(byte[] inbuf, byte[] key)
    {
        int len = inbuf.Length;
        byte[] plaintext = new byte[len];

        uint[] k = FormatKey(key);
        uint[] v = new uint[2];

        for (int starPos = 0; starPos < inbuf.Length; starPos += 8)
        {
            v[0] = ConvertByteArrayToUInt(inbuf, starPos);
            v[1] = ConvertByteArrayToUInt(inbuf, starPos + 4);
            decrypt(v, k);
            System.Array.Copy(ConvertUIntToByteArray(v[0]), 0, plaintext, starPos, 4);
            System.Array.Copy(ConvertUIntToByteArray(v[1]), 0, plaintext, starPos + 4, 4);
        }
        // padLen comes from the first decrypted byte; with padLen 5 and 16 bytes, realLen is 10
        // and the copy starts at offset 6.
        byte padLen = plaintext[0];
        int realLen = len - padLen - 1;


        byte[] res = null;
        try
        {
            res = new byte[realLen];
        }
        catch (System.Exception e)
        {
            GameDebug.Log(e);
            GameDebug.Log("inLen = " + len + " plaiLen = " + realLen + " padLen = " + padLen);
        }
        System.Array.Copy(plaintext, padLen + 1, res, 0, realLen);

        return res;
    }

    /// <summary>
    /// Little-endian: the low byte comes first, so 0x11223344 becomes 44 33 22 11.
    /// </summary>
    private static byte[] ConvertUIntToByteArray(uint v)
    {
        byte[] bytes = new byte[4];
        bytes[0] = (byte)(v & 0xff);
        bytes[1] = (byte)((v >> 8) & 0xff);
        bytes[2] = (byte)((v >> 16) & 0xff);
        bytes[3] = (byte)((v >> 24) & 0xff);
        return bytes;
    }

    private static uint ConvertByteArrayToUInt(byte[] v, int offset)
    {
        // With fewer than four bytes left at offset, this yields 0 instead of reading past the
        // end.
        if (offset + 4 > v.Length) return 0;
        uint res = v[offset];
        res |= ((uint)v[offset + 1]) << 8;
        res |= ((uint)v[offset + 2]) << 16;
        res |= ((uint)v[offset + 3]) << 24;
        return res;
    }

    /// <summary>
    /// Keys shorter than 16 bytes are padded with byte value 32 and longer ones are cut to their
    /// first 16, while an empty key throws; the 16 bytes become four little-endian words.
    /// </summary>
    private static uint[] FormatKey(byte[] key)
    {
        if (key.Length == 0)
        {
            throw new ArgumentException("Key must be between 1 and 16 characters in length");
        }

        byte[] _key = new byte[16];

        if (key.Length < 16)
        {
            System.Array.Copy(key, 0, _key, 0, key.Length);
            for (int i = key.Length; i < 16; ++i)
            {
                _key[i] = 32;
            }
        }
        else
        {
            System.Array.Copy(key, 0, _key, 0, 16);
        }

        uint[] res = new uint[4];

        int resOffset = 0;
        for (int i = 0; i < 16; i += 4)
        {
            res[resOffset++] = ConvertByteArrayToUInt(_key, i);
        }

        return res;
    }


    private static void encrypt(uint[] v, uint[] key)
    {
        uint y = v[0];
        uint z = v[1];
        uint sum = 0;
        uint i;
        uint delta = 0x9e3779b9;
        uint a = key[0];
        uint b = key[1];
        uint c = key[2];
        uint d = key[3];

        // sum grows by delta each round, so after the 16th round it equals delta × 16, the
        // starting sum in decrypt.
        for (i = 0; i < 16; i++)
        {
            sum += delta;
            // y is updated from z, then z from the new y, so decrypt must undo them in the reverse
            // order.
            y += ((z << 4) + a) ^ (z + sum) ^ ((z >> 5) + b);
            z += ((y << 4) + c) ^ (y + sum) ^ ((y >> 5) + d);
        }

        v[0] = y;
        v[1] = z;
    }

    private static void decrypt(uint[] v, uint[] key)
    {
        uint y = v[0];
        uint z = v[1];
        uint sum = 0xC6EF3720;
        uint i;  /* set up */
        uint delta = 0x9e3779b9;  /* a key schedule constant */
        // delta shifted left by 4 is delta × 16 modulo 2^32, the value sum holds after encrypt's
        // last round.
        sum = delta << 4;
        uint a = key[0];
        uint b = key[1];
        uint c = key[2];
        uint d = key[3];

        for (i = 0; i < 16; i++)
        {  /* basic cycle start */
            // Each round subtracts what encrypt added, z before y, and steps sum back afterwards,
            // exactly mirroring encrypt's order.
            z -= ((y << 4) + c) ^ (y + sum) ^ ((y >> 5) + d);
            y -= ((z << 4) + a) ^ (z + sum) ^ ((z >> 5) + b);
            sum -= delta;
        }

        v[0] = y;
        v[1] = z;
    }

}
