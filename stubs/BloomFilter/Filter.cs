// Stand-in for BloomFilter.Filter<T> (the C# Bloom filter the game's word lists were saved with):
// a plain Bloom filter (bit array, k hash positions by double hashing), [Serializable]: the game only
// reads one from the Words*.bin files (BinaryFormatter sets its fields) and asks Contains. Hashing is
// FNV-1a 64 over the item's UTF-8 text with a final mix, so it answers the same in every process.
using System;
using System.Globalization;
using System.Text;

namespace BloomFilter
{
    [Serializable]
    public class Filter<T>
    {
#pragma warning disable CS0649   // set by BinaryFormatter
        private readonly int[] bits;
        private readonly int bitCount;
        private readonly int hashCount;
#pragma warning restore CS0649

        public bool Contains(T item)
        {
            ulong h = Hash(item);
            for (int i = 0; i < hashCount; i++)
            {
                int p = Position(h, i);
                if ((bits[p >> 5] & (1 << (p & 31))) == 0) return false;
            }
            return true;
        }

        private int Position(ulong h, int i)
        {
            uint h1 = (uint)h, h2 = (uint)(h >> 32) | 1;
            return (int)((h1 + (ulong)i * h2) % (ulong)bitCount);
        }

        private static ulong Hash(T item)
        {
            ulong h = 14695981039346656037UL;
            foreach (byte b in Encoding.UTF8.GetBytes(Convert.ToString(item, CultureInfo.InvariantCulture) ?? string.Empty))
            {
                h ^= b;
                h *= 1099511628211UL;
            }
            h ^= h >> 33; h *= 0xff51afd7ed558ccdUL;
            h ^= h >> 33; h *= 0xc4ceb9fe1a85ec53UL;
            h ^= h >> 33;
            return h;
        }
    }
}
