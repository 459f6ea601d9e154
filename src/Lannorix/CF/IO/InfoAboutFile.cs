/*
 * Wraps the Windows CE shell call SHGetFileInfo to fetch the small or large icon the shell shows
 * for a file, returning it as a managed Icon.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Lannorix.CF.IO
{
    class InfoAboutFile
    {
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        [DllImport("coredll.dll")]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbfileInfo, uint uFlags);

        private const uint SHGFI_SmallIcon = 0x000000001;
        /// <summary>
        /// Large is the zero value, so leaving out the small flag yields the large icon.
        /// </summary>
        private const uint SHGFI_LargeIcon = 0x000000000;
        private const uint SHGFI_Icon = 0x000000100;


        public static Icon GetFileIcon(string fullFileName)
        {
            SHFILEINFO shinfo = new SHFILEINFO();
            // Passing the struct size lets the callee fill the fixed 260- and 80-character
            // buffers. Only hIcon is used afterwards.
            SHGetFileInfo(fullFileName, 0, ref shinfo,(uint) Marshal.SizeOf(shinfo),SHGFI_Icon | SHGFI_SmallIcon);
           
           
            return Icon.FromHandle(shinfo.hIcon);
        }

        public static Icon GetLargeFileIcon(string fullFileName)
        {
            SHFILEINFO shinfo = new SHFILEINFO();
            SHGetFileInfo(fullFileName, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), SHGFI_Icon);


            return Icon.FromHandle(shinfo.hIcon);
        }
    }
}
