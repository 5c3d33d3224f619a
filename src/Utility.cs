/*
 * Keeps numbers and strings in memory only as seed-scrambled byte arrays, and detects when those
 * bytes change without going through the Param setter. Each CryptValue<T> encodes its value with
 * PackUtility.cryptXOR and its own seed, then decodes it again on every Param read. It also keeps
 * a snapshot of the last accepted bytes and a flag that legitimate writes set. CheckIllegal
 * compares the live bytes with that snapshot, and CheckCryptValueIllegal runs the check over a
 * whole list.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;


public class Utility {

    public Utility () {
	}

    /// <summary>
    /// Calls CheckIllegal on every element without stopping at the first hit, because each call
    /// also resyncs that value's snapshot. Returns false for a null list and true when at least one
    /// value reports a change.
    /// </summary>
    public static bool CheckCryptValueIllegal(List<ICryptValue> list)
    {
        if (list == null) return false;

        int error = 0;

        foreach (var v in list)
        {
            if (v.CheckIllegal())
            {
                error++;
            }
        }

        return error > 0;
    }

    // --------------------------------------------------------------

    public interface ICryptValue
    {
        bool CheckIllegal();
    }

    // --------------------------------------------------------------

    //  CryptValue
    [System.Serializable]
    public class CryptValue<T> : ICloneable, ICryptValue where T : IEquatable<T>
    {
        /// <summary>
        /// Per-instance key handed to cryptXOR. Only mParam carries SerializeField, so the seed is
        /// not part of Unity's serialized data.
        /// </summary>
        uint mSeed = 0;

        [SerializeField]
        byte[] mParam;

        /// <summary>
        /// The constructor and the Param setter set this to mark a write as legitimate, so the next
        /// CheckIllegal adopts the changed bytes instead of reporting them.
        /// </summary>
        bool IsChangeFlag = false;
        /// <summary>
        /// Encoded bytes as last accepted by CheckIllegal, compared against mParam to spot changes
        /// made outside the setter.
        /// </summary>
        byte[] ParamOld = null;

        /// <summary>
        /// Scratch buffer for decoding, sized once at construction, so reads never alter mParam
        /// itself.
        /// </summary>
        byte[] mParamCopy;


        public CryptValue(T param, uint seed = 0)
        {
            // A seed of 0 means no key was supplied, so a random one is drawn.
            if (seed == 0)
            {
                seed = GetKey();
            }

            this.mSeed = seed;
            this.mParam = this.Xor(param);
            mParamCopy = this.mParam.Clone() as byte[];

            this.IsChangeFlag = true;
            this.ParamOld = this.mParam.Clone() as byte[];
        }

        public CryptValue() : this(default(T), 0)
        {
        }

        static uint GetKey()
        {
            return (uint)UnityEngine.Random.Range(0, Int32.MaxValue);
        }

        private T Xor(byte[] n)
        {
            // Decoding works on the scratch copy, and the same cryptXOR call with the same seed
            // serves both encoding and decoding.
            Array.Copy(n, mParamCopy, mParamCopy.Length);
            PackUtility.cryptXOR(mParamCopy, 0, mParamCopy.Length, this.mSeed);

            object o = bytesToObject(mParamCopy);

            if (o == null)
                return default(T);

            return (T)o;
        }

        private byte[] Xor(T n)
        {
            byte[] bytes = objectToBytes(n);

            if (bytes != null)
            {
                PackUtility.cryptXOR(bytes, 0, bytes.Length, this.mSeed);
            }

            return bytes;
        }

        public T Param
        {
            set
            {
                // Keeps the previous encoded bytes before replacing them; the flag set below lets
                // the next check adopt the new bytes.
                Array.Copy(this.mParam, this.ParamOld, this.ParamOld.Length);
                this.mParam = this.Xor(value);

                this.IsChangeFlag = true;
            }

            get { return this.Xor(this.mParam); }
        }

        public uint Seed
        {
            get { return this.mSeed; }
        }

        public virtual bool CheckIllegal()
        {
            Action SetMemOld = () =>
            {
                this.IsChangeFlag = false;
                Array.Copy(this.mParam, this.ParamOld, this.ParamOld.Length);
            };

            Action SetMemNow = () =>
            {
                if (this.IsChangeFlag)
                {
                    Array.Copy(this.mParam, this.ParamOld, this.ParamOld.Length);
                    this.IsChangeFlag = false;
                }
            };

            // Despite its name, IsSame is true when the bytes differ from the snapshot while no
            // setter write is pending. For example, after Param = 5 and one check the flag is
            // clear, so a later direct edit of mParam makes this true.
            bool IsSame = (!this.IsChangeFlag && !this.mParam.SequenceEqual(this.ParamOld));

            if (IsSame)
            {
                Debug.Log("<color=#9600FF>++++++++++++++++++++++ CheckIllegal 1 : mParam({0}), ParamOld({1})</color>", this.mParam, this.ParamOld);
                // Adopting the altered bytes means the same change is reported only once.
                SetMemOld();
                return true;
            }

            // A pending setter write is accepted here by copying the new bytes into the snapshot
            // and clearing the flag.
            SetMemNow();
            return false;
        }

        public object Clone()
        {
            // MemberwiseClone is shallow: the clone shares the mParam, ParamOld and mParamCopy
            // arrays with the original.
            return this.MemberwiseClone();
        }

        byte[] objectToBytes(object obj)
        {
            // Null gives TypeCode.Empty and, like any type other than the seven listed, yields
            // null.
            TypeCode typeCode = Convert.GetTypeCode(obj);

            switch (typeCode)
            {
                case TypeCode.Int32:
                    return BitConverter.GetBytes((int)obj);

                case TypeCode.UInt32:
                    return BitConverter.GetBytes((uint)obj);

                case TypeCode.Single:
                    return BitConverter.GetBytes((float)obj);

                case TypeCode.Int64:
                    return BitConverter.GetBytes((long)obj);

                case TypeCode.UInt64:
                    return BitConverter.GetBytes((ulong)obj);

                case TypeCode.Double:
                    return BitConverter.GetBytes((double)obj);

                case TypeCode.String:
                    return Encoding.UTF8.GetBytes((string)obj);
            }

            return null;
        }


        object bytesToObject(byte[] bytes)
        {
            // Picks the decoder from T, not from the bytes. The numeric readers take the first 4
            // bytes for int, uint and float and the first 8 for long, ulong and double.
            TypeCode typeCode = Type.GetTypeCode(typeof(T));

            switch (typeCode)
            {
                case TypeCode.Int32:
                    return BitConverter.ToInt32(bytes, 0);

                case TypeCode.UInt32:
                    return BitConverter.ToUInt32(bytes, 0);

                case TypeCode.Single:
                    return BitConverter.ToSingle(bytes, 0);

                case TypeCode.Int64:
                    return BitConverter.ToInt64(bytes, 0);

                case TypeCode.UInt64:
                    return BitConverter.ToUInt64(bytes, 0);

                case TypeCode.Double:
                    return BitConverter.ToDouble(bytes, 0);

                case TypeCode.String:
                    return Encoding.UTF8.GetString(bytes);
            }

            return null;
        }
    }

    // --------------------------------------------------------------

    [System.Serializable]
    public class CryptInt : CryptValue<int>
    {
        /// <summary>
        /// Passing seed 0 makes each instance draw its own random key.
        /// </summary>
        public CryptInt(int param = 0) : base(param, 0)
        {
        }
    }

    [System.Serializable]
    public class CryptFloat : CryptValue<float>
    {
        /// <summary>
        /// Like CryptInt, each instance gets a random seed.
        /// </summary>
        public CryptFloat(float param = 0) : base(param, 0)
        {
        }
    }

}
