/*
 * Hands out a fixed set of socket transforms to entities.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct FinisherZoneComponent
    {
        public string[] socketNames;

        /// <summary>
        /// Each socket maps to the index of the entity holding it, and a negative value means free.
        /// FreeCount only moves by one per take or release and is never recounted from Sockets.
        /// </summary>
        public Dictionary<Transform, int> Sockets { get; set; }
        public int FreeCount { get; set; }

        /// <summary>
        /// Takes the first free socket found in dictionary order. The method returns straight after
        /// writing, so the loop never advances past a change to the dictionary.
        /// </summary>
        public bool TakeSocket(int entityIndex)
        {
            if (Sockets == null || Sockets.Count <= 0)
            {
                return false;
            }

            foreach (var pair in Sockets)
            {
                if (pair.Value < 0)
                {
                    Sockets[pair.Key] = entityIndex;
                    FreeCount--;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Frees only the first socket the entity holds, and does nothing if it holds none.
        /// </summary>
        public void ReleaseSocket(int entityIndex)
        {
            if (Sockets == null || Sockets.Count <= 0)
            {
                return;
            }

            foreach (var pair in Sockets)
            {
                if (pair.Value == entityIndex)
                {
                    Sockets[pair.Key] = -1;
                    FreeCount++;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the entity's socket transform, or null.
        /// </summary>
        public Transform GetSocket(int entityIndex)
        {
            if (Sockets == null || Sockets.Count <= 0)
            {
                return null;
            }

            foreach (var pair in Sockets)
            {
                if (pair.Value == entityIndex)
                {
                    return pair.Key;
                }
            }

            return null;
        }
    }
}
