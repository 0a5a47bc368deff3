/*
 * Splits Windows-style paths at the last backslash and the last dot to give file names with or
 * without their extension. Only '\\' counts as a directory separator.
 */
using System;
using System.Collections.Generic;

namespace OrganizeYourSearch.Helpers
{
    public static class FileNameHelper
    {
        public static string GetFileNameOnlyWithoutExtension(string completeFilePath)
        {
            // With no backslash, LastIndexOf returns -1, which becomes 0 and keeps the whole
            // string. For example, "C:\\docs\\a.txt" gives "a.txt".
            int position = completeFilePath.LastIndexOf('\\') + 1;
            string fileNameWithExt = completeFilePath.Substring(position);

            return FileNameHelper.RemoveExtension(fileNameWithExt);
        }
        public static string GetFileNameOnlyWithExtension(string completeFilePath)
        {
            int position = completeFilePath.LastIndexOf('\\') + 1;
            string fileNameWithExt = completeFilePath.Substring(position);

            return fileNameWithExt;
        }

        public static string GetFilePathWithFileNameWithoutExtension(string completeFilePath)
        {
            return FileNameHelper.RemoveExtension(completeFilePath);
        }


        public static string RemoveExtension(string withExtension)
        {
            int position = withExtension.LastIndexOf('.');
            // A dot counts only if it comes after the last backslash. So "C:\\my.dir\\file" is
            // returned unchanged and "a.b.txt" becomes "a.b". With no dot, -1 > -1 is false and
            // the input is returned unchanged.
            string result = position > withExtension.LastIndexOf('\\') ? withExtension.Remove(position) : withExtension;
            return result;
        }


        public static string ConstructFullFilePath(string fileName, string extension, string directoryPath)
        {
            throw new Exception();
        }

    }
}
