/*
 * P/Invoke binding to Win32 GetOpenFileName in Comdlg32.dll; GetOpenFileName1 just forwards to it
 * and returns true when a file is chosen.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class WindowDll
{
    [DllImport("Comdlg32.dll", EntryPoint = "GetOpenFileName", CharSet = CharSet.Auto, SetLastError = true, ThrowOnUnmappableChar = true)]
    public  extern static bool GetOpenFileName([In, Out] OpenFileName ofn);

    public static bool GetOpenFileName1([In, Out] OpenFileName ofn)
    { return GetOpenFileName(ofn); }
}
