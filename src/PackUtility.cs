/*
 * Provides reversible in-place byte scrambling for packed binary data, plus little-endian int
 * helpers. A text key is hashed by getIntHashFromText into a non-negative int. That hash picks one
 * KeyData entry and also seeds the xorshift stream and the optional 16-bit LFSR stream.
 * cryptDataFromKey runs crypt over a whole range, while cryptBlockDataFromKey wraps a whole-range
 * XOR around crypt applied to spaced blocks. To decrypt, call the same entry point with encrypt
 * false and the same key, start and size.
 */
using UnityEngine;
using System.IO;
using System;

/// <summary>
/// バイナリデータパック処理ユーティリティ。
/// </summary>
public class PackUtility
{
    /// <summary>
    /// Each entry holds tap offsets, a round count and a starting XOR byte, which are passed
    /// straight to crypt; the tap arrays are shared by every call, so crypt clones one before
    /// reversing it.
    /// </summary>
    public static readonly KeyData[] c_cryptList = new KeyData[] {
        new KeyData( new int[] {134, 135, 164, 165}, 7, 117 ),
        new KeyData( new int[] {17, 18, 124, 125 }, 4, 83 ),
        new KeyData( new int[] {62, 63, 121, 122 }, 8, 252 ),
        new KeyData( new int[] {42, 44, 105, 107 }, 3, 33 ),
        new KeyData( new int[] {25, 27, 152, 154 }, 5, 202 ),
        new KeyData( new int[] {54, 55, 69, 70 }, 4, 120 ),
        new KeyData( new int[] {99, 101, 126, 128 }, 6, 180 ),
        new KeyData( new int[] {45, 46, 115, 116 }, 3, 61 ),
        new KeyData( new int[] {151, 153, 166, 168 }, 9, 68 ),
        new KeyData( new int[] {39, 40, 148, 149 }, 5, 198 ),
    };

    /// <summary>
    /// 暗号化復号化。
    /// </summary>
    /// <param name="encrypt">暗号化か。</param>
    /// <param name="bytesData">対象データ。</param>
    /// <param name="startIndex">開始インデックス。</param>
    /// <param name="dataSize">適用データ。</param>
    /// <param name="tapOrg">タップ情報。</param>
    /// <param name="roundCount">ラウンド数。</param>
    /// <param name="baseXOR">初期値。</param>
    /// <param name="enableCryptEx">判定拡張。</param>
    /// <param name="exKey">拡張キー。</param>
    public static void crypt(bool encrypt, byte[] bytesData, int startIndex,
                            int dataSize, int[] tapOrg, int roundCount, byte baseXOR,
                            bool enableCryptEx = false, int exKey = 0)
    {
        //暗号化・復号時のタップ修正
        int[] taps;
        // Encryption reads the tap array as given; decryption reverses a clone, leaving the shared
        // c_cryptList entry untouched.
        if (encrypt)
        {
            //暗号化
            taps = tapOrg;
        }
        else
        {
            //復号化
            taps = (int[])tapOrg.Clone();
            Array.Reverse(taps);
        }

        //暗号化拡張
        if (encrypt)
        {
            if (enableCryptEx)
            {
                int b = exKey;
                for (int i = 0; i < dataSize; i++)
                {
                    //初期値XOR（元データ）
                    bytesData[startIndex + i] ^= baseXOR;

                    // A 16-bit LFSR seeded with exKey: bits 0, 2, 3 and 5 are XORed into a
                    // feedback bit that enters at bit 15, and the low byte of the new state is
                    // XORed into the byte after baseXOR.
                    int bit = ((b >> 0) ^ (b >> 2) ^ (b >> 3) ^ (b >> 5)) & 1;
                    b = ((b >> 1) | (bit << 15)) & 0xFFFF;

                    //プロットXOR
                    bytesData[startIndex + i] ^= (byte)(b & 0xFF);
                }
            }
            else
            {
                for (int i = 0; i < dataSize; i++)
                {
                    //初期値XOR（元データ）
                    bytesData[startIndex + i] ^= baseXOR;
                }
            }
        }

        //処理数
        int calcCount = dataSize * roundCount;

        //暗号化・復号でループ処理回り順が違うので初期化
        int targetIndex = encrypt ? 0 : 1;
        // Each step replaces one byte with itself XORed with the bytes at the tap offsets from
        // targetIndex, skipping any tap that lands on that byte, so a step only reads other bytes
        // and can be undone by repeating it. Encryption moves calcIndex downward from dataSize-1
        // with wrap-around, and its last step handles index 0 with targetIndex 1. Decryption
        // starts exactly there and moves upward, replaying the steps in reverse. With dataSize 0
        // there are no steps.
        for (int c = 0; c < calcCount; c++)
        {
            // calcIndex is the byte just before targetIndex, wrapping: with dataSize 10 and
            // targetIndex 0 it is 9.
            int calcIndex = (targetIndex + dataSize - 1) % dataSize;//対象インデックス

            //対象データ初期化
            byte init = bytesData[startIndex + calcIndex];

            //所定座標のタップ地点にあるバイトデータでXOR演算
            foreach (int taskPosAdd in taps)
            {
                //タップ座標
                int taskPos = (targetIndex + taskPosAdd) % dataSize;

                //計算対象なら計算
                if (calcIndex != taskPos)
                {
                    // Taps wrap modulo dataSize, so in a 10-byte range a tap of 23 from
                    // targetIndex 0 reads index 3; two taps landing on the same byte cancel out.
                    init ^= bytesData[startIndex + taskPos];
                }
            }

            //適用
            bytesData[startIndex + calcIndex] = init;

            // 対象インデクッスを移動
            if (encrypt)
                --targetIndex;
            else
                ++targetIndex;

            //インデックスの範囲を制限
            if (encrypt)
            {
                if (0 > targetIndex)
                    targetIndex = dataSize - 1;
            }
            else
            {
                if (dataSize <= targetIndex)
                    targetIndex = 0;
            }
        }

        // 復号化
        if (!encrypt)
        {
            //暗号化拡張
            if (enableCryptEx)
            {
                // Decryption rebuilds the same LFSR sequence from exKey and strips both XOR
                // layers; XOR commutes, so removing them in the opposite order still restores each
                // byte.
                int b = exKey;
                for (int i = 0; i < dataSize; i++)
                {
                    int bit = ((b >> 0) ^ (b >> 2) ^ (b >> 3) ^ (b >> 5)) & 1;
                    b = ((b >> 1) | (bit << 15)) & 0xFFFF;

                    //プロットXOR
                    bytesData[startIndex + i] ^= (byte)(b & 0xFF);

                    //初期値XOR（元データ）
                    bytesData[startIndex + i] ^= baseXOR;
                }
            }
            else
            {
                for (int i = 0; i < dataSize; i++)
                {
                    //初期値XOR（元データ）
                    bytesData[startIndex + i] ^= baseXOR;
                }
            }
        }
    }

