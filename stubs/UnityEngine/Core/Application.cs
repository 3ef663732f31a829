// Stand-in for UnityEngine's Application, SystemInfo and Screen (engine not available here).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "persistentData");

        // The save folder; the host and the tests set it. Setting it also drops the PlayerPrefs read from the old one.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = value;
                PlayerPrefs.Forget();
            }
        }

        // Writes the PlayerPrefs, as Unity does on quitting; the host then stops.
        public static void Quit()
        {
            PlayerPrefs.Save();
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return "0000000000000000"; }
        }
    }

    // A portrait phone screen.
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }
}
