// Stand-in for Unity's Debug and Application (UnityEngine is not available here): logs, the store link and
// quitting are printed through EngineHost.Output.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Output("Debug.Log: " + message);
        }

        public static void LogWarning(object message)
        {
            EngineHost.Output("Debug.LogWarning: " + message);
        }

        public static void LogError(object message)
        {
            EngineHost.Output("Debug.LogError: " + message);
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void OpenURL(string url)
        {
            EngineHost.Output("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            EngineHost.Output("Application.Quit");
            EngineHost.Quit();
        }
    }
}