    /// <summary>
    /// XORRandをベースにしたXOR暗号化
    /// </summary>
    public static void cryptXOR(byte[] bytesData, int startIndex, int dataSize, uint baseValue)
    {
        // Xorshift128 step with the seed in the first state word and fixed values in the other
        // three; each byte is XORed with the low byte of the new w, so a second call with the same
        // baseValue restores the data.
        uint xsh = baseValue;
        uint y = 362436069;
        uint z = 521288629;
        uint w = 88675123;
        for (int i = 0; i < dataSize; i++)
        {
            uint t = (xsh ^ (xsh << 11));
            xsh = y;
            y = z;
            z = w;
            w = (w ^ (w >> 19)) ^ (t ^ (t >> 8));
            bytesData[startIndex + i] ^= (byte)(w & 0xFF);
        }
    }

    public static void cryptXOR(MemoryStream memoryStream, int startIndex, int dataSize, uint baseValue)
    {
        uint xsh = baseValue;
        uint y = 362436069;
        uint z = 521288629;
        uint w = 88675123;
        // Works on a copy from ToArray, so startIndex counts from the start of the stream's
        // contents whatever Position is; the whole buffer is then written back from offset 0,
        // leaving Position at the end of the data.
        byte[] bytesData = memoryStream.ToArray();
        for (int i = 0; i < dataSize; i++)
        {
            uint t = (xsh ^ (xsh << 11));
            xsh = y;
            y = z;
            z = w;
            w = (w ^ (w >> 19)) ^ (t ^ (t >> 8));
            bytesData[startIndex + i] ^= (byte)(w & 0xFF);
        }
        memoryStream.Seek(0, SeekOrigin.Begin);
        memoryStream.Write(bytesData, 0, bytesData.Length);
    }

    public static void cryptXOR_Signed(byte[] bytesData, int startIndex, int dataSize, int baseValue)
    {
        int xsh = baseValue;
        int y = 362436069;
        int z = 521288629;
        int w = 88675123;
        for (int i = 0; i < dataSize; i++)
        {
            // Same structure as cryptXOR, but in signed ints: each right shift is masked to drop
            // sign-extended bits and the state is held to 31 bits, so its bytes can differ from
            // cryptXOR's and data must be undone with the variant that scrambled it.
            int t = (xsh ^ (xsh << 11)) & 0x7FFFFFFF;
            xsh = y;
            y = z;
            z = w;
            w = (w ^ ((w >> 19) & 0x7FFFF) ^ (t ^ ((t >> 8) & 0xFF))) & 0x7FFFFFFF;
            bytesData[startIndex + i] ^= (byte)(w & 0xFF);
        }
    }

    /* X 方向右ローテーション */
    public static uint bitRotate_r(uint x, int n)
    {
        // m keeps the low n bits, which wrap to the top: x = 1 and n = 1 give 0x80000000. With n =
        // 0, m is 0 and x comes back unchanged.
        uint m = (1U << n) - 1;
        return ((x >> n) & 0xFFFFFFFF) | ((m & x) << (32 - n));
    }

