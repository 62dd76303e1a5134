// Stand-in for the Xi client's server URL configuration (no Xi assembly can be had here): the
// setting is the file XiServerUrls.config next to this assembly, one URL a line, '#' starts a
// comment. The shipped file points at this machine only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xi.Common.Support
{
    public static class ServerUrlConfigFile
    {
        public const string FileName = "XiServerUrls.config";

        public static string FilePath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(ServerUrlConfigFile).Assembly.Location), FileName); }
        }

        /// <summary>The configured URLs; throws when the file can't be read.</summary>
        public static IEnumerable<string> GetServerUrls()
        {
            return File.ReadAllLines(FilePath)
                .Select(line => line.Trim())
                .Where(line => line.Length > 0 && !line.StartsWith("#", StringComparison.Ordinal))
                .ToList();
        }
    }
}
