/*
 * A MonoBehaviour that survives scene changes and forwards Unity's pause and quit callbacks to two
 * assignable delegates, letting other plugin code react to app lifecycle without being a component
 * itself.
 */
using UnityEngine;
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    internal class PlayFabController : MonoBehaviour
    {
        #region Variables;

        /// <summary>
        /// Starting as no-op lambdas lets handlers be chained with += without a prior null; the
        /// checks below only matter if someone assigns null.
        /// </summary>
        public Action onApplicationQuit = () => { };
        public Action<bool> onApplicationPause = (pause) => { };

        #endregion;

        #region Functions;

        private void Awake()
        {
            // Without this, loading a new scene would destroy the object and pause or quit events
            // would stop reaching the handlers.
            DontDestroyOnLoad(gameObject);
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (onApplicationPause != null)
            {
                onApplicationPause(pauseStatus);
            }
        }

        private void OnApplicationQuit()
        {
            if(onApplicationQuit != null)
            {
                onApplicationQuit();
            }
        }

        #endregion;
    }
}
