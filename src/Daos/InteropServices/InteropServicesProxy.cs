using CalmeZo.Models;
using UnityEngine;

namespace CalmeZo.Daos.InteropServices
{
    /// <summary>
    /// Hands out the editor implementation in the editor and the Android one elsewhere, created
    /// lazily on first access. The first access has no guard against concurrent calls.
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
                    _instance = Application.isEditor ? (IInteropServices)new EditorInteropServices() : new AndroidInteropServices();
                }
                return _instance;
            }
        }
    }
}
