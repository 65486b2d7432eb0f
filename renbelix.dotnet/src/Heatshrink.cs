using System.Runtime.InteropServices;

/*----------------------------------------------------------------------------
// The native Heatshrink object behind renbelix.dotnet.Heatshrink: the LZSS
// window and lookahead sizes (as powers of two) it was created with
//---------------------------------------------------------------------------*/

namespace renbelix {

[StructLayout(LayoutKind.Sequential)]
internal struct Heatshrink
{
    public int m_windowBits;
    public int m_lookaheadBits;
}

}

namespace talvevex {

internal static unsafe class Heatshrink
{
    //! lookahead must be smaller than the window; other sizes give no object
    public static renbelix.Heatshrink* CreateNew(int window, int lookahead)
    {
        if (window < 4 || window > 15 || lookahead < 3 || lookahead >= window)
            return null;
        var p = (renbelix.Heatshrink*)Module1.@new((ulong)sizeof(renbelix.Heatshrink));
        p->m_windowBits = window;
        p->m_lookaheadBits = lookahead;
        return p;
    }

    public static void DestroyObject(renbelix.Heatshrink* p)
    {
        Module1.delete(p, (ulong)sizeof(renbelix.Heatshrink));
    }
}

}
