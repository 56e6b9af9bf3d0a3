/*
 * Decrypts strings that are stored in an embedded manifest resource and looked up by integer id,
 * caching each result. LookupString holds a lock on the cache for the whole lookup. On a miss it
 * opens the resource through BinaryStreamReader the first time, reads key material and derives a
 * mask. It then seeks to an entry, which either redirects to another id or holds flags and a
 * length. The bytes are decrypted with StreamCipher.Decrypt, may be mixed with the assembly's
 * public key token and unpacked by Decompress, and are then turned into a string. The static
 * constructor looks at the frame that triggered type initialization and sets callerFlags and seed,
 * which the first lookup folds into the mask.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable 1591              

internal static class StreamCipher
{
    /// <summary>
    /// Decrypts data in place and returns the same array, reading key[0], key[1] and key[2]. Each
    /// output byte depends on the previous ciphertext byte, so bytes must be processed in order
    /// from index 0.
    /// </summary>
    public static byte[] Decrypt(byte[] key, byte[] data)
    {
        byte keyByte = key[1];
        int length = data.Length;
        // Starts the chain from the data length, so the same key gives a different stream for
        // inputs of different lengths.
        byte previous = (byte)(length + 11 ^ keyByte + 7);
        uint state = (key[0] | (uint)key[2] << 8) + ((uint)previous << 3);
        ushort random = 0;
        for (int i = 0; i < length; i++)
        {
            // One linear congruential step gives 16 bits, which cover two bytes. At i=0 the low
            // byte of state>>16 is used, and at i=1 the high byte left after the shift.
            if ((i & 1) == 0)
            {
                state = state * 214013u + 2531011u;
                random = (ushort)(state >> 16);
            }
            byte mixByte = (byte)random;
            random >>= 8;
            byte encrypted = data[i];
            // Addition binds tighter than XOR here, so this uses previous+3, not previous^3.
            data[i] = (byte)(encrypted ^ keyByte ^ previous + 3 ^ mixByte);
            // The chain keeps the ciphertext byte, not the decrypted one, because data[i] has just
            // been overwritten.
            previous = encrypted;
        }
        return data;
    }
}
internal static partial class StringResources
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    static StringResources()
    {
        int baseValue = -1016008978;
        int offset = 690917451 + baseValue;
        cache = new StringCache((baseValue ^ 804219570) - offset);
        int skipFrames = 1;
        // Skipping one frame drops this constructor, so frame 0 is whatever caused the type to
        // initialize.
        StackTrace stackTrace = new StackTrace(skipFrames, false);
        skipFrames--;
        StackFrame frame = stackTrace.GetFrame(skipFrames);
        int checksum = ~-~-(-~~-~(473223282 + baseValue + offset)) ^ -~-~~-(-~~((446025656 ^ baseValue) - offset));
        MethodBase methodBase = (frame == null) ? null : frame.GetMethod();
        if (frame != null)
        {
            checksum ^= -~~-(-~-~~(1047040074 + baseValue ^ offset));
        }
        Type type = (methodBase == null) ? null : methodBase.DeclaringType;
        // A declaring type of RuntimeMethodHandle marks a call that came through reflection, and a
        // null type means no managed caller could be found. Each case XORs a different value into
        // checksum, so seed depends on how the class was first reached.
        if (type == typeof(RuntimeMethodHandle))
        {
            callerFlags |= CallerFlags.ReflectionCaller;
            checksum ^= (baseValue ^ -804229888) + offset + skipFrames;
        }
        else if (type == null)
        {
            checksum ^= -~~-~-~-~(-690946196 - baseValue ^ offset);
            callerFlags = CallerFlags.NoCaller | callerFlags;
        }
        else if (type.Assembly != typeof(StringResources).Assembly)
        {
            callerFlags = CallerFlags.ForeignCaller | callerFlags;
            checksum ^= 1415119668 + baseValue - offset;
        }
        else
        {
            checksum ^= ~-~-(-~-~~-~(baseValue ^ -804244531 ^ offset)) - skipFrames;
            callerFlags |= CallerFlags.SameAssembly;
        }
        // seed is read and then zeroed by the first LookupString initialization, so this value
        // affects the mask only once.
        seed = checksum + seed;
    }

    /// <summary>
    /// Expands a back-reference format into target until target is full. A flag byte controls the
    /// next eight items, read from its lowest bit upward: a set bit is a two-byte match and a clear
    /// bit is one literal byte.
    /// </summary>
    private static void Decompress(byte[] source, int position, byte[] target)
    {
        int written = 0;
        int flags = 0;
        // Starting at 128 makes the first shift reach 256, so a flag byte is loaded before the
        // first item.
        int bit = 128;
        int length = target.Length;
        while (written < length)
        {
            if ((bit <<= 1) == 256)
            {
                bit = 1;
                flags = source[position++];
            }
            if ((flags & bit) != 0)
            {
                // Example: bytes 0x09,0x05 give count (9>>2)+3 = 5 and distance 0x0905 & 1023 =
                // 261. Counts range from 3 to 66 and distances from 0 to 1023.
                int count = (source[position] >> 2) + 3;
                int distance = ((source[position] << 8) | source[position + 1]) & 1023;
                position += 2;
                int from = written - distance;
                // A distance that reaches before the start of target ends decoding and leaves the
                // rest of target zero.
                if (from < 0)
                {
                    return;
                }
                // The copy goes one byte at a time, so a distance shorter than count repeats
                // recent bytes. It also stops at the end of target even if the match is longer.
                while (--count >= 0 && written < length)
                {
                    target[written++] = target[from++];
                }
            }
            else
            {
                target[written++] = source[position++];
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string LookupString(int id)
    {
        int baseKey = 1861480832;
        int saltKey = -790695766 + baseKey;
        StringCache cacheLock;
        // The cache object is kept in a local so that Monitor.Exit releases the same object it
        // entered.
        Monitor.Enter(cacheLock = cache);
        try
        {
            string text;
            byte[] entryKey;
            int mask;
            int offset;
            int header;
            // Runs once per redirect: a redirect entry replaces id and the cache is checked again
            // for the new id.
            while (true)
            {
                text = cache.Find(id);
                if (text != null)
                {
                    return text;
                }
                // On the first miss, or after the reader has been released, this opens the
                // resource, reads the key header, takes the public key token and builds the mask.
                if (reader == null)
                {
                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    Assembly assembly = Assembly.GetCallingAssembly();
                    status |= (-1363787304 ^ baseKey) + saltKey;
                    StringBuilder nameBuilder = new StringBuilder();
                    int nameBits = -825822286 - baseKey - saltKey;
                    nameBuilder.Append((char)(nameBits >> 16)).Append((char)nameBits);
                    nameBits = (baseKey ^ -1899901855) + saltKey;
                    nameBuilder.Append((char)nameBits).Append((char)(nameBits >> 16));
                    nameBits = baseKey + -1327116125 ^ saltKey;
                    nameBuilder.Append((char)(nameBits >> 16)).Append((char)nameBits);
                    nameBits = 1327837025 - baseKey + saltKey;
                    nameBuilder.Append((char)nameBits).Append((char)(nameBits >> 16));
                    nameBits = -253357910 + baseKey - saltKey;
                    nameBuilder.Append((char)(nameBits >> 16)).Append((char)nameBits);
                    nameBits = baseKey ^ 1898525613 ^ saltKey;
                    nameBuilder.Append((char)(nameBits >> 16)).Append((char)nameBits);
                    Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(nameBuilder.ToString());
                    int skipFrames = 1;
                    StackTrace stackTrace = new StackTrace(skipFrames, false);
                    status ^= 790702236 - baseKey + saltKey | skipFrames;
                    skipFrames--;
                    StackFrame frame = stackTrace.GetFrame(skipFrames);
                    MethodBase methodBase = (frame == null) ? null : frame.GetMethod();
                    status ^= skipFrames + ((1361122090 ^ baseKey) - saltKey);
                    Type type = (methodBase == null) ? null : methodBase.DeclaringType;
                    if (frame == null)
                    {
                        status ^= baseKey + 1362920713 + saltKey;
                    }
                    bool flag = type == typeof(RuntimeMethodHandle);
                    status ^= baseKey ^ 1361122058 ^ saltKey;
                    if (!flag)
                    {
                        flag = type == null;
                        if (flag)
                        {
                            status ^= baseKey + -790476483 - saltKey;
                        }
                    }
                    if (flag == (stackTrace != null))
                    {
                        status = 32 ^ status;
                    }
                    status ^= (-1361131844 ^ baseKey) + saltKey | 1 + skipFrames;
                    reader = new BinaryStreamReader(manifestResourceStream);
                    // A nonzero header is the length of one key shared by all entries. A zero
                    // header is followed by keyLength, which entries use as their own key length.
                    short keyHeader = (short)(reader.ReadInt16() ^ (short)~-(-~~-~-(-~~(-790709471 + baseKey - saltKey))));
                    if (keyHeader == 0)
                    {
                        keyLength = (short)(reader.ReadInt16() ^ (short)(-~-~-~~-~(-1361141774 ^ baseKey ^ saltKey)));
                    }
                    else
                    {
                        sharedKey = reader.ReadBytes(keyHeader);
                    }
                    assembly = executingAssembly;
                    AssemblyName assemblyName;
                    try
                    {
                        assemblyName = assembly.GetName();
                    }
                    catch
                    {
                        assemblyName = new AssemblyName(assembly.FullName);
                    }
                    publicKeyToken = assemblyName.GetPublicKeyToken();
                    // An empty token is treated the same as no token.
                    if (publicKeyToken != null && publicKeyToken.Length == 0)
                    {
                        publicKeyToken = null;
                    }
                    // The mask combines the constructor's seed, a value from SystemInfo.bpq and
                    // constants. It is saved in key for later calls, and seed is cleared.
                    mask = seed;
                    mask ^= baseKey + 1313619483 - saltKey;
                    seed = 0;
                    long systemValue = SystemInfo.bpq();
                    mask ^= (int)(uint)systemValue;
                    mask ^= -1645493456 - baseKey + saltKey;
                    mask ^= ~-(-~-~-~~-~(-97113462 ^ baseKey ^ saltKey));
                    key = mask;
                    status = status & -522260452 + baseKey - saltKey ^ (-1361131046 ^ baseKey) + saltKey;
                    // If callerFlags has none of the tested bits, status is forced to a fixed
                    // value, which changes the later status comparisons.
                    if (((int)callerFlags & -~~-~-~-~-~(baseKey + 1362701382 ^ saltKey)) == 0)
                    {
                        status = 790739728 - baseKey + saltKey;
                    }
                }
                else
                {
                    mask = key;
                }
                // When status matches this value, a short fixed three-character string is returned
                // and the entry is not read.
                if (status == (1361164304 ^ baseKey ^ saltKey))
                {
                    char[] fallback = new char[3];
                    fallback[0] = (char)(baseKey + 1362701486 + saltKey);
                    fallback[1] = '0';
                    fallback[2] = (char)((baseKey ^ 1361122050) - saltKey);
                    return new string(fallback);
                }
                // The entry position depends on both id and mask, so a wrong mask seeks to an
                // unrelated offset.
                offset = id ^ -120730669 - baseKey + saltKey ^ mask;
                offset ^= baseKey ^ 2029539556 ^ saltKey;
                reader.GetStream().Position = offset;
                if (sharedKey != null)
                {
                    entryKey = sharedKey;
                }
                else
                {
                    short entryKeyLength;
                    // A keyLength of -1 means each entry stores its own key length just before its
                    // key, XORed with the entry offset.
                    if (keyLength == -1)
                    {
                        entryKeyLength = (short)(reader.ReadInt16() ^ baseKey + -790716365 - saltKey ^ offset);
                    }
                    else
                    {
                        entryKeyLength = keyLength;
                    }
                    if (entryKeyLength == 0)
                    {
                        entryKey = null;
                    }
                    else
                    {
                        entryKey = reader.ReadBytes(entryKeyLength);
                        for (int i = 0; i != entryKey.Length; i++)
                        {
                            // Key bytes are XORed with the bytes of key in little-endian order.
                            // For example, i=5 uses (5&3)<<3 = 8, which is bits 8 to 15.
                            entryKey[i] ^= (byte)(key >> ((i & 3) << 3));
                        }
                    }
                }
                header = reader.ReadInt32() ^ offset ^ ~-~-(-~~-~-~(-1395932869 - baseKey ^ saltKey)) ^ mask;
                // Any header other than this value is a real entry. The matching value marks a
                // redirect whose four following bytes give the next id.
                if (header != (1362701396 + baseKey | saltKey))
                {
                    break;
                }
                byte[] redirect = reader.ReadBytes(4);
                id = baseKey ^ -1394884159 ^ saltKey ^ mask;
                // The id bytes are stored in the order 2, 0, 3, 1 for bits 0, 8, 16 and 24, and
                // the result is XORed with the negated derived value.
                id = (redirect[2] | redirect[3] << 16 | redirect[0] << 8 | redirect[1] << 24) ^ -id;
            }
            // Three header bits select text width, compression and caching. After masking, the
            // remaining bits give the byte count to read.
            bool asciiText = (header & 1899572310 + baseKey + saltKey) != 0;
            bool compressed = (header & (-288959574 - baseKey ^ saltKey)) != 0;
            bool noCache = (header & -784782250 + baseKey + saltKey) != 0;
            header &= (555815849 ^ baseKey) - saltKey;
            // ReadBytes returns fewer bytes at the end of the stream, so data can be shorter than
            // header.
            byte[] data = StreamCipher.Decrypt(entryKey, reader.ReadBytes(header));
            if ((publicKeyToken == null) != (status == baseKey + 1364309212 + saltKey))
            {
                for (int i = 0; i < header; i++)
                {
                    // Token bytes repeat every eight positions and each is rotated left by 3 bits.
                    // For example, 0x81 becomes 0x0C.
                    byte b = publicKeyToken[7 & i];
                    b = (byte)(b << 3 | b >> 5);
                    data[i] = (byte)(data[i] ^ b);
                }
            }
            int format = status - 12;
            byte[] plain;
            int length;
            if (compressed)
            {
                // Compressed data starts with its unpacked length, with data[2] as the lowest byte
                // and data[3], data[0] and data[1] above it. Decompress reads from offset 4.
                length = data[2] | data[0] << 16 | data[3] << 8 | data[1] << 24;
                plain = new byte[length];
                Decompress(data, 4, plain);
            }
            else
            {
                length = header;
                plain = data;
            }
            // The single-byte path widens each byte to a char. Otherwise the bytes are decoded as
            // little-endian UTF-16.
            if (asciiText && format == (1360567076 ^ baseKey) - saltKey)
            {
                char[] characters = new char[length];
                for (int j = 0; j < length; j++)
                {
                    characters[j] = (char)plain[j];
                }
                text = new string(characters);
            }
            else
            {
                text = Encoding.Unicode.GetString(plain, 0, plain.Length);
            }
            format += 1362701525 + baseKey + saltKey + (3 & format) << 5;
            // If the adjusted status does not match, the decrypted text is replaced by a number
            // built from id and header, formatted with a one-character format string.
            if (format != (-1363252176 - baseKey ^ saltKey))
            {
                int number = id + header ^ baseKey + -789759198 - saltKey ^ format & 790697059 - baseKey + saltKey;
                StringBuilder formatBuilder = new StringBuilder();
                int formatChar = (1361122050 ^ baseKey) - saltKey;
                formatBuilder.Append((char)(byte)formatChar);
                text = number.ToString(formatBuilder.ToString());
            }
            // Entries flagged as uncached skip interning and the cache, so every request for them
            // reads the resource again.
            if (!noCache)
            {
                text = string.Intern(text);
                cache.Add(id, text);
                // Once the cache holds a set number of strings, the stream and key material are
                // released, and the next miss runs the initialization branch again.
                if (cache.Count() == (baseKey + -790694519 ^ saltKey))
                {
                    reader.Close();
                    reader = null;
                    publicKeyToken = null;
                    sharedKey = null;
                }
            }
            return text;
        }
        finally
        {
            Monitor.Exit(cacheLock);
        }
    }

    /// <summary>
    /// Used as both the string cache and the lock for every lookup.
    /// </summary>
    private static StringCache cache;

    /// <summary>
    /// Used only when the key header is zero. A value of -1 means each entry stores its own key
    /// length.
    /// </summary>
    private static short keyLength;

    /// <summary>
    /// When set, one key is used for every entry instead of per-entry keys.
    /// </summary>
    private static byte[] sharedKey;

    /// <summary>
    /// Set by the static constructor from the kind of caller and tested once during initialization.
    /// </summary>
    private static CallerFlags callerFlags;

    private static int seed;

    /// <summary>
    /// Mask saved from the first initialization and reused by later lookups.
    /// </summary>
    private static int key;

    private static BinaryStreamReader reader;

    private static byte[] publicKeyToken;

    /// <summary>
    /// Accumulated during initialization and compared against constants to choose the fallback
    /// string, the token mixing, the text width and the number formatting.
    /// </summary>
    private static int status;

    [DefaultMember("Item")]
    internal sealed class StringCache
    {
        private CacheEntry[] entries;
        private int count;

        public StringCache()
        {
            entries = new CacheEntry[16];
        }

        public StringCache(int capacity)
        {
            int size = 16;
            // Doubles size until it reaches twice the capacity, so 20 gives 16, 32, 64. If the
            // doubling overflows, the size is reset to 16.
            for (capacity <<= 1; size < capacity; size <<= 1)
            {
                if (size <= 0)
                {
                    break;
                }
            }
            if (size < 0)
            {
                size = 16;
            }
            entries = new CacheEntry[size];
        }

        public int Count()
        {
            return count;
        }

        /// <summary>
        /// Doubles the table and reinserts every non-null value. If doubling would overflow, the
        /// table is left as it is.
        /// </summary>
        private void Grow()
        {
            CacheEntry[] oldEntries = entries;
            int oldLength = oldEntries.Length;
            int newLength = oldLength * 2;
            if (newLength <= 0)
            {
                return;
            }
            CacheEntry[] newEntries = new CacheEntry[newLength];
            int newCount = 0;
            for (int i = 0; i < oldLength; i++)
            {
                string value = oldEntries[i].Value;
                if (value != null)
                {
                    int entryKey = oldEntries[i].Key;
                    int slot = entryKey & newLength - 1;
                    while (newEntries[slot].Value != null)
                    {
                        slot++;
                        if (slot < newLength)
                        {
                            continue;
                        }
                        slot = 0;
                    }
                    newEntries[slot].Value = value;
                    newEntries[slot].Key = entryKey;
                    newCount++;
                }
            }
            entries = newEntries;
            count = newCount;
        }

        /// <summary>
        /// Probes from the home slot until the key matches or an empty slot is found. Add keeps the
        /// table at most half full, so an empty slot always exists.
        /// </summary>
        public string Find(int entryKey)
        {
            CacheEntry[] array = entries;
            int length = array.Length;
            int slot = entryKey & length - 1;
            while (array[slot].Key != entryKey)
            {
                if (array[slot].Value == null)
                {
                    return null;
                }
                slot++;
                if (slot >= length)
                {
                    slot = 0;
                }
            }
            return array[slot].Value;
        }

        public void Add(int entryKey, string value)
        {
            CacheEntry[] array = entries;
            int length = array.Length;
            // Growing once more than half the slots are used keeps probe chains short and
            // guarantees Find will reach an empty slot.
            int threshold = length >> 1;
            int slot = entryKey & length - 1;
            while (true)
            {
                int existingKey = array[slot].Key;
                bool empty = array[slot].Value == null;
                if (existingKey == entryKey || empty)
                {
                    array[slot].Value = value;
                    // Replacing the value of an existing key leaves count unchanged. Only a new
                    // key increases count and can trigger Grow.
                    if (empty)
                    {
                        array[slot].Key = entryKey;
                        count++;
                        if (count > threshold)
                        {
                            Grow();
                        }
                    }
                    return;
                }
                slot++;
                if (slot >= length)
                {
                    slot = 0;
                }
            }
        }

        internal struct CacheEntry
        {
            public int Key;

            public string Value;
        }
    }

    /// <summary>
    /// Reads little-endian integers and byte arrays from a stream, using a four-byte buffer for the
    /// fixed-size reads.
    /// </summary>
    private sealed class BinaryStreamReader
    {
        private Stream stream;
        private byte[] buffer;

        public BinaryStreamReader(Stream source)
        {
            stream = source;
            buffer = new byte[4];
        }

        public Stream GetStream()
        {
            return stream;
        }

        public short ReadInt16()
        {
            FillBuffer(2);
            return (short)(buffer[0] | buffer[1] << 8);
        }

        public int ReadInt32()
        {
            FillBuffer(4);
            return buffer[0] | buffer[1] << 8 | buffer[2] << 16 | buffer[3] << 24;
        }

        private void ThrowEndOfStream()
        {
            throw new EndOfStreamException();
        }

        /// <summary>
        /// Loops until count bytes are buffered, because Stream.Read can return fewer bytes than
        /// asked for. Hitting the end of the stream throws EndOfStreamException.
        /// </summary>
        private void FillBuffer(int count)
        {
            int offset = 0;
            int read;
            if (count == 1)
            {
                read = stream.ReadByte();
                if (read == -1)
                {
                    ThrowEndOfStream();
                }
                buffer[0] = (byte)read;
                return;
            }
            do
            {
                read = stream.Read(buffer, offset, count - offset);
                if (read == 0)
                {
                    ThrowEndOfStream();
                }
                offset += read;
            }
            while (offset < count);
        }

        public void Close()
        {
            Stream current = stream;
            stream = null;
            if (current != null)
            {
                current.Close();
            }
            buffer = null;
        }

        /// <summary>
        /// Unlike FillBuffer, this does not throw at the end of the stream. It returns only the
        /// bytes that were read, which may be an empty array.
        /// </summary>
        public byte[] ReadBytes(int count)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            byte[] result = new byte[count];
            int total = 0;
            do
            {
                // count is reduced after each read, so each read asks only for the bytes still
                // missing.
                int read = stream.Read(result, total, count);
                if (read == 0)
                {
                    break;
                }
                total += read;
                count -= read;
            }
            while (count > 0);
            if (total != result.Length)
            {
                byte[] trimmed = new byte[total];
                Buffer.BlockCopy(result, 0, trimmed, 0, total);
                result = trimmed;
            }
            return result;
        }
    }
}
#pragma warning restore 1591              
