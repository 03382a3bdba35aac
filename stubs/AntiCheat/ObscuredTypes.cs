// Stand-in for CodeStage.AntiCheat (anti-cheat toolkit): the obscured value types, of which the game
// only sets the crypto keys (AntiCheat.Initialize). Each keeps the key it is given; nothing is
// encrypted with it here.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// In the anti-cheat toolkit, a key set here is used to encrypt instances of the type created
    /// afterwards; in this stub, no instance of any of these types is ever given or uses the key.
    /// </summary>
    public struct ObscuredBool { internal static byte cryptoKey; public static void SetNewCryptoKey(byte newKey) { cryptoKey = newKey; } }
    public struct ObscuredByte { internal static byte cryptoKey; public static void SetNewCryptoKey(byte newKey) { cryptoKey = newKey; } }
    public struct ObscuredChar { internal static char cryptoKey; public static void SetNewCryptoKey(char newKey) { cryptoKey = newKey; } }
    public struct ObscuredDecimal { internal static long cryptoKey; public static void SetNewCryptoKey(long newKey) { cryptoKey = newKey; } }
    public struct ObscuredDouble { internal static long cryptoKey; public static void SetNewCryptoKey(long newKey) { cryptoKey = newKey; } }
    public struct ObscuredFloat { internal static int cryptoKey; public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; } }
    public struct ObscuredInt { internal static int cryptoKey; public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; } }
    public struct ObscuredLong { internal static long cryptoKey; public static void SetNewCryptoKey(long newKey) { cryptoKey = newKey; } }
    public struct ObscuredQuaternion { internal static int cryptoKey; public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; } }
    public struct ObscuredSByte { internal static sbyte cryptoKey; public static void SetNewCryptoKey(sbyte newKey) { cryptoKey = newKey; } }
    public struct ObscuredShort { internal static short cryptoKey; public static void SetNewCryptoKey(short newKey) { cryptoKey = newKey; } }
    public sealed class ObscuredString { internal static string cryptoKey; public static void SetNewCryptoKey(string newKey) { cryptoKey = newKey; } }
    public struct ObscuredUInt { internal static uint cryptoKey; public static void SetNewCryptoKey(uint newKey) { cryptoKey = newKey; } }
    public struct ObscuredULong { internal static ulong cryptoKey; public static void SetNewCryptoKey(ulong newKey) { cryptoKey = newKey; } }
    public struct ObscuredUShort { internal static ushort cryptoKey; public static void SetNewCryptoKey(ushort newKey) { cryptoKey = newKey; } }
    public struct ObscuredVector2 { internal static int cryptoKey; public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; } }
    public struct ObscuredVector3 { internal static int cryptoKey; public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; } }
}
