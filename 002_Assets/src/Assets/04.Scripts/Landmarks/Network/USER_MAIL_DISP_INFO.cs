/*
 * Holds four strings for showing a mail entry and has no byte encoding.
 */
using System.Linq;

public class USER_MAIL_DISP_INFO
{
    public string icoPath;
    public string from;
    public string title;
    public string count;
}
