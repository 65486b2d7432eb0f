// Stand-in for the native Bluetooth utilities behind renbelix.dotnet.BTUtilities
// (no Bluetooth hardware here): the object is created and destroyed and does nothing.
using System.Runtime.InteropServices;

namespace renbelix
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct BTUtilities
    {
        public int m_reserved;
    }
}

namespace talvevex
{
    internal static unsafe class BTUtilities
    {
        public static renbelix.BTUtilities* CreateNew()
        {
            return (renbelix.BTUtilities*)Module1.@new((ulong)sizeof(renbelix.BTUtilities));
        }

        public static void DestroyObject(renbelix.BTUtilities* p)
        {
            Module1.delete(p, (ulong)sizeof(renbelix.BTUtilities));
        }
    }
}
