// Stand-in for the App Store review prompt plug-in: prints that a review was asked for.
using System;

public static class iOSReviewRequest
{
    public static void Request()
    {
        Console.WriteLine("Review requested");
    }
}
