/*
 * Asks the kernel through uname whether the running system's name equals the given string, and
 * throws if the call fails.
 */
using System;

using Mono.Unix;
using Mono.Unix.Native;


class MonoUnix
{
    public static bool isUNAME(string name)
    {
        Utsname utsname = null;
        int retcode = Syscall.uname(out utsname);

        if (retcode != 0)
            throw (new Exception("Mono is corrupted !!!!"));

        bool not_valid = (utsname.sysname == name);
        return (not_valid);
    }
}
