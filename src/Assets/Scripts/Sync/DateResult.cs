/*
 * Delegate type for any parameterless callback that returns a DateTime.
 */
using System;

namespace MIVEFEN.PlayFabPhotonPlugin {   
    public delegate DateTime DateResult();
}
