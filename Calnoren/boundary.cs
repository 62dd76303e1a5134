/*
 * Declares an empty internal class and three internal value types in the std namespace that carry
 * native-class attributes and static copy and destroy entry points. Only NativeStructC passes its
 * copy and destroy calls on, to Module1. The copy routines of the other two structs have empty
 * bodies, so calling them changes nothing.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace Calnoren
{
    //emtpy, and as it is required only internally but set and get from public, its kept internal, just createable and destroyable by this lib
    internal class MAIChannelControllerMixed
    {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create instances.
        /// </summary>
        internal MAIChannelControllerMixed()
        {

        }
    }
}

#region anon objects in struct casting

namespace std
{
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeStructA
    {
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void CopyConstruct(NativeStructA* target, NativeStructA* source)
        {
        }
    }

    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeStructB
    {
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void CopyConstruct(NativeStructB* target, NativeStructB* source)
        {
        }
    }

    /// <summary>
    /// Sequential layout with Size = 28 fixes the struct at 28 bytes. Pointer arithmetic and copies
    /// over NativeStructC* therefore move 28-byte blocks.
    /// </summary>
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 28)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct NativeStructC
    {
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void CopyConstruct(NativeStructC* target, NativeStructC* source)
        {
            Module1.CopyConstruct(target, source);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Destruct(NativeStructC* target)
        {
            // Destruction is handed entirely to Module1.Destruct, with the fixed arguments true
            // and 0u.
            Module1.Destruct(target, true, 0u);
        }
    }
}

#endregion
