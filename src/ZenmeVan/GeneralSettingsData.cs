using System.Collections.Generic;
using UnityEngine;

namespace ZenmeVan
{
    public class GeneralSettingsData : ScriptableObject
    {
        /// <summary>
        /// The file names of the saved layouts.
        /// </summary>
        public List<string> createdRotorNames = new List<string>();
    }
}
