using System.Drawing;
using System.IO;
using System.Reflection;

namespace LCC2
{
    /// <summary>
    /// Hands out the resources embedded in the program by id: "Icon" is the window icon, a .txt
    /// resource is returned as its text, every other id as an image; "" or an unknown id gives null.
    /// </summary>
    public static class LCC2WinResourceManager
    {
        public static object getObject(string inID)
        {
            Assembly lAssembly = typeof(LCC2WinResourceManager).Assembly;
            foreach (string lName in lAssembly.GetManifestResourceNames())
            {
                if (inID == "" || Path.GetFileNameWithoutExtension(lName) != inID)
                    continue;

                // The stream stays open: an image reads from it for as long as it lives.
                Stream lStream = lAssembly.GetManifestResourceStream(lName);
                switch (Path.GetExtension(lName))
                {
                    case ".ico":
                        return new Icon(lStream);
                    case ".txt":
                        using (StreamReader lReader = new StreamReader(lStream))
                            return lReader.ReadToEnd();
                    default:
                        return Image.FromStream(lStream);
                }
            }
            return null;
        }
    }
}
