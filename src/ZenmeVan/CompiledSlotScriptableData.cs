using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeVan
{
    /// <summary>
    /// The saved layouts that a compiled game ships with: each file's name and lines.
    /// </summary>
    public class CompiledSlotScriptableData : ScriptableObject
    {
        public List<SlotDataContainer> dataListContainer = new List<SlotDataContainer>();

        [Serializable]
        public class SlotDataContainer
        {
            public string filename;
            public List<string> slotsDataList = new List<string>();
        }
    }
}
