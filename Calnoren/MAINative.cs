using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Cryptography;
using System.IO.Compression;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Security;

namespace Calnoren
{
    /// <summary>
    /// Diese Klasse kümmert sich um einen Loader, der alle nativen Komponenten
    /// der MAI Struktur nachlädt. Dazu holt Sie Sich aus den Ressourcen der Bibliothek die nötigen
    /// unmanaged PE Strukturen und schreibt diese als Datei in das Temp-Verzeichnis. Danach wird die Bibliothek geladen.
    /// </summary>
    class MAINative
    {
        public static MAI_LIBBER g_mailibber = null;
        IntPtr m_hModule; // handle to dll module

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        unsafe delegate int delegateGetMAILIB(void* hMAILIB);

        static delegateGetMAILIB GetMAILIBd;

        /// <summary>
        /// Diese Funktion holt die MAILIB-Funktion
        /// </summary>
        /// <param name="hMAILIB"></param>
        /// <returns></returns>
        public unsafe static int GetMAILIB
            (IMAILIB* hMAILIB)
        {
            Stream resource;
            string extension;
            byte[] localhash;

            string filename = string.Empty;
            var fileCollection = new TempFileCollection(Path.GetTempPath(), false);
            try
            {
                TempFileCollection tempFilesLocked = fileCollection;

                Assembly aMAIDLL = Assembly.GetExecutingAssembly();

                if (Environment.OSVersion.Platform == PlatformID.MacOSX)
                {
                    extension = "mai";
                    resource = aMAIDLL.GetManifestResourceStream("MacOS.md5");
                    localhash = new byte[(int)resource.Length];
                    resource.Read(localhash, 0, localhash.Length);

                    resource = aMAIDLL.GetManifestResourceStream("MacOS.bin");
                }
                else if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    if (MonoUnix.isUNAME("Darwin"))
                    {
                        extension = "mai";
                        resource = aMAIDLL.GetManifestResourceStream("MacOS.md5");
                        localhash = new byte[(int)resource.Length];
                        resource.Read(localhash, 0, localhash.Length);

                        resource = aMAIDLL.GetManifestResourceStream("MacOS.bin");
                    }
                    else if (IntPtr.Size == 4)
                    {
                        extension = "mai32";
                        resource = aMAIDLL.GetManifestResourceStream("Deb32.md5");
                        localhash = new byte[(int)resource.Length];
                        resource.Read(localhash, 0, localhash.Length);

                        resource = aMAIDLL.GetManifestResourceStream("Deb32.bin");
                    }
                    else
                    {
                        extension = "mai64";
                        resource = aMAIDLL.GetManifestResourceStream("Deb64.md5");
                        localhash = new byte[(int)resource.Length];
                        resource.Read(localhash, 0, localhash.Length);

                        resource = aMAIDLL.GetManifestResourceStream("Deb64.bin");
                    }
                }
                else if (IntPtr.Size == 4)
                {
                    extension = "mai32";
                    resource = aMAIDLL.GetManifestResourceStream("Win32.md5");
                    localhash = new byte[(int)resource.Length];
                    resource.Read(localhash, 0, localhash.Length);

                    resource = aMAIDLL.GetManifestResourceStream("Win32.bin");
                }
                else
                {
                    extension = "mai64";
                    resource = aMAIDLL.GetManifestResourceStream("Win64.md5");
                    localhash = new byte[(int)resource.Length];
                    resource.Read(localhash, 0, localhash.Length);

                    resource = aMAIDLL.GetManifestResourceStream("Win64.bin");
                }

                string[] filelist = Directory.GetFiles(Path.GetTempPath(), "*." + extension);

                bool isUnix = Environment.OSVersion.Platform == PlatformID.MacOSX ||
                              Environment.OSVersion.Platform == PlatformID.Unix;

                for (int i = 0; i < filelist.Length; i++)
                {
                    var tempFileName = filelist[i];

                    // Nur eigene, reguläre und nicht fremd beschreibbare Dateien wiederverwenden
                    if (isUnix && !IsOwnRegularFile(tempFileName))
                    {
                        continue;
                    }

                    MD5 md5;
                    md5 = MD5.Create();
                    Stream fileStream = File.OpenRead(tempFileName);
                    try
                    {
                        byte[] localtemphash = md5.ComputeHash(fileStream);

                        if (g_mailibber == null || (g_mailibber.IsLoaded) == false)
                        {
                            // We nee the same version !!!
                            if (ByteArrayCompare(localhash, localtemphash))
                            {
                                // from temp-dir
                                g_mailibber = new MAI_LIBBER(tempFileName, hMAILIB);
                                // Jeder erfolgreiche durchlauf im temp-Dir wird markiert
                                tempFilesLocked.AddFile(tempFileName, false);
                            }
                        }
                        try
                        {
                            fileStream.Close();
                            File.Delete(tempFileName);
                        }
                        catch (Exception  ) // might be locked by another thread !!!
                        {}

                    }
                    finally
                    {
                        // Free any other resources allocated by md5
                        md5.Clear();
                    }
                }


                if (g_mailibber == null ||
                    (g_mailibber.IsLoaded) == false)
                {
                   
                    // extract from deflated
                    filename = tempFilesLocked.AddExtension(extension);

                    using (FileStream stream = new FileStream(
                        filename,                           // name of the file
                        FileMode.Create,                    // create file if not exist - else open and overwrite or append
                        FileAccess.Write,                   // to write to the file
                        FileShare.Read | FileShare.Write | FileShare.Delete ,        // FileShare.ReadWrite  - dll is loaded multiple times - no lock allowed, it is w/r 
                        (int)resource.Length,               // buffer size
                        FileOptions.RandomAccess))          // optimise random access
                    {

                        FileInfo fileInfo = new FileInfo(filename);
                        fileInfo.Attributes = FileAttributes.Temporary;

                        // Reads a chunk of data from the compressed stream and write it to the file
                        using (GZipStream zippedstream = new GZipStream(resource, CompressionMode.Decompress))
                        {
                            byte[] chunk = new byte[4096];
                            int bytesRead;

                            do
                            {
                                bytesRead = zippedstream.Read(chunk, 0, 4096);

                                if (bytesRead > 0)
                                {
                                    stream.Write(chunk, 0, bytesRead);
                                }
                            }
                            while (bytesRead > 0);
                            stream.Close();

                           
                            g_mailibber = new MAI_LIBBER(filename, hMAILIB);

                   
                            if (g_mailibber.IsLoaded == false)
                            {
                                try
                                {
                                    File.Delete(filename);
                                }
                                catch (Exception)
                                {}
                           
                                throw new Exception("Native Component of MAIv2 is corrupted. Please reinstall MAI_v2_NET20_DLL.DLL");
                            }
                        }

                    }
                }
            }
            finally
            {
                // remove the altered files from the temp path !!!!
                ((IDisposable)fileCollection).Dispose();
            }
            int ret = 0;

           
            return ret;
        }

