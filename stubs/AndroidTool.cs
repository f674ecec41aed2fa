// Stand-in for the ad bridge to the Android side: shows no ad, writes a line when called.
using System;

/// <summary>
/// Shows ads between screens. single is there from the start.
/// </summary>
public class AndroidTool
{
    //-------------------------------------------------------------
    public static AndroidTool single = new AndroidTool();

    //-------------------------------------------------------------
    public void Ad2Func ()
    {
        Console.WriteLine("AndroidTool.Ad2Func called; the stand-in shows no ad");
    }
}
