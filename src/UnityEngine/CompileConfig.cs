/*
 * Gives access to a build-channel setting stored as a ScriptableObject asset. The asset is loaded
 * lazily from Resources on first access. If it cannot be found, an error is logged and null is
 * returned, and the load is tried again on the next access.
 */
using UnityEngine;

namespace UnityEngine
{
    public class CompileConfig : ScriptableObject
    {   
        #region Instance and SO.
        //if exist 
        private static CompileConfig _instance;

        public static CompileConfig Instance
        {
            get
            {
                if (_instance == null)
                {
                    //load the singleton.
                    _instance = Resources.Load<CompileConfig>("Prefabs/DataTable/CompileConfig");
                }

                if (_instance == null)
                {
                    Debugger.LogError("load compile config error");
                }

                return _instance;
            }
        }

        #endregion

        #region Values
        public Channel BuildChannel;
        #endregion
    }
}
