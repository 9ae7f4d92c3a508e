// Stand-in for the Arc Reactor asset's ArcReactor_Arc: an arc component that keeps the points of its shape; nothing is drawn.
using UnityEngine;

public class ArcReactor_Arc : MonoBehaviour
{
    public Vector3[] shapePoints = new Vector3[2];
}
