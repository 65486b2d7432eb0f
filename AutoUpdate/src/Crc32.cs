/*
 * Computes the standard CRC-32 checksum through the HashAlgorithm pipeline. A precomputed
 * 256-entry table lets HashCore fold each input byte into the running _crc with a single lookup.
 * HashFinal then inverts the value, stores it in CrcValue and returns it as four big-endian bytes.
 */
using System;
using System.Security.Cryptography;

namespace AutoUpdate
{
    /// <summary>
    /// The standard CRC-32 (as used in zip files: reflected polynomial 0xEDB88320, initial value and final xor 0xFFFFFFFF)
    /// </summary>
    public class Crc32 : HashAlgorithm
    {
        private static readonly uint[] _table = CreateTable();

        private uint _crc;

        public uint CrcValue
        {
            get;
            private set;
        }

        public Crc32()
        {
            HashSizeValue = 32;
            Initialize();
        }

        public override void Initialize()
        {
            _crc = 0xFFFFFFFF;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            for (int i = ibStart; i < ibStart + cbSize; i++)
            {
                // The low byte of crc xor input selects a table entry that stands for shifting
                // those 8 bits out, and the remaining 24 bits move down by one byte.
                _crc = _table[(_crc ^ array[i]) & 0xFF] ^ (_crc >> 8);
            }
        }

        protected override byte[] HashFinal()
        {
            //stored here: the framework may call Initialize() straight after this
            CrcValue = _crc ^ 0xFFFFFFFF;
            byte[] hash = BitConverter.GetBytes(CrcValue);
            // GetBytes follows machine byte order, so the bytes are reversed on little-endian
            // machines; for the check input "123456789" the hash is always CB F4 39 26 and
            // CrcValue is 0xCBF43926.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(hash);
            }
            return hash;
        }

        private static uint[] CreateTable()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint value = i;
                for (int bit = 0; bit < 8; bit++)
                {
                    value = (value & 1) != 0 ? (value >> 1) ^ 0xEDB88320 : value >> 1;
                }
                table[i] = value;
            }
            return table;
        }
    }
}
