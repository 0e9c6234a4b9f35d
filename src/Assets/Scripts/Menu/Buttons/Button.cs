using UnityEngine;

namespace MIVEFEN
{
    // A touchable button that, when released, has its control run the method named by methodToCall.
    public class Button : Touchable
    {
        public MonoBehaviour control;
        public string methodToCall;
    }
}
