// Stand-in for the outside unzip component that the update library drives: setting ActionDZ runs the
// action on ZIPFile (find, named info, unzip to a string, unzip to a folder) through
// System.IO.Compression and leaves its outcome in ErrorCode, ReturnCount, zi_oSize and UnZIPString.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

public class CDUnZipNET
{
    public enum DUZACTION
    {
        ACTION_FIND,
        ACTION_GETNAMEDINFO,
        ACTION_UNZIPSTRING,
        ACTION_UNZIP
    }

    public enum UNZIPRESPONSE
    {
        UNZR_OK = 0,
        UNZR_NOFILE = 1,
        UNZR_ZIPERROR = 2,
        UNZR_WRITEERROR = 3
    }

    public string ZIPFile { get; set; }
    public string Filespec { get; set; }
    public string Destination { get; set; }
    public bool AllQuiet { get; set; }
    public bool DecryptFlag { get; set; }
    public bool BackgroundProcessFlag { get; set; }
    public bool RecurseFlag { get; set; }
    public bool NoDirectoryItemsFlag { get; set; }
    public bool NoDirectoryNamesFlag { get; set; }
    public bool QuietFlag { get; set; }
    public bool OverwriteFlag { get; set; }
    public int UnZIPStringSize { get; set; }
    public int UnZIPStringOffset { get; set; }

    public UNZIPRESPONSE ErrorCode { get; private set; }
    public int ReturnCount { get; private set; }
    public int zi_oSize { get; private set; }
    public string UnZIPString { get; private set; }

    private DUZACTION action;
    public DUZACTION ActionDZ
    {
        get { return action; }
        set
        {
            action = value;
            ReturnCount = 0;
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(ZIPFile))
                    ErrorCode = Run(zip);
            }
            catch (IOException) { ErrorCode = File.Exists(ZIPFile) ? UNZIPRESPONSE.UNZR_ZIPERROR : UNZIPRESPONSE.UNZR_NOFILE; }
            catch (InvalidDataException) { ErrorCode = UNZIPRESPONSE.UNZR_ZIPERROR; }
            catch (UnauthorizedAccessException) { ErrorCode = UNZIPRESPONSE.UNZR_WRITEERROR; }
        }
    }

    private UNZIPRESPONSE Run(ZipArchive zip)
    {
        ZipArchiveEntry[] matches = zip.Entries.Where(Matches).ToArray();
        ReturnCount = matches.Length;
        switch (action)
        {
            case DUZACTION.ACTION_FIND:
                return UNZIPRESPONSE.UNZR_OK;
            case DUZACTION.ACTION_GETNAMEDINFO:
                if (matches.Length == 0)
                    return UNZIPRESPONSE.UNZR_NOFILE;
                zi_oSize = (int)matches[0].Length;
                return UNZIPRESPONSE.UNZR_OK;
            case DUZACTION.ACTION_UNZIPSTRING:
                if (matches.Length == 0)
                    return UNZIPRESPONSE.UNZR_NOFILE;
                using (StreamReader reader = new StreamReader(matches[0].Open(), Encoding.UTF8))
                {
                    string text = reader.ReadToEnd();
                    int offset = Math.Min(UnZIPStringOffset, text.Length);
                    UnZIPString = text.Substring(offset, Math.Min(UnZIPStringSize, text.Length - offset));
                }
                return UNZIPRESPONSE.UNZR_OK;
            default:
                string destination = (Destination ?? "").Replace('\\', Path.DirectorySeparatorChar);
                Directory.CreateDirectory(destination);
                foreach (ZipArchiveEntry entry in matches)
                {
                    bool isDirectory = entry.FullName.EndsWith("/");
                    string name = NoDirectoryNamesFlag ? entry.Name : entry.FullName;
                    if (isDirectory && (NoDirectoryItemsFlag || NoDirectoryNamesFlag))
                        continue;
                    string target = Path.Combine(destination, name.Replace('/', Path.DirectorySeparatorChar));
                    if (isDirectory)
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    if (File.Exists(target) && !OverwriteFlag)
                        continue;
                    entry.ExtractToFile(target, true);
                }
                return UNZIPRESPONSE.UNZR_OK;
        }
    }

    /// <summary>
    /// Filespec is a quoted name or a wildcard such as *.*; backslashes stand for the zip's folders.
    /// With RecurseFlag a pattern without a folder also matches in every folder.
    /// </summary>
    private bool Matches(ZipArchiveEntry entry)
    {
        string spec = (Filespec ?? "*.*").Trim().Trim('"').Replace('\\', '/');
        if (spec == "*.*")
            spec = "*";
        string pattern = "^" + Regex.Escape(spec).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
        string name = RecurseFlag && !spec.Contains("/") ? Path.GetFileName(entry.FullName.TrimEnd('/')) : entry.FullName;
        return Regex.IsMatch(name, pattern, RegexOptions.IgnoreCase);
    }
}
