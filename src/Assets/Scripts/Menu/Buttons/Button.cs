/*
 * A Touchable that carries a component reference and a method-name string.
 */
using UnityEngine;

namespace MIVEFEN
{
    public class Button : Touchable
    {
        public MonoBehaviour control;
        public string methodToCall;
    }
}
