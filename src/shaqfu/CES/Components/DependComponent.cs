/*
 * Links an entity to a parent index and a list of child indices. -1 marks no parent and no child.
 */
using System;
using System.Collections.Generic;

using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct DependComponent : IDefaultValueComponent
    {
        public int ParentIndex { get; set; }
        public List<int> ChildIndexes { get; set; }

        /// <summary>
        /// Returns -1 when the list is null or empty, so callers need not check it.
        /// </summary>
        public int GetFirstChild()
        {
            if (ChildIndexes == null || ChildIndexes.Count <= 0)
            {
                return -1;
            }

            return ChildIndexes[0];
        }

        public void ApplyDefault(int entityIndex = -1)
        {
            ParentIndex = -1;
            ChildIndexes = new List<int>();
        }
    }
}
