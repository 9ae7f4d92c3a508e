/*
 * Stores a rotation as Euler angles in x, y and z, along with per-axis rates in dx, dy and dz, and
 * can be bound to a GameObject. When GameObject is set, Rotation and SetRotation read and write
 * that transform's localRotation. When it is null, they use the x, y and z fields instead.
 * ApplyDefault pushes the stored angles onto a bound transform. Equality, hashing and ToString
 * look only at x, y and z.
 */
using com.lordazo.DRAROLOR.CES.Components;
using UnityEngine;

namespace com.lordazo.DRAROLOR.CES.Components {
  public struct RotationComponent : IDefaultValueComponent, IGameObjectComponent {
    public const string PROP_X = "x";
    public const string PROP_Y = "y";
    public const string PROP_Z = "z";
    public const string PROP_DX = "dx";
    public const string PROP_DY = "dy";
    public const string PROP_DZ = "dz";
    public const string PROP_TRANSFORM = "transform";

    public float x;
    public float y;
    public float z;
    public float dx;
    public float dy;
    public float dz;

    private Transform transform;

    public GameObject GameObject { get; set; }

    /// <summary>
    /// Reads eulerAngles, which is the world-space rotation, whereas Rotation and SetRotation use
    /// localRotation, so the two differ under a rotated parent.
    /// </summary>
    public void Flush(Transform t) {
      x = t.eulerAngles.x;
      y = t.eulerAngles.y;
      z = t.eulerAngles.z;
    }

    /// <summary>
    /// With a GameObject bound, the fields are not updated here, so x, y and z stay stale until
    /// Flush is called.
    /// </summary>
    public void SetRotation(Quaternion newRotation) {
      if (null != GameObject) {
        GameObject.transform.localRotation = newRotation;
      } else {
        var euler = newRotation.eulerAngles;
        x = euler.x;
        y = euler.y;
        z = euler.z;
      }
    }

    /// <summary>
    /// Uses an exact float test, so a rate as small as dx = 0.001 already counts as rotating.
    /// </summary>
    public bool IsRotating {
      get { return dx != 0 || dy != 0 || dz != 0; }
    }

    public Vector3 RotationPerSecond {
      get { return new Vector3(dx, dy, dz); }
    }

    public Quaternion Rotation {
      get {
        if (null != GameObject) {
          return GameObject.transform.localRotation;
        } else return Quaternion.Euler(x, y, z);
      }
    }

    public override bool Equals(object obj) {
      if (obj == null || GetType() != obj.GetType()) {
        return false;
      }

      var a = (RotationComponent) obj;

      // The rates and GameObject are ignored, so components with equal angles but different rates
      // compare equal.
      if (a.x != x || a.y != y || a.z != z) {
        return false;
      }

      return true;
    }

    public override int GetHashCode() {
      // Equal angles give an equal sum, so the hash agrees with Equals; the sum wraps on overflow.
      return (x.GetHashCode() + y.GetHashCode() + z.GetHashCode()).GetHashCode();
    }

    /// <summary>
    /// entityIndex is not read, and nothing happens without a GameObject.
    /// </summary>
    public void ApplyDefault(int entityIndex = -1) {
      if (null != GameObject) {
        GameObject.transform.localRotation = Quaternion.Euler(x, y, z);
      }
    }

    public override string ToString() {
      return "x: " + x + " y: " + y + " z: " + z;
    }

    public static bool operator ==(RotationComponent c1, RotationComponent c2) {
      return c1.Equals(c2);
    }

    public static bool operator !=(RotationComponent c1, RotationComponent c2) {
      return !c1.Equals(c2);
    }
  }
}