        /// <summary>
        /// Diese Funktion holt die MAILIB-Funktion - nur für Debug Versionen
        /// </summary>
        /// <param name="hMAILIB"></param>
        /// <returns></returns>
        public unsafe static int GetMAILIB_DEBUG
            (IMAILIB* hMAILIB)
        {
            string internalfilename = "K:\\gitroot\\maiv2-msvs\\Ausgabe\\Debug";

            if (IntPtr.Size == 4)
            {
                internalfilename = Path.Combine(internalfilename, @"Win32\dllmaiv2.dll");
            }
            else
            {
                internalfilename = Path.Combine(internalfilename, @"x64\dllmaiv2.dll");

            }

            g_mailibber = new MAI_LIBBER(internalfilename, hMAILIB);

            int ret = 0;
            return ret;
        }

        /// <summary>
        /// Funktion um ByteArrays zu vergleichen !
        /// </summary>
        /// <param name="a1"></param>
        /// <param name="a2"></param>
        /// <returns></returns>
        private static bool ByteArrayCompare(byte[] a1, byte[] a2)
        {
            return ByteArrayEquals(a1, a2);
        }

        /// <summary>
        /// Prüft, ob die Datei eine reguläre Datei des aktuellen Benutzers ist,
        /// die von Gruppe und anderen nicht beschrieben werden kann.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool IsOwnRegularFile(string path)
        {
            Mono.Unix.Native.Stat stat;
            if (Mono.Unix.Native.Syscall.lstat(path, out stat) != 0)
                return false;
            if ((stat.st_mode & Mono.Unix.Native.FilePermissions.S_IFMT) != Mono.Unix.Native.FilePermissions.S_IFREG)
                return false;
            if ((stat.st_mode & (Mono.Unix.Native.FilePermissions.S_IWGRP | Mono.Unix.Native.FilePermissions.S_IWOTH)) != 0)
                return false;
            return stat.st_uid == Mono.Unix.Native.Syscall.getuid();
        }

        private static bool ByteArrayEquals(byte[] a1, byte[] a2)
        {
            if (a1.Length != a2.Length)
                return false;

            for (int i = 0; i < a1.Length; i++)
            {
                if (a1[i] != a2[i])
                    return false;
            }

            return true;
        }
    }
}
