/*
 * Holds auto-destroy settings as a value type whose equality, hash and text output all depend only
 * on delay.
 */
using System;
using com.lordazo.DRAROLOR.CES.Entities;
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.DRAROLOR.CES.Components
{
    public struct AutoDestroyComponent
    {
        public float delay;
        public bool destroyInvisible;
        public float invisibleTreshold;

        public float DestroyTimeout
        {
            get;
            set;
        }

        /// <summary>
        /// Returns false for null or another runtime type; otherwise compares delay alone, so
        /// components differing in destroyInvisible, invisibleTreshold or DestroyTimeout still
        /// count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            AutoDestroyComponent other = (AutoDestroyComponent)obj;
            if (other.delay != delay)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hashes delay only, matching Equals so that equal components get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return delay.GetHashCode();
        }

        public override string ToString()
        {
            return "Delay: " + delay;
        }

        public static bool operator ==(AutoDestroyComponent c1, AutoDestroyComponent c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(AutoDestroyComponent c1, AutoDestroyComponent c2)
        {
            return !c1.Equals(c2);
        }
    }
}
