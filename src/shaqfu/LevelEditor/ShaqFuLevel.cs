/*
 * Declares a MonoBehaviour component class with no members of its own.
 */
using UnityEngine;

namespace com.lordazo.shaqfu.LevelEditor {
    public class ShaqFuLevel : MonoBehaviour {
    }
}