    /* X 方向左ローテーション */
    public static uint bitRotate_l(uint x, int n)
    {
        // m keeps the top n bits, which wrap to the bottom: x = 0x80000000 and n = 1 give 1.
        uint m = 0xFFFFFFFF & ~((1U << (32 - n)) - 1);
        return ((x << n) & 0xFFFFFFFF) | ((m & x) >> (32 - n));
    }

    /// <summary>
    /// テキストHash取得
    /// </summary>
    public static int getIntHashFromText(string text)
    {
        int len = text.Length;
        uint val = 0;
        for (int i = 0; i < len; i++)
        {
            // Each character is rotated right by (i+1) mod 32 bits and added, and the mask after
            // each addition keeps the sum in 0..0x7FFFFFFF, so the hash is never negative. For "A"
            // at index 0, 65 rotated by 1 is 0x80000020, masked to 32.
            val += bitRotate_r(text[i], (i + 1) % 32);
            val &= 0x7FFFFFFF;
        }
        return (int)val;
    }

    /// <summary>
    /// Int値登録（リトルエンディアン
    /// </summary>
    public static void setBytesFromInt_LE(byte[] bytes, int index, int dataValue)
    {
        // Writes the low byte first, so 0x12345678 becomes 78 56 34 12; index+3 must be inside the
        // array.
        bytes[index + 0] = (byte)((dataValue >> 0) & 0xFF);
        bytes[index + 1] = (byte)((dataValue >> 8) & 0xFF);
        bytes[index + 2] = (byte)((dataValue >> 16) & 0xFF);
        bytes[index + 3] = (byte)((dataValue >> 24) & 0xFF);
    }

    /// <summary>
    /// Int値取得（リトルエンディアン）
    /// </summary>
    public static int getIntFromBytes_LE(byte[] data, int index)
    {
        // Inverse of setBytesFromInt_LE; shifting the top byte by 24 restores the sign bit, so
        // negative values round-trip.
        return data[index + 3] << 24 | data[index + 2] << 16 | data[index + 1] << 8 | data[index + 0];
    }

    /// <summary>
    /// 暗号キー取得。
    /// </summary>
    public static KeyData getCryptKeyFromHash(int intHash)
    {
        // intHash must be non-negative to give a valid index; hashes from getIntHashFromText
        // always are.
        return c_cryptList[intHash % c_cryptList.Length];
    }

    /// <summary>
    /// 暗号と復号。
    /// </summary>
    public static void cryptDataFromKey(bool encrypt, byte[] data, int startIndex, int endSize, string key, bool enableCryptEx = false)
    {
        int keyHash = getIntHashFromText(key);
        KeyData keyData = getCryptKeyFromHash(keyHash);
        // The LFSR seed XORs the hash's upper 16 bits with its lower 16 bits (shift binds tighter
        // than &, and & tighter than ^), so it fits in 16 bits.
        crypt(encrypt, data, startIndex, endSize, keyData._taps, keyData._round, keyData._xor, enableCryptEx, keyHash >> 16 ^ keyHash & 0xFFFF);
    }

    public static void cryptBlockDataFromKey(bool encrypt, byte[] data, int startIndex, int endSize, string key)
    {
        int sizeAll = endSize;
        // endSize is the length of the range; zero or less returns before any byte is touched.
        if (0 >= sizeAll) return;
        int keyHash = getIntHashFromText(key);
        // The whole-range xorshift layer is applied first when encrypting and last when
        // decrypting, so the two layers come off in reverse order.
        if (encrypt)
        {
            cryptXOR(data, startIndex, endSize, (uint)keyHash);
        }
        // blockSize is 400 to 450 bytes. chunkPos, the distance between block starts, is sizeAll
        // divided by 20 to 26, raised to at least blockSize, so blocks never overlap. For 100000
        // bytes with divisor 25 and blockSize 420, blocks start every 4000 bytes and only their
        // first 420 bytes get the tap mixing. For 5000 bytes the stride rises to 420 and the
        // blocks tile the range.
        int blockSize = keyHash % 51 + 400;
        int chunkPos = sizeAll / (keyHash % 7 + 20);
        KeyData keyData = getCryptKeyFromHash(keyHash);
        if (chunkPos < blockSize)
        {
            chunkPos = blockSize;
        }
        int s = 0;
        while (true)
        {
            int cs = blockSize;
            // The final block is cut to the bytes left, so it can be shorter than blockSize.
            if (s + cs > sizeAll)//overed rest
            {
                cs = sizeAll - s;
            }
            crypt(encrypt, data, startIndex + s, cs, keyData._taps, keyData._round, keyData._xor);
            s += chunkPos;
            if (s >= sizeAll)
            {
                break;
            }
        }
        if (!encrypt)
        {
            cryptXOR(data, startIndex, endSize, (uint)keyHash);
        }
    }

    /// <summary>
    /// 暗号化キークラス。
    /// </summary>
    public class KeyData
    {
        /// <summary>
        /// Stores the array it is given, so the taps stay shared with c_cryptList.
        /// </summary>
        public int[] _taps;
        public int _round;
        public byte _xor;
        public KeyData(int[] taps, int round, byte xor)
        {
            this._taps = taps;
            this._round = round;
            this._xor = xor;
        }
    }
}
