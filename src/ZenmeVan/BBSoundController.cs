/*
 * Holds two audio clips, one for rolling and one for a rotor stop.
 */
using UnityEngine;

namespace ZenmeVan
{
    public class BBSoundController : MonoBehaviour
    {
        public AudioClip rolling;
        public AudioClip Roll_stop;
    }
}
