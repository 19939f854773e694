// Stand-in for the NativeShare plug-in (the phone's share sheet): prints what would be shared.
using System;

public class NativeShare
{
    string subject = string.Empty;
    string text = string.Empty;

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Console.WriteLine("Sharing: " + subject + " - " + text);
    }
}
