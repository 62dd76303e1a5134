/*
 * Reports whether the kernel's uname system name exactly equals the given string, such as
 * "Darwin"; a failing uname call throws.
 */
using System;
using Mono.Unix;
using Mono.Unix.Native;


class MonoUnix
{

    public static bool isUNAME(string name)
    {
        bool isOSX;

        int ret;
        Utsname os;

        ret = Syscall.uname(out os);

        if (ret != 0)
        {
            throw new Exception("Mono is corrupted !!!!");

        }


        // test whether we comminate with OSX or Linux !
        if (os.sysname == name)
        {
            isOSX = true;
        }
        else
        {
            isOSX = false;
        }
        return isOSX;

    }

}
