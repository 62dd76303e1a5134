using System;

/// <summary>
/// copy and destruction of the native 28 byte block of std.NativeStructC (boundary.cs)
/// </summary>
internal static class Module1
{
    internal static unsafe void CopyConstruct(std.NativeStructC* target, std.NativeStructC* source)
    {
        Buffer.MemoryCopy(source, target, 28, 28);
    }

    internal static unsafe void Destruct(std.NativeStructC* target, bool AIDelete, uint AIFlags)
    {
        for (int i = 0; i < 28; i++)
        {
            ((byte*)target)[i] = 0;
        }
    }
}
