using CalmeZo.Models;

namespace CalmeZo.Daos.InteropServices
{
    /// <summary>
    /// Always hands out the Android implementation, created lazily on first access. The first
    /// access has no guard against concurrent calls.
    /// </summary>
    public class InteropServicesProxy
    {
        private static IInteropServices _instance;

        public static IInteropServices Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AndroidInteropServices();
                }
                return _instance;
            }
        }
    }
}
